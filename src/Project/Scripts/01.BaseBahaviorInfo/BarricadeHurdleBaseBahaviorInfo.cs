/*
 * Makes a hurdle that hurts the player on contact and halts items that run into it. Initialize
 * runs the base setup, caches the player's hurdle damage factor, then adds a solid child collider.
 * Body hits from an object tagged Player send scaled damage, and object hits also stop the item's
 * movement.
 */
using UnityEngine;

/// <summary>
/// 장애물.
/// </summary>
public class BarricadeHurdleBaseBahaviorInfo : BarricadeBaseInfo 
{
	/// <summary>
	/// 장애물에 데미지.
	/// </summary>
	private float HurdleReceiveDecreaseDamagePercent = 0;
	
	public BarricadeHurdleBaseBahaviorInfo()
		:base()
	{}
		
	public override void Initialize ()
	{
		base.Initialize ();
		// Read once per Initialize, so a later change to the player's status is not seen until
		// Initialize runs again.
		HurdleReceiveDecreaseDamagePercent = Singleton<PlayerAccountManager>.instance.PlayerCharacterStatus.HurdleReceiveDecreaseDamagePercent;
		SetNotNpcMove();
	}
	
	/// <summary>
	/// NPC무브를 셋팅 합니다.
	/// </summary>
	protected virtual void SetNotNpcMove()
	{
		// The object must carry a BoxCollider2D; the child copies its size and center so the solid
		// collider has the same footprint.
		BoxCollider2D parentBoxCollider = GetComponent<BoxCollider2D>();
		
		GameObject o = new GameObject("NotNpcMove");
		o.transform.parent = transform;
		o.transform.localPosition = Vector3.zero;
		
		BoxCollider2D boxColliderclone = o.AddComponent<BoxCollider2D>();
		o.layer = LANVAREX.LayerNumber.NPCBARRICADELayer;
		boxColliderclone.isTrigger = false;
		boxColliderclone.size = parentBoxCollider.size;
		boxColliderclone.center = parentBoxCollider.center;
	}
	
	
	/// <summary>
	/// 충돌시.
	/// </summary>
	/// <param name='go'>Go.</param>
	protected override void TriggerEnterEventBody(GameObject go)
	{
		if(go.tag.CompareTo("Player") == 0)
		{
			HurdleCollisionEvent(go);
		}
	}
	
	/// <summary>
	/// 아이템 이동 정지 처리.
	/// </summary>
	/// <param name='go'>Go.</param>
	protected override void TriggerEnterEventObject(GameObject go)
	{
		base.TriggerEnterEventObject(go);
		
		ItemBaseStatInfo itemBaseStatInfo = go.GetComponent<ItemBaseStatInfo>();
		if(itemBaseStatInfo != null)
		{
			itemBaseStatInfo.StopPosition();
		}
	}
	
	/// <summary>
	/// 충돌이벤트 처리(플레이어 데미지).
	/// </summary>
	/// <param name='go'>Go.</param>
	/// <param name='isPlayer'>Is player.</param>
	protected void HurdleCollisionEvent(GameObject go, bool isPlayer = true)
	{
		// Player damage is m_iDamage times the cached factor, cut to int: 10 × 0.75 = 7.5 sends 7.
		// With isPlayer false the factor is 1 and the full damage is sent.
		go.SendMessage("TakeDamaged", (int)(m_iDamage * (isPlayer == true ? HurdleReceiveDecreaseDamagePercent : 1f)) , SendMessageOptions.DontRequireReceiver);
	}
}
