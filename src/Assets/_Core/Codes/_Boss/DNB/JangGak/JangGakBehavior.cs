/*
 * Drives one boss through its intro and three attacks: a beam, a repeated icicle cast and a dash
 * that can grab the player. After the appear event, a coroutine waits and then iTween moves the
 * boss along a path; when the move completes, physics is restored and the final boss panel opens.
 * RandomPatternTableSetup fills GETPatternList with attack ids weighted by the percentage fields,
 * and AutoStateMachine starts the attack stored at patternCounter. Each attack chains animation
 * callbacks and Invoke calls until SetRevertStartPos returns the boss. The dash success flag is
 * shared with JangGakWeaponBehavior, which sets it when a grab begins.
 */
using UnityEngine;
using System.Collections;

public class JangGakBehavior : BossBehavior
{
    ///////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
    // STRING
    ///////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
    private const string BEAM_ATTACK_COMPLETE = "BeamAttackComplete";
    /// <summary>
    /// Name of the tk2d clip whose length sets the delay before BeamAttackComplete.
    /// </summary>
    private const string BEAM = "Beam";
    private const string JANG_GACK_DASH_ATTACK_BEGIN = "JangGack_DashAttackBegin";
    /// <summary>
    /// Must match the SetDelay coroutine name because StartCoroutine looks it up by string. The
    /// same holds for the Invoke and coroutine names here and for BeamAttackComplete, so a renamed
    /// method is silently never called.
    /// </summary>
    private const string SET_DELAY = "SetDelay";
    private const string ICICLE_BETTWEN_WAIT_TIME = "ICicleBetweenWaitTime";
    private const string RELEASE_COUNTER_ATTACK_SWITCH = "ReleaseCounterAttackSwitch";

    ///////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
    // PATTERN
    ///////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
    public float iCicleShowDelay = 3.0f;
    /// <summary>
    /// Weights for the pattern table: each value is how many times that attack id is added, so 0
    /// leaves the attack out of the weighted entries.
    /// </summary>
    public int iCicleAttackPercentage;
    public int laserAttackPercentage;
    public int dashAttackPercentage;

    /// <summary>
    /// Number of icicle casts per icicle pattern. With 3, casts run at counts 0, 1 and 2, and the
    /// revert starts after the third one completes.
    /// </summary>
    public int iCicleEndCount = 3; // 위 시전 국한
    /// <summary>
    /// Delay and speed handed to SetRevertStartPos when the beam ends; ICicleDelay and
    /// ICicleMoveSpeed play the same role for the icicle pattern.
    /// </summary>
    public float beamDelay;
    public float beamMoveSpeed;

    public float ICicleDelay;
    public float ICicleMoveSpeed;

    /// <summary>
    /// Casts finished in the current icicle pattern; reset to 0 both when the pattern starts and
    /// when it reverts.
    /// </summary>
    private int iCicleBeginCount;

    /// <summary>
    /// Seconds SetDelay waits before the intro move, and the iTween speed along Path1.
    /// </summary>
    public float jangGakShowPreDelay = 3.0f;
    public float jangGakShowMoveSpeed = 3.0f;
    public float dashMoveSpeed;  // 질주 시 속도체크

    /// <summary>
    /// True while a dash grab or a counter attack is in effect; JangGakWeaponBehavior reads it to
    /// block a second grab.
    /// </summary>
    private bool isDashAttackSuccess;

    /// <summary>
    /// Time.time stamped by ShowEvent, used by TweenPathRunTimeUpdate to measure time spent on the
    /// path.
    /// </summary>
    private float endTimeCheck;
    ///////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
    // GET SET
    ///////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
    public float GETDashMoveSpeed
    {
        get { return dashMoveSpeed; }
    }

    public bool GETIsDashAttackSuccess
    {
        get { return isDashAttackSuccess; }
        set { isDashAttackSuccess = value; }
    }

