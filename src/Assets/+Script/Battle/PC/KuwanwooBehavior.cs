/*
 * Behavior for a third player hero that plays its own voices and picks sword and voice sounds by
 * the base class's sound index. When the second jump attack starts, it spawns a damaging effect at
 * the ground position.
 */
using UnityEngine;

public class KuwanwooBehavior : PCBehavior 
{
	/// <summary>
	/// Offset added to the ground position for that effect; the default raises it by 0.5 on y.
	/// </summary>
	public Vector3 m_Jump2AttackEffectAddPostion = new Vector3(0f, 0.5f, 0f);
	
	/// <summary>
	/// Velocity passed to the effect together with its damage.
	/// </summary>
	public Vector2 m_Jump2AttackEffectVelocity = Vector2.zero;

	override protected void TakeDamagedSound()
	{
		Immortal<AudioManager>.instance.PlaySound("KuwanwooVoiceDamage");
	}
	
	override protected void DieEventStart()
	{
		base.DieEventStart ();
		Immortal<AudioManager>.instance.PlaySound("KuwanwooVoiceDeath");
	}
	
	override protected void PlayDeathSound()
	{		
		if (Immortal<AudioManager>.instance.IsPlaying("KuwanwooVoiceDeath"))
			return;
		
		Immortal<AudioManager>.instance.PlaySound("KuwanwooVoiceDeath");
	}

	override protected void Jump2AttackOfBehavior()
	{
		base.Jump2AttackOfBehavior ();
	
		// º≥?∏.
		EffectDamageBase effect = Immortal<EffectManager>.instance.ShowDamageEffect("PC_KuwanwooChargeAttack",
			m_GroundPos + m_Jump2AttackEffectAddPostion);
		
		if (effect != null)
			effect.SetDamage(GETStatInfo.GetAttack, false, m_Jump2AttackEffectVelocity);
	}
	
	override public void AttackSound()
	{
		base.AttackSound ();
		
		switch (currentPlaySoundIndex)
		{
			case 0 :
				Immortal<AudioManager>.instance.PlaySound("Sword01");
				Immortal<AudioManager>.instance.PlaySound("KuwanwooVoice01");
				break;
	
			case 1 :
				Immortal<AudioManager>.instance.PlaySound("Sword01");
				Immortal<AudioManager>.instance.PlaySound("KuwanwooVoice01");
				break;
			
			case 2 :
				// Index 2 returns early while either of its sounds is still playing, so quick
				// repeats of that step do not overlap; the base sound has already played by then.
				if (Immortal<AudioManager>.instance.IsPlaying("KuwanwooVoice02") ||
					Immortal<AudioManager>.instance.IsPlaying("Sword02"))
					return;
				
				Immortal<AudioManager>.instance.PlaySound("Sword02");
				Immortal<AudioManager>.instance.PlaySound("KuwanwooVoice02");
				break;
			
			case 3 :
				Immortal<AudioManager>.instance.PlaySound("Sword01");
				Immortal<AudioManager>.instance.PlaySound("KuwanwooVoice01");
				break;
			
			case 4 :
				Immortal<AudioManager>.instance.PlaySound("Sword03");
				Immortal<AudioManager>.instance.PlaySound("KuwanwooVoice03");
				break;
			
			case 5 :
				Immortal<AudioManager>.instance.PlaySound("Sword04");
				Immortal<AudioManager>.instance.PlaySound("KuwanwooVoice03");
				break;
		}
	}
}
