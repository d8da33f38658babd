/*
 * Inactive state for NPCs that passes enter and leave straight to the inherited state.
 */
using UnityEngine;

public class NPC_ActiveFalseState : ActiveFalseState 
{
	public override void OnEnter(System.Action callback)
	{
		base.OnEnter (callback);
	}
	
	public override void OnLeave(System.Action callback)
	{
		base.OnLeave (callback);
	}
}
