/*
 * Weapon hook that changes the last attack's event with count 2: it knocks the parent object back
 * diagonally by LastAttack2Value's x and y and puts the enemy into the damaged action. Every other
 * count uses the base handling.
 */
using System;
using UnityEngine;

public class KuwanwooWeaponBehavior : PCWeaponBehavior 
{
	public Vector2 LastAttack2Value;

	override protected void LastAttackEvent(Transform parent, EnemyBehavior npc)
	{
		switch (m_iEventCount)
		{
		case 2 :
			UtilManager.TakeKnockBack(parent.gameObject, LANVAREX.KnockBackDir.KnockBack_RightDiagonal,
					LastAttack2Value.x, LastAttack2Value.y);	
			npc.Action(LANVAREX.CharacterAction.ACTION_DAMAGED);
				break;
		
		default :
			base.LastAttackEvent (parent, npc);
			break;
		}
	}
}
