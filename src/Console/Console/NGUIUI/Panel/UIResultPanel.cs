/*
 * Runs the end-of-stage screen: a darkening overlay, then the win, loss or Infinity group with
 * progress and reward bookkeeping, then chained animations ending in an OK button that advances
 * the UI state. The commands registered in Awake_Init only call ShowResult, which stores the
 * outcome; DelayShowPanel reads it after the overlay fade, so it must be set before then or a loss
 * is assumed. DelayShowPanel fills m_iDisplayNumber and m_iMission for the later coroutines. The
 * reward window and any mini popup hold back the OK button.
 */
using UnityEngine;
using System.Collections;
using LANVAREX;

public class UIResultPanel : UIPanelBase
{
    /// <summary>
    /// Command keys registered in Awake_Init and removed in OnDestroy.
    /// </summary>
    public static string ResultFail = "ResultPanel_Fail";
    public static string ResultVictory = "ResultPanel_Victory";
    /// <summary>
    /// Indexes into m_gameObjectGroup, which therefore needs at least three entries: loss, victory
    /// and the Infinity result.
    /// </summary>
    private const int LOSS = 0;
    private const int VICTORY = 1;
    private const int INF_RESULT = 2;
    /// <summary>
    /// Outcome stored by ShowResult; it stays false unless a victory command runs before
    /// DelayShowPanel copies it into m_isVictory.
    /// </summary>
    private bool isPlayResult = false;
    
    public bool m_isVictory;

    public GameObject[] m_gameObjectGroup;
    
	public TweenAlpha m_taFlash;
    public TweenAlpha m_spriteCloud;
    public UISpriteAnimation m_spriteLoss;
    
	// 상자들
	public GameObject m_BootyParent;
	public UISprite m_BoxBG;
	public UISprite[] m_BoxSprites;
	
	
    /// <summary>
    /// Bitmask returned by QuestManager.ExactCalculation; CheckMisson tests each quest type's int
    /// value against it.
    /// </summary>
    private int m_iMission;
	public float m_fBoxApperInterval = 0.3f; // 상자 나타나는 간격
    public float m_SuccessAniTimeTime = 1f;
    
    public Transform m_gameobjectSF;
    
    public UIButton m_buttonOK;
    
    public UISprite[] m_buttonOK_subSprite;
    
    public GameObject[] m_DisplayInfo; // 각 항목들
    public UILabel[] m_DisplayLabelByNumber; // 각 항목들의 나타나는 숫자들

    /// <summary>
    /// Values counted up on the result paper: index 0 is money, index 1 is score, and both are zero
    /// in the tutorial.
    /// </summary>
    private int[] m_iDisplayNumber = new int [2];
    public TweenPosition[] m_tpWall;
    
    public GameObject m_RewardParent; // 보상 관련 창
	public UISprite[] m_RewardBoxSprites; // 보상 관련 창 상자 상단
	public UISprite[] m_RewardIcon; // 보상 관련 창
	public GameObject[] m_LightObjects;
	public UILabel[] m_CountLabel;
	public GameObject[] m_EquipItemLv;
	public GameObject m_BlackBG;
	public UISprite[] m_ReplaceItemIcons; // 보상 관련 창
	public UILabel[] m_BoxCountLabel;
	public UISprite[] m_BoxEquipItemLv;
	
	public float m_LastBoxOpenWait = 2.0f;
	public float m_fBoxOpenInterval = 0.0f;
    
    private StageInfo m_StageInfo;
    /// <summary>
    /// Name of an equipment reward, set only when its MIN_FORCE value exceeds 1; a non-empty value
    /// makes ButtonAnimation show a mini popup.
    /// </summary>
    private string m_strItemName = null;

