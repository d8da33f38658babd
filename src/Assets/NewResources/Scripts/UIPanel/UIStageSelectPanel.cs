/*
 * Drives the chapter and stage selection screen. Awake_Init builds one tutorial bar and
 * Common.MaxChapter chapter bars under m_ScrollView, each given MapInfo as its callback, so
 * choosing a stage refreshes the title, level requirement, cost label and background. Init
 * restores the last chapter and stage from DataKey.BeforePlayGame, positions the scroll view and
 * registers the click handlers. Arrow clicks set a target that Update eases toward through
 * MoveScroll, which then commits the new chapter and selects its stage 1. Starting a stage may
 * first offer an equipment purchase, and every purchase ends in PayResult, which applies the
 * reward.
 */
using UnityEngine;
using LANVAREX;
using System.Collections.Generic;

public class UIStageSelectPanel : UIPanelBase
{
	/// <summary>
	/// Direction of an arrow click; ArrowButtonEvent turns LEFT into a +1136 offset and RIGHT into
	/// a -1136 offset.
	/// </summary>
	private enum ArrowSelectDirection
	{
		RIGHT_ARROW_CLK,
		LEFT_ARROW_CLK,
	}

	/// <summary>
	/// Text ID for a popup shown on the next Init when it is nonzero; Init resets it to 0
	/// afterwards, so the popup appears once.
	/// </summary>
	public static int PopUpStringID = 0;

	public GameObject m_MainButton;
	public GameObject m_StartButton;
	
	public UILabel m_UseManduLabel;

	public UISprite m_ExpBar;
	public UILabel m_UserLv;
	public UILabel m_UserExp;

	//Count Information
	public UILabel m_ManduCount;
	public UILabel m_ManduTimer;
	public UILabel m_MoneyCount;
	public UILabel m_JewelCount;
	/// <summary>
	/// Shop buttons; openShop reads the last character of each button's tag to decide what to sell,
	/// so the tags must end in a digit.
	/// </summary>
	public UIButton[] m_AddButtons;

	public GameObject m_LeftButton;
	public GameObject m_RightButton;

	// Stage Title
	public UILabel m_StageName;
	public UILabel m_NeedLv;

	public Transform m_ScrollView;

	/// <summary>
	/// True while Update is easing the scroll view toward m_TargetPos; MoveScroll clears it on
	/// arrival.
	/// </summary>
	private bool m_isButtonMove = false;
	/// <summary>
	/// Multiplies the time accumulated for the Lerp factor; at 6 the factor reaches 1 after about
	/// 1/6 of a second.
	/// </summary>
	public float m_fScrollSpeed = 6f;
	private Vector3 m_TargetPos = Vector3.zero;


	/// <summary>
	/// Chapter whose bar is on screen; it changes only in Init and when a scroll finishes.
	/// </summary>
	private int m_SelectChapter;

	public StageSelectBGController m_BGController;
	
	/// <summary>
	/// Set by MapInfo; StartBaseStageGame and the purchase callbacks read its Mandu cost, so a
	/// stage must have been selected first.
	/// </summary>
	private StageInfo m_StageInfo;

	/// <summary>
	/// DataManager.Stage as it was just before MoveScroll forced it to 1; FirstSelect puts it back
	/// when no button gets clicked.
	/// </summary>
	private int m_beforeStage;

	public static readonly string GameStartString = "UIStageSelectPanel_GameStart";

	/// <summary>
	/// Chapter the arrows are heading to; it moves on at click time and is copied into
	/// m_SelectChapter only after the scroll lands.
	/// </summary>
	private int currentSelectChapter;
    /// <summary>
    /// Seconds since the current scroll began; reset to 0 on arrival.
    /// </summary>
    private float m_addTime = 0f;

    public UIButton m_infinity;                 // 무한모드진입버튼
	public UIButton questButton;				// 퀘스트
	public GameObject questPanel;				// 퀘스트 Panel

    // 当前选择出的装备ID
    private int equip_id = -1;
    /// <summary>
    /// Slot type of equip_id, written by Random_EquipID only when it returns an item.
    /// </summary>
    private equipitemType equip_type;

	// 左右按钮
	private UIButton leftArrowBtn;
	private UIButton rightArrowBtn;

