/*
 * Stores the NPCBehavior passed as Begin's first argument and stops the ATTACK_COMPLETE coroutine
 * when the state ends.
 */
using UnityEngine;

public class NPC_Attack1State : CharacterState
{
	NPCBehavior attack1StateNPC;

	public override bool Begin(params object[] _datas)
	{
		if (base.Begin(_datas) == false)
			return false;
		// Throws if _datas is empty or its first item isn't an NPCBehavior.
		attack1StateNPC = (NPCBehavior) _datas[0];

		return true;
	}

	public override ICharacterState End()
	{
		_NPCBehavior.StopCoroutine(ATTACK_COMPLETE);
		return base.End();
	}
}
