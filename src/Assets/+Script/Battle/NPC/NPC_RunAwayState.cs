/*
 * Run-away state for NPCs that runs the inherited entry and then starts the run-away clip.
 */
using UnityEngine;

public class NPC_RunAwayState : RunAwayState 
{
	public override void OnEnter(System.Action callback)
	{
		base.OnEnter (callback);
		
		// åì¬í.
		TK2DHelper.PlayAnimation(this.gameObject, "Runaway");
		
	}
	
	public override void OnLeave(System.Action callback)
	{
		base.OnLeave (callback);
	}
}
