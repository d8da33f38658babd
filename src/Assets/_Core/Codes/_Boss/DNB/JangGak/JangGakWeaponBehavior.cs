/*
 * Turns the dash weapon's hit into a grab: the player is held, struck on each animation trigger
 * and released when the grab animation completes. It reaches the boss through a cached parent
 * lookup and shares the dash success flag with it, so one dash starts at most one grab and none
 * starts during a counter attack.
 */
using UnityEngine;

public class JangGakWeaponBehavior : BossWeaponBehavior
{
    private JangGakBehavior mParentBehavior;

    private JangGakBehavior GETParentBehavior
    {
        get
        {
            // Cached on first use; the weapon must sit directly under the JangGakBehavior object.
            if (mParentBehavior == null)
            {
                mParentBehavior = this.transform.parent.gameObject.GetComponent<JangGakBehavior>();
            }
            return mParentBehavior;
        }
    }

    protected override void SuccessTriggerCollision()
    {
        // 돌진공격 성공처리 했을 경우 Trigger 이벤트 문제가 생기기 때문에 블락킹
        if (SuperAttackShadowConfirm() && !GETParentBehavior.GETIsDashAttackSuccess && !GETParentBehavior.GETIsCounterAttackSuccess)
        {
            ///////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
            // 무조건 충돌하면 들어오는데
            // 돌진공격과 카운터 공격은 다른타입의 공격이기 때문에
            // 돌진 및 카운터 성공처리가 되면 SuperAttack 은 성공 시 Trigger 블락킹
            ///////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
            Immortal<InGamePlayManager>.instance.GetPlayer.GETIsDamagedSwitch = true;
            UtilManager.CallFunctionFromTarget(Immortal<InGamePlayManager>.instance.GetPlayer.gameObject, "ResetAttack");
            // Set before the grab action, so later collisions in the same dash fail the check
            // above.
            GETParentBehavior.GETIsDashAttackSuccess = true;
            // The first hold deals no damage; DashAttackTrigger sets the real amount on each
            // trigger frame.
            holdDamage = 0;
            Immortal<TK2DHelper>.instance.AttackLayerSort(gameObject, TK2DHelper.SortType.PC_DAMAGED);
            PCHoldBegin(true);
            GETParentBehavior.Action(LANVAREX.CharacterAction.ACTION_BOSS_DASHATTACK_ING, DashAttackComplete, DashAttackTrigger);
        }
    }

    protected override void Init()
    {
        base.Init();
        holdDamage = GETParentBehavior.GETStatInfo.GETAttackDamage(2);
    }

    private void DashAttackTrigger(tk2dSpriteAnimator tk2dAnimator, tk2dSpriteAnimationClip tk2dAnimationClip, int value)
    {
        // WhliePCAlive picks one of two branches: the first plays the sounds and holds again with
        // fresh damage, the second releases the hold and clears the damaged switch.
        WhliePCAlive(delegate()
        {
            Immortal<AudioManager>.instance.PlaySound("JangGackKissTime");
            UtilManager.CallFunctionFromTarget(Immortal<InGamePlayManager>.instance.GetPlayer.gameObject, "TakeDamagedSound");
            holdDamage = GETParentBehavior.GETStatInfo.GETAttackDamage(2);
            PCHoldBegin(true);
        },
        delegate()
        {
            PCHoldEnd();
            Immortal<InGamePlayManager>.instance.GetPlayer.GETIsDamagedSwitch = false;
        });
    }

    private void DashAttackComplete(tk2dSpriteAnimator tk2dAnimator, tk2dSpriteAnimationClip tk2dAnimationClip)
    {
        // Both branches release the hold; only the first also clears the player's damaged switch.
        WhliePCAlive(delegate()
        {
            PCHoldEnd();
            Immortal<InGamePlayManager>.instance.GetPlayer.GETIsDamagedSwitch = false;
        },
        delegate()
        {
            PCHoldEnd();
        });
    }
}
