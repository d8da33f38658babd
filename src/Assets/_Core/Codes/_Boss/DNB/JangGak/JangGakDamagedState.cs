/*
 * A character state that, on entry, runs the base entry logic and then plays the "Damaged"
 * animation; leaving defers to the base.
 */
using UnityEngine;

public class JangGakDamagedState : CharacterStateRoot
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
