/*
 * Damage states for NPCs, all built on the shared damaged state. They differ only in the clip
 * started after the inherited entry: the normal hit, the B variant or the final hit.
 */
using UnityEngine;
using System;

public class NPC_DamagedState : DamagedState 
{
	public override void OnEnter(System.Action callback)
	{
		base.OnEnter (callback);
		
		// åì¬í.
		TK2DHelper.PlayAnimation(this.gameObject, "Damaged");
	}
	
	public override void OnLeave(System.Action callback)
	{
		base.OnLeave (callback);
	}
}

public class NPC_DamagedNotUseShadowState : DamagedState 
{
	public override void OnEnter(System.Action callback)
	{
		base.OnEnter (callback);
		
		// halfæ ë©´∞Ì ∏∑∏”¡ˆ æ ±‚
		TK2DHelper.PlayAnimation(this.gameObject, "DamagedB");
	}
	
	public override void OnLeave(System.Action callback)
	{
		base.OnLeave (callback);
	}
}

/// <summary>
/// Which hit counts as the last one is decided by whatever code switches into this state, not here.
/// </summary>
public class NPC_LastDamagedState : DamagedState 
{
	public override void OnEnter(System.Action callback)
	{
		base.OnEnter (callback);
		
		// åì¬í.
		TK2DHelper.PlayAnimation(this.gameObject, "DamagedLast");
	}
	
	public override void OnLeave(System.Action callback)
	{
		base.OnLeave (callback);
	}
}
