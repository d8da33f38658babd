/*
 * Main game state: it calls the tutorial manager when in tutorial, shows the main game panel,
 * shows the wave panel one second later in Infinity mode, and fires a map name event chosen by
 * chapter and mode.
 */
using UnityEngine;
using LANVAREX;


public class UIMainGameState : UIStateBase
{
	
	public UIMainGameState()
	{
	}

     public override void OnEnter(System.Action callback)
     {
         base.OnEnter(callback);
		
		if ( Immortal<InGamePlayManager>.instance.GETIsTutorial == true )
		{
			Immortal< UITutorialStateManager  >.instance.Call();
		}

        Immortal<UIManager>.instance.ShowPanel(UI_PANEL.MAINGAME_PANEL, false, true);

        // Infinity인 경우만 Wave 패널을 지연 표시함
        GameMode gameMode = Singleton<DataManager>.instance.GETGameMode;

        switch (gameMode)
        {
            case GameMode.Infinity:
                Invoke("ShowWavePanelDelay", 1f);
                break;
        }

		// With Chapter 0 or more, Infinity fires the special event and other modes the base event;
		// a negative chapter, e.g. -1, always fires the special event.
		if (Singleton<DataManager>.instance.Chapter >= 0)
        {

            if (Singleton<DataManager>.instance.GETGameMode == GameMode.Infinity)
            {
                Singleton<CommandManager>.instance.Excute(UIMapNamePanel.mapNamePanelSpecialEvent);
            }
            else
            {
                Singleton<CommandManager>.instance.Excute(UIMapNamePanel.mapNamePanelBaseEvent);

            }
		}
		else
		{
			// Tutorial 자막이 보이지 않아서 강제로 호출시킴
            Singleton<CommandManager>.instance.Excute(UIMapNamePanel.mapNamePanelSpecialEvent);
		}
    }

    private void ShowWavePanelDelay()
    {
        // Cancels any other pending call of itself before showing the wave panel.
        CancelInvoke("ShowWavePanelDelay");
        Immortal<UIManager>.instance.ShowPanel(UI_PANEL.WAVE_PANEL, false, false);
    }
	
	public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}
