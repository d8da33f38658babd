/*
 * State whose entry runs the base handling with its callback, then plays the "MesileAttack" clip;
 * leaving only runs the base.
 */
using UnityEngine;

public class HwawungMesileAttackStart : CharacterStateRoot
{

	#region implemented abstract members of CharacterStateRoot

	public override void OnEnter (System.Action callback)
	{
		base.OnEnter (callback);
		TK2DHelper.PlayAnimation(gameObject,"MesileAttack");

	}

	public override void OnLeave (System.Action callback)
	{
		base.OnLeave (callback);

	}

	#endregion	
}