    public override void Awake_Init()
    {
        base.Awake_Init();

		UITutorialStates.stageSelectPanel = this;

        Object StageBarTutorialRes;
        // The tutorial bar is instantiated under the scroll view before the chapter bars.
        StageBarTutorialRes = Resources.Load(NGUIResourcesPath.NGUIItemPath + "StageBarTutorial");

        GameObject stageBarTutorial = Immortal<ResourceManager>.instance.LoadPrefap(StageBarTutorialRes, m_ScrollView.gameObject);
        UIStageBar tutorialScript = stageBarTutorial.GetComponent<UIStageBar>();

        if (tutorialScript)
        {
            tutorialScript.SetTutorialChapter(0, 1, MapInfo);
        }

        Object StageBarRes;
        StageBarRes = Resources.Load(NGUIResourcesPath.NGUIItemPath + "StageBar");

        // Chapter bars are numbered from 1; FirstSelect later finds their buttons by a name path
        // built from chapter and stage.
        for (int i = 0; i < Common.MaxChapter; i++)
        {
            GameObject selectedChapterBar = Immortal<ResourceManager>.instance.LoadPrefap(StageBarRes, m_ScrollView.gameObject);
            UIStageBar script = selectedChapterBar.GetComponent<UIStageBar>();

            if (script)
            {
                script.SetChapter(i + 1, MapInfo);
            }
        }

        // Forces a collection and unloads assets nothing references any more after the prefab
        // loads.
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
    }


	// Init Method
	public override void Init()
	{
		base.Init();

        // Registered under GameStartString; OnDestroy removes the same key, so the two calls must
        // stay paired.
        Singleton<CommandManager>.instance.Add(GameStartString, new GameStartCommand(this));

		DataManager data = Singleton<DataManager>.instance;

		Immortal<AudioManager>.instance.PlayBGM("StageSelect");

        // BeforePlayGame holds Chapter * ChapterDivision + Stage, as saved when a game starts.
        // With a division of 100, for example, 305 gives chapter 3 and stage 5, while 0 (nothing
        // saved) gives chapter 1 and stage 1.
        int nowStage = data.GetIntData(DataKey.BeforePlayGame);
        int nowChapter = nowStage % Common.ChapterDivision;
        // A remainder of 0 is mapped to stage 1, so an exact multiple such as 300 also opens stage
        // 1.
        data.Stage = nowChapter == 0 ? 1 : nowChapter;
        m_SelectChapter = nowStage / Common.ChapterDivision;
        m_SelectChapter = m_SelectChapter == 0 ? 1 : m_SelectChapter;
        data.Chapter = m_SelectChapter;	

		currentSelectChapter = m_SelectChapter;					//양 옆의 버튼을 누르는 것이 끝나(Maybe)봐야 아는 플래그 

		// Chapter N sits at x = -1136 * N, the same formula ArrowButtonEvent uses for its targets.
		m_ScrollView.localPosition = Vector3.left * m_SelectChapter * 1136;

		//Select To Go
		Invoke("FirstSelect", 0);

		UIEventListener.SetOnClickEvent(m_StartButton, StartBaseStageGame);
		UIEventListener.SetOnClickEvent(m_MainButton, BackLobby);

		UIEventListener.SetOnClickEvent(m_LeftButton, LeftArrow);
		UIEventListener.SetOnClickEvent(m_RightButton, RightArrow);

        UIEventListener.SetOnClickEvent(m_infinity.gameObject, StartInfinityGame);
		UIEventListener.SetOnClickEvent(questButton.gameObject, OpenQuestPanel);

		// Every add button gets openShop; the button's tag tells the handler apart.
		UIEventListener.setButtonFunction(m_AddButtons, openShop);
		UpdateUserInfo();
		UpdateCountInfo();


		// 弹出提示框
		if (PopUpStringID != 0)
		{
			UIPanelBase panel = Immortal<UIManager>.instance.ShowPanel(UI_PANEL.MINIPOPUP_PANEL, false, false);
			// The popup text is formatted with the chapter number and, above chapter 5, with text
			// 13000042; otherwise with an empty string.
			string Message = string.Format(data.GetText(PopUpStringID), m_SelectChapter, m_SelectChapter > 5 ? data.GetText(13000042) : string.Empty);
			
			if (panel)
			{
				panel.SendMessage("SetText", Message, SendMessageOptions.DontRequireReceiver);
			}

			PopUpStringID = 0;
		}

		if (m_LeftButton)
		{
			leftArrowBtn = m_LeftButton.GetComponent<UIButton>();
		}	
		
		if (m_RightButton)
		{
			rightArrowBtn = m_RightButton.GetComponent<UIButton>();
		}


		// Chapter 1 only hides the left arrow and leaves the right arrow's active state as it is;
		// chapter 10 hides the right arrow.
		switch (currentSelectChapter)
		{
			case 1:
				m_LeftButton.SetActive(false);
				break;
			case 10:
				m_LeftButton.SetActive(true);
				m_RightButton.SetActive(false);
				break;
			default:
				m_LeftButton.SetActive(true);
				m_RightButton.SetActive(true);
                break;
		}
	}


