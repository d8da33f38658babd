/*
 * Loads the character select scene and shows its panel. On leave, a coroutine destroys the preview
 * player, clears the panel, waits for the async clear, hides the panel, and only then calls
 * base.OnLeave with the callback.
 */
using UnityEngine;

using System.Collections;

public class UICharacterSelectState : UIStateBase
{
	
	public UICharacterSelectState()
	{
	}

     public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);

        Immortal<UtilManager>.instance.LoadLevel("CharacterSelectScene" , delegate() {
			Immortal<UIManager>.instance.ShowPanel(UI_PANEL.CHARACTERSELECT_PANEL , true , true);
		});
    }
	
	public override void OnLeave(System.Action callback)
    {
        base.StartCoroutine( "ClearCharacterSelectPanel" , callback );
    }

	private IEnumerator ClearCharacterSelectPanel( System.Action callback  )
    {

        UIPanelBase characterSelectBasePanel = Immortal<UIManager>.instance.GetPanel(UI_PANEL.CHARACTERSELECT_PANEL);

        if ( characterSelectBasePanel != null )
        {
            UICharacterSelectPanel characterSelectPanel = characterSelectBasePanel as UICharacterSelectPanel;
            if ( characterSelectPanel != null )
            {
                characterSelectPanel.DestroyPlayer();
				
                Immortal<UIManager> .instance.SceneClearPanel( characterSelectPanel.gameObject , UI_PANEL.CHARACTERSELECT_PANEL , false  );
				
                // Polled once per frame until UIManager reports the clear is done.
                while (!Immortal<UIManager>.instance.GETAsyncClearPanelState) 
		        {
			        yield return null;
		        }

                
            }
        }

        // Hiding runs even when the panel was missing or of another type, unlike in the cartoon
        // and login states.
        Immortal<UIManager> .instance.HidePanel(UI_PANEL.CHARACTERSELECT_PANEL );

        base.OnLeave(callback);
    }
}
