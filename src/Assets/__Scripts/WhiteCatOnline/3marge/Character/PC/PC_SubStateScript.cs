/*
 * Player-character states that each run their base state's entry logic and then play a matching
 * sprite clip on the player through TK2DHelper.PlayOnlyPCAnimation. base.OnEnter always runs
 * before the clip starts. The OnLeave overrides add nothing to their bases. The skill state builds
 * its clip name from the selected skill. The two horse states also drive the horse sprite's own
 * clip and start or stop looping hoof sounds, so they must be entered in run-then-jump order for
 * the sounds to pair up.
 */
using UnityEngine;
using LANVAREX;

public class PC_HoldState : HoldState
{
	public override void OnEnter( System.Action callback )
	{
		// The base state's entry logic runs before the clip starts, so the base cannot override
		// the clip chosen here.
		base.OnEnter( callback );

		TK2DHelper.PlayOnlyPCAnimation( gameObject , "Hold" );
	}

	/// <summary>
	/// Only forwards to the base; no clip is stopped here, and the player's sprite keeps whatever
	/// is playing until the next state plays its own clip.
	/// </summary>
	public override void OnLeave( System.Action callback )
	{
		base.OnLeave( callback );
	}
}

public class PC_IdleState : IdleState
{
	public override void OnEnter( System.Action callback )
	{
		base.OnEnter( callback );

		TK2DHelper.PlayOnlyPCAnimation( gameObject , "Idle" );
	}

	public override void OnLeave( System.Action callback )
	{
		base.OnLeave( callback );
	}
}

public class PC_RunState : MoveState
{
	public override void OnEnter( System.Action callback )
	{
		base.OnEnter( callback );

		TK2DHelper.PlayOnlyPCAnimation( gameObject , "Run" );
	}

	public override void OnLeave( System.Action callback )
	{
		base.OnLeave( callback );
	}
}

public class PC_Attack1State : Attack1State
{
	public override void OnEnter( System.Action callback )
	{
		base.OnEnter( callback );

		TK2DHelper.PlayOnlyPCAnimation( gameObject , "Attack1" );
	}

	public override void OnLeave( System.Action callback )
	{
		base.OnLeave( callback );
	}
}

public class PC_Attack2State : Attack2State
{
	public override void OnEnter( System.Action callback )
	{
		base.OnEnter( callback );

		TK2DHelper.PlayOnlyPCAnimation( gameObject , "Attack2" );
	}

	public override void OnLeave( System.Action callback )
	{
		base.OnLeave( callback );
	}
}

public class PC_Attack3State : Attack3State
{
	public override void OnEnter( System.Action callback )
	{
		base.OnEnter( callback );

		TK2DHelper.PlayOnlyPCAnimation( gameObject , "Attack3" );
	}

	public override void OnLeave( System.Action callback )
	{
		base.OnLeave( callback );
	}
}

public class PC_SkillAttackState : CharacterStateRoot
{
	public override void OnEnter( System.Action callback )
	{
		base.OnEnter( callback );
		// The clip name is "Skill0" followed by the selected skill, so SelectSkill 2 gives
		// "Skill02" and 10 gives "Skill010"; clip names must match this pattern. There is no
		// OnLeave override, so the base one runs unchanged.
		TK2DHelper.PlayOnlyPCAnimation( gameObject , "Skill0"+Singleton<PlayerAccountManager>.instance.SelectSkill );
	}
}

/// <summary>
/// The base class is DamagedState, not an attack state, so entry runs the damaged state's logic
/// before the "SuperAttack" clip plays.
/// </summary>
public class PC_SuperAttackState : DamagedState
{
	public override void OnEnter( System.Action callback )
	{
		base.OnEnter( callback );

		TK2DHelper.PlayOnlyPCAnimation( gameObject , "SuperAttack" );
	}

	public override void OnLeave( System.Action callback )
	{
		base.OnLeave( callback );
	}
}

public class PC_Jump1State : Jump1State
{
	public override void OnEnter( System.Action callback )
	{
		base.OnEnter( callback );

		TK2DHelper.PlayOnlyPCAnimation( gameObject , "Jump1" );
	}

	public override void OnLeave( System.Action callback )
	{
		base.OnLeave( callback );
	}
}

public class PC_Jump2State : Jump2State
{
	public override void OnEnter( System.Action callback )
	{
		base.OnEnter( callback );

		TK2DHelper.PlayOnlyPCAnimation( gameObject , "Jump2" );
	}

	public override void OnLeave( System.Action callback )
	{
		base.OnLeave( callback );
	}
}

public class PC_JumpDownState: JumpDownState
{
	public override void OnEnter( System.Action callback )
	{
		base.OnEnter( callback );

		TK2DHelper.PlayOnlyPCAnimation( gameObject , "JumpDown" );
	}

	public override void OnLeave( System.Action callback )
	{
		base.OnLeave( callback );
	}
}

