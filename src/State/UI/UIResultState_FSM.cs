/*
 * Shows the result panel on entry. Leaving releases in-game objects and turns the TK2D camera off;
 * a coroutine then clears the result panel, waits for the async clear, hides the main game and
 * result panels, and completes the leave.
 */
using UnityEngine;

using System.Collections;

public class UIResultState : UIStateBase
{
	
	public UIResultState()
	{
	}

     public override void OnEnter(System.Action callback)
    {
        
        base.OnEnter(callback);

		Immortal<UIManager>.instance.ShowPanel(UI_PANEL.RESULT_PANEL , true  , true );
    }
	
	public override void OnLeave(System.Action callback)
    {
		Immortal<InGamePlayManager>.instance.ReleaseObjectFromMemory();

        Immortal<TK2DHelper>.instance.TK2DCameraController(LANVAREX.TK2DCameraSwitch.OFF, 0);

		// The callback reaches base.OnLeave only at the end of ClearResultPanel.
		base.StartCoroutine( "ClearResultPanel" , callback );
    }
	
	private IEnumerator ClearResultPanel( System.Action callback  )
    {
        UIPanelBase resultPanelBase = Immortal<UIManager>.instance.GetPanel(UI_PANEL.RESULT_PANEL);

        // If the result panel is missing or of another type, neither panel is hidden.
        if ( resultPanelBase != null )
        {
            UIResultPanel resultPanel = resultPanelBase as UIResultPanel;
            if ( resultPanel != null )
            {
                Immortal<UIManager> .instance.SceneClearPanel( resultPanel.gameObject , UI_PANEL.RESULT_PANEL , false  );

                while (!Immortal<UIManager>.instance.GETAsyncClearPanelState) 
		        {
			        yield return null;
		        }

                Immortal<UIManager> .instance.HidePanel(UI_PANEL.MAINGAME_PANEL );
                Immortal<UIManager> .instance.HidePanel(UI_PANEL.RESULT_PANEL );
            }
        }

        base.OnLeave(callback);
    }
	
}
