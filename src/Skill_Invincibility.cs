/*
 * While active, follows the player and marks the player invincible. The first time each collider
 * on the NPC body, NPC weapon, barricade or NPC effect layers enters, it shows a barrier effect at
 * the first attach point. That effect's event then spawns a flipped circle effect. After
 * m_iBaseValue seconds, HideEffect clears the flag and calls the player's StartInvincibility.
 */
using UnityEngine;

public class Skill_Invincibility : Skill_Base
{
    // 무적방벽과 연결되는 변수
    private tk2dSpriteAttachPoint point;

    protected Transform m_PlayerTran;

    private tk2dSpriteAttachPoint m_point
    {
        get
        {
            // The attach point component is looked up on first use and cached.
            if (point == null)
            {
                point = GetComponent<tk2dSpriteAttachPoint>();
            }
            return point;
        }
    }

    protected override void Init()
    {
        base.Init();
        m_PlayerTran = Immortal<InGamePlayManager>.instance.GetPlayer.transform;
    }

    public override void ShowEffect()
    {
        base.ShowEffect();

        Immortal<InGamePlayManager>.instance.GetPlayer.isInvincibilityBySuperAttack = true;

        // Cleared on each use so colliders touched in an earlier use register again.
        m_Colliider2DList.Clear();

        // m_iBaseValue is used as seconds here; a value of 3 hides the barrier after 3 seconds.
        Invoke("HideEffect", m_iBaseValue);
    }

    protected override void Update()
    {
        // base.Update is not called, so following the player is the only per-frame work.
        Position = m_PlayerTran.position;
    }

    public override void HideEffect()
    {
        Immortal<InGamePlayManager>.instance.GetPlayer.isInvincibilityBySuperAttack = false;

        Immortal<InGamePlayManager>.instance.GetPlayer.StartInvincibility();
        base.HideEffect();
    }

    // 충돌할시 피해를 한번씩 받음, Monster는 죽게되며, Missile Skill은 사라짐
    protected override void OnTriggerEnter2D(Collider2D other)
    {
        if (other == null)
        {
            return;
        }

        int hitLayerNumber = other.gameObject.layer;

        // 데미지 클리어 가능한 레이어인지 확인
        if (hitLayerNumber == LANVAREX.LayerNumber.NPCBodyLayer
            || hitLayerNumber == LANVAREX.LayerNumber.NPCWeaponLayer
            || hitLayerNumber == LANVAREX.LayerNumber.BARRICADELayer
            || hitLayerNumber == LANVAREX.LayerNumber.NPCGEffectLayer)
        {
            // 이미 충돌한 Collider인지 체크
            if (m_Colliider2DList.Contains(other))
            {
                // Each collider counts once per use, so staying inside or entering again does not
                // repeat the effect.
                return;
            }

            m_Colliider2DList.Add(other);

            // Target 이펙트
            Immortal<EffectManager>.instance.ShowEffect("Public_Barrier", m_point.attachPoints[0].position, BodyDamagedTrigger);
        }
    }

    private void BodyDamagedTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        // The circle is spawned from the barrier clip's event callback, not at the moment of
        // contact.
        GameObject go = Immortal<EffectManager>.instance.ShowEffect("Public_BarrierCircle", m_point.attachPoints[0].position, 1f);
        // 원형 이펙트
        go.GetComponent<tk2dSpriteAnimator>().Sprite.FlipX = true;
    }
}
