/*
 * NPC attack states each run the inherited entry first and then start their own sprite clip. The
 * first one also picks a hit sound from the object's name or its destroyer flag.
 */
using UnityEngine;

public class NPC_Attack1State : Attack1State 
{
	public override void OnEnter(System.Action callback)
	{
		base.OnEnter (callback);
		
		// ì½ë.
		if (this.gameObject.name == "SwordMaster" || this.gameObject.name == "AlienType01" || this.gameObject.name == "AlienType02")
			Immortal<AudioManager>.instance.PlaySound("Sword01");
		
		// This check is separate from the name check, so a destroyer whose name is in that list
		// plays both sounds.
		if (this.gameObject.GetComponent<NPCBehavior>().isDestroyer == true)
			Immortal<AudioManager>.instance.PlaySound("Punch02");
		
		// åì¬í.
		TK2DHelper.PlayAnimation(this.gameObject, "Attack1");
	}
	
	public override void OnLeave(System.Action callback)
	{
		base.OnLeave (callback);
	}
}

public class NPC_Attack2State : Attack1State 
{
	public override void OnEnter(System.Action callback)
	{
		base.OnEnter (callback);
		
		// åì¬í.
		TK2DHelper.PlayAnimation(this.gameObject, "Attack2");
	}
	
	public override void OnLeave(System.Action callback)
	{
		base.OnLeave (callback);
	}
}
