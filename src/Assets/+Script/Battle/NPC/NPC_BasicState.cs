/*
 * Idle, show and hide states for NPCs that run the inherited entry and then start one sprite clip
 * each. Showing uses the clip that begins hiding, and hiding uses the clip that ends it.
 */
using UnityEngine;

public class NPC_IdleState : CharacterStateRoot 
{
	public override void OnEnter(System.Action callback)
	{
		base.OnEnter (callback);
		
		// åì¬í.
		TK2DHelper.PlayAnimation(this.gameObject, "Idle");
	}
	
	public override void OnLeave(System.Action callback)
	{
		base.OnLeave (callback);
	}
}

public class NPC_ShowState : CharacterStateRoot 
{
	public override void OnEnter(System.Action callback)
	{
		base.OnEnter (callback);
		
		// åì¬í.
		TK2DHelper.PlayAnimation(this.gameObject, "HideBegin");
	}
	
	public override void OnLeave(System.Action callback)
	{
		base.OnLeave (callback);
	}
}

public class NPC_HideState : CharacterStateRoot 
{
	public override void OnEnter(System.Action callback)
	{
		base.OnEnter (callback);
		
		// åì¬í.
		TK2DHelper.PlayAnimation(this.gameObject, "HideEnd");
	}
	
	public override void OnLeave(System.Action callback)
	{
		base.OnLeave (callback);
	}
}