    // 블랙 텍스쳐 
    public UISprite blackTextureEvent;
    /// <summary>
    /// Cached by PaperAnimation on first use.
    /// </summary>
    UISprite paper = null;
    /// <summary>
    /// Alpha driven by BlackTextureEvent, kept separately because each frame writes a new Color.
    /// </summary>
    private float currentAlphaValue;
    public override void Awake_Init()
    {
        base.Awake_Init();
        
        // Sends DisableActionButton to every UIGamePanel child of the UI camera;
        // DontRequireReceiver avoids an error where no receiver exists.
        if(UIManager.instance.UICamera.transform != null)
        {
            for(int i = 0, endCount = UIManager.instance.UICamera.transform.childCount; i < endCount; i++)
            {
                if(UIManager.instance.UICamera.transform.GetChild(i).GetComponent<UIGamePanel>())
                {
                    UIManager.instance.UICamera.transform.GetChild(i).SendMessage("DisableActionButton", SendMessageOptions.DontRequireReceiver);
                }
            }
        }
        
        currentAlphaValue = 0f;
        
		blackTextureEvent.gameObject.SetActive(true);
		// White with zero alpha, so BlackTextureEvent starts the fade from fully transparent.
		blackTextureEvent.color = new Color(1f, 1f, 1f, 0f);	
        StartCoroutine("BlackTextureEvent");
        
        CommandManager command = Singleton<CommandManager>.instance;
        command.Add(UIResultPanel.ResultFail, new ResultFailCommand(this));
        command.Add(UIResultPanel.ResultVictory, new ResultVictoryCommand(this));
        
        UIEventListener.SetOnClickEvent(m_buttonOK.gameObject , OkButtonClick);
        // The OK button stays hidden until ButtonApperAnimation shows it at the end of the
        // sequence.
        m_buttonOK.gameObject.SetActive(false);
        
		if(Singleton<QuestManager>.instance.GETGlobalQuestBase.GETUIGamePanel != null)
			Singleton<QuestManager>.instance.GETGlobalQuestBase.GETUIGamePanel.superButton.SetActive(false);

    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        CommandManager command = Singleton<CommandManager>.instance;
        command.Remove(UIResultPanel.ResultFail);
        command.Remove(UIResultPanel.ResultVictory);
    }

    /// <summary>
    /// Raises the overlay alpha by 0.01 per frame until it passes 0.6, about 61 frames, then
    /// schedules DelayShowPanel 0.1 s later. Cancelling first keeps only one call pending.
    /// </summary>
    private IEnumerator BlackTextureEvent()
    {
        while(blackTextureEvent.color.a <= 0.6f)
        {
            currentAlphaValue = currentAlphaValue + 0.01f;
            blackTextureEvent.color = new Color(1f, 1f, 1f, currentAlphaValue);
            yield return null;
        }
        CancelInvoke("DelayShowPanel");
        Invoke("DelayShowPanel", 0.1f);
    }
    
    /// <summary>
    /// Only records the outcome; the screen reacts later, in DelayShowPanel.
    /// </summary>
    public void ShowResult(bool isVictory)
    {
        isPlayResult = isVictory;
    }