	/// <summary>
	/// Selects the stage in DataManager.Stage for the current chapter by sending OnClick to its
	/// button, which reaches MapInfo through the stage bar. If the button is missing or already
	/// selected, Stage is set back to m_beforeStage instead, which is still 0 before any scroll has
	/// finished.
	/// </summary>
	void FirstSelect()
	{
		Transform target = null;
		// Chapter 0 uses the tutorial bar's name; all other chapters use the StageBar name.
		if (m_SelectChapter == 0)
		{
			target = m_ScrollView.Find(string.Format("StageBarTutorial{0}/StageButton/{0} - {1}", m_SelectChapter, Singleton<DataManager>.instance.Stage));
		} 
		else
		{
			target = m_ScrollView.Find(string.Format("StageBar{0}/StageButton/{0} - {1}", m_SelectChapter, Singleton<DataManager>.instance.Stage));
		}

		if (target)
		{
			UIStageButton button = target.gameObject.GetComponent<UIStageButton>();
			if (button && !button.Select)
			{
				// RequireReceiver makes Unity log an error if no component handles OnClick.
				target.SendMessage("OnClick",SendMessageOptions.RequireReceiver);
				return;
			}
		}

		Singleton<DataManager>.instance.Stage = m_beforeStage;
	}

	/// <summary>
	/// Fills the level label and experience bar of the user account.
	/// </summary>
	private void UpdateUserInfo()
	{
		DataManager data = Singleton<DataManager>.instance;

		int exp = data.GetIntData(DataKey.UserExp);
		// GetLevel takes exp by ref, and whatever it leaves in exp is the value shown. The
		// Nullable .Value below throws if GetLevel returns no level.
		UserLevelInfo? info = data.GetLevel(ref exp);

		m_UserLv.text = info.Value.Level.ToString();

		float fillexp = exp / (float)info.Value.Exp;
		// Caps the fill at 1. For example, 30 out of 120 gives 0.25 and the label "25%".
		fillexp = fillexp > 1 ? 1 : fillexp;
		m_ExpBar.fillAmount = fillexp;

		m_UserExp.text = string.Format("{0}%", (int)(fillexp * 100));
	}

	/// <summary>
	/// Public so that PayResult and other code can refresh the counters after a change.
	/// </summary>
	public void UpdateCountInfo()
	{
		PlayerAccountManager data = Singleton<PlayerAccountManager>.instance;

		m_ManduCount.text = data.Mandu.ToString();
		m_MoneyCount.text = NGUIHelper.ReturnNumberAddComma(data.Money);
		m_JewelCount.text = NGUIHelper.ReturnNumberAddComma(data.Jewel);

		m_ManduTimer.text = NGUIHelper.ReturnTimeAddComma(Immortal<UIManager>.instance.Mandu_Time);
	}

	/// <summary>
	/// Callback handed to every stage bar. It reads the chapter and stage already stored in
	/// DataManager, not anything from go.
	/// </summary>
	private void MapInfo(GameObject go)
	{
		DataManager data = Singleton<DataManager>.instance;

        // The tutorial chapter shows text 13000063 with chapter number 1. Other chapters use text
        // 13000062 + chapter, so chapter 3 uses 13000065.
        if (data.Chapter == 0)
        {
            //1-1 => 1장 1 스테이지
            m_StageName.text = string.Format("{0} {1}-{2}", data.GetText(13000063), 1, data.Stage);
        }
        else
        {
            //1-1 => 1장 1 스테이지
            m_StageName.text = string.Format("{0} {1}-{2}", data.GetText(13000062 + data.Chapter), data.Chapter, data.Stage);
        }

		// The Nullable .Value throws if there is no info for the current stage, and m_StageInfo
		// then keeps its old value.
		m_StageInfo = data.CurrentStageInfo().Value;

		m_NeedLv.text = string.Format(data.GetText(13000073), m_StageInfo.OpenLevel);

		m_UseManduLabel.text = m_StageInfo.Mandu.ToString();

		m_BGController.SelectBG(data.Chapter, data.Stage);
	}

