/*
 * A character state that plays the "DashHold" animation after the base entry logic runs; leaving
 * adds nothing beyond the base.
 */
using UnityEngine;

public class JangGakDashHoldingState : CharacterStateRoot
{
    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);
        TK2DHelper.PlayAnimation(gameObject, "DashHold");
    }
    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}
