/*
 * Runs the tutorial as a second finite-state machine made of one forward chain of 29 steps, each
 * advanced by ACTION_NEXT. Init skips building the machine when DataManager reports
 * TutorialAllClear as 1. Steps advance through ActionEvent, which checks that stored value and
 * reads the current state of UIStateManager's FSM. As a result, tutorial progress only happens
 * while the main screen flow is at the lobby or stage select. CustomEventFromCurrentState lets
 * callers fire the current step's own custom event without changing state.
 */
using UnityEngine;

public class UITutorialStateManager : Immortal<UITutorialStateManager>
{
    #region STATE_ENUM
    public enum UI_TUTORIAL_ACTION
    {
        ACTION_BACK,
        ACTION_NEXT
    };

    /// <summary>
    /// Declaration order is not step order; the chain in Init_FSM fixes the sequence. For example,
    /// STATE_CLOSE_CLICK is declared before STATE_BASE_GACHA_CLICK but is reached after it.
    /// </summary>
    public enum UI_TUTORIAL_STATE
    {
        STATE_TUTORIAL_ROOT,         
        STATE_LEVELUP_BTN,            //레벨업 버튼 터치
        STATE_LEVELUP_POPUP_PANEL,   //팝업씬 배경 대기
        STATE_LEVELUP_POPUP,         // 백그라운드또는 스킬 잡으면 스킬 설명 후 버튼 클릭
        STATE_SKILL_CONFIRM,          // 확인 버튼 클릭
        STATE_GAME_START,             //  게임 시작 버튼중 대기
        STATE_TUTORIAL_GAME_START,    //  게임 시작 텍스트 팝업 
        STATE_TUTORIAL_GACHA_ROOT,   
        STATE_GACHA_BTN,              //per 1~20회 뽑기
        STATE_CLOSE_CLICK,            //    gachaResult close panel 이후 닫기 버튼 클릭
        STATE_BASE_GACHA_CLICK,       //  per rarity_continue 클릭 시 6성용사 false
        STATE_BASE_GACHA_AFTER_WAIT,  //  gachaResult close panel 갑옷 획득 설명 팝업  
        STATE_ARMOR_CLICK,
        STATE_ARMOR_EQUIP,
        STATE_GACHA_BTN_CARD,
        STATE_BASE_CARD_CLICK,        //  per rarity_continue 클릭 시 6성용사 false
        STATE_CARD_GACHA_AFTER_WAIT,  //  gachaResult close panel 갑옷 획득 설명 팝업  
        STATE_CLOSE_CLICK_CARD,       //    gachaResult close panel 이후 닫기 버튼 클릭
        STATE_CARD_CLICK,
        STATE_CARD_EQUIP,
        STATE_WEAPON_CLICK,
        STATE_WEAPON_HELP_TEXT,
        STATE_WEAPON_TOUCH,
        STATE_WEAPON_UPGRADE,
        STATE_WEAPON_UPGRADE_OK,
        STATE_WEAPON_UPGRADE_PANEL_CLOSE,
        STATE_END_TUTORIAL_GAME_START,
        STATE_END_TUTORIAL_INFINITY_ROOT,
        STATE_END_TUTORIAL_INFINITY_START
    };
    #endregion

    /// <summary>
    /// Null until Init_FSM runs, and it stays null when Init returns early for a cleared tutorial.
    /// </summary>
    public FSM.FSM<UI_TUTORIAL_ACTION, UI_TUTORIAL_STATE, UITutorialStateManager> FSM = null;

    public void Call()
    {

    }

    protected override void AwakeInit()
    {
        // Assigned before base.AwakeInit is called, so the value is already false while the base
        // method runs; UIStateManager assigns it after base.Init instead.
        isUseDontDestroyOption = false;
        base.AwakeInit();
    }

