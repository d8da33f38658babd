/*
 * Drives the game's top-level screen flow with a finite-state machine keyed by UI_STATE and
 * UI_ACTION. Init sets a frame-rate target and then builds the machine. Each screen state becomes
 * a component added to this GameObject, transitions are registered as (current state, action, next
 * state) triples, and the machine starts at STATE_INTRO. Other code moves between screens by
 * passing an action to ActionEvent, so the next screen depends on both the action and the current
 * state.
 */
using UnityEngine;

public class UIStateManager : Immortal<UIStateManager>
{
    #region STATE_ENUM
    /// <summary>
    /// Actions are inputs, not destinations: the same value leads to different screens depending on
    /// which state it is sent from, as the triples in Init_FSM show.
    /// </summary>
    public enum UI_ACTION
    {
        ACTION_BACK,
        ACTION_NEXT,
        ACTION_INFINITY,
        ACTION_FIRSTEVENT,
        ACTION_NEXT_LOBBY,
        ACTIOM_NEXT_STAGE_SELECT,
        ACTION_CHARACTERSELECT
    };

    public enum UI_STATE
    {
        STATE_INTRO,
        STATE_TITLE,
        STATE_CARTOON,
        STATE_CHARACTERSELECT,
        STATE_LOBBY,
        STATE_INFINITY,
        STATE_MAINGAME,
        STATE_RESULT,
        STATE_MAPNAME,
        STATE_LOADING,
        STATE_STAGESELECT
    };
    #endregion

    /// <summary>
    /// Public so other managers can read its current state, as UITutorialStateManager does; it is
    /// null until Init has run Init_FSM.
    /// </summary>
    public FSM.FSM<UI_ACTION, UI_STATE, UIStateManager> FSM = null;

