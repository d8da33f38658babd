/*
 * Death states for NPCs. The first plays a lead-in clip; the second plays the death clip and then
 * switches off the body collider so the body stops colliding.
 */
using UnityEngine;

public class NPC_DieBeforeState : DieState 
{
	public override void OnEnter(System.Action callback)
	{
		base.OnEnter (callback);
		
		// åì¬í.
		TK2DHelper.PlayAnimation(this.gameObject, "DieBefore");
	}
	
	public override void OnLeave(System.Action callback)
	{
		base.OnLeave (callback);
	}
}

public class NPC_DieState : DieState 
{
	public override void OnEnter(System.Action callback)
	{
		base.OnEnter (callback);
		
		// åì¬í.
		TK2DHelper.PlayAnimation(this.gameObject, "Die");
		
		NPCBehavior tempNPCBehavior = parent as NPCBehavior;
		
		// Both the body object and its collider are checked, since either may be absent.
		if (tempNPCBehavior.BodyCollision != null && tempNPCBehavior.BodyCollision.collider2D != null)
			tempNPCBehavior.BodyCollision.collider2D.enabled = false;
	}
	
	public override void OnLeave(System.Action callback)
	{
		base.OnLeave (callback);
	}
}
