/*
 * Boss state that runs the base enter logic and then plays the DashAttackEnd sprite animation;
 * leaving defers to the base.
 */
using UnityEngine;

public class BossDashAttackEndState : CharacterStateRoot
{
    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);
        TK2DHelper.PlayAnimation(gameObject, "DashAttackEnd");
    }
    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}
