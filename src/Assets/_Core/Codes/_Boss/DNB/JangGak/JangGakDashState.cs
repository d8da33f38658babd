/*
 * A character state that runs the base entry with the callback, then starts the "DashBegin"
 * animation on this object.
 */
using UnityEngine;

public class JangGakDashState : CharacterStateRoot
{
    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);
        TK2DHelper.PlayAnimation(gameObject, "DashBegin");
    }
    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}
