/*
 * Plays the earthquake sound and places the effect m_CorrectionPosY above the player's ground
 * position (one unit below by default). It then shakes the camera for m_ShakeTime seconds.
 */
using UnityEngine;

public class Skill_Earthquake : Skill_Base
{
    public float m_ShakeTime = 1f;

    public float m_CorrectionPosY = -1;

    public override void ShowEffect()
    {
        base.ShowEffect();

        Immortal<AudioManager>.instance.PlaySound("EarthSuperAttack");
        // 위치 수정
        Position = Immortal<InGamePlayManager>.instance.GetPlayer.GroundPosition + Vector3.up * m_CorrectionPosY;

        // Camera Shake Start
        Immortal<CameraController>.instance.CameraShakeStart(LANVAREX.CameraShakeType.Roll);

        // ShakTime에 정지
        Invoke("StopCameraShake", m_ShakeTime);
    }

    private void StopCameraShake()
    {
        Immortal<CameraController>.instance.CameraShakeStop();
    }

    public override void HideEffect()
    {
        // Cancelling the pending stop and stopping directly ends the shake even when the effect
        // hides before m_ShakeTime has passed.
        CancelInvoke("StopCameraShake");
        StopCameraShake();
        base.HideEffect();
    }
}