    ///////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
    // FUNCTION EVENT : 컨텐츠 시작 전 변경해줘야할게 있는 경우 사용
    ///////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
    protected override void LateInit()
    {
        base.LateInit();

        // 초기 위치 잡아줌
        rigidbody2D.isKinematic = true;

        // The rigidbody is made kinematic and the path enabled while the boss is placed, so
        // physics does not move it before the intro move; TweenPathComplete undoes both.
        iTweenPath tweenPath = GetComponent<iTweenPath>();
        if (tweenPath)
        {
            tweenPath.enabled = true;
        }
        // Places the boss above the player at height 8 and z 0; a player at x 4 gives (4, 8, 0).
        transform.position = Vector3.right * Immortal<InGamePlayManager>.instance.GetPlayer.transform.position.x + Vector3.up * 8.0f;
    }
    protected override void InitFsm()
    {
        base.InitFsm();

        // State 생성 후 담기
        // beam
        FSM.AddState(LANVAREX.CharacterState.STATE_JANGGAK_BEAM, RootCharacterState(gameObject.AddComponent<JangGakBeamState>()));
        // I-Cicle
        FSM.AddState(LANVAREX.CharacterState.STATE_JANGGAK_ICICLE, RootCharacterState(gameObject.AddComponent<JangGakICicleState>()));
        FSM.AddState(LANVAREX.CharacterState.STATE_JANGGAK_ICICLE_END, RootCharacterState(gameObject.AddComponent<JangGakICicleEndState>()));

        // Add Character State
        playerStates.Add(LANVAREX.CharacterState.STATE_JANGGAK_BEAM);
        playerStates.Add(LANVAREX.CharacterState.STATE_JANGGAK_ICICLE);
        playerStates.Add(LANVAREX.CharacterState.STATE_JANGGAK_ICICLE_END);

        // Add Character Action
        playerActions.Add(LANVAREX.CharacterAction.ACTION_JANGGAK_BEAM);
        playerActions.Add(LANVAREX.CharacterAction.ACTION_JANGGAK_ICICLE);
        playerActions.Add(LANVAREX.CharacterAction.ACTION_JANGGAK_ICICLE_END);

        // The three new states and actions are appended in the same order (beam, icicle, icicle
        // end) before both lists go to RegisterState.
        RegisterState(playerStates.ToArray(), playerActions.ToArray());
    }
    ///////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
    // FUNCTION DEFINE : A함수가 호출될때 실행되어야하는 함수 정의
    ///////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// 한 웨이브 Boss 등장 후 시작되는 순찰 TweenPath Callscripts
    /// </summary>
    void TweenPathComplete()
    {
        // Runs as the iTween oncomplete of ShowEvent. Disabling the path and restoring physics
        // hands the boss back to normal movement before the panel event.
        iTweenPath tweenPath = GetComponent<iTweenPath>();
        if (tweenPath)
        {
            tweenPath.enabled = false;
        }

        rigidbody2D.isKinematic = false;
        FinalBossPanelEvent();
    }
    /// <summary>
    /// FinalBoss Intro Panel 끝난 후 Action
    /// </summary>
    protected override void CustomActionFromFinalBossPanel()
    {

    }

    /// <summary>
    /// Tween Last Point를 라스트타이밍으로 잡기위해 Update
    /// </summary>
    void TweenPathRunTimeUpdate()
    {
        // Runs on every iTween step. Once 3.45 s or more have passed since ShowEvent stamped
        // endTimeCheck, it sends ACTION_BOSS_REVERT, and it keeps sending it on each later step
        // until the move ends.
        if (Time.time - endTimeCheck >= 3.5f || Time.time - endTimeCheck >= 3.45f)
        {
            Action(LANVAREX.CharacterAction.ACTION_BOSS_REVERT);
        }
    }

    /// <summary>
    /// 보스 등장하고 HP바 차오름과 동시에 처리할 재료들
    /// </summary>
    protected override void BossAppearanceEvent()
    {
        base.BossAppearanceEvent();
    }

    /// <summary>
    /// Boss Etc 등장
    /// </summary>
    protected override void BossAppearedInEvent()
    {
        base.BossAppearedInEvent();
        // Starts SetDelay, so ShowEvent runs jangGakShowPreDelay seconds after the boss appears (3
        // s by default).
        StartCoroutine(SET_DELAY);
    }
    IEnumerator SetDelay()
    {
        yield return new WaitForSeconds(jangGakShowPreDelay);
        ShowEvent();
    }

    /// <summary>
    /// 보스 등장과 동시에 원하는 곳으로 Tween 시작
    /// </summary>
    void ShowEvent()
    {
        // Moves along the path named Path1 at constant speed. TweenPathRunTimeUpdate is called on
        // each step and TweenPathComplete at the end; both are looked up by name on this object.
        iTween.MoveTo(gameObject, iTween.Hash("path", iTweenPath.GetPath("Path1"), "speed", jangGakShowMoveSpeed, "easetype", iTween.EaseType.linear, "oncomplete", "TweenPathComplete", "onupdate", "TweenPathRunTimeUpdate"));
        // Stamped right after the move starts, so the update check measures time on the path.
        endTimeCheck = Time.time;
    }

