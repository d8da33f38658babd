/*
 * Drives the in-game tutorial scene. Init prepares hidden instances of the tutorial monster,
 * barricade and boss prefabs keyed by name, loads a reusable event trigger collider and, after a
 * cleared intro, builds two side-by-side copies of a scrolling field. CreatePositionInfo summons
 * the prefabs a step names, while the private coroutines wait on game conditions, activate the
 * trigger and drag it beside a target until something else deactivates it, several of them
 * chaining into the next. Update scrolls the field copies and, once isZhurongQuestComplete is set,
 * attaches the final field piece.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class InGameTutorialStates : Immortal<InGameTutorialStates> 
{
	public Transform eventTrigger = null;
	public GameObject dtankDashEventGo = null;
	
	private GameObject specialObject = null;
	/// <summary>
	/// Hidden prefab instances keyed by GameObject name; names must be unique because
	/// Dictionary.Add throws on a duplicate key.
	/// </summary>
	private Dictionary<string, Transform> tutorialObjectList = new Dictionary<string, Transform>();
	/// <summary>
	/// The two scrolling field copies, their width as an x-only vector, and a counter whose parity
	/// picks the copy checked next for wrapping.
	/// </summary>
	private List<Transform> flowList = new List<Transform>();
	private Vector3 flowBound = Vector3.zero;
	private int flowIndex = 0;
	private bool isZhurongQuestComplete = false;
	/// <summary>
	/// When false, Update manages the background; it is set true up front when the intro is not
	/// cleared, and again after the final field piece is attached.
	/// </summary>
	private bool isMapControll = false;
	private bool isIntroTutorialClear = false;
	
	protected override void AwakeInit()
	{
		// Cleared before base.AwakeInit runs so the base call sees the per-scene setting.
		isUseDontDestroyOption = false;
		base.AwakeInit();
	}
	
	protected override void Init()
	{
		base.Init();
		// Starts true, so the first Update after a cleared intro takes the final-piece branch.
		isZhurongQuestComplete = true;
		
		if (Singleton<DataManager>.instance.GetIntData(LANVAREX.TutorialKey.IntroTutorialAllClear) == 1)
		{
			isIntroTutorialClear = true;
			isMapControll = false;
			
			GameObject flowParnet = new GameObject("flowParnet");
			flowParnet.AddComponent<FlowScroll>();
			
			string mapFlowName = LANVAREX.TK2DResourcesPath.FieldsInfoForStagesPath + "Stage0_1_FieldInfo_2_Infinity";
			UnityEngine.Object mapFlow = Resources.Load(mapFlowName);
			
			if (mapFlow != null)
			{
				// The first copy sets flowBound from its renderer width and the second is shifted
				// right by that width so they tile; with width 20 the copies sit at x 0 and 20.
				for (int currentCount = 0; currentCount < 2; ++currentCount)
				{
					GameObject flowObject = Immortal<ResourceManager>.instance.LoadPrefap(mapFlow, flowParnet, Vector3.zero, Vector3.zero);
					
					if (flowBound == Vector3.zero)
					{
						flowBound = Vector3.right * flowObject.renderer.bounds.size.x;
					}
					else
					{
						flowObject.transform.position += flowBound;
					}
					
					flowList.Add(flowObject.transform);
				}
			}
		}
		else
		{
			isMapControll = true;
		}
		
		GameObject parentObject = new GameObject("ObjectInfo");
		// Each prefab is instantiated under ObjectInfo and deactivated, so later steps summon it
		// by name instead of loading it again.
		UnityEngine.Object[] tutorialObjectInfo = Resources.LoadAll(LANVAREX.TK2DResourcesPath.TutorialObjectInfoPath);
		int loadCount = tutorialObjectInfo.Length;
		
		for (int currentCount = 0; currentCount < loadCount; ++currentCount)
		{
			GameObject infoObject = Immortal<ResourceManager>.instance.LoadPrefap(tutorialObjectInfo[currentCount], parentObject, Vector3.zero, Vector3.zero);
			
			if (infoObject)
			{
				infoObject.SetActive(false);
				tutorialObjectList.Add(infoObject.name, infoObject.transform);
			}
		}
		
		// Boss prefabs are prepared only when either lobby flag is cleared; otherwise names such
		// as Tuto_Dtank are absent and CreatePositionInfo skips them.
		if (Singleton<DataManager>.instance.GetIntData(LANVAREX.TutorialKey.StartLobbyTutorialClear) == 1 || Singleton<DataManager>.instance.GetIntData(LANVAREX.TutorialKey.StartLobbyLevelUpClear) == 1)
		{
			UnityEngine.Object[] tutorialBossInfo = Resources.LoadAll(LANVAREX.TK2DResourcesPath.TutorialBossInfoPath);
			loadCount = tutorialBossInfo.Length;
			
			for (int currentCount = 0; currentCount < loadCount; ++currentCount)
			{
				GameObject bossPrefap = Immortal<ResourceManager>.instance.LoadPrefap(tutorialBossInfo[currentCount], parentObject, Vector3.zero, Vector3.zero);
				
				if (bossPrefap)
				{
					bossPrefap.SetActive(false);
					tutorialObjectList.Add(bossPrefap.name, bossPrefap.transform);
				}
			}
		}
		
		// Releases loaded source assets that nothing references once the instances exist.
		Resources.UnloadUnusedAssets();
		
		GameObject eventCollider = Immortal<ResourceManager>.instance.LoadPrefap(string.Format("{0}TutorialEventCollider", LANVAREX.TK2DResourcesPath.EventPath), null, Vector3.zero, Vector3.zero);
		eventTrigger = eventCollider.transform;
		eventTrigger.gameObject.SetActive(false);
		
		// Refills the player every second after a one-second delay until DTankBossGroggy cancels
		// it.
		InvokeRepeating("RunTimeEnergyFull", 1f, 1f);
	}
	
	/// <summary>
	/// Resets the chapter to 0, then summons each listed name found in tutorialObjectList in list
	/// order; unknown names are skipped and a repeated name is summoned again.
	/// </summary>
	public void CreatePositionInfo(List<string> list)
	{
		DataManager.instance.Chapter = 0;
		int listCount = list.Count;
		
		for (int currentCount = 0; currentCount < listCount; ++currentCount)
		{
			string filedName = list[currentCount];
			
			if (tutorialObjectList.ContainsKey(filedName))
			{
				createMonster(filedName);
			}
		}
	}
	
	public void CreatePositionInfo(string name)
	{
		Singleton<DataManager>.instance.Chapter = 0;
		
		if (tutorialObjectList.ContainsKey(name))
		{
			createMonster(name);
		}
	}
	
	/// <summary>
	/// Dispatches by substring, checking each category independently, so a name with two keywords
	/// triggers both. Loading priority is raised to High only for the duration. Monster and Object
	/// names are skipped while the current step's trigger is MonsterAllKillEventCheck, since that
	/// coroutine summons its own pair.
	/// </summary>
	private void createMonster(string name)
	{
		ThreadPriority tmpPriority = Application.backgroundLoadingPriority;
		Application.backgroundLoadingPriority = ThreadPriority.High;
		
		if (name.Contains("Monster"))
		{
			if (Singleton<DataManager>.instance.GetNewTutorialInfo().EventTrigger != "MonsterAllKillEventCheck" )
			{
				Immortal<MonsterMananger>.instance.SummonMonster(tutorialObjectList[name], true);
			}
		}
		
		if (name.Contains("Object"))
		{
			if (Singleton<DataManager>.instance.GetNewTutorialInfo().EventTrigger != "MonsterAllKillEventCheck" )
			{
				BarricadeManager.instance.SummonBarricade(tutorialObjectList[name], true);
			}
		}
		
		if (name.Contains("Zhurong"))
		{
			MonsterMananger.instance.BossMonsterSummon(tutorialObjectList[name].gameObject);
		}
		
		if (name.Contains("Dtank"))
		{
			// A Dtank name also enables the PC action button before the boss is summoned.
			UITutorialStates.lobbyTutorialPanel.PCActionButtonSetActive(true);
			MonsterMananger.instance.BossMonsterSummon(tutorialObjectList[name].gameObject);
		}
		
		Application.backgroundLoadingPriority = tmpPriority;
	}
	
	/// <summary>
	/// Callers pass leftward offsets, so the trigger sits to the target's left.
	/// </summary>
	public void SetEventTrigger( GameObject item, Vector3 pos)
	{
		eventTrigger.position = item.transform.position + pos;
	}
	
	/// <summary>
	/// Starts BarricadeDistanceStop with a 0.5 offset and ends at once; the inner coroutine keeps
	/// running on this component.
	/// </summary>
	private IEnumerator BarricadeSmallDistanceStop()
	{
		StartCoroutine( BarricadeDistanceStop(0.5f));
		yield break;
	}
	
	/// <summary>
	/// Waits for a first active barricade, then until its x reaches 0, and only then shows the
	/// trigger, keeping it pos units to that barricade's left every frame until the trigger is
	/// turned off. Only the barricade at index 0 at that moment is tracked.
	/// </summary>
	private IEnumerator BarricadeDistanceStop(float pos)
	{
		BarricadeManager manager = BarricadeManager.instance;
		
		while (manager.ActvieList.Count == 0)
		{
			yield return null;
		}
		
		List<PoolItem> list = manager.ActvieList;
		PoolItem item = list[0];
		
		while (item.transform.position.x < 0f)
		{
			yield return null;
		}
		
		eventTrigger.gameObject.SetActive(true);
		
		while (eventTrigger.gameObject.activeSelf)
		{
			SetEventTrigger(item.gameObject, Vector3.left * pos);
			yield return null;
		}
		
		yield break;
	}
	
	/// <summary>
	/// Wrappers that start MonsterDistanceStop with offsets 1 and 5 and end at once.
	/// </summary>
	private IEnumerator MonsterSmallDistanceStop()
	{
		StartCoroutine( MonsterDistanceStop(1f));
		yield break;
	}
	
	private IEnumerator MonsterLongDistanceStop()
	{
		StartCoroutine( MonsterDistanceStop(5f));
		yield break;
	}
	
	/// <summary>
	/// Like BarricadeDistanceStop but for monsters, and it first rewrites the stats of every
	/// monster active at that moment. Here the trigger is activated before the wait for x to reach
	/// 0, though it is only moved after.
	/// </summary>
	private IEnumerator MonsterDistanceStop(float pos)
	{
		MonsterMananger manager = MonsterMananger.instance;
		
		while (manager.ActvieList.Count == 0)
		{
			yield return null;
		}
		
		List<PoolItem> list = manager.ActvieList;
		PoolItem item = list[0];
		
		// HP 안달도록 HP감소시키기!!
		int count = list.Count;
		
		for (int currentCount = 0; currentCount < count; ++currentCount)
		{
			NPCStatInfo npcInfo = list[currentCount].GetComponent<NPCStatInfo>();
			
			if (npcInfo)
			{
				npcInfo.SetStatsInfo(30, npcInfo.GetAttack, 0, 0);
			}
		}
		
		eventTrigger.gameObject.SetActive(true);
		
		while (item.transform.position.x < 0f)
		{
			yield return null;
		}
		
		while (eventTrigger.gameObject.activeSelf)
		{
			SetEventTrigger(item.gameObject, Vector3.left * pos);
			yield return null;
		}
		
		yield break;
	}
	
	/// <summary>
	/// Waits until the active monster count equals PosPoolCount as read at the start, rewrites each
	/// monster's stats to 10 one per 0.01 s, then keeps the trigger 0.1 left of list[0].
	/// ChargeAttackKill stops it by name, which in Unity only affects a coroutine started by name.
	/// </summary>
	private IEnumerator SuperAttackEndGame()
	{
		int poolCount = Immortal<MonsterMananger>.instance.PosPoolCount;
		List<PoolItem> list = Immortal<MonsterMananger>.instance.ActvieList;
		
		while (list.Count != poolCount)
		{
			yield return null;
		}

		int currentNPCCount = 0;
		
		while (currentNPCCount < list.Count)
		{
			NPCStatInfo npcInfo = list[currentNPCCount].GetComponent<NPCStatInfo>();
			
			if (npcInfo)
			{
				npcInfo.SetStatsInfo(10, npcInfo.GetAttack, 0, 0);
			}
			
			++currentNPCCount;
			yield return new WaitForSeconds(0.01f);
		}
		
		eventTrigger.gameObject.SetActive(true);
		
		while (eventTrigger.gameObject.activeSelf)
		{
			SetEventTrigger(list[0].gameObject, Vector3.left * 0.1f);
			yield return null;
		}
		
		yield break;
	}
	
	/// <summary>
	/// Clears the delayed-click flag and waits for the free-war trigger before summoning a fixed
	/// monster and barricade; the dictionary indexer throws KeyNotFoundException if Init did not
	/// load either name.
	/// </summary>
	private IEnumerator MonsterAllKillEventCheck()
	{
		Immortal<TutorialAction>.instance.isDelayBtnClick = false;
		
		while (!Immortal<TutorialFreeWarEventTrigger>.instance.isFreeWarEventTrigger)
		{
			yield return null;
		}
		
		Immortal<MonsterMananger>.instance.SummonMonster(tutorialObjectList["Tuto_Monster_0_4"], true);
		Immortal<BarricadeManager>.instance.SummonBarricade(tutorialObjectList["Tuto_Object_0_5_stand"], true);
		StartCoroutine("MonsterAllKill");
		yield break;
	}
	
	/// <summary>
	/// Waiting for a first monster keeps an empty list at the start from counting as all killed;
	/// the second loop then waits until the list is empty and PosPoolCount is 0.
	/// </summary>
	private IEnumerator MonsterAllKill()
	{
		MonsterMananger manager = Immortal<MonsterMananger>.instance;
		List<PoolItem> list = manager.ActvieList;
		
		while (list.Count == 0)
		{
			yield return null;
		}
		
		while (list.Count > 0 || manager.PosPoolCount > 0)
		{
			yield return null;
		}
		
		UITutorialStates.lobbyTutorialPanel.PCActionButtonSetActive(true);
		Immortal<MapManager>.instance.TutorialFreeWarEventEnd();
		yield return new WaitForSeconds(1f);
		StartCoroutine("DTankBossAppear");
		yield break;
	}
	
	/// <summary>
	/// BossActive must exist and be active when this runs, since GameObject.Find returns null
	/// otherwise. After the DTank appears under it and finishes its tutorial move, the player runs
	/// and the touch seal turns on 0.4 s later.
	/// </summary>
	private IEnumerator DTankBossAppear()
	{
		InGameTutorialStates.instance.CreatePositionInfo("Tuto_Dtank");
		EffectManager.instance.BossEffectCreate();
		
		GameObject bossActiveGo = GameObject.Find("BossActive");
		Transform bossActiveTm = bossActiveGo.transform;
		
		while (bossActiveTm.childCount == 0)
		{
			yield return null;
		}
		
		DTankBehavior dTank = bossActiveGo.GetComponentInChildren<DTankBehavior>();
		
		while (dTank.isUseFromTutorialMovecomplete == false)
		{
			yield return null;
		}
		
		UtilManager.CallFunctionFromTarget( Immortal<InGamePlayManager>.instance.GetPlayer.gameObject, "PlayRunAnimation");
		yield return new WaitForSeconds(0.4f);
		UITutorialStates.lobbyTutorialPanel.Invoke( "TouchSealOn", 0f);
		
		yield break;
	}
	
	/// <summary>
	/// Creates the object that receives the dash help text's callback, forces the tank's dash,
	/// waits for the lock-on marker, plays the text with DTankDashBeginTextCallBack routed to that
	/// object, then keeps the trigger 3 left and 2 below the tank until it is turned off.
	/// </summary>
	private IEnumerator DTankBossDash()
	{
		dtankDashEventGo = new GameObject("DashEventGo");
		dtankDashEventGo.AddComponent<TutorialDTankEvent>();
		
		GameObject bossActiveGo = GameObject.Find("BossActive");
		Transform bossActiveTm = bossActiveGo.transform;
		
		while (bossActiveTm.childCount == 0)
		{
			yield return null;
		}
		
		DTankBehavior tank = bossActiveGo.GetComponentInChildren<DTankBehavior>();
		
		// 강제로 대쉬를 발동시킨다.
		tank.TutorialUseRwapDashAttack();
		
		while (!Immortal<LockOnEffectInfo>.instance.lockOn.activeSelf)
		{
			yield return null;
		}
		
		// 락온이 걸렸으니 도움말 텍스트 발동!
		UITutorialStates.lobbyTutorialPanel.isHelpTextPlaying = false;
		UITutorialStates.lobbyTutorialPanel.eventReceiverGo = dtankDashEventGo;
		UITutorialStates.lobbyTutorialPanel.PlayTweenAlphaText( DataManager.instance.GetText( Singleton<DataManager>.instance.GetNewTutorialTextInfo()), 1f, 0f, 0.15f, "DTankDashBeginTextCallBack");
		
		eventTrigger.gameObject.SetActive(true);
		
		Vector3 addPos = Vector3.left * 3f + Vector3.down * 2f;
		
		while (eventTrigger.gameObject.activeSelf)
		{
			SetEventTrigger(tank.gameObject, addPos);
			yield return null;
		}
		
		yield break;
	}
	
	/// <summary>
	/// Scripted finish of the DTank fight: after the tank's animation event the action button and
	/// touch seal go off, 3 s later the next text shows and the counter animation is released, and
	/// after the tank reverts normal play starts. Once it dies the refill stops and the action
	/// button and ground help text return.
	/// </summary>
	private IEnumerator DTankBossGroggy()
	{
		GameObject bossActiveGo = GameObject.Find("BossActive");
		Transform bossActiveTm = bossActiveGo.transform;
		
		while (bossActiveTm.childCount == 0)
		{
			yield return null;
		}
		
		DTankBehavior tank = bossActiveGo.GetComponentInChildren<DTankBehavior>();
		
		while (tank.isTutorialAnimEventComplete == false)
		{
			yield return null;
		}
		
		UITutorialStates.lobbyTutorialPanel.PCActionButtonSetActive(false);
		UITutorialStates.lobbyTutorialPanel.ManualTouchSealOff();
		yield return new WaitForSeconds(3f);
		UITutorialStates.lobbyTutorialPanel.NextText(false);
		UITutorialStates.lobbyTutorialPanel.PCActionButtonSetActive(false);
		UITutorialStates.lobbyTutorialPanel.ManualTouchSealOff();
		tank.ReleaseCounterAnimation();

		while (tank.isTutorialRevertComplete == false)
		{
			yield return null;
		}
		
		UITutorialStates.lobbyTutorialPanel.PCActionButtonSetActive(false);
		UITutorialStates.lobbyTutorialPanel.ManualTouchSealOff();
		tank.TutorialEnd();
		tank.TutorialGameStart();
		
		while (tank.DieConfirm() == false)
		{
			yield return null;
		}
		
		CancelInvoke("RunTimeEnergyFull");
		UITutorialStates.lobbyTutorialPanel.PCActionButtonSetActive(true);
		UITutorialStates.lobbyTutorialPanel.helpTextTouchGround.SetActive(true);
		yield break;
	}
	
	/// <summary>
	/// Sets health and mana to their maxima and passes 10 for the two middle stats.
	/// </summary>
	private void RunTimeEnergyFull()
	{
		Immortal<InGamePlayManager>.instance.GetPlayerInfo.SetStatsInfo(Immortal<InGamePlayManager>.instance.GetPlayerInfo.GetMaxHealth, 10, 10, Immortal<InGamePlayManager>.instance.GetPlayerInfo.GetMaxMana);
	}
	
	/// <summary>
	/// Ends without effect if BossActive or its ZhuRong child is missing. Otherwise it follows the
	/// boss's tutorial flags: fade-in shows the next text, charge damage re-enables the jump and
	/// skill buttons' look and colliders, and fade-out marks the quest complete, which lets Update
	/// attach the final piece, before the boss is destroyed.
	/// </summary>
	private IEnumerator ChargeAttackKill()
	{
		StopCoroutine("SuperAttackEndGame");
		
		GameObject bossActive = GameObject.Find("BossActive");
		ZhurongBehavior zhurongBehavior = null;
		
		if (bossActive)
		{
			Transform zhurong = bossActive.transform.FindChild("ZhuRong");
			
			if (zhurong)
			{
				zhurongBehavior = zhurong.GetComponent<ZhurongBehavior>();
			}
		}
		
		if (zhurongBehavior != null)
		{
			while (zhurongBehavior.isTutorialFadeInComplete == false)
			{
				yield return null;
			}
			// 버튼이 활성화 되었을 때 누르라는 Text 발동!
			UITutorialStates.lobbyTutorialPanel.NextText(true);
			
			while (zhurongBehavior.isTutorialChargeDamaged == false)
			{
				yield return null;
			}
			
			// 버튼 기능 활성화 시킨다.
			UITutorialStates.gamePanel.jumpButton.GetComponent<UIButton>().UpdateColor(true, true);
			UITutorialStates.gamePanel.skillButton.GetComponent<UIButton>().UpdateColor(true, true);
			
			UITutorialStates.gamePanel.jumpButton.collider.enabled = true;
			UITutorialStates.gamePanel.skillButton.collider.enabled = true;
			
			while (zhurongBehavior.isTutorialFadeOutComplete == false)
			{
				yield return null;
			}
			
			isZhurongQuestComplete = true;
			UITutorialStates.lobbyTutorialPanel.NextText("TweenAlphaTextFadeOutComplete");
			
			if (Immortal<InGamePlayManager>.instance.GETBoss != null)
			{
				Immortal<InGamePlayManager>.instance.BossObjectDestroy();
			}
			
			Destroy(zhurongBehavior.gameObject);
		}
		
		yield break;
	}
	
	private void Update()
	{
		// 일단 여기서 배경 처리 하자
		if (isMapControll == false)
		{
			if (isZhurongQuestComplete)
			{
				GameObject parnet = null;
				
				// The copy further right becomes the parent; the final piece goes one width past
				// it with its own FlowScroll disabled, since it now moves with that parent.
				if (flowList[0].position.x > flowList[1].position.x)
				{
					parnet = flowList[0].gameObject;
				}
				else
				{
					parnet = flowList[1].gameObject;
				}
				
				GameObject finalFlow = Immortal<MapManager>.instance.TutorialChargeEventEnd(parnet.transform.position + flowBound);
				
				FlowScroll fs = finalFlow.GetComponent<FlowScroll>();
				
				if (fs)
				{
					fs.enabled = false;
				}
				
				NGUITools.ParentAddChild(parnet, finalFlow);
				isMapControll = true;
			}
			else
			{
				// flowIndex++ in the target index is evaluated before the right side, so the copy
				// that scrolled off goes one width past the other; with width 20 and flowIndex 0,
				// copy 0 at x -20.5 moves to copy 1's x + 20 and copy 1 is checked next.
				Vector3 checkPos = flowList[flowIndex % 2].position;
				
				if (checkPos.x < -flowBound.x)
				{
					flowList[flowIndex++ % 2].position = flowList[flowIndex % 2].position + flowBound;
				}
			}
		}
	}
}
