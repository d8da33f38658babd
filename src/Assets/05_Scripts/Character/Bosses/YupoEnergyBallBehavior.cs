/*
 * Rides on each spawned energy ball: on its first trigger contact with the player body layer it
 * shows an explosion, hides the ball, and the explosion hides itself when finished.
 */
using UnityEngine;
using LANVAREX;

public class YupoEnergyBallBehavior : MonoBehaviour 
{
	bool isPCCollision;

	void Awake()
	{
		isPCCollision = false;
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.layer == LayerNumber.PCBodyLayer && isPCCollision == false)
		{
			isPCCollision = true;
			Immortal<EffectManager>.instance.ShowEffect("YuPo_Explosion",transform.position,null,ExplosionCompleteAction);
			gameObject.SetActive(false);
		}
	}

	void ExplosionCompleteAction(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
	{
		arg1.gameObject.SetActive(false);
	}
}
