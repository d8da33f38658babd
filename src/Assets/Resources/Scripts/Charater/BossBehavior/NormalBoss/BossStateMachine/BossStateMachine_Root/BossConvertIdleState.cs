/*
 * Boss state that runs the base enter logic and then plays the ConvertIdle sprite animation;
 * leaving adds nothing.
 */
using UnityEngine;

public class BossConvertIdleState : CharacterStateRoot
{
    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);
        TK2DHelper.PlayAnimation(gameObject, "ConvertIdle");
    }
    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}
