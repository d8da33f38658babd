/*
 * Gives the player a timed wind barrier. ShowEffect sets the player's charge-attack flag and
 * schedules HideEffect after base-value seconds. It also shows a fairy effect that a coroutine
 * keeps on the player by restarting itself every frame. PlaySound queues a looping Wind2 sound for
 * when Wind stops. HideEffect stops both coroutines, the sound and the fairy, and clears the flag.
 */
using UnityEngine;
using System.Collections;

public class Skill_WindTreasure : Skill_Base 
{
    private GameObject windFairyBarrier;

    public override void ShowEffect()
    {
        base.ShowEffect();        
        Immortal<InGamePlayManager>.instance.GetPlayer.isChargeAttackBySuperAttack = true;
        Invoke("HideEffect", (float)m_iBaseValue);
        windFairyBarrier = Immortal<EffectManager>.instance.ShowEffect("Public_WindFairy", Immortal<InGamePlayManager>.instance.GetPlayer.transform.position);
        // The fairy is drawn one sorting order above the player's weapon sprite.
        if (windFairyBarrier.GetComponent<tk2dSprite>() != null)
            windFairyBarrier.GetComponent<tk2dSprite>().SortingOrder = Immortal<InGamePlayManager>.instance.GetPlayer.GETWeaponSprite.SortingOrder + 1;
        StartCoroutine("WindFairtyPositionFlush");
	}

	protected override void PlaySound (AudioClip sound)
	{
		base.PlaySound (sound);
		StartCoroutine ("PlayLoopWindSound", "Wind");
	}

    IEnumerator PlayLoopWindSound(string soundName)
    {
        while (Immortal<AudioManager>.instance.IsPlaying(soundName))
        {
			yield return null;
        }
		// The loop sound starts only if the player is still alive when Wind stops.
		if(!Immortal<InGamePlayManager>.instance.GetPlayer.DieConfirm())
        	Immortal<AudioManager>.instance.PlaySound("Wind2",true);
	}

    IEnumerator WindFairtyPositionFlush()
    {
        yield return null;
        // If the player dies, the timed hide is cancelled and the effect hides at once.
        if (Immortal<InGamePlayManager>.instance.GetPlayer.DieConfirm())
        {
            CancelInvoke("HideEffect");
            HideEffect();
            yield break;
        }

        if(windFairyBarrier)
            windFairyBarrier.transform.position = Immortal<InGamePlayManager>.instance.GetPlayer.transform.position;
        StartCoroutine("WindFairtyPositionFlush");
    }

    public override void HideEffect()
    {
        base.HideEffect();
        StopCoroutine("PlayLoopWindSound");
        Immortal<AudioManager>.instance.StopSound("Wind2");
        Immortal<EffectManager>.instance.HideEffect("Public_WindFairy");
        StopCoroutine("WindFairtyPositionFlush");
        Immortal<InGamePlayManager>.instance.GetPlayer.isChargeAttackBySuperAttack = false;
    }
}
