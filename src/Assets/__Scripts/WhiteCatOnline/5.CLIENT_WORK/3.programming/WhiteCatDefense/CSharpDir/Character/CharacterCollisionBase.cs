/*
 * Routes Unity's Awake, Start and 2D trigger entries to overridable hooks on a shared base; null
 * colliders are dropped before reaching TriggerEnterEvent. The bomb-man subclass latches on its
 * first player-body contact and asks a parent object to run "BombManBombEvent", then still calls
 * the base hook.
 */
using UnityEngine;

public class BombManCollision : CharacterCollisionBase
{
	bool isTriggerSwitch;

	public bool GETIsBombManTriggerSwitch
	{
		get{ return isTriggerSwitch; }
		set{ isTriggerSwitch = value; }
	}

	/// <summary>
	/// Clearing the latch lets the next player-body contact fire the bomb event again.
	/// </summary>
	void BombManTriggerSwitchInit()
	{
		GETIsBombManTriggerSwitch = false;
	}

	protected override void TriggerEnterEvent(GameObject character)
	{
		if(!GETIsBombManTriggerSwitch && character.layer == LANVAREX.LayerNumber.PCBodyLayer)
		{	
			GETIsBombManTriggerSwitch = true;
			UtilManager.CallParentFunctionFromTarget(gameObject,"BombManBombEvent");
		}
		base.TriggerEnterEvent(character);
	}
}

public abstract class CharacterCollisionBase : MonoBehaviour
{
	void Awake()
	{
		AwakeInit();
	}

	void Start()
	{
		Initialize();
	}

	protected virtual void AwakeInit()
	{
		
	}

	protected virtual void Initialize()
	{
		
	}

	void OnTriggerEnter2D(Collider2D target)
	{
		if(target != null)
			TriggerEnterEvent(target.gameObject);
	}

	protected virtual void TriggerEnterEvent(GameObject character)
	{
		
	}
}
