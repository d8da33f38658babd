/*
 * Shows the small loading panel on entry and hides it on leave, before calling the base leave.
 */
using UnityEngine;


public class UILittleLoadingState : UIStateBase
{
	
	public UILittleLoadingState()
	{
	}


     public override void OnEnter(System.Action callback)
    {
        
        base.OnEnter(callback);

			
		Immortal<UIManager>.instance.ShowPanel(UI_PANEL.LITTLE_LOADING_PANEL , true  , true );				
    }
	
	public override void OnLeave(System.Action callback)
    {

        Immortal<UIManager>.instance.HidePanel(UI_PANEL.LITTLE_LOADING_PANEL );
        base.OnLeave(callback);
    }
}
