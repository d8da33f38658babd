/*
 * Plays the "Idle" animation on this object after the base state entry; leaving only defers to the
 * base.
 */
using UnityEngine;

public class BossIdleState : CharacterStateRoot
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
