/*
 * Controls the player character. It builds the character's state machine and turns jump, attack,
 * charge, skill and super-attack input into animation actions. It also handles damage, the
 * invincibility blink, death, paid or free continues, revival and the horse sprint event. Input
 * methods check shared flags such as isActionSwitch, isHolding, isHorseEvent and isDamagedSwitch
 * before calling Action, and animation-complete and event-trigger callbacks then chain the next
 * step, such as the next combo hit or a fall. Each frame, Update runs KindOfDeath, which detects
 * leaving the play area and eases the character back toward x = 0, while RunTimeEvent returns a
 * grounded character to running and advances charging. Death runs DieEventStart, then the die
 * animation, then ShowContinuePanel, whose choices lead either to the fail result or to
 * Resullection, which walks the character back in from the left edge.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LANVAREX;
using UnityEngine;


public class PCBehavior : CharacterBehavior
{
    /// <summary>
    /// Limits for the red-channel pulse in ChargeColor: red falls until it drops below the low
    /// bound, then rises until it passes the high bound.
    /// </summary>
    private const float CHARGE_COLOR_LOW = 0.4f;
    private const float CHARGE_COLOR_HIGH = 0.8f;
    /// <summary>
    /// Seconds between ticks of the RecoverySP loop that adds the status's RecoverySP; the loop for
    /// BaseRecoverySP uses a fixed 3 seconds.
    /// </summary>
    private const float SP_RECOVERY_DELAY = 5f;

    /// <summary>
    /// Set when an attack press is accepted and cleared by PlayerAttack, so AttackComplete moves to
    /// the next combo hit only if the player pressed again during the current one.
    /// </summary>
    private bool isAttack;
    /// <summary>
    /// Allow one air attack per jump level; RunState clears both on landing.
    /// </summary>
    private bool isDoNotJumpAttack1;
    private bool isDoNotJumpAttack2;
    private bool isJumpDown;
    private bool isJump1;
    private bool isJump2;
    /// <summary>
    /// Charge state: chargeStartTime and chargeFullStartTime are both set to Time.time by
    /// ResetAttack, so charge and full-charge delays are measured from the last reset.
    /// </summary>
    private GameObject chargeFull;
    private tk2dSprite chargeFullSprite;
    private float chargeFullStartTime;
    private float chargeStartTime;
    private bool isChargeStart;
    private bool isChargeFull;
    private bool isCharge;
    /// <summary>
    /// 0 means the continue is free, 1 means coins and 2 means jewels, as chosen in
    /// ShowContinuePanel; contiue_pay_cost holds the price for that type.
    /// </summary>
    private int contiue_pay_type;
    private int contiue_pay_cost;
    /// <summary>
    /// Free continues still banked; PayResult sets it to 2 and ContinueRightEventFree spends one
    /// per death.
    /// </summary>
    private int pay_lifes;
    /// <summary>
    /// True while hits are ignored: during the blink after a hit, during hold, death and revival,
    /// and on the first hit taken on the horse.
    /// </summary>
    public bool isDamagedSwitch;
    /// <summary>
    /// Counts fade-in phases of the damage blink; reaching damagedAlphaSetTimes ends invincibility,
    /// and during revival it is held at 0.
    /// </summary>
    private int damageAlphaEventCount;
    private tk2dSprite damagedTexture;
    private bool isHolding;
    public float resullectionPowerTime;
    protected int currentPlaySoundIndex;
    private bool isResullectionState;
    /// <summary>
    /// Child point 4 units ahead of the character; revival waits until GroundCheck no longer
    /// reports a hit there.
    /// </summary>
    private Transform m_FrontTrans;
    public bool isChargeAttackBySuperAttack;
    public bool isInvincibilityBySuperAttack;
    protected SkillInfo m_SkillInfo;
    public Vector3 AddSkillPos;
    /// <summary>
    /// Ground-check local position saved at start, so it can be restored after the horse event
    /// lowers it by one unit.
    /// </summary>
    private Vector3 baseGroundCheckPos;
    private bool isHorseEvent;
    private tk2dSpriteAnimator jumpEffectAnimator;
    private tk2dSprite jumpSprite;
    private float baseJumpXPosition;
    private bool isDamageTextureShowConfirm;
    /// <summary>
    /// Flat damage used on bonus maps and for horse hits, computed once as health / 3 + 1; for
    /// example, 100 health gives 34.
    /// </summary>
    private int halfDamage;
    private bool isMapNamePanelInitComplete;
    private bool isMoveStopFromBonusMap;
    /// <summary>
    /// When above 1, this is the speed KindOfDeath uses to ease the character toward x = 0; the
    /// riderless horse runs off at twice this speed.
    /// </summary>
    private float horseMoveSpeedFromBonusMap;
    private GameObject horse;
    private tk2dSprite mWeponSprite;
    private tk2dSpriteAnimator mWeponAnimator;
    private GameObject mWeapon;
    private PCCollision mPcCollision;
    private Transform mPcGround;
    private GameObject mGroundCollider;
    private PCStatInfo m_PcStat;
    private Vector3 pcOriginalPos;
    public GameObject PayResultObject;
    private bool isTutorialSkillEvent;
    private EquipItemInfo pcEquipWeaponInfo;
    private int elementTypeValue;
    private bool isBossSceneEvent;
    /// <summary>
    /// Slow motion started on death: 2 seconds at half speed.
    /// </summary>
    private float dieAfterSlowMotionPlayTime = 2f;
    private float dieAfterSlowMotionPlaySpeed = 0.5f;
    /// <summary>
    /// Master input gate; hold, damage and death clear it, and recovery paths set it again.
    /// </summary>
    private bool isActionSwitch = true;
    public float pc1JumpHeight = 2.5f;
    public float pc2JumpHeight = 1.5f;
    public CharacterAction m_ChargeAction = CharacterAction.ACTION_ATTACK2;
    /// <summary>
    /// The charge visuals start chargeSetTime after the press and full charge comes at
    /// chargeFullSetTime; with the defaults, a press at t = 10 shows the charge at 10.5 and full
    /// charge at 11.
    /// </summary>
    public float chargeFullSetTime = 1f;
    public float chargeSetTime = 0.5f;
    public Vector3 chargeAttackStartPos = new Vector3(2f, 0.09f);
    public float chargeAttackForcePower = 1200f;
    /// <summary>
    /// Amount the red channel changes per frame in ChargeColor.
    /// </summary>
    private float chargeRedColorControl = 0.1f;
    public float damagedAlphaTime = 0.05f;
    /// <summary>
    /// Number of fade-out/fade-in pairs in the damage blink; each fade is given damagedAlphaTime.
    /// </summary>
    public int damagedAlphaSetTimes = 4;
    public float resullectionMoveSpeed = 3f;
    public float horseJumpHeightValue = 12f;
    public float horesEffectTime = 0.5f;
    public float bossClearAfterMoveSpeed = 5f;
    public float jumpEffectShowX = 0.2f;
    public float jumpEffectShowY = 0.3f;
    private Vector3 bonusMapHorsePosition = Vector3.zero;

    /// <summary>
    /// Static, so every PCBehavior shares them. Going left of X or below Y is instant death; the
    /// horse-coin bonus map widens X to -10, and CoinStageHorseRunStart puts it back to -3.
    /// </summary>
    public static float deathBoundaryX = -3f;
    public static float deathBoundaryY = -6f;

    #region Properties

    public bool SetIsActionSwitch
    {
        set { isActionSwitch = value; }
    }

    public bool GETIsDamagedSwitch
    {
        get { return isDamagedSwitch; }
        set { isDamagedSwitch = value; }
    }

    public int GETCurrentPlaySoundIndex
    {
        set { currentPlaySoundIndex = value; }
    }

    public bool GETIsResullectionState
    {
        get { return isResullectionState; }
    }

    public bool GETIsHorseEvent
    {
        get { return isHorseEvent; }
        set { isHorseEvent = value; }
    }

    public bool GETIsMoveStopFromBonusMap
    {
        get { return isMoveStopFromBonusMap; }
        set { isMoveStopFromBonusMap = value; }
    }

    public float GETHorseMoveSpeedFromBonusMap
    {
        get { return horseMoveSpeedFromBonusMap; }
        set { horseMoveSpeedFromBonusMap = value; }
    }

    /// <summary>
    /// Looks up the child named "Horse" on first use and keeps it.
    /// </summary>
    public GameObject GETHorse
    {
        get
        {
            if (horse == null)
            {
                horse = transform.FindChild("Horse").gameObject;
            }
            return horse;
        }
    }

    public tk2dSprite GETWeaponSprite
    {
        get
        {
            // The bool test on GETWeapon uses Unity's object truth check, so the sprite stays null
            // while no weapon child exists.
            if (mWeponSprite == null && GETWeapon)
            {
                mWeponSprite = GETWeapon.GetComponent<tk2dSprite>();
            }
            return mWeponSprite;
        }
        set { mWeponSprite = value; }
    }

    public tk2dSpriteAnimator GETWeaponAnimator
    {
        get
        {
            if (mWeponAnimator == null && GETWeapon)
            {
                mWeponAnimator = GETWeapon.GetComponent<tk2dSpriteAnimator>();
            }
            return mWeponAnimator;
        }
        set { mWeponAnimator = value; }
    }

    /// <summary>
    /// The setter tints both the body (through the base setter) and the weapon sprite, so the two
    /// blink and flash together; the getter returns the stored mColor.
    /// </summary>
    public override Color GETColor
    {
        get { return mColor; }
        set { base.GETColor = GETWeaponSprite.color = value; }
    }

    /// <summary>
    /// The weapon is the child named after this object's name plus "Weapon"; if it is missing, the
    /// field stays null and the lookup is tried again on the next call.
    /// </summary>
    public GameObject GETWeapon
    {
        get
        {
            if (mWeapon == null)
            {
                var weaponTrans = transform.FindChild(gameObject.name + "Weapon");
                if (weaponTrans)
                {
                    mWeapon = weaponTrans.gameObject;
                }
            }
            return mWeapon;
        }
    }

    public PCCollision GETPCCollision
    {
        get
        {
            if (mPcCollision == null)
            {
                mPcCollision = GetComponent<PCCollision>();
            }
            return mPcCollision;
        }
    }

    public Transform GETPCGround
    {
        get
        {
            if (mPcGround == null)
            {
                mPcGround = transform.FindChild("GroundCheck");
            }
            return mPcGround;
        }
    }

    public GameObject GetGroundCollider
    {
        get
        {
            if (mGroundCollider == null)
            {
                var colliderTrans = transform.FindChild("GroundCollider");
                if (colliderTrans)
                {
                    mGroundCollider = colliderTrans.gameObject;
                }
            }
            return mGroundCollider;
        }
    }

    public PCStatInfo GETStatInfo
    {
        get
        {
            if (m_PcStat == null)
            {
                m_PcStat = GetComponent<PCStatInfo>();
            }
            return m_PcStat;
        }
    }

    public Vector3 GETPCOriginalPos
    {
        get { return pcOriginalPos; }
        set { pcOriginalPos = value; }
    }

    /// <summary>
    /// Probes straight down first, then at both edges, half the renderer width away; for a width of
    /// 1.2 at x = 0.5, the edge probes are at x = -0.1 and x = 1.1.
    /// </summary>
    public bool isJumpGrounded
    {
        get
        {
            if (JumpGroundCheck(GroundPosition))
            {
                return true;
            }

            Vector3 leftPos = GroundPosition;
            Vector3 rightPos = GroundPosition;
            float halfWidth = renderer.bounds.size.x * 0.5f;
            leftPos.x = PositionX - halfWidth;
            rightPos.x = PositionX + halfWidth;
            return JumpGroundCheck(leftPos) || JumpGroundCheck(rightPos);
        }
    }

    /// <summary>
    /// Runs three single-layer linecasts from the character to pos and reports a hit if any of the
    /// three walkable layers is crossed.
    /// </summary>
    protected bool JumpGroundCheck(Vector3 pos)
    {
        return Physics2D.Linecast(Position, pos, 1 << LayerNumber.FLOWGroupLayer)
            || Physics2D.Linecast(Position, pos, 1 << LayerNumber.BOSSFLOWGroupLayer1)
            || Physics2D.Linecast(Position, pos, 1 << LayerNumber.BOSSFLOWGroupLayer2);
    }

    public Vector3 GETBonusMapHorsePos
    {
        get { return bonusMapHorsePosition; }
        set { bonusMapHorsePosition = value; }
    }

    #endregion

    #region Init

    /// <summary>
    /// Registers the super-attack effect command, which OnDestroy removes, and makes this the play
    /// manager's player. It resets DieTimes and pay_lifes so every run starts with no banked
    /// continues and the base continue price.
    /// </summary>
    protected override void Init()
    {
        base.Init();

        Singleton<CommandManager>.instance.Add(Common.PCStartSuperAttackEffectCommandString, new StartSuperAttackEffectCommand(this));
        Immortal<InGamePlayManager>.instance.SetPlayer = this;
        isHolding = false;

        // The Front marker is parented to the character, so it stays 4 units ahead as the
        // character moves.
        m_FrontTrans = new GameObject("Front").transform;
        m_FrontTrans.parent = transform;
        m_FrontTrans.localPosition = Vector3.right * 4f;

        m_SkillInfo = Singleton<DataManager>.instance.GetSkillInfo().Value;

        // The list is cleared before it is refilled, so a new player does not inherit animation
        // entries from the previous one.
        TK2DHelper.GETPCAnimationList.Clear();
        TK2DHelper.GETPCAnimationList.AddRange(TK2DHelper.AnimationListFind(gameObject));
        TK2DHelper.GETWeaponAnimatorCache = GETWeaponAnimator;

        Singleton<DataManager>.instance.SaveData(DataKey.DieTimes, 0);
        pay_lifes = 0;
    }

    protected override void LateInit()
    {
        base.LateInit();

        isMapNamePanelInitComplete = false;

        // The red damage overlay is loaded once into the event group and reused for every hit.
        if (damagedTexture == null)
        {
            damagedTexture = Immortal<ResourceManager>.instance.LoadPrefap(
                TK2DResourcesPath.EventPath + "RedColorTexture",
                Singleton<Groups>.instance.GETEVENTGroup,
                Position,
                default(Vector3)).GetComponent<tk2dSprite>();
        }
    }

    /// <summary>
    /// Adds one state component per character state. The two arrays below list states and actions
    /// in the same order and are passed to RegisterState side by side, so a new state must be added
    /// to both at the same position.
    /// </summary>
    protected override void InitFsm()
    {
        base.InitFsm();

        FSM.AddState(CharacterState.STATE_HOLD, RootCharacterState(gameObject.AddComponent<PC_HoldState>(), null, null));
        FSM.AddState(CharacterState.STATE_IDLE, RootCharacterState(gameObject.AddComponent<PC_IdleState>(), null, null));
        FSM.AddState(CharacterState.STATE_SUPERATTACK, RootCharacterState(gameObject.AddComponent<PC_SuperAttackState>(), null, null));
        FSM.AddState(CharacterState.STATE_SKILLATTACK, RootCharacterState(gameObject.AddComponent<PC_SkillAttackState>(), null, null));
        FSM.AddState(CharacterState.STATE_ATTACK1, RootCharacterState(gameObject.AddComponent<PC_Attack1State>(), null, null));
        FSM.AddState(CharacterState.STATE_ATTACK2, RootCharacterState(gameObject.AddComponent<PC_Attack2State>(), null, null));
        FSM.AddState(CharacterState.STATE_ATTACK3, RootCharacterState(gameObject.AddComponent<PC_Attack3State>(), null, null));
        FSM.AddState(CharacterState.STATE_JUMP1, RootCharacterState(gameObject.AddComponent<PC_Jump1State>(), null, null));
        FSM.AddState(CharacterState.STATE_JUMP2, RootCharacterState(gameObject.AddComponent<PC_Jump2State>(), null, null));
        FSM.AddState(CharacterState.STATE_JUMP1ATTACK, RootCharacterState(gameObject.AddComponent<PC_Jump1AttackState>(), null, null));
        FSM.AddState(CharacterState.STATE_JUMP2ATTACK, RootCharacterState(gameObject.AddComponent<PC_Jump2AttackState>(), null, null));
        FSM.AddState(CharacterState.STATE_JUMPDOWN, RootCharacterState(gameObject.AddComponent<PC_JumpDownState>(), null, null));
        FSM.AddState(CharacterState.STATE_JUMPDOWNCOMPLETE, RootCharacterState(gameObject.AddComponent<PC_JumpDownCompleteState>(), null, null));
        FSM.AddState(CharacterState.STATE_RUN, RootCharacterState(gameObject.AddComponent<PC_RunState>(), null, null));
        FSM.AddState(CharacterState.STATE_DAMAGED, RootCharacterState(gameObject.AddComponent<PC_DamagedState>(), null, null));
        FSM.AddState(CharacterState.STATE_DAMAGED_B, RootCharacterState(gameObject.AddComponent<PC_DamagedNotShadowState>(), null, null));
        FSM.AddState(CharacterState.STATE_DIE, RootCharacterState(gameObject.AddComponent<PC_DieState>(), null, null));
        FSM.AddState(CharacterState.STATE_HORSERUN, RootCharacterState(gameObject.AddComponent<PC_HorseRun>(), null, null));
        FSM.AddState(CharacterState.STATE_HORSEJUMP, RootCharacterState(gameObject.AddComponent<PC_HorseJump>(), null, null));

        playerStates.AddRange(new[]
        {
            CharacterState.STATE_HOLD, CharacterState.STATE_IDLE, CharacterState.STATE_SUPERATTACK,
            CharacterState.STATE_SKILLATTACK, CharacterState.STATE_ATTACK1, CharacterState.STATE_ATTACK2,
            CharacterState.STATE_ATTACK3, CharacterState.STATE_JUMP1, CharacterState.STATE_JUMP2,
            CharacterState.STATE_JUMP1ATTACK, CharacterState.STATE_JUMP2ATTACK, CharacterState.STATE_JUMPDOWN,
            CharacterState.STATE_JUMPDOWNCOMPLETE, CharacterState.STATE_RUN, CharacterState.STATE_DAMAGED,
            CharacterState.STATE_DAMAGED_B, CharacterState.STATE_DIE, CharacterState.STATE_HORSERUN,
            CharacterState.STATE_HORSEJUMP
        });

        playerActions.AddRange(new[]
        {
            CharacterAction.ACTION_HOLD, CharacterAction.ACTION_IDLE, CharacterAction.ACTION_SUPERATTACK,
            CharacterAction.ACTION_SKILLATTACK, CharacterAction.ACTION_ATTACK1, CharacterAction.ACTION_ATTACK2,
            CharacterAction.ACTION_ATTACK3, CharacterAction.ACTION_JUMP1, CharacterAction.ACTION_JUMP2,
            CharacterAction.ACTION_JUMP1ATTACK, CharacterAction.ACTION_JUMP2ATTACK, CharacterAction.ACTION_JUMPDOWN,
            CharacterAction.ACTION_JUMPDOWNCOMPLETE, CharacterAction.ACTION_RUN, CharacterAction.ACTION_DAMAGED,
            CharacterAction.ACTION_DAMAGED_B, CharacterAction.ACTION_DIE, CharacterAction.ACTION_HORSERUN,
            CharacterAction.ACTION_HORSEJUMP
        });

        RegisterState(playerStates.ToArray(), playerActions.ToArray());
    }

    /// <summary>
    /// Saves the ground-check offset and start position, then finishes setup once the camera
    /// exists.
    /// </summary>
    protected override void isGroundInit()
    {
        baseGroundCheckPos = GETPCGround.localPosition;
        Immortal<InGamePlayManager>.instance.GETPlayerStartPos = Position;
        StartCoroutine(SetWaittingCameraInit());
    }

    /// <summary>
    /// Waits frame by frame for the camera, then prepares the horse speed-line effect: it tweens
    /// from 30 units right of the camera point to 30 units left, is flagged for the pool, and is
    /// left inactive until the horse event.
    /// </summary>
    IEnumerator SetWaittingCameraInit()
    {
        while (Immortal<InGamePlayManager>.instance.GETCamera == null)
        {
            yield return null;
        }

        var speedLinePos = Immortal<InGamePlayManager>.instance.GETCamera.GETFinalCalcPos;
        var speedLine = Immortal<EffectManager>.instance.ShowEffect("HorseSpeedLine", speedLinePos, 1, update:null, last:null);
        if (speedLine != null)
        {
            NGUIHelper.SetTweenPosition(speedLine.GetComponent<TweenPosition>(), speedLinePos + Vector3.right * 30f, speedLinePos + Vector3.left * 30f, 0f);
            speedLine.GetComponent<PoolItem>().isNoneInActive = true;
            speedLine.SetActive(false);
        }

        m_GroundPos = GroundPosition;
        Singleton<QuestManager>.instance.Initialization();
        // Computed here because the stat component's health is read after setup; see halfDamage.
        halfDamage = GETStatInfo.GetHealth / 3 + 1;
    }

    #endregion

    public override void Action(CharacterAction NewAction, Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> animationComplete = null, Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> animationTrigger = null)
    {
        base.Action(NewAction, animationComplete, animationTrigger);
    }

    /// <summary>
    /// Plays the horse run during the horse event; otherwise it plays the normal run only while the
    /// game runs or a boss-scene event is active, and does nothing else.
    /// </summary>
    public void PlayRunAnimation()
    {
        if (isHorseEvent)
        {
            Action(CharacterAction.ACTION_HORSERUN);
        }
        else if (Immortal<InGamePlayManager>.instance.GETAllGameStateRun || Immortal<InGamePlayManager>.instance.GETIsBossSceneEvent)
        {
            Action(CharacterAction.ACTION_RUN);
        }
    }

    #region Hold

    /// <summary>
    /// With true it plays the hold pose; with false it starts a fall, unless the character is still
    /// held.
    /// </summary>
    private void PlayHoldAnimation(bool isHoldState = false)
    {
        if (isHoldState)
        {
            Action(CharacterAction.ACTION_HOLD);
        }
        else if (!isHolding)
        {
            JumpDown();
        }
    }

    /// <summary>
    /// Applies the damage through the base class, which skips this class's tutorial and
    /// invincibility checks, and applies it again on every call, even while already held. Revival
    /// ignores the call entirely. The first call locks input, makes the character invincible, hides
    /// the weapon, pins it at setPosition and makes the body kinematic so physics cannot move it;
    /// isDeactive hides the character with a clear tint instead of playing the hold pose.
    /// </summary>
    public void PlayHoldAnimationBegin(Vector3 setPosition, bool isDeactive = false, int damage = 0)
    {
        rigidbody2D.velocity = Vector2.zero;

        if (isResullectionState)
        {
            return;
        }

        base.TakeDamaged(damage);

        if (isHolding)
        {
            return;
        }

        isHolding = true;
        isDamagedSwitch = true;
        isActionSwitch = false;

        if (!isDeactive)
        {
            PlayHoldAnimation(true);
        }
        else
        {
            GETColor = Color.clear;
        }

        GETWeapon.SetActive(false);
        ResetAttack();
        Position = setPosition;
        rigidbody2D.isKinematic = true;
    }

    /// <summary>
    /// isHolding is cleared before PlayHoldAnimation(false) so that the fall actually starts. The
    /// health check comes last because damage taken while held may have brought health to zero or
    /// below.
    /// </summary>
    public void PlayHoldAnimationEnd()
    {
        isHolding = false;
        isActionSwitch = true;
        gameObject.SetActive(true);
        GETWeapon.SetActive(true);
        PlayHoldAnimation(false);
        ResetAttack();
        GETColor = Color.white;
        GETSprite.color = Color.white;
        rigidbody2D.isKinematic = false;

        if (GETStatInfo.GetHealth <= 0)
        {
            DieEventStart();
        }
    }

    #endregion

    /// <summary>
    /// Runs only when grounded, alive and not held. When the body animation has stopped, or the
    /// character is in the fall state, it plays landing if coming from a fall or an air attack,
    /// then the run, and stores the ground position. Every grounded frame clears the jump flags,
    /// which re-enables both jumps and both air attacks.
    /// </summary>
    private void RunState()
    {
        if (!isGrounded || DieConfirm() || isHolding)
        {
            return;
        }

        if ((!GETAnimator.Playing && !GETAnimator.Paused) || GETCurrentState == CharacterState.STATE_JUMPDOWN)
        {
            if (isJumpDown ||
                GETCurrentState == CharacterState.STATE_JUMP1ATTACK ||
                GETCurrentState == CharacterState.STATE_JUMP2ATTACK)
            {
                Action(CharacterAction.ACTION_JUMPDOWNCOMPLETE);
            }

            PlayRunAnimation();
            m_GroundPos = GroundPosition;
        }

        isJumpDown = false;
        isDoNotJumpAttack1 = false;
        isDoNotJumpAttack2 = false;
        isJump1 = false;
        isJump2 = false;
    }

    /// <summary>
    /// Cancels any charge in progress. Both charge timers restart now, so a later charge counts
    /// from this call; clearing isCharge also ends the ChargeColor loop.
    /// </summary>
    protected virtual void ResetAttack()
    {
        GETColor = Color.white;
        isCharge = false;
        isChargeFull = false;
        isChargeStart = false;
        chargeFullStartTime = chargeStartTime = Time.time;

        Immortal<AudioManager>.instance.StopSound("Charge");
        Immortal<EffectManager>.instance.HideEffect("PC_Charge", true);
        Immortal<EffectManager>.instance.HideEffect("PC_ChargeFull", true);
    }

    #region SP Recovery

    public void StartRecoverySP()
    {
        PCStat status = Singleton<PlayerAccountManager>.instance.PlayerCharacterStatus;
        StartCoroutine(RecoverySP(status.RecoverySP, SP_RECOVERY_DELAY));
        StartCoroutine(RecoverySP(status.BaseRecoverySP, 3f));
    }

    /// <summary>
    /// Carries the fractional part between ticks; at 0.4 per tick, it restores 0, 0, then 1 with
    /// 0.2 carried. The loop ends at death or full mana and is not restarted here. A zero amount
    /// never starts a loop.
    /// </summary>
    IEnumerator RecoverySP(float fBaseRecovery, float WaitTime)
    {
        if (fBaseRecovery == 0f)
        {
            yield break;
        }

        float fRecovery = 0f;
        while (!DieConfirm())
        {
            yield return new WaitForSeconds(WaitTime);

            if (GETStatInfo.isManaMax)
            {
                yield break;
            }

            fRecovery += fBaseRecovery;
            int iRecovery = (int)fRecovery;
            GETStatInfo.RecoverySPInfo(iRecovery);
            GetDisplayDamaged.GetText.Add(iRecovery, Color.blue, 0.1f);
            fRecovery -= iRecovery;
        }
    }

    #endregion

    #region Damage

    /// <summary>
    /// Public entry points for damage; the float overload truncates toward zero, so 7.9 becomes 7.
    /// </summary>
    public void TakeDamagedRwap(int damage)
    {
        TakeDamaged(damage);
    }

    public void TakeDamagedRwap(float damage)
    {
        TakeDamaged((int)damage);
    }

    private bool IsHorseCoinBonusMap()
    {
        var stageInfo = Immortal<InGamePlayManager>.instance.GETCurrentStageInfo;
        return stageInfo.MapType == StageSelectType.BONUS_MAP &&
               stageInfo.BonusType == BonusSelectType.EVENT_HORSE_COIN;
    }

    /// <summary>
    /// Ignores all damage until the intro tutorial is cleared. While on the horse, invincible, or
    /// protected by a super attack, hits return false; only a horse hit while vulnerable counts. On
    /// the horse-coin bonus map, that hit applies halfDamage and either starts the blink or sends
    /// the riderless horse away. Otherwise bonus maps outside Infinity mode use halfDamage in place
    /// of the given value, and the method returns true even when the base class reports no damage
    /// taken.
    /// </summary>
    protected override bool TakeDamaged(int damagedValue)
    {
        if (Singleton<DataManager>.instance.GetIntData(TutorialKey.IntroTutorialAllClear) == 0)
        {
            return false;
        }

        if (isHorseEvent || isDamagedSwitch || isInvincibilityBySuperAttack)
        {
            if (isHorseEvent && !DieConfirm() && !isDamagedSwitch)
            {
                // Set before the damage is applied, so a second hit in the same frame is ignored;
                // on other maps it is cleared by the blink that EndHorseEvent starts.
                isDamagedSwitch = true;

                if (IsHorseCoinBonusMap())
                {
                    TakeDamagedSound();
                    if (base.TakeDamaged(halfDamage))
                    {
                        DamagedAfterAction();
                        Immortal<CameraController>.instance.CameraShakeStart(CameraShakeType.Roll, false);
                    }
                    else if (GETHorse)
                    {
                        StartCoroutine("horseAutoRunFromBonusMap");
                    }
                }
            }
            return false;
        }

        Immortal<AudioManager>.instance.PlaySound("Cut04", false);

        if (!isDamageTextureShowConfirm)
        {
            ShowDamageTexture();
        }

        TakeDamagedSound();

        if (Immortal<InGamePlayManager>.instance.GETCurrentStageInfo.MapType == StageSelectType.BONUS_MAP &&
            Singleton<DataManager>.instance.GETGameMode != GameMode.Infinity)
        {
            if (base.TakeDamaged(halfDamage))
            {
                BaseDamagedEvent();
            }
        }
        else if (base.TakeDamaged(damagedValue))
        {
            BaseDamagedEvent();
        }

        return true;
    }

    protected virtual void TakeDamagedSound()
    {
    }

    /// <summary>
    /// Deals damage equal to current health through the base class, skipping this class's gates.
    /// </summary>
    private void InstanDeath()
    {
        Singleton<CommandManager>.instance.Excute(UIGamePanel.GamePanelResetRushCommand);
        base.TakeDamaged(GETStatInfo.GetHealth);
    }

    public void ShowDamageTexture()
    {
        Immortal<TK2DHelper>.instance.SetChangeColor(damagedTexture, TK2DHelper.CustomColor.HalfAlpha, Color.clear, 0.1f, 1);
    }

    /// <summary>
    /// While true, the next hit skips the red overlay; BaseDamagedEvent sets it back to false after
    /// each hit.
    /// </summary>
    public void DamageTextureShowConfirm(bool isDamagedTextureShowState)
    {
        isDamageTextureShowConfirm = isDamagedTextureShowState;
    }

    /// <summary>
    /// A hit while held only restores the tint, cancels every pending Invoke on this component and
    /// shakes the camera. Otherwise it locks input, plays the grounded or airborne damage animation
    /// and schedules DamagedComplete for the length of the "Damaged" clip. If the character is in
    /// the hold state, it unlocks input and starts the blink at once. Invincibility is set last.
    /// </summary>
    private void BaseDamagedEvent()
    {
        DamageTextureShowConfirm(false);

        if (isHolding)
        {
            GETSprite.color = Color.white;
            CancelInvoke();
            Immortal<CameraController>.instance.CameraShakeStart(CameraShakeType.Roll, false);
            return;
        }

        ResetAttack();
        Singleton<CommandManager>.instance.Excute(UIGamePanel.GamePanelResetRushCommand);
        Immortal<EffectManager>.instance.ShowEffect("Public_Punch", Position, 1, update:null, last:null);

        isActionSwitch = false;

        if (GETCurrentState != CharacterState.STATE_HOLD)
        {
            if (isGrounded)
            {
                Action(CharacterAction.ACTION_DAMAGED);
            }
            else
            {
                Action(CharacterAction.ACTION_DAMAGED_B);
            }

            if (!Immortal<InGamePlayManager>.instance.GETIsYupoDashAttackState)
            {
                // Not scheduled while the dash-attack state is active.
                Invoke("DamagedComplete", TK2DHelper.SecondFromAnimationFrame(gameObject, "Damaged"));
            }
        }
        else
        {
            isActionSwitch = true;
            DamagedAfterAction();
        }

        Immortal<CameraController>.instance.CameraShakeStart(CameraShakeType.Roll, false);
        isDamagedSwitch = true;
    }

    /// <summary>
    /// A hit taken during a jump stops the body and starts a fall before the blink begins and input
    /// is restored.
    /// </summary>
    private void DamagedComplete()
    {
        GETPCCollision.GETReceiveDecreaseDamageCount++;

        if (isJump1 || isJump2)
        {
            rigidbody2D.velocity = Vector2.zero;
            JumpDown();
        }

        DamagedAfterAction();
        isActionSwitch = true;
    }

    private void DamagedAfterAction()
    {
        damageAlphaEventCount = 0;
        GETColor = Color.white;
        DamageAlphaShowDown();
    }

    /// <summary>
    /// During revival this keeps the counter at 0, so the blink never reaches its limit;
    /// ResullectionPowerTimeComplete ends it.
    /// </summary>
    private void ResullectionState()
    {
        if (isResullectionState)
        {
            damageAlphaEventCount = 0;
        }
    }

    /// <summary>
    /// Ends the blink: it restores the tint, including the horse's on the coin bonus map, and makes
    /// the character vulnerable again.
    /// </summary>
    private void DamagedAlphaSpecifiedTime()
    {
        if (IsHorseCoinBonusMap())
        {
            GETHorse.GetComponent<tk2dSprite>().color = Color.white;
        }

        GETColor = Color.white;
        isDamagedSwitch = false;
    }

    private void SetDefaultColor()
    {
        GETColor = Color.white;
        DamagedAlphaSpecifiedTime();
    }

    /// <summary>
    /// Returns true while the blink may go on; after death it ends the blink and clears
    /// invincibility.
    /// </summary>
    private bool DieConfirmFromDamageAlpha()
    {
        if (DieConfirm())
        {
            SetDefaultColor();
            return false;
        }
        return true;
    }

    /// <summary>
    /// Each fade-in counts one cycle; with damagedAlphaSetTimes at 4, the fourth fade-in ends by
    /// calling DamagedAlphaSpecifiedTime, and the earlier ones continue with DamageAlphaShowDown.
    /// The next step is passed by method name, so renaming these methods breaks the loop.
    /// </summary>
    private void DamageAlphaShowUp()
    {
        if (!DieConfirmFromDamageAlpha())
        {
            return;
        }

        damageAlphaEventCount++;
        ResullectionState();

        var nextEvent = damageAlphaEventCount >= damagedAlphaSetTimes ? "DamagedAlphaSpecifiedTime" : "DamageAlphaShowDown";

        if (IsHorseCoinBonusMap())
        {
            TK2DHelper.SpriteAddAlpha(GETHorse.GetComponent<tk2dSprite>(), damagedAlphaTime, nextEvent, false);
        }
        TK2DHelper.SpriteAddAlpha(GETSprite, damagedAlphaTime, nextEvent, false);
        TK2DHelper.SpriteAddAlpha(GETWeaponSprite, damagedAlphaTime, nextEvent, false);
    }

    private void DamageAlphaShowDown()
    {
        if (!DieConfirmFromDamageAlpha())
        {
            return;
        }

        if (IsHorseCoinBonusMap())
        {
            TK2DHelper.SpriteSubAlpha(GETHorse.GetComponent<tk2dSprite>(), damagedAlphaTime, "DamageAlphaShowUp", false);
        }
        TK2DHelper.SpriteSubAlpha(GETSprite, damagedAlphaTime, "DamageAlphaShowUp", false);
        TK2DHelper.SpriteSubAlpha(GETWeaponSprite, damagedAlphaTime, "DamageAlphaShowUp", false);
    }

    #endregion

    #region Die

    /// <summary>
    /// Stops horse sounds and the background scroll, marks the game as not running, cancels pending
    /// Invokes and locks input. It picks the airborne damage pose when the character is more than 1
    /// unit above the stored ground; for example, with ground at -2 and y at -0.5 it plays the
    /// airborne pose. When that animation completes, DieAnimationStart runs. The character and
    /// weapon are reactivated in case a hold had hidden them.
    /// </summary>
    protected override void DieEventStart()
    {
        base.DieEventStart();

        Immortal<AudioManager>.instance.StopSound("HorseHoofSound");
        Immortal<AudioManager>.instance.StopSound("HorseHoofNoWindSound");
        Immortal<UtilManager>.instance.GameBackGroundFlowStop(true, 1f, false);
        Immortal<InGamePlayManager>.instance.GETAllGameStateRun = false;

        CancelInvoke();
        isLiving = false;
        isHorseEvent = false;
        isDamagedSwitch = true;
        isActionSwitch = false;
        ResetAttack();

        if (Position.y > m_GroundPos.y + 1f)
        {
            Action(CharacterAction.ACTION_DAMAGED_B);
        }
        else
        {
            Action(CharacterAction.ACTION_DAMAGED);
        }

        GETAnimator.AnimationCompleted = DieAnimationStart;
        Singleton<CommandManager>.instance.Excute(UIGamePanel.GamePanelResetRushCommand);

        gameObject.SetActive(true);
        GETWeapon.SetActive(true);
        GETSprite.color = Color.white;

        Immortal<AudioManager>.instance.PauseBGM(true);
        Immortal<CustomTimeManager>.instance.PlaySlowMotion(0f, dieAfterSlowMotionPlayTime, dieAfterSlowMotionPlaySpeed, null);
    }

    /// <summary>
    /// Above y = 0, it hands DieEvent to GroundCheckInvoke so the die animation plays on the
    /// ground; at or below 0, it goes straight to the continue choice.
    /// </summary>
    protected virtual void DieAnimationStart(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        if (Position.y > 0f)
        {
            GroundCheckInvoke("DieEvent", 0f);
        }
        else
        {
            ShowContinuePanel();
        }
    }

    /// <summary>
    /// Does nothing if the result panel is already showing. In chapter 0 outside Infinity mode it
    /// revives for free; any non-default game mode or a bonus map goes straight to the fail result,
    /// and a banked life revives without a panel. Otherwise it prices the continue, counts this
    /// death in DieTimes and opens the die-stop panel.
    /// </summary>
    private void ShowContinuePanel()
    {
        UIPanelBase panel = Immortal<UIManager>.instance.GetPanel(UI_PANEL.RESULT_PANEL);
        if (panel && panel.gameObject.activeSelf)
        {
            return;
        }

        var dataManager = Singleton<DataManager>.instance;

        if (dataManager.Chapter == 0 && dataManager.GETGameMode != GameMode.Infinity)
        {
            Immortal<InGamePlayManager>.instance.GETResullectionCounter++;
            CancelInvoke();
            Resullection();
            return;
        }

        var stageInfo = Immortal<InGamePlayManager>.instance.GETCurrentStageInfo;

        if (dataManager.GETGameMode != default(GameMode) || stageInfo.MapType == StageSelectType.BONUS_MAP)
        {
            ContinueCloseEvent(null);
            return;
        }

        if (pay_lifes > 0)
        {
            ContinueRightEventFree(null);
            return;
        }

        panel = Immortal<UIManager>.instance.GetPanel(UI_PANEL.DIESTOP_PANEL);
        if (panel && panel.gameObject.activeSelf)
        {
            return;
        }

        if (panel == null)
        {
            panel = Immortal<UIManager>.instance.ShowPanel(UI_PANEL.DIESTOP_PANEL, false, false);
        }

        if (Position.y < deathBoundaryY)
        {
            PlayDeathSound();
        }

        if (!panel)
        {
            return;
        }

        var dieStopPanel = panel as UIPopUpPanel_DieStop;
        if (!dieStopPanel)
        {
            return;
        }

        // Points the payment notifier at this component and clears its pay type before the player
        // picks an option.
        PluyginNotify.instance.target = this;
        PluyginNotify.instance.payType = PluyginNotify.PAY_TYPE.NONE;

        var charName = UtilManager.EnumToString(Singleton<PlayerAccountManager>.instance.selectChar);
        int charLevel = dataManager.GetIntData(string.Format(DataKey.Level, charName));

        if (stageInfo.Life_Cost_Coin == 0 && stageInfo.Life_Cost_Jewel == 0)
        {
            contiue_pay_type = 0;
        }
        else if (stageInfo.Life_Cost_Coin > 0)
        {
            contiue_pay_type = 1;
            int maxCost = stageInfo.Life_Cost_Max;
            // The price grows by Life_Cost_Add per recorded death and is capped at Life_Cost_Max;
            // for example, Coin 100, Add 50 and DieTimes 3 give 200.
            int cost = stageInfo.Life_Cost_Coin + stageInfo.Life_Cost_Add * (dataManager.GetIntData(DataKey.DieTimes) - 1);
            contiue_pay_cost = cost > maxCost ? maxCost : cost;
        }
        else if (stageInfo.Life_Cost_Jewel > 0)
        {
            contiue_pay_type = 2;
            var priceInterval = Singleton<Platform>.instance.price_interval;
            // The Life_Cost values are 1-based indexes into price_interval. The computed price is
            // snapped down to the largest entry not above it; for the table 1, 2, 4, 6, 8, a base
            // of 2, an add of 1 and DieTimes 3 give 5, which snaps to 4. A price below the first
            // entry is raised to that entry, and one above every entry is kept before the cap.
            int maxCost = priceInterval[stageInfo.Life_Cost_Max - 1];
            int cost = priceInterval[stageInfo.Life_Cost_Jewel - 1] +
                       priceInterval[stageInfo.Life_Cost_Add - 1] * dataManager.GetIntData(DataKey.DieTimes);

            for (int i = 0; i < priceInterval.Count; i++)
            {
                if (priceInterval[i] > cost)
                {
                    cost = i > 0 ? priceInterval[i - 1] : priceInterval[0];
                    break;
                }
                if (priceInterval[i] == cost)
                {
                    break;
                }
            }

            contiue_pay_cost = cost >= maxCost ? maxCost : cost;
        }

        // Incremented after pricing, so each price uses the death count from before this death.
        int dieTimes = dataManager.GetIntData(DataKey.DieTimes) + 1;
        dataManager.SaveData(DataKey.DieTimes, dieTimes);
        pay_lifes = 0;

        // At level 30 the panel opens in its level-max form with no level-up price; otherwise
        // price_levelup_max is passed.
        if (charLevel == 30)
        {
            dieStopPanel.SetData(UIPopUpPanel_DieStop.PopUpType.LevelMax, ContinueRightEvent, ContinueLeftEvent, ContinueCloseEvent, contiue_pay_type, contiue_pay_cost, 0f);
        }
        else
        {
            dieStopPanel.SetData(UIPopUpPanel_DieStop.PopUpType.Normal, ContinueRightEvent, ContinueLeftEvent, ContinueCloseEvent, contiue_pay_type, contiue_pay_cost, Singleton<Platform>.instance.price_levelup_max);
        }
    }

    protected virtual void PlayDeathSound()
    {
    }

    #endregion

    #region Paid
    /// <summary>
    /// For types 0 and 1, the player's money must be strictly greater than the cost; revival
    /// happens first, then the money is taken, and too little money goes to the fail result. Jewel
    /// continues resolve at once in debug mode; otherwise they request an SMS payment for cost ×
    /// 100 and wait for PayResult.
    /// </summary>
    private void ContinueRightEvent(GameObject go)
    {
        if (contiue_pay_type == 0 || contiue_pay_type == 1)
        {
            if (Singleton<PlayerAccountManager>.instance.Money > contiue_pay_cost)
            {
                ContinueGameOK(go);
                Singleton<PlayerAccountManager>.instance.Money -= contiue_pay_cost;
            }
            else
            {
                ContinueCloseEvent(null);
            }
        }
        else
        {
            if (Singleton<Platform>.instance.pay_debug)
            {
                PayResult(true);
            }
            else
            {
                PluyginNotify.instance.payType = PluyginNotify.PAY_TYPE.BACK_TO_GAME;
                Singleton<Platform>.instance.smsPay("复活", "复活", contiue_pay_cost*100 + "", "");
            }
        }
        Debug.Log("Right Event : continue to game");
    }

    /// <summary>
    /// Spends one banked life, updates the life label through SendMessage on the panel tagged
    /// UIMainGamePanel, then revives.
    /// </summary>
    private void ContinueRightEventFree(GameObject go)
    {
        pay_lifes--;
        GameObject.FindWithTag("UIMainGamePanel").SendMessage("SetLifeLabel", pay_lifes);
        ContinueGameOK(go);
    }

    /// <summary>
    /// On success, a level-max purchase sets and saves the character level to 30 and reinitialises
    /// the player info. Any success then banks 2 lives and revives at once, so one payment covers
    /// this revival plus the next two deaths. Failure goes to the fail result.
    /// </summary>
    public void PayResult(bool result)
    {
        if (result)
        {
            Debug.Log("pay succes");
            if (PluyginNotify.instance.payType == PluyginNotify.PAY_TYPE.LEVEL_MAX)
            {
                Singleton<PlayerAccountManager>.instance.CharacterLevel = 30;
                var tempCharName = UtilManager.EnumToString(Singleton<PlayerAccountManager>.instance.selectChar);
                var dataManager = Singleton<DataManager>.instance;
                dataManager.SaveData(string.Format(DataKey.Level, tempCharName), 30);
                var charLevel = dataManager.GetIntData(
                    string.Format(DataKey.Level,
                    tempCharName));

                Immortal<InGamePlayManager>.instance.GetPlayerInfo.Init();
                Debug.Log("charName :" + tempCharName + "  charLevel :" + charLevel);
            }
            pay_lifes = 2;
            GameObject.FindWithTag("UIMainGamePanel").SendMessage("SetLifeLabel", pay_lifes);
            ContinueGameOK(PayResultObject);
        }
        else
        {
            Debug.Log("pay fail");

            Immortal<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT);
            Singleton<CommandManager>.instance.Excute(UIResultPanel.ResultFail);
        }
    }

    /// <summary>
    /// Counts two quest events and one revival, then cancels pending Invokes so scheduled damage or
    /// death steps cannot run after the revival.
    /// </summary>
    private void ContinueGameOK(GameObject go)
    {
        Singleton<QuestManager>.instance.GlobalQueckCheck(24000013, 1);
        Singleton<QuestManager>.instance.GlobalQueckCheck(24000026,1);
        Immortal<InGamePlayManager>.instance.GETResullectionCounter++;
        CancelInvoke();
        Resullection();
    }

    private void ContinueLeftEvent(GameObject go)
    {
        Debug.Log("Left Event : Level To Max");
        // The pay type is set before the payment starts, so PayResult knows to apply the level-max
        // reward; the clicked object is kept in PayResultObject for PayResult.
        PluyginNotify.instance.payType = PluyginNotify.PAY_TYPE.LEVEL_MAX;
        if (Singleton<Platform>.instance.pay_debug)
        {
            PayResult(true);
        }
        else
        {
            Singleton<Platform>.instance.smsPay("一键满级", "一键满级", "", "");
            PayResultObject = go;
        }
    }

    private void ContinueCloseEvent(GameObject go)
    {
        Debug.Log("Close Event : stop game died");
        Immortal<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT);
        Singleton<CommandManager>.instance.Excute(UIResultPanel.ResultFail);
    }

    #endregion

    private void DieEvent()
    {
        Action(CharacterAction.ACTION_DIE, DieComplete);
    }

    private void DieComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        ShowContinuePanel();
    }

    /// <summary>
    /// Runs every Update. During revival it only moves the character back in. Past the left or
    /// bottom boundary it kills at once, and a fall also adds to the per-character fall count.
    /// Otherwise, unless the bonus map has stopped movement, it eases x toward 0 at 1 unit per
    /// second, or at the horse speed when that is above 1; at speed 3 and a delta of 0.02, that is
    /// 0.06 per frame, and MoveTowards never overshoots 0.
    /// </summary>
    private void KindOfDeath()
    {
        if (DieConfirm())
        {
            return;
        }

        if (isResullectionState)
        {
            ResullectionAppearance();
            return;
        }

        bool isFallen = Position.y < deathBoundaryY;
        if (Position.x < deathBoundaryX || isFallen)
        {
            InstanDeath();
            if (isFallen)
            {
                Singleton<DataManager>.instance.AddIntData(string.Format(DataKey.FallDeathCount, Singleton<PlayerAccountManager>.instance.selectChar), 1);
            }
        }
        else if (!GETIsMoveStopFromBonusMap)
        {
            var playManager = Immortal<InGamePlayManager>.instance;
            if (Position.x != 0f && !isHolding && !playManager.GETIsYupoDashAttackState && !playManager.GETIsPlayerFlagEvent)
            {
                float step = horseMoveSpeedFromBonusMap > 1f
                    ? horseMoveSpeedFromBonusMap * Time.deltaTime
                    : Time.deltaTime;
                PositionX = Mathf.MoveTowards(Position.x, 0f, step);
            }
        }
    }

    #region Attack

    /// <summary>
    /// HoldOffCommand runs before every other check, so a press during a hold still reaches the
    /// boss's counter even when the attack is refused.
    /// </summary>
    public virtual void PlayAttack()
    {
        HoldOffCommand();

        if (DieConfirm() || isHorseEvent)
        {
            return;
        }

        if (isActionSwitch)
        {
            isAttack = true;
            PlayAttackAnimation();
        }
    }

    /// <summary>
    /// From the run state it starts the combo. In the air it allows one attack for the first jump
    /// and one for the second. Presses in other states play nothing, but PlayAttack has already set
    /// isAttack, which is how a press during an attack queues the next combo hit.
    /// </summary>
    public void PlayAttackAnimation()
    {
        if (isChargeAttackBySuperAttack)
        {
            ChargeAttack();
            return;
        }

        if (Singleton<DataManager>.instance.Chapter == 0)
        {
            Immortal<TutorialAction>.instance.TutorialStateAction();
        }

        switch (GETCurrentState)
        {
            case CharacterState.STATE_RUN:
                PlayerAttack(CharacterAction.ACTION_ATTACK1, AttackComplete, AttackTrigger);
                break;

            case CharacterState.STATE_JUMP1:
            case CharacterState.STATE_JUMP2:
            case CharacterState.STATE_JUMPDOWN:
                if (isJump2)
                {
                    if (isDoNotJumpAttack2)
                    {
                        return;
                    }
                    isDoNotJumpAttack2 = true;
                    Jump2AttackOfBehavior();
                    Action(CharacterAction.ACTION_JUMP2ATTACK, JumpComplete, AttackTrigger);
                }
                else
                {
                    if (isDoNotJumpAttack1)
                    {
                        return;
                    }
                    isDoNotJumpAttack1 = true;
                    Action(CharacterAction.ACTION_JUMP1ATTACK, JumpComplete, AttackTrigger);
                }
                break;
        }
    }

    protected virtual void Jump2AttackOfBehavior()
    {
    }

    /// <summary>
    /// Clearing isAttack means each further hit needs a new press. The weapon collider is switched
    /// to a trigger, and any completion handler left on the weapon animator is fired with its
    /// current clip before the new action starts. For the third hit, the event handler is replaced
    /// with LastAttackTrigger after Action has set its own.
    /// </summary>
    private void PlayerAttack(CharacterAction action, Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> animationComplete = null, Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> animationTrigger = null)
    {
        isAttack = false;

        var weaponCollider = GETWeapon.collider2D;
        if (weaponCollider && !weaponCollider.isTrigger)
        {
            weaponCollider.isTrigger = true;
        }

        var weaponAnimator = GETWeaponAnimator;
        if (weaponAnimator.AnimationCompleted != null)
        {
            weaponAnimator.AnimationCompleted(weaponAnimator, weaponAnimator.CurrentClip);
        }

        Action(action, animationComplete, animationTrigger);

        if (action == CharacterAction.ACTION_ATTACK3)
        {
            GETAnimator.AnimationEventTriggered = LastAttackTrigger;
        }
    }

    protected virtual void LastAttackTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        AttackTrigger(arg1, arg2, arg3);
    }

    /// <summary>
    /// The frame's eventInt selects the sound; values outside SoundList, such as -1, play nothing.
    /// </summary>
    protected virtual void AttackTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        int soundIndex = arg2.frames[arg3].eventInt;
        if (soundIndex >= 0 && soundIndex < SoundList.Length)
        {
            currentPlaySoundIndex = soundIndex;
            AttackSound();
        }
    }

    public void AttackComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        if (!isAttack)
        {
            return;
        }

        // Casts the current state to an action and adds one, so the combo follows the numbering of
        // the two enums. Once ATTACK3 is reached, AttackComplete is no longer reattached, which
        // ends the chain.
        PlayerAttack((CharacterAction)GETCurrentState + 1, null, AttackTrigger);
        if (GETCurrentState != CharacterState.STATE_ATTACK3)
        {
            GETAnimator.AnimationCompleted = AttackComplete;
        }
    }

    #endregion

    #region Jump

    /// <summary>
    /// Checks run in order: boss hold counter, death, game not running (unless a game-clear event
    /// is on), locked input, then horse or normal jump. A held character cannot jump, and during
    /// revival the body is made dynamic so the jump impulse can move it.
    /// </summary>
    public virtual void PlayJump()
    {
        HoldOffCommand();

        if (DieConfirm())
        {
            return;
        }

        var playManager = Immortal<InGamePlayManager>.instance;
        if (!playManager.GETAllGameStateRun && !playManager.GETGameClearEvent)
        {
            return;
        }

        if (!isActionSwitch)
        {
            return;
        }

        if (isHorseEvent)
        {
            if (!isJump1)
            {
                PlayHorseJump();
            }
        }
        else if (!isHolding)
        {
            if (isResullectionState)
            {
                rigidbody2D.isKinematic = false;
            }
            PlayJumpAnimation();
        }
    }

    /// <summary>
    /// Refuses a jump only when airborne with both jumps used. Ground and attack states start the
    /// first jump; jump, air-attack and fall states allow a single second jump.
    /// </summary>
    public void PlayJumpAnimation()
    {
        if (!isGrounded && isJump1 && isJump2)
        {
            return;
        }

        if (Singleton<DataManager>.instance.Chapter == 0)
        {
            Immortal<TutorialAction>.instance.TutorialStateAction();
        }

        switch (GETCurrentState)
        {
            case CharacterState.STATE_IDLE:
            case CharacterState.STATE_ATTACK1:
            case CharacterState.STATE_ATTACK2:
            case CharacterState.STATE_ATTACK3:
            case CharacterState.STATE_RUN:
                PlayJump1Action();
                break;

            case CharacterState.STATE_JUMP1:
            case CharacterState.STATE_JUMP1ATTACK:
            case CharacterState.STATE_JUMPDOWN:
                if (!isJump2)
                {
                    PlayJump2Action();
                }
                break;
        }
    }

    private void PlayJump1Action()
    {
        if (isResullectionState)
        {
            // Normally the upward impulse comes from Jump1Trigger at the animation's event frame;
            // during revival that trigger skips it, so it is applied here at once.
            UtilManager.TakeKnockBack(gameObject, KnockBackDir.KnockBack_Up, 0f, pc1JumpHeight);
        }

        isJump1 = true;
        Action(CharacterAction.ACTION_JUMP1, JumpComplete, Jump1Trigger);

        // The dust effect is created once and reused for every jump. It is placed only when a
        // ground probe hits and hides itself when its animation completes.
        if (jumpEffectAnimator == null)
        {
            baseJumpXPosition = jumpEffectShowX;
            var jumpEffectPos = Vector3.right * jumpEffectShowX + Vector3.up * (transform.position.y - jumpEffectShowY);
            jumpEffectAnimator = Immortal<EffectManager>.instance.ShowEffect("Public_Jump", jumpEffectPos, 1, update:null, last:null).GetComponent<tk2dSpriteAnimator>();
            jumpSprite = jumpEffectAnimator.GetComponent<tk2dSprite>();
            jumpSprite.SortingOrder = GETSprite.SortingOrder - 1;
        }

        if (!isJumpGrounded)
        {
            return;
        }

        // Left of x = 0, the effect's x field is shifted by the character's x; otherwise it
        // returns to the value saved when the effect was first created.
        if (transform.position.x < 0f)
        {
            jumpEffectShowX = transform.position.x + jumpEffectShowX;
        }
        else
        {
            jumpEffectShowX = baseJumpXPosition;
        }

        jumpSprite.SortingOrder = GETSprite.SortingOrder - 1;

        var jumpEffectObject = jumpEffectAnimator.gameObject;
        jumpEffectObject.transform.position = Vector3.right * jumpEffectShowX + Vector3.up * (transform.position.y - jumpEffectShowY);
        jumpEffectObject.SetActive(true);
        jumpEffectAnimator.Play();
        jumpEffectAnimator.AnimationCompleted = (animator, clip) => animator.gameObject.SetActive(false);
    }

    protected virtual void PlayJump2Action()
    {
        isJump2 = true;
        UtilManager.TakeKnockBack(gameObject, KnockBackDir.KnockBack_Up, 0f, pc2JumpHeight);
        Action(CharacterAction.ACTION_JUMP2, JumpComplete);
    }

    private void Jump1Trigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        if (!isResullectionState)
        {
            UtilManager.TakeKnockBack(gameObject, KnockBackDir.KnockBack_Up, 0f, pc1JumpHeight);
        }
    }

    private void JumpComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        JumpDown();
    }

    /// <summary>
    /// Skips only when a fall is already under way and the character is held.
    /// </summary>
    protected void JumpDown()
    {
        if (isJumpDown && isHolding)
        {
            return;
        }

        Action(CharacterAction.ACTION_JUMPDOWN);
        isJumpDown = true;
    }

    /// <summary>
    /// Uses horseJumpHeightValue for both arguments of the knockback. isJump1 blocks another horse
    /// jump until RunState clears it on landing.
    /// </summary>
    private void PlayHorseJump()
    {
        isJump1 = true;
        UtilManager.TakeKnockBack(gameObject, KnockBackDir.KnockBack_Up, horseJumpHeightValue, horseJumpHeightValue);
        Action(CharacterAction.ACTION_HORSEJUMP);
    }

    #endregion

    #region Skill

    private bool IsSkillAttackBlocked()
    {
        return DieConfirm() || isHolding || isHorseEvent || !isActionSwitch ||
               !Immortal<InGamePlayManager>.instance.GETAllGameStateRun ||
               GETCurrentState == CharacterState.STATE_DAMAGED ||
               GETCurrentState == CharacterState.STATE_DAMAGED_B;
    }

    /// <summary>
    /// Allows one use per skill cooldown, tracked by the isTutorialSkillEvent flag that the delayed
    /// SkillAttackTutorialDelay clears. It refills the button's inactive overlay when it is below
    /// 0.2 and takes the skill's SP without checking whether enough is left.
    /// </summary>
    public void PlaySkillAttackTutorial()
    {
        if (IsSkillAttackBlocked() || isTutorialSkillEvent)
        {
            return;
        }

        isTutorialSkillEvent = true;

        var inActiveSprite = UITutorialStates.gamePanel.skillButton.transform.FindChild("InActive").GetComponent<UISprite>();
        if (inActiveSprite.fillAmount < 0.2f)
        {
            inActiveSprite.fillAmount = 1f;
        }

        Invoke("SkillAttackTutorialDelay", m_SkillInfo.CoolTime);
        GETStatInfo.GetMANA -= m_SkillInfo.UseSP;
        Action(CharacterAction.ACTION_SKILLATTACK, ShowSkillEffectAttackComplete, ShowSkillEffectAttackTrigger);
        Singleton<CommandManager>.instance.Excute(UISkillAttackButton.mStringActiveAttack);

        if (Singleton<DataManager>.instance.Chapter == 0)
        {
            Immortal<TutorialAction>.instance.TutorialStateAction();
        }
    }

    private void SkillAttackTutorialDelay()
    {
        CancelInvoke("SkillAttackTutorialDelay");
        isTutorialSkillEvent = false;
    }

    /// <summary>
    /// The availability command's result decides whether the skill can fire, then SP must cover
    /// UseSP. The tutorial step advances in chapter 0 even when the skill did not fire.
    /// </summary>
    public void PlaySkillAttack()
    {
        if (IsSkillAttackBlocked())
        {
            return;
        }

        var commandManager = Singleton<CommandManager>.instance;
        if (commandManager.Excute(UISkillAttackButton.mStringAvailable))
        {
            if (GETStatInfo.GetMANA < m_SkillInfo.UseSP)
            {
                return;
            }

            Singleton<QuestManager>.instance.GlobalQueckCheck(24000004, 1);
            Singleton<QuestManager>.instance.GlobalQueckCheck(24000017, 1);
            GETStatInfo.GetMANA -= m_SkillInfo.UseSP;
            Action(CharacterAction.ACTION_SKILLATTACK, ShowSkillEffectAttackComplete, ShowSkillEffectAttackTrigger);
            commandManager.Excute(UISkillAttackButton.mStringActiveAttack);
        }

        if (Singleton<DataManager>.instance.Chapter == 0)
        {
            Immortal<TutorialAction>.instance.TutorialStateAction();
        }
    }

    protected virtual void ShowSkillEffectAttackComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
    }

    /// <summary>
    /// Plays the frame's sound like AttackTrigger; when a super attack has switched on charge
    /// attacks, each event frame also fires a charge projectile.
    /// </summary>
    protected virtual void ShowSkillEffectAttackTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        int soundIndex = arg2.frames[arg3].eventInt;
        if (soundIndex >= 0 && soundIndex < SoundList.Length)
        {
            currentPlaySoundIndex = soundIndex;
            AttackSound();
        }

        if (isChargeAttackBySuperAttack)
        {
            ShowChargeAttack(arg1, arg2, arg3);
        }
    }

    /// <summary>
    /// The element value is read from equipment slot 0 on first use and kept afterwards. Values 1
    /// to 3 choose a swing sound; any other value plays none.
    /// </summary>
    public virtual void AttackSound()
    {
        if (pcEquipWeaponInfo == null)
        {
            pcEquipWeaponInfo = Singleton<EquipItemManager>.instance[0];
            elementTypeValue = pcEquipWeaponInfo.miValue[23];
        }

        switch (elementTypeValue)
        {
            case 1:
                Immortal<AudioManager>.instance.PlaySound("FireWeaponSwing", false);
                break;
            case 2:
                Immortal<AudioManager>.instance.PlaySound("ElectricalWeaponSwing", false);
                break;
            case 3:
                Immortal<AudioManager>.instance.PlaySound("IceWeaponSwing", false);
                break;
        }
    }

    /// <summary>
    /// The tutorial uses a fixed item and costs no SP. Items whose name contains "No" do nothing.
    /// Cut-in items fire only from the run state and show a dark background, the super-attack panel
    /// and a background stop; other items show an effect. The tutorial step advances even when the
    /// attack is refused.
    /// </summary>
    public void PlaySuperAttack()
    {
        var dataManager = Singleton<DataManager>.instance;
        bool isTutorial = dataManager.Chapter == 0 && dataManager.GETGameMode != GameMode.Infinity;

        if (GETCurrentState != CharacterState.STATE_DIE &&
            GETCurrentState != CharacterState.STATE_DAMAGED &&
            GETCurrentState != CharacterState.STATE_DAMAGED_B &&
            !isHorseEvent && !isHolding && isActionSwitch &&
            Immortal<InGamePlayManager>.instance.GETAllGameStateRun)
        {
            EquipItemInfo superAttackItem = isTutorial
                ? dataManager.GetEquipItemInfo(6000001, 1)
                : Singleton<EquipItemManager>.instance[2];

            if (superAttackItem.name.Contains("No"))
            {
                return;
            }

            var commandManager = Singleton<CommandManager>.instance;
            if (commandManager.Excute(UISuperAttackButton.mStringAvailable) &&
                (GETCurrentState == CharacterState.STATE_RUN || !superAttackItem.isCutin))
            {
                int manaCost = superAttackItem.miValue[7];
                if (!isTutorial && GETStatInfo.GetMANA < manaCost)
                {
                    return;
                }

                Singleton<QuestManager>.instance.GlobalQueckCheck(24000005, 1);
                Singleton<QuestManager>.instance.GlobalQueckCheck(24000018, 1);

                if (!isTutorial)
                {
                    GETStatInfo.GetMANA -= manaCost;
                }

                if (superAttackItem.isCutin)
                {
                    Immortal<EffectManager>.instance.ShowEffect("PC_DarkBackground", Position, 1, update:null, last:null);
                    Immortal<UIManager>.instance.ShowPanel(UI_PANEL.SUPERATTACK_PANEL, false, false);
                    Immortal<UtilManager>.instance.GameBackGroundFlowStop(true, 1f, true);
                }
                else
                {
                    Immortal<EffectManager>.instance.ShowEffect("PC_SuperAttack", Position, 1, update:null, last:null);
                }

                commandManager.Excute(UISuperAttackButton.mStringActiveAttack);
            }
        }

        if (isTutorial)
        {
            Immortal<TutorialAction>.instance.TutorialStateAction();
        }
    }

    #endregion

    /// <summary>
    /// Freezes the body and weapon animations and the scroll, then plays the ring and radiation
    /// tweens over horesEffectTime. The ring's finish calls ShowHorseEvent, which resumes play.
    /// </summary>
    void BeginHorseEvent()
    {
        ResetAttack();
        GETAnimator.Pause();
        GETWeaponAnimator.Pause();

        Immortal<UtilManager>.instance.GameBackGroundFlowStop(true, 1f, true);
        Immortal<AudioManager>.instance.PlaySound("HorseHowling", false);

        var effectManager = Immortal<EffectManager>.instance;

        var horseRing = effectManager.ShowEffect("HorseRing", Position, 1, update:null, last:null);
        var horseRadiation = effectManager.ShowEffect("HorseRadioation", Position, 1, update:null, last:null);

        var ringTweener = horseRing.GetComponent<UITweener>();
        var radiationTweeners = horseRadiation.GetComponents<UITweener>();

        NGUIHelper.ResetUITween(ringTweener, true, true, horesEffectTime, true);
        ringTweener.onFinished.Add(new EventDelegate(ShowHorseEvent));

        for (int i = 0; i < radiationTweeners.Length; i++)
        {
            NGUIHelper.ResetUITween(radiationTweeners[i], true, false, horesEffectTime, true);
        }

        StartCoroutine(HorseEffectAlphaEvent(ringTweener));
        StartCoroutine(HorseEffectAlphaEvent(radiationTweeners[0]));
    }

    /// <summary>
    /// Waits half the tween's duration, then fades the sprite out over the other half; for a
    /// duration of 0.5, it waits 0.25 seconds and fades for 0.25.
    /// </summary>
    IEnumerator HorseEffectAlphaEvent(UITweener tweener)
    {
        var sprite = tweener.GetComponent<tk2dSprite>();
        GETColor = Color.white;

        float halfTime = tweener.duration * 0.5f;
        yield return new WaitForSeconds(halfTime);
        TK2DHelper.SpriteSubAlpha(sprite, halfTime, null, false);
    }

    /// <summary>
    /// If an end is already scheduled, the horse is already active: the end is cancelled and
    /// rescheduled, which extends the sprint. Otherwise it lowers the ground check by one unit,
    /// attaches the horse and barrier, and stacks the sprites as horse, body, weapon, barrier, then
    /// speed line.
    /// </summary>
    void ShowHorseEvent()
    {
        GETAnimator.Resume();
        GETWeaponAnimator.Resume();

        var effectManager = Immortal<EffectManager>.instance;
        if (IsInvoking("EndHorseEvent"))
        {
            CancelInvoke("EndHorseEvent");
        }
        else
        {
            GETPCGround.localPosition += Vector3.down * 1;
            isHorseEvent = true;

            var trans = transform;

            var horseEffect = effectManager.ShowEffect("Horse", trans.position , 1, update:null, last:null);
            var barrierEffect = effectManager.ShowEffect("HorseBarrier", trans.position, 1, update:null, last:null);
            var speedLineEffect = effectManager.ShowEffect("HorseSpeedLine", trans.position, 1, update:null, last:null);

            GETSprite.SortingOrder = horseEffect.GetComponent<tk2dSprite>().SortingOrder + 1;
            GETWeaponSprite.SortingOrder = GETSprite.SortingOrder + 1;
            barrierEffect.GetComponent<tk2dSprite>().SortingOrder = GETWeaponSprite.SortingOrder + 1;
            speedLineEffect.GetComponent<tk2dSprite>().SortingOrder = barrierEffect.GetComponent<tk2dSprite>().SortingOrder + 1;

            horseEffect.transform.parent = trans;
            barrierEffect.transform.parent = trans;

            Action(CharacterAction.ACTION_HORSERUN);
        }

        Immortal<UtilManager>.instance.GameBackGroundFlowStart(false, 1f);
        Immortal<CustomTimeManager>.instance.SetGameSpeed(GameSpeed.X2_5);

        effectManager.HideEffect("HorseRadioation", true);
        effectManager.HideEffect("HorseRing", true);

        // The duration is the horse item's value plus the equipment bonus, multiplied by
        // Time.timeScale as read now; Invoke counts scaled time, so 6 seconds at a scale of 2.5
        // gives 15 scaled seconds, or about 6 real seconds.
        Invoke("EndHorseEvent",
            (Singleton<DataManager>.instance.GetItemInfo("Horse").miValue[1] +
             Singleton<EquipItemManager>.instance.AddSprintTime) * Time.timeScale);

        HorseMoveEventStart();
    }

    private void HorseMoveEventStart()
    {
        Immortal<InGamePlayManager>.instance.GETCamera.CameraShakeOnOff(true);
        StartCoroutine("HorseMoveEvent");
    }

    /// <summary>
    /// Moves right at 2 units per second until past half the camera's x, pauses 1.2 seconds, then
    /// drifts back at 0.5 units per second to x = 0; with the camera at x 6, the push ends at x 3.
    /// </summary>
    private IEnumerator HorseMoveEvent()
    {
        var wantPosx = Immortal<InGamePlayManager>.instance.GETCamera.transform.position.x * 0.5f;

        while (this.PositionX <= wantPosx)
        {
            yield return null;
            PositionX += 2f * Time.deltaTime;
        }

        yield return new WaitForSeconds(1.2f);

        while (PositionX > 0f)
        {
            yield return null;
            PositionX -= 0.5f * Time.deltaTime;
        }
    }

    void HorseMoveEnvetStop()
    {
        Immortal<InGamePlayManager>.instance.GETCamera.CameraShakeOnOff(false);
    }

    /// <summary>
    /// Restores the ground check, starts the post-sprint invincibility blink, returns game speed to
    /// X1 and starts a fall before clearing the horse flag and hiding the horse effects.
    /// </summary>
    void EndHorseEvent()
    {
        Immortal<AudioManager>.instance.StopSound("HorseHoofSound");
        Immortal<AudioManager>.instance.StopSound("HorseHoofNoWindSound");
        HorseMoveEnvetStop();
        ResetAttack();
        GETPCGround.localPosition = baseGroundCheckPos;
        StartInvincibility();
        Immortal<CustomTimeManager>.instance.SetGameSpeed(GameSpeed.X1);
        JumpDown();
        isHorseEvent = false;

        var effectManager = Immortal<EffectManager>.instance;
        effectManager.HideEffect("Horse", true);
        effectManager.HideEffect("HorseBarrier", true);
        effectManager.HideEffect("HorseSpeedLine", true);
    }

    /// <summary>
    /// Gives the horse its own physics body if it has none, plays its run, turns on its weapon
    /// collider, detaches it from the character and moves it right at twice the bonus-map speed
    /// until it passes x = 20.
    /// </summary>
    IEnumerator horseAutoRunFromBonusMap()
    {
        var horseAnimator = GETHorse.GetComponent<tk2dSpriteAnimator>();
        if (GETHorse.rigidbody2D == null)
        {
            GETHorse.AddComponent<Rigidbody2D>().fixedAngle = true;
        }

        if (horseAnimator)
        {
            horseAnimator.Play("Horse_Run");
        }
        GETHorse.transform.FindChild("Weapon").GetComponent<BoxCollider2D>().enabled = true;
        GETHorse.transform.parent = null;
        while(GETHorse.transform.position.x <= 20f)
        {
            GETHorse.transform.position += Vector3.right * (horseMoveSpeedFromBonusMap*2f) * Time.deltaTime;
            yield return null;
        }
    }

    public void StartInvincibility()
    {
        isDamagedSwitch = true;
        DamagedAfterAction();
    }

    public void GameClearVictoryEvent(float waitTime = 0)
    {
        StartCoroutine("BossClear", waitTime);
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so the delay is measured before timeScale is reset to 1.
    /// Victory is reported only if the character still has health.
    /// </summary>
    IEnumerator BossClear(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        
        Time.timeScale = 1f;

        if (GETStatInfo.health > 0)
        {
            Immortal<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT);
            Singleton<CommandManager>.instance.Excute(UIResultPanel.ResultVictory);
        }
    }

    /// <summary>
    /// Keyboard mapping: Space jumps, Semicolon uses the skill, K uses the super attack, and
    /// pressing and releasing L start and release the charge attack.
    /// </summary>
    void KeyBoardEvent()
    {
        if (isActionSwitch && Time.timeScale != 0)
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                PlayJump();
            }

            if (Input.GetKeyDown(KeyCode.Semicolon))
            {
                PlaySkillAttack();
            }

            if (Input.GetKeyDown(KeyCode.K))
            {
                PlaySuperAttack();
            }

            if (Input.GetKeyDown(KeyCode.L))
            {
                PadAttackDown();
            }

            if (Input.GetKeyUp(KeyCode.L))
            {
                PadAttackUP();
            }
        }
    }

    /// <summary>
    /// While the game runs, a held character has the hold action reissued every frame. When a death
    /// happens during a boss-scene event, DieEventStart runs once, guarded by isBossSceneEvent.
    /// KindOfDeath runs every frame in all cases.
    /// </summary>
    protected override void Update()
    {
        base.Update();

        if (!DieConfirm() && Immortal<InGamePlayManager>.instance.GETAllGameStateRun)
        {
            if (isHolding)
            {
                Action(CharacterAction.ACTION_HOLD);
            }
        }
        else if (DieConfirm() && Immortal<InGamePlayManager>.instance.GETIsBossSceneEvent && !isBossSceneEvent)
        {
            isBossSceneEvent = true;
            DieEventStart();
        }
        
        KindOfDeath();
    }

    protected override void RunTimeEvent()
    {
        base.RunTimeEvent();

        RunState();

        if (isCharge && !isHorseEvent)
        {
            Charge();
            UpdateChargePosition();
        }
    }

    /// <summary>
    /// On game clear the attack is reset, the character is made invincible and falls back to idle.
    /// During a boss scene with no super attack active, a stopped scroll means idle, and otherwise
    /// the character runs on the ground or falls in the air.
    /// </summary>
    protected override void AllGameStopEvent()
    {
        base.AllGameStopEvent();

        if (Immortal<InGamePlayManager>.instance.GETGameClearEvent)
        {
            ResetAttack();
            isDamagedSwitch = true;
            BossAppearedInEvent();
        }
        else if (Immortal<InGamePlayManager>.instance.GETIsBossSceneEvent &&
                 !Immortal<InGamePlayManager>.instance.GETIsSuperAttackState)
        {
            if (FlowSpeed.flowSpeedMultiple <= 0)
            {
                BossAppearedInEvent();
            }
            else if (isGrounded)
            {
                RunState();
            }
            else
            {
                JumpDown();
            }
        }
    }

    private void BossAppearedInEvent()
    {
        if (isGrounded)
        {
            isJump1 = false;
            isJump2 = false;
            isJumpDown = false;

            if (!GETAnimator.Playing || GETCurrentState == CharacterState.STATE_RUN)
            {
                if (!DieConfirm())
                {
                    Action(CharacterAction.ACTION_IDLE);
                }
            }
        }
    }

    /// <summary>
    /// Starting from 1, red drops 0.1 per frame while it is at least 0.4, reaching about 0.3, then
    /// climbs while it is at most 0.8, reaching about 0.9, and repeats. When isCharge clears, red
    /// returns to 1.
    /// </summary>
    IEnumerator ChargeColor()
    {
        bool isDown = true;
        while (isCharge)
        {
            yield return null;
            if (isDown)
            {
                if (mColor.r >= CHARGE_COLOR_LOW)
                {
                    mColor.r -= chargeRedColorControl;
                }
                else
                {
                    isDown = false;
                }
            }
            else
            {
                if (mColor.r <= CHARGE_COLOR_HIGH)
                {
                    mColor.r += chargeRedColorControl;
                }
                else
                {
                    isDown = true;
                }
            }

            GETColor = mColor;
        }

        mColor.r = 1f;
        GETColor = mColor;
    }

    /// <summary>
    /// Only in the hold state, it sends HoldingCounter to the boss without requiring a receiver.
    /// </summary>
    void HoldOffCommand()
    {
        if (GETCurrentState == CharacterState.STATE_HOLD)
        {
            UtilManager.CallFunctionFromTarget(Immortal<InGamePlayManager>.instance.GETBoss, "HoldingCounter", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// ResetAttack first so both charge timers start at this press, then attacks. Charging is
    /// enabled except on the summon-bitball bonus stage.
    /// </summary>
    void PadAttackDown()
    {
        if (!Immortal<InGamePlayManager>.instance.GETAllGameStateRun)
        {
            return;
        }

        ResetAttack();
        PlayAttack();

        if (Immortal<InGamePlayManager>.instance.GETCurrentStageInfo.BonusType != BonusSelectType.EVENT_SUMMON_BITBALL)
        {
            isCharge = true;
        }
    }

    void PadAttackUP()
    {
        ChargeAttack();
    }

    /// <summary>
    /// Keeps the charge effect on the character. Once chargeFullSetTime has passed, the full-charge
    /// effect is shown on the first frame and moved on later frames, and is drawn above the weapon.
    /// </summary>
    void UpdateChargePosition()
    {
        Immortal<EffectManager>.instance.UpdateEffectPosition("PC_Charge", Position);

        if (Time.time - chargeFullStartTime >= chargeFullSetTime)
        {
            if (isChargeFull)
            {
                Immortal<EffectManager>.instance.UpdateEffectPosition("PC_ChargeFull", Position);
            }
            else
            {
                chargeFull = Immortal<EffectManager>.instance.ShowEffect("PC_ChargeFull", Position, 1, update:null, last:null);
            }

            if (chargeFull != null)
            {
                if (chargeFullSprite == null)
                {
                    chargeFullSprite = chargeFull.GetComponent<tk2dSprite>();
                }
                if (chargeFullSprite != null)
                {
                    chargeFullSprite.SortingOrder = GETWeaponSprite.SortingOrder + 1;
                }
            }

            isChargeFull = true;
        }
    }

    /// <summary>
    /// The visual charge begins only after chargeSetTime has passed since the last reset and starts
    /// just once per charge.
    /// </summary>
    void Charge()
    {
        if (!isChargeStart)
        {
            if (Time.time - chargeStartTime >= chargeSetTime)
            {
                isCharge = true;
                isChargeStart = true;

                StartCoroutine(ChargeColor());
                Immortal<AudioManager>.instance.PlaySound("Charge", false);
                Immortal<EffectManager>.instance.ShowEffect("PC_Charge", Position, 1, update: null, last: null);
            }
        }
    }

    /// <summary>
    /// On release: without full charge or the super-attack mode, it only resets. On the ground it
    /// fires only from the run state, using the ATTACK1 chain in super-attack mode and
    /// m_ChargeAction otherwise; in any other grounded state it aborts. In the air it uses the
    /// first air attack. Every event frame of the chosen animation then calls ShowChargeAttack.
    /// </summary>
    void ChargeAttack()
    {
        if (isChargeFull || isChargeAttackBySuperAttack)
        {
            Singleton<QuestManager>.instance.GlobalQueckCheck(24000003, 1);
            Singleton<QuestManager>.instance.GlobalQueckCheck(24000016,1);

            if (isGrounded)
            {
                if (GETCurrentState == CharacterState.STATE_RUN)
                {
                    if (isChargeAttackBySuperAttack)
                    {
                        PlayerAttack(CharacterAction.ACTION_ATTACK1, ChargeAttackComplete);
                    }
                    else
                    {
                        PlayerAttack(m_ChargeAction);
                    }
                }
                else
                {
                    ResetAttack();
                    return;
                }
            }
            else
            {
                Action(CharacterAction.ACTION_JUMP1ATTACK);
            }

            GETAnimator.AnimationEventTriggered = ShowChargeAttack;
        }

        ResetAttack();
    }

    /// <summary>
    /// Spawns the projectile at chargeAttackStartPos, by default (2, 0.09) from the character,
    /// gives it the charge-attack damage and pushes it right with chargeAttackForcePower, then
    /// swaps the charge loop sound for the fire sound.
    /// </summary>
    protected virtual void ShowChargeAttack(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        AttackTrigger(arg1, arg2, arg3);

        var effect = Immortal<EffectManager>.instance.ShowDamageEffect("PC_ChargeAttack", Position + chargeAttackStartPos);
        if (effect)
        {
            effect.SetDamage(GETStatInfo.GetChargeAttack);
            effect.rigidbody2D.AddForce(Vector2.right * chargeAttackForcePower);
        }

        Immortal<AudioManager>.instance.StopSound("Charge");
        Immortal<AudioManager>.instance.PlaySound("ChargeAttackFire", false);
    }

    /// <summary>
    /// Same chaining as AttackComplete, but keeps ShowChargeAttack as the event handler so every
    /// hit of the combo fires a projectile.
    /// </summary>
    void ChargeAttackComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        if (isAttack)
        {
            PlayerAttack((CharacterAction)GETCurrentState + 1);
            if (GETCurrentState != CharacterState.STATE_ATTACK3)
            {
                GETAnimator.AnimationCompleted = ChargeAttackComplete;
            }
            GETAnimator.AnimationEventTriggered = ShowChargeAttack;
        }
    }

    #region Resullection

    /// <summary>
    /// Stops every coroutine on this component, including SP recovery and horse movement. It turns
    /// off the ground collider, makes the body kinematic and places the character 0.1 right of the
    /// death boundary at start height, so x = -2.9 for the default boundary. The blink started here
    /// keeps running until ResullectionPowerTimeComplete.
    /// </summary>
    void Resullection()
    {
        StopAllCoroutines();
        Action(CharacterAction.ACTION_RUN);

        GetGroundCollider.SetActive(false);

        Immortal<AudioManager>.instance.PauseBGM(false);
        rigidbody2D.isKinematic = true;

        isActionSwitch = true;
        isDamagedSwitch = true;
        Position = Vector3.right * (PCBehavior.deathBoundaryX + .1f) + Vector3.up * Immortal<InGamePlayManager>.instance.GETPlayerStartPos.y;
        isResullectionState = true;
        GETStatInfo.Resullection();

        if (!Immortal<InGamePlayManager>.instance.GETGameClearEvent)
        {
            Immortal<UtilManager>.instance.GameBackGroundFlowStart(true, 1f);
        }

        damageAlphaEventCount = 0;
        GETColor = Color.white;
        DamageAlphaShowDown();
    }

    /// <summary>
    /// Clamps the character to start height if it drops below it, walks it right at
    /// resullectionMoveSpeed, which takes about 1 second from x -2.9 at speed 3, and on first
    /// reaching x ≥ 0 marks it living and starts the end-of-revival check once.
    /// </summary>
    void ResullectionAppearance()
    {
        if (transform.position.y < Immortal<InGamePlayManager>.instance.GETPlayerStartPos.y)
        {
            if (rigidbody2D)
            {
                rigidbody2D.isKinematic = true;
            }
            transform.position = Vector3.right * transform.position.x + Vector3.up * Immortal<InGamePlayManager>.instance.GETPlayerStartPos.y;
        }

        if (PositionX <= 0f)
        {
            PositionX += resullectionMoveSpeed * Time.deltaTime;
        }

        if (Position.x >= 0)
        {
            if (!isLiving)
            {
                isLiving = true;  
                StartCoroutine(ResullectionGamePossibleStateConfirm());
            }
        }
    }

    /// <summary>
    /// On game clear, revival ends at once. Otherwise it waits resullectionPowerTime, then for the
    /// character to be grounded with nothing reported at the Front point.
    /// </summary>
    IEnumerator ResullectionGamePossibleStateConfirm()
    {
        if (Immortal<InGamePlayManager>.instance.GETGameClearEvent)
        {
            ResullectionPowerTimeComplete();
            yield break;
        }

        yield return new WaitForSeconds(resullectionPowerTime);

        while (!isGrounded || GroundCheck(m_FrontTrans.position))
        {
            yield return null;
        }

        ResullectionPowerTimeComplete();
    }

    /// <summary>
    /// Lifts the character 0.25 above start height before turning the collider and physics back on.
    /// Setting the counter to the limit and cancelling pending blink calls by name stops the
    /// revival blink; SetDefaultColor then clears invincibility. On game clear, victory follows
    /// after 3 seconds.
    /// </summary>
    void ResullectionPowerTimeComplete()
    {
        isResullectionState = false;
        Position = Vector3.right * Position.x + Vector3.up * (Immortal<InGamePlayManager>.instance.GETPlayerStartPos.y + 0.25f);

        GetGroundCollider.SetActive(true);

        if (rigidbody2D)
            rigidbody2D.isKinematic = false;

        isActionSwitch = true;
        isDamagedSwitch = false;
        damageAlphaEventCount = damagedAlphaSetTimes;

        if (GETWeapon)
        {
            GETWeapon.SetActive(true);
        }

        CancelInvoke("DamageAlphaShowDown");
        CancelInvoke("DamageAlphaShowUp");
        SetDefaultColor();

        if (Immortal<InGamePlayManager>.instance.GETGameClearEvent)
        {
            GameClearVictoryEvent(3f);
        }
    }



    #endregion

    /// <summary>
    /// Runs once per map, because LateInit clears the flag.
    /// </summary>
    void InitActionState()
    {
        if (isMapNamePanelInitComplete)
            return;

        isMapNamePanelInitComplete = true;

        Action(CharacterAction.ACTION_IDLE);

        CoinEventAcction();
    }

    /// <summary>
    /// On the horse-coin map it widens the left boundary to -10, because the start at x -5 would
    /// otherwise trigger instant death. It also lowers the ground check, mounts the horse with its
    /// ground collider on the PC ground layer and its weapon collider off, and stops KindOfDeath's
    /// drift.
    /// </summary>
    void CoinEventAcction()
    {
        StartCoroutine("PCPossettingFromHorseMap");

        if (Immortal<InGamePlayManager>.instance.GETCurrentStageInfo.BonusType == BonusSelectType.EVENT_HORSE_COIN)
        {
            Time.timeScale = 1.5f;
            PCBehavior.deathBoundaryX = -10f;
            transform.position = Vector3.right*-5f + Vector3.up*transform.position.y;
            GETPCGround.localPosition += Vector3.down * 1f;
            var horseEffect = Immortal<EffectManager>.instance.ShowEffect("Horse", transform.position, 1, update:null, last:null);

            horseEffect.transform.parent = transform;
            horseEffect.transform.FindChild("GroundCollider").gameObject.layer = LayerNumber.PCGroundLayer;
            horseEffect.transform.FindChild("Weapon").GetComponent<BoxCollider2D>().enabled = false;

            var horseSprite = horseEffect.GetComponent<tk2dSprite>();
            if (horseSprite != null)
            {
                Immortal<InGamePlayManager>.instance.GetPlayer.GETSprite.SortingOrder = horseSprite.SortingOrder + 1;
                Immortal<InGamePlayManager>.instance.GetPlayer.GETWeaponSprite.SortingOrder = Immortal<InGamePlayManager>.instance.GetPlayer.GETSprite.SortingOrder + 1;
            }

            GETIsMoveStopFromBonusMap = true;
        }
    }

    /// <summary>
    /// Waits until grounded, then stores the ground position for the horse map.
    /// </summary>
    IEnumerator PCPossettingFromHorseMap()
    {
        while (!isGrounded)
        {
            yield return null;
        }

        GETBonusMapHorsePos = GroundPosition;
    }

    public void PlayHorseRunAction()
    {
        this.StartCoroutine("CoinStageHorseRunStart");
    }

    /// <summary>
    /// Starts the horse run and sets the horse flag, then waits until the character reaches x -1
    /// before restoring the -3 boundary and starting the scroll.
    /// </summary>
    IEnumerator CoinStageHorseRunStart()
    {
        Immortal<AudioManager>.instance.PlaySound("HorseHowling", false);
        Action(CharacterAction.ACTION_HORSERUN);
        GETIsHorseEvent = true;

        while (transform.position.x < -1f)
        {
            yield return null;
        }
        PCBehavior.deathBoundaryX = -3f;
        Immortal<UtilManager>.instance.GameBackGroundFlowStart(false, 1f);
    }

    /// <summary>
    /// Removes the command registered in Init.
    /// </summary>
    protected override void OnDestroy()
    {
        Singleton<CommandManager>.instance.Remove(Common.PCStartSuperAttackEffectCommandString);
        base.OnDestroy();
    }
}
