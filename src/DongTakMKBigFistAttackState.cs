/*
 * Character state that, after the base entry with its callback, plays the "BigFist" animation
 * clip; leaving adds nothing beyond the base.
 */
using UnityEngine;

public class DongTakMKBigFistAttackState : CharacterStateRoot
{
	#region implemented abstract members of CharacterStateRoot

	public override void OnEnter (System.Action callback)
	{
		base.OnEnter (callback);

		TK2DHelper.PlayAnimation(gameObject,"BigFist");

	}

	public override void OnLeave (System.Action callback)
	{
		base.OnLeave (callback);



	}

	#endregion	
}
