/*
 * Base for tutorial steps run by UITutorialStateManager: enter, stay and leave only forward to the
 * FSM base, and SceneSetting is an empty hook.
 */
using UnityEngine;
 
public class UITutorialStateBase : FSM.BaseState< UITutorialStateManager > {
	
	public UITutorialStateBase()
	{
	}

    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);
    }

    public override void OnStay(System.Action callback)
    {
        base.OnStay(callback);
    }

	public override void OnLeave(System.Action callback)
	{
		base.OnLeave(callback);
	}
	
	 public virtual void SceneSetting()
    {
    }
}
