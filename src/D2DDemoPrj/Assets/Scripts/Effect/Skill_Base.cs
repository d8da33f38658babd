/*
 * Base for skills driven by the equipped treasure. AwakeInit registers the skill under the super
 * attack command key and reads its base and sub values from the treasure info. ShowEffect plays
 * the animation and centers the effect on the camera. RePlayGame resumes the paused game, either
 * when the skill is shown or when it is hidden, depending on the treasure. While the skill is
 * active, trigger contacts with NPC bodies deal base-value damage once per collider. The hit list
 * is cleared whenever an animation event fires or the clip ends.
 */
using UnityEngine;
using System.Collections.Generic;
using LANVAREX;

public class Skill_Base : EffectBase 
{
	public bool isStopSkill = true;

    /// <summary>
    /// Colliders already hit; each one takes damage only once until an animation event or the end
    /// of the clip clears the list.
    /// </summary>
    protected List<Collider2D> m_Colliider2DList = new List<Collider2D>();
    /// <summary>
    /// Read by subclasses as damage, as a duration in seconds or as an item amount.
    /// </summary>
    protected int m_iBaseValue;
    protected float m_fSubValue;

    public Vector2 m_Velocity;

    public bool m_isNotCenterPostion;

    private EquipItemInfo m_TresureInfo;
    private BossBehavior m_Boss;

    public override tk2dSpriteAnimator Animator
    {
        get
        {
            // The callbacks are hooked on the first access that finds an animator; if none is
            // found, the next access tries again.
            if (mAnimator == null)
            {
                mAnimator = base.Animator;
                if (mAnimator != null)
                {
                    mAnimator.AnimationEventTriggered = EffectTriggered;
                    mAnimator.AnimationCompleted = endAnimation;
                }
            }
            return mAnimator;
        }
    }

    protected BossBehavior BossObject
    {
        get
        {
            // Cached after the first non-null lookup; while no boss exists, InGamePlayManager is
            // asked on every access.
            if (m_Boss == null)
            {
                m_Boss = Immortal<InGamePlayManager>.instance.GETBossBehavior;
            }
            return m_Boss;
        }
    }

    protected override void AwakeInit()
    {
        base.AwakeInit();

        // Registering under this key lets CommandManager.Excute with the super attack key call
        // this skill's ShowEffect.
        Singleton<CommandManager>.instance.Add(Common.PCSuperAttackCommandString, new Skill_Effectcommand(this));

        // Chapter 0 outside Infinity mode uses the fixed skill-orb item; otherwise the equipped
        // treasure is used.
        if (Singleton<DataManager>.instance.Chapter == 0 && Singleton<DataManager>.instance.GETGameMode != GameMode.Infinity)
        {
            //스킬구슬 용 스트럭쳐를 가져온다
            m_TresureInfo = Singleton<DataManager>.instance.GetEquipItemInfo(6000001,1);
        }
        else
        {
            // 보물 보유를 확인
            m_TresureInfo = Singleton<EquipItemManager>.instance[(int)InGameItemType.Tresure];
        }
        m_iBaseValue = m_TresureInfo.miValue[6];
        m_fSubValue = m_TresureInfo.Tresure_Value2;
    }

    // this > superattack으로 넘어간 이벤트
    // 초식의용은 각각 오버라이딩해서 사용

    public override void ShowEffect()
    {
        base.ShowEffect();

        // isGamePlaying chooses when the game resumes: true resumes it as the skill starts, and
        // false waits until HideEffect.
        if (m_TresureInfo.isGamePlaying)
        {
            RePlayGame();
        }

        if (Animator)
            Animator.Play();

        // Effects flagged as not centered keep their own position; otherwise the effect moves to
        // the camera's X and Y with Z set to 0.
        if (m_isNotCenterPostion)
            return;
            
		Vector3 halfWindowPosition = Immortal<InGamePlayManager>.instance.GETCamera.transform.position;
		halfWindowPosition.z = 0;
        Position = halfWindowPosition;
    }

    public override void HideEffect()
    {
        base.HideEffect();

        // 초식 용이므로 설정에 따른 게임이 재개불허용일때 돌려준다
        if (!m_TresureInfo.isGamePlaying)
        {
            RePlayGame();
        }

        gameObject.SetActive(false);
    }

