/*
 * Keeps the invincibility barrier of its base class while running a separate giant effect.
 * ShowEffect places the giant in its ready pose just behind the player. HideEffect runs when the
 * barrier's timer ends: it arms the giant's damage, switches the giant to its go clip and plays an
 * expanding, fading ring. An event on the go clip starts a walk to the right that ends with the
 * giant hiding itself.
 */
using System.Collections;
using UnityEngine;

public class Skill_BronzeGiant : Skill_Invincibility
{
    public EffectDamageBase m_Giant;

    public Vector3 m_GiantAddPos;

    public float m_EndPosX;

    public TweenScale m_RingScaleTween;

    public tk2dSprite m_RingSprite;

    // Editor
    public int m_StartGo = 3;

    // 데미지
    private int Damage;

    public float m_MoveSpeed = 5f;

    public float m_ScaleEventTime = 1f;

    public float m_LastScaleValue = 9f;

    protected override void AwakeInit()
    {
        // The base value is saved as the giant's damage and then overwritten with m_StartGo, so
        // this order must hold. Skill_Invincibility.ShowEffect then schedules HideEffect after
        // m_StartGo seconds (3 by default).
        base.AwakeInit();

        // 데미지 설정하는 타겟엔 m_Go를 활용하나 
        // 거인의 경우 사용하는 목표가 달라 
        // 다른 변수에 mGo를 넣어둠
        Damage = m_iBaseValue;

        // 거인이 나올 부모 변경
        m_Giant.transform.parent = transform.parent;

        // 데미지 설정에 Go_FlameTigerHead가 쓰이므로
        // m_Go를 강제할당
        m_iBaseValue = m_StartGo;
    }

    public override void ShowEffect()
    {
        base.ShowEffect();

        // 거인 생성
        m_Giant.ShowEffect();

        // One below the player's sorting order draws the giant behind the player during the ready
        // pose; GiantMove later raises it to 500.
        m_Giant.GetComponent<tk2dSprite>().SortingOrder = Immortal<InGamePlayManager>.instance.GetPlayer.GETSprite.SortingOrder - 1;

        // 준비 시퀀스
        m_Giant.Animator.Play("BronzeGiant_Ready");

        // 준비 완료 위치 값 지정
        m_Giant.Position = Immortal<InGamePlayManager>.instance.GetPlayer.GETGroundPos + m_GiantAddPos;

        m_RingSprite.color = Color.white;
    }

    public override void HideEffect()
    {
        base.HideEffect();

        // Damage is armed only when the giant starts moving, using the value saved at wake.
        m_Giant.SetDamage(Damage, false, m_Velocity);

       // 앞으로 이동 시퀀스
        m_Giant.Animator.Play("BronzeGiant_Go");
        // The walk starts from this clip event callback, not when the clip starts.
        m_Giant.Animator.AnimationEventTriggered = GiantTriggered;
        // Ring 지정
        m_RingScaleTween.gameObject.SetActive(true);

        // The ring grows from zero to m_LastScaleValue (9 by default) over m_ScaleEventTime and
        // fades out over the same time.
        NGUIHelper.SetTweenScale(m_RingScaleTween, Vector3.zero, Vector3.one * m_LastScaleValue, m_ScaleEventTime);

        TK2DHelper.SpriteSubAlpha(m_RingSprite, m_ScaleEventTime, null, false);
    }

    public void RingHide()
    {
        m_RingScaleTween.gameObject.SetActive(false);
    }

    void GiantTriggered(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
     // 지정 거리 까지 이동
        arg1.StartCoroutine(GiantMove());
    }

    IEnumerator GiantMove()
    {
        m_Giant.GetComponent<tk2dSprite>().SortingOrder = 500;
        Immortal<AudioManager>.instance.PlaySound("BronzeGiantsCry");
        float preTime = Time.time;

        // Each frame moves the giant by speed times the elapsed time. At 5 units per second, going
        // from x 0 to an m_EndPosX of 10 takes about 2 seconds. If the giant already starts past
        // m_EndPosX, it hides at once.
        while (m_Giant.Position.x < m_EndPosX)
        {
            yield return null;
            float currentTIme = Time.time;
            m_Giant.Position += Vector3.right * m_MoveSpeed * (currentTIme - preTime);
            preTime = currentTIme;
        }

        m_Giant.HideEffect();
        yield break;
    }
}
