/*
 * Player stats: attack and charge attack are scaled by item and equipment bonus fractions, and
 * mana is tracked against a maximum. Init loads from the account when Chapter is 0 or more, and
 * otherwise from the stat table for the selected character. Resullection reapplies the stored
 * stats, which refills mana.
 */
using UnityEngine;

using LANVAREX;

public class PCStatInfo : CharacterStatInfo { 

    [HideInInspector]
    public int Critical;
	
	// 레벨
	private int level;
	
	// 충전 공격력
	private int chargeAttack;

	// SP 
	private int maxMana;
	private int Mana;

	// Item
	[HideInInspector]
	public float m_fItemIncreaseAttak;
	
	[HideInInspector]
	public float m_fEquipIncreaseAttak;
		
	public int GetPcLevel{
		get{ return level; }
	}
	
	public int GetChargeAttack{
		get{ return chargeAttack + (int) (chargeAttack * (m_fItemIncreaseAttak + m_fEquipIncreaseAttak)); }
	
	}
	
	public override int GetAttack{
		// The bonuses add, then the product is truncated: attack 100 with item 0.5 and equip 0.25
		// gives 100 + 75 = 175. Charge attack follows the same rule.
		get{ int atk = attack + (int) (attack * (m_fItemIncreaseAttak + m_fEquipIncreaseAttak)); return atk; }
	}
	
	// SP
	public int GetMANA{
		get{ return Mana; }
		set{ 
			// Recovery starts only when the value leaves a full bar, e.g. max 10, set from 10 to
			// 7; a drop from 8 to 5 starts nothing.
			if( maxMana == Mana && value < maxMana)
			{
				Immortal<InGamePlayManager>.instance.GetPlayer.StartRecoverySP();
			}
			Mana = value; 
		}
	}
	
	public bool isManaMax
	{
		get{ return maxMana == Mana; }
	}
	
	public int GetMaxMana{
		get{ return maxMana; }
	}

    public override void SetStatsInfo(int health = 0, int attack = 0, int charge_attack = 0, int mana = 0)    {
        base.SetStatsInfo(health, attack, 0, 0);
        chargeAttack = charge_attack;
        maxMana = Mana = mana;
    }

    public void RecoverySPInfo(int sp)
    {
        // Adds to Mana directly, so the full-bar check in GetMANA does not run.
        Mana += sp;
    }

    public void Resullection()
    {
        // base.GetAttack is used here, not the override that adds the bonuses.
        SetStatsInfo(GetMaxHealth, base.GetAttack, chargeAttack, GetMaxMana);
    }
    public override void Init()
    {       
        base.Init();

        PCStat pcStat;      

        if (Singleton<DataManager>.instance.Chapter >= 0 )
        {
            pcStat = Singleton<PlayerAccountManager>.instance.PlayerCharacterStatus;
        }
        else
        {
          
            // 선택된 캐릭터가 조운이면 2, 아니면 1
                PlayerCharacterType characterType = Singleton<PlayerAccountManager>.instance.selectChar;
                
                pcStat = Singleton<DrariTecStatTable>.instance.GETPCInfo(characterType, (characterType == PlayerCharacterType.joun)? 2 :1);
                pcStat.Init();
                pcStat.Critical = 0;
         
        }	

        SetStatsInfo(pcStat.health, pcStat.damage1, pcStat.specialDamage, pcStat.mana);

        Critical = pcStat.Critical;
        		
        level = pcStat.level;
    }

}
