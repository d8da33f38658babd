/*
 * Shows the intro panel on entry and hides it on leave, before the base leave runs.
 */
using UnityEngine;


public class UIIntroState : UIStateBase
{
	
	public UIIntroState()
	{
	}


     public override void OnEnter(System.Action callback)
    {
        
        base.OnEnter(callback);

			
		Immortal<UIManager>.instance.ShowPanel(UI_PANEL.INTRO_PANEL , true  , true );				
    }
	
	public override void OnLeave(System.Action callback)
    {
        Immortal<UIManager>.instance.HidePanel(UI_PANEL.INTRO_PANEL );
        base.OnLeave(callback);
    }
}
