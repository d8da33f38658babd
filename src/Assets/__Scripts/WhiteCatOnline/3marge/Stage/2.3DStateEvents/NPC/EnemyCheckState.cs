/*
 * On the first player-weapon contact, sends CounterAttackSuccess once to the locked-on NPC;
 * enabling or disabling the object clears the latch so it can fire again.
 */
using UnityEngine;
using LANVAREX;

public class EFFECTCollision : CharacterCollisionBase
{
	bool isPcWeapon;

	void OnEnable()
	{
		isPcWeapon = false;
	}

	void OnDisable()
	{
		isPcWeapon = false;
	}

	protected override void TriggerEnterEvent(GameObject character)
	{
		if(character.gameObject.layer == LayerNumber.PCWeapoLayer && !isPcWeapon)
		{
			isPcWeapon = true;
			Immortal<InGamePlayManager>.instance.GETUseLockOnNPC.SendMessage("CounterAttackSuccess" , SendMessageOptions.DontRequireReceiver);
		}
	}
}