    protected override void Init()
    {
        base.Init();

        // A stored value of 1 means the whole tutorial is cleared, so no states are created. Any
        // other value, including 0, goes on to build the machine.
        if (Singleton<DataManager>.instance.GetIntData(LANVAREX.TutorialKey.TutorialAllClear) == 1)
        {
            return;
        }


        // Reached only on the not-cleared path, so a cleared tutorial leaves the frame-rate target
        // to UIStateManager.
        Application.targetFrameRate = 120;
        Init_FSM();
       
    }
    /// <summary>
    /// Public, unlike UIStateManager's version, so outside code can call it. Each call creates a
    /// new FSM and adds a fresh component for every state to this GameObject.
    /// </summary>
    public void Init_FSM()
    {
        FSM = new FSM.FSM<UI_TUTORIAL_ACTION, UI_TUTORIAL_STATE, UITutorialStateManager>(this);

        // Each of the 29 UI_TUTORIAL_STATE values gets its own component on this GameObject.
        FSM.AddState(UI_TUTORIAL_STATE.STATE_TUTORIAL_ROOT, gameObject.AddComponent<UITutorialRootState>());
        FSM.AddState(UI_TUTORIAL_STATE.STATE_LEVELUP_BTN, gameObject.AddComponent<UILevelUpBtnState>());
        FSM.AddState(UI_TUTORIAL_STATE.STATE_LEVELUP_POPUP_PANEL, gameObject.AddComponent<UILevelUpPopUpPanelState>());
        FSM.AddState(UI_TUTORIAL_STATE.STATE_LEVELUP_POPUP, gameObject.AddComponent<UILevelUpPopUpState>());
        FSM.AddState(UI_TUTORIAL_STATE.STATE_SKILL_CONFIRM, gameObject.AddComponent<UISkillConfirmState>());
        FSM.AddState(UI_TUTORIAL_STATE.STATE_GAME_START, gameObject.AddComponent<UIGameStartState>());
        FSM.AddState(UI_TUTORIAL_STATE.STATE_TUTORIAL_GAME_START, gameObject.AddComponent<UITutorialGameStartState>());

        FSM.AddState(UI_TUTORIAL_STATE.STATE_TUTORIAL_GACHA_ROOT, gameObject.AddComponent<UITutorialGaChaRootState>());
        FSM.AddState(UI_TUTORIAL_STATE.STATE_GACHA_BTN, gameObject.AddComponent<UIGachaBtnState>());
        FSM.AddState(UI_TUTORIAL_STATE.STATE_BASE_GACHA_CLICK, gameObject.AddComponent<UIBaseGachaState>());
        FSM.AddState(UI_TUTORIAL_STATE.STATE_BASE_GACHA_AFTER_WAIT, gameObject.AddComponent<UITutorialGaChaArmorWaitState>());
        FSM.AddState(UI_TUTORIAL_STATE.STATE_CLOSE_CLICK, gameObject.AddComponent<UICloseClickState>());
        FSM.AddState(UI_TUTORIAL_STATE.STATE_ARMOR_CLICK, gameObject.AddComponent<UIArmorClickState>());
        FSM.AddState(UI_TUTORIAL_STATE.STATE_ARMOR_EQUIP, gameObject.AddComponent<UIArmorEquipState>());
        FSM.AddState(UI_TUTORIAL_STATE.STATE_GACHA_BTN_CARD, gameObject.AddComponent<UICardGachaClickState>());
        FSM.AddState(UI_TUTORIAL_STATE.STATE_BASE_CARD_CLICK, gameObject.AddComponent<UICardGachaState>());
        FSM.AddState(UI_TUTORIAL_STATE.STATE_CARD_GACHA_AFTER_WAIT, gameObject.AddComponent<UITutorialGaChaCardWaitState>());
        FSM.AddState(UI_TUTORIAL_STATE.STATE_CLOSE_CLICK_CARD, gameObject.AddComponent<UICardGachaCloseState>());
        FSM.AddState(UI_TUTORIAL_STATE.STATE_CARD_CLICK, gameObject.AddComponent<UICardIconClickState>());
        FSM.AddState(UI_TUTORIAL_STATE.STATE_CARD_EQUIP, gameObject.AddComponent<UICardEquipState>());
        FSM.AddState(UI_TUTORIAL_STATE.STATE_WEAPON_CLICK, gameObject.AddComponent<UIWeaponClickState>());
        FSM.AddState(UI_TUTORIAL_STATE.STATE_WEAPON_HELP_TEXT, gameObject.AddComponent<UIWeaponHelpTextState>());
        FSM.AddState(UI_TUTORIAL_STATE.STATE_WEAPON_TOUCH, gameObject.AddComponent<UIWeaponTouchState>());
        FSM.AddState(UI_TUTORIAL_STATE.STATE_WEAPON_UPGRADE, gameObject.AddComponent<UIWeaponUpGradeState>());
        FSM.AddState(UI_TUTORIAL_STATE.STATE_WEAPON_UPGRADE_OK, gameObject.AddComponent<UIWeaponUpGradeOkState>());
        FSM.AddState(UI_TUTORIAL_STATE.STATE_WEAPON_UPGRADE_PANEL_CLOSE, gameObject.AddComponent<UIWeaponUpGradePanelOkState>());
        FSM.AddState(UI_TUTORIAL_STATE.STATE_END_TUTORIAL_GAME_START, gameObject.AddComponent<UIEndTutorialGameStartState>());

        FSM.AddState(UI_TUTORIAL_STATE.STATE_END_TUTORIAL_INFINITY_ROOT, gameObject.AddComponent<UIInfinityGameRootState>());
        FSM.AddState(UI_TUTORIAL_STATE.STATE_END_TUTORIAL_INFINITY_START, gameObject.AddComponent<UIInfinityGameStartState>());

        #region REGIST_EVENT
        // Transitions form one straight line of 28 ACTION_NEXT steps. Every state except
        // STATE_END_TUTORIAL_INFINITY_START has exactly one successor, so an accepted action moves
        // the tutorial forward by exactly one step.
        FSM.RegistEvent(UI_TUTORIAL_STATE.STATE_TUTORIAL_ROOT, UI_TUTORIAL_ACTION.ACTION_NEXT, UI_TUTORIAL_STATE.STATE_LEVELUP_BTN); 
        FSM.RegistEvent(UI_TUTORIAL_STATE.STATE_LEVELUP_BTN, UI_TUTORIAL_ACTION.ACTION_NEXT, UI_TUTORIAL_STATE.STATE_LEVELUP_POPUP_PANEL);
        FSM.RegistEvent(UI_TUTORIAL_STATE.STATE_LEVELUP_POPUP_PANEL, UI_TUTORIAL_ACTION.ACTION_NEXT, UI_TUTORIAL_STATE.STATE_LEVELUP_POPUP);
        FSM.RegistEvent(UI_TUTORIAL_STATE.STATE_LEVELUP_POPUP, UI_TUTORIAL_ACTION.ACTION_NEXT, UI_TUTORIAL_STATE.STATE_SKILL_CONFIRM);
        FSM.RegistEvent(UI_TUTORIAL_STATE.STATE_SKILL_CONFIRM, UI_TUTORIAL_ACTION.ACTION_NEXT, UI_TUTORIAL_STATE.STATE_GAME_START);
        FSM.RegistEvent(UI_TUTORIAL_STATE.STATE_GAME_START, UI_TUTORIAL_ACTION.ACTION_NEXT, UI_TUTORIAL_STATE.STATE_TUTORIAL_GAME_START);
        FSM.RegistEvent(UI_TUTORIAL_STATE.STATE_TUTORIAL_GAME_START, UI_TUTORIAL_ACTION.ACTION_NEXT, UI_TUTORIAL_STATE.STATE_TUTORIAL_GACHA_ROOT);
        
        // The gacha section runs STATE_GACHA_BTN, STATE_BASE_GACHA_CLICK,
        // STATE_BASE_GACHA_AFTER_WAIT, then STATE_CLOSE_CLICK, and the card section repeats the
        // same button, click, wait, close pattern starting at STATE_GACHA_BTN_CARD.
        FSM.RegistEvent(UI_TUTORIAL_STATE.STATE_TUTORIAL_GACHA_ROOT, UI_TUTORIAL_ACTION.ACTION_NEXT, UI_TUTORIAL_STATE.STATE_GACHA_BTN);
        FSM.RegistEvent(UI_TUTORIAL_STATE.STATE_GACHA_BTN, UI_TUTORIAL_ACTION.ACTION_NEXT, UI_TUTORIAL_STATE.STATE_BASE_GACHA_CLICK);
        FSM.RegistEvent(UI_TUTORIAL_STATE.STATE_BASE_GACHA_CLICK, UI_TUTORIAL_ACTION.ACTION_NEXT, UI_TUTORIAL_STATE.STATE_BASE_GACHA_AFTER_WAIT);
        FSM.RegistEvent(UI_TUTORIAL_STATE.STATE_BASE_GACHA_AFTER_WAIT, UI_TUTORIAL_ACTION.ACTION_NEXT, UI_TUTORIAL_STATE.STATE_CLOSE_CLICK);
        FSM.RegistEvent(UI_TUTORIAL_STATE.STATE_CLOSE_CLICK, UI_TUTORIAL_ACTION.ACTION_NEXT, UI_TUTORIAL_STATE.STATE_ARMOR_CLICK);
        FSM.RegistEvent(UI_TUTORIAL_STATE.STATE_ARMOR_CLICK, UI_TUTORIAL_ACTION.ACTION_NEXT, UI_TUTORIAL_STATE.STATE_ARMOR_EQUIP);
        FSM.RegistEvent(UI_TUTORIAL_STATE.STATE_ARMOR_EQUIP, UI_TUTORIAL_ACTION.ACTION_NEXT, UI_TUTORIAL_STATE.STATE_GACHA_BTN_CARD);     
        FSM.RegistEvent(UI_TUTORIAL_STATE.STATE_GACHA_BTN_CARD, UI_TUTORIAL_ACTION.ACTION_NEXT, UI_TUTORIAL_STATE.STATE_BASE_CARD_CLICK);
        FSM.RegistEvent(UI_TUTORIAL_STATE.STATE_BASE_CARD_CLICK, UI_TUTORIAL_ACTION.ACTION_NEXT, UI_TUTORIAL_STATE.STATE_CARD_GACHA_AFTER_WAIT);
        FSM.RegistEvent(UI_TUTORIAL_STATE.STATE_CARD_GACHA_AFTER_WAIT, UI_TUTORIAL_ACTION.ACTION_NEXT, UI_TUTORIAL_STATE.STATE_CLOSE_CLICK_CARD);
        FSM.RegistEvent(UI_TUTORIAL_STATE.STATE_CLOSE_CLICK_CARD, UI_TUTORIAL_ACTION.ACTION_NEXT, UI_TUTORIAL_STATE.STATE_CARD_CLICK);
        FSM.RegistEvent(UI_TUTORIAL_STATE.STATE_CARD_CLICK, UI_TUTORIAL_ACTION.ACTION_NEXT, UI_TUTORIAL_STATE.STATE_CARD_EQUIP);
        FSM.RegistEvent(UI_TUTORIAL_STATE.STATE_CARD_EQUIP, UI_TUTORIAL_ACTION.ACTION_NEXT, UI_TUTORIAL_STATE.STATE_WEAPON_CLICK);
        FSM.RegistEvent(UI_TUTORIAL_STATE.STATE_WEAPON_CLICK, UI_TUTORIAL_ACTION.ACTION_NEXT, UI_TUTORIAL_STATE.STATE_WEAPON_HELP_TEXT);
        FSM.RegistEvent(UI_TUTORIAL_STATE.STATE_WEAPON_HELP_TEXT, UI_TUTORIAL_ACTION.ACTION_NEXT, UI_TUTORIAL_STATE.STATE_WEAPON_TOUCH);
        FSM.RegistEvent(UI_TUTORIAL_STATE.STATE_WEAPON_TOUCH, UI_TUTORIAL_ACTION.ACTION_NEXT, UI_TUTORIAL_STATE.STATE_WEAPON_UPGRADE);
        FSM.RegistEvent(UI_TUTORIAL_STATE.STATE_WEAPON_UPGRADE, UI_TUTORIAL_ACTION.ACTION_NEXT, UI_TUTORIAL_STATE.STATE_WEAPON_UPGRADE_OK);
        FSM.RegistEvent(UI_TUTORIAL_STATE.STATE_WEAPON_UPGRADE_OK, UI_TUTORIAL_ACTION.ACTION_NEXT, UI_TUTORIAL_STATE.STATE_WEAPON_UPGRADE_PANEL_CLOSE);
        FSM.RegistEvent(UI_TUTORIAL_STATE.STATE_WEAPON_UPGRADE_PANEL_CLOSE, UI_TUTORIAL_ACTION.ACTION_NEXT, UI_TUTORIAL_STATE.STATE_END_TUTORIAL_GAME_START);
        FSM.RegistEvent(UI_TUTORIAL_STATE.STATE_END_TUTORIAL_GAME_START, UI_TUTORIAL_ACTION.ACTION_NEXT, UI_TUTORIAL_STATE.STATE_END_TUTORIAL_INFINITY_ROOT);
        // STATE_END_TUTORIAL_INFINITY_START ends the chain; no transition is registered out of it.
        FSM.RegistEvent(UI_TUTORIAL_STATE.STATE_END_TUTORIAL_INFINITY_ROOT, UI_TUTORIAL_ACTION.ACTION_NEXT, UI_TUTORIAL_STATE.STATE_END_TUTORIAL_INFINITY_START);        
        #endregion
    }
    

