/*
 * Behavior for another player hero that plays its own damage and death voices. For each attack
 * step, chosen by the base class's sound index, it pairs a sword sound with a voice. The death
 * voice is replayed only when it is not already playing.
 */
using UnityEngine;

public class JounBehavior : PCBehavior 
{
	override protected void TakeDamagedSound()
	{
		Immortal<AudioManager>.instance.PlaySound("JounVoiceDamage");
	}
	
	override protected void DieEventStart()
	{
		base.DieEventStart ();
		Immortal<AudioManager>.instance.PlaySound("JounVoiceDeath");
	}
	
	override protected void PlayDeathSound()
	{		
		if (Immortal<AudioManager>.instance.IsPlaying("JounVoiceDeath"))
			return;
		
		Immortal<AudioManager>.instance.PlaySound("JounVoiceDeath");
	}
	
	override public void AttackSound()
	{
		base.AttackSound ();
		
		// Indexes 0, 1 and 4 play the same pair; values outside 0 to 5 add nothing beyond the base
		// sound.
		switch (currentPlaySoundIndex)
		{
			case 0 :
				Immortal<AudioManager>.instance.PlaySound("Sword01");
				Immortal<AudioManager>.instance.PlaySound("JounVoice01");
			break;
			
			case 1 :
				Immortal<AudioManager>.instance.PlaySound("Sword01");
				Immortal<AudioManager>.instance.PlaySound("JounVoice01");
			break;
			
			case 2 :
				Immortal<AudioManager>.instance.PlaySound("Sword02");
				Immortal<AudioManager>.instance.PlaySound("JounVoice02");
				break;
			
			case 3 :
				Immortal<AudioManager>.instance.PlaySound("Sword02");
				Immortal<AudioManager>.instance.PlaySound("JounVoice03");
			break;
			
			case 4 :
				Immortal<AudioManager>.instance.PlaySound("Sword01");
				Immortal<AudioManager>.instance.PlaySound("JounVoice01");
			break;
			
			case 5 :
				Immortal<AudioManager>.instance.PlaySound("Sword04");
				Immortal<AudioManager>.instance.PlaySound("JounVoice04");
			break;
		}
	}
}
