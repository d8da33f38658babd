/*
 * Run state for NPCs that runs the inherited move entry and then plays the run clip.
 */
using UnityEngine;

public class NPC_RunState : MoveState 
{
	public override void OnEnter(System.Action callback)
	{
		base.OnEnter (callback);
		
		// åì¬í.
		TK2DHelper.PlayAnimation(this.gameObject, "Run");
	}
	
	public override void OnLeave(System.Action callback)
	{
		base.OnLeave (callback);
	}
}