    protected override void Init()
    {
        base.Init();


        isUseDontDestroyOption = false;

        // Asks Unity to render up to 120 frames per second; UITutorialStateManager requests the
        // same value in its own Init.
        Application.targetFrameRate = 120;
       
        Init_FSM();
       
    }
    private void Init_FSM()
    {
        FSM = new FSM.FSM<UI_ACTION, UI_STATE, UIStateManager>(this);

        // Each state is a component created on this GameObject, so every screen state lives and is
        // destroyed with it.
        FSM.AddState(UI_STATE.STATE_INTRO, gameObject.AddComponent<UIIntroState>());
        FSM.AddState(UI_STATE.STATE_TITLE, gameObject.AddComponent<UILoginState>());
        FSM.AddState(UI_STATE.STATE_CARTOON, gameObject.AddComponent<UICartoonState>());        
        FSM.AddState(UI_STATE.STATE_CHARACTERSELECT, gameObject.AddComponent<UICharacterSelectState>());
        FSM.AddState(UI_STATE.STATE_LOBBY, gameObject.AddComponent<UILobbyState>());
        FSM.AddState(UI_STATE.STATE_INFINITY, gameObject.AddComponent<UIInfinityState>());
        FSM.AddState(UI_STATE.STATE_MAINGAME, gameObject.AddComponent<UIMainGameState>());
        FSM.AddState(UI_STATE.STATE_RESULT, gameObject.AddComponent<UIResultState>());
        FSM.AddState(UI_STATE.STATE_MAPNAME, gameObject.AddComponent<UIMapNameState>());
        FSM.AddState(UI_STATE.STATE_LOADING, gameObject.AddComponent<UILoadingState>());
       
        FSM.AddState(UI_STATE.STATE_STAGESELECT, gameObject.AddComponent<UIStageSelectState>());
        #region REGIST_EVENT
        // Worked example: from STATE_TITLE, ACTION_NEXT goes to STATE_CARTOON,
        // ACTION_CHARACTERSELECT to STATE_CHARACTERSELECT, ACTION_NEXT_LOBBY to STATE_LOBBY and
        // ACTIOM_NEXT_STAGE_SELECT to STATE_STAGESELECT, while ACTION_NEXT sent from STATE_LOBBY
        // goes to STATE_STAGESELECT instead.
        FSM.RegistEvent(UI_STATE.STATE_INTRO, UI_ACTION.ACTION_NEXT, UI_STATE.STATE_TITLE);
        FSM.RegistEvent(UI_STATE.STATE_TITLE, UI_ACTION.ACTION_NEXT, UI_STATE.STATE_CARTOON);
        FSM.RegistEvent(UI_STATE.STATE_CARTOON, UI_ACTION.ACTION_FIRSTEVENT, UI_STATE.STATE_CHARACTERSELECT);
        FSM.RegistEvent(UI_STATE.STATE_TITLE, UI_ACTION.ACTION_CHARACTERSELECT, UI_STATE.STATE_CHARACTERSELECT);
        FSM.RegistEvent(UI_STATE.STATE_CHARACTERSELECT, UI_ACTION.ACTION_NEXT, UI_STATE.STATE_LOBBY);
        FSM.RegistEvent(UI_STATE.STATE_CHARACTERSELECT, UI_ACTION.ACTION_FIRSTEVENT, UI_STATE.STATE_MAPNAME);
        FSM.RegistEvent(UI_STATE.STATE_TITLE, UI_ACTION.ACTION_NEXT_LOBBY, UI_STATE.STATE_LOBBY);
        FSM.RegistEvent(UI_STATE.STATE_TITLE, UI_ACTION.ACTIOM_NEXT_STAGE_SELECT , UI_STATE.STATE_STAGESELECT);
        FSM.RegistEvent(UI_STATE.STATE_MAINGAME, UI_ACTION.ACTION_FIRSTEVENT, UI_STATE.STATE_LOBBY);
        FSM.RegistEvent(UI_STATE.STATE_CARTOON, UI_ACTION.ACTION_NEXT, UI_STATE.STATE_LOBBY);
        FSM.RegistEvent(UI_STATE.STATE_LOBBY, UI_ACTION.ACTION_BACK, UI_STATE.STATE_INTRO);
        FSM.RegistEvent(UI_STATE.STATE_LOBBY, UI_ACTION.ACTION_NEXT, UI_STATE.STATE_STAGESELECT);
        FSM.RegistEvent(UI_STATE.STATE_STAGESELECT, UI_ACTION.ACTION_BACK, UI_STATE.STATE_LOBBY);
        FSM.RegistEvent(UI_STATE.STATE_STAGESELECT, UI_ACTION.ACTION_NEXT, UI_STATE.STATE_MAPNAME);
        FSM.RegistEvent(UI_STATE.STATE_MAPNAME, UI_ACTION.ACTION_NEXT, UI_STATE.STATE_MAINGAME);
        FSM.RegistEvent(UI_STATE.STATE_MAPNAME, UI_ACTION.ACTION_INFINITY, UI_STATE.STATE_INFINITY);
        FSM.RegistEvent(UI_STATE.STATE_INFINITY, UI_ACTION.ACTION_NEXT, UI_STATE.STATE_MAINGAME);
        FSM.RegistEvent(UI_STATE.STATE_MAINGAME, UI_ACTION.ACTION_BACK, UI_STATE.STATE_LOBBY);
        FSM.RegistEvent(UI_STATE.STATE_MAINGAME, UI_ACTION.ACTION_NEXT, UI_STATE.STATE_RESULT);
        FSM.RegistEvent(UI_STATE.STATE_RESULT, UI_ACTION.ACTION_NEXT, UI_STATE.STATE_STAGESELECT);
        FSM.RegistEvent(UI_STATE.STATE_RESULT, UI_ACTION.ACTION_NEXT_LOBBY, UI_STATE.STATE_LOBBY);

        #endregion
        // Enabled only after every state and transition has been registered, with STATE_INTRO as
        // the first screen.
        FSM.Enable(UI_STATE.STATE_INTRO);
    }

    public void ActionEvent(UI_ACTION NewAction)
    {
        // The target comes from the pair of current state and action; for example, ACTION_NEXT
        // during STATE_MAINGAME leads to STATE_RESULT, and ACTION_NEXT during STATE_RESULT leads
        // to STATE_STAGESELECT.
        FSM.ChangeState(NewAction);
    }
}
