/*
 * State for the normal attack that plays the "Attack" sprite clip on entry and leaves everything
 * else to the base state.
 */
using UnityEngine;
using System;

public class ZhurongAttackState : CharacterStateRoot
{
    public override void OnEnter(Action callback)
    {
        base.OnEnter(callback);
        TK2DHelper.PlayAnimation(gameObject, "Attack");
    }

    public override void OnLeave(Action callback)
    {
        base.OnLeave(callback);
    }
}
