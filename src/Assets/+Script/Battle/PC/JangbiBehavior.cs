/*
 * Behavior for one player hero that swaps in its own voice and hit sounds. It adds camera shakes,
 * sets a downward velocity on the second jump attack and fires a moving projectile for effect
 * skills. If the second jump attack is requested during the first jump attack, it is put off: the
 * animator's completion callback is pointed at a handler that runs the base action once that clip
 * ends. Sound choice follows the current sound index kept by the base class.
 */
using UnityEngine;

public class JangbiBehavior : PCBehavior 
{
	/// <summary>
	/// Force applied to the right of the skill projectile spawned on a Fire frame; with 0 the
	/// projectile gets no push.
	/// </summary>
	public float skill02ChargeMoveSpeed;
	
	/// <summary>
	/// Velocity given to the body when the second jump attack starts; the zero default stops its
	/// motion at that moment.
	/// </summary>
	public Vector2 m_DownVelocity = Vector2.zero;
	
	/// <summary>
	/// When true, the second jump attack shakes the camera once the ground check fires.
	/// </summary>
	public bool m_isJump2AttackShake = true;
	
	override protected void TakeDamagedSound()
	{
		Immortal<AudioManager>.instance.PlaySound("JangbiVoiceDamage");
	}
	
	override protected void DieEventStart()
	{
		base.DieEventStart ();
		Immortal<AudioManager>.instance.PlaySound("JangbiVoiceDeath");
	}
	
	/// <summary>
	/// Returns early while the death voice is still playing, so repeated calls do not stack it;
	/// DieEventStart plays the voice without this check.
	/// </summary>
	override protected void PlayDeathSound()
	{		
		if (Immortal<AudioManager>.instance.IsPlaying("JangbiVoiceDeath"))
			return;
		
		Immortal<AudioManager>.instance.PlaySound("JangbiVoiceDeath");
	}
	
	override protected void PlayJump2Action()
	{
		// Assigning AnimationCompleted replaces any handler already set on the animator for the
		// current clip.
		if (GETCurrentState == LANVAREX.CharacterState.STATE_JUMP1ATTACK)
			GETAnimator.AnimationCompleted = JumpAttack1Complete;
		else
			base.PlayJump2Action();
	}
	
	void JumpAttack1Complete (tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
	{
		base.PlayJump2Action ();
	}

	override protected void LastAttackTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
	{
		base.LastAttackTrigger (arg1, arg2, arg3);
		
		AttackShake();
	}
	
	override protected void Jump2AttackOfBehavior()
	{
		base.Jump2AttackOfBehavior ();
		
		// ê∏≥ª∑Ø∆˜?.
		this.rigidbody2D.velocity = m_DownVelocity;
	
		// ˝æ˜.
		if (m_isJump2AttackShake)
			GroundCheckInvoke("AttackShake", 0f);
	}
	
	void AttackShake()
	{
		Immortal<CameraController>.instance.CameraShakeStart(LANVAREX.CameraShakeType.Roll);
	}
	
	override protected void ShowChargeAttack(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
	{
		// Only clips whose name contains 3 shake the camera; for example, a name ending in 3
		// shakes and one ending in 2 does not.
		base.ShowChargeAttack (arg1, arg2, arg3);
		
		//£•••Ì £Í
		if (arg2.name.Contains("3"))
			AttackShake();
	}
	
	override public void AttackSound()
	{
		base.AttackSound ();
		
		// Indexes 0 to 5 each add a voice and a hit sound; any other value plays only what the
		// base call plays.
		switch (currentPlaySoundIndex)
		{
			case 0 :
				Immortal<AudioManager>.instance.PlaySound("JangbiVoice01");
				Immortal<AudioManager>.instance.PlaySound("Punch01");
			break;
			
			case 1 :
				Immortal<AudioManager>.instance.PlaySound("JangbiVoice01");
				Immortal<AudioManager>.instance.PlaySound("Punch02");
			break;
			
			case 2 :
				Immortal<AudioManager>.instance.PlaySound("JangbiVoice02");
				Immortal<AudioManager>.instance.PlaySound("Punch03");
			break;
			
			case 3 :
				Immortal<AudioManager>.instance.PlaySound("JangbiVoice01");
				Immortal<AudioManager>.instance.PlaySound("Punch02");
			break;
			
			case 4 :
				Immortal<AudioManager>.instance.PlaySound("JangbiVoice03");
				Immortal<AudioManager>.instance.PlaySound("Punch03");
			break;
			
			case 5 :
				Immortal<AudioManager>.instance.PlaySound("JangbiVoice03");
				Immortal<AudioManager>.instance.PlaySound("Sword04");
			break;
		}
	}
	
	override protected void ShowSkillEffectAttackTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
	{
		base.ShowSkillEffectAttackTrigger (arg1, arg2, arg3);
		
		// <¶∞¯¥Á º”¡∑∞Ì ˝ºˆ.
		if (m_SkillInfo.isEffectAttack && arg2.frames[arg3].eventInfo.Contains("Fire"))
		{
			EffectDamageBase effect =  Immortal<EffectManager>.instance.ShowDamageEffect(
					 string.Format("{0}_EffectAttack", m_SkillInfo.Name),
					 Position + AddSkillPos);
			
			if (effect != null)
			{
				effect.SetDamage((int)((float)GETStatInfo.GetAttack * m_SkillInfo.DamageMultiply));
				
				effect.rigidbody2D.AddForce(Vector2.right * skill02ChargeMoveSpeed);
			}
		}
	}
}
