/*
 * Drives a finder effect through its tk2d animation events. InitFinderInfo must run first: it
 * restarts the clip, replaces any earlier completion and event handlers, and caches the boss
 * stats. A "Pos" frame moves the object to height 1.745, keeping its x, then shakes the camera and
 * plays a crash sound. A "CreateFinder" frame spawns a damage effect that carries the boss's
 * current attack damage. When the clip completes, the object is deactivated.
 */
using UnityEngine;

public class FinderBehavior : MonoBehaviour {

	tk2dSpriteAnimator finderAnimator;

	BOSSStatInfo bossStatInfo;

	readonly string CREATE_FINER = "CreateFinder";
	readonly string FINDER_SHOW = "Pos";
		
	public void InitFinderInfo(){
		finderAnimator = GetComponent<tk2dSpriteAnimator>();
		finderAnimator.Play();
		finderAnimator.AnimationCompleted = null;
		finderAnimator.AnimationEventTriggered = null;
		finderAnimator.AnimationCompleted = FinderAnimationComplete;
		finderAnimator.AnimationEventTriggered = FinderAnimationTrigger;
		bossStatInfo = Immortal<InGamePlayManager>.instance.GETBossBehavior.GETStatInfo; 
	}

	void FinderAnimationComplete (tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2){
		gameObject.SetActive(false);
	}
	
	void FinderAnimationTrigger (tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3){
		
		if(arg2.frames[arg3].eventInfo == FINDER_SHOW)
		{
			transform.position = Vector3.right * transform.position.x + Vector3.up * 1.745f;

			Immortal<InGamePlayManager>.instance.GETCamera.CameraShakeStart(LANVAREX.CameraShakeType.Vertical); 
			Immortal<InGamePlayManager>.instance.GETCamera.CameraShakeStop(0.2f);

		  	Immortal<AudioManager>.instance.PlaySound("DongTackMKFlindersCrash");
			
		}else if((arg2.frames[arg3].eventInfo == CREATE_FINER))
		{

			int originalAttackDamage = bossStatInfo.GETAttackDamage();

			Immortal<EffectManager>.instance.ShowDamageEffect("DongTakMK_Finder", transform.position, 1f, true).SetDamage(originalAttackDamage);

			Immortal<InGamePlayManager>.instance.GETCamera.CameraShakeStop(0.01f);

		}	
	}
}
