/*
 * Shows the warning panel on entry and hides it before the base leave runs.
 */
using UnityEngine;


public class UIWarningState : UIStateBase
{
	
	public UIWarningState()
	{
	}

     public override void OnEnter(System.Action callback)
    {
        
        base.OnEnter(callback);
			
		Immortal<UIManager>.instance.ShowPanel(UI_PANEL.WARNING_PANEL , true  , true );
			
    }
	
	public override void OnLeave(System.Action callback)
    {
        Immortal<UIManager>.instance.HidePanel(UI_PANEL.WARNING_PANEL );
        base.OnLeave(callback);
    }
}
