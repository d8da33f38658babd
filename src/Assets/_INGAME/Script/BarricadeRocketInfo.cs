/*
 * Rocket barricade. It plays a launch sound when shown. When it hits a body it sends TakeDamaged
 * with its damage, spawns a scaled explosion offset from its collider, and hides itself.
 */
using UnityEngine;

public class BarricadeRocketInfo : BarricadeBaseInfo
{
	public float m_fExplosionScale = 1 ;
	
	Vector3 m_explosionAddPos ;
	
	public override void Initialize()
    {
		base.Initialize() ;
		
		BoxCollider2D boxCollider = GetComponent<BoxCollider2D>() ;
		if(boxCollider)
        {
			// The offset x is center.x minus size.x; for example center 0.5 and size 2 give -1.5.
			m_explosionAddPos = Vector3.right * (boxCollider.center.x - boxCollider.size.x) ;
		}
    }
	
	public override void ShowObject()
	{
		base.ShowObject() ;
		
		// 로켓 발사 사운드
        Immortal<AudioManager>.instance.PlaySound("Rocket_Launch") ;
	}
	
	protected override void TriggerEnterEventBody(GameObject go)
	{
		base.TriggerEnterEventBody(go) ;
		
		UtilManager.CallFunctionFromTarget(go, "TakeDamaged", m_iDamage) ;
		EffectDamageBase effectInfo = Immortal<EffectManager>.instance.ShowDamageEffect("Public_NewExplosion", Position + m_explosionAddPos, m_fExplosionScale) ;
		if(effectInfo)
        {
			effectInfo.SetDamage(m_iDamage) ;
		}
		
		HideObject(false) ;
	}
}
