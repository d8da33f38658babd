/*
 * Holds an NPC's health, damage, coin ranges and score, loaded from DrariTecStatTable by the
 * object's name. Init picks the Infinity table or the stage table by game mode. InfinityStatInit
 * reloads by chapter, but only in Infinity mode, and it skips base.Init. Both remove a bad clone
 * first and pass the row to SetStatsInfo, which stores the coin bounds and score that the GET
 * properties expose.
 */
using UnityEngine;

using LANVAREX;

public class NPCStatInfo : CharacterStatInfo { 

	// 돈
    public int lowGCoin;
    public int highGCoin;
    public int lowSCoin;
    public int highSCoin;

	// 점수
    public int score;
		
	public int GETLowGCoin{
		get { return lowGCoin; } 	
	}
	
	public int GETHighGCoin{
		get { return highGCoin; }
	}
	
	public int GETLowSCoin{
		get { return lowSCoin; }
	}
	
	public int GETHighSCoin{
		get { return highSCoin; }
	}

	
	public int GETScore{
		get { return score; } 
	}

    // override init
    public override void Init()
    {
      	
        base.Init();
        
        // 잘못된 clone 삭제
        UtilManager.ObjectCloneDestroy ( gameObject );
        
        NPCStat npcStat;
        
        
        GameMode gameMode = Singleton<DataManager>.instance.GETGameMode;
      
        switch ( gameMode )
        {
        case GameMode.Infinity:
            npcStat = (Singleton<DrariTecStatTable>.instance.GetInfinityNPCStatFromInit ( gameObject.name ).Value);
            break;
        default:
            npcStat = Singleton<DrariTecStatTable>.instance.GETNPCForStage( gameObject.name );
            break;
        }
        

        SetStatsInfo ( npcStat);
    }

    public void InfinityStatInit(int chapter)
    {

        // 잘못된 clone 삭제
        UtilManager.ObjectCloneDestroy(gameObject);

        NPCStat npcStat;


        GameMode gameMode = Singleton<DataManager>.instance.GETGameMode;

        switch (gameMode)
        {
            case GameMode.Infinity:
                npcStat = (Singleton<DrariTecStatTable>.instance.GetInfinityNPCStat(chapter, gameObject.name).Value);
                SetStatsInfo(npcStat);
                break;
            default:
                // Outside Infinity mode nothing is loaded, so the current stats stay.
                break;
        }
    }
	
	
	// npc 정보 세팅
	public void SetStatsInfo( NPCStat npcStat)
	{     
        int damage = 0;
        // A null damage array gives 0 damage; otherwise only the first entry is used, e.g. {12,
        // 30} gives 12.
        if (npcStat.damage != null)
        {
            damage = npcStat.damage[0];
        }

        // Charge attack and mana are passed as 0 for NPCs.
        base.SetStatsInfo( npcStat.health , damage, 0, 0 );
        lowGCoin = npcStat.gCoinL;
        highGCoin = npcStat.gCoinH;
        lowSCoin = npcStat.sCoinL;
        highSCoin = npcStat.sCoinH;
        score = npcStat.score;

	}	
	
}
