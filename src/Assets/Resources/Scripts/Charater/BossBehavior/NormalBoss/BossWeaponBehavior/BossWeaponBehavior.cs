/*
 * Handles a boss weapon's contact with the player, and reacts only while the boss is in one of its
 * three dash-attack states and the player is alive and not resurrecting. The base reaction clears
 * every lock-on effect, and subclasses override SuccessTriggerCollision to add more. The player
 * reference is fetched from the play manager and cached. Subclasses use the helpers to start a
 * hold on the player at holdingPosition with holdDamage, then end it, and the end step notifies a
 * parent object through DashAttackSuccessReceive.
 */
using UnityEngine;

public class BossWeaponBehavior : MonoBehaviour
{
    public Vector3 holdingPosition;

    public int holdDamage;
    public int holdingDotDamage;

    protected PCBehavior mPCBehavior = null;

    /// <summary>
    /// Cached on first read; while the manager returns null, it is fetched again on each access.
    /// </summary>
    protected PCBehavior GETPCBehavior
    {
        get
        {
            if (mPCBehavior == null)
            {
                mPCBehavior = Immortal<InGamePlayManager>.instance.GetPlayer;
            }
            return mPCBehavior;
        }
    }

    void Start()
    {
        Init();
    }

    protected virtual void Init()
    {
        
    }

    void OnTriggerEnter2D(Collider2D other)
	{
        BossBehavior bossBehavior = Immortal<InGamePlayManager>.instance.GETBossBehavior;

        // The layer test comes first, so a collider that is not the player's body never reaches
        // the dash-state test.
        if (other.gameObject.layer == LANVAREX.LayerNumber.PCBodyLayer &&
                        bossBehavior &&
						GETPCBehavior != null &&
						GETPCBehavior.DieConfirm() != true &&
						GETPCBehavior.GETIsResullectionState != true)
        {
            if (bossBehavior.GETCurrentState == LANVAREX.CharacterState.STATE_BOSS_DASHATTACK_BEGIN ||
                    bossBehavior.GETCurrentState == LANVAREX.CharacterState.STATE_BOSS_DASHATTACK_ING ||
                    bossBehavior.GETCurrentState == LANVAREX.CharacterState.STATE_BOSS_DASHATTACK_END)
            {
                SuccessTriggerCollision();
            }
        }
    }

    protected virtual void PCResullectionTriggerEvent()
	{
	}

    protected virtual void SuccessTriggerCollision()
    {
        Immortal<LockOnEffectInfo>.instance.LockOnEffectsAllDeActive();     
    }

    protected bool SuperAttackShadowConfirm()
    {
        // True when the effect object returned for PC_DarkBackground is inactive.
        var bActive = !Immortal<EffectManager>.instance.GetEffect("PC_DarkBackground", true).activeSelf;
        return bActive;
    }

	/// <summary>
	/// PC가 살아있으면
	/// </summary>
	/// <param name="action">PC Alive Action</param>
	/// <param name="actionDie">PC Die Action</param>
	protected void WhliePCAlive(System.Action action, System.Action actionDie)
	{
		// Health above zero runs action, and zero or below runs actionDie; a null delegate is
		// skipped.
		if (Immortal<InGamePlayManager>.instance.GetPlayerInfo.GetHealth > 0)
		{
			if (action != null)
			{
				action();
			}
		}
		else
		{
			if (actionDie != null)
			{
				actionDie();
			}
		}
	}

	protected void PCHoldBegin(bool isDeactive)
	{
        Immortal<InGamePlayManager>.instance.GETCamera.CameraShakeStart(LANVAREX.CameraShakeType.Roll);

		GETPCBehavior.ShowDamageTexture();
		GETPCBehavior.PlayHoldAnimationBegin(holdingPosition, isDeactive, holdDamage);
	}

	protected void PCHoldEnd()
	{
		GETPCBehavior.PlayHoldAnimationEnd();
		// The parent is notified only after the hold animation has been told to end.
		UtilManager.CallParentFunctionFromTarget(gameObject, "DashAttackSuccessReceive");
	}
}
