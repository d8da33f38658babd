using UnityEngine;
using System;
using System.Collections;
using LANVAREX;
using System.Collections.Generic;

public class UITitlePanel : UIPanelBase {
	#region 字段Field
	public UISprite gameLabel;
	private UIPanelBase version_error_panel;

	//背景Black Panel设置
	public float m_fAlphaTime = 1;
	public bool isInitComplete;
	public GameObject qualityManagerRoot;
	public UIToggle highQualityToggle,
									LowQualityToggle;

	public UIButton qualitySelect;
	#endregion
	#region 方法Method

	//初期化Init
	public override void Init() {
		base.Init();

		Immortal<AudioManager>.instance.PlayBGM("Title_Intro","Title_Loop",false);

    StartCoroutine("QuestInfoInit");
		StartCoroutine("InfoInitialize");        
		UIEventListener.Get(gameLabel.gameObject).onClick = GameStartClick;
		if(null != qualityManagerRoot){
			qualityManagerRoot.SetActive(false);
		}

		gameLabel.gameObject.SetActive(true);
	}

	private void SelectedHighQuality(GameObject go){
		Singleton<DataManager>.instance.GETGameQuality = GAME_QUALITY.HighQuality;
	}

	private void SelectedLowQuality(GameObject go){
		Singleton<DataManager>.instance.GETGameQuality = GAME_QUALITY.LowQuality;
	}

	private void SelectQuality(GameObject go){
		qualityManagerRoot.SetActive(false);
		gameLabel.gameObject.SetActive(true);
	}

	private IEnumerator InfoInitialize(){
		yield return new WaitForEndOfFrame();
		
		if(isInitComplete){
			StopCoroutine("InfoInitialize");
		}else{
			StartCoroutine("InfoInitialize");
		}
	}
	
	private IEnumerator QuestInfoInit()
	{
		DataManager dataManager =  Singleton<DataManager>.instance;
		
		int questPlayingStateCheck = dataManager.GetIntData(DataKey.QuestPlaying);
		
		List<int> keyList = new List<int>();
		
		foreach(int questID in dataManager.GETQuestTable.Keys)
		{
			keyList.Add(questID);
		}
		keyList.Sort();
		
		int firstQuestID = keyList[0];
		
		if(0 == questPlayingStateCheck)
		{
			//현재 소팅된 첫 번째 퀘스트가 현재 진행중인 퀘스트가 된다.
			dataManager.SetIntData(DataKey.QuestCurrentID,firstQuestID);
			dataManager.SetIntData(DataKey.QuestCurrentAchieveCurrent,0);
			dataManager.SetIntData(DataKey.QuestCurrentAchieveMax,
				dataManager.GETQuestTable[firstQuestID].questAchieveMax);
			dataManager.SetIntData(DataKey.QuestCurrentRewardID,
				dataManager.GETQuestTable[firstQuestID].questReward);
			
			//나머지 퀘스트들
			for(int keyIndex = 1 ; keyIndex < keyList.Count;++keyIndex)
			{
				dataManager.SetIntData(string.Format(DataKey.QuestWaitID,keyList[keyIndex]),keyList[keyIndex]);
				dataManager.SetIntData(string.Format(DataKey.QuestWaitAchieveCurrent,keyList[keyIndex]),0);
				dataManager.SetIntData(string.Format(DataKey.QuestWaitAchieveMax,keyList[keyIndex]),
					dataManager.GETQuestTable[keyList[keyIndex]].questAchieveMax);
				yield return null;
			}
			
			dataManager.SetIntData(DataKey.QuestPlaying,1);
			
			isInitComplete = true;
		}
		else
		{
			isInitComplete = true;
		}
	}