    /// <summary>
    /// Builds the result once the overlay has faded: it activates the matching group, updates saved
    /// progress and experience, and applies equipment bonuses to score and money. It then credits
    /// money and prepares the display numbers and the quest mask.
    /// </summary>
    private void DelayShowPanel()
    {
        m_isVictory = isPlayResult;

        DataManager manager = Singleton<DataManager>.instance;
        switch(manager.GETGameMode)
        {
        case GameMode.Infinity:
            m_gameObjectGroup[INF_RESULT].SetActive(true);
            break;

        default:
            m_gameObjectGroup[m_isVictory ? VICTORY : LOSS].SetActive(true);
            break;
        }

        InGamePlayManager ingame = Immortal<InGamePlayManager>.instance;
        m_StageInfo = ingame.GETCurrentStageInfo;        
        // Bonus maps count as cleared even on a loss, so they also advance progress and grant
        // ClearExp.
        if(m_isVictory == true || m_StageInfo.MapType == StageSelectType.BONUS_MAP)
        {
            if(Immortal<InGamePlayManager>.instance.GETIsTutorial == false)
            {
                // Progress is packed as Chapter * ChapterDivision + Stage, e.g. chapter 2, stage 3
                // gives 2 * ChapterDivision + 3.
                int stageKey = manager.Chapter * Common.ChapterDivision + manager.Stage;
                int clearKey = manager.GetIntData(DataKey.ClearStage);    
                
                // Saves only when this stage is at or beyond the stored clear key and the chapter
                // is at most 2, so replaying an earlier stage does not lower ClearStage here.
                if(clearKey <= stageKey && manager.Chapter <= 2)
                {
                    if(manager.Stage == Common.MaxStage)
                    {
                        // Clearing the last stage stores the start of the next chapter instead,
                        // e.g. chapter 1 becomes 2 * ChapterDivision.
                        stageKey = (manager.Chapter + 1)*Common.ChapterDivision;
                        
                        if( manager.Chapter != Common.MaxChapter ) 
                        {
                            // .. 에피소드 클리어 했으므로 클리어 팝업 
                            UIStageSelectPanel.PopUpStringID = 13000037 + manager.Chapter%5 ; // 에피소드 구분 스트링  
                        }
                            
                    }
                    
                    manager.SaveData(DataKey.ClearStage, stageKey);
                    // BeforePlayGame points one past the stored clear key.
                    manager.SaveData(DataKey.BeforePlayGame, stageKey + 1);
                }
                if(manager.Chapter == 0)
                {
                    // Chapter 0, stage 1 always sets BeforePlayGame to 2, overriding any value
                    // saved above.
                    if(manager.Stage == 1)
                        manager.SaveData(DataKey.BeforePlayGame, 2);
                }
				
                manager.AddIntData(DataKey.UserExp, m_StageInfo.ClearExp);
            }
            else
            {
                // In the tutorial no experience is added and both progress keys are reset to 0.
                manager.SaveData(DataKey.ClearStage, 0);
                manager.SaveData(DataKey.BeforePlayGame, 0);
            }
        }
        else
        {

            manager.AddIntData(DataKey.UserExp, m_StageInfo.FailExp);
        }
        
        PlayerAccountManager player = Singleton<PlayerAccountManager>.instance;
        EquipItemManager equip = Singleton<EquipItemManager>.instance;
        
        // Equipment multipliers are applied and then truncated by the int cast, e.g. score 1000 at
        // 1.25 becomes 1250, and money 7 at 1.5 becomes 10.
        ingame.SetScore((int)((float)ingame.Score*equip.MoreGetSocrePercent));
        ingame.SetMoney((int)((float)ingame.Money*equip.MoreGetMoneyPercent));
        
        
        // The account receives the boosted money even in the tutorial, where the displayed amount
        // is zeroed.
        player.Money += ingame.Money;

        int length = this.m_iDisplayNumber.Length;
        if( Immortal<InGamePlayManager>.instance.GETIsTutorial == true )
        {
            for ( int i = 0; i < length; ++i ) m_iDisplayNumber[i] = 0;    
        }
        else
        {
            // This order decides what each display row counts up: money first, then score.
            int [] dis = new int [] { ingame.Money, ingame.Score };
            for ( int i = 0; i < length; ++i ) 
            {
                m_iDisplayNumber[i] = dis[i];
            }
        }
        // Reset after copying, so the values counted up on screen keep their amounts.
        ingame.ScoreMoneyReset();
        // 퀘스트 클리어 검사
        Singleton<QuestManager>.instance.QuestSuccessCheck(Quest_Type.RemainderHP, ingame.GetPlayerInfo.GetHealth);
        // m_iMission is computed here and read later by CheckMisson.
        m_iMission = Singleton<QuestManager>.instance.ExactCalculation(m_isVictory, m_StageInfo);
        if(Singleton<QuestManager>.instance.GETGlobalQuestBase != null && 
            Singleton<QuestManager>.instance.GETGlobalQuestBase.GETCurrentQuestComplete == false)
        {
            Singleton<DataManager>.instance.SetIntData(DataKey.QuestCurrentAchieveCurrent, 0);
        }
        
        Immortal<AudioManager>.instance.PlayBGM( m_isVictory ? "ResultVictory" : "ResultFair", null, false);
    }
    
    /// <summary>
    /// On a loss the flash sprite's color is set to clear, which gives it black RGB, so the alpha
    /// tween flashes black. The two-pass flash then runs.
    /// </summary>
    public void flashEffect()
    {
        if(m_isVictory == false)
        {
            UISprite footSprite = m_taFlash.GetComponent<UISprite>();
            if(footSprite != null)
            {
                footSprite.color = Color.clear;
            }
        }
        
        StartCoroutine(flashEffectEnumerator());
    }
    
