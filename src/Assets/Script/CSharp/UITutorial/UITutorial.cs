/*
 * Runs a step-by-step tutorial overlay. It fades help text in and out, dims the screen, and lifts
 * chosen game buttons and a pointing finger above the dim layer, then puts them back. The current
 * step comes from DataManager's tutorial index. PlayTweenAlphaText starts a TweenAlpha whose
 * finish message names a method here, TweenAlphaTextFadeInComplete or
 * TweenAlphaTextFadeOutComplete. Those methods schedule the next stage with Invoke by method name,
 * so renaming any of them breaks the chain without a compile error. The isHelpTextPlaying flag
 * blocks overlapping fades. Highlight methods save original parents and depths in shared fields,
 * so each setting call has to be reverted before the next one overwrites those fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LANVAREX;

public class UITutorial : UIPanelBase 
{
    /// <summary>
    /// These images are matched to the current tutorial stop-button name only by GameObject name,
    /// such as "JUMP" or "SKILL", in ButtonSpotLight and BackGroundFadeEvent. Renaming a child
    /// object breaks the spotlight.
    /// </summary>
    public UISpriteAnimation[]  actionButtons; // 백그라운드 열릴 때 Active 시켜서 쓸 버튼 이미지 
    /// <summary>
    /// Pointer sprite that FingerPositionSetting re-parents under whichever button is highlighted.
    /// RevertFinger brings it back under this panel and hides it.
    /// </summary>
    public UISpriteAnimation            finger;
    /// <summary>
    /// Full-screen touch blocker created in Awake_Init at depth 20001. It is shown whenever text
    /// starts playing. ManualTouchSealOff, ButtonSetting and the lobby branch of
    /// SpriteParentSetting hide it, so the player can touch the game again.
    /// </summary>
    public GameObject                   helpTextTouchGround;
    /// <summary>
    /// When set, this object receives the help-text tween's finish message instead of the panel. It
    /// must then have methods with the callback names passed to PlayTweenAlphaText.
    /// </summary>
    public GameObject    eventReceiverGo;
    /// <summary>
    /// Filled only on the intro branch of Awake_Init. RealBlackFadeOutEvent fades it in, so the
    /// final STOP step relies on Awake_Init having taken that branch.
    /// </summary>
    public GameObject                   realBlackTexture;

    /// <summary>
    /// Parent of the last button moved by the string overload of SpriteParentSetting. The matching
    /// SpriteParentRevert sends the button back under it.
    /// </summary>
    private Transform                   baseParent;
    public TweenAlpha                   backGround;
    public TweenAlpha                   helpText;
    public UILabel                      currentTextLabel;
    /// <summary>
    /// Holds the last text handed to PlayTweenAlphaText. Fade-out paths pass it back in, so the
    /// same words fade away instead of the next step's text.
    /// </summary>
    public string                       currentText = null;
    /// <summary>
    /// While true, PlayTweenAlphaText returns at once. Methods that force a new fade, such as
    /// NextText(string), ManualTouchSealOff and the Ignore methods, clear it first.
    /// </summary>
    public bool                         isHelpTextPlaying;
    /// <summary>
    /// Single save slots. A second highlight before the matching revert overwrites the first
    /// button's saved depths, and that button then gets the wrong depth back.
    /// </summary>
    private int                         preDepth = 0, preLabelDepth = 0, preSpotBtnDepth = 0;
    private string                      currentBtnName = string.Empty;
    /// <summary>
    /// Child name to original depth, used by the bool overloads. Sprite and label names under one
    /// button must all differ, because Dictionary.Add throws on a repeated key.
    /// </summary>
    private Dictionary<string, int>     depthTable = new Dictionary<string, int>();

    /// <summary>
    /// IN dims the screen and spotlights one control. OUT lifts the dim layer and restores the
    /// controls.
    /// </summary>
    public enum FadeType
    { 
        IN,
        OUT,
    }

    /// <summary>
    /// Clears every place that holds step text, so the panel shows no leftover words when it is
    /// enabled again.
    /// </summary>
    public void OnDisable ()
    {
        if (helpText != null && helpText.GetComponent<UILabel>() != null)
        {
            helpText.GetComponent<UILabel>().text = string.Empty;
        }
        if (currentTextLabel.text != null)
        {
            currentTextLabel.text = string.Empty;
        }
        if (currentText != null)
        {
            currentText = string.Empty;
        }
    }

	// Use this for initialization
	public override void Awake_Init () 
    {
        base.Awake_Init();

        //튜토리얼에 쓰는 텍스트 배열 초기화
        Singleton<DataManager>.instance.GetNewTutorialInit();
        
        //튜토리얼 판넬 등록
        UITutorialStates.lobbyTutorialPanel = this;

        // 로비이고 스테이지 셀렉트 일때만 
        if (Immortal<UIStateManager>.instance.FSM.Current_State == UIStateManager.UI_STATE.STATE_LOBBY || 
            Immortal<UIStateManager>.instance.FSM.Current_State == UIStateManager.UI_STATE.STATE_STAGESELECT)
        {
            // In the lobby and stage select, the panel sits at depth 1000 above the lobby UI, and
            // the dim background fades from 0 to 1 over 0.2 seconds straight away.
            gameObject.GetComponent<UIPanel>().depth = 1000;
            backGround.gameObject.SetActive(true);
            NGUIHelper.SetTweenAlpha(backGround, 0f, 1f, 0.2f);
            RevertFinger();
        }
        else
        { 
            // In any other UI state, the panel draws at depth 0 and the background stays hidden
            // until BackGroundFadeEvent switches it on.
            gameObject.GetComponent<UIPanel>().depth = 0;
            backGround.gameObject.SetActive(false);
            //히로 튜토리얼이 종료됐거나 시작 튜토리얼 종료시
            if (Singleton<DataManager>.instance.GetIntData(TutorialKey.StartLobbyTutorialClear) == 1 || 
                Singleton<DataManager>.instance.GetIntData(TutorialKey.StartLobbyLevelUpClear) == 1)
            {
                // If either lobby flag is 1, text starts at index 30. If both are 0, the intro
                // starts at index 0 and the black overlay for the ending is prepared.
                Singleton<DataManager>.instance.SetNewTutorialIndex(30);
            }
            //인트로 튜토리얼 시작
            else
            {
                realBlackTexture = Immortal<ResourceManager>.instance.LoadPrefap(TK2DResourcesPath.EventPath + "RealBlackColorTexture");
                // Loaded hidden, so it covers nothing until the ending coroutine activates it.
                realBlackTexture.SetActive(false);
                Singleton<DataManager>.instance.SetNewTutorialIndex(0);
            }
        }

        // Every action button image starts hidden. Only ButtonSpotLight, through ActionButtonOn,
        // shows one again.
        for (int i = 0; i < actionButtons.Length; ++i)
        {
            actionButtons[i].gameObject.SetActive(false);
            actionButtons[i].GetComponent<UISpriteAnimation>().isRealTIme = true;
        }

        finger.gameObject.SetActive(false);
        finger.GetComponent<UISpriteAnimation>().isRealTIme = true;

        // Depth 20001 puts the blocker above highlighted buttons (1001 to 2001) and the finger
        // (10001), but below the help text label, which PlayTweenAlphaText sets to 30001.
        helpTextTouchGround = this.SetBG(0.0f, 20001);
        helpTextTouchGround.SetActive(true);

        // Frees assets that are no longer referenced after the prefab load above.
        Resources.UnloadUnusedAssets();
	}

	// Use this for initialization
	public override void Init () 
    {
        base.Init();

        // Goes through the static registration set in Awake_Init, which points at this same panel,
        // so the finger is hidden before any step starts.
        UITutorialStates.lobbyTutorialPanel.RevertFinger();

        //로비에서 스테이지 선택으로 재진입 시
        if (Immortal<UIStateManager>.instance.FSM.Current_State == UIStateManager.UI_STATE.STATE_LOBBY || 
            Immortal<UIStateManager>.instance.FSM.Current_State == UIStateManager.UI_STATE.STATE_STAGESELECT)
        {
            // In the lobby and stage select, the first text starts one second after Init. In game,
            // nothing starts until TutorialEventDelayCall is called.
            Invoke("TweenTextDelayPlay", 1f);

        }
    }

    /// <summary>
    /// Entry point for other code to start the current step's text after one second, through the
    /// same TweenTextDelayPlay path as Init.
    /// </summary>
    public void TutorialEventDelayCall()
    {
        Invoke("TweenTextDelayPlay", 1.0f);
    }

    /// <summary>
    /// Chooses the starting text index from tutorial and UI state. The two gacha-after-wait
    /// tutorial states are checked first and override everything else. Otherwise the index changes
    /// only while TutorialAllClear is 0, and UI states not listed in the switch leave it as it is.
    /// </summary>
    private void SetTextIndex()
    {
        if (Immortal<UITutorialStateManager>.instance.FSM.Current_State == UITutorialStateManager.UI_TUTORIAL_STATE.STATE_BASE_GACHA_AFTER_WAIT)
        {
            Singleton<DataManager>.instance.SetNewTutorialIndex(60);
        }
        else if (Immortal<UITutorialStateManager>.instance.FSM.Current_State == UITutorialStateManager.UI_TUTORIAL_STATE.STATE_CARD_GACHA_AFTER_WAIT)
        {
            Singleton<DataManager>.instance.SetNewTutorialIndex(67);
        }
        else if (Singleton<DataManager>.instance.GetIntData(TutorialKey.TutorialAllClear) == 0)
        {
            switch (Immortal<UIStateManager>.instance.FSM.Current_State)
            {
                case UIStateManager.UI_STATE.STATE_LOBBY:
                    ////히로 뽑은후 시작 튜토리얼 종료시점
                    if (Singleton<DataManager>.instance.GetIntData(TutorialKey.StartLobbyTutorialClear) == 0)
                    {
                        //히로 레벨업 상황일떄
                        if (Singleton<DataManager>.instance.GetIntData(TutorialKey.StartLobbyLevelUpClear) == 1)
                        {
                            // Example: in the lobby with StartLobbyTutorialClear 0 and
                            // StartLobbyLevelUpClear 1, this sets the clear flag, so the next
                            // lobby entry takes the else branch and goes straight to index 56 with
                            // the gacha root state.
                            Singleton<DataManager>.instance.SaveData(TutorialKey.StartLobbyTutorialClear, 1);
                            Singleton<DataManager>.instance.SetNewTutorialIndex(56);
                            Immortal<UITutorialStateManager>.instance.FSM.Enable(UITutorialStateManager.UI_TUTORIAL_STATE.STATE_TUTORIAL_GACHA_ROOT);
                        }
                        else
                        { 
                            // The level-up flag is still 0, so the lobby tutorial starts at index
                            // 27 under the root tutorial state.
                            Singleton<DataManager>.instance.SetNewTutorialIndex(27);
                            Immortal<UITutorialStateManager>.instance.FSM.Enable(UITutorialStateManager.UI_TUTORIAL_STATE.STATE_TUTORIAL_ROOT);
                        }   
                    }
                    //카드 뽑는 튜토리얼 시작(nextString을 통해 레벨업 시점이 될 경우 해당 튜토리얼로 넘어간다.)
                    else
                    {
                        Singleton<DataManager>.instance.SetNewTutorialIndex(56);
                        Immortal<UITutorialStateManager>.instance.FSM.Enable(UITutorialStateManager.UI_TUTORIAL_STATE.STATE_TUTORIAL_GACHA_ROOT);
                    }
                    break;
                // In stage select, the reward step (index 32, game-start state) runs until
                // GetRewardTutorialClear becomes nonzero. After that, index 81 and the
                // infinity-root state are used.
                case UIStateManager.UI_STATE.STATE_STAGESELECT:
                    //보상시점
                    if (Singleton<DataManager>.instance.GetIntData(TutorialKey.GetRewardTutorialClear) == 0)
                    {
                        Singleton<DataManager>.instance.SetNewTutorialIndex(32);
                        Immortal<UITutorialStateManager>.instance.FSM.Enable(UITutorialStateManager.UI_TUTORIAL_STATE.STATE_TUTORIAL_GAME_START);
                    }
                    //무한모드 데이터가 로비에서 튜토리얼 쪽으로 올라가는 시점
                    else
                    { 
                        Singleton<DataManager>.instance.SetNewTutorialIndex(81);
                        Immortal<UITutorialStateManager>.instance.FSM.Enable(UITutorialStateManager.UI_TUTORIAL_STATE.STATE_END_TUTORIAL_INFINITY_ROOT);
                    }
                    break;
                // In game, index 0 replays the intro until IntroTutorialAllClear is set. After
                // that, in-game text starts at 30.
                case UIStateManager.UI_STATE.STATE_MAINGAME:
                    //처음 튜토리얼 시작시
                    if (Singleton<DataManager>.instance.GetIntData(TutorialKey.IntroTutorialAllClear) == 0)
                    {
                        Singleton<DataManager>.instance.SetNewTutorialIndex(0);
                    }
                    else
                    {
                        Singleton<DataManager>.instance.SetNewTutorialIndex(30);
                    }
                    break;
            }
        }
    }

    private void TweenTextDelayPlay()
    {
        // Init and TutorialEventDelayCall can both schedule this. Cancelling first drops any
        // still-pending duplicate, so the opening text plays once.
        CancelInvoke("TweenTextDelayPlay");
        // The tutorial state manager is started with Call and the index is chosen only in tutorial
        // mode. Otherwise the text for whatever index is already set fades in.
        if (Immortal<InGamePlayManager>.instance.GETIsTutorial)
        {
            Immortal<UITutorialStateManager>.instance.Call();
            if (Immortal<UITutorialStateManager>.instance.FSM != null)
            {
                //인게임 재 진입시 해당 목록을 위한 조건
                SetTextIndex();

            }
            else
            { 
                SetTextIndex();
            }
        }

        // 튜토리얼 시작! 
        PlayTweenAlphaText(Singleton<DataManager>.instance.GetText(Singleton<DataManager>.instance.GetNewTutorialTextInfo()), 0f, 1f, Singleton<DataManager>.instance.GetNewTutorialInfo().fadeInTime, "TweenAlphaTextFadeInComplete");
    }

    /// <summary>
    /// Only y changes: 185 when reverting, 91.1 otherwise. The vector is built from right and up
    /// only, so z is forced to 0.
    /// </summary>
    public void LabelPosSetting(bool isRevert = false)
    {
        if (isRevert == true)
            currentTextLabel.transform.localPosition = Vector3.right * currentTextLabel.transform.localPosition.x + Vector3.up * 185f;
        else
            currentTextLabel.transform.localPosition = Vector3.right * currentTextLabel.transform.localPosition.x + Vector3.up * 91.1f; 
    }

    /// <summary>
    /// Releases a text step after a touch. In the game-start state, or when the step has no ignore
    /// entries, the text fades out. With StartLobbyTutorialClear at 1, that fade waits 2 seconds,
    /// except at index 54 where nothing follows. In every other case AutoNextTextDelay calls this
    /// method again after fadeInAfterWaitTime. It therefore keeps retrying at that interval while
    /// the step still has ignore entries outside the game-start state.
    /// </summary>
    public void HelpTextTouchBackGroundSealOff()
    {
        isHelpTextPlaying = false;

        //게임 시작을 위한 터치
        if ((Immortal<UITutorialStateManager>.instance.FSM != null && 
            Immortal<UITutorialStateManager>.instance.FSM.Current_State == UITutorialStateManager.UI_TUTORIAL_STATE.STATE_TUTORIAL_GAME_START) ||
            Singleton<DataManager>.instance.GetNewTutorialInfo().TextIDFromIgnoreList.Count == 0)
        {
            //히로 바뀔때 예외처리
            if (Singleton<DataManager>.instance.GetIntData(TutorialKey.StartLobbyTutorialClear) == 1)
            {
                if (Singleton<DataManager>.instance.GetNewTutorialCurrentIndex() == 54) return;

                Invoke("DelayNextText", 2.0f);
            }
            else
            {
                PlayTweenAlphaText(currentText, 1f, 0f, Singleton<DataManager>.instance.GetNewTutorialInfo().fadeOutTime, "TweenAlphaTextFadeOutComplete");
            }
        }
        else
        {
            //독댕경우 지연 후 넘어간다 
            Invoke("AutoNextTextDelay", Singleton<DataManager>.instance.GetNewTutorialInfo().fadeInAfterWaitTime);
        }
    }

    /// <summary>
    /// Forces a fade-out of the current text even while a fade is running, because the flag is
    /// cleared first. A null or empty callBack is passed on as an empty name, so no follow-up
    /// message is requested and the step chain waits for another caller.
    /// </summary>
    public void NextText(string callBack = "TweenAlphaTextFadeOutComplete")
    {    
        isHelpTextPlaying = false;
        if (callBack != null && callBack != string.Empty)
        {
            PlayTweenAlphaText(currentText, 1f, 0f, Singleton<DataManager>.instance.GetNewTutorialInfo().fadeOutTime, callBack);
        }
        else
        {
            PlayTweenAlphaText(currentText, 1f, 0f, Singleton<DataManager>.instance.GetNewTutorialInfo().fadeOutTime, string.Empty);
        }
    }

    /// <summary>
    /// true fades the current index's text in and chains to the fade-in handler. false fades that
    /// text from 1 to 0 over fadeInTime and chains to the fade-out handler. Neither clears
    /// isHelpTextPlaying, so the call does nothing while a fade is running.
    /// </summary>
    public void NextText(bool isNotRevers)
    {
        if (isNotRevers)
        {
            PlayTweenAlphaText(Singleton<DataManager>.instance.GetText(Singleton<DataManager>.instance.GetNewTutorialTextInfo()), 0f, 1f, Singleton<DataManager>.instance.GetNewTutorialInfo().fadeInTime, "TweenAlphaTextFadeInComplete");
        }
        else
        { 
            PlayTweenAlphaText(Singleton<DataManager>.instance.GetText(Singleton<DataManager>.instance.GetNewTutorialTextInfo()), 1f, 0f, Singleton<DataManager>.instance.GetNewTutorialInfo().fadeInTime, "TweenAlphaTextFadeOutComplete");
        }
    }

    /// <summary>
    /// Fades the current index's text from 1 to 0, but names the fade-in handler as its callback,
    /// so the fade-in branch logic runs once it finishes.
    /// </summary>
    private void ZhuRongNextText()
    {
        PlayTweenAlphaText(Singleton<DataManager>.instance.GetText(Singleton<DataManager>.instance.GetNewTutorialTextInfo()), 1f, 0f, Singleton<DataManager>.instance.GetNewTutorialInfo().fadeInTime, "TweenAlphaTextFadeInComplete");
    }

    /// <summary>
    /// Runs two seconds after a touch in HelpTextTouchBackGroundSealOff. It fades out the stored
    /// text so TweenAlphaTextFadeOutComplete can advance the step.
    /// </summary>
    private void DelayNextText()
    {
        PlayTweenAlphaText(currentText, 1f, 0f, Singleton<DataManager>.instance.GetNewTutorialInfo().fadeOutTime, "TweenAlphaTextFadeOutComplete");
        CancelInvoke("DelayNextText");
    }

    /// <summary>
    /// Core fade routine. Every text change goes through here, and the callBack string names the
    /// method that gets the tween's finish message.
    /// </summary>
    public void PlayTweenAlphaText(string text, float from, float to, float duration, string callBack)
    {
        // Blocks a second fade while one is running. Callers that must interrupt clear
        // isHelpTextPlaying before calling.
        if (isHelpTextPlaying == true) return;
        isHelpTextPlaying = true;
        
        // Raises the touch blocker for the duration of the text, so game input is held until a
        // seal-off call drops it.
        if (helpTextTouchGround != null)
        {
            helpTextTouchGround.SetActive(true);
        }

        if (currentText != null || currentText != string.Empty)
        {
            currentText = text;
        }

        if (helpText != null)
        {
            // Depth 30001 keeps the text above the 20001 blocker, the 10001 finger and every
            // highlighted button.
            helpText.GetComponent<UILabel>().depth = 30001;
            helpText.GetComponent<UILabel>().text = text;

            if (eventReceiverGo != null)
            {
                // NGUI sends callWhenFinished as a message to eventReceiver. The name must
                // therefore match a method on the receiver, or the chain stops silently.
                helpText.eventReceiver = eventReceiverGo;
            }
            else
            {
                helpText.eventReceiver = gameObject;
            }
            
            // Clearing onFinished leaves the named message as the only follow-up, so delegates
            // from an earlier step cannot fire again.
            helpText.onFinished.Clear();
            helpText.callWhenFinished = callBack;

            helpText.GetComponent<TweenAlpha>().enabled = true;
            NGUIHelper.SetTweenAlpha(helpText, from, to, duration);

            //로비에서 스테이지 시작시 스테이지 시작 문구일때
            if (Singleton<DataManager>.instance.GetNewTutorialInfo().TextIDFromIgnoreList.Count > 0 &&
                Singleton<DataManager>.instance.GetNewTutorialInfo().TextIDFromIgnoreList[0] == 0) 
            {
                // The finger is shown only when all of these hold: the step's first ignore entry
                // is 0, the UI is lobby or stage select, the finger is hidden, and the tutorial
                // state is none of the two gacha-wait or two game-start states.
                if (Immortal<UIStateManager>.instance.FSM.Current_State == UIStateManager.UI_STATE.STATE_LOBBY ||
                    Immortal<UIStateManager>.instance.FSM.Current_State == UIStateManager.UI_STATE.STATE_STAGESELECT)
                {
                    if (finger.gameObject.activeSelf == false)
                    {
                        if (Immortal<UITutorialStateManager>.instance.FSM.Current_State != UITutorialStateManager.UI_TUTORIAL_STATE.STATE_BASE_GACHA_AFTER_WAIT &&
                            Immortal<UITutorialStateManager>.instance.FSM.Current_State != UITutorialStateManager.UI_TUTORIAL_STATE.STATE_CARD_GACHA_AFTER_WAIT &&
                            Immortal<UITutorialStateManager>.instance.FSM.Current_State != UITutorialStateManager.UI_TUTORIAL_STATE.STATE_TUTORIAL_GAME_START &&
                            Immortal<UITutorialStateManager>.instance.FSM.Current_State != UITutorialStateManager.UI_TUTORIAL_STATE.STATE_GAME_START)
                        {
                            finger.gameObject.SetActive(true);
                        }
                    }
                   
                    // The finger's own TweenAlpha follows the same from and to values as the text,
                    // but always over 0.2 seconds. With a 1-second text fade, the finger finishes
                    // first.
                    if (finger.gameObject.activeSelf)
                    {
                        TweenAlpha TutorialNguiFingerTween = finger.GetComponent<TweenAlpha>();
                        if (TutorialNguiFingerTween)
                        {
                            TutorialNguiFingerTween.enabled = true;
                            NGUIHelper.SetTweenAlpha(TutorialNguiFingerTween, from, to, 0.2f);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Timer target for ignored-text steps. It clears the flag because the fade-in has just set it,
    /// then fades out toward TouchSealOn and the next step.
    /// </summary>
    private void IgnoreTextDelayNextText()
    {
        isHelpTextPlaying = false;
        PlayTweenAlphaText(currentText, 1f, 0f, Singleton<DataManager>.instance.GetNewTutorialInfo().fadeOutTime, "TweenAlphaTextFadeOutComplete");
        CancelInvoke("IgnoreTextDelayNextText");
    }

    /// <summary>
    /// Used only for index 47. It fades out with no callback, so the chain stops there, and it
    /// moves the jump, attack and skill buttons into this panel for the player to press.
    /// </summary>
    private void IgnoreTextDelayNotComplete()
    {
        isHelpTextPlaying = false;
        PlayTweenAlphaText(currentText, 1f, 0f, Singleton<DataManager>.instance.GetNewTutorialInfo().fadeOutTime, string.Empty);
        PCActionButtonSetActive(false);
        CancelInvoke("IgnoreTextDelayNotComplete");
    }

    /// <summary>
    /// Chooses what follows a finished fade-in. Ignored-text steps advance on a timer. Lobby steps
    /// either advance the tutorial FSM at once or release the touch blocker. In-game steps depend
    /// on which boss object is active.
    /// </summary>
    private void TweenAlphaTextFadeInComplete()
    {
        //텍스트 입력이 무시될 경우
        if (Singleton<DataManager>.instance.GetNewTutorialIgnoreText())
        {
            //독댕경우 지연 후 넘어간다 이경우는 텍스트 입력이 무시되나 터치를 기다려야할 경우  #텍스트무시처리
            if (Singleton<DataManager>.instance.GetNewTutorialCurrentIndex() == 47)
            {
                // Index 47 is the only ignored-text step that waits for a touch instead of
                // advancing by itself.
                Invoke("IgnoreTextDelayNotComplete", Singleton<DataManager>.instance.GetNewTutorialInfo().fadeInAfterWaitTime);
            }
            else
            {
                Invoke("IgnoreTextDelayNextText", Singleton<DataManager>.instance.GetNewTutorialInfo().fadeInAfterWaitTime);
            }
        }
        else
        { 
            //로비 튜토리얼일 경우
            if (Immortal<UIStateManager>.instance.FSM.Current_State == UIStateManager.UI_STATE.STATE_LOBBY ||
                Immortal<UIStateManager>.instance.FSM.Current_State == UIStateManager.UI_STATE.STATE_STAGESELECT)
            {
                // The two gacha-wait states and index 32 advance the tutorial FSM as soon as the
                // text is visible. Every other lobby step waits fadeInAfterWaitTime and then drops
                // the blocker.
                if(Immortal<UITutorialStateManager>.instance.FSM.Current_State == UITutorialStateManager.UI_TUTORIAL_STATE.STATE_BASE_GACHA_AFTER_WAIT ||
                   Immortal<UITutorialStateManager>.instance.FSM.Current_State == UITutorialStateManager.UI_TUTORIAL_STATE.STATE_CARD_GACHA_AFTER_WAIT)
                {
                    Immortal<UITutorialStateManager>.instance.ActionEvent(UITutorialStateManager.UI_TUTORIAL_ACTION.ACTION_NEXT);
                }
                else if (Singleton<DataManager>.instance.GetNewTutorialCurrentIndex() == 32)
                {
                    Immortal<UITutorialStateManager>.instance.ActionEvent(UITutorialStateManager.UI_TUTORIAL_ACTION.ACTION_NEXT);
                }
                else
                {
                    Invoke("TouchSealOff", Singleton<DataManager>.instance.GetNewTutorialInfo().fadeInAfterWaitTime);
                }
            }
            //인게임 튜토리얼일 경우
            else
            {
                // Looks up the boss by scene object name each time. GetChild(0) requires
                // BossActive to have at least one child, and only the first child's name is
                // checked.
                GameObject bossActive = GameObject.Find("BossActive");
                if (bossActive != null)
                {
                    Transform boss = bossActive.transform.GetChild(0);

                    if (boss)
                    {
                        //인트로 D탱크일 경우
                        if (boss.name == "DTank")
                        {
                            // For "DTank" the game state is set to run again. No further text is
                            // scheduled here.
                            Immortal<InGamePlayManager>.instance.GETAllGameStateRun = true;
                        }
                        //주룡일 경우
                        else if (boss.name == "ZhuRong")
                        {
                            // "ZhuRong" index 44 resumes the game and starts the charge scene.
                            // Index 38 moves to the next text after the wait. Any other index does
                            // nothing.
                            if (Singleton<DataManager>.instance.GetNewTutorialCurrentIndex() == 44)
                            {
                                Immortal<InGamePlayManager>.instance.GETAllGameStateRun = true;
                                ZhurongChargeSceneEvent();
                            }
                            else if (Singleton<DataManager>.instance.GetNewTutorialCurrentIndex() == 38)
                            {
                                Invoke("ZhurongDelayNextText", Singleton<DataManager>.instance.GetNewTutorialInfo().fadeInAfterWaitTime);
                            }
                        }     
                    }
                }
            }
        }
    }

    private void ZhurongDelayNextText()
    {
        // NextText clears the playing flag and fades out with the default callback, so TouchSealOn
        // advances the step.
        NextText();
        CancelInvoke("ZhurongDelayNextText");
    }

    //히로 - 보스 첫격돌 시점 처리
    private void ZhurongChargeSceneEvent()
    {
        // Resets the step's stop counters, reads the target button name without counting it, dims
        // the screen and spotlights that button.
        if (UITutorialStates.lobbyTutorialPanel != null)
        {
            Singleton<DataManager>.instance.GetNewTutorialStopStateTimeCountInit();
            Singleton<DataManager>.instance.GetNewTutorialStopBtnCountInit();
            string targetBtnName = Singleton<DataManager>.instance.GetNewTutorialStopBtnNotCount();
            UITutorialStates.lobbyTutorialPanel.BackGroundFadeEvent(UITutorial.FadeType.IN);
            UITutorialStates.lobbyTutorialPanel.ButtonSpotLight(targetBtnName);
        }
        // The blocker is dropped before pausing, so touches can still reach the spotlighted
        // button.
        UITutorialStates.lobbyTutorialPanel.ManualTouchSealOff();
        // With timeScale 0, Invoke timers and deltaTime-driven motion stop until timeScale is
        // raised again.
        Time.timeScale = 0;
    }

    private void AutoNextTextDelay()
    {
        // Cancelling first means at most one pending retry, however often this path ran.
        CancelInvoke("AutoNextTextDelay");
        HelpTextTouchBackGroundSealOff();
    }

    private void TouchSealOff()
    {
        // Runs once per schedule, then releases the blocker through ManualTouchSealOff.
        CancelInvoke("TouchSealOff");
        ManualTouchSealOff();
    }

    /// <summary>
    /// Clears the playing flag as well as hiding the blocker, so the next PlayTweenAlphaText call
    /// is not ignored.
    /// </summary>
    public void ManualTouchSealOff()
    {
        isHelpTextPlaying = false;
        helpTextTouchGround.SetActive(false);
    }

    private void TweenAlphaTextFadeOutComplete()
    {
        // At index 50 the chain ends here: TouchSealOn is not scheduled and the step does not
        // advance. For any other index, TouchSealOn runs after fadeOutAfterWaitTime.
        if (Singleton<DataManager>.instance.GetNewTutorialCurrentIndex() != 50)
        {
            Invoke("TouchSealOn", Singleton<DataManager>.instance.GetNewTutorialInfo().fadeOutAfterWaitTime);
        }
    }
   
    private void RealBlackFadeOut()
    {
        // Started by name, so it can be stopped by the same string.
        StartCoroutine("RealBlackFadeOutEvent");
    }

    /// <summary>
    /// Ending fade of the black overlay. fadeOutAlpha grows by 0.025 × deltaTime every frame and is
    /// added to the current alpha, so each frame adds more than the last. At 60 frames per second
    /// the first frame adds about 0.0004 and the tenth about 0.004.
    /// </summary>
    IEnumerator RealBlackFadeOutEvent()
    {
        realBlackTexture.SetActive(true);
        tk2dSprite realBlackSprite = realBlackTexture.GetComponent<tk2dSprite>();
        if (realBlackSprite)
        {
            float fadeOutAlpha = 0.0f;
            while (realBlackSprite.color.a <= 1.0f)
            {
                fadeOutAlpha += 0.025f * Time.deltaTime;
                realBlackSprite.color += new Color(0.0f, 0.0f, 0.0f, fadeOutAlpha);
                yield return null;
            }

            // After the loop the sprite color is set to opaque white. On a tinted sprite this
            // shows the texture's own colors at full opacity.
            realBlackSprite.color = Color.white;
        }

        //실제 끝난 시점임을 알려준다. 스테이지 진입 시 클라우드 동기화를 허용한다.
        Singleton<DataManager>.instance.SetIntData(TutorialKey.IntroTutorialAllClear, 1);
        // Runs after the overlay loop ends, or at once if the overlay has no tk2dSprite. The
        // intro-clear flag is set before the UI manager's first event fires.
        Immortal<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_FIRSTEVENT);
    }

    /// <summary>
    /// Advances to the next step after a fade-out. A TextStop of "STOP" ends the tutorial with the
    /// black fade. Index 55 only moves the buttons in and returns before the counter is added, so
    /// the step stays put. After TutorialCounterAdd, the index checks below read whatever index
    /// that call leaves.
    /// </summary>
    private void TouchSealOn()
    {
        CancelInvoke("TouchSealOn");
        isHelpTextPlaying = false;

        //튜토리얼 종료시점
        if (Singleton<DataManager>.instance.GetNewTutorialInfo().TextStop == "STOP")
        {
            RealBlackFadeOut();
        }
        else
        {
            //로비에서 다음 튜토리얼로 넘어갈 때 조건
            //히로 레벨업 UI 확인 시점
            if (Singleton<DataManager>.instance.GetNewTutorialCurrentIndex() == 55)
            {
                PCActionButtonSetActive(false);
                return;
            }

            //텍스트 카운터 추가
            Singleton<DataManager>.instance.TutorialCounterAdd();

            //보스 등장전 터치
            if (Singleton<DataManager>.instance.GetNewTutorialCurrentIndex() == 53)
            {
                // Moves the game buttons in, drops the blocker, restarts the aim event and starts
                // the DTankBossGroggy coroutine on InGameTutorialStates by name.
                PCActionButtonSetActive(false);
                ManualTouchSealOff();
                Immortal<InGamePlayManager>.instance.GETAimEvent.InitEvent();
                Immortal<InGamePlayManager>.instance.GETAimEvent.EventStart();
                Immortal<InGameTutorialStates>.instance.StartCoroutine("DTankBossGroggy");
            }
            //마지막 그로기 터치 체크
            if (Singleton<DataManager>.instance.GetNewTutorialCurrentIndex() == 54)
            {
                PCActionButtonSetActive(false);
            }

            //D탱크가 텍스트나올떄 움직이는 점 처리
            if (Singleton<DataManager>.instance.GetNewTutorialCurrentIndex() == 51)
            {
                // Goes through the static panel reference, which is this same object. The flag is
                // cleared so the next fade is not blocked.
                UITutorialStates.lobbyTutorialPanel.isHelpTextPlaying = false;
            }

            //보스 등장 Scene 진행
            if (Singleton<DataManager>.instance.GetNewTutorialCurrentIndex() == 50)
            {
                // Starts DTankBossDash on InGameTutorialStates by name. That coroutine name must
                // exist on that component.
                Immortal<InGameTutorialStates>.instance.StartCoroutine("DTankBossDash");
            }

            //독댕등장
            if (Singleton<DataManager>.instance.GetNewTutorialCurrentIndex() == 47)
            {
                PCActionButtonSetActive(false);

                // Objects are spawned only when the step lists summon events.
                int itemCount = Singleton<DataManager>.instance.GetNewTutorialInfo().SummonEventList.Count;

                //오브젝트(아이템, 유닛, 보스) 소환
                if (itemCount != 0)
                    Immortal<InGameTutorialStates>.instance.CreatePositionInfo(Singleton<DataManager>.instance.GetNewTutorialInfo().SummonEventList);

                //오브젝트 소환후 소환된 오브젝을 좌우 흔들어주는 트리거가 있을 경우
                string trigger = Singleton<DataManager>.instance.GetNewTutorialInfo().EventTrigger;
                // A trigger is used only if it is not null and has more than two characters. It is
                // started as a coroutine name on InGameTutorialStates.
                if (!UtilManager.StringNullCheck(trigger) && trigger.Length > 2)
                {
                    Immortal<InGameTutorialStates>.instance.StartCoroutine(trigger);
                }

                PlayTweenAlphaText(Singleton<DataManager>.instance.GetText(Singleton<DataManager>.instance.GetNewTutorialTextInfo()), 0f, 1f, Singleton<DataManager>.instance.GetNewTutorialInfo().fadeInTime, "TweenAlphaTextFadeInComplete");
            }
            //팝업 UI 튜토리얼에 대한 나머지 완료 상황
            else
            {
                if (Immortal<UIStateManager>.instance.FSM.Current_State != UIStateManager.UI_STATE.STATE_LOBBY &&
                    Immortal<UIStateManager>.instance.FSM.Current_State != UIStateManager.UI_STATE.STATE_STAGESELECT)
                {
                    // In game, TextIDFromIgnoreList must have at least one entry, or this indexer
                    // throws. A nonzero first entry always fades in the next text. A zero entry
                    // fades it in only while a boss exists.
                    int ignoreCount = Singleton<DataManager>.instance.GetNewTutorialInfo().TextIDFromIgnoreList[0];

                    if (ignoreCount != 0)
                    {
                        PlayTweenAlphaText(Singleton<DataManager>.instance.GetText(Singleton<DataManager>.instance.GetNewTutorialTextInfo()), 0f, 1f, Singleton<DataManager>.instance.GetNewTutorialInfo().fadeInTime, "TweenAlphaTextFadeInComplete");
                    }
                    else
                    {
                        //보스방이 아닐때만 텍스트 진행 진엔보스 스테이지에서만 텍스트가 넘어 갈수있다. 
                        if (Immortal<InGamePlayManager>.instance.GETBoss != null)
                        {
                            PlayTweenAlphaText(Singleton<DataManager>.instance.GetText(Singleton<DataManager>.instance.GetNewTutorialTextInfo()), 0f, 1f, Singleton<DataManager>.instance.GetNewTutorialInfo().fadeInTime, "TweenAlphaTextFadeInComplete");
                        }
                    }
                }
                else
                {
                    // In the lobby and stage select, the next text always fades in.
                    PlayTweenAlphaText(Singleton<DataManager>.instance.GetText(Singleton<DataManager>.instance.GetNewTutorialTextInfo()), 0f, 1f, Singleton<DataManager>.instance.GetNewTutorialInfo().fadeInTime, "TweenAlphaTextFadeInComplete");
                }
            }

            //로비일 경우 텍스트 무시후 진행처리
            if (Immortal<UIStateManager>.instance.FSM.Current_State != UIStateManager.UI_STATE.STATE_LOBBY &&
                Immortal<UIStateManager>.instance.FSM.Current_State != UIStateManager.UI_STATE.STATE_STAGESELECT)
            {
                // In game, a zero first ignore entry also spawns the step's summon list and starts
                // its trigger coroutine, using the same rules as the index-47 branch.
                int ignoreCount = Singleton<DataManager>.instance.GetNewTutorialInfo().TextIDFromIgnoreList[0];

                if (ignoreCount == 0)
                {
                    //독댕 등장
                    int itemCount = Singleton<DataManager>.instance.GetNewTutorialInfo().SummonEventList.Count;

                    //오브젝트(아이템, 유닛, 보스) 소환
                    if (itemCount != 0)
                        Immortal<InGameTutorialStates>.instance.CreatePositionInfo(Singleton<DataManager>.instance.GetNewTutorialInfo().SummonEventList);

                    //오브젝트 소환후 소환된 오브젝을 좌우 흔들어주는 트리거가 있을 경우
                    string trigger = Singleton<DataManager>.instance.GetNewTutorialInfo().EventTrigger;
                    if (!UtilManager.StringNullCheck(trigger) && trigger.Length > 2)
                    {
                        Immortal<InGameTutorialStates>.instance.StartCoroutine(trigger);
                    }
                }
            }
            else
            {
                // In the lobby, the tutorial FSM advances only when the step is not marked as
                // ignored text.
                if (!Singleton<DataManager>.instance.GetNewTutorialIgnoreText())
                {
                    Immortal<UITutorialStateManager>.instance.ActionEvent(UITutorialStateManager.UI_TUTORIAL_ACTION.ACTION_NEXT);
                }
            }
        }
    }

    // 버튼을 튜토리얼 패널로 가져온다.
    public void ButtonSetting(GameObject btn)
    {
        // Hides the dim layer and the touch blocker, then moves the button under this panel at
        // sprite depth 2001, above the 1001 and 1002 highlight depths.
        if (backGround != null)
        {
            backGround.gameObject.SetActive(false);
        }

        if (helpTextTouchGround != null)
        {
            helpTextTouchGround.SetActive(false);
        }

        NGUITools.ParentAddChild(this.gameObject, btn);
        UISprite btn_Sprite = btn.GetComponent<UISprite>();

        if (btn_Sprite != null)
        {
            btn_Sprite.depth = 2001;
            // The disable and enable after a depth change follows the same pattern as every
            // highlight and revert method here. Keep it together with any depth edit.
            btn_Sprite.gameObject.SetActive(false);
            btn_Sprite.gameObject.SetActive(true);

            btn_Sprite.depth = 2001;
        }
    }

    // 버튼을 다시 반환한다.
    public void ButtonRevert(GameObject btn)
    {
        // Returns the button to the main game panel at a fixed sprite depth of 2. Any other depth
        // it had before ButtonSetting is not restored.
        NGUITools.ParentAddChild(Immortal<UIManager>.instance.GetPanel(UI_PANEL.MAINGAME_PANEL).gameObject, btn);
        UISprite btn_Sprite = btn.GetComponent<UISprite>();
        if (btn_Sprite != null)
        {
            btn_Sprite.depth = 2;
            btn_Sprite.gameObject.SetActive(false);
            btn_Sprite.gameObject.SetActive(true);
        }
    }

    //해당 녀석을 제일 위로 올려 색을 칠하고 다른 녀석의 depth를 다시 calc해준다.
    public void SpriteParentSetting(GameObject btn, int setDepth)
    {
        // Changes only the depth and does not re-parent. The old value goes into preDepth, the
        // same slot the string overload uses.
        UISprite btn_Sprite = btn.GetComponent<UISprite>();

        if (btn_Sprite != null)
        {    
            preDepth = btn_Sprite.depth;
            btn_Sprite.depth = setDepth;
            btn_Sprite.gameObject.SetActive(false);
            btn_Sprite.gameObject.SetActive(true);

            btn_Sprite.depth = setDepth;
        }
    }

    public void SpriteParentSetting(GameObject btn, string posFixedName = null)
    {
        // Acts only when the step's first ignore entry is 0. That entry must exist, or the indexer
        // throws.
        int ignoreCount = Singleton<DataManager>.instance.GetNewTutorialInfo().TextIDFromIgnoreList[0];

        if (ignoreCount == 0)
        {
            if (Immortal<UIStateManager>.instance.FSM.Current_State == UIStateManager.UI_STATE.STATE_LOBBY ||
                Immortal<UIStateManager>.instance.FSM.Current_State == UIStateManager.UI_STATE.STATE_STAGESELECT)
            {
                //super, 자원구매 전용, 기타 버튼 들.
                if (helpTextTouchGround != null)
                {
                    // In the lobby the blocker is dropped, so the player can touch the lifted
                    // button. A fresh UITouchEvent wired to this button replaces any existing one.
                    helpTextTouchGround.SetActive(false);
                }

                //튜토리얼을 가져간 버튼의 이벤트는 튜토리얼만 적용한다.(스테이지상황에서 튜토리얼 이벤트 발생을 피하기 위해)
                if (btn.GetComponent<UITouchEvent>() == null)
                {
                    btn.AddComponent<UITouchEvent>().AddDelegateEvent(btn);
                }
                else
                {
                    Destroy(btn.GetComponent<UITouchEvent>());
                    btn.AddComponent<UITouchEvent>().AddDelegateEvent(btn);
                }
            }


            // The finger is parented under the button before the button moves, so it travels with
            // it.
            FingerPositionSetting(btn);

            // Position and scale are captured before re-parenting and written back only when the
            // sprite's name equals posFixedName. Other buttons keep whatever transform the move
            // gives them.
            Vector3 btnPos = btn.transform.localPosition;
            Vector3 btnScal = btn.transform.localScale;
            baseParent = btn.transform.parent;

            NGUITools.ParentAddChild(this.gameObject, btn);
            UISprite btn_Sprite = btn.GetComponent<UISprite>();
            if (btn_Sprite != null)
            {
                // The sprite goes to 1001 and its label to 1002, so the label draws above its own
                // sprite. Both old depths are saved for SpriteParentRevert.
                preDepth = btn_Sprite.depth;
                btn_Sprite.depth = 1001;
                btn_Sprite.gameObject.SetActive(false);
                btn_Sprite.gameObject.SetActive(true);

                btn_Sprite.depth = 1001;

                if ((posFixedName != null) && (btn_Sprite.name == posFixedName))
                {
                    btn_Sprite.transform.localPosition = btnPos;
                    btn_Sprite.transform.localScale = btnScal;
                }
            }

            // Unity's GetComponentInChildren also checks the button object itself before its
            // children.
            UILabel btn_Label = btn.GetComponentInChildren<UILabel>();
            if (btn_Label != null)
            {
                preLabelDepth = btn_Label.depth;
                btn_Label.depth = 1002;
                btn_Label.gameObject.SetActive(false);
                btn_Label.gameObject.SetActive(true);

                btn_Label.depth = 1002;
            }
            //일반 레벨업 버튼일 경우는 라벨이 하위 오브젝트에 있지 않다.
            else
            {
                btn_Label = btn.GetComponent<UILabel>();
                if (btn_Label != null)
                {
                    preLabelDepth = btn_Label.depth;
                    btn_Label.depth = 1002;
                    btn_Label.gameObject.SetActive(false);
                    btn_Label.gameObject.SetActive(true);

                    btn_Label.depth = 1002;
                }
            }
        }
    }

    public void SpriteParentSetting(GameObject btn, bool option)
    {
        // Does not re-parent. It renumbers every child sprite and label above 1001, with any
        // sprite named "Select" pinned at 1001. Example: sprites Bg, Select, Bar, Icon and label
        // Text in that order give Bg 1002, Select 1001, Bar 1003, Icon 1004 and Text 1005, because
        // depthIndex starts at 1 and skips "Select".
        int ignoreCount = Singleton<DataManager>.instance.GetNewTutorialInfo().TextIDFromIgnoreList[0];

        if (ignoreCount == 0)
        {
            if (btn != null)
            {
                this.FingerPositionSetting(btn);

                int depthIndex = 1;

                UISprite[] subChild = btn.GetComponentsInChildren<UISprite>();
                UILabel[] subLabel = btn.GetComponentsInChildren<UILabel>();

                // Clearing discards depths saved by an earlier setting that was never reverted.
                // Only the latest button can be restored.
                depthTable.Clear();
                for (int i = 0; i < subChild.Length; ++i)
                {
                    depthTable.Add(subChild[i].name, subChild[i].depth);

                    if (subChild[i].name == "Select")
                    {
                        subChild[i].depth = 1001;
                        subChild[i].gameObject.SetActive(false);
                        subChild[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        if (subChild[i].name == "Bar")
                        {
                            // In the lobby and stage select, a child named "Bar" gets a fresh
                            // UITouchEvent wired to that child.
                            if (Immortal<UIStateManager>.instance.FSM.Current_State == UIStateManager.UI_STATE.STATE_LOBBY ||
                                Immortal<UIStateManager>.instance.FSM.Current_State == UIStateManager.UI_STATE.STATE_STAGESELECT)
                            {
                                if (subChild[i].GetComponent<UITouchEvent>() == null)
                                {
                                    subChild[i].gameObject.AddComponent<UITouchEvent>().AddDelegateEvent(subChild[i].gameObject);
                                }
                                else
                                {
                                    Destroy(subChild[i].GetComponent<UITouchEvent>());
                                    subChild[i].gameObject.AddComponent<UITouchEvent>().AddDelegateEvent(subChild[i].gameObject);
                                }
                            }
                        }
                        subChild[i].depth = 1001 + depthIndex;
                        subChild[i].gameObject.SetActive(false);
                        subChild[i].gameObject.SetActive(true);
                        ++depthIndex;
                    }
                }

                for (int i = 0; i < subLabel.Length; ++i)
                {
                    depthTable.Add(subLabel[i].name, subLabel[i].depth);
                    subLabel[i].depth = 1001 + depthIndex;
                    subLabel[i].gameObject.SetActive(false);
                    subLabel[i].gameObject.SetActive(true);
                    ++depthIndex;
                }
            }
        }
    }
    
    //내리는 부분은 다시 Calc할 필요 없이 Revert만 시켜주면 된다.
    public void SpriteParentRevert(GameObject btn, string posFixedName = null)
    {
        // Undoes the string overload of SpriteParentSetting: the button goes back under
        // baseParent, and its saved sprite and label depths are restored.
        if (btn != null)
        {
            Vector3 btnPos = btn.transform.localPosition;
            Vector3 btnScal = btn.transform.localScale;

            NGUITools.ParentAddChild(baseParent.gameObject, btn);

            UISprite btn_Sprite = btn.GetComponent<UISprite>();
            if (btn_Sprite != null)
            {
                // These seven control names always return to depth 0 rather than preDepth, so game
                // controls get a fixed depth no matter what preDepth holds.
                if (btn_Sprite.gameObject.name == "JUMP" || btn_Sprite.gameObject.name == "ATTACK" || btn_Sprite.gameObject.name == "SKILL" || btn_Sprite.gameObject.name == "SUPER" || btn_Sprite.gameObject.name == "AttackButton" || btn_Sprite.gameObject.name == "JumpButton" || btn_Sprite.gameObject.name == "SkillButton")
                {
                    btn_Sprite.depth = 0;
                }
                else
                { 
                    btn_Sprite.depth = preDepth;
                }
                btn_Sprite.gameObject.SetActive(false);
                btn_Sprite.gameObject.SetActive(true);

                // Same rule as setting: the transform captured before re-parenting is restored
                // only for a name match.
                if ((posFixedName != null) && (btn_Sprite.name == posFixedName))
                {
                    btn_Sprite.transform.localPosition = btnPos;
                    btn_Sprite.transform.localScale = btnScal;
                }
            }

            UILabel btn_Label = btn.GetComponentInChildren<UILabel>();
            if (btn_Label != null)
            {
                btn_Label.depth = preLabelDepth;
                btn_Label.gameObject.SetActive(false);
                btn_Label.gameObject.SetActive(true);
            }
        }
    }

    public void RevertFinger()
    {
        // Re-parents the finger under this panel and hides it, so it does not stay attached to a
        // button that has moved elsewhere.
        NGUITools.ParentAddChild(this.gameObject, finger.gameObject);
        finger.gameObject.SetActive(false);
    }

    public void SpriteParentRevert(GameObject btn, bool option)
    {
        if (btn != null)
        {
            // Removes the UITouchEvent on the button object itself before its depths are restored.
            if (btn.GetComponent<UITouchEvent>() != null)
            {
                Destroy(btn.GetComponent<UITouchEvent>());
            }

            UISprite[] subChild = btn.GetComponentsInChildren<UISprite>();
            UILabel[] subLabel = btn.GetComponentsInChildren<UILabel>();

            for (int i = 0; i < subChild.Length; ++i)
            {
                // Depths are looked up by child name. A child added or renamed since the setting
                // call is missing from the table, and the indexer throws KeyNotFoundException.
                subChild[i].depth = depthTable[subChild[i].name];
                subChild[i].gameObject.SetActive(false);
                subChild[i].gameObject.SetActive(true);
            }

            for (int i = 0; i < subLabel.Length; ++i)
            {
                subLabel[i].depth = depthTable[subLabel[i].name];
                subLabel[i].gameObject.SetActive(false);
                subLabel[i].gameObject.SetActive(true);
            }

            // Clearing here lets the next bool-overload setting call add the same names again
            // without Add throwing.
            depthTable.Clear();
        }
    }
    
    private void FingerPositionSetting(GameObject btn, bool isUseLocalPosition = false)
    {
        // The finger is placed at the button's "Tutorial" child if it has one. Otherwise it sits
        // at the button's origin with the button's rotation. Scale is always 1.
        if (finger != null)
        {
            finger.gameObject.SetActive(true);

            NGUITools.ParentAddChild(btn, finger.gameObject); 
            // Depth 10001 keeps the finger above highlighted buttons but below the 20001 blocker
            // and the 30001 text.
            finger.GetComponent<UISprite>().depth = 10001;
            Transform tutorialObj = btn.transform.FindChild("Tutorial");

            if (tutorialObj)
            {
                finger.transform.localPosition = tutorialObj.localPosition;
                finger.transform.localRotation = tutorialObj.localRotation;
                finger.transform.localScale = Vector3.one;
            }
            else
            {
                finger.transform.localPosition = Vector3.zero;
                finger.transform.localRotation = btn.transform.localRotation;
                finger.transform.localScale = Vector3.one;
            }

            // Restarts the finger animation from its first frame on each new target.
            finger.Reset();
        }
    }

    public void BackGroundFadeEvent(FadeType fadeType, bool isFastButtonDisable = true)
    {
        // The background is activated for both fade directions. An OUT fade also starts from a
        // visible object.
        backGround.gameObject.SetActive(true);

        switch(fadeType)
        {
            //페이드인
            case FadeType.IN:
                // The stop-button name from DataManager picks which game control is lifted. The
                // other basic controls are reverted. The skill button is reverted only after
                // IntroTutorialAllClear is 1.
                NGUIHelper.SetTweenAlpha(backGround, 0f, 1f, 0.2f);

                if (UITutorialStates.gamePanel != null)
                {
                    currentBtnName = Singleton<DataManager>.instance.GetNewTutorialStopBtnNotCount();

                    if (currentBtnName != string.Empty)
                    {
                        if ("JUMP" == currentBtnName)
                        {
                            SpriteParentSetting(UITutorialStates.gamePanel.jumpButton);
                            SpriteParentRevert(UITutorialStates.gamePanel.attackButton);

                            if (Singleton<DataManager>.instance.GetIntData(TutorialKey.IntroTutorialAllClear) == 1)
                            {
                                SpriteParentRevert(UITutorialStates.gamePanel.skillButton);
                            }
                        }
                        else if ("ATTACK" == currentBtnName)
                        {
                            SpriteParentSetting(UITutorialStates.gamePanel.attackButton);
                            SpriteParentRevert(UITutorialStates.gamePanel.jumpButton);
                            if (Singleton<DataManager>.instance.GetIntData(TutorialKey.IntroTutorialAllClear) == 1)
                            {
                                SpriteParentRevert(UITutorialStates.gamePanel.skillButton);
                            }
                        }
                        else if ("SKILL" == currentBtnName)
                        {
                            SpriteParentSetting(UITutorialStates.gamePanel.skillButton);
                            SpriteParentRevert(UITutorialStates.gamePanel.attackButton);
                            SpriteParentRevert(UITutorialStates.gamePanel.jumpButton);
                        }
                        else if ("SUPER" == currentBtnName)
                        {
                            SpriteParentSetting(UITutorialStates.gamePanel.superButton);
                            SpriteParentRevert(UITutorialStates.gamePanel.attackButton);
                            SpriteParentRevert(UITutorialStates.gamePanel.jumpButton);
                        }
                    }
                }

                // Only the first action image whose name matches the current stop button is raised
                // to 1002 with its collider off. Its old depth goes into preSpotBtnDepth.
                for (int i = 0; i < actionButtons.Length; ++i)
                {
                    if (actionButtons[i].name == currentBtnName)
                    {
                        preSpotBtnDepth = actionButtons[i].GetComponent<UISprite>().depth;
                        actionButtons[i].GetComponent<UISprite>().depth = 1002;
                        actionButtons[i].collider.enabled = false;
                        break;
                    }
                }
                break;
            //페이드 아웃
            case FadeType.OUT:
                // The finger is hidden before the background fades from 1 to 0 over 0.2 seconds.
                if (finger != null && finger.gameObject.activeSelf)
                {
                    finger.gameObject.SetActive(false);
                }
                NGUIHelper.SetTweenAlpha(backGround, 1f, 0f, 0.2f);

                // Passing isFastButtonDisable as false skips restoring the game controls. A
                // non-empty ButtonRelease key takes priority over the stop-button name when
                // choosing which control to revert.
                if (UITutorialStates.gamePanel != null && isFastButtonDisable == true)
                {
                    string key = Singleton<DataManager>.instance.GetNewTutorialInfo().ButtonRelease;

                    if (key != string.Empty)
                    {
                        if ("JUMP" == key)
                        {
                            SpriteParentRevert(UITutorialStates.gamePanel.jumpButton);
                        }
                        else if ("ATTACK" == key)
                        {
                            SpriteParentRevert(UITutorialStates.gamePanel.attackButton);
                        }
                        else if ("SKILL" == key)
                        {
                            SpriteParentRevert(UITutorialStates.gamePanel.skillButton);
                        }
                        else if ("SUPER" == key)
                        {
                            SpriteParentRevert(UITutorialStates.gamePanel.superButton);
                        }
                    }
                    else
                    {
                        currentBtnName = Singleton<DataManager>.instance.GetNewTutorialStopBtnNotCount();

                        if (currentBtnName != string.Empty)
                        {
                            if ("JUMP" == currentBtnName)
                            {
                                SpriteParentRevert(UITutorialStates.gamePanel.jumpButton);
                            }
                            else if ("ATTACK" == currentBtnName)
                            {
                                SpriteParentRevert(UITutorialStates.gamePanel.attackButton);
                            }
                            else if ("SKILL" == currentBtnName)
                            {
                                SpriteParentRevert(UITutorialStates.gamePanel.skillButton);
                            }
                            else if ("SUPER" == currentBtnName)
                            {
                                SpriteParentRevert(UITutorialStates.gamePanel.superButton);
                            }
                        }
                    }
                }

                // Only the action image matching currentBtnName gets its depth and collider back,
                // but every image is hidden.
                for (int i = 0; i < actionButtons.Length; ++i)
                {
                    if (actionButtons[i].name == currentBtnName)
                    {
                        actionButtons[i].GetComponent<UISprite>().depth = preSpotBtnDepth;
                        actionButtons[i].collider.enabled = true;
                    }
                    actionButtons[i].gameObject.SetActive(false);
                }
                break;
        }


    }

    //배경이 열리면 필요한 버튼 정보만 활성화 시킨다. 
    public void ButtonSpotLight(string targetBtnName)
    {
        // The target is shown with the finger on it, and every other image is hidden. A "SKILL"
        // image that is not the target is hidden only after IntroTutorialAllClear is 1. Before
        // that it is left as it is.
        for (int i = 0; i < actionButtons.Length; ++i)
        {
            if (actionButtons[i].name == targetBtnName)
            {
                ActionButtonOn(i);
            }
            else if (actionButtons[i].name == "SKILL")
            {
                if (Singleton<DataManager>.instance.GetIntData(TutorialKey.IntroTutorialAllClear) == 1)
                {
                    ActionButtonOff(i);
                }
            }
            else
            {
                ActionButtonOff(i);
            }
        }
    }

    //대화창이 뜰 때 배경 밑 필요한 버튼에 대한 연출
    private void ActionButtonOn(int actionBtnIndex)
    {
        // The animation is switched on and the collider off, so the image plays its effect without
        // taking touches itself.
        actionButtons[actionBtnIndex].enabled = true;

        actionButtons[actionBtnIndex].collider.enabled = false;
        actionButtons[actionBtnIndex].gameObject.SetActive(true);

        FingerPositionSetting(actionButtons[actionBtnIndex].gameObject);
    }

    //원래 버튼들의 연출 되돌리기
    private void ActionButtonOff(int actionBtnIndex)
    {
        // Stops the animation and strips "_push" from the sprite name, so a frame such as
        // "btn_push" goes back to "btn". MakePixelPerfect then resizes the sprite to that frame.
        actionButtons[actionBtnIndex].enabled = false;
        actionButtons[actionBtnIndex].GetComponent<UISprite>().spriteName = actionButtons[actionBtnIndex].GetComponent<UISprite>().spriteName.Replace("_push", string.Empty);
        actionButtons[actionBtnIndex].GetComponent<UISprite>().MakePixelPerfect();

        actionButtons[actionBtnIndex].collider.enabled = true;
        actionButtons[actionBtnIndex].gameObject.SetActive(false);
    }

    /// <summary>
    /// false (the default) moves the jump, attack and skill buttons into this panel at depth 2001,
    /// removing jump's UITouchEvent first. true sends all three back to the main game panel at
    /// depth 2. The super button is not handled here. UITutorialStates.gamePanel must be set.
    /// </summary>
    public void PCActionButtonSetActive(bool isRevert = false)
    {
        if (isRevert == false)
        {
            if (UITutorialStates.gamePanel.jumpButton.GetComponent<UITouchEvent>())
            {
                Destroy(UITutorialStates.gamePanel.jumpButton.GetComponent<UITouchEvent>());
            }

            ButtonSetting(UITutorialStates.gamePanel.jumpButton);
            ButtonSetting(UITutorialStates.gamePanel.attackButton);
            ButtonSetting(UITutorialStates.gamePanel.skillButton);
        }
        else
        {
            ButtonRevert(UITutorialStates.gamePanel.jumpButton);
            ButtonRevert(UITutorialStates.gamePanel.attackButton);
            ButtonRevert(UITutorialStates.gamePanel.skillButton);
        }
    }

    public override void OnDestroy()
    {
        // Adds nothing beyond the base panel's cleanup.
        base.OnDestroy();
    }
}
