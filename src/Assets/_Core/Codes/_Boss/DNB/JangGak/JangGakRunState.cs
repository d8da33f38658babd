/*
 * A character state that, after the base entry logic, plays the "Run" animation; leaving relies
 * entirely on the base.
 */
using UnityEngine;

public class JangGakRunState : CharacterStateRoot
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