    /// <summary>
    ///  게임을 재개하는함수
    /// </summary>
    private void RePlayGame()
    {
        // Runs the stop-effect command first, which fades the black overlay registered by
        // Skill_ShowBlackTextureEvent. It then clears the super attack flag and restarts the
        // animations that were paused.
        Singleton<CommandManager>.instance.Excute(Common.PCStopSuperAttackEffectCommandString);

        Immortal<InGamePlayManager>.instance.GETIsSuperAttackState = false;

        Immortal<MonsterMananger>.instance.AllAnimationStart();
        Immortal<ItemManager>.instance.AllAnimationStart();
        if (Singleton<DataManager>.instance.GETGameMode != LANVAREX.GameMode.Infinity)
        {
            Immortal<BarricadeManager>.instance.AllAnimationStart();
        }

        // With a boss, the background scroll restarts only while the boss is alive; without one,
        // it restarts unless a player flag event is in progress.
        if (Immortal<InGamePlayManager>.instance.GETBoss)
        {
            if(m_TresureInfo.isCutin)
                UtilManager.CallFunctionFromTarget(Immortal<InGamePlayManager>.instance.GETBoss, "ReceiveSuperAttackEnd" , isStopSkill);

            BossBehavior boss = Immortal<InGamePlayManager>.instance.GETBossBehavior;
            if (boss && !boss.DieConfirm())
            {
                Immortal<UtilManager>.instance.GameBackGroundFlowStart(false);
            }
        }
        else if (!Immortal<InGamePlayManager>.instance.GETIsPlayerFlagEvent)
        {
            Immortal<UtilManager>.instance.GameBackGroundFlowStart(false);
        }
        PCBehavior Player = Immortal<InGamePlayManager>.instance.GetPlayer;
        // A player still in the super attack state goes back to running; with a cut-in treasure,
        // the player also gets invincibility.
        if (Player.GETCurrentState == CharacterState.STATE_SUPERATTACK)
        {
            Player.Action(CharacterAction.ACTION_RUN);
        }

        if(m_TresureInfo.isCutin)
            Player.StartInvincibility();
    }

    protected virtual void OnTriggerEnter2D(Collider2D other)
    {
        if (other == null)
        {
            return;
        }

        // Only NPC body colliders count. The damage target is the collider's parent, which takes
        // the skill's velocity. A boss records the hit region, and any other target is told
        // SetSnowBallMustDie. Both then take damage and show a punch effect.
        if (other.gameObject.layer == LayerNumber.NPCBodyLayer)
        {
            if (m_Colliider2DList.Contains(other) == false)
            {
                Transform weaponTransform = other.transform.parent;
                weaponTransform.rigidbody2D.velocity = m_Velocity;

                BossBehavior boss = weaponTransform.GetComponent<BossBehavior>();
                if (boss)
                {
                    boss.HitRegion = other.name;
                }
                else
                {
                    weaponTransform .SendMessage("SetSnowBallMustDie" , SendMessageOptions.DontRequireReceiver);
                }
                //눈뭉치는 예외처리
                //해당  NPC를 다시 강제로 죽이도록 한다. 눈뭉치전용
                              
                weaponTransform .SendMessage("EffectAttackDamaged", m_iBaseValue, SendMessageOptions.DontRequireReceiver);
                Immortal<EffectManager>.instance.ShowEffect("Public_Punch", weaponTransform.transform.position);
                m_Colliider2DList.Add(other);
            }
        }
    }

    /// <summary>
    /// Each animation event clears the hit list, so every event frame can hit the same colliders
    /// again.
    /// </summary>
    protected virtual void EffectTriggered(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        m_Colliider2DList.Clear();
    }

    /// <summary>
    /// When the clip ends, the effect hides if m_isAnimationEndHide is set, and the boss always
    /// receives ReceiveSuperAttackEnd with isStopSkill.
    /// </summary>
    protected virtual void endAnimation(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        if (m_isAnimationEndHide)
        {
            HideEffect();
        }
        m_Colliider2DList.Clear();
        UtilManager.CallFunctionFromTarget(Immortal<InGamePlayManager>.instance.GETBoss, "ReceiveSuperAttackEnd", isStopSkill);
    }
}
