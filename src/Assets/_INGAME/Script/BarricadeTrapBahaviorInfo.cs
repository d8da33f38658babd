/*
 * Trap barricade that forces its collider to be a trigger. Contacts on the NPC body layer go
 * straight to the body handler. A non-player body then gets HurdleCollisionEvent on its parent
 * object.
 */
using UnityEngine;
using LANVAREX ;

public class BarricadeTrapBahaviorInfo : BarricadeHurdleBaseBahaviorInfo
{
	public override void Initialize()
    {
		base.Initialize() ;

        if(collider2D != null)
        {
		    collider2D.isTrigger = true ;
        }
	}
	
	protected override void SetNotNpcMove()
    {
	}
	
	protected override void OnTriggerEnter2D(Collider2D other)
    {
		if(other == null)
			return ;

		// NPC bodies skip the base trigger routing entirely.
		if(other.gameObject.layer == LayerNumber.NPCBodyLayer)
        {
			TriggerEnterEventBody(other.gameObject) ;
			return ;
		}
		
		base.OnTriggerEnter2D(other) ;
	}
	
	protected override void TriggerEnterEventBody(GameObject go)
	{
		base.TriggerEnterEventBody(go) ;
		
		if(go.tag.CompareTo("Player") != 0)
        {
			// Passes the parent of the contacted body, so the body's GameObject must have a
			// parent.
			HurdleCollisionEvent(go.transform.parent.gameObject, true) ;
		}
	}
}