    /// <summary>
    /// Waits 0.1 s, then runs two flash passes: from zero the tween goes up to 0.7, otherwise from
    /// 0.7 back to 0. Each pass waits the tween duration plus 0.1 s, and FlashNextAnimation runs
    /// after both.
    /// </summary>
    IEnumerator flashEffectEnumerator()
    {
        yield return new WaitForSeconds(0.1f);
        for(int i=0;i<2;i++)
        {
            if(m_taFlash.value == 0.0f)
            {
                m_taFlash.to = 0.7f;
            }
            else
            {
                m_taFlash.from = 0.7f; 
                m_taFlash.to = 0.0f;
            }
            m_taFlash.PlayForward();
            yield return new WaitForSeconds(m_taFlash.duration + 0.1f);
        }
        
        FlashNextAnimation();
    }

    /// <summary>
    /// Victory plays the cloud tween; a loss drops the walls.
    /// </summary>
    void FlashNextAnimation()
    {
        if( m_isVictory )
            m_spriteCloud.PlayForward();
        else
        {
            WallUpAndDown();
        }
    }
        
    public void LossSpriteAnimation()
    {
        m_spriteLoss.enabled = true;
    }

    /// <summary>
    /// A loss also starts the loss sprite animation 0.2 s later. Every wall tween is switched to
    /// BounceIn easing and played forward.
    /// </summary>
    public void WallUpAndDown()
    {
        if( m_isVictory == false )
            Invoke("LossSpriteAnimation", 0.2f );
        
        int length = this.m_tpWall.Length;
        for ( int i = 0; i < length; ++i ) StartTweenPositionBySetMethod(m_tpWall[i] , UITweener.Method.BounceIn);
    }

    public void WallEventEnd()
    {
        // Stops all sounds and sets the stop flag, which OkButtonClick clears again.
        Immortal<AudioManager>.instance.AllStopSound();
        Immortal<InGamePlayManager>.instance.GETIsAllGameSoundStop = true;
    }

    public void PaperActive()
    {
        StartCoroutine(PaperAnimation());
    }

    /// <summary>
    /// Finds the paper sprite by its child path once and shows it. It raises fillAmount by 0.1 per
    /// frame, about ten frames to full, before counting up the display rows.
    /// </summary>
    IEnumerator PaperAnimation()
    {
        if(paper == null)
        {
            paper = transform.FindChild("BasicPanel").FindChild("Info").FindChild("PaperParent").FindChild("Paper").GetComponent<UISprite>();
        }

        paper.gameObject.SetActive(true);
        
        while(paper.fillAmount < 1.0f)
        {            
            paper.fillAmount += 0.1f;
            yield return null;
        }
        StartCoroutine(DisplayinfoArrayActive());        
    }
    
    /// <summary>
    /// Counts up each display row in turn, so m_DisplayInfo must not be longer than the two-entry
    /// m_iDisplayNumber. A chapter above 0 goes on to the mission list. Otherwise missions are
    /// skipped, and the reward boxes follow on victory or in Infinity, the OK button on a loss.
    /// </summary>
    public IEnumerator DisplayinfoArrayActive()
    {
        int iMax = m_DisplayInfo.Length;
        for(int i = 0 ; i < iMax ; ++i)
        {
            yield return StartCoroutine(DisplayInfoActive(i, m_iDisplayNumber[i]));
        }
        if( Singleton<DataManager>.instance.Chapter > 0 )
            StartCoroutine(CheckMisson());
        else
        {
            if( m_isVictory || Singleton<DataManager>.instance.GETGameMode == GameMode.Infinity )
                StartCoroutine(BootyAnimation());
            else
                StartCoroutine(ButtonApperAnimation());
        }
    }
    
    /// <summary>
    /// Counts the label up by 4935 per frame, clamped at the target, e.g. 10000 shows 4,935, then
    /// 9,870, then 10,000. A target of 0 or less leaves the label text unchanged.
    /// </summary>
    private IEnumerator DisplayInfoActive(int i, int number)
    {
        m_DisplayInfo[i].gameObject.SetActive(true);
        int tempNumber = number;
        while(tempNumber > 0)
        {
            tempNumber = tempNumber - 4935;
            if(tempNumber < 0)
                tempNumber = 0;
            
            m_DisplayLabelByNumber[i].text = NGUIHelper.ReturnNumberAddComma(number - tempNumber);
            yield return null;
        }
    }

