/*
 * Base for UI states run by UIStateManager: it forwards enter and leave to the FSM base and adds
 * an empty SceneSetting hook.
 */
using UnityEngine;

public class UIStateBase : FSM.BaseState< UIStateManager > {
	
	public UIStateBase()
	{
	}

    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);     
    }
	
	public override void OnLeave(System.Action callback)
	{
		base.OnLeave(callback);
	}

    public virtual void SceneSetting()
    {
    }
}
