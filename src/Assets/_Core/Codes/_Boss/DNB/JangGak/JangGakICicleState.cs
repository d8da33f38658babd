/*
 * A character state that starts the "ICicle" animation after the base entry logic; leaving only
 * calls the base.
 */
using UnityEngine;

public class JangGakICicleState : CharacterStateRoot
{
    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);
        TK2DHelper.PlayAnimation(gameObject, "ICicle");
    }
    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}
