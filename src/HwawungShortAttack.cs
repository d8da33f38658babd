/*
 * State whose entry runs the base handling, plays the "Sword04" and "HwaUngVoice01" sounds, and
 * then plays the "ShortAttack" clip; leaving only runs the base.
 */
using UnityEngine;

public class HwawungShortAttack : CharacterStateRoot
{

	#region implemented abstract members of CharacterStateRoot

	public override void OnEnter (System.Action callback)
	{
		base.OnEnter (callback);
		Immortal<AudioManager>.instance.PlaySound("Sword04");
		Immortal<AudioManager>.instance.PlaySound("HwaUngVoice01");

		TK2DHelper.PlayAnimation(gameObject,"ShortAttack");




	}

	public override void OnLeave (System.Action callback)
	{
		base.OnLeave (callback);

	}				

	#endregion	
}
