/*
 * State that plays the "Tired" sprite clip on entry and leaves everything else to the base state.
 */
using UnityEngine;
using System;

public class ZhurongTiredState : CharacterStateRoot {

    public override void OnEnter(Action callback) {
        base.OnEnter(callback);
        TK2DHelper.PlayAnimation(gameObject, "Tired");
    }

    public override void OnLeave(Action callback) {
        base.OnLeave(callback);
    }
}
