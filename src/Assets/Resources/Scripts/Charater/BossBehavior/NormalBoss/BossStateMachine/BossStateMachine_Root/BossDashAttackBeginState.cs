/*
 * Boss state that runs the base enter logic and then plays the DashAttackBegin sprite animation;
 * leaving defers to the base.
 */
using UnityEngine;

public class BossDashAttackBeginState : CharacterStateRoot
{
    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);
        TK2DHelper.PlayAnimation(gameObject, "DashAttackBegin");
    }
    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }

}