    private IEnumerator CheckMisson()	//보너스 맵 시 건너 띄어짐
    {
        switch(m_StageInfo.MapType)
        {
        	case StageSelectType.BONUS_MAP:
        	break;
        	default:
        	{
	        	float fAniTime = 0.3f;
		        yield return new WaitForSeconds(fAniTime);
		        m_gameobjectSF.gameObject.SetActive(true);
		        yield return new WaitForSeconds(fAniTime);
		        
		        // Rows are filled in the dictionary's key order, one row per quest.
		        int index = 0;
		        System.Collections.Generic.Dictionary<Quest_Type, LocalQuestBase> dic = Singleton<QuestManager>.instance.QuestDictionary;
		        GameMode mode = Singleton<DataManager>.instance.GETGameMode;
		        int iMAX = m_gameobjectSF.childCount;
		        foreach(Quest_Type key in dic.Keys)
		        {
		            // Quests beyond the number of mission rows are skipped, but the loop still
		            // walks every key.
		            if(index < iMAX)
		            {
		                Transform child = m_gameobjectSF.GetChild(index);
                        UIResultSFObject uiResultSF = child.GetComponent<UIResultSFObject>();
		                child.gameObject.SetActive(true); 
		                switch(mode)
		                {
		                    case GameMode.Infinity:
                                // Infinity rows insert RushCount into the quest name format and
                                // show no star.
                                uiResultSF.SetMissionString(string.Format(dic[key].QuestName, Immortal<InGamePlayManager>.instance.RushCount));
                                uiResultSF.HideStar();
                            break;
		                    default:
                            {
                                uiResultSF.SetMissionString(dic[key].QuestName);
                                int intKey = (int)key;
                                // A row succeeds when every bit of the quest type's value is set
                                // in m_iMission, e.g. mask 5 with type 4 succeeds and type 2
                                // fails. Quests cleared before pass 0 instead of
                                // m_SuccessAniTimeTime as the time.
                                uiResultSF.SuccessOrFail((m_iMission & intKey) == intKey, (dic[key].isOldClear == false ? this.m_SuccessAniTimeTime : 0.0f));
                                break;
                            }
		                }
                        
		                // Each row waits m_SuccessAniTimeTime whatever its outcome.
		                yield return new WaitForSeconds(this.m_SuccessAniTimeTime);
                        
		                ++index;
		            }
		        }
	        break;
	        }
        }
        
        if( m_isVictory || Singleton<DataManager>.instance.GETGameMode == GameMode.Infinity)
            StartCoroutine(BootyAnimation());
        else
            StartCoroutine(ButtonApperAnimation());
    }
    /// <summary>
    /// Picks the base and extra reward IDs and lays out one or two boxes. It reveals the boxes one
    /// by one and opens each through GetItemIconName. Finally it sets a click handler that leads to
    /// the OK button.
    /// </summary>
    private IEnumerator BootyAnimation()
    {            
        DataManager manager = Singleton<DataManager>.instance;
        int count = m_BoxSprites.Length;
        int addItemID = 0;
		int baseReward = 0;
        
        // 아이템 보상 처리
        if(Immortal<InGamePlayManager>.instance.GETIsTutorial == true)
        {
            // The tutorial uses a fixed pair of IDs. Chapter 0 and Infinity leave addItemID at 0,
            // so only one box is shown.
            baseReward = 7300001;
            addItemID = 7300006;
        }
        else if(Singleton<DataManager>.instance.Chapter == 0)
        {
            baseReward = 7100001;
            addItemID = 0;
        }
        else
        {
            switch(Singleton<DataManager>.instance.GETGameMode)
            {
                case GameMode.Infinity:
                    baseReward = manager.GetInfinityRewardItemID();
                break;
             
                default:
                    baseReward = m_StageInfo.BaseRewardID;
                    addItemID = manager.GetStageRewardID(m_StageInfo);
                break;
            }
        }
        // Without an extra item the background is fixed at 567 wide and count drops by one. The
        // single reward box moves to world x 0, because adding left times x subtracts its own x.
        if(addItemID == 0)
        {
            m_BoxBG.width = 567;
            --count;
            m_RewardBoxSprites[1].gameObject.SetActive(false);
            
            Transform boxTran = m_RewardBoxSprites[0].transform;
            boxTran.position += Vector3.left * boxTran.position.x;
        }
        else
        {
            m_BoxBG.MakePixelPerfect();
            // With two items the first two box sprites swap positions.
            Vector3 tempPos = m_BoxSprites[0].transform.localPosition;
            m_BoxSprites[0].transform.localPosition = m_BoxSprites[1].transform.localPosition;
            m_BoxSprites[1].transform.localPosition = tempPos;
        }
        m_BootyParent.SetActive(true);
        
		for (int i = 0; i < count ; i++)
        {
                
			yield return new WaitForSeconds(m_fBoxApperInterval);
			m_BoxSprites[i].gameObject.SetActive(true);
        }
        
        yield return new WaitForSeconds(m_fBoxOpenInterval);
        m_RewardParent.SetActive(true);
        
        // 아이템 이미지 설정.         
        int[] itemIDs = new int[]{ baseReward, addItemID };
        // itemIDs has two entries, so count, taken from m_BoxSprites.Length, must not exceed 2.
        for(int i = 0; i < count; i++)
        {
            yield return new WaitForSeconds(m_fBoxOpenInterval);
            GetItemIconName(itemIDs[i], i);
            
        }
        yield return new WaitForSeconds(m_LastBoxOpenWait);
        // In a normal-mode Chapter 0 run the click target is the tutorial's help-text ground
        // instead of the black background.
        if(Singleton<DataManager>.instance.Chapter == 0 && Singleton<DataManager>.instance.GETGameMode != GameMode.Infinity)
        {
            UIEventListener.SetOnClickEvent(UITutorialStates.lobbyTutorialPanel.helpTextTouchGround , ButtonAnimation);
        }
        else
        {
            UIEventListener.SetOnClickEvent(m_BlackBG , ButtonAnimation);
        }
        
    }
	/// <summary>
	/// Hides the reward window and shows a mini popup naming an equipment reward if one was
	/// recorded. It then starts the OK button reveal and deactivates the clicked object so it can't
	/// fire again.
	/// </summary>
	private void ButtonAnimation(GameObject go)
	{
		m_RewardParent.SetActive(false);
		if(!UtilManager.StringNullCheck(m_strItemName))
		{
			UIPanelBase panel = Immortal<UIManager>.instance.ShowPanel( UI_PANEL.MINIPOPUP_PANEL ,false, false);
			if(panel)
				panel.SendMessage("SetText",string.Format(Singleton<DataManager>.instance.GetText(13000078), m_strItemName), SendMessageOptions.DontRequireReceiver);
		}
        StartCoroutine(ButtonApperAnimation());
		go.SetActive(false);
	}
	/// <summary>
	/// Fills box idx from the reward info: it sets the icon and count on both the box and the
	/// reward window, and swaps the box sprite's name from _close to _open.
	/// </summary>
	private void GetItemIconName(int id, int idx)
    {
        DataManager data = Singleton<DataManager>.instance;
        RewardItemInfo temp = data.GetRewardItemInfo(id);
        
        // 보상 관련 창 상자 아이템 설정
		UISprite replaceItemIcon = m_ReplaceItemIcons[idx];
        
        m_RewardIcon[idx].spriteName = replaceItemIcon.spriteName = temp.IconName;
        UILabel replaceItemCount = m_BoxCountLabel[idx];
        m_CountLabel[idx].text = replaceItemCount.text = temp.ItemCount.ToString();
		m_RewardBoxSprites[idx].spriteName = m_RewardBoxSprites[idx].spriteName.Replace("_close","_open");
		switch(temp.itemType)
		{
			case RewardItemType.Equip:
				EquipItemInfo addEquipInfo = data.GetAddEquipItem(id);		// 추가 보상 아이템은 퀴테 등급과 레벨이 적용된 아이템으로 변경되어 있다. 고로 AddItem을 따로 받아와야 한다.
				
				if(addEquipInfo != null)
				{
					replaceItemIcon = m_ReplaceItemIcons[idx];
					m_RewardIcon[idx].spriteName = replaceItemIcon.spriteName = addEquipInfo.iconName;
					if(addEquipInfo.miValue[(int)EquipItemType.MIN_FORCE] > 1)
					{
						m_strItemName = addEquipInfo.ViewName;
						m_BoxEquipItemLv[idx].spriteName = string.Format("lvimg_{0}",EquipItemManager.GetEquipLevel(addEquipInfo));
					}
				}
				// Equipment shows a level badge instead of a count; this branch adds no data
				// value.
				m_CountLabel[idx].gameObject.SetActive(false);
				m_EquipItemLv[idx].SetActive(true);
				m_BoxCountLabel[idx].gameObject.SetActive(false);
				m_BoxEquipItemLv[idx].gameObject.SetActive(true);
			break;
			case RewardItemType.StageMandu:	// 보상품 타입에 따른 추가처리
				// Stage mandu rewards add ItemCount to the Mandu key; any other non-equipment type
				// adds to a SaveOther key formatted with the type.
				data.AddIntData(DataKey.Mandu,temp.ItemCount);
			break;
			default:
				data.AddIntData(string.Format(DataKey.SaveOther, temp.itemType),temp.ItemCount);
			break;
		}
		m_RewardIcon[idx].gameObject.SetActive(true);
		m_ReplaceItemIcons[idx].gameObject.SetActive(true);
		
    }
	
