/*
 * Boss weapon hit handler that freezes the game briefly on a hit. When SuperAttackShadowConfirm
 * passes, it stops the rolling sound, knocks the player left by the parent's knockback and sets
 * Time.timeScale to 0. Update measures real time and, after rollingAttackStopTime, restores time
 * and the sound. The flag blocks repeat hits while frozen.
 */
using UnityEngine;
using LANVAREX;

public class MaengHoekWeaponBehavior : BossWeaponBehavior
{
    private MaengHoekBehavior mParentBehavior;
    private MaengHoekBehavior GETParentBehavior
    {
        get
        {
            if (mParentBehavior == null)
            {
                // Fetched lazily from the parent object, so this weapon must sit under the boss in
                // the hierarchy.
                mParentBehavior = transform.parent.gameObject.GetComponent<MaengHoekBehavior>();
            }
            return mParentBehavior;
        }
    }

    private bool isMaengHoekDashSuccess;
    private float maengHoekDashSuccessTime;

    protected override void SuccessTriggerCollision()
    {
        if (SuperAttackShadowConfirm())
        {
            if (isMaengHoekDashSuccess == false)
            {
                Immortal<AudioManager>.instance.StopSound("MaengHoekRollingAttack");

                UtilManager.TakeKnockBack(Immortal<InGamePlayManager>.instance.GetPlayer.gameObject, KnockBackDir.KnockBack_Left,
                        GETParentBehavior.rollingAttackKnockBack, 0);

                // Real time is used because game time stands still while timeScale is 0.
                maengHoekDashSuccessTime = Time.realtimeSinceStartup;
                isMaengHoekDashSuccess = true;

                Time.timeScale = 0;
            }
        }
    }

    void Update()
    {
        if (isMaengHoekDashSuccess)
        {
            if (Time.realtimeSinceStartup - maengHoekDashSuccessTime >= GETParentBehavior.rollingAttackStopTime)
            {
                Immortal<AudioManager>.instance.PlaySound("MaengHoekRollingAttack", true);
                // Time is restored to exactly 1, not to any earlier scale.
                Time.timeScale = 1;
                isMaengHoekDashSuccess = false;
            }
        }
    }
}
