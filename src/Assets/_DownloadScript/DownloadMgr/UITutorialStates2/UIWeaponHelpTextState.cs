/*
 * Pass-through tutorial state: after the base entry handling it immediately asks the tutorial
 * state manager to advance to the next action.
 */
using System;
using UnityEngine;

public class UIWeaponHelpTextState : UITutorialStateBase
{
	public UIWeaponHelpTextState() { }
	
	public override void OnEnter(Action callback)
	{
		base.OnEnter(callback);
		
		Immortal<UITutorialStateManager>.instance.ActionEvent(UITutorialStateManager.UI_TUTORIAL_ACTION.ACTION_NEXT);
	}
	
	public override void OnLeave(Action callback)
	{
		base.OnLeave(callback);
	}
}
