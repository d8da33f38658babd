/*
 * Damage-carrying effect that hits enemies or the player through a 2D trigger. SetDamage must run
 * before contact to set the damage, whether the player can be hit, and the knockback velocity.
 * OnTriggerEnter2D branches on the collider's layer. For NPC bodies it resolves the enemy from the
 * collider's parent and skips dead or already-hit enemies, using a hit list that is cleared on
 * each enable. Bosses get region-based damage messages; other enemies get a punch effect,
 * knockback, the DamageBeforeProcess hook, a hit sound and a damage message. Update drifts the
 * effect with the flow speed and can pin it to m_TargetTrans.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectDamageBase : EffectBase
{
    private const string EFFECT_ATTACK_DAMAGED = "EffectAttackDamaged";
    private const string SUPER_ATTACK_DAMAGED = "SuperAttackDamaged";
    private const string TAKE_DAMAGED = "TakeDamaged";

    private const string BOSS_HEAD = "Head";
    private const string BOSS_BODY = "Body";

    public Transform m_TargetTrans;
    public bool m_LastFrameMove = false;

    public Vector2 m_BaseVelocity = Vector2.zero;
    protected Vector2 m_Velocity = Vector2.zero;

    protected bool m_isHide;

    private bool m_isPCDamage;
    private int m_iDamage = 0;
    private List<Transform> m_ColliderList = new List<Transform>();

    public AudioClip m_HitSound;

    //==============================

    protected override void AwakeInit()
    {
        base.AwakeInit();

        // Guarantees a trigger collider so OnTriggerEnter2D can fire on objects authored without
        // one.
        if (collider2D == null)
        {
            BoxCollider2D bc = gameObject.AddComponent<BoxCollider2D>();
            bc.isTrigger = true;
        }

        m_iDamage = 0;
    }

    public override void ShowEffect()
    {
        base.ShowEffect();

        // A reused instance must not snap back to the target it followed last time.
        m_TargetTrans = null;
    }

    public void SetDamage(int damage, bool isPCDamage = true, Vector2 velocity = new Vector2())
    {
        m_iDamage = damage;
        m_isPCDamage = isPCDamage;

        // The default Vector2 is zero, so omitting the velocity or passing zero both select
        // m_BaseVelocity; for example SetDamage(10) knocks back at m_BaseVelocity.
        if (velocity == new Vector2())
            m_Velocity = m_BaseVelocity;
        else
            m_Velocity = velocity;
    }

    protected void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll == null)
            return;

        var layer = coll.gameObject.layer;

        //
        // NPCBodyLayer
        //

        if (layer == LANVAREX.LayerNumber.NPCBodyLayer)
        {
            // Runs before any filtering, so with m_isHide the effect deactivates on its first NPC
            // body contact, even against a dead or already-hit enemy.
            Hide();

            // Body colliders are children of the enemy, so the parent is both the script holder
            // and the key that limits hits to one per target per activation.
            var trans = coll.transform.parent;
            if (trans == null || m_ColliderList.Contains(trans))
                return;

            var isCheck = trans.GetComponent<EnemyBehavior>();
            if (isCheck == null || isCheck.DieConfirm())
                return;

            // Recorded before damage, so a second collider of the same enemy, such as Head after
            // Body, is ignored.
            m_ColliderList.Add(trans);

            var bossScript = trans.GetComponent<BossBehavior>();
            if (bossScript)
            {
                bossScript.HitRegion = coll.name;

                var bossGo = bossScript.gameObject;
                // The collider's name selects the region. On Body while GETIsNotBodyDamaged,
                // BodyDamagedAction is sent and damage follows only when this object is named
                // "Giant". Otherwise Body and Head both show a punch and deal damage, and any
                // other name sends SuperAttackDamaged.
                switch (coll.name)
                {
                    case BOSS_BODY:
                        {
                            if (bossScript.GETIsNotBodyDamaged)
                            {
                                UtilManager.CallFunctionFromTarget(bossGo, "BodyDamagedAction");
                                if(gameObject.name == "Giant")
                                    UtilManager.CallFunctionFromTarget(bossGo, EFFECT_ATTACK_DAMAGED, m_iDamage);
                            }
                            else
                            {
                                Immortal<EffectManager>.instance.ShowEffect("Public_Punch", coll.transform.position);
                                UtilManager.CallFunctionFromTarget(bossGo, EFFECT_ATTACK_DAMAGED, m_iDamage);
                            }
                        }
                        break;
                    case BOSS_HEAD:
                        {
                            Immortal<EffectManager>.instance.ShowEffect("Public_Punch", coll.transform.position);
                            UtilManager.CallFunctionFromTarget(bossGo, EFFECT_ATTACK_DAMAGED, m_iDamage);
                        }
                        break;
                    default:
                        {
                            UtilManager.CallFunctionFromTarget(bossGo, SUPER_ATTACK_DAMAGED, m_iDamage);
                        }
                        break;
                }

                // Bosses skip knockback, DamageBeforeProcess and the unconditional hit sound;
                // their sound depends on this object's layer.
                BossEffectHitSound();

                return;
            }

            Immortal<EffectManager>.instance.ShowEffect("Public_Punch", coll.transform.position);

            var npc = isCheck as NPCBehavior;
            // Only non-assassin NPCBehavior enemies are pushed; any other EnemyBehavior keeps its
            // velocity.
            if (npc != null && npc.isAssassin == false)
            {
                isCheck.rigidbody2D.velocity = m_Velocity;
            }

            // Subclass hook that sees the target before the damage message is sent.
            DamageBeforeProcess(trans);

            Immortal<AudioManager>.instance.PlaySound(m_HitSound);

            UtilManager.CallFunctionFromTarget(isCheck.gameObject, EFFECT_ATTACK_DAMAGED, m_iDamage);
        }
        //
        // PCBodyLayer
        //
        else if (layer == LANVAREX.LayerNumber.PCBodyLayer)
        {
            // Player hits are ignored unless SetDamage marked this effect as player damage; no hit
            // list applies here, so each new trigger entry damages again.
            if (m_isPCDamage)
            {
                Hide();

                Immortal<AudioManager>.instance.PlaySound(m_HitSound);

                UtilManager.CallFunctionFromTarget(coll.gameObject, TAKE_DAMAGED, m_iDamage);
            }
        }
    }

    //BossEffect 히트소리.
    protected virtual void BossEffectHitSound()
    {
        if (m_HitSound != null)
        {
            if(gameObject.layer == LANVAREX.LayerNumber.PCGEffectLayer)
                Immortal<AudioManager>.instance.PlaySound(m_HitSound);
        }
    }

    protected override void Update()
    {
        // Moves right at flowTranslateSpeed units per second while the animation plays and the
        // game runs; for example, speed 2 over 0.5 s moves 1 unit.
        if (m_LastFrameMove && Animator.Playing && Immortal<InGamePlayManager>.instance.GETAllGameStateRun)
        {
            Position += LANVAREX.FlowSpeed.flowTranslateSpeed * Vector3.right * Time.deltaTime;
        }

        // Runs after the drift, so following a target overrides it.
        if (m_TargetTrans)
        {
            Position = m_TargetTrans.position;
        }
    }

    protected virtual void DamageBeforeProcess(Transform target)
    {
        
    }

    void OnEnable()
    {
        // Pooled reactivation starts a fresh once-per-target record.
        m_ColliderList.Clear();
    }

    #region 히트 이펙트 종료 타이밍이 애매한 놈들을 위한 처리

    /// <summary>
    /// Deactivates directly instead of through HideEffect, so PoolItem is not involved.
    /// </summary>
    public virtual void Hide()
    {
        if (m_isHide)
            gameObject.SetActive(false);
    }

    #endregion

}
