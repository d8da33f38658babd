/*
 * State for the charged attack that copies the owner's chargeSoundDealy into SoundDealyTime at
 * initialization and plays the "ChargeAttack" clip on entry.
 */
using UnityEngine;
using System;

public class ZhurongChargeAttackState : CharacterStateRoot
{
    public override void OnInitialize(CharacterBehavior _parent)
    {
        base.OnInitialize(_parent);
        SoundDealyTime = (parent as ZhurongBehavior).chargeSoundDealy;
    }

    public override void OnEnter(Action callback)
    {
        base.OnEnter(callback);
        TK2DHelper.PlayAnimation(gameObject, "ChargeAttack");
    }

    public override void OnLeave(Action callback)
    {
        base.OnLeave(callback);
    }
}
