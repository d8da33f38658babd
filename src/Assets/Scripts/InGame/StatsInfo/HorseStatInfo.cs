/*
 * Pickup that hides itself on contact through the base handler, then messages the player to begin
 * its horse event; a player with no handler raises no error.
 */
using UnityEngine;

using LANVAREX;
 
public class HorseStatInfo : ItemBaseStatInfo
{

	public HorseStatInfo()
	{
	}

    protected override void TriggerEnterEventBody(GameObject go)
    {
        base.TriggerEnterEventBody(go);

        Immortal<InGamePlayManager>.instance.GetPlayer.SendMessage("BeginHorseEvent", SendMessageOptions.DontRequireReceiver);
    }

}
