/*
 * Shows a single stage on the stage select screen and handles taps on it. SetStage reads saved
 * progress: stars come from per-quest flags, and the saved ClearStage id, floored at 100, decides
 * whether the stage looks cleared, is the open next stage, or is locked. Tapping an open stage
 * selects it, or runs the game start command if it is already selected. Tapping the lock offers a
 * paid unlock only for the stage right after the open one; otherwise it flashes a short popup. A
 * successful payment saves a new ClearStage and refreshes the stage panel.
 */
using UnityEngine;
using LANVAREX;

public class UIStageButton : MonoBehaviour {

    public UISprite m_ButtonSprite;
    public GameObject m_LockSprite;
    public GameObject[] m_Star;
    public UILabel m_StageLabel;

    UIToggle m_Toggle;
    int m_Chapter;
    int m_Stage;
    UIEventListener.VoidDelegate m_Event;

    private UIPanelBase lockStageClickPanel;

    private int unlock_stage_cost = -1;

    /// <summary>
    /// Locked state is read straight from the lock sprite, which SetStage activates.
    /// </summary>
    public bool isLock
    {
        get
        {
            return m_LockSprite.activeSelf;
        }
    }

    /// <summary>
    /// Relies on m_Toggle, which is set only in Start.
    /// </summary>
    public bool Select
    {
        get
        {
            return m_Toggle.activeSprite.alpha == 1;
        }
    }


    void Start()
    {
        UIEventListener.SetOnClickEvent( gameObject, StageClickEvent );
        m_Toggle = GetComponent<UIToggle>();
    }

    public void SetStage( int chapter, int stage, UIEventListener.VoidDelegate _event )
    {
        m_Chapter = chapter;
        m_Stage = stage;

        DataManager dataManager = Singleton<DataManager>.instance;
		
		StageInfo sInfo = dataManager.GetStageInfo( chapter, stage ).Value;
		// Bonus maps hide the whole star group, which is the parent of the first star.
		if( sInfo.MapType == StageSelectType.BONUS_MAP )
		{
			m_Star[ 0 ].transform.parent.gameObject.SetActive( false );
		}
		else
		{
        	int length = m_Star.Length;
        	string key = string.Format( DataKey.GetStarStage, chapter, stage );
        	for( int i = 0; i < length; ++i )
        	{
            	// Each star i checks one quest flag, 1 << i, giving 1, 2 and 4 for three stars.
            	// The key is formatted twice: first with chapter and stage, then with that type.
            	Quest_Type type = (Quest_Type)( 1 << i );

            	m_Star[i].SetActive(dataManager.GetBoolData(string.Format(key, type)));
        	}
		}

        int clearStage = dataManager.GetIntData( DataKey.ClearStage );

        // A value below 100 is raised to 100 and saved, so a fresh save counts as chapter 1, stage
        // 0 cleared, and stage 101 is open.
        if (clearStage < 100)
        {
            clearStage = 100;
            dataManager.SaveData(DataKey.ClearStage, clearStage);
        }
        int belockedStage = chapter * Common.ChapterDivision + stage;
        // Ids compare as chapter * 100 + stage. For example, with ClearStage 203, stages up to 203
        // look cleared, 204 is open but keeps its _non sprite, and 205 and above are locked.
        if( clearStage >= belockedStage)
        {
            string spriteName = m_ButtonSprite.spriteName;
            m_ButtonSprite.spriteName =  spriteName.Replace( "_non", string.Empty );
        }
        else
        {
            // Only the stage right after the cleared one escapes the lock. The lock sprite also
            // gets the click handler, and StageClickEvent recognises it by its object name.
            if( clearStage != belockedStage -1 )
            {
                m_LockSprite.SetActive(true);
                UIEventListener.SetOnClickEvent(m_LockSprite.gameObject, StageClickEvent);
            }
            
        }

        // Chapter 0 is shown as chapter 1 in both the label and the object name.
        if( chapter == 0 )
        {
            string chapterStage = string.Format("{0} - {1}", 1, stage );
            m_StageLabel.text = chapterStage;
            gameObject.name = chapterStage;
        }
        else
        {
            string chapterStage = string.Format("{0} - {1}", chapter, stage);
            m_StageLabel.text = chapterStage;
            gameObject.name = chapterStage;
        }
        
        
        m_Event = _event;
    }

