/*
 * Loads the cartoon scene and shows its panel once loading ends. Leaving is deferred: a coroutine
 * clears the panel, waits for the async clear to finish, hides the panel, stops the background
 * music, and only then completes the leave.
 */
using UnityEngine;

using System.Collections;

public class UICartoonState : UIStateBase
{
	
	public UICartoonState()
	{
	}

     public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);

        Immortal<UtilManager> .instance.LoadLevel("CartoonScene" , delegate() {
			Immortal<UIManager>.instance.ShowPanel(UI_PANEL.CARTOON_PANEL , true , true);
		});
    }
	
	public override void OnLeave(System.Action callback)
    {
        // The callback is handed to the coroutine so that base.OnLeave runs after the clearing.
        base.StartCoroutine( "ClearCartoonPanel" , callback );
    }

	private IEnumerator ClearCartoonPanel( System.Action callback  )
    {

        UIPanelBase cartoonBasePanel = Immortal<UIManager>.instance.GetPanel(UI_PANEL.CARTOON_PANEL);

        // With no panel, or a panel of another type, the leave completes at once.
        if ( cartoonBasePanel != null )
        {
            UICartoonPanel cartoonPanel = cartoonBasePanel as UICartoonPanel;
            if ( cartoonPanel != null )
            {
                Immortal<UIManager> .instance.SceneClearPanel( cartoonPanel.gameObject , UI_PANEL.CARTOON_PANEL , false  );

                while (!Immortal<UIManager>.instance.GETAsyncClearPanelState) 
		        {
			        yield return null;
		        }

                Immortal<UIManager> .instance.HidePanel(UI_PANEL.CARTOON_PANEL );
				Immortal<AudioManager>.instance.StopBGM();

            }
        }

        base.OnLeave(callback);
    }
}
