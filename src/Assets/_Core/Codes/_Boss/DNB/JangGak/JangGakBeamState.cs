/*
 * State that plays the tk2d "Beam" animation on entry and otherwise defers to CharacterStateRoot.
 */
using UnityEngine;

public class JangGakBeamState : CharacterStateRoot
{
    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);
        TK2DHelper.PlayAnimation(gameObject, "Beam");
    }
    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}