    /// <summary>
    /// Forwards an action to the tutorial machine only when two gates pass: the stored
    /// TutorialAllClear value and the main screen state. Otherwise the action is dropped, not
    /// queued.
    /// </summary>
    public void ActionEvent(UI_TUTORIAL_ACTION NewAction)
    {
        // Only a stored value of exactly 0 lets actions through. With 1 the machine was never
        // built, and with any other value it was built but never advances from here.
        if (Singleton<DataManager>.instance.GetIntData(LANVAREX.TutorialKey.TutorialAllClear) == 0)
        {
            // Reads the main screen machine, so UIStateManager must already be initialized. An
            // action sent while the main flow is in, say, STATE_MAINGAME or STATE_TITLE has no
            // effect.
            if (Immortal<UIStateManager>.instance.FSM.Current_State == UIStateManager.UI_STATE.STATE_LOBBY||
                Immortal<UIStateManager>.instance.FSM.Current_State == UIStateManager.UI_STATE.STATE_STAGESELECT)
            {
                // Worked example: in STATE_ARMOR_EQUIP with the main flow at STATE_LOBBY,
                // ACTION_NEXT moves the tutorial to STATE_GACHA_BTN_CARD.
                FSM.ChangeState(NewAction);
            }
        }
    }
    
    /// <summary>
    /// 스테이트 내부 이벤트 수행시
    /// </summary>
    public void CustomEventFromCurrentState()
    {
        // Unlike ActionEvent, this has no cleared check and no main-screen check, and it does not
        // change state. It needs FSM to have been built by Init_FSM.
        FSM.StateCustomEvent();
    }
    
}
