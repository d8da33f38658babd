/*
 * Boss state that runs the base enter logic and then plays the DashAttackIng sprite animation;
 * leaving defers to the base.
 */
using UnityEngine;

public class BossDashAttackIngState : CharacterStateRoot
{
    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);
        TK2DHelper.PlayAnimation(gameObject, "DashAttackIng");
    }
    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}
