/*
 * Plays the electric sound and shakes the play manager's camera for m_ShakeTime seconds. Hiding
 * stops the sound, cancels the pending stop and ends the shake at once.
 */
using UnityEngine;

public class Skill_Lightning : Skill_Base
{
    /// <summary>
    /// Has no default, so it is 0 unless set in the editor, and the shake stop is scheduled with no
    /// delay.
    /// </summary>
    public float m_ShakeTime;

    public override void ShowEffect()
    {
        base.ShowEffect();

        Immortal<AudioManager>.instance.PlaySound("ElectricalSuperAttack");
        // 흔들기
        Immortal<InGamePlayManager>.instance.GETCamera.CameraShakeStart(LANVAREX.CameraShakeType.Roll);

        // 꺼짐
        Invoke("StopShake", m_ShakeTime);
    }

    private void StopShake()
    {
        Immortal<InGamePlayManager>.instance.GETCamera.CameraShakeStop();
    }

    public override void HideEffect()
    {
        Immortal<AudioManager>.instance.StopSound("ElectricalSuperAttack");
                
        CancelInvoke("StopShake");
        StopShake();
        base.HideEffect();
    }
}