	private void ResetLobbyTutorial(){
		Singleton<DataManager>.instance.SaveData(TutorialKey.EndLobbyGachaArmorClear,0);
		Singleton<DataManager>.instance.SaveData(TutorialKey.EndLobbyGachaCardClear,0);
		Singleton<DataManager>.instance.SaveData(TutorialKey.EndLobbyWeaponUpGradeClear,0);
		
		//갑옷 뽑기권 복구 전부
		Singleton<DataManager>.instance.SaveData(DataKey.ArmorTicketN,1);
		//투구 뽑기권 복구 전부
		Singleton<DataManager>.instance.SaveData(DataKey.CardTicketN,1);
		
		EquipItemInfo armorItemInfo =null;
		int findArmorItemLevel = 4;
		for(int i = 1; i < findArmorItemLevel;++i)
		{
			armorItemInfo = Singleton<DataManager>.instance.GetEquipItemInfo(5000006, i);
			if(null != armorItemInfo)
			{
				Singleton<DataManager>.instance.DeleteRegistKey(string.Format(DataKey.Level,armorItemInfo.name));
				break;
			}
		}
		
		EquipItemInfo treasureItemInfo =null;
		int findTreasureItemLevel = 4;
		for(int i = 1; i < findTreasureItemLevel;++i)
		{
			treasureItemInfo = Singleton<DataManager>.instance.GetEquipItemInfo(6000012, i);
			if(null != treasureItemInfo)
			{
				Singleton<DataManager>.instance.DeleteRegistKey(string.Format(DataKey.Level,treasureItemInfo.name));
				break;
			}
		}
		
		Singleton<EquipItemManager>.instance.SetDefaltEquipItem(LANVAREX.equipitemType.Weapon,string.Format(DataKey.EquipWeaponID , "joun"), PlayerCharacterType.joun);
		Singleton<DataManager>.instance.SaveData(string.Format(DataKey.EquipArmorID , "joun"), 5000006);
		Singleton<EquipItemManager>.instance.SetDefaltEquipItem(LANVAREX.equipitemType.Armor,string.Format(DataKey.EquipArmorID , "joun"), PlayerCharacterType.joun);
		Singleton<DataManager>.instance.SaveData(string.Format(DataKey.EquipTreasureID ,"joun"), 6000012);
		Singleton<EquipItemManager>.instance.SetDefaltEquipItem(LANVAREX.equipitemType.Treasure,string.Format(DataKey.EquipTreasureID ,"joun"), PlayerCharacterType.joun);		
	}
	
	// 게임 시작 버튼을 클릭했을 때 호출Called when the game start button clicked
	private void GameStartClick(GameObject go) {
		Singleton<DataManager>.instance.SaveData(TutorialKey.TutorialAllClear,1);
			
		Singleton<DataManager>.instance.GETGameQuality = GAME_QUALITY.LowQuality;
		Singleton<DataManager>.instance.SaveData(TutorialKey.CharacterSelectComplete,1);
		
		Singleton<DataManager>.instance.SaveData(TutorialKey.IntroTutorialAllClear,1);
		Singleton<DataManager>.instance.SaveData(TutorialKey.StartLobbyLevelUpClear,1);
		Singleton<DataManager>.instance.SaveData(TutorialKey.StartLobbyTutorialClear,1);
		Singleton<DataManager>.instance.SaveData(TutorialKey.GetRewardTutorialClear,1);
		
		Singleton<DataManager>.instance.SaveData(TutorialKey.EndLobbyGachaArmorClear,1);
		Singleton<DataManager>.instance.SaveData(TutorialKey.EndLobbyGachaCardClear,1);
		Singleton<DataManager>.instance.SaveData(TutorialKey.EndLobbyWeaponUpGradeClear,1);
		Singleton<DataManager>.instance.SaveData(TutorialKey.EndLobbyTutorialClear,1);
		
		Singleton<DataManager>.instance.SaveData(TutorialKey.InfinityTutorialClear,1);
		Singleton<DataManager>.instance.SaveData(TutorialKey.TutorialAllClear,1);

		Singleton<DataManager>.instance.SaveData(TutorialKey.StartLobbyLevelUpClear,1);

		Singleton<DataManager>.instance.SaveData("Stage_0_1_Quest_MAX",true);
		Singleton<DataManager>.instance.SaveData("Stage_1_1_Quest_MAX",true);

#if !BUILD_AUTO
		if(0 == CryptoPrefs.GetInt(DataKey.NewAllGameInfoOnlyOnceInit,0)){
			
			Singleton<DataManager>.instance.SaveData(DataKey.ClearStage,101);
			
			Singleton<DataManager>.instance.SaveData("joun_Level",2);
			Singleton<DataManager>.instance.SaveData("jangbi_Level" , 0);
			Singleton<DataManager>.instance.SaveData("kuwan_Level" , 0);
			
			Singleton<DataManager>.instance.SaveData("jounSkill_Select" , 1);
			
			Singleton<DataManager>.instance.SaveData("Equip_Armorjoun_ID", 5000006);
			Singleton<DataManager>.instance.SaveData("Equip_Treasurejoun_ID", 6000012);

			Singleton<DataManager>.instance.SaveData("Cavalry_Shield_Level",1);
			Singleton<DataManager>.instance.SaveData("LifeJade_Level",1);
			Singleton<DataManager>.instance.SaveData(DataKey.Money,100);
			Singleton<DataManager>.instance.SaveData(DataKey.Jewel,499);
			Singleton<DataManager>.instance.SaveData(DataKey.Mandu,Common.MANDUNUM_MAX);

			Immortal<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT);
		} else {
#endif
			if(Int32.Parse(Common.VERSION) >= Int32.Parse(Singleton<Platform>.instance.version)){
				Immortal<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_CHARACTERSELECT);
			}else{
				if(null == version_error_panel){
					version_error_panel = Immortal<UIManager>.instance.ShowPanel(UI_PANEL.VERSION_ERROR, false, false);
					Debug.Log("版本错误");
				}
			}
#if !BUILD_AUTO			
		}
#endif
	}
	
	#endregion
}