    void StageClickEvent(GameObject go)
    {
        // Taps on the lock sprite arrive here through the handler set in SetStage and are told
        // apart by the object's name.
        if (go.name == "Lock")
        {
            unlock_stage_cost = -1;
            string current_stage = Singleton<DataManager>.instance.GetIntData(DataKey.ClearStage).ToString();
            int current_chapter, current_stage_index;
            // The chapter and stage index are read from the decimal digits of ClearStage. A
            // 3-digit id such as 204 gives chapter 2, stage 4. Any other length is treated as
            // chapter 10 with the stage in the fourth digit, so 1003 gives stage 3.
            if (current_stage.Length == 3)
            {
                current_chapter = int.Parse(current_stage[0].ToString());
                current_stage_index = int.Parse(current_stage[2].ToString());
            }
            else
            {
                current_chapter = 10;
                current_stage_index = int.Parse(current_stage[3].ToString());
            }
            Debug.Log("_chapter: " + current_chapter + "_stage: " + current_stage_index);
            Debug.Log("m_Chapter:" + m_Chapter + "m_Stage:" + m_Stage);
            // An unlock is offered only for the first locked stage. That is either two stages past
            // the cleared one in the same chapter (cleared 204 offers 206, since 205 is open), or
            // stage 1 of the next chapter when stage 6 was cleared and stage 7 is the open one.
            if (m_Chapter == current_chapter && m_Stage == current_stage_index + 2)
            {
                unlock_stage_cost = Singleton<Platform>.instance.price_stage[m_Chapter - 1][m_Stage - 1];
            }
            else if (m_Chapter == ( current_chapter + 1) && current_stage_index == 6 && m_Stage == 1)
            {
                unlock_stage_cost = Singleton<Platform>.instance.price_stage[m_Chapter - 1][m_Stage - 1];
            }
            else
            {
                unlock_stage_cost = -1;
            }
            if (unlock_stage_cost == -1)
            {
                
                // Avoids stacking popups while the previous one is still shown.
                if (lockStageClickPanel != null && lockStageClickPanel.gameObject != null && lockStageClickPanel.gameObject.activeSelf)
                {
                    return;
                }
                lockStageClickPanel = Immortal<UIManager>.instance.ShowPanel(UI_PANEL.MINIPOPUP_PANEL,false,false);
                if (lockStageClickPanel)
                {
                    lockStageClickPanel.SendMessage("SetText", 13100097, SendMessageOptions.DontRequireReceiver);
                }
                // Any pending hide is cancelled, so the new popup stays up for one full second.
                if (IsInvoking("LockStagePopupDelayHide"))
                {
                    CancelInvoke("LockStagePopupDelayHide");
                }
                Invoke("LockStagePopupDelayHide", 1.0f);
                return;
            }
            else
            {
                Debug.Log("开启解锁关卡提示界面");
                UIPanelBase unlock_stage_panel = Immortal<UIManager>.instance.GetPanel(UI_PANEL.UNLOCKSTAGE_PANEL);
                if (unlock_stage_panel == null)
                {
                    unlock_stage_panel = Immortal<UIManager>.instance.ShowPanel(UI_PANEL.UNLOCKSTAGE_PANEL, false, false);
                }
                UIPopUpPanel_UnlockStage panel = unlock_stage_panel as UIPopUpPanel_UnlockStage;
                if (panel)
                {
                    // Sets this button and the unlock pay type on PluyginNotify before the popup
                    // data is set.
                    PluyginNotify.instance.target = this;
                    PluyginNotify.instance.payType = PluyginNotify.PAY_TYPE.UNLOCK_STAGE;
                    int thUnlockedStage = 0;
                    // Chapters 1 to 5 and chapters 6 to 10 map to the same values 1 to 5; any
                    // other chapter leaves 0.
                    if (m_Chapter == 1 || m_Chapter == 6)
                    {
                        thUnlockedStage = 1;
                    }
                    else if (m_Chapter == 2 || m_Chapter == 7)
                    {
                        thUnlockedStage = 2;
                    }
                    else if (m_Chapter == 3 || m_Chapter == 8)
                    {
                        thUnlockedStage = 3;
                    }
                    else if (m_Chapter == 4 || m_Chapter == 9)
                    {
                        thUnlockedStage = 4;
                    }
                    else if (m_Chapter == 5 || m_Chapter == 10)
                    {
                        thUnlockedStage = 5;
                    }
                    // Costs below 100 go through the money popup and SMS payment; costs of 100 and
                    // above go through the coin popup.
                    if (unlock_stage_cost < 100)
                    {
                        panel.SetData(UIPopUpPanel_UnlockStage.PopUpType.Money, ContinueRightEvent, ContinueLeftEvent, ContinueCloseEvent, unlock_stage_cost, thUnlockedStage);
                    }
                    else//coin
                    {
                        panel.SetData(UIPopUpPanel_UnlockStage.PopUpType.Coin, ContinueRightEventCoin, ContinueLeftEvent, ContinueCloseEvent, unlock_stage_cost,thUnlockedStage);
                    }
                }
            }
            
           
        }
        else
        {
            if( Select )
            {
                Singleton<CommandManager>.instance.Excute( UIStageSelectPanel.GameStartString );
            }
            else
            {
                DataManager dataManager = Singleton<DataManager>.instance;
                dataManager.Chapter = m_Chapter;
                dataManager.Stage = m_Stage;
                if( m_Event != null )
                {
                    m_Event( go );
                }
            }
        }
    }
    private void LockStagePopupDelayHide()
    {
        CancelInvoke("LockStagePopupDelayHide");
        if (lockStageClickPanel != null && lockStageClickPanel.gameObject != null && lockStageClickPanel.gameObject.activeSelf)
        {
            lockStageClickPanel.gameObject.SetActive(false);
        }
    }
    private void ContinueRightEvent( GameObject go)
    {
        // With pay_debug set, the unlock succeeds at once without any payment.
        if( Singleton<Platform>.instance.pay_debug )
        {
            PayResult(true);
        }
        else
        {
            // The amount is passed as a string of the cost times 100; for example, a cost of 6
            // becomes "600".
            Singleton<Platform>.instance.smsPay("开启关卡", "开启关卡", (unlock_stage_cost*100)+"", string.Empty);
        }
        Debug.Log("Right Event : unlock stages");
    }
    private void ContinueRightEventCoin(GameObject go)
    {
        // PayResult runs only when isEnoughMoney returns true, but the count info is refreshed
        // either way.
        if (Singleton<PlayerAccountManager>.instance.isEnoughMoney(unlock_stage_cost))
        {
            PayResult(true);
        }
        GameObject.FindGameObjectWithTag("StageSelectPanel").GetComponent<UIStageSelectPanel>().UpdateCountInfo();
        Debug.Log("Right Event : unlock stages coin");
    }
    private void ContinueLeftEvent(GameObject go)
    {
        Debug.Log("Left Event : nothing");
    }
    private void ContinueCloseEvent(GameObject go)
    {
        Debug.Log("Close Event : nothing");
    }
    public void PayResult(bool result)
    {
        if( result )
        {
            DataManager dataManager = Singleton<DataManager>.instance;
            // Saves the id just before this stage so that, by SetStage's rules, this stage becomes
            // the open one. Unlocking 206 saves 205, and unlocking chapter 3 stage 1 saves 300,
            // which makes 301 open.
            int belockedStage = m_Chapter * Common.ChapterDivision + (m_Stage - 1);
            dataManager.SaveData(DataKey.ClearStage, belockedStage);
            // Needs an object tagged StageSelectPanel that carries a UIStageSelectPanel to redraw
            // the stages.
            GameObject.FindWithTag("StageSelectPanel").GetComponent<UIStageSelectPanel>().Refresh_Stages();
            Debug.Log("belockedStage:" + belockedStage);
            Debug.Log("pay succes");
        }
        else
        {
            Debug.Log("pay fail");
        }
    }
}