    /// <summary>
    /// Waits while a mini popup is active, then shows the OK button with its blot effect. The
    /// second sub sprite appears 0.5 s later, and any pending call is cancelled first so only one
    /// is queued.
    /// </summary>
    private IEnumerator ButtonApperAnimation()
    {
		UIPanelBase panel = Immortal<UIManager>.instance.GetPanel( UI_PANEL.MINIPOPUP_PANEL );
		while( panel != null && panel.gameObject.activeSelf )
			yield return null;
    	m_buttonOK.gameObject.SetActive(true);
    	NGUIHelper.blotEffect( m_buttonOK_subSprite[0] , 20 , 0.01f);
    	
        if(IsInvoking("ButtonScaleEventEnd"))
            CancelInvoke("ButtonScaleEventEnd");
        
    	Invoke("ButtonScaleEventEnd", 0.5f);
    }
    
    private void ButtonScaleEventEnd()
    {
        m_buttonOK_subSprite[1].gameObject.SetActive(true);
        CancelInvoke("ButtonScaleEventEnd");
    }
    
    /// <summary>
    /// Destroys the object held by GETUIGamePanel if there is one, frees unused assets and
    /// re-enables game sound. It schedules NextStageSelect 0.2 s later, and the cancel keeps
    /// repeated clicks to one scheduled call.
    /// </summary>
    private void OkButtonClick(GameObject button)
    {
        if(Singleton<QuestManager>.instance.GETGlobalQuestBase.GETUIGamePanel != null)
			Destroy(Singleton<QuestManager>.instance.GETGlobalQuestBase.GETUIGamePanel);
		System.GC.Collect();
        Resources.UnloadUnusedAssets();
        Immortal<InGamePlayManager>.instance.GETIsAllGameSoundStop = false;
        if(IsInvoking("NextStageSelect"))
            CancelInvoke("NextStageSelect");
        Invoke("NextStageSelect", 0.2f);
    }
    
    /// <summary>
    /// The first time, while GetRewardTutorialClear is 0, it is set to 1 and the UI goes to the
    /// lobby; afterwards the normal next action runs.
    /// </summary>
    private void NextStageSelect()
    {
        CancelInvoke("NextStageSelect");
        if(Singleton<DataManager>.instance.GetIntData(TutorialKey.GetRewardTutorialClear) == 0)
        {
            Singleton<DataManager>.instance.SaveData(TutorialKey.GetRewardTutorialClear, 1);
            Immortal<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT_LOBBY);
        }
        else
        {
            Immortal<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT);
        }
    }
    
    /// <summary>
    /// Sets the easing method before playing so the tween uses it from the start.
    /// </summary>
    private void StartTweenPositionBySetMethod(TweenPosition tpObject , UITweener.Method methodType)
    {
        tpObject.method = methodType;
        tpObject.PlayForward();
    }
}
