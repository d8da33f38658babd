/*
 * Loads the login scene and shows the title panel. Leaving runs a coroutine that clears the title
 * panel with ClearPanel, waits each frame until the async clear is reported done, hides the panel,
 * and then finishes the leave with the callback.
 */
using UnityEngine;

using System.Collections;

public class UILoginState : UIStateBase
{
	
	public UILoginState()
	{
	}

     public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);

        Immortal<UtilManager>.instance.LoadLevel("LoginScene" , delegate() {
			Immortal<UIManager>.instance.ShowPanel(UI_PANEL.TITLE_PANEL , false , true);
		});
    }
	
	public override void OnLeave(System.Action callback)
    {
        // base.OnLeave is deferred to the end of ClearTitlePanel.
        base.StartCoroutine( "ClearTitlePanel" , callback );
    }

	private IEnumerator ClearTitlePanel( System.Action callback  )
    {
        UIPanelBase titleBasePanel = Immortal<UIManager>.instance.GetPanel(UI_PANEL.TITLE_PANEL);

        // No panel, or a panel that is not a UITitlePanel, goes straight to the base leave.
        if ( titleBasePanel != null )
        {
            UITitlePanel titlePanel = titleBasePanel as UITitlePanel;
            if ( titlePanel != null )
            {
                Immortal<UIManager> .instance.ClearPanel( titlePanel.gameObject , UI_PANEL.TITLE_PANEL , false  );

                while (!Immortal<UIManager>.instance.GETAsyncClearPanelState) 
		        {
			        yield return null;
		        }
            
                 Immortal<UIManager> .instance.HidePanel(UI_PANEL.TITLE_PANEL );
               
            }
        }

        base.OnLeave(callback);
    }
}
