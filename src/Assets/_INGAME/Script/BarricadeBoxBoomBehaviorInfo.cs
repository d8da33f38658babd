/*
 * Explosive variant of the box. It can add a CounterTimer that counts down m_fTimer seconds and
 * names CollisionEvent as its end handler. A standing barrel that breaks explodes with a damaging
 * effect. A rolling one shows a barrier effect and stays intact.
 */
using UnityEngine;

public class BarricadeBoxBoomBehaviorInfo : BarricadeBoxBehaviorInfo
{
	public float m_fDistanceX = 3f ;
	public float m_fTimer = 2f ;
	public bool m_isTimer = false ;
	
	CounterTimer BombTimer ;
	
	Vector3 m_CountAddPos = new Vector3(-0.5f, 0.5f) ;
	
	int EffectDamage ;
	
	public override void Initialize()
    {
		base.Initialize() ;
		
		// Copies the damage resolved by the base Initialize; the explosion effect uses this copy.
		EffectDamage = m_iDamage ;
		
		if(m_isTimer)
        {
            if(BombTimer == null)
            {
			    BombTimer = gameObject.AddComponent<CounterTimer>() ;
            }

            // The timer text is moved by a fixed offset so the countdown shows up and to the left
            // of the barrel.
            if(BombTimer && m_isTimer)
            {
                BombTimer.counterTime = m_fTimer ;
			    BombTimer.setDistance = m_fDistanceX ;
			    BombTimer.enabled = true ;
			    BombTimer.StartTimer() ;
			    BombTimer.CounterEndEvent = "CollisionEvent" ;
			    BombTimer.GETTextMesh.transform.position += m_CountAddPos ;
			}
		}
	}

	void HideCount()
    {
        m_isTimer = false;
		if(BombTimer)
        {
			BombTimer.enabled = false ;
			BombTimer.GETTextMesh.text = string.Empty ;
		}
	}
	
	protected override void CollisionEvent()
    {
        Singleton<QuestManager>.instance.GlobalQueckCheck((int)QuestIndex.BreakTheHighlyFlammableArea, 1);
        Singleton<QuestManager>.instance.GlobalQueckCheck((int)QuestIndex.CollectAnExplosiveBarrel, 1);

        // The quest counters above still increase on this early return, even though the rolling
        // barrel does not explode.
        if (!isStand)
        {
            Immortal<EffectManager>.instance.ShowEffect("Public_Barrier", Position, BarrierCircleTrigger);
            Immortal<AudioManager>.instance.PlaySound("GuardEffect");
            return;
        }
        Immortal<AudioManager>.instance.PlaySound("BarrelExplosion");

        base.CollisionEvent();
		// Disabling the timer and clearing its text stops a pending countdown from firing the
		// break again.
		HideCount() ;
		
		EffectDamageBase effectInfo = Immortal<EffectManager>.instance.ShowDamageEffect("Public_NewExplosion", Position, 1, true) ;
		if(effectInfo)
        {
			effectInfo.SetDamage(EffectDamage) ;
		}
	}

    void BarrierCircleTrigger(tk2dSpriteAnimator anim, tk2dSpriteAnimationClip clip, int frame)
    {
        // Runs as the barrier animation's frame callback and spawns the circle effect at the
        // animation's position.
        GameObject Effect = Immortal<EffectManager>.instance.ShowEffect("Public_BarrierCircle", anim.transform.position);
        Effect.GetComponent<tk2dSprite>().FlipX = false;
    }
}
