/*
 * Sets State to STATE_DIE once ContextMgr.DieConfirm() returns true; DoAction does nothing.
 */
using UnityEngine;

public class RunTimeEvent : CharacterFsmRule<NPCBehavior> {

	protected override void CheckAndUpdate ()
	{
		if (ContextMgr.DieConfirm() == false)
        {
			return;
		}
		
		State		   = LANVAREX.CharacterState.STATE_DIE;
	}

	protected override void DoAction ()
	{
	}
}
