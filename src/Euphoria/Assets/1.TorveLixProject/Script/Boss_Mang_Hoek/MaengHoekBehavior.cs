/*
 * Drives one boss through its entrance, a rotation of attacks chosen from a pattern list, and a
 * rolling dash that ends by flying off and landing back at the start x. On entrance the boss rolls
 * in with physics off and a looping sound. Once the return move completes, it chains the end-dash,
 * idle and howl animations, and the howl's event frame opens the final boss panel. Each turn reads
 * the next pattern entry: 0 throws spinning axes toward a fixed point, 1 bounces twice then dashes
 * while spinning, 2 howls and starts the summon coroutine. The self-restarting Rolling coroutine
 * shares rollingAngleSpeed and isRevertDashAttack with the dash-end sequence, so each path that
 * ends rolling stops it by name and resets rotation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LANVAREX;


public class MaengHoekBehavior : BossBehavior
{
    /// <summary>
    /// The three percentages are entry counts, not weights normalised to 100; for example 40/30/30
    /// puts 40 zeros, 30 ones and 30 twos in the pattern list before the mixed entries.
    /// </summary>
    public int axesAttackPercentage;
    public int rollingAttackPercentage;
    public int summonNPCPercentage;

    public float axeAttackDelay;
    public float axeAttackMoveSpeed = 4f;
    public float axeMoveSpeed = 15f;

    /// <summary>
    /// Fixed axe target set once in LateInit from the player's start position, so axes fly to that
    /// point rather than to where the player currently is.
    /// </summary>
    private Vector3 PcPosFromAxeAttack;
    public float bouncyFirstPower = 16f;
    public float bouncySecondPower = 13f;
    /// <summary>
    /// Added to rollingAngleSpeed every Rolling frame scaled by deltaTime, so it acts as a spin
    /// acceleration and the spin keeps growing while rolling lasts.
    /// </summary>
    public float rollingAttackAngleSpeed;
    public float rollingAttackYMoveMax = 5.9f;
    public float rollingAttackXMoveSpeed = 20f;
    public float rollingAttackYMoveSpeed = 8f;
    public float rollingAttackKnockBack;
    public float rollingAttackStopTime = 0.125f;
    public float rollingAttackSceneInMoveSpeed = 4f;

    /// <summary>
    /// While true, Rolling drives the spin speed negative, turning the boss the other way; set in
    /// DashAttackEnd and cleared in GroundState.
    /// </summary>
    private bool isRevertDashAttack;
    private float rollingAngleSpeed;
    /// <summary>
    /// Ground height recorded at dash begin; the bounce waits and the final landing check all
    /// compare against it.
    /// </summary>
    private float rollingAttackBaseYPos;

    /// <summary>
    /// These names are passed to both StartCoroutine and StopCoroutine as strings, which is what
    /// lets StopCoroutine(ROLLING) end the self-restarting Rolling chain.
    /// </summary>
    private const string ROLLING = "Rolling";
    private const string PLAY_THROW_FAIR_AXES_ATTACK = "PlayThrowFairAxesAttack";
    private const string PLAY_SUMMON_ATTACK = "PlaySummonNPC";
    private const string AXE_R = "AxeR";
    private const string ROLLING_ATTACK_END = "RollingAttackEnd";
    private const string GROUND_STATE = "GroundState";

    protected override void BossAppearanceEvent()
    {
        //첫출
        rigidbody2D.isKinematic = true;

        base.BossAppearanceEvent();
    }

    protected override void BossAppearedInEvent()
    {
        base.BossAppearedInEvent();

        Immortal<AudioManager>.instance.PlaySound("MaengHoekRollingAttack", true);

        // Spin starts here while SetRevertStartPos moves the boss in; RevertCompleteInScene stops
        // the spin.
        StartCoroutine(ROLLING);

        SetRevertStartPos(0.0F, rollingAttackSceneInMoveSpeed, true);
        Action(CharacterAction.ACTION_BOSS_DASHATTACK_ING, null, null);
    }

    protected override void RevertCompleteInScene()
    {
        StopCoroutine(ROLLING);

        // Stopping Rolling leaves whatever angle it reached, so rotation and velocity are reset
        // explicitly.
        transform.rotation = Quaternion.identity;
        rigidbody2D.velocity = Vector2.zero;

        Immortal<AudioManager>.instance.StopSound("MaengHoekRollingAttack");

        Action(CharacterAction.ACTION_BOSS_DASHATTACK_END, RollingComplete, null);
    }

    private void RollingComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        // Physics is turned back on only after the end-dash animation has finished.
        rigidbody2D.isKinematic = false;
        Action(CharacterAction.ACTION_BOSS_IDLE, IdleAnimationComplete, null);
    }

    private void IdleAnimationComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        Immortal<AudioManager>.instance.PlaySound("MaengHoekHowling", false);
        Action(CharacterAction.ACTION_MAENGHOEK_HOWL, null, HowlAnimationTrigger);
    }

    private void HowlAnimationTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        FinalBossPanelEvent();
    }

    protected override void CustomActionFromFinalBossPanel()
    {
        Action(CharacterAction.ACTION_MAENGHOEK_IDLELOOP, null, null);
    }

    protected override void LateInit()
    {
        base.LateInit();

        SUMMON += "_Leopard";

        //첫 등장시
        transform.position = Vector3.right * transform.position.x + Vector3.up * 2.45f;            

        Vector3 PCStartPos = Immortal<InGamePlayManager>.instance.GETPlayerStartPos;
        // Example: a player start of (0, -2) gives an axe target of (-3, -3).
        PcPosFromAxeAttack = Vector3.right * (PCStartPos.x - 3) + Vector3.up * (PCStartPos.y - 1);

        transform.rotation = Quaternion.identity;
    }

    protected override void InitFsm()
    {
        base.InitFsm();

        // Each boss-specific state is added as a component on this object; the state and action
        // lists below are appended in the same order and registered together.
        FSM.AddState(CharacterState.STATE_MAENGHOEK_HOWL,
                     RootCharacterState(gameObject.AddComponent<MaengHoekHowlState>()));

        FSM.AddState(CharacterState.STATE_MAENGHOEK_THROWAXEATTACK,
                     RootCharacterState(gameObject.AddComponent<MaengHoekThrowFairAxesAttackState>()));

        FSM.AddState(CharacterState.STATE_MAENGHOEK_IDLELOOP,
                     RootCharacterState(gameObject.AddComponent<MaengHoekIdleLoopState>()));

        playerStates.Add(CharacterState.STATE_MAENGHOEK_HOWL);
        playerStates.Add(CharacterState.STATE_MAENGHOEK_THROWAXEATTACK);
        playerStates.Add(CharacterState.STATE_MAENGHOEK_IDLELOOP);

        playerActions.Add(CharacterAction.ACTION_MAENGHOEK_HOWL);
        playerActions.Add(CharacterAction.ACTION_MAENGHOEK_THROWAXEATTACK);
        playerActions.Add(CharacterAction.ACTION_MAENGHOEK_IDLELOOP);

        RegisterState(playerStates.ToArray(), playerActions.ToArray());
    }

    protected override void RandomPatternTableSetup()
    {
        base.RandomPatternTableSetup();

        for (int i = 0; i < axesAttackPercentage; i++)
        {
            GETPatternList.Add(0);
        }

        for (int i = 0; i < rollingAttackPercentage; i++)
        {
            GETPatternList.Add(1);
        }

        for (int i = 0; i < summonNPCPercentage; i++)
        {
            GETPatternList.Add(2);
        }

        // The mixed entries are appended after the plain blocks.
        GETPatternList.AddRange(PatternTableMixed(GETPatternList, 3));
    }

    protected override void AutoStateMachine()
    {
        base.AutoStateMachine();

        // Any value outside 0 to 2 falls back to the axe throw without setting
        // GETCurrentBossAttackIndex.
        switch (GETPatternList[patternCounter])
        {
            case 0:
                GETCurrentBossAttackIndex = 0;
                StartCoroutine(PLAY_THROW_FAIR_AXES_ATTACK);
                break;
            case 1:
                GETCurrentBossAttackIndex = 1;
                DashAttackBegin();
                StartCoroutine(ROLLING);
                break;
            case 2:
                Immortal<AudioManager>.instance.PlaySound("MaengHoekHowling", false);
                GETCurrentBossAttackIndex = 2;
                StartCoroutine(PLAY_SUMMON_ATTACK);
                break;
            default:
                StartCoroutine(PLAY_THROW_FAIR_AXES_ATTACK);
                break;
        }
    }

    protected override void PlaySoundFromDamagedRoutine()
    {
        Immortal<AudioManager>.instance.PlaySound("MaengHoekDamage", false);
    }

    IEnumerator PlayThrowFairAxesAttack()
    {
        yield return null;

        Immortal<AudioManager>.instance.PlaySound("MaengHoekVoice01", false);
        Action(CharacterAction.ACTION_MAENGHOEK_THROWAXEATTACK, ThrowAxesAttackComplete, ThrowAxesAttackTrigger);
    }

    private void ThrowAxesAttackTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        Immortal<AudioManager>.instance.PlaySound("MaengHoekThrow", false);

        EffectDamageBase EF;

        // Frames tagged AXE_R throw the right axe plus an extra sound; every other event frame
        // throws the left axe, so each event frame launches one axe.
        if (arg2.frames[arg3].eventInfo == AXE_R)
        {
            EF = Immortal<EffectManager>.instance.ShowDamageEffect("RightAxe", GetWeapon.position, 1F, false, null, null);
            Immortal<AudioManager>.instance.PlaySound("MaengHoekThrowAxes", false);
        }
        else
        {
            EF = Immortal<EffectManager>.instance.ShowDamageEffect("LeftAxe", GetWeapon.position, 1F, false, null, null);
        }

        // The movement coroutine is started on the effect itself, so it belongs to the axe and
        // runs independently of the boss's own coroutines.
        EF.StartCoroutine(AxeTranslate(EF));
    }

    private void ThrowAxesAttackComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        // After the throw animation ends, the boss waits axeAttackDelay and moves back at
        // axeAttackMoveSpeed.
        SetRevertStartPos(axeAttackDelay, axeAttackMoveSpeed, true);
    }

    private IEnumerator AxeTranslate(EffectDamageBase AxeBase)
    {
        AxeBase.SetDamage(GETStatInfo.GetAttack);
        
        AxeBase.transform.localEulerAngles = Vector3.forward * 45f;
        Transform axeTran = AxeBase.transform;
        float AxeAngleSpeed = 0;

        // MoveTowards never overshoots, so the axe stops once it is within 1 unit horizontally of
        // the target; an axe spawned already that close is hidden at once.
        while (Mathf.Abs(axeTran.position.x - PcPosFromAxeAttack.x) >= 1f)
        {
            yield return null;

            // The per-frame turn grows by 120 degrees per second; after 0.5 s the axe turns about
            // 60 degrees each frame.
            AxeAngleSpeed += 60 * Time.deltaTime * 2;
            axeTran.Rotate(Vector3.forward, AxeAngleSpeed);
            
            Vector3 Start = axeTran.position;
            Vector3 End = Vector3.MoveTowards(Start, PcPosFromAxeAttack, axeMoveSpeed * Time.deltaTime);

            axeTran.position = End;
        }

        // The axe is returned to the pool rather than destroyed.
        ResourceManager.HidePoolItem(axeTran.gameObject);
    }

    protected override void CustomActionFromDashBeginAttack()
    {
        base.CustomActionFromDashBeginAttack();
        
        rollingAttackBaseYPos = transform.position.y;
        
        Action(CharacterAction.ACTION_BOSS_DASHATTACK_BEGIN, DashBeginComplete, null);

        // The bounces run alongside the dash-begin animation.
        StartCoroutine("DashAttackPreBouncyAction");
    }

    private void DashBeginComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        Action(CharacterAction.ACTION_BOSS_DASHATTACK_ING, null, null);
    }

    IEnumerator DashAttackPreBouncyAction()
    {
        // Damage text stays hidden for the whole rolling attack and is shown again when the boss
        // lands, is countered or receives a super attack.
        GetDisplayDamaged.GetText.enabled = false;

        yield return null;

        // Each bounce waits for the boss to rise more than 0.5 above the base height and then fall
        // back within 0.05 of it; the sequence only continues once both happen.
        UtilManager.TakeKnockBack(gameObject, KnockBackDir.KnockBack_Up, 0.0F, bouncyFirstPower);

        while (transform.position.y < rollingAttackBaseYPos + 0.5F)
        {
            yield return null;
        }

        while (transform.position.y > rollingAttackBaseYPos + 0.05F)
        {
            yield return null;
        }

        Immortal<AudioManager>.instance.PlaySound("MaengHoekRollingJump", false);
        UtilManager.TakeKnockBack(gameObject, KnockBackDir.KnockBack_Up, 0.0F, bouncySecondPower);

        while (transform.position.y < rollingAttackBaseYPos + 0.5F)
        {
            yield return null;
        }

        while (transform.position.y > rollingAttackBaseYPos + 0.05F)
        {
            yield return null;
        }

        // The dash itself starts only after the second landing.
        DashAttacking();
    }

    protected override void DashAttacking()
    {
        Immortal<AudioManager>.instance.PlaySound("MaengHoekRollingAttack", true);
        base.DashAttacking();
    }

    protected override void SoundStopFromCounterAttack()
    {
        Immortal<AudioManager>.instance.StopSound("MaengHoekRollingAttack");
        Immortal<AudioManager>.instance.StopSound("MaengHoekVoice02");
    }

    protected override void CustomActionFromDashIngAttack()
    {
        base.CustomActionFromDashIngAttack();

        Immortal<LockOnEffectInfo>.instance.LockOnPlayTranslate(lockOnStartPos, lockOnEndPos, lockOnMoveVelocity, lockOnScaleVelocity, lockOnLiveTime);
    }

    protected override void DashAttackEnd()
    {
        base.DashAttackEnd();
        
        // The spin restarts from zero in the reverse direction, and the kinematic body lets
        // RollingAttackEnd move the transform directly without gravity.
        rollingAngleSpeed = 0f;
        isRevertDashAttack = true;
        rigidbody2D.isKinematic = true;

        StartCoroutine(ROLLING_ATTACK_END);
    }

    protected override void CustomActionFromDashEndAttack()
    {
    }

    IEnumerator Rolling()
    {
        if (isRevertDashAttack)
        {
            rollingAngleSpeed -= rollingAttackAngleSpeed * Time.deltaTime;
        }
        else
        {
            rollingAngleSpeed += rollingAttackAngleSpeed * Time.deltaTime;
        }

        // The rotation applied each frame grows over time, because rollingAngleSpeed is
        // accumulated rather than set.
        transform.Rotate(Vector3.forward * rollingAngleSpeed);

        yield return null;

        // Rolling runs one step and then restarts itself by name each frame, so it continues until
        // StopCoroutine(ROLLING) is called.
        StartCoroutine(ROLLING);
    }

    IEnumerator RollingAttackEnd()
    {
        // The jump sound is skipped when the player is in the damaged state.
        if (Immortal<InGamePlayManager>.instance.GetPlayer.GETIsDamagedSwitch == false)
        {
            Immortal<AudioManager>.instance.PlaySound("MaengHoekRollingJump", false);
        }

        // Moves right until x reaches the start position, rising only while y is at or below
        // rollingAttackYMoveMax; at 20 units per second and 60 fps that is about 0.33 units per
        // frame. If the boss is already past that x, the loop is skipped.
        while (transform.position.x < gameStartPosInMainGame)
        {
            if (transform.position.y <= rollingAttackYMoveMax)
            {
                transform.position += Vector3.right * (rollingAttackXMoveSpeed * Time.deltaTime)
                                      + Vector3.up * (rollingAttackYMoveSpeed * Time.deltaTime);
            }
            else
            {
                transform.position += Vector3.right * (rollingAttackXMoveSpeed * Time.deltaTime);
            }

            yield return null;
        }

        // Physics returns so the boss falls, and landing is accepted within 0.2 of the base
        // height.
        rigidbody2D.isKinematic = false;

        while (transform.position.y > rollingAttackBaseYPos + 0.2F)
        {
            yield return null;
        }

        GetDisplayDamaged.GetText.enabled = true;

        GroundState();
    }

    private void GroundState()
    {
        StopCoroutine(ROLLING);

        rigidbody2D.velocity = Vector2.zero;
        transform.rotation = Quaternion.identity;
        rollingAngleSpeed = 0f;

        Immortal<AudioManager>.instance.StopSound("MaengHoekRollingAttack");
        Action(CharacterAction.ACTION_BOSS_DASHATTACK_END, null, null);
        
        // The last step of the loop can pass the start x, so x is snapped back to it exactly.
        transform.position = Vector3.right * gameStartPosInMainGame + Vector3.up * transform.position.y;
        isRevertDashAttack = false;
        SetRevertStartPos(dashAttackRevertDelay, dashAttackRevertSpeed, true);
    }

    protected override bool CounterAttackSuccess()
    {
        Immortal<AudioManager>.instance.PlaySound("MaengHoekDamage", false);
        GetDisplayDamaged.GetText.enabled = true;

        return base.CounterAttackSuccess();
    }

    protected override void ReceiveSuperAttackBegin()
    {
        GetDisplayDamaged.GetText.enabled = true;
        base.ReceiveSuperAttackBegin();
    }

    protected override void Initialize()
    {
        // Rotation, velocity and spin are cleared before the base reset runs.
        transform.rotation = Quaternion.identity;
        rigidbody2D.velocity = Vector2.zero;
        rollingAngleSpeed = 0;
        base.Initialize();
    }

    protected override void DieEventStart()
    {
        base.DieEventStart();
    }
}
