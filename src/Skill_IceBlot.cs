/*
 * Keeps a pool of m_iBaseValue SnowFlake objects: the scene flake plus clones. ShowEffect plays a
 * start animation whose event spreads the flakes in a circle, and after m_WageTime the group
 * begins to spin. While the game runs and fewer shots than the pool size are counted, Update
 * follows the player, picks an eligible monster or else the boss, and hands it to a free flake.
 * Flakes report back by message: RemoveTarget when they hide, NotDamageCount when a target is
 * lost, and HideCheck on hiding.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skill_IceBlot : Skill_Base
{
    public SnowFlake m_SnowFlake;

    private List<SnowFlake> m_SnowList = new List<SnowFlake>();

    // 적 방향 리스트
    private List<Transform> m_TargetList = new List<Transform>();

    public float m_AttackDistanceX = 8;

    public float m_PlayerUPPosY = 3;

    // 회전하는 스피드
    public float m_RotateSpeed = 100;

    // 누위치해 있는 시간
    public float m_WageTime = 1;

    // 눈덩이들이 터진 이후 Add되는 속도
    public float m_WageSpeed = 1;

    public tk2dSpriteAnimator m_StartAnimation;

    private Transform playerTran;

    private int m_shotCount;

    private float m_Angle;

    private bool m_isRotateStart;

    protected override void AwakeInit()
    {
        base.AwakeInit();

        m_SnowList.Add(m_SnowFlake);

        for (int i = 1; i < m_iBaseValue; ++i)
        {
            GameObject snowGo = Immortal<ResourceManager>.instance.LoadPrefap(m_SnowFlake.gameObject, gameObject, m_SnowFlake.transform.position);

            if (snowGo)
            {
                m_SnowList.Add(snowGo.GetComponent<SnowFlake>());
            }
        }

        // Both operands are ints, so the spacing is whole degrees: 8 flakes give 45, 7 give 51.
        m_Angle = 360 / m_iBaseValue;

        m_StartAnimation.AnimationEventTriggered = SnowViewTigger;

        m_StartAnimation.AnimationCompleted = SnowCompleted;
    }

    protected override void Init()
    {
        base.Init();

        playerTran = Immortal<InGamePlayManager>.instance.GetPlayer.transform;
    }

    protected override void Update()
    {
        base.Update();

        // 공격 사이클이고 카운트가 초과하지 않았다면
        if (Immortal<InGamePlayManager>.instance.GETAllGameStateRun && m_shotCount < m_iBaseValue)
        {
            // Keeps the group m_PlayerUPPosY above the player while shots remain.
            Position = playerTran.position + (Vector3.up * m_PlayerUPPosY);

            List<PoolItem> list = Immortal<MonsterMananger>.instance.ActvieList;

            int count = list.Count;

            for (int i = 0; i < count; ++i)
            {
                // 보스는 액티브 리스트에 들어있지 않기에 mGo는 항상 MonsterType이다.
                // 몬스터 타입이 Angel 이나 Assassin 이 아니라면?

                NPCBehavior npc = list[i].GetComponent<NPCBehavior>();

                if (npc && (npc.isAngel || npc.isAssassin))
                {
                    continue;
                }

                // 대미지 과정
                Transform target = list[i].transform;

                // At most one flake is fired per frame. The method returns after the first
                // successful shot, so the boss is considered only on frames where no monster took
                // one.
                if (DamageProcess(target))
                {
                    return;
                }
            }

            // 보스 처리
            if (BossObject && !m_TargetList.Contains(BossObject.transform))
            {
                // The boss target is its Head or Body child, depending on isBeHead; DamageProcess
                // reads stats from that child's parent.
                Transform target = BossObject.transform.FindChild(BossObject.isBeHead ? "Head" : "Body");
                DamageProcess(target, true);
            }
        }

        // 회전 시작
        if (m_isRotateStart)
        {
            // Spins about the z axis at m_RotateSpeed degrees per second, 100 by default.
            transform.localEulerAngles += Vector3.forward * Time.deltaTime * m_RotateSpeed;
        }
    }

    public override void ShowEffect()
    {
        base.ShowEffect();

        Immortal<AudioManager>.instance.PlaySound("IceSnowLadiesIceCreate");

        // Clearing the list lets targets hit in an earlier use be chosen again.
        m_TargetList.Clear();

        // 회전 초기화
        m_isRotateStart = false;

        // 카운트 초기화
        m_shotCount = 0;

        m_StartAnimation.gameObject.SetActive(true);
        m_StartAnimation.Play();
    }

    // 공격 중지된 SnowFlake를 받아오는 메서드
    private SnowFlake GetSnow()
    {
        // Returns the first active flake that has no target, or null when every flake is busy or
        // inactive, which makes DamageProcess fail.
        for (int i = 0; i < m_iBaseValue; ++i)
        {
            if (m_SnowList[i].gameObject.activeSelf && !m_SnowList[i].IsTargeting)
            {
                return m_SnowList[i];
            }
        }

        return null;
    }

    private void RemoveTarget(Transform target)
    {
        // Called by a flake's message when it hides, so its target can be chosen again.
        if (m_TargetList.Contains(target))
        {
            m_TargetList.Remove(target);
        }
    }

    /// <summary>
    /// Rejects targets already assigned, targets outside world x 0 to m_AttackDistanceX, and
    /// targets with no health left. On success, the current m_shotCount goes to the flake as its
    /// index.
    /// </summary>
    private bool DamageProcess(Transform Tran, bool isBoss = false)
    {
        if (Tran == null)
        {
            return false;
        }

        CharacterStatInfo info;

        if (isBoss)
        {
            // 보스는 Child의 CharaterInfo
            info = Tran.parent.GetComponent<CharacterStatInfo>();
        }
        else
        {
            info = Tran.GetComponent<CharacterStatInfo>();
        }

        // x좌표가 object보다 커지거나 내부 리스트에 이미 존재하거나 
        // 거리가 최대 거리보다 땔어지거나 Health가 0보다 낮으면 Return
        if (m_TargetList.Contains(Tran)
            || Tran.position.x < 0 || Tran.position.x > m_AttackDistanceX
            || info.GetHealth <= 0)
        {
            return false;
        }

        SnowFlake snow = GetSnow();

        // Shot fails while the flake is still spreading; then nothing is counted and the target
        // can be tried on a later frame.
        if (snow && snow.Shot(Tran, (int)m_fSubValue, m_shotCount, m_Velocity, info))
        {
            m_shotCount++;
            m_TargetList.Add(Tran);
            return true;
        }

        return false;
    }

    private void SnowViewTigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        float angle = 0;

        // 회전 및 Flake 작동
        for (int i = 0; i < m_iBaseValue; ++i)
        {
            // With 4 flakes, m_Angle is 90, so the flakes fly out at 0, 90, 180 and 270 degrees.
            m_SnowList[i].Active(angle, m_WageTime, m_WageSpeed);
            angle += m_Angle;
        }

        // Spinning begins after m_WageTime, the same time each flake ends its spread.
        Invoke("Rotate", m_WageTime);
    }

    private void Rotate()
    {
        m_isRotateStart = true;
    }

    private void SnowCompleted(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        arg1.gameObject.SetActive(false);
    }

    private void HideCheck(int index)
    {
        if (index == m_iBaseValue && m_iBaseValue == m_shotCount)
        {
            HideEffect();
        }
    }

    private void NotDamageCount()
    {
        // Sent by a flake that lost its target before hitting; the freed count lets Update fire
        // again.
        m_shotCount--;
    }
}
