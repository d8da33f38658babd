/*
 * Jump attack state for NPCs that runs the inherited entry and then plays the jump attack clip.
 */
using UnityEngine;

public class NPC_Jump1AttackState : Jump1AttackState 
{
	public override void OnEnter(System.Action callback)
	{
		base.OnEnter (callback);
		
		// åì¬í.
		TK2DHelper.PlayAnimation(this.gameObject, "Jump1Attack");
	}
	
	public override void OnLeave(System.Action callback)
	{
		base.OnLeave (callback);
	}
}
