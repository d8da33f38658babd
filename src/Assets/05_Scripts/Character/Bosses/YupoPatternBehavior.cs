/*
 * Holds the boss's state classes registered in YupoBehavior.InitFsm. Four of them play one named
 * animation on entry and otherwise defer to the base state. The die state runs the base entry,
 * waits the length of the "Die" clip, then starts the AlphaEventBegin coroutine by name.
 */
using UnityEngine;

public class YupoBreastFireState : CharacterStateRoot 
{
	/// <summary>
	/// Unlike the other three animation states, this one runs base entry before starting its clip.
	/// </summary>
	public override void OnEnter (System.Action callback)
	{
		base.OnEnter(callback);
		TK2DHelper.PlayAnimation(character,"BreastFire");
	}
	
	public override void OnLeave (System.Action callback)
	{
		base.OnLeave (callback);
	}
}

public class YupoEnergyBallState : CharacterStateRoot 
{
	public override void OnEnter (System.Action callback)
	{
		TK2DHelper.PlayAnimation(character,"EnergyBall");
		base.OnEnter(callback);
	}
	
	public override void OnLeave (System.Action callback)
	{
		base.OnLeave(callback);
	}
}

public class YupoIdleEndState : CharacterStateRoot
{
	public override void OnEnter (System.Action callback)
	{
		TK2DHelper.PlayAnimation(gameObject,"IdleEnd");
		base.OnEnter(callback);
	}
	
	public override void OnLeave (System.Action callback)
	{
		base.OnLeave(callback);
	}
}

public class YupoDashAttackEndRevertState : CharacterStateRoot
{
	public override void OnEnter (System.Action callback)
	{
		TK2DHelper.PlayAnimation(gameObject,"DashAttackEndRevert");
		base.OnEnter(callback);
	}
	
	public override void OnLeave (System.Action callback)
	{
		base.OnLeave(callback);
	}
}

public class YupoDieState : BossDieState
{
	public override void OnEnter (System.Action callback)
	{
		base.OnEnter(callback);
		// The delay is the "Die" clip's length in seconds, so the coroutine starts only after the
		// death animation ends.
		Invoke("YuPoDieEvent", TK2DHelper.SecondFromAnimationFrame(gameObject, "Die"));
	}

	void YuPoDieEvent()
	{
		// Cancels any other pending call of this method so the coroutine starts once.
		CancelInvoke("YuPoDieEvent");
		StartCoroutine("AlphaEventBegin");
	}

	public override void OnLeave (System.Action callback)
	{
		base.OnLeave(callback);
	}
}
