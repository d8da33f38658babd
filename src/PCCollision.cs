/*
 * Player-side collision. When an NPC body or weapon trigger enters, it finds the enemy script on
 * the collider's parent, ignores dead enemies, and damages the player through TakeDamagedRwap. A
 * boss deals nothing while it is dying, while its current clip name contains "Die" or "Damaged",
 * or, for three listed boss names, while it is in its dash, revert or tired states. Otherwise boss
 * damage is its attack times the boss multiplier. A regular enemy's attack is scaled by the enemy
 * multiplier only while the received-decrease counter is below its cap. Both multipliers are read
 * once in Initialize from the account's character status.
 */
using UnityEngine;

// PC 와 적의 Trigger Collder 의 Layer 를 설정해 충돌시 처리하는 Class
public class PCCollision : CharacterCollisionBase 
{
    private const string TAKE_DAMAGED = "TakeDamaged";

	// 적들에게서 감소되서 받는 횟수
	private const int ReceiveDecreaseDamageCountMax = 2;
	int m_iReceiveDecreaseDamageCount = 0;
	public int GETReceiveDecreaseDamageCount{get{return m_iReceiveDecreaseDamageCount;}set{m_iReceiveDecreaseDamageCount = value;}}
	
	float m_fEnemyReceiveDecreasePercent;
	
	float m_fBossReceiveDecreasePercent;
	protected override void Initialize()
	{
		base.Initialize();
		// These act as multipliers on the incoming attack; for example, 0.8 lets 80% through.
		m_fBossReceiveDecreasePercent = Singleton<PlayerAccountManager>.instance.PlayerCharacterStatus.BossReceiveDecreaseDamagePercent;
		m_fEnemyReceiveDecreasePercent = Singleton<PlayerAccountManager>.instance.PlayerCharacterStatus.EnemyReceiveDecreaseDamagePercent;
	}
	
	PCBehavior m_PCScript;
	public PCBehavior GETPCBehavior
	{
		get
		{
			// Prefers the play manager's player and falls back to the parent's PCBehavior; the
			// first non-null result is cached.
			if(m_PCScript == null)
			{
				m_PCScript = Immortal<InGamePlayManager>.instance.GetPlayer;
			}
			if(m_PCScript == null)
			{
				m_PCScript = transform.parent.GetComponent<PCBehavior>();
			}
			return m_PCScript;
		}
	}
	
	protected override void TriggerEnterEvent(GameObject target)
	{
		base.TriggerEnterEvent(target);
		
		var targetCircle = target;
		var targetLayer = target.layer;
		if (targetLayer == LANVAREX.LayerNumber.NPCBodyLayer
			|| targetLayer == LANVAREX.LayerNumber.NPCWeaponLayer)
		{
				// Enemy trigger colliders are children of the enemy object.
				var e = targetCircle.transform.parent.gameObject;
		        var enemyScript = e.GetComponent<EnemyBehavior>();
		        if (enemyScript != null && enemyScript.DieConfirm() == false)
		        {
                    BossBehavior bossScript = e.GetComponent<BossBehavior>();
                    if (bossScript)
                    {
                        // Clip names are matched by substring, so any clip whose name contains
                        // "Die" or "Damaged" blocks the hit.
                        var curAnim = bossScript.GETAnimator.CurrentClip.name;
                        if (bossScript.GETCurrentState == LANVAREX.CharacterState.STATE_BOSS_DIE
                            || curAnim.Contains("Die")
                            || curAnim.Contains("Damaged")
                           )
                        {
                            return;
                        }

                        var tmpBossName = bossScript.name;
                        if (
                            tmpBossName == "ZhuRong"
                            || tmpBossName == "JangGack"
                            || tmpBossName == "YuPo"
                           )
                        {
                            var curState = bossScript.GETCurrentState;
                            if (
                                curState == LANVAREX.CharacterState.STATE_BOSS_DASHATTACK_BEGIN
                                || curState == LANVAREX.CharacterState.STATE_BOSS_DASHATTACK_ING
                                || curState == LANVAREX.CharacterState.STATE_BOSS_DASHATTACK_END
                                || curState == LANVAREX.CharacterState.STATE_BOSS_REVERT
                                || curState == LANVAREX.CharacterState.STATE_YUPO_DASH_ATTACK_END_REVERT
                                || curState == LANVAREX.CharacterState.STATE_ZHURONG_TIRED
                               )
                            {
                                return;
                            }
                        }

                        // Re-sorts the object that hit the player for the PC_DAMAGED case before
                        // damage is applied.
                        Immortal<TK2DHelper>.instance.AttackLayerSort(target.transform.gameObject, TK2DHelper.SortType.PC_DAMAGED);
                        if(GETPCBehavior != null)
				        {                                               
						    // Kept as a float; for example, an attack of 100 times 0.7 deals 70.
						    GETPCBehavior.TakeDamagedRwap(bossScript.GETStatInfo.GETAttackDamage()*m_fBossReceiveDecreasePercent);
				        }
				        else
				        {
						    Immortal<InGamePlayManager>.instance.GetPlayer.TakeDamagedRwap(bossScript.GETStatInfo.GETAttackDamage()*m_fBossReceiveDecreasePercent);
				        }
                    }
                    else
                    {
		                var damage = enemyScript.GETStatInfo.GetAttack;
		                if(GETReceiveDecreaseDamageCount < ReceiveDecreaseDamageCountMax)
		                {
		                	// The cast truncates: an attack of 15 times 0.5 gives 7. Once the
		                	// counter reaches 2, the full 15 applies.
		                	damage = (int)(damage * m_fEnemyReceiveDecreasePercent);
		                }
				        Immortal<TK2DHelper>.instance.AttackLayerSort(target.transform.gameObject, TK2DHelper.SortType.PC_DAMAGED);
				        if(GETPCBehavior != null)
				        {                                               
						    GETPCBehavior.TakeDamagedRwap(damage);
				        }
				        else
				        {
						    Immortal<InGamePlayManager>.instance.GetPlayer.TakeDamagedRwap(damage);
				        }
                    }
		        }
		}        
	}
	
}
