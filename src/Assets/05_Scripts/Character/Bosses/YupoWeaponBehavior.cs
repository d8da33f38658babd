/*
 * Handles the hitbox of the boss's dash weapon. On a hit, the boss goes straight to its revert
 * unless SuperAttackShadowConfirm holds. In that case, if no counter attack has succeeded, the
 * player is pinned at holdingPosition with physics and actions off, and the boss plays its
 * dash-end holding clip. Animation events on that clip deal dot damage and then a final hold
 * damage. The completion callback, or the second WhliePCAlive callback, clears the shared
 * dash-attack flag and the re-entry guard.
 */
using UnityEngine;
using System.Collections.Generic;
using LANVAREX;

public class YupoWeaponBehavior : BossWeaponBehavior 
{
	/// <summary>
	/// Sound names picked at random on each dot hit; three defaults are filled in when the list is
	/// left empty.
	/// </summary>
	public List<string> dashAttackSoundClips = new List<string>();
	
	/// <summary>
	/// Guards against starting a second hold while one runs; cleared on completion and in the
	/// second WhliePCAlive callback.
	/// </summary>
	bool isSuccessTriggerIn;
    
	YupoBehavior mParentBehavior;

	/// <summary>
	/// Looked up once on the parent object, so the weapon must sit under an object carrying
	/// YupoBehavior.
	/// </summary>
	YupoBehavior GETParentBehavior
	{
		get
		{
			if (mParentBehavior == null)
			{
				mParentBehavior = transform.parent.gameObject.GetComponent<YupoBehavior>();
			}
			
			return mParentBehavior;
		}
	}

	protected override void Init()
	{
		base.Init();

        if (dashAttackSoundClips != null && dashAttackSoundClips.Count == 0)
        {
            dashAttackSoundClips.Add("Sword01");
            dashAttackSoundClips.Add("Sword02");
            dashAttackSoundClips.Add("Sword03");
        }
        // Dot and final hold damage are taken from the parent's attack damage entries 2 and 3.
        holdingDotDamage = GETParentBehavior.GETStatInfo.GETAttackDamage(2); 
        holdDamage = GETParentBehavior.GETStatInfo.GETAttackDamage(3);
    }

	protected override void SuccessTriggerCollision()
	{
        if (!SuperAttackShadowConfirm())
        {
            GETParentBehavior.DashAttackSuccessReceive();

        }
        else
        {
            if (!GETParentBehavior.GETIsCounterAttackSuccess && isSuccessTriggerIn == false)
            {
                if (GETParentBehavior.GETIsCounterAttackSuccess)
                {
                    return;
                }

              
                isSuccessTriggerIn = true;

                // The shared flag, the disabled switches and kinematic mode keep the player held:
                // with kinematic set, the assigned holdingPosition is not moved by physics.
                Immortal<InGamePlayManager>.instance.GETIsYupoDashAttackState = true;
                GETPCBehavior.GETIsDamagedSwitch = false;
                GETPCBehavior.SetIsActionSwitch = false;
                GETPCBehavior.rigidbody2D.isKinematic = true;
                GETPCBehavior.transform.position = holdingPosition;
                GETPCBehavior.Action(CharacterAction.ACTION_DAMAGED_B);
                UtilManager.CallFunctionFromTarget(GETPCBehavior.gameObject, "ResetAttack");
                GETParentBehavior.Action(CharacterAction.ACTION_BOSS_DASHATTACK_END, HoldingComplete, HoldingTrigger);
                // Sorts the boss one step above the player's weapon sprite so it draws in front
                // during the hold.
                GETParentBehavior.GETSprite.SortingOrder = Immortal<InGamePlayManager>.instance.GetPlayer.GETWeaponSprite.SortingOrder + 1;
                GETPCBehavior.isInvincibilityBySuperAttack = false;
            }
        }
	}

	void HoldingTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
	{
		// The first callback handles each frame by eventInt: 0 is a dot hit with a random sword
		// sound and white flash, 1 a voice, and 2 the final hit, which also clears the dash state;
		// the second callback resets the hold flags and calls PCHoldEnd.
		WhliePCAlive(()=>
			             {
				GETPCBehavior.GETIsDamagedSwitch = false;
				GETPCBehavior.SetIsActionSwitch = false;
				GETPCBehavior.isInvincibilityBySuperAttack = false;

				switch (arg2.frames[arg3].eventInt)
				{
				case 0 :
					Immortal<AudioManager>.instance.PlaySound("Boom01", false);

					int soundIndex = MathHelper.GetProbability(0,dashAttackSoundClips.Count - 1);

					Immortal<AudioManager>.instance.PlaySound(dashAttackSoundClips[soundIndex], false);
					GETParentBehavior.GETWhiteTexture.SortingOrder = 100;
					Immortal<TK2DHelper>.instance.SetChangeColor(GETParentBehavior.GETWhiteTexture,Color.white,Color.clear,0.1f,1);
					
					GETPCBehavior.TakeDamagedRwap(holdingDotDamage);
					break;

                case 1 :
                    Immortal<AudioManager>.instance.PlaySound("YuPoVoice02", false);
                    break;

				case 2 :
					Immortal<InGamePlayManager>.instance.GETIsYupoDashAttackState = false;

                    Immortal<AudioManager>.instance.PlaySound("Boom01", false);

					GETParentBehavior.PlayBossCameraShake(CameraShakeType.Roll);
					
					Immortal<TK2DHelper>.instance.SetChangeColor(GETParentBehavior.GETWhiteTexture,Color.white,Color.clear,0.075f,2);
					
					GETPCBehavior.DamageTextureShowConfirm(true);
					GETPCBehavior.TakeDamagedRwap(holdDamage);
					break;
				}
			},
			() => 
				{
				Immortal<InGamePlayManager>.instance.GETIsYupoDashAttackState = false;

				GETParentBehavior.GETIsCounterAttackSuccess = false;

				isSuccessTriggerIn = false;
				PCHoldEnd();
			}
			);
	}

	/// <summary>
	/// Turns physics back on and gives back actions only to a living player, then lets the parent
	/// run its dash revert.
	/// </summary>
	void HoldingComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
	{
		Immortal<InGamePlayManager>.instance.GETIsYupoDashAttackState = false;
		isSuccessTriggerIn = false;

		GETPCBehavior.rigidbody2D.isKinematic = false;

		if (GETPCBehavior.DieConfirm() == false)
		{
			GETPCBehavior.GETIsDamagedSwitch = false;
			GETPCBehavior.SetIsActionSwitch = true;
		}

		GETParentBehavior.DashAttackSuccessReceive();
	}
}