    /// <summary>
    /// 패턴 시작
    /// </summary>
    protected override void RandomPatternTableSetup()
    {
        base.RandomPatternTableSetup();
        // Each attack id is added once per point of its weight; weights of laser 2, icicle 1 and
        // dash 1 give [0, 0, 1, 2].
        for (int i = 0; i < laserAttackPercentage; i++) GETPatternList.Add(0);
        for (int i = 0; i < iCicleAttackPercentage; i++) GETPatternList.Add(1);
        // Whatever PatternTableMixed returns for this list is then appended after these weighted
        // entries.
        for (int i = 0; i < dashAttackPercentage; i++) GETPatternList.Add(2);
        // 리스트 3개를 넣어도 어짜피 혼합으로 다 돌아감
        GETPatternList.AddRange(PatternTableMixed(GETPatternList, 3));
    }
    /// <summary>
    /// 보스가 패턴 시작하는 부분
    /// </summary>
    protected override void AutoStateMachine()
    {
        base.AutoStateMachine();
        // Picks the attack id at the current patternCounter: 0 is the beam, 1 the icicle and 2 the
        // dash, and any other value falls back to the beam.
        switch (GETPatternList[patternCounter])
        {
            case 0: // 빔 쏘기
                GETCurrentBossAttackIndex = 0;
                BeamAttack();
                break;
            case 1: // 아이시클 시전
                GETCurrentBossAttackIndex = 1;
                // Resets the cast counter so the icicle loop runs a full iCicleEndCount casts.
                iCicleBeginCount = 0;
                ICicleAttack();
                break;
            case 2: // 대쉬
                // The laugh started here is stopped by SoundStopFromCounterAttack.
                Immortal<AudioManager>.instance.PlaySound("JangGackLaugh");
                GETCurrentBossAttackIndex = 2;
                // Cleared before the dash, so a grab from an earlier dash cannot block the
                // weapon's collision check or skip the end attack.
                GETIsDashAttackSuccess = false;
                DashAttackBegin();
                Immortal<LockOnEffectInfo>.instance.LockOnPlayTranslate(lockOnStartPos, lockOnEndPos, lockOnMoveVelocity, lockOnScaleVelocity, lockOnLiveTime);
                break;
            default: // error행동시 0
                GETCurrentBossAttackIndex = 0;
                BeamAttack();
                break;
        }
    }

    /// <summary>
    /// 데미지 입었을때 사운드
    /// </summary>
    protected override void PlaySoundFromDamagedRoutine()
    {
        Immortal<AudioManager>.instance.PlaySound("JangGackDamage");
        base.PlaySoundFromDamagedRoutine();
    }

    /// <summary>
    /// Beam Attack
    /// </summary>
    void BeamAttack()
    {
        Immortal<AudioManager>.instance.PlaySound("JangGackVoice01");

        // Damage comes from the animation trigger callback. No complete callback is passed, so the
        // end of the beam is timed by Invoke instead.
        Action(LANVAREX.CharacterAction.ACTION_JANGGAK_BEAM, null, BeamAttackTrigger);
        // The delay is the time TK2DHelper derives from the Beam clip on GETAnimator, so the
        // revert starts when the animation should finish.
        Invoke(BEAM_ATTACK_COMPLETE, TK2DHelper.SecondFromAnimationFrame(GETAnimator, BEAM));
    }

    /// <summary>
    /// Beam 오디오 및 실제 Trigger 
    /// </summary>
    /// <param name="tk2dAnimator"></param>
    /// <param name="tk2dAnimationClip"></param>
    /// <param name="value"></param>
    private void BeamAttackTrigger(tk2dSpriteAnimator tk2dAnimator, tk2dSpriteAnimationClip tk2dAnimationClip, int value)
    {
        // Spawns the damage effect at the boss's position with this boss's attack damage; the
        // effect deactivates its own object when its animation completes.
        int damage = GETStatInfo.GETAttackDamage();

        Immortal<AudioManager>.instance.PlaySound("JangGackIceBeam");

        Immortal<EffectManager>.instance.ShowDamageEffect("Janggack_ICeBeam",
                                                                    transform.position, 1.0f, false, null
                                                                    , IceBeamAnimationComplete)
                                                                    .SetDamage(damage, true);
    }

    /// <summary>
    /// Beam 패턴 끝남 후 원상복귀
    /// </summary>
    void BeamAttackComplete()
    {
        // Returns the boss using the beam delay and speed; CancelInvoke then drops any
        // BeamAttackComplete call still pending.
        SetRevertStartPos(beamDelay, beamMoveSpeed, true);
        CancelInvoke(BEAM_ATTACK_COMPLETE);
    }

    private void IceBeamAnimationComplete(tk2dSpriteAnimator tk2dAnimator, tk2dSpriteAnimationClip tk2dAnimationClip)
    {
        tk2dAnimator.gameObject.SetActive(false);
    }

    /// <summary>
    /// I-Cicle Attack
    /// </summary>
    void ICicleAttack()
    {
        // Skipped once the boss is dying, so a pattern begun just before death casts nothing.
        if (GETCurrentState != LANVAREX.CharacterState.STATE_BOSS_DIE)
        {
            Immortal<AudioManager>.instance.PlaySound("JangGackVoice02");
            Immortal<AudioManager>.instance.PlaySound("JangGackIcicle");
            Action(LANVAREX.CharacterAction.ACTION_JANGGAK_ICICLE, ICicleAttackComplete, ICicleAttackTrigger);
        }
    }

