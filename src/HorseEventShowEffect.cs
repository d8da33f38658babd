/*
 * Reacts to 2D trigger contacts. The first contact from the horse-die layer switches off the
 * sibling GroundCollider, and only once. Contacts from NPC body, NPC weapon or barricade layers
 * play a punch effect and sound, send TakeDamaged and ShowCoins with HorseDamage, and start a
 * coroutine. That coroutine spins the hit object while moving it off toward cameraResolution, then
 * deactivates it. Start must run before any hit so that target is set.
 */
using UnityEngine;
using System.Collections;

public class HorseEventShowEffect : MonoBehaviour 
{
	public static int HorseDamage = 10000000;

	private Vector2 cameraResolution;
	private bool isOnlyOnceInit = false;
	
	void Start()
	{
	 float cameraResolutionX = Immortal<InGamePlayManager>.instance.GETCamera.GETHalfLineLengthForResolution(LANVAREX.CameraResolutionDir.Dir_X);
	 float cameraResolutionY = Immortal<InGamePlayManager>.instance.GETCamera.GETHalfLineLengthForResolution(LANVAREX.CameraResolutionDir.Dir_Y);
	 // Twice the half lengths, e.g. halves 5 and 3 give (10, 6), the point the hit objects fly
	 // toward.
	 cameraResolution = ((Vector2.right * cameraResolutionX) + (Vector2.up * cameraResolutionY)) *2;
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		int layerNum = other.gameObject.layer;
		if(layerNum == LANVAREX.LayerNumber.HORSEDieLayer && isOnlyOnceInit == false)
		{
			isOnlyOnceInit = true;
			Transform groundCollider = transform.parent.FindChild("GroundCollider");
			if(groundCollider != null && groundCollider.gameObject != null)
			{
				groundCollider.gameObject.SetActive(false);
			}
			return;
		}
		else if(((layerNum == LANVAREX.LayerNumber.NPCBodyLayer) || (layerNum == LANVAREX.LayerNumber.NPCWeaponLayer) || (layerNum == LANVAREX.LayerNumber.BARRICADELayer)))
		{
			Immortal<EffectManager>.instance.ShowEffect("Public_Punch", other.transform.position);
			// NPC body and weapon colliders act on their parent object, while a barricade acts on
			// the collider's own object.
			GameObject go = other.transform.parent.gameObject;
			if(layerNum == LANVAREX.LayerNumber.BARRICADELayer)
			{
				go = other.gameObject;
			}
			if(go.rigidbody2D)
			{
				// A kinematic body ignores forces and gravity, so physics does not undo the
				// coroutine's direct position changes.
				go.rigidbody2D.isKinematic = true;
			}
			HorseBeginEvent(go);
			Immortal<AudioManager>.instance.PlaySound("Hit01");
		}
	}

	private void HorseBeginEvent(GameObject go)
	{
		go.SendMessage("TakeDamaged", HorseDamage, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("ShowCoins", HorseDamage, SendMessageOptions.DontRequireReceiver);
		// The coroutine runs on the hit object's first MonoBehaviour if it has one, so its
		// lifetime follows that component.
		MonoBehaviour parentScript = go.GetComponent<MonoBehaviour>();
		if(parentScript)
		{
			parentScript.StartCoroutine(RightUPRotate(go.transform));
		}
		else
		{
			StartCoroutine(RightUPRotate(go.transform));
		}
	}

	private IEnumerator RightUPRotate(Transform tran)
	{
		float rotateSpeed = 1.0f;
		// Each frame moves at most 0.5 units and turns 4, 7, 10… degrees. An object already at or
		// past the target x is hidden at once.
		while(tran.position.x < cameraResolution.x)
		{
			yield return null;
			Vector3 Start = tran.position;
			tran.position = Vector3.MoveTowards(Start, cameraResolution, 0.5f);
			rotateSpeed += 3.0f;
			tran.Rotate(Vector3.forward, rotateSpeed);
		}
		// Pooled objects go back through ActiveObject; anything else is simply deactivated.
		var item = tran.GetComponent<PoolItem>();
		if(item)
		{
			item.ActiveObject = false;
		}
		else
		{
			tran.gameObject.SetActive(false);
		}
	}
}
