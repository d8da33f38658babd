/*
 * Handles the snowman's grab hitbox: on a valid hit it shows the parent's push button, holds the
 * player and starts the grab loop by setting the parent's hold flag and start time. Hold damage
 * values come from the parent's attack indices.
 */
using UnityEngine;
using LANVAREX;

public class SnowManWeaponBehavior : BossWeaponBehavior
{
	
	#region parentBehavior
	
	private SnowManBehavior mParentBehavior;
	
	/// <summary>
	/// Looked up lazily from the parent transform, so this object must be a child of the
	/// SnowManBehavior.
	/// </summary>
	private SnowManBehavior GETParentBehavior
	{
		get
		{
			if( mParentBehavior == null )
			{
				mParentBehavior = transform.parent.gameObject.GetComponent<SnowManBehavior>();
			}
			return mParentBehavior;
		}
	}
	
	#endregion parentBehavior

	protected override void Init()
	{
		
		base.Init();
		// 부모 홀딩 데미지
		holdDamage = GETParentBehavior.GETStatInfo.GETAttackDamage(0);
		// 부모 홀딩 도트 데미지
		holdingDotDamage = GETParentBehavior.GETStatInfo.GETAttackDamage(3);
	}
		
	
	// 부모 프로퍼티 넘어주기
	protected override void SuccessTriggerCollision()
	{
		 // A grab starts only if the shadow check passes, no grab is already running and the
		 // player is not dead.
		 if( SuperAttackShadowConfirm() && !GETParentBehavior.GETIsHoldSuccess && !Immortal<InGamePlayManager>.instance.GetPlayer.DieConfirm() )
		{
			// The button is moved to the camera position.
			GETParentBehavior.GETPushButton.transform.position = Immortal<InGamePlayManager>.instance.GETCamera.transform.position;
			GETParentBehavior.GETPushButton.SetActive(true);
			
			Immortal<TK2DHelper>.instance.AttackLayerSort(gameObject, TK2DHelper.SortType.PC_DAMAGED);
			
			PCHoldBegin(false);
			
			GETParentBehavior.Action(CharacterAction.ACTION_BOSS_DASHATTACK_ING , null, HoldingTrigger);
			
			// The start time is written before the hold flag, so Update's first tick is timed from
			// the real grab start.
			GETParentBehavior.GETHoldingStartTime = Time.time;
			
			GETParentBehavior.GETIsHoldSuccess = true;
		}
	}
	
	
	private void HoldingTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
	{
		
		// On each animation event, WhliePCAlive is given two callbacks: one deals holdingDotDamage
		// with sounds, the other ends the hold.
		WhliePCAlive(
		() =>
		{
			Immortal<InGamePlayManager>.instance.GetPlayerInfo.Damage(holdingDotDamage);
			UtilManager.CallFunctionFromTarget(Immortal<InGamePlayManager>.instance.GetPlayer.gameObject, "TakeDamagedSound");
			Immortal<AudioManager>.instance.PlaySound("Cut04");
		},
		()=>
		{
			PCHoldEnd();
		});
		
	}
	
}