    /// <summary>
    /// 설정 된 횟수만큼 I-CIcle 공격하기 
    /// </summary>
    void ICicleBetweenWaitTime()
    {
        // Die 상태가 아닐 때만 실행
        if (GETCurrentState != LANVAREX.CharacterState.STATE_BOSS_DIE)
        {
            // Casts again until iCicleBeginCount reaches iCicleEndCount, then resets the counter
            // and reverts. Each cast's complete callback returns here after iCicleShowDelay.
            if (iCicleBeginCount < iCicleEndCount)
            {
                Immortal<AudioManager>.instance.PlaySound("JangGackVoice02");
                Immortal<AudioManager>.instance.PlaySound("JangGackIcicle");
                Action(LANVAREX.CharacterAction.ACTION_JANGGAK_ICICLE, ICicleAttackComplete, ICicleAttackTrigger);
            }
            else
            {
                iCicleBeginCount = 0;
                SetRevertStartPos(ICicleDelay, ICicleMoveSpeed, true); // 원상 복귀
            }
        }
    }

    void ICicleAttackComplete(tk2dSpriteAnimator tk2dAnimator, tk2dSpriteAnimationClip tk2dAnimationClip)
    {
        // Counts the cast and switches to the end state before scheduling the next step, so
        // ICicleBetweenWaitTime sees the updated count.
        iCicleBeginCount++;
        Action(LANVAREX.CharacterAction.ACTION_JANGGAK_ICICLE_END);

        // Die 상태가 아닐 때만 실행
        if (GETCurrentState != LANVAREX.CharacterState.STATE_BOSS_DIE)
        {
            // Not scheduled if the boss has died, which ends the icicle loop.
            Invoke(ICICLE_BETTWEN_WAIT_TIME, iCicleShowDelay);
        }
    }
    private void ICicleAttackTrigger(tk2dSpriteAnimator tk2dAnimator, tk2dSpriteAnimationClip tk2dAnimationClip, int value)
    {
        // Die 상태가 아닐 때만 실행
        if (GETCurrentState != LANVAREX.CharacterState.STATE_BOSS_DIE)
        {
            int damage = GETStatInfo.GETAttackDamage();
            // Spawns the icicle 2 units left of and 0.25 above the boss; a boss at (5, 1) spawns
            // it at (3, 1.25).
            Immortal<EffectManager>.instance.ShowDamageEffect("Janggack_ICicle",
                                                                        Vector3.right * (transform.position.x - 2.0f) + Vector3.up * (transform.position.y + 0.25f), 1.0f, true)
                                                                        .SetDamage(damage, true);

        }
    }
    /// <summary>
    /// 돌진공격 Begin Attack
    /// </summary>
    protected override void CustomActionFromDashBeginAttack()
    {
        base.CustomActionFromDashBeginAttack();
        // Enters the dash begin state, then starts the dash move.
        Action(LANVAREX.CharacterAction.ACTION_BOSS_DASHATTACK_BEGIN);
        DashAttacking();
    }

    /// <summary>
    /// 돌진공격 End Attack
    /// </summary>
    protected override void CustomActionFromDashEndAttack()
    {
        // After a grab succeeds, the weapon's dash sequence runs instead, so the base end attack
        // is skipped.
        if (!GETIsDashAttackSuccess)
        {
            base.CustomActionFromDashEndAttack();
        }
    }

    private void DashAttackSuccessReceive()
    {
        // Reverts using the dash revert delay and speed from the base class.
        SetRevertStartPos(dashAttackRevertDelay, dashAttackRevertSpeed, true);
    }

    protected override void SoundStopFromCounterAttack()
    {
        // Stops the laugh started when the dash pattern began.
        Immortal<AudioManager>.instance.StopSound("JangGackLaugh");
    }
    #region 카운터공격
    protected override bool CounterAttackSuccess()
    {
        if (base.CounterAttackSuccess() == true)
        {
            // Raising the flag blocks JangGakWeaponBehavior from starting a grab while the counter
            // attack lands; the coroutine clears it 0.2 s later.
            GETIsDashAttackSuccess = true;
            StartCoroutine(RELEASE_COUNTER_ATTACK_SWITCH);
        }
        return false;
    }

    IEnumerator ReleaseCounterAttackSwitch()
    {
        yield return new WaitForSeconds(0.2f);
        GETIsDashAttackSuccess = false;
    }
    #endregion
    protected override void DieEventStart()
    {
        base.DieEventStart();
    }
}
