/*
 * Freezes enemies for a stop-scene skill and then damages them. ActiveSearch collects the active
 * NPCs and, outside Infinity mode, the barricade boxes, and stops the box and boss animators.
 * DamageAnimation tints the collected NPCs that are still alive, and the boss, with a damage
 * color. CameraInDamage then resumes the frozen objects, sends them base-value damage and clears
 * both lists. ActiveSearch must run before the other two methods, because it creates the lists.
 */
using LANVAREX;
using System;
using System.Collections.Generic;
using UnityEngine;

public class Skill_StopSceneSkill : Skill_Base
{

    #region "Property"

    /// <summary>
    /// Exclusive bounds on an NPC's PositionX for it to be collected; with the defaults an NPC at X
    /// 0 is taken, but one at exactly -1 or 12 is not.
    /// </summary>
    public float m_NpcStartRange = -1;
    public float m_NpcEndRange = 12f;
    #endregion
    private List<NPCBehavior> m_NpcList;
    private List<BarricadeBoxBehaviorInfo> m_BarricadeBoxList;

    protected void CameraInDamage()
    {
        // The count is read once before the loop, and entries may have become null or inactive
        // since the search, so each one is checked before use.
        for (int i = m_BarricadeBoxList.Count,
            index = 0; index < i; index++)
        {
            if (m_BarricadeBoxList[index] != null && m_BarricadeBoxList[index].gameObject.activeSelf)
            {
                m_BarricadeBoxList[index].Animator.Resume();
                m_BarricadeBoxList[index].SendMessage("CollisionEvent", SendMessageOptions.DontRequireReceiver);
            }
        }
        // Clearing the list means a second call without a fresh ActiveSearch reaches no boxes; the
        // NPC list is cleared the same way below.
        m_BarricadeBoxList.Clear();

        for (int i = m_NpcList.Count,
            index = 0; index < i; index++)
        {
            if (m_NpcList[index] != null && m_NpcList[index].gameObject.activeSelf)
            {
                m_NpcList[index].rigidbody2D.velocity = m_Velocity;
                m_NpcList[index].SetSnowBallMustDie();
                m_NpcList[index].SendMessage("EffectAttackDamaged", m_iBaseValue, SendMessageOptions.DontRequireReceiver);
                m_NpcList[index].GETAnimator.Resume();
            }
        }
        m_NpcList.Clear();
        // Setting the boss back to white undoes the tint applied in DamageAnimation.
        if (BossObject && BossObject.gameObject.activeSelf)
        {
            BossObject.SendMessage("SuperAttackDamaged", m_iBaseValue, SendMessageOptions.DontRequireReceiver);
            BossObject.GETColor = Color.white;
            BossObject.enabled = true;
            BossObject.GETAnimator.Resume();
        }
    }

    /// <summary>
    /// 씬에 있는 오브젝트들을 리스트화시킨다.
    /// </summary>
    protected void ActiveSearch()
    {
        if (m_NpcList == null)
        {
            m_NpcList = new List<NPCBehavior>();
        }
        // Cleared on each call so NPCs from an earlier search are not kept.
        m_NpcList.Clear();

        List<PoolItem> npc = Immortal<MonsterMananger>.instance.ActvieList;
        int iCount = npc.Count;
        for (int i = 0; i < iCount; i++)
        {
            NPCBehavior cacheNpc = npc[i].gameObject.GetComponent<NPCBehavior>();
            // Pooled objects without an NPCBehavior are skipped, and the range test is strict at
            // both ends.
            if (cacheNpc != null && cacheNpc.PositionX > m_NpcStartRange && cacheNpc.PositionX < m_NpcEndRange)
            {
                m_NpcList.Add(cacheNpc);
            }
        }

        if (m_BarricadeBoxList == null)
        {
            m_BarricadeBoxList = new List<BarricadeBoxBehaviorInfo>();
        }
        m_BarricadeBoxList.Clear();

        // Barricades and the boss animator are handled only outside Infinity mode; in Infinity
        // mode the box list stays empty.
        if (Singleton<DataManager>.instance.GETGameMode != LANVAREX.GameMode.Infinity)
        {
            // 박스리스트
            BarricadeManager baseBarricadeManager = Immortal<BarricadeManager>.instance;
            List<PoolItem> barricadeBox = baseBarricadeManager.ActvieList;
            float fStartPosX = baseBarricadeManager.StartPosX;

            iCount = barricadeBox.Count;
            for (int i = 0; i < iCount; i++)
            {
                BarricadeBoxBehaviorInfo data = barricadeBox[i].gameObject.GetComponent<BarricadeBoxBehaviorInfo>();    
                if (data != null)
                {
                    // Only boxes left of the manager's start X are collected, and their animators
                    // are stopped here so CameraInDamage can resume them.
                    if ((data.Position.x < fStartPosX))
                    {
                        m_BarricadeBoxList.Add(data);
                        data.Animator.Stop();
                    }
                }
            }

            if (BossObject)
            {
                BossObject.GETAnimator.Stop();
            }
        }
    }

    public virtual void DamageAnimation(Color changeColor)
    {

        for (int i = m_NpcList.Count,
           index = 0; index < i; index++)
        {
            NPCBehavior cacheValue = m_NpcList[index];
            // NPCs already confirmed dead are skipped; the living ones play Damaged, are shown
            // unflipped and take the given color.
            if (cacheValue != null && !cacheValue.DieConfirm())
            {
                TK2DHelper.PlayAnimation(cacheValue.gameObject, "Damaged");
                cacheValue.GETSprite.FlipX = false;
                cacheValue.GETColor = changeColor;
            }
        }
        if (BossObject)
        {
            TK2DHelper.PlayAnimation(BossObject.gameObject, "_Damaged");
            UtilManager.CallFunctionFromTarget(BossObject.gameObject, "receiveSuperAttack", changeColor);
            BossObject.GETColor = changeColor;
        }
    }
}
