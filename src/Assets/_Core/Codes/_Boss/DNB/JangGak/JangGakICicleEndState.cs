/*
 * A character state that plays "ICicleEnd" once the base entry logic has run; exit behaviour is
 * inherited unchanged.
 */
using UnityEngine;

public class JangGakICicleEndState : CharacterStateRoot
{
    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);
        TK2DHelper.PlayAnimation(gameObject, "ICicleEnd");
    }
    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}
