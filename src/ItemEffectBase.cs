/*
 * Item effects that follow the player: each Update copies the player's position, and the player is
 * fetched lazily from InGamePlayManager.
 */
using UnityEngine;

public class ItemEffectBase : EffectBase
{
    public float AlphaTime;
	
	private PCBehavior mPC;
	protected PCBehavior PlayerCharacter
	{
		get
		{
			if(mPC == null) 
				mPC = Immortal<InGamePlayManager>.instance.GetPlayer;
			return mPC;
		}
	}

	protected override void Update()
	{
		Position = PlayerCharacter.transform.position;
	}
}
