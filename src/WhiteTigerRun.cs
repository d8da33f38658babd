/*
 * Adds one step to the base damage process: each hit target is sent SetSnowBallMustDie, which is
 * ignored when nothing receives it.
 */
using UnityEngine;

public class WhiteTigerRun : EffectDamageBase
{
    protected override void DamageBeforeProcess(Transform target)
    {
        base.DamageBeforeProcess(target);
        target.SendMessage("SetSnowBallMustDie", SendMessageOptions.DontRequireReceiver);
    }
}
