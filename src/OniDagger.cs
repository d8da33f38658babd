using System;

using UnityEngine;

public class OniDagger : EffectDamageBase
{
    TweenPosition m_tweenPosition;

    protected override void AwakeInit()
    {
        base.AwakeInit();

        // 움직이는 컴포넌트 연결
        m_tweenPosition = GetComponent<TweenPosition>();

        m_isHide = true;
    }

    /// <summary>
    /// 단검 occur method
    /// </summary>
    /// <param name="time"></param>
    /// <param name="damage"></param>
    /// <param name="invervalPosY"></param>
    /// <param name="createPos"></param>
    public void Shot(float time, int damage, float invervalPosY, Vector3 createPos, Vector2 velocity)
    {
        gameObject.SetActive(true);

        // 시작지점 변경
        transform.position = Immortal<InGamePlayManager>.instance.GetPlayer.transform.position;

        // 데미지 변경
        SetDamage(damage, false, velocity);

        // Y 인터벌 설정
        float intervalY = UnityEngine.Random.Range(-invervalPosY, invervalPosY);

        // 시작지점 설정
        Vector3 from = transform.localPosition + (Vector3.up * intervalY) + createPos;

        // 도착지점 설정
        Vector3 to = (Vector3.right * m_tweenPosition.to.x + Vector3.up * (transform.localPosition.y + intervalY));

        // Tween 설정
        NGUIHelper.SetTweenPosition(m_tweenPosition, from, to, time);

        // Animation은 이미 Tween 움직임을 담당
        Animator.Play();
    }
}
