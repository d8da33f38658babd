/*
 * Runs a boss that picks a normal or a charged arrow attack from a weighted pattern table and
 * retreats to recover after taking enough hits. AutoStateMachine reads the current pattern entry,
 * records the attack kind and starts the PlayAttack coroutine. That coroutine fires the action
 * with a frame-event callback, which spawns arrows, sounds and shakes, and a completion callback,
 * which schedules the return move unless the boss is tired. PlayDamaged counts hits in tiredCount,
 * and once the count is full the next hit starts the retreat coroutine, which later resets the
 * count. Chapter 0 swaps the appearance, damage and revert handling for tutorial paths that only
 * set the public flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LANVAREX;

/// <summary>
/// 주룽 보스 행동
/// </summary>
public class ZhurongBehavior : BossBehavior
{
    /// <summary>
    /// 피로 최대 수치
    /// </summary>
    private const int TIRED_MAX_COUNT = 2;

    /// <summary>
    /// Coroutines are started and stopped by these string names, and Unity can stop a coroutine by
    /// name only if it was started by name, so they must match the method names.
    /// </summary>
    private const string PLAY_ATTACK = "PlayAttack";

    private const string DAMAGED_ANIMATION_COMPLETE = "DamagedAnimationComplete";

    /// <summary>
    /// Frame event text that marks the frame on which the normal arrow is spawned.
    /// </summary>
    private const string ARROW_POINT = "ArrowPoint";

    private const string LEFT_MOVE = "LeftMove";

    private const string RIGHT_MOVE = "RightMove";

    /// <summary>
    /// Name of the retreat coroutine that PlayTiredState starts.
    /// </summary>
    private const string MOVE_FOR_TIRED_STATE = "MoveForTiredState";

    /// <summary>
    /// 일반 공격 확률
    /// </summary>
    public int attackPercentage;

    /// <summary>
    /// 강화 공격 확률
    /// </summary>
    public int chargeAttackPercentage;

    /// <summary>
    /// 화살 발사 후 안전하게 복귀 시간
    /// </summary>
    public float attackDelay;

    /// <summary>
    /// 화살 발사후 복귀 이동 속도
    /// </summary>
    public float attackMoveSpeed;

    /// <summary>
    /// 강화 화살 발사 후 안전하게 복귀 시간
    /// </summary>
    public float chargeAttackDelay;

    /// <summary>
    /// 강화 화살 발사후 복귀 이동 속도
    /// </summary>
    public float chargeAttackMoveSpeed;

    /// <summary>
    /// 강화 화살 격발 사운드 딜레이
    /// </summary>
    public float chargeSoundDealy;

    /// <summary>
    /// 체력 회복 이동 속도
    /// </summary>
    public float tiredMovespeed = 5f;

    /// <summary>
    /// 체력 회복후 등장 딜레이
    /// </summary>
    public float tiredDelay;

    /// <summary>
    /// 체력 회복 시작시 X 위치
    /// </summary>
    public float tiredStartPos;

    /// <summary>
    /// 방어 갯수(쓰러지기까지)
    /// </summary>
    private int tiredCount = 0;

    /// <summary>
    /// 공격 종류
    /// </summary>
    private LANVAREX.CharacterAction attackState;

    /// <summary>
    /// 주룽 화살 오브젝트
    /// </summary>
    private GameObject zhroungArrow;

    /// <summary>
    /// 체력 회복 여부
    /// </summary>
    private bool isTiredState = false;

    /// <summary>
    /// 화살 시작 지점
    /// </summary>
    public Vector3 arrowStartPos = Vector3.zero;

    /// <summary>
    /// 화살 정지 지점
    /// </summary>
    public Vector3 arrowEndPos = Vector3.zero;

    /// <summary>
    /// 화살 회전 각도
    /// </summary>
    public float arrowAngleMax = 15f;

    /// <summary>
    /// 화살 소리 끊는 시간
    /// </summary>
    public float arrowDisableSetTime = 0.45f;

    /// <summary>
    /// Target X for the tutorial exit move, set to the current X plus 5 when the tutorial tired
    /// state begins.
    /// </summary>
    private float tutorialMoveEndPos = 0f;

    /// <summary>
    /// 튜토리얼 강화 피격 여부
    /// </summary>
    public bool isTutorialChargeDamaged = false;

    /// <summary>
    /// Set only in chapter 0, by RevertComplete or RevertCompleteInScene in place of the base
    /// handling, and never cleared here.
    /// </summary>
    public bool isTutorialFadeInComplete = false;

    /// <summary>
    /// Set once the tutorial exit move passes tutorialMoveEndPos.
    /// </summary>
    public bool isTutorialFadeOutComplete = false;

    protected override void LateInit()
    {
        base.LateInit();
    }

    protected override void InitFsm()
    {
        base.InitFsm();
        //공격
        FSM.AddState(CharacterState.STATE_ZHURONG_ATTACK, RootCharacterState(gameObject.AddComponent<ZhurongAttackState>()));
        //강화 공격
        FSM.AddState(CharacterState.STATE_ZHURONG_CHARGE_ATTACK, RootCharacterState(gameObject.AddComponent<ZhurongChargeAttackState>()));
        // Each state is added as a new component on this object, so this must run once per object.
        FSM.AddState(CharacterState.STATE_ZHURONG_TIRED, RootCharacterState(gameObject.AddComponent<ZhurongTiredState>()));

        playerStates.Add(CharacterState.STATE_ZHURONG_ATTACK);
        playerStates.Add(CharacterState.STATE_ZHURONG_CHARGE_ATTACK);
        playerStates.Add(CharacterState.STATE_ZHURONG_TIRED);
        playerActions.Add(CharacterAction.ACTION_ZHURONG_ATTACK);
        playerActions.Add(CharacterAction.ACTION_ZHURONG_CHARGE_ATTACK);
        playerActions.Add(CharacterAction.ACTION_ZHURONG_TIRED);

        // Both lists get one entry per new state in the same order before being handed over
        // together.
        RegisterState(playerStates.ToArray(), playerActions.ToArray());
    }

    protected override void BossAppearanceEvent()
    {
        // In chapter 0 the base appearance sequence is skipped: the revert action is issued and
        // the warning-panel end handler runs at once.
        if (Singleton<DataManager>.instance.Chapter == 0)
        {
            Action(CharacterAction.ACTION_BOSS_REVERT);
            WarningPanelEndEvent();
        }
        else
        {
            base.BossAppearanceEvent();
        }
    }

    protected override void WarningPanelEndEvent()
    {
        // While the player's DieConfirm returns true, the revert is held back and polled every
        // 0.01 s; any running poll is cancelled first so only one repeats.
        if (Immortal<InGamePlayManager>.instance.GetPlayer.DieConfirm())
        {
            if (IsInvoking("WaitWarningPanelCallBack")) CancelInvoke("WaitWarningPanelCallBack");
            InvokeRepeating("WaitWarningPanelCallBack", 0.01f, 0.01f);
        }
        else
        {
            // Arguments follow the pattern of ArchorComplete (delay, speed), so this reverts with
            // no delay at speed 1.
            SetRevertStartPos(0, 1, true);
        }
    }

    public override void WaitWarningPanelCallBack()
    {
        // The poll stops and the revert starts as soon as the player's DieConfirm turns false.
        if (!Immortal<InGamePlayManager>.instance.GetPlayer.DieConfirm())
        {
            CancelInvoke("WaitWarningPanelCallBack");
            SetRevertStartPos(0, 1, true);
        }
    }

    protected override void RandomPatternTableSetup()
    {
        //--- 확률별로 넣어줌(기본)
        base.RandomPatternTableSetup();

        // Entry 0 is the normal attack and entry 1 the charged one, each added as many times as
        // its percentage; for example, 7 and 3 give ten entries, seven of them 0, before mixing. A
        // percentage of zero adds nothing.
        for (int i = 0; i < attackPercentage; i++)
        {
            GETPatternList.Add(0);
        }

        for (int i = 0; i < chargeAttackPercentage; i++)
        {
            GETPatternList.Add(1);
        }
        // The output of PatternTableMixed on the list is appended to that same list.
        GETPatternList.AddRange(PatternTableMixed(GETPatternList, 2));
    }

    protected override void AutoStateMachine()
    {
        base.AutoStateMachine();
        // The base logic still runs first, but no new attack is picked while the boss is tired
        // with a full hit count.
        if (tiredCount >= TIRED_MAX_COUNT && GETCurrentState == CharacterState.STATE_ZHURONG_TIRED)
        {
            return;
        }

        // Entries other than 0 and 1 start nothing.
        switch (GETPatternList[patternCounter])
        {
            case 0:
                //일반 공격
                GETCurrentBossAttackIndex = 0;
                // Stored so that ArchorComplete picks the matching return delay and speed.
                attackState = CharacterAction.ACTION_ZHURONG_ATTACK;
                StartCoroutine(PLAY_ATTACK, false);

                break;
            case 1:
                //강화 공격
                GETCurrentBossAttackIndex = 1;
                attackState = CharacterAction.ACTION_ZHURONG_CHARGE_ATTACK;
                StartCoroutine(PLAY_ATTACK, true);
                break;
        }
    }

    protected override void PlayDamaged(DamageType type)
    {
        // The hit sound plays on every call, even when DieConfirm is true.
        Immortal<AudioManager>.instance.PlaySound("ZhuRongDamage", false);
        if (!DieConfirm())
        {
            // Hit trace: the first two hits raise tiredCount from 0 to 1 to 2 and play normal
            // damage, and the third hit, with the count at 2, enters the tired state.
            if (tiredCount == TIRED_MAX_COUNT)
            {
                if (!isTiredState)
                {
                    isTiredState = true;
                    if (Singleton<DataManager>.instance.Chapter == 0)
                    {
                        //튜토면 전용으로
                        TutorialChargeDamageComplete();
                    }
                    else
                    {
                        PlayTiredState();
                    }
                }
                else
                {
                    //지친상태에서 또 맞았을때는 일정 시간후 복귀 시간을 좀더 잡아줌
                    TK2DHelper.PlayAnimation(gameObject, DAMAGED);
                    // Clip length in seconds, so the tired action resumes once the damage
                    // animation has played through.
                    float setTime = TK2DHelper.SecondFromAnimationFrame(gameObject, DAMAGED);
                    Invoke("RevertTiredState", setTime);
                }
            }
            else
            {
                // The count is raised before the damage reaction, so the hit that fills it still
                // plays a normal reaction.
                tiredCount++;
                if (Singleton<DataManager>.instance.Chapter == 0)
                {
                    TutorialDamage();
                }
                else
                {
                    base.PlayDamaged(type);
                }
            }
        }
    }

    private void TutorialDamage()
    {
        DamagedRoutine(DamageType.DAMAGED);
    }

    /// <summary>
    /// In the tutorial, tiredCount and isTiredState are never reset here, so later hits always take
    /// the replay branch of PlayDamaged.
    /// </summary>
    private void TutorialChargeDamageComplete()
    {
        isTutorialChargeDamaged = true;
        Action(CharacterAction.ACTION_ZHURONG_TIRED);
        tutorialMoveEndPos = transform.position.x + 5f;
        InvokeRepeating("TutorialFadeOutMove", 0.01f, 0.01f);
    }

    private void TutorialFadeOutMove()
    {
        // The boss moves right at 3 units per second of frame time, so the 5-unit exit takes about
        // 1.7 s of game time.
        transform.position += Vector3.right * (3f * Time.deltaTime);
        if (transform.position.x > tutorialMoveEndPos)
        {
            isTutorialFadeOutComplete = true;
            CancelInvoke("TutorialFadeOutMove");
        }
    }

    private void RevertTiredState()
    {
        // Several hits can each queue this call; the first to run cancels the rest, so the tired
        // action is issued once.
        CancelInvoke("RevertTiredState");
        Action(CharacterAction.ACTION_ZHURONG_TIRED);
    }

    protected override void RevertComplete()
    {
        // In chapter 0 the base revert handling is replaced by setting the fade-in flag once.
        if (Singleton<DataManager>.instance.Chapter == 0)
        {
            if (!isTutorialFadeInComplete)
            {
                isTutorialFadeInComplete = true;
            }
        }
        else
        {
            base.RevertComplete();
        }
    }

    protected override void RevertCompleteInScene()
    {
        // Same chapter 0 rule as RevertComplete, for the in-scene revert.
        if (Singleton<DataManager>.instance.Chapter == 0)
        {
            if (!isTutorialFadeInComplete)
            {
                isTutorialFadeInComplete = true;
            }
        }
        else
        {
            base.RevertCompleteInScene();
        }
    }

    IEnumerator PlayAttack(bool isChargeAttack)
    {
        // The action starts one frame after AutoStateMachine starts the coroutine.
        yield return null;

        if (!isChargeAttack)
        {
            // ArchorComplete runs when the clip ends; the trigger runs on each frame that carries
            // an event.
            Action(CharacterAction.ACTION_ZHURONG_ATTACK, ArchorComplete, ArchorTrigger);
        }
        else
        {
            Action(CharacterAction.ACTION_ZHURONG_CHARGE_ATTACK, ArchorComplete, ChargeAttackTrigger);
        }
    }

    /// <summary>
    /// The arrow returns to the pool when its position tween finishes.
    /// </summary>
    void ArrowMoveEnd()
    {
        ResourceManager.HidePoolItem(zhroungArrow);
    }

    void ArchorTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        if (arg2.frames[arg3].eventInfo == ARROW_POINT)
        {
            // The arrow spawns at the child named "Weapon", found through GetWeapon, and deals the
            // current attack damage.
            var obj = Immortal<EffectManager>.instance.ShowDamageEffect("Zhurong_Arrow", GetWeapon.position);
            obj.SetDamage(GETStatInfo.GETAttackDamage(), true);
            zhroungArrow = obj.gameObject;

            Immortal<AudioManager>.instance.PlaySound("ZhuRongVoice01", false);
            // The arrow sound follows the voice by 0.05 s, and a pending sound from an earlier
            // shot is cancelled first.
            if (IsInvoking("DelayArrowSound")) CancelInvoke("DelayArrowSound");
            Invoke("DelayArrowSound", 0.05f);

            var getTween = zhroungArrow.GetComponent<TweenPosition>();
            // Tween components are added only the first time a pooled arrow is used, so the finish
            // handler is registered once and is not stacked on reuse.
            if (getTween == null)
            {
                getTween = zhroungArrow.AddComponent<TweenPosition>();
                getTween.onFinished.Add(new EventDelegate(ArrowMoveEnd));
                zhroungArrow.AddComponent<TweenRotation>();
            }
            // Position runs from arrowStartPos to arrowEndPos while the rotation runs from 0 to
            // arrowAngleMax, both over arrowDisableSetTime, so the arrow is hidden when it stops.
            NGUIHelper.SetTweenPosition( getTween, arrowStartPos, arrowEndPos, arrowDisableSetTime);
            NGUIHelper.SetTweenRotate(zhroungArrow.GetComponent<TweenRotation>(), 0f, arrowAngleMax, arrowDisableSetTime);
        }
    }

    void DelayArrowSound()
    {
        CancelInvoke("DelayArrowSound");
        Immortal<AudioManager>.instance.PlaySound("ZhuRongArrow", false);
    }

    /// <summary>
    /// 활공격 애니메이션 완료 추가 패턴 설정 및 영역회복
    /// </summary>
    void ArchorComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        // While tired, the retreat coroutine handles the return, so no revert is scheduled here.
        if (!TiredStateCheck())
        {
            switch (attackState)
            {
                case CharacterAction.ACTION_ZHURONG_ATTACK:
                    SetRevertStartPos(attackDelay, attackMoveSpeed, true);
                    break;
                case CharacterAction.ACTION_ZHURONG_CHARGE_ATTACK:
                    SetRevertStartPos(chargeAttackDelay, chargeAttackMoveSpeed, true);
                    break;
            }
        }
    }

    void ChargeAttackTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        // Frames whose event contains "Fire" only play the voice and the charge sound; every other
        // event frame shakes the camera and spawns a charged arrow.
        if (arg2.frames[arg3].eventInfo.Contains("Fire"))
        {
            Immortal<AudioManager>.instance.PlaySound("ZhuRongVoice02", false);
            Immortal<AudioManager>.instance.PlaySound("ZhuRongChargeArrow", false);
            return;
        }

        PlayBossCameraShake(CameraShakeType.Vertical);
        Immortal<AudioManager>.instance.PlaySound("ZhuRongArrowBoom", false);
        // The charged arrow appears at the fixed world point (7, 2.75, 0), not at the weapon.
        var obj = Immortal<EffectManager>.instance.ShowDamageEffect("Zhurong_ChargeArrow", Vector3.right * 7f + Vector3.up * 2.75f, 1f, false, null, ChargeAttackComplete);

        obj.SetDamage(GETStatInfo.GETAttackDamage(), true);
    }

    void ChargeAttackComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        // Deactivates the charged arrow effect when its clip ends.
        arg1.gameObject.SetActive(false);
    }

    void PlayTiredState()
    {
        // Move and attack coroutines are stopped so that none of them runs during the retreat.
        StopCoroutine(LEFT_MOVE);
        StopCoroutine(RIGHT_MOVE);
        StopCoroutine(PLAY_ATTACK);
        Action(CharacterAction.ACTION_ZHURONG_TIRED);
        StartCoroutine(MOVE_FOR_TIRED_STATE);
    }

    IEnumerator MoveForTiredState()
    {
        // Trace: from x = 3 with tiredStartPos = -2 and speed 5, the walk left takes about 1 s.
        // Movement pauses while SkillStopEvent reports a super attack.
        while (transform.position.x >= tiredStartPos)
        {
            StopCoroutine(LEFT_MOVE);
            StopCoroutine(RIGHT_MOVE);
            yield return null;
            if (!SkillStopEvent())
            {
                transform.position += Vector3.left * tiredMovespeed * Time.deltaTime;
            }
        }

        yield return new WaitForSeconds(tiredDelay);

        // The boss walks back right until it reaches gameStartPosInMainGame.
        while (transform.position.x < gameStartPosInMainGame)
        {
            yield return null;
            if (!SkillStopEvent())
            {
                transform.position += Vector3.right * tiredMovespeed * Time.deltaTime;
            }
        }

        // Resetting here lets later hits count toward the next retreat from zero.
        tiredCount = 0;
        isTiredState = false;
        SetRevertStartPos(tiredDelay, tiredMovespeed, true);
    }

    /// <summary>
    /// 필살기 중에는 애니메이션 정지
    /// </summary>
    private bool SkillStopEvent()
    {
        // This check runs every frame inside the move loops, so outside super attacks Play is
        // called every frame.
        if (Immortal<InGamePlayManager>.instance.GETIsSuperAttackState)
        {
            GETAnimator.Stop();
            return true;
        }
        else
        {
            GETAnimator.Play();
            return false;
        }
    }

    private bool TiredStateCheck()
    {
        // True only from the hit that starts the retreat until the retreat resets both values.
        if (tiredCount >= TIRED_MAX_COUNT && isTiredState)
        {
            return true;
        }
        return false;
    }


    #region OVERRIDE
    protected override void ReceiveSuperAttackBegin()
    {
        // While tired, the base super-attack handling is skipped at both begin and end.
        if (!TiredStateCheck()) base.ReceiveSuperAttackBegin();
    }

    protected override void ReceiveSuperAttackEnd(bool isStopSkill = true)
    {
        if (!TiredStateCheck()) base.ReceiveSuperAttackEnd(isStopSkill);
    }
    #endregion
}
