/*
 * Command that starts a player's super attack. If the character exists and is alive, it runs the
 * super attack action with a trigger callback, shows the effect at the character's position and
 * returns true; otherwise it returns false. The trigger plays a voice picked by the character's
 * type, then a sword sound.
 */
using System;
using UnityEngine;

public class StartSuperAttackEffectCommand : Command
{
	private PCBehavior mPC = null;
	
	public StartSuperAttackEffectCommand(PCBehavior pc)
	{
		mPC = pc;
	}
	
	public override bool Excute()
	{
		if (mPC == null || mPC.DieConfirm())
			return false;
		
		mPC.Action(LANVAREX.CharacterAction.ACTION_SUPERATTACK, null, SuperAttackTrgger);

		Immortal<EffectManager>.instance.ShowEffect("PC_SuperAttack", mPC.Position, 1f, false, null, null);
		
		return true;
	}
	
	protected virtual void	SuperAttackTrgger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
	{
		if (mPC is JounBehavior)
			Immortal<AudioManager>.instance.PlaySound("JounVoice03");
		else if (mPC is KuwanwooBehavior)
			Immortal<AudioManager>.instance.PlaySound("KuwanwooVoice03");
		else if (mPC is JangbiBehavior)
			Immortal<AudioManager>.instance.PlaySound("JangbiVoice03");
		
		// The sword sound plays for every character, including types that match none of the voice
		// checks.
		Immortal<AudioManager>.instance.PlaySound("Sword04");
	}
}