	/// <summary>
	/// The first press closes an open quest panel; the press after that, or any press when there is
	/// no quest panel, stops the music and goes back.
	/// </summary>
	private void BackLobby(GameObject go)
	{
		if (questPanel != null)
		{
			if (questPanel.activeSelf)
			{
				questPanel.SetActive(false);
			}
			else
			{
				Immortal<AudioManager>.instance.StopBGM();
				Immortal<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_BACK);
			}
		}
		else
        {
            Immortal<AudioManager>.instance.StopBGM();
            Immortal<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_BACK);
		}
	}

	// 开启 讨伐任务 界面
	public void OpenQuestPanel(GameObject go)
	{
		if (questPanel)
		{
			questPanel.SetActive(true);
		}
	}

    // 开始无限战场
    public void StartInfinityGame(GameObject go)
    {
        // The level is read per selected character, under DataKey.Level formatted with the
        // character's name.
        string sCurrentChar = UtilManager.EnumToString(Singleton<PlayerAccountManager>.instance.selectChar);

        int nCurrentLevel = Singleton<DataManager>.instance.GetIntData(string.Format(DataKey.Level, sCurrentChar));

        // Below level 10 only a popup is shown and the method returns.
        if (nCurrentLevel >= 10)
        {
            Immortal<AudioManager>.instance.StopBGM();
            Singleton<DataManager>.instance.GETGameMode = GameMode.Infinity;

            // The game mode is switched even in the tutorial, but the NEXT screen action fires
            // only outside it.
            if (!Immortal<InGamePlayManager>.instance.GETIsTutorial)
            {
                Immortal<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT);
            }
			if (questPanel != null)
			{
				questPanel = null;
				Destroy(questPanel);
			}			
        }
        else
        {
            UIPanelBase panel = Immortal<UIManager>.instance.ShowPanel(UI_PANEL.MINIPOPUP_PANEL, false, false);
            if (panel)
            {
                panel.SendMessage("SetText", "无限战场，角色等级达到10级后开放！", SendMessageOptions.DontRequireReceiver);
            }

            return;
        }
    }

    // 开始主线
    public void StartBaseStageGame(GameObject go)
    {
        // 1. 判断玩家游戏进度, 通关至 10-50，开放 11-1， 通关至20 - 50开放 21-1，通关至30- 50开放31-1

        // 获得玩家当前进度
        string strClearStage = Singleton<DataManager>.instance.GetIntData(DataKey.ClearStage).ToString();

        int nChapter, nStage;

		// ClearStage is read as a decimal string. With 3 digits, "305" gives chapter 3 and stage 5
		// (the middle digit is skipped). With fewer than 3 digits, chapter 1 is used. With more,
		// chapter 10 and the fourth digit are used, so "1005" gives chapter 10 and stage 5.
		if (strClearStage.Length == 3)
		{
			// 求出章节与关卡
			nChapter = int.Parse(strClearStage[0].ToString());
			nStage = int.Parse(strClearStage[2].ToString());
		}
		else if (strClearStage.Length < 3)
		{
			// 尚未通关任何章节，开放第一章
			nChapter = 1;
			nStage = 0;
		}
		else
		{
			nChapter = 10;
			nStage = int.Parse(strClearStage[3].ToString());
		}

        // 前置关卡判断
        if (m_SelectChapter > nChapter)
        {
            UIPanelBase panel = Immortal<UIManager>.instance.ShowPanel(UI_PANEL.MINIPOPUP_PANEL, false, false);
            if (panel)
            {
				panel.SendMessage("SetText", "关卡未开启", SendMessageOptions.DontRequireReceiver);
			}
			return;
		}


        // 2. 计算装备包需要的ID
		equip_id = Random_EquipID();
		PluyginNotify.instance.payType = PluyginNotify.PAY_TYPE.Buy_EQUIP_MAX;

        if (equip_id == -1)
        {
            DataManager data = Singleton<DataManager>.instance;

            if (Singleton<PlayerAccountManager>.instance.isEnoughMandu(m_StageInfo.Mandu))
            {
                Immortal<AudioManager>.instance.StopBGM();
                Singleton<DataManager>.instance.GETGameMode = GameMode.Normal;
                Immortal<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT);

                // Saves the same Chapter * ChapterDivision + Stage encoding that Init decodes.
                data.SaveData(DataKey.BeforePlayGame, data.Chapter * Common.ChapterDivision + data.Stage);
            }
			if (questPanel != null)
			{
				questPanel = null;
				Destroy(questPanel);
			}		
        }
        else
        {
			PluyginNotify.instance.target = this;
            EquipItemInfo info = Singleton<DataManager>.instance.GetEquipItemInfo(equip_id);
            // miValue[17] is a 1-based index into price_interval, so 2 reads price_interval[1].
            int price = Singleton<Platform>.instance.price_interval[info.miValue[17] - 1];

			var buyPanel = Immortal<UIManager>.instance.ShowPanel(
			   UI_PANEL.BUYEQUIP_PANEL, false, false);

            var buyPanelScript = buyPanel as UIPopUpPanel_BuyEquips;
            // Callbacks are passed in the order buy, decline, close, followed by the price and the
            // item ID.
            buyPanelScript.SetData(RightEvent_Equip, LeftEvent_Equip, CloseEvent_Equip, price, equip_id);
          
        }
    }

    #region 优惠弹窗回调
	// 未购入优惠装备
    private void LeftEvent_Equip(GameObject go)
    {
        Debug.Log("未购买装备，进入游戏");

        DataManager data = Singleton<DataManager>.instance;

        if (Singleton<PlayerAccountManager>.instance.isEnoughMandu(m_StageInfo.Mandu))
        {
            Immortal<AudioManager>.instance.StopBGM();
            Singleton<DataManager>.instance.GETGameMode = GameMode.Normal;
            Immortal<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT);

            data.SaveData(DataKey.BeforePlayGame, data.Chapter * Common.ChapterDivision + data.Stage);

        }
		if (questPanel != null)
		{
			questPanel = null;
			Destroy(questPanel);
		}
    }

    // 需购买时，跳转支付流程
    private void RightEvent_Equip(GameObject go)
    {
        Debug.Log("购买顶级装备，进入游戏");

		if (Singleton<Platform>.instance.pay_debug)
		{
			PayResult(true);
		}
		else
		{
			EquipItemInfo info = Singleton<DataManager>.instance.GetEquipItemInfo(equip_id);
			int price = Singleton<Platform>.instance.price_interval[info.miValue[17] - 1];
			
			Singleton<Platform>.instance.smsPay("购买顶级装备", "购买顶级装备", (price * 100).ToString(), string.Empty);
		}


    }

    // 关闭优惠窗口
    private void CloseEvent_Equip(GameObject go)
    {
	
    }

    // 获取下一件装备ID
    private int GetNextEquip(equipitemType _key)
    {
        string type = UtilManager.EnumToString(_key);

        List<int> ItemList = Singleton<DataManager>.instance.GetIDList(type);

        if (ItemList == null)
        {
            ItemList = Singleton<DataManager>.instance.GetIDList(string.Format("{0}_{1}", type, Singleton<PlayerAccountManager>.instance.SelectCharName));
        }

        EquipItemInfo info = null;

        // 找到当前父子装备最高品质
        int maxlevel = 0;
        for (int i = 0; i < ItemList.Count; i++)
        {
            // 玩家拥有这个装备
            info = Singleton<DataManager>.instance.GetEquipItemInfo(ItemList[i]);
            string nameKey = Singleton<DataManager>.instance.GetEquipItemName(ItemList[i]);

            // An item counts as owned when its stored level, keyed by its name, is at least 1.
            if (Singleton<DataManager>.instance.GetIntData(string.Format(DataKey.Level, nameKey)) >= 1)
            {
                // 记录最大品质
                if (info.miValue[16] > maxlevel)
                    maxlevel = info.miValue[16];
            }
        }

        // 找到当前品质后的第一件装备并返回
        for (int i = 0; i < ItemList.Count; i++)
        {
            info = Singleton<DataManager>.instance.GetEquipItemInfo(ItemList[i]);

            if (info.miValue[16] == maxlevel + 1)
            {
                info = Singleton<DataManager>.instance.GetEquipItemInfo(ItemList[i]);

                Debug.Log(info.ViewName + " Quality:" + info.miValue[16] + " Quality_Price:" + info.miValue[17]);
                return ItemList[i];
            }
        }

        return -1;
    }

    // 随机返回父子的顶级装备ID，如果父子均无顶级装备，返回-1
    private int Random_EquipID()
    {
        int weaponID = GetNextEquip(equipitemType.Weapon);
        int armorID = GetNextEquip(equipitemType.Armor);
        int treasureID = GetNextEquip(equipitemType.Treasure);

        // 三种类型的装备均无顶级装备可买
        if (weaponID == -1 && armorID == -1 && treasureID == -1)
        {
            return -1;
        }

        int type = UnityEngine.Random.Range(0, 3);

        if (type == 0)
        {
            // 武器返回
            if (-1 != weaponID)
            {
                equip_type = equipitemType.Weapon;
                return weaponID;
            }
            else
            {
                return Random_EquipID();
            }
        }
        else if (type == 1)
        {
            // 防具返回
            if (-1 != armorID)
            {
                equip_type = equipitemType.Armor;
                return armorID;
            }
            else
            {
                return Random_EquipID();
            }
        }
        else
        {
            // 饰品返回
            if (-1 != treasureID)
            {
                equip_type = equipitemType.Treasure;
                return treasureID;
            }
            else
            {
                return Random_EquipID();
            }
        }
    }
    #endregion

    #region 扫荡区间切换

    /// <summary>
    /// The button is disabled before the bound check. The chapter counter moves at once, and the
    /// scroll commits it on arrival.
    /// </summary>
    private void LeftArrow(GameObject go)
    {
        if (leftArrowBtn.enabled)
        {
            leftArrowBtn.enabled = false;

            if (m_SelectChapter > 1)
            {
                currentSelectChapter--;

                ArrowButtonEvent(ArrowSelectDirection.LEFT_ARROW_CLK);
            }
        }
    }

    private void RightArrow(GameObject go)
    {
        if (rightArrowBtn.enabled)
        {
            rightArrowBtn.enabled = false;

            if (m_SelectChapter < Common.MaxChapter)
            {
                currentSelectChapter++;

                ArrowButtonEvent(ArrowSelectDirection.RIGHT_ARROW_CLK);
            }
        }
    }

	private void ArrowButtonEvent(ArrowSelectDirection arrowClickDir)
	{
		float newPos = 0;
		switch (arrowClickDir)
		{
			case ArrowSelectDirection.LEFT_ARROW_CLK:
				newPos = 1136;
				break;
			case ArrowSelectDirection.RIGHT_ARROW_CLK:
				newPos = -1136;
				break;
		}

		// The target is measured from the committed chapter. Going right from chapter 3 gives
		// -3408 - 1136 = -4544, which is Init's position for chapter 4.
		m_TargetPos = Vector3.right * (m_SelectChapter * -1136 + newPos);


		m_isButtonMove = true;
	}

	void Update()
	{
		// The scroll moves only while a move is pending, one step per frame.
		if (m_isButtonMove)
		{
			MoveScroll(ref m_isButtonMove, m_TargetPos);
		}
	}

	#endregion
	// Refresh UI
	public void Refresh_Stages()
	{
		Debug.Log("刷新关卡界面");

		foreach (Transform child in m_ScrollView.transform)
		{
			// Object.Destroy takes effect at the end of the frame, so the old and new bars exist
			// side by side until then.
			Destroy(child.gameObject);
		}

		Object StageBarTutorialRes;
		StageBarTutorialRes = Resources.Load(NGUIResourcesPath.NGUIItemPath + "StageBarTutorial");

		GameObject stageBarTutorial = Immortal<ResourceManager>.instance.LoadPrefap(StageBarTutorialRes, m_ScrollView.gameObject);
		UIStageBar tutorialScript = stageBarTutorial.GetComponent<UIStageBar>();

		if (tutorialScript)
		{
			tutorialScript.SetTutorialChapter(0, 1, MapInfo);
		}

		Object StageBarRes;
		StageBarRes = Resources.Load(NGUIResourcesPath.NGUIItemPath + "StageBar");

		for (int i = 0; i < Common.MaxChapter; i++)
		{
			GameObject selectedChapterBar = Immortal<ResourceManager>.instance.LoadPrefap(StageBarRes, m_ScrollView.gameObject);
			UIStageBar script = selectedChapterBar.GetComponent<UIStageBar>();

			if (script)
			{
				script.SetChapter(i + 1, MapInfo);
			}
		}
	}

	#region 스크롤 함수

	/// <summary>
	/// The Lerp factor grows with elapsed time and is clamped to 1 by Vector3.Lerp, so the view
	/// ends exactly on the target. Arrival is judged by the x distance falling below 1 unit.
	/// </summary>
	void MoveScroll(ref bool isMove, Vector3 targetPos)
	{
		m_addTime += Time.deltaTime;

		m_ScrollView.localPosition = Vector3.Lerp(m_ScrollView.localPosition,
												targetPos,
											   m_addTime * m_fScrollSpeed);


		if (Mathf.Abs(m_ScrollView.localPosition.x - targetPos.x) < 1)
		{
			leftArrowBtn.enabled = true;
			rightArrowBtn.enabled = true;

			m_addTime = 0f;
			isMove = false;

			// The chapter becomes current only here, so FirstSelect and the arrow visibility below
			// see the new chapter.
			m_SelectChapter = currentSelectChapter;

			m_beforeStage = Singleton<DataManager>.instance.Stage;
			// Stage is forced to 1 so that FirstSelect clicks the first stage of the new chapter;
			// m_beforeStage keeps the old stage in case that click fails.
			Singleton<DataManager>.instance.Stage = 1;

			FirstSelect();
			m_LeftButton.SetActive(m_SelectChapter == 1 ? false : true);
			m_RightButton.SetActive(m_SelectChapter == Common.MaxChapter ? false : true);
		}
	}
	#endregion;

    public override void OnDestroy()
    {
        base.OnDestroy();

        Singleton<CommandManager>.instance.Remove(GameStartString);
    }

    #region 购买充值

    /// <summary>
    /// The last character of the tag minus '0' gives the digit; a tag ending in '2' gives 2. Any
    /// other digit does nothing.
    /// </summary>
    private void openShop(GameObject go)
    {
        int len = go.tag.Length;
        int shopsign = go.tag[len - 1] - '0';
        //  "1"  "2"  "4"
        switch (shopsign)
        {
            case 1:
                // The purchase is refused once Mandu has reached Common.MANDUNUM_MAX.
                if (Singleton<PlayerAccountManager>.instance.Mandu >= Common.MANDUNUM_MAX)
                    return;

                PluyginNotify.instance.target = this;

                var manduPanel = Immortal<UIManager>.instance.ShowPanel(
                    UI_PANEL.BUYMANDU_PANEL, false, false);

                var manduScript = manduPanel as UIPopUpPanel_BuyCoins;
                // Buy and decline callbacks are paired with price_mandu2 and price_mandu1, in that
                // order.
                manduScript.SetData(RightEvent_Mandu, LeftEvent_Mandu, CloseEvent, Singleton<Platform>.instance.price_mandu2, Singleton<Platform>.instance.price_mandu1);
          
               

                Debug.Log("充值包子");

                break;
            case 2:
                //"2"
                PluyginNotify.instance.target = this;

                var buycoins = Immortal<UIManager>.instance.ShowPanel(
                    UI_PANEL.BUYCOINS_PANEL, false, false);

                var coinScript = buycoins as UIPopUpPanel_BuyCoins;
                coinScript.SetData(RightEvent_Money, LeftEvent_Money, CloseEvent, Singleton<Platform>.instance.price_coin2, Singleton<Platform>.instance.price_coin1);

                Debug.Log("充值金币");
                break;
            case 4:
                //"4"
                Immortal<UIManager>.instance.ShowPanel(UI_PANEL.EQUIPPICK_PANEL);

                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Each buy handler sets payType first, because PayResult decides from payType alone which
    /// reward to grant.
    /// </summary>
    private void RightEvent_Money(GameObject go)
    {
        PluyginNotify.instance.payType = PluyginNotify.PAY_TYPE.BUY_COINS_RIGHT_2;

		if (Singleton<Platform>.instance.pay_debug)
		{
			PayResult(true);
		}
		else
		{
			Singleton<Platform>.instance.smsPay("购买金币", "购买金币", string.Empty, string.Empty);
		}
    }

    private void LeftEvent_Money(GameObject go)
    {
        PluyginNotify.instance.payType = PluyginNotify.PAY_TYPE.BUY_COINS_LEFT_2;

		if (Singleton<Platform>.instance.pay_debug)
		{
			PayResult(true);
		}
		else
		{
			Singleton<Platform>.instance.smsPay("购买金币", "购买金币", string.Empty, string.Empty);
		}
    }


    private void RightEvent_Mandu(GameObject go)
    {
        PluyginNotify.instance.payType = PluyginNotify.PAY_TYPE.BUY_MANDUS_RIGHT_2;

		if (Singleton<Platform>.instance.pay_debug)
		{
			PayResult(true);
		}
		else
		{
			Singleton<Platform>.instance.smsPay("购买包子", "购买包子", string.Empty, string.Empty);
		}
	}

    private void LeftEvent_Mandu(GameObject go)
    {
        PluyginNotify.instance.payType = PluyginNotify.PAY_TYPE.BUY_MANDUS_LEFT_2;

		if (Singleton<Platform>.instance.pay_debug)
		{
			PayResult(true);
		}
		else
		{
			Singleton<Platform>.instance.smsPay("购买包子", "购买包子", string.Empty, string.Empty);
		}
	}
      
    private void CloseEvent(GameObject go)
    {
        Debug.Log("close");
    }


    /// <summary>
    /// For the equipment purchase, it stores the item's level from miValue[12], copies it into
    /// miValue[13], equips the item in equip_type and may start the stage. Then money and Mandu are
    /// read, raised by payType and always written back; when payType matches neither branch, the
    /// values stay the same.
    /// </summary>
    public void PayResult(bool result)
    {
        if(result)
        {
			// 购买顶级装备成功后
			if(PluyginNotify.instance.payType == PluyginNotify.PAY_TYPE.Buy_EQUIP_MAX)
			{
				EquipItemInfo info = Singleton<DataManager>.instance.GetEquipItemInfo(equip_id);

				Singleton<DataManager>.instance.SaveData(string.Format(DataKey.Level, info.name), info.miValue[12]);
				info.miValue[13] = info.miValue[12];
                // 装备身上
                Singleton<EquipItemManager>.instance.EquipItem(equip_type, info);

				Singleton<CommandManager>.instance.Excute(UILobbyPanel.LobbyPanelUpdate);

				var data = Singleton<DataManager>.instance;

				if (Singleton<PlayerAccountManager>.instance.isEnoughMandu(m_StageInfo.Mandu))
				{
					Immortal<AudioManager>.instance.StopBGM();
					Singleton<DataManager>.instance.GETGameMode = GameMode.Normal;
					Immortal<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT);
	
					data.SaveData(DataKey.BeforePlayGame, data.Chapter * Common.ChapterDivision + data.Stage);
	
				}
				if (questPanel != null)
				{
					questPanel = null;
					Destroy(questPanel);
				}
			}

            int curr = Singleton<DataManager>.instance.GetIntData(DataKey.Money);
            if (PluyginNotify.instance.payType == PluyginNotify.PAY_TYPE.BUY_COINS_RIGHT_2)
            {
                // The buy option adds 150000 and the decline option adds 50000. The log prints the
                // new total, not the amount added.
                curr += 150000;
            }
            else if (PluyginNotify.instance.payType == PluyginNotify.PAY_TYPE.BUY_COINS_LEFT_2)
            {
                curr += 50000;
            }
            Singleton<DataManager>.instance.SetIntData(DataKey.Money, curr);
            Debug.Log("pay succes  add money: " + curr);

            int curr2 = Singleton<DataManager>.instance.GetIntData(DataKey.Mandu);
            if (PluyginNotify.instance.payType == PluyginNotify.PAY_TYPE.BUY_MANDUS_RIGHT_2)
            {
                // The buy option adds 100 and the decline option adds 50.
                curr2 += 100;
            }
            else if (PluyginNotify.instance.payType == PluyginNotify.PAY_TYPE.BUY_MANDUS_LEFT_2)
            {
                curr2 += 50;
            }
            Singleton<DataManager>.instance.SetIntData(DataKey.Mandu, curr2);
            Debug.Log("pay succes  add mandu: " + curr2);

            Singleton<CommandManager>.instance.Excute(UILobbyPanel.LobbyPanelUpdate);

            // Refreshes the counters, which UpdateCountInfo reads from PlayerAccountManager.
            UpdateCountInfo();
        }
        else
        {
            Debug.Log("pay fail");
        }
        
    }
    #endregion
}
