/*
 * State components for this boss: each one calls its base entry step and then plays one named tk2d
 * animation clip on its own game object, and otherwise defers to its base class. The die state
 * adds nothing beyond BossDieState. The behavior's InitFsm attaches the howl, axe-throw and
 * idle-loop states as components and registers them with its state machine. The remaining classes
 * follow the same pattern for the counter, damaged, summon, ball, run and idle clips.
 */
using UnityEngine;


/// <summary>
/// Both overrides only forward to BossDieState.
/// </summary>
public class MaengHoekDieState : BossDieState
{
    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);
    }

    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}

public class MaengHoekCounterDamagedState : CharacterStateRoot
{
    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);
        // The clip plays after base.OnEnter, so any base entry work happens first.
        TK2DHelper.PlayAnimation(gameObject, "CounterAttack");
    }

    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}

public class MaengHoekDamagedState : CharacterStateRoot
{
    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);
        TK2DHelper.PlayAnimation(gameObject, "Damaged");
    }

    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}

public class MaengHoekSummonState : CharacterStateRoot
{
    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);
        TK2DHelper.PlayAnimation(gameObject, "Summon");
    }

    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}

public class MaengHoekBeginBallState : CharacterStateRoot
{
    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);
        // The ball begin and end clips bracket a rolled-up pose, played on entry to each state.
        TK2DHelper.PlayAnimation(gameObject, "BallBegin");

    }

    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}

public class MaengHoekEndBallState : CharacterStateRoot
{
    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);
        TK2DHelper.PlayAnimation(gameObject, "BallEnd");
    }

    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}

public class MaengHoekRightRunState : CharacterStateRoot
{
    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);
        TK2DHelper.PlayAnimation(gameObject, "Run");
    }

    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}

public class MaengHoekIdleState : CharacterStateRoot
{
    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);
        TK2DHelper.PlayAnimation(gameObject, "Idle");
    }

    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}

/// <summary>
/// Registered as STATE_MAENGHOEK_IDLELOOP; the behavior enters it once the final boss panel event
/// is handled.
/// </summary>
public class MaengHoekIdleLoopState : CharacterStateRoot
{
    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);
        TK2DHelper.PlayAnimation(gameObject, "IdleLoop");
    }

    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}

/// <summary>
/// Registered as STATE_MAENGHOEK_HOWL; its clip is named "Howl".
/// </summary>
public class MaengHoekHowlState : CharacterStateRoot
{
    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);
        TK2DHelper.PlayAnimation(gameObject, "Howl");
    }

    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}

/// <summary>
/// Registered as STATE_MAENGHOEK_THROWAXEATTACK; its clip is named "ThrowAxeAttack".
/// </summary>
public class MaengHoekThrowFairAxesAttackState : CharacterStateRoot
{
    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);
        TK2DHelper.PlayAnimation(gameObject, "ThrowAxeAttack");
    }

    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}