public class PC_JumpDownCompleteState : JumpDownCompleteState
{
	public override void OnEnter( System.Action callback )
	{
		base.OnEnter( callback );

		TK2DHelper.PlayOnlyPCAnimation( gameObject , "JumpComplete" );
	}

	public override void OnLeave( System.Action callback )
	{
		base.OnLeave( callback );
	}
}

public class PC_Jump1AttackState : Jump1AttackState
{
	public override void OnEnter( System.Action callback )
	{
		base.OnEnter( callback );

		TK2DHelper.PlayOnlyPCAnimation( gameObject , "Jump1Attack" );
	}

	public override void OnLeave( System.Action callback )
	{
		base.OnLeave( callback );
	}
}

public class PC_Jump2AttackState : Jump2AttackState
{
	public override void OnEnter( System.Action callback )
	{
		base.OnEnter( callback );

		TK2DHelper.PlayOnlyPCAnimation( gameObject , "Jump2Attack" );
	}

	public override void OnLeave( System.Action callback )
	{
		base.OnLeave( callback );
	}
}

public class PC_DieState : DieState
{
	public override void OnEnter( System.Action callback )
	{
		base.OnEnter( callback );

		TK2DHelper.PlayOnlyPCAnimation( gameObject , "Die" );
	}

	public override void OnLeave( System.Action callback )
	{
		base.OnLeave( callback );
	}
}

public class PC_DamagedState : DamagedState
{
	public override void OnEnter( System.Action callback )
	{
		base.OnEnter( callback );

		TK2DHelper.PlayOnlyPCAnimation( gameObject , "Damaged" );
	}

	public override void OnLeave( System.Action callback )
	{
		base.OnLeave( callback );
	}
}

/// <summary>
/// Shares PC_DamagedState's base logic and differs only in playing the "DamagedB" clip.
/// </summary>
public class PC_DamagedNotShadowState : DamagedState
{
	public override void OnEnter( System.Action callback )
	{
		base.OnEnter( callback );

		TK2DHelper.PlayOnlyPCAnimation( gameObject , "DamagedB" );
	}

	public override void OnLeave( System.Action callback )
	{
		base.OnLeave( callback );
	}
}

public class PC_HorseRun : CharacterStateRoot
{
	public override void OnEnter(System.Action callback)
	{
		base.OnEnter(callback);
		// && binds tighter than ||, so this reads (player not dead and "HorseHoofSound" not
		// playing) or "HorseHoofNoWindSound" not playing; for example, a dead player with the
		// no-wind loop silent still enters the branch.
		if(!Immortal<InGamePlayManager>.instance.GetPlayer.DieConfirm () && !Immortal<AudioManager>.instance.IsPlaying("HorseHoofSound") || !Immortal<AudioManager>.instance.IsPlaying("HorseHoofNoWindSound"))
		{
			// Only a bonus map with the EVENT_HORSE_COIN bonus uses the no-wind hoof sound; any
			// other bonus type and any non-bonus map use "HorseHoofSound", both started with the
			// flag true.
			if(Immortal<InGamePlayManager>.instance.GETCurrentStageInfo.MapType == StageSelectType.BONUS_MAP)		
			{	
				if(Immortal<InGamePlayManager>.instance.GETCurrentStageInfo.BonusType == BonusSelectType.EVENT_HORSE_COIN)
				{
					Immortal<AudioManager>.instance.PlaySound("HorseHoofNoWindSound" , true);
				}
				else
				{
					Immortal<AudioManager>.instance.PlaySound("HorseHoofSound" , true);
				}
			}
			else
			{
				Immortal<AudioManager>.instance.PlaySound("HorseHoofSound" , true);
			}
		}
		// The horse's "Run" clip is started together with the rider's "HorseRun" clip so the two
		// sprites move as one.
		TK2DHelper.PlayAnimation( Immortal<InGamePlayManager>.instance.GetPlayer.GETHorse , "Run" );
		TK2DHelper.PlayOnlyPCAnimation(gameObject , "HorseRun" );
	}

	public override void OnLeave(System.Action callback)
	{
		base.OnLeave(callback);
	}
}

public class PC_HorseJump : CharacterStateRoot
{
	public override void OnEnter(System.Action callback)
	{
		base.OnEnter(callback);
		// Both hoof sounds are stopped because PC_HorseRun may have started either one; the next
		// PC_HorseRun entry starts the right one again.
		Immortal<AudioManager>.instance.StopSound("HorseHoofNoWindSound");
		Immortal<AudioManager>.instance.StopSound("HorseHoofSound");
		// The horse's "Jump" clip and the rider's "HorseJump" clip start in the same step,
		// mirroring PC_HorseRun.
		TK2DHelper.PlayAnimation( Immortal<InGamePlayManager>.instance.GetPlayer.GETHorse , "Jump" );
		TK2DHelper.PlayOnlyPCAnimation(gameObject , "HorseJump" );
	}

	public override void OnLeave(System.Action callback)
	{
		base.OnLeave(callback);
	}
}
