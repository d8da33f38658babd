/*
 * Fires a pool of m_iBaseValue daggers one by one across m_fFiringTime: the scene dagger plus
 * clones made at wake. A sword sound repeats every 0.15 seconds while firing. The effect hides
 * once the last dagger has had m_fShotMoveTime to finish its move.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class Skill_OniDagger : Skill_Base
{
    public Transform m_Dagger;

    // 단검을 만드는 것도 Si이므로 Node에서 관리
    // FiringTime 인터벌에 맞게 슈팅
    public float m_fFiringTime = 2.0f;

    public float m_fShotMoveTime = 1.0f;

    public Vector3 m_CreatePos = Vector3.zero;

    public float m_fShotPosY = 1f;

    private bool isDaggerShotState;

    List<OniDagger> m_DaggerList = new List<OniDagger>();

    protected override void AwakeInit()
    {
        base.AwakeInit();

        ResourceManager RESMGR = Immortal<ResourceManager>.instance;

        // One fewer clone is made because the scene dagger is already the first entry.
        int max = m_iBaseValue - 1;
        m_DaggerList.Add(m_Dagger.GetComponent<OniDagger>());

        // 생성
        for (int i = 0; i < max; ++i)
        {
            GameObject go = RESMGR.LoadPrefap(m_Dagger.gameObject, gameObject, m_Dagger.position);
            OniDagger niDagger = go.GetComponent<OniDagger>();
            m_DaggerList.Add(niDagger);
        }
    }

    public override void ShowEffect()
    {
        base.ShowEffect();

        StartCoroutine(ShotDagger());

        InvokeRepeating("ShotDaggerSoundPlay", 0.0f, 0.15f);
    }

    /// <summary>
    /// Occur Dagger Method
    /// </summary>
    /// <returns></returns>
    IEnumerator ShotDagger()
    {
        isDaggerShotState = true;

        // At 2 seconds and 5 daggers, shots come 0.4 seconds apart. Each shot waits first, so the
        // last one fires at 2 seconds.
        float fFiringInterval = m_fFiringTime / m_iBaseValue;

        int damage = (int)m_fSubValue;

        //발사시작
        for (int i = 0; i < m_iBaseValue; ++i)
        {
            yield return new WaitForSeconds(fFiringInterval);

            // 단검 발사
            m_DaggerList[i].Shot(m_fShotMoveTime, damage, m_fShotPosY, m_CreatePos, m_Velocity);
        }

        //발사종료 단검 소리 종료
        CancelInvoke("ShotDaggerSoundPlay");

        isDaggerShotState = false;

        // Waits out the last dagger's move before ending the effect.
        yield return new WaitForSeconds(m_fShotMoveTime);

        // 이펙트 종료
        HideEffect();
    }

    private void ShotDaggerSoundPlay()
    {
        // The repeating sound also cancels itself once firing has ended, as a second stop besides
        // the cancel in ShotDagger.
        if (!isDaggerShotState)
        {
            CancelInvoke("ShotDaggerSoundPlay");
            return;
        }

        Immortal<AudioManager>.instance.PlaySound("Sword03");

    }
}
