/*
 * Drives a pooled enemy NPC through its whole life. FirstSetting resets it for each spawn, InitFsm
 * registers its fourteen states, and RunTimeEvent moves it left and starts melee or ranged attacks
 * by horizontal distance to the player. Public flags add per-type scripts on top of that path:
 * bomb men run a countdown, snowballs take one point per hit and shrink, angels fly in and dive
 * along an arc, and assassins loop show, hide and tweened attack runs. Hits go through
 * TakeDamaged, which pauses the animation and later resumes it, with bounce and knock-back flags
 * shared between the hit handlers and the update. Death runs DieEventStart, the delayed
 * DieEventComplete coroutine, the die clip, a blink and deactivation back into the pool, and many
 * of these steps are started by method name through Invoke, InvokeRepeating, StartCoroutine or
 * tween callbacks.
 */
using UnityEngine;
using System.Collections;
using System;

public class NPCBehavior : EnemyBehavior {
	private const string ALIEN_TYPE = "AlienType";
	private const string DAMAGED = "Damaged";
	private const string ITEM_GOLD = "Item_Gold";
	private const string ITEM_COIN = "Item_GCoin";
	private const string ITEM_S_COIN = "Item_SCoin";
	/// <summary>
	/// The names below are passed as strings to Invoke, InvokeRepeating, CancelInvoke,
	/// StartCoroutine or tween callbacks, so each must match its method name exactly or the call
	/// silently does nothing.
	/// </summary>
	private const string NPC_DIE_EVENT = "DieEvent";
	private const string NPC_DIE_EVENT_COMPLETE = "DieEventComplete";
	private const string NPC_DAMAGED_AFTER_BOUNCE = "DamagedAfterBounce";
	private const string NPC_RESUME_ANIMATION = "ResumeAnimation";

	/// <summary>
	/// Name of a method called on the Body child at every bomb-man spawn through
	/// UtilManager.CallFunctionFromTarget.
	/// </summary>
	private const string BOMBMAN_TRIGGER_SWITCH_INIT = "BombManTriggerSwitchInit";

    private const string ANGEL_ACTION_IN_POINT = "AngelSetTargetPos";
    private const string ANGEL_ATTACK_ACTION_BEGIN = "AngelAttackActionBegin";
    private const string ANGEL_ATTACK_ACTIONING = "AngelAttacking";
    private const string ANGEL_DIE_MOVE_DOWN = "AngelDieAfterMoveDown";
    /// <summary>
    /// A dying angel sinks until its y reaches this line, then it is cleared.
    /// </summary>
    private const float ANGEL_DIE_LOWER_LINE = -3f;

    private const string ASSASIN_ATTACK = "AssasinAttack";
    private const string ASSASIN_BEGIN_SHOW = "AssasinBeginShow";
    private const string ASSASIN_END_HIDE = "AssasinEndHide";
    private const string ASSASIN_COLLIDER_STATE = "AssasinColliderState";
    private const string ASSASIN_END_MOVE_EVENT_FROM_HIDE = "AssasinEndMoveEventFromHide";
    private const string ASSASIN_END_MOVE_EVENT_FROM_ATTACK = "AssasinEndMoveEventFromAttack";

	public float bombManJumpHeight = 10f;
	public float m_BombScale = 1.3f;

    public bool isSnowBall;
    public bool isBigSnowBall;

	public bool isBombMan;
	public float bombManBombCountDistance;
	public float bombManTimer;
	private CounterTimer m_CounterTimer;
	/// <summary>
	/// Found lazily among the children; DieEventStart tests for it, not isBombMan, when deciding on
	/// the death explosion.
	/// </summary>
	private CounterTimer BombTimer {
		get {
			if (m_CounterTimer == null) {
				m_CounterTimer = GetComponentInChildren<CounterTimer>();
			}
			return m_CounterTimer;
		}
	}

	private GameObject mChildCount;
	/// <summary>
	/// Cached Public_Count child, shown while a bomb man's countdown runs and hidden when it times
	/// out or explodes.
	/// </summary>
	private GameObject GETChildCount {
		get {
			if (mChildCount == null) {
				if (transform.FindChild("Public_Count").gameObject) {
					mChildCount = transform.FindChild("Public_Count").gameObject;
				}
			}
			return mChildCount;
		}
	}
    
    public bool isAngel;
	public float angelXPos = 5.5f;
	public float angelFlightDuration = 2f;
	public float angelAttackMoveSpeed = 10f;
	public float angelCurveHeight = 10f;
	public float angelAttackEndXPos = 3f;
	private Vector3 angelMoveEndPos;
	/// <summary>
	/// True while an angel is flying in; RunTimeEvent moves it left only in this state, and
	/// AngelSetTargetPos clears it on arrival.
	/// </summary>
	private bool isAngelMoveState = true;
	private float angelAttackStartTime;

    public bool isAssassin;
    public float assasinStartPos;
    public float assasinStopPos;
    public float assasinMoveSpeed;
    public float assasinAttackStartPos;
    public float assasinAttackStopPos;
    public float assasinAttackMoveSpeed;
    public float assasinEndHideAfterWaitTime;
    public float assasinAttackAfterWaitTime;
    /// <summary>
    /// Number of attack runs before the assassin returns itself to the pool, compared for equality
    /// with assasinCurrentCount.
    /// </summary>
    public int assasinShowCount = 3;
	private bool isAssasinAttack;
	/// <summary>
	/// Wanted state of the body collider, applied by AssasinColliderState; false keeps the collider
	/// off during the hidden phase.
	/// </summary>
	private bool isAssasinColliderState;
	private int assasinCurrentCount;
	/// <summary>
	/// Frame of the attack clip at which a hit interrupted the assassin, so
	/// AssasinDamagedAfterAction can resume from it.
	/// </summary>
	private int assasinCurrentFrame;
	/// <summary>
	/// Set after one hit reaction so later hits skip the motion until the current attack run ends.
	/// </summary>
	private bool isDamageMotionSkip;
    private float assasinActionStartPos;
    /// <summary>
    /// X at which AssasinBeginShow places the assassin; it holds assasinStartPos in the show phase
    /// and assasinAttackStartPos in the attack phase.
    /// </summary>
    private float GETAssasinActionStartPos {
        get { return assasinActionStartPos; }
        set { assasinActionStartPos = value; }
    }
    
    public bool DisappearIfAttacked;
	/// <summary>
	/// While true, RunTimeEvent drifts the NPC left and down on each update; set by the jump-attack
	/// animation event after a dodge teleport.
	/// </summary>
	private bool isAfterDisappear;
    /// <summary>
    /// Position a DisappearIfAttacked NPC jumps to when it dodges attack 1.
    /// </summary>
    private Vector3 fAppearPos = new Vector3(2f, 5f);
    
	public float arrowSpeed = 50f;
	public float bulletsYFixedHeight = 0.2f;
    public bool isDestroyer;
    public float longAttackDistance;
    public bool isArcher;
    public bool isNotAlphaEvent;
    public bool isNotAttack;

    public bool isSummonEvent;
    
    /// <summary>
    /// Static, so coin doubling here and gold mode in isGold apply to every NPC at once.
    /// </summary>
    public static bool isCoin2X = false;
    public bool isTweenPositionUse;
    public bool isInstantCoin;
    private TweenPosition tweenComponent;

    public float BaseMoveSpeed = 4.5f;
    public float AttackDistance = 1f;
    public float flowDownSpeed = 0.25f;
    public float baseLastDamagedTransPivot = 5f;
    public float damagedAfterBounceValue = 5f;
    public float ChangeDieVelocityPosY = 3f;
    public Vector2 DownVelocity = new Vector2(9f, -9f);
    public Vector2 DieVelocity = new Vector2(9f, 9f);

    private PCBehavior PlayerCharacter;
    private ObjectShakeBase objectShakeBase;
    private PoolItem mPoolItem;
    private NPCStatInfo m_npcStatInfo;
    private bool isMove = true;
    /// <summary>
    /// Latch so the melee attack fires once per approach, also blocking a second dodge;
    /// FirstSetting, bomb-man hits and bounces clear it.
    /// </summary>
    private bool isDistanceEventSwitch;
    /// <summary>
    /// Set by the last-damaged hit; an index 0 hit while it is set starts the bounce in
    /// AttackDamagedProcess.
    /// </summary>
    private bool isDamagedLast;
    /// <summary>
    /// While true and airborne, DamagedAfterFastDown pulls the NPC toward the bounce pivot each
    /// update.
    /// </summary>
    private bool isBouncyStart;
    /// <summary>
    /// Both jump flags must be true for RunTimeEvent to start the airborne bounce;
    /// ResetDamagedSwitch clears them.
    /// </summary>
    private bool isJump2AttackHit;
    private bool isJump2Attack3;
    /// <summary>
    /// Copied from BaseMoveSpeed at each FirstSetting and used by Move and AllGameStopEvent.
    /// </summary>
    private float MoveSpeed;

    public static bool isGold;
    private NPCItemController itemController;
    public ObjectShakeBase GETObjectShakeBase {
		get {
			if (objectShakeBase == null) {
				objectShakeBase = GetComponent<ObjectShakeBase>();
			}
			return objectShakeBase;
		}
	}

    protected PoolItem poolitem {
		get {
			if (mPoolItem == null) {
				mPoolItem = GetComponent<PoolItem> ();
			}
			return mPoolItem;
		}
		set{ mPoolItem = value;}
	}
	public NPCStatInfo GETStatInfo {
		get {
			if (m_npcStatInfo == null) {
				m_npcStatInfo = GetComponent<NPCStatInfo>();
			}
			return m_npcStatInfo;
		}
	}
	/// <summary>
	/// Shorthand for the Rigidbody2D flag; while kinematic, physics does not move the NPC, so
	/// scripted moves and pauses hold.
	/// </summary>
	private bool isKinematic {
		get { return rigidbody2D.isKinematic; }
		set{ rigidbody2D.isKinematic = value; } 
	}

    /// <summary>
    /// The rolling sound is played looped, so it is stopped here whenever a snowball is disabled or
    /// hidden back into the pool.
    /// </summary>
    void OnDisable() {
		if (isSnowBall) {
			AudioManager Audio = AudioManager.instance;
			if (Audio != null) {
				if (Audio.IsPlaying ("SnowBallRollling")) {
					Audio.StopSound ("SnowBallRollling");
				}
			}
		}
    }

	/// <summary>
	/// Caches the player for distance checks, hides damage display for snowballs, and adds the
	/// tween used by assassin moves once, leaving it disabled until a move starts.
	/// </summary>
	protected override void LateInit () {
		base.LateInit ();

		PlayerCharacter = InGamePlayManager.instance.GetPlayer as PCBehavior;
		if (isSnowBall) {
			isDamagedDisplay = false;
		}
		if (isTweenPositionUse) {
			if (tweenComponent == null) {
				tweenComponent = gameObject.AddComponent<TweenPosition>();
			}
			tweenComponent.enabled = false;
		}
	}

	/// <summary>
	/// Records the ground position whose y DamagedAfterFastDown aims at; assassins go kinematic and
	/// start their first show from here.
	/// </summary>
	protected override void isGroundInit() {
		m_GroundPos = transform.position;
		if (isAssassin) {
			isKinematic = true;
			GETAssasinActionStartPos = assasinStartPos;
			AssasinBeginShow();
		}
	}

	/// <summary>
	/// Each state gets its own NPC_* component; the damaged states use VoiceList[0] and DIEBEFORE
	/// uses VoiceList[1], so VoiceList needs at least two entries.
	/// </summary>
	protected override void InitFsm() {
		base.InitFsm();
		FSM.AddState(LANVAREX.CharacterState.STATE_RUN, RootCharacterState(gameObject.AddComponent<NPC_RunState>(), null, null));
		FSM.AddState(LANVAREX.CharacterState.STATE_DAMAGED, RootCharacterState(gameObject.AddComponent<NPC_DamagedState>(), null, VoiceList[0]));
		FSM.AddState(LANVAREX.CharacterState.STATE_DAMAGED_B, RootCharacterState(gameObject.AddComponent<NPC_DamagedNotUseShadowState>(), null, VoiceList[0]));
		FSM.AddState(LANVAREX.CharacterState.STATE_LASTDAMAGED, RootCharacterState(gameObject.AddComponent<NPC_LastDamagedState>(), null, null));
		FSM.AddState(LANVAREX.CharacterState.STATE_DIEBEFORE, RootCharacterState(gameObject.AddComponent<NPC_DieBeforeState>(), null, VoiceList[1]));
		FSM.AddState(LANVAREX.CharacterState.STATE_DIE, RootCharacterState(gameObject.AddComponent<NPC_DieState>(), null, null));
		FSM.AddState(LANVAREX.CharacterState.STATE_ACTIVEFALSE, RootCharacterState(gameObject.AddComponent<NPC_ActiveFalseState>(), null, null));
		FSM.AddState(LANVAREX.CharacterState.STATE_JUMP1ATTACK, RootCharacterState(gameObject.AddComponent<NPC_Jump1AttackState>(), null, null));
		FSM.AddState(LANVAREX.CharacterState.STATE_RUNAWAY, RootCharacterState(gameObject.AddComponent<NPC_RunAwayState>(), null, null));
		FSM.AddState(LANVAREX.CharacterState.STATE_ATTACK1, RootCharacterState(gameObject.AddComponent<NPC_Attack1State>(), null, null));
		FSM.AddState(LANVAREX.CharacterState.STATE_ATTACK2, RootCharacterState(gameObject.AddComponent<NPC_Attack2State>(), null, null));
		FSM.AddState(LANVAREX.CharacterState.STATE_SHOW_FROM_HIDE, RootCharacterState(gameObject.AddComponent<NPC_ShowState>(), null, null));
		FSM.AddState(LANVAREX.CharacterState.STATE_HIDE_FROM_SHOW, RootCharacterState(gameObject.AddComponent<NPC_HideState>(), null, null));
		FSM.AddState(LANVAREX.CharacterState.STATE_IDLE, RootCharacterState(gameObject.AddComponent<NPC_IdleState>(), null, null));

		// States and actions are appended in matching order, fourteen each, and both arrays go to
		// RegisterState together.
		playerStates.Add(LANVAREX.CharacterState.STATE_RUN);
		playerStates.Add(LANVAREX.CharacterState.STATE_DAMAGED);
		playerStates.Add(LANVAREX.CharacterState.STATE_DAMAGED_B);
		playerStates.Add(LANVAREX.CharacterState.STATE_LASTDAMAGED);
		playerStates.Add(LANVAREX.CharacterState.STATE_DIEBEFORE);
		playerStates.Add(LANVAREX.CharacterState.STATE_DIE);
		playerStates.Add(LANVAREX.CharacterState.STATE_ACTIVEFALSE);
		playerStates.Add(LANVAREX.CharacterState.STATE_JUMP1ATTACK);
		playerStates.Add(LANVAREX.CharacterState.STATE_RUNAWAY);
		playerStates.Add(LANVAREX.CharacterState.STATE_ATTACK1);
		playerStates.Add(LANVAREX.CharacterState.STATE_ATTACK2);
		playerStates.Add(LANVAREX.CharacterState.STATE_SHOW_FROM_HIDE);
		playerStates.Add(LANVAREX.CharacterState.STATE_HIDE_FROM_SHOW);
		playerStates.Add(LANVAREX.CharacterState.STATE_IDLE);

		playerActions.Add(LANVAREX.CharacterAction.ACTION_RUN);
		playerActions.Add(LANVAREX.CharacterAction.ACTION_DAMAGED);
		playerActions.Add(LANVAREX.CharacterAction.ACTION_DAMAGED_B);
		playerActions.Add(LANVAREX.CharacterAction.ACTION_LASTDAMAGED);
		playerActions.Add(LANVAREX.CharacterAction.ACTION_DIEBEFORE);
		playerActions.Add(LANVAREX.CharacterAction.ACTION_DIE);
		playerActions.Add(LANVAREX.CharacterAction.ACTION_ACTIVEFALSE);
		playerActions.Add(LANVAREX.CharacterAction.ACTION_JUMP1ATTACK);
		playerActions.Add(LANVAREX.CharacterAction.ACTION_RUNAWAY);
		playerActions.Add(LANVAREX.CharacterAction.ACTION_ATTACK1);
		playerActions.Add(LANVAREX.CharacterAction.ACTION_ATTACK2);
		playerActions.Add(LANVAREX.CharacterAction.ACTION_SHOW_FROM_HIDE);
		playerActions.Add(LANVAREX.CharacterAction.ACTION_HIDE_FROM_SHOW);
		playerActions.Add(LANVAREX.CharacterAction.ACTION_IDLE);
        
        RegisterState(playerStates.ToArray(), playerActions.ToArray());
		// Summoned NPCs other than snowballs start in the run-away state instead of running at the
		// player.
		if (isSummonEvent) {
			if (isSnowBall == false) {
				FSM.Enable(LANVAREX.CharacterState.STATE_RUNAWAY);
			} 
		}
    }

	/// <summary>
	/// Resets a pooled NPC for a new spawn. StopAllCoroutines first cancels leftover die or angel
	/// coroutines from the previous life, then flags, speed, health and colour are restored and the
	/// run action plays. The per-type inits run last so they can override the common run setup.
	/// </summary>
	public void FirstSetting () {
		itemController = GetComponent<NPCItemController>();
		if (itemController == null) {
			itemController = gameObject.AddComponent<NPCItemController>();
		}
		// Set on every spawn, so every death schedules ShowCoins.
		isInstantCoin = true;

		StopAllCoroutines();
		transform.localEulerAngles = Vector3.zero;
		ResetDamagedSwitch(true);
		MoveSpeed = BaseMoveSpeed;
		isDistanceEventSwitch = false;
		isLiving = true;

		GETStatInfo.SetBaseHealth();
		GETColor = Color.white;
		
		PlayRunAction();

		if (BodyCollision) {
			BodyCollision.enabled = true;
		}

		BomberManInit();
        SnowBallInit();
		AssasinInit();
		AngelInit();
	}

	//tween
	private void TweenEventBegin(float startPosX, float endPosX, float duration, string callWhenFinishedName) {
		// Tweens x only and keeps the current y, then calls the named method on this object when
		// done; needs tweenComponent from LateInit, so isTweenPositionUse must be set for any NPC
		// that moves this way.
		tweenComponent.from = Vector3.right * startPosX + Vector3.up * transform.position.y;
		tweenComponent.to = Vector3.right * endPosX + Vector3.up * transform.position.y;
		tweenComponent.duration = duration;
		tweenComponent.eventReceiver = this.gameObject;
		tweenComponent.callWhenFinished = callWhenFinishedName;
		NGUIHelper.SetTweenPosition(tweenComponent, tweenComponent.from, tweenComponent.to, tweenComponent.duration);
	}

	//snowball
	private void SnowBallInit() {
		if (isSnowBall) {
			if (DieConfirm() == false) {
				AudioManager.instance.PlaySound("SnowBallRollling", true);
			}

			// Picks the sprite named after the GameObject, so a snowball object's name must match
			// a sprite name.
			GETSprite.SetSprite(GETSprite.GetSpriteIdByName(gameObject.name));

			// Draws the snowball one order above the boss sprite when a boss is present.
			if (InGamePlayManager.instance.GETBoss != null && InGamePlayManager.instance.GETBossBehavior != null) {
				GETSprite.SortingOrder = InGamePlayManager.instance.GETBossBehavior.GETSprite.SortingOrder + 1;
			}

			// The first value passed is 5 for big or summoned balls and 3 for ordinary ones; the
			// current attack is kept and the last two values are zero.
			if (isBigSnowBall) {
				transform.localScale = Vector3.one * 2f;
				GETStatInfo.SetStatsInfo(5, GETStatInfo.GetAttack, 0, 0);
			} else {
				transform.localScale = Vector3.one * (isSummonEvent ? 2f : 1f);
				
				if (isSummonEvent) {
					GETStatInfo.SetStatsInfo(5, GETStatInfo.GetAttack, 0, 0);
				} else {
					GETStatInfo.SetStatsInfo(3, GETStatInfo.GetAttack, 0, 0);
				}
			}
		}
	}

	/// <summary>
	/// Returns true when this is a snowball and it has been hidden back into the pool, so
	/// PlayDieAction skips the normal die clip. Coins drop here only in chapters 3 and 8 at stage
	/// 4.
	/// </summary>
	public bool SetSnowBallMustDie() {
		if (isSnowBall) {
			DataManager data = DataManager.instance;
			if (data.Chapter == 3 || data.Chapter == 8) {
				if (data.Stage == 4) {
					ShowCoins();
				}
			}

            AudioManager.instance.StopSound("SnowBallRollling");
            ResourceManager.HidePoolItem(gameObject);
            return true;
		}

		return false;
	}

	/// <summary>
	/// Reached through PlayDamageSound. For snowballs each hit counts as 1 damage and shrinks the
	/// ball by 20%, so a big ball at scale 2 goes to 1.6, then 1.28. The destroy effect is drawn
	/// one order below the player's weapon and the ball one below the effect.
	/// </summary>
	private int SnowBallState(int damagedValue) {
		if (isSnowBall == false) {
			return damagedValue;
		}

		transform.localScale *= 0.8f;
		DamagedCompleteAction();

		GameObject effectTemp = EffectManager.instance.ShowEffect("SnowBall_Destroy", transform.position, transform.localScale.x, false, null, null);

        tk2dSprite secondSprite = effectTemp.GetComponent<tk2dSprite>();
		if(secondSprite) {
			secondSprite.SortingOrder = InGamePlayManager.instance.GetPlayer.GETWeaponSprite.SortingOrder - 1;
			GETSprite.SortingOrder = secondSprite.SortingOrder - 1;
		}

		return 1;
	}

	/// <summary>
	/// Moves left MoveSpeed units per second; with 4.5 at 60 frames per second that is 0.075 per
	/// frame.
	/// </summary>
	private void Move() {
		transform.position += Vector3.left * (MoveSpeed * Time.deltaTime);
	}

	//Bomb
	private void BomberManInit() {
		// Shows the countdown, re-arms the Body child's trigger by name, then starts the timer
		// with this prefab's time and distance.
		if (isBombMan) {
			if(GETChildCount) {
				GETChildCount.SetActive(true);
			}
			UtilManager.CallFunctionFromTarget(transform.FindChild("Body").gameObject, BOMBMAN_TRIGGER_SWITCH_INIT);
			
			if(BombTimer) {
				BombTimer.counterTime = bombManTimer;
				BombTimer.setDistance = bombManBombCountDistance;
				BombTimer.enabled = true;

				BombTimer.StartTimer();
			}
		}
	}

	/// <summary>
	/// Calls the base TakeDamaged directly, bypassing this class's hit reaction, with the full
	/// current health so the bomb man dies, then zeroes its velocity.
	/// </summary>
	private void BombManTimeOverEvent () {
		if(GETChildCount) {
			GETChildCount.SetActive(false);
		}

        base.TakeDamaged(GETStatInfo.GetHealth);
		rigidbody2D.velocity = Vector2.zero;
	}

	/// <summary>
	/// Kills the bomb man the same way, then spawns an explosion scaled by m_BombScale that deals
	/// this NPC's attack and follows its transform.
	/// </summary>
	private void BombManBombEvent () {
		if(GETChildCount) {
			GETChildCount.SetActive(false);
		}

        base.TakeDamaged(GETStatInfo.GetHealth);

		EffectDamageBase effectInstance = EffectManager.instance.ShowDamageEffect("Public_NewExplosion", transform.position, m_BombScale, false, null, null);
		if(effectInstance) {
			effectInstance.SetDamage(GETStatInfo.GetAttack, true, default(Vector2));
			effectInstance.m_TargetTrans = transform;
		}
	}

	//Angel
	private void AngelInit() {
		// Angels ignore gravity and knock-back; AngelSetTargetPos watches their x while
		// RunTimeEvent moves them in.
		if (isAngel) {
			rigidbody2D.gravityScale = 0f;
			isNotUseKnockBack = true;
			isAngelMoveState = true;
            AngelTweenComponentState(true);
			StartCoroutine(ANGEL_ACTION_IN_POINT);
		}
	}

	private void AngelTweenComponentState(bool isActive) {
		if (GetComponent<TweenPosition>() != null) {
			GetComponent<TweenPosition>().enabled = isActive;
		}
	}

	/// <summary>
	/// Waits frame by frame until x is at or left of angelXPos (5.5 by default), then idles and
	/// schedules the dive after angelFlightDuration seconds.
	/// </summary>
	private IEnumerator AngelSetTargetPos() {
		while (transform.position.x > angelXPos) {
			yield return null;
		}

		isAngelMoveState = false;
		Action(LANVAREX.CharacterAction.ACTION_IDLE);

		Invoke(ANGEL_ATTACK_ACTION_BEGIN, angelFlightDuration);
    }

	/// <summary>
	/// Skips the dive and disables the tween when health is already zero. Otherwise the target is
	/// the player start position moved left by angelAttackEndXPos, and AngelAttacking runs every
	/// 0.01 seconds.
	/// </summary>
	private void AngelAttackActionBegin() {
		CancelInvoke(ANGEL_ATTACK_ACTION_BEGIN);
		if(GETStatInfo.GetHealth > 0) {
			AudioManager.instance.PlaySound(SoundList[0], false);
			Action(LANVAREX.CharacterAction.ACTION_ATTACK1);
		    angelMoveEndPos = InGamePlayManager.instance.GETPlayerStartPos;
		    angelMoveEndPos -= Vector3.right * angelAttackEndXPos;
			angelAttackStartTime = Time.time;
			InvokeRepeating(ANGEL_ATTACK_ACTIONING, 0.01f, 0.01f);
		} else {
			AngelTweenComponentState(false);
		}
	}

	/// <summary>
	/// Each tick rebuilds an arc centre angelCurveHeight below the midpoint of the current position
	/// and the target, then slerps around it. The fraction is elapsed time over
	/// angelAttackMoveSpeed, so with 10 it is 0.5 after 5 seconds. Once x drops to the target x
	/// plus 0.1 or less, the dive stops and the angel is deactivated.
	/// </summary>
	private void AngelAttacking() {
		if (GETStatInfo.GetHealth > 0) {
			Vector3 center = (transform.position + angelMoveEndPos) * 0.5F;
			center -= new Vector3(0, angelCurveHeight, 0);
			Vector3 originRelCenter = transform.position - center;
			Vector3 endRelCenter = angelMoveEndPos - center;
			float fracComplete = (Time.time - angelAttackStartTime) / angelAttackMoveSpeed;
			transform.position = Vector3.Slerp(originRelCenter, endRelCenter, fracComplete);
			transform.position += center;

			if (transform.position.x <= angelMoveEndPos.x + 0.1f) {
				CancelInvoke(ANGEL_ATTACK_ACTIONING);
				AngelAttackActionEnd();
			}
		} else {
			AngelTweenComponentState(false);
		}
	}

	private void AngelAttackActionEnd() {
		if (gameObject) {
			gameObject.SetActive(false);
		}
	}
    
	//Assasin
	private void AssasinInit() {
		// Resets the assassin's cycle for a spawn: no gravity or knock-back, count zero, show
		// phase first, collider on, and any pending collider toggling cancelled.
		if (isAssassin && DieConfirm() == false) {
			rigidbody2D.gravityScale = 0f;
			assasinCurrentCount = 0;
			isNotUseKnockBack = true;
			isAssasinAttack = false;
			GETAssasinActionStartPos = assasinStartPos;
			isAssasinColliderState = true;

			if (IsInvoking(ASSASIN_COLLIDER_STATE)) {
				CancelInvoke(ASSASIN_COLLIDER_STATE);
			}

			AssasinBeginShow();
		}
	}

	/// <summary>
	/// Outside Infinity mode a living assassin vanishes while a boss is present: all its invokes
	/// are cancelled, it is deactivated and false is returned.
	/// </summary>
	private bool AssasinStateCheck() {
		if (InGamePlayManager.instance.GETBoss && DataManager.instance.GETGameMode != LANVAREX.GameMode.Infinity && DieConfirm() == false) {
			CancelInvoke();
			gameObject.SetActive(false);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Runs after the Damaged clip; resumes the attack clip from the frame saved in TakeDamaged
	/// unless the assassin is showing or hiding, and blocks further hit motions this run.
	/// </summary>
	private void AssasinDamagedAfterAction() {
		isDamageMotionSkip = true;
		if (GETAnimator != null && DieConfirm() == false) {
			if (GETCurrentState != LANVAREX.CharacterState.STATE_HIDE_FROM_SHOW && GETCurrentState != LANVAREX.CharacterState.STATE_SHOW_FROM_HIDE) {
				GETAnimator.PlayFromFrame("AlienType04_Attack1", assasinCurrentFrame);
			}
		}
	}

    /// <summary>
    /// Places the assassin at the current action start x, at height 2.55 in Infinity mode and 3
    /// otherwise. In the attack phase it attacks at once; in the show phase it plays the show
    /// action and schedules AssasinEndHide at the time of the HideBegin frame.
    /// </summary>
    private void AssasinBeginShow() {
		CancelInvoke(ASSASIN_BEGIN_SHOW);
		if (DieConfirm() == false) {
			if (DataManager.instance.GETGameMode == LANVAREX.GameMode.Infinity) {
				transform.position = Vector3.right * GETAssasinActionStartPos + Vector3.up * (2.55f);
			} else {
				transform.position = Vector3.right * GETAssasinActionStartPos + Vector3.up * 3;
			}

			if (isAssasinAttack) {
				AssasinAttack();
			} else {
				AudioManager.instance.PlaySound("SamaYeonCreateShields", false);
				Action(LANVAREX.CharacterAction.ACTION_SHOW_FROM_HIDE);

				float delayTime = TK2DHelper.SecondFromAnimationFrame(gameObject, "HideBegin");
				Invoke(ASSASIN_END_HIDE, delayTime);
			}
			if (GETAnimator != null) {
				GETAnimator.Play();
			}
		}
    }

	private void AssasinBeginMoveEvent(float startPos, float endPos, float duration, string callWhenFinished) {
		if (DieConfirm() == false) {
			TweenEventBegin(startPos, endPos, duration, callWhenFinished);
		}
	}

	/// <summary>
	/// Repeats every 0.1 seconds from the hide phase. While the flag is false the collider stays
	/// off; once AssasinAttack sets it true, the next call turns the collider on as a trigger and
	/// cancels the repetition.
	/// </summary>
	private void AssasinColliderState() {
		if (DieConfirm() == false) {
			if (isAssasinColliderState) {
				CancelInvoke(ASSASIN_COLLIDER_STATE);
			}

			if (BodyCollision) {
				BodyCollision.isTrigger = isAssasinColliderState;
				BodyCollision.enabled = isAssasinColliderState;
			}
		}
	}

	/// <summary>
	/// Tweens from assasinStartPos left by assasinStopPos over assasinMoveSpeed seconds;
	/// AssasinEndMoveEventFromHide runs when the tween ends.
	/// </summary>
	private void AssasinEndHide() {
		CancelInvoke(ASSASIN_END_HIDE);
		if (DieConfirm() == false) {
			AudioManager.instance.PlaySound("Wind2", false);
			AssasinBeginMoveEvent(assasinStartPos, assasinStartPos - assasinStopPos, assasinMoveSpeed, ASSASIN_END_MOVE_EVENT_FROM_HIDE);
			Action(LANVAREX.CharacterAction.ACTION_HIDE_FROM_SHOW);
		}
    }

	/// <summary>
	/// After the hide move, turns the collider off, switches to the attack start x and schedules
	/// the attack show after assasinEndHideAfterWaitTime.
	/// </summary>
	private void AssasinEndMoveEventFromHide() {
		if (DieConfirm() == false && AssasinStateCheck()) {
			isAssasinColliderState = false;
			InvokeRepeating(ASSASIN_COLLIDER_STATE, 0.1f, 0.1f);
			GETAssasinActionStartPos = assasinAttackStartPos;
			isAssasinAttack = true;

			Invoke(ASSASIN_BEGIN_SHOW, assasinEndHideAfterWaitTime);
		}
	}

	private void AssasinAttack() {
		if (DieConfirm() == false) {
			CancelInvoke(ASSASIN_ATTACK);
			isAssasinColliderState = true;
			Action(LANVAREX.CharacterAction.ACTION_ATTACK1, null, AssasinAttackTrigger);
		}
	}

	/// <summary>
	/// Event handler for the attack clip: a frame event with eventInt 1 plays the sword sound, any
	/// other starts the attack tween from assasinAttackStartPos left by assasinAttackStopPos.
	/// </summary>
	private void AssasinAttackTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3) {
        if (DieConfirm() == false) {
            if (arg2.frames[arg3].eventInt == 1) {
                AudioManager.instance.PlaySound("Sword04", false);
            } else {
                AssasinBeginMoveEvent(assasinAttackStartPos, assasinAttackStartPos - assasinAttackStopPos, assasinAttackMoveSpeed, ASSASIN_END_MOVE_EVENT_FROM_ATTACK);
            }
        }
    }

    /// <summary>
    /// Counts finished attack runs; with assasinShowCount 3 the third run returns the assassin to
    /// the pool, and earlier runs go back to the show phase after assasinAttackAfterWaitTime.
    /// </summary>
    private void AssasinEndMoveEventFromAttack() {
		if (DieConfirm() == false) {
			assasinCurrentCount++;
			if (assasinCurrentCount == assasinShowCount) { 
				poolitem.ActiveObject = false;
			}
            else {
				isDamageMotionSkip = false;
				GETAssasinActionStartPos = assasinStartPos;
				isAssasinAttack = false;
				Invoke(ASSASIN_BEGIN_SHOW, assasinAttackAfterWaitTime);
			}
		}
	}

	/// <summary>
	/// With isAllReset false only the jump flags, the kinematic flag and the drift flag are
	/// cleared, so a bounce flagged by the caller survives.
	/// </summary>
	protected void ResetDamagedSwitch (bool isAllReset = true) {
		isKinematic = false;
		isJump2AttackHit = false;
		isJump2Attack3 = false;

		if (isAllReset) {
			isMove = true;
			isBouncyStart = false;
			isDamagedLast = false;
			rigidbody2D.velocity = Vector3.zero;
			isKinematic = false;
		}
		isAfterDisappear = false;
	}

	/// <summary>
	/// Flips the sprite back and counts a rush point for real damage from non-summoned NPCs; angels
	/// play a death sound and stop their dive on any hit. When the base accepts the hit, the
	/// reaction is chosen by type and airborne state, and bomb men clear the distance latch so they
	/// can attack again.
	/// </summary>
	protected override bool TakeDamaged(int damagedValue) {
		GETSprite.FlipX = false;
		if (damagedValue > 0 && isSummonEvent == false) {
			Singleton<CommandManager>.instance.Excute(UIGamePanel.GamePanelIncreaseRushCommand);
		}

		if (isAngel) {
			AudioManager.instance.PlaySound("AngelDeath", false);
			CancelInvoke(ANGEL_ATTACK_ACTIONING);
		}

        if (base.TakeDamaged(damagedValue)) {
			if (GETObjectShakeBase != null) {
				GETObjectShakeBase.StartShake(0.01f, false);
			}
			isMove = false;
			isAfterDisappear = false;

            // Airborne or rising ordinary NPCs play DAMAGED_B and destroyers DAMAGED; both pause
            // through DamagedComplete when the clip ends.
            if ((isGrounded == false || rigidbody2D.velocity.y > 0f) && isAssassin == false && isAngel == false) {
				if (isDestroyer) {
					Action(LANVAREX.CharacterAction.ACTION_DAMAGED, DamagedComplete);
				} else {
					Action(LANVAREX.CharacterAction.ACTION_DAMAGED_B, DamagedComplete);
				}
			}
            else if (isAssassin) {
				AudioManager.instance.PlaySound(VoiceList[0], false);
				// An assassin skips the reaction while already reacting, after its first reaction
				// this run, past frame 14, or while hiding; false is returned although
				// base.TakeDamaged has already run.
				if (TK2DHelper.IsPlaying(gameObject, DAMAGED) || IsInvoking("AssasinDamagedAfterAction") || isDamageMotionSkip || GETAnimator.CurrentFrame > 14 || GETCurrentState == LANVAREX.CharacterState.STATE_HIDE_FROM_SHOW) {
					return false;
				}

				// Saves the frame at which the attack clip resumes after the Damaged clip.
				if (GETAnimator != null) {
					if (GETCurrentState == LANVAREX.CharacterState.STATE_SHOW_FROM_HIDE || (GETCurrentState == LANVAREX.CharacterState.STATE_ATTACK1 && GETAnimator.CurrentFrame <= 14)) {
						assasinCurrentFrame = GETAnimator.CurrentFrame;
					}
				}

				TK2DHelper.PlayAnimation(gameObject, DAMAGED);
                float animationDelay = TK2DHelper.SecondFromAnimationFrame(gameObject, DAMAGED);
                Invoke("AssasinDamagedAfterAction", animationDelay);
			}
            else if (isSnowBall) {
				AudioManager.instance.PlaySound("SnowBallCrash", false);
				AudioManager.instance.StopSound("SnowBallRollling");	
				DamagedCompleteAction();
			}
            else {
				Action(LANVAREX.CharacterAction.ACTION_DAMAGED, DamagedComplete);
			}

			if (isBombMan) {
				isDistanceEventSwitch = false;
			}

            return true;
		}

		return false;
	}

	/// <summary>
	/// Starts the death: kill count, per-type cleanup, score, coins after 0.5 seconds and the quest
	/// check. Non-angels play DIEBEFORE and continue in DieEventComplete once that clip's length
	/// has passed; snowballs continue after 0.01 seconds.
	/// </summary>
	protected override void DieEventStart () {
		base.DieEventStart ();
		Singleton<CommandManager>.instance.Excute(UIGamePanel.GamePanelIncreaseKillCommand);
		if (isAssassin) {
			// Stops the assassin's tween and collider toggling and restores gravity so it falls.
			if (GetComponent<TweenPosition>()) {
				GetComponent<TweenPosition>().enabled = false;
			}
			isAssasinAttack = false;
			rigidbody2D.gravityScale = 1f;
			isAssasinColliderState = true;

			if (IsInvoking(ASSASIN_COLLIDER_STATE)) {
				CancelInvoke(ASSASIN_COLLIDER_STATE);
			}
		}

		// Angels fall under gravity and play DIE at once, then sink in DieEventComplete.
		if (isAngel) {
			rigidbody2D.gravityScale = 1f;
			AudioManager.instance.PlaySound(VoiceList[1], false);
			Action(LANVAREX.CharacterAction.ACTION_DIE);
			StartCoroutine(NPC_DIE_EVENT_COMPLETE, 0.01f);
		}

		// Keyed on the CounterTimer child, so any NPC carrying one explodes on death.
		if (BombTimer) {
			BombManBombEvent();
		}

		InGamePlayManager.instance.Score = GETStatInfo.GETScore;
		if (isInstantCoin) {
			Invoke("ShowCoins", 0.5f);
		}

		Singleton<QuestManager>.instance.QuestSuccessCheck(LANVAREX.Quest_Type.MonsterKill);
		if (isAngel == false) {
			if (isSnowBall == false) {
                Action(LANVAREX.CharacterAction.ACTION_DIEBEFORE);
				
				// Unity cannot start a coroutine on an inactive object, hence the activeSelf
				// check.
				if(gameObject.activeSelf) {
					StartCoroutine(NPC_DIE_EVENT_COMPLETE, TK2DHelper.SecondFromAnimationFrame(GETAnimator, "DieBefore"));
				}
				
			} else {
				if(gameObject.activeSelf) {
					StartCoroutine(NPC_DIE_EVENT_COMPLETE, 0.01f);
				}
			}
		}
		ResetDamagedSwitch(true);

		if (isAssassin) {
			rigidbody2D.velocity = DieVelocity;
		} else if (isAngel) {
			return;
		} else {
			// Launch depends on height: with the defaults, at y 4 the NPC gets DownVelocity (9,
			// -9) and at y 2 DieVelocity (9, 9). Angels returned above and keep their fall.
			if (transform.position.y >= ChangeDieVelocityPosY) {
				rigidbody2D.velocity = DownVelocity;
			} else {
				rigidbody2D.velocity = DieVelocity;
			}

		}
	}

	/// <summary>
	/// Drops one gold item when the static isGold is set; otherwise gold and silver coin counts
	/// come from the stat ranges and are doubled when isCoin2X.
	/// </summary>
	private void ShowCoins() {
		CancelInvoke("ShowCoins");

		if (isGold) {
            ItemManager.instance.GetItem(itemController, ITEM_GOLD, transform.position, true, 1);
		} else {
			int coin2xValue = isCoin2X ? 2 : 1;
			ItemManager.instance.GetItem(itemController, ITEM_COIN, Position, true, MathHelper.GetProbability(GETStatInfo.GETLowGCoin, GETStatInfo.GETHighGCoin) * coin2xValue);
			ItemManager.instance.GetItem(itemController, ITEM_S_COIN, Position, true, MathHelper.GetProbability(GETStatInfo.GETLowSCoin, GETStatInfo.GETHighSCoin) * coin2xValue);
		}
	}

	/// <summary>
	/// Started by name with the wait as its one argument. Non-angels pause and hand off to DieEvent
	/// through GroundCheckInvoke; angels check every 0.01 seconds until they pass the lower line.
	/// </summary>
	private IEnumerator DieEventComplete(float waitTime) {	
		yield return new WaitForSeconds(waitTime);
		if (isAngel == false) {
			if (GETAnimator != null) {
				GETAnimator.Pause();
			}
			GroundCheckInvoke(NPC_DIE_EVENT, 0f);
		} else {
			InvokeRepeating(ANGEL_DIE_MOVE_DOWN, 0.01f, 0.01f);
		}
	}

	private void AngelDieAfterMoveDown() {
		if (transform.position.y <= ANGEL_DIE_LOWER_LINE) {
			CancelInvoke(ANGEL_DIE_MOVE_DOWN);
			DieAfterNpcClear();
		}
	}

	/// <summary>
	/// Resumes the animation paused in DieEventComplete before the die action plays.
	/// </summary>
	private void DieEvent() {
		if (GETAnimator != null) {
			GETAnimator.Resume();
		}
		PlayDieAction();
	}

	/// <summary>
	/// Snowballs vanish at once; others play DIE, and NPCs whose name contains AlienType also spawn
	/// a zero-damage explosion on the die clip's events.
	/// </summary>
	public void PlayDieAction() {
		if (SetSnowBallMustDie()) {
			return;
		}

		Action(LANVAREX.CharacterAction.ACTION_DIE, DieComplete);
		if (gameObject.name.Contains(ALIEN_TYPE) && GETAnimator) {
            GETAnimator.AnimationEventTriggered = Stage5MachineDieTriggerEvent;
		}
    }

	private void Stage5MachineDieTriggerEvent(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3) {
		EffectManager.instance.ShowDamageEffect("Public_NewExplosion", transform.position, 1f, false, null, null).SetDamage(0, false, default(Vector2));
	}

    /// <summary>
    /// Ends the die clip: by default the NPC blinks through DieAlphaEvent, and with isNotAlphaEvent
    /// it is cleared at once.
    /// </summary>
    private void DieComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2) {
		if (isNotAlphaEvent == false) {
			Action(LANVAREX.CharacterAction.ACTION_ACTIVEFALSE);
			StartCoroutine(DieAlphaEvent());
		} else {
			DieAfterNpcClear();
		}
    }

    /// <summary>
    /// Holds the hit pose for animationPauseTime seconds. Only destroyers and snowballs regain
    /// movement in ResumeAnimation; others wait for RunTimeEvent to see the animator stopped and
    /// call DamagedAfterRun.
    /// </summary>
    private void PauseAnimationAfterResume(float animationPauseTime) {
        if (GETAnimator != null) {
			GETAnimator.Pause();
		}

		Invoke(NPC_RESUME_ANIMATION, animationPauseTime);
	}

	private void ResumeAnimation() {
		if (GETAnimator != null) {
            GETAnimator.Resume();
		}

		if (isDestroyer || isSnowBall) {
			isMove = true;
		}

		isKinematic = false;
	}

	/// <summary>
	/// True only for DisappearIfAttacked NPCs in the jump attack hit by a non-jump attack;
	/// AttackDamagedProcess then ignores the hit.
	/// </summary>
	private bool DisappearisNotDamage(bool isJumpAttack = false) {
		if (DisappearIfAttacked == false) {
			return false;
		}
		
		if(isJumpAttack == false) if(GETCurrentState == LANVAREX.CharacterState.STATE_JUMP1ATTACK) {
			return true;
		}
		return false;
	}

	protected override int PlayDamageSound(int damagedValue, int index) {
		damagedValue = SnowBallState(damagedValue);
		return base.PlayDamageSound(damagedValue, index);
	}

	/// <summary>
	/// Assassins get no completion callback. After a hit the base accepts, an index 0 hit on an NPC
	/// flagged by the last-damaged action starts the bounce through GroundCheckInvoke. Returns
	/// false on every path.
	/// </summary>
	protected override bool AttackDamagedProcess(int attackDamaged, int index, System.Action funtion, bool isJump = false) {
		if (DisappearisNotDamage(isJump)) {
			return false;
		}
		//assasin
		if (isAssassin) {
			funtion = null;
		}

		if (base.AttackDamagedProcess(attackDamaged, index, funtion, isJump)) {
			//gunny
			if (isAssassin == false) {
				if (index == 0 && isDamagedLast) {
					isBouncyStart = true;
					GroundCheckInvoke(NPC_DAMAGED_AFTER_BOUNCE, 0f);
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Used by the airborne jump hits: restores gravity and plays DIEBEFORE as the hit pose; with
	/// isJump2AttackHit also set, RunTimeEvent then starts the bounce.
	/// </summary>
	private void SetIsJump2Attack3() {		
		isJump2Attack3 = true;
		rigidbody2D.gravityScale = 1f;
		Action(LANVAREX.CharacterAction.ACTION_DIEBEFORE, DamagedComplete);
	}

	/// <summary>
	/// Summoned non-snowballs run away facing the other way; others play the run action only while
	/// isMove is set.
	/// </summary>
	public void PlayRunAction() {
		if (DieConfirm() == false) {
			if (isSummonEvent && isSnowBall == false) {
				PlayRunAway();
				GETSprite.FlipX = true;
			} else {
	            if (isMove)
	            {
	                PlayRun();
	            }
				GETSprite.FlipX = false;
			}
        }
	}

	/// <summary>
	/// DisappearIfAttacked NPCs on the ground may dodge attack 1, once per latch: they teleport to
	/// fAppearPos, go kinematic and pause in the jump attack until the Ninja effect's event resumes
	/// them. A pending ResumeAnimation from an earlier hit is cancelled so it cannot undo the
	/// pause.
	/// </summary>
	protected override void PlayAttack1DamageAction () {
		base.PlayAttack1DamageAction();
		if (DisappearIfAttacked) {
            if (isDistanceEventSwitch == false && isGrounded && MathHelper.GetProbability(0, 99, 50)) {
				GETColor = Color.white;
				CancelInvoke(NPC_RESUME_ANIMATION);
				isDistanceEventSwitch = true;
				isKinematic = true;

                EffectManager.instance.ShowEffect("Ninja_ActiveEffect", transform.position - Vector3.one * 0.5f, NinjaEffectTrigger, null);
				transform.position = fAppearPos;
				Action(LANVAREX.CharacterAction.ACTION_JUMP1ATTACK);
				if (GETAnimator != null) {
                    GETAnimator.Pause();
                }
			}
		}
	}

	private void DamagedCompleteAction() {
		PauseAnimationAfterResume(0.5f);
	}

	private void DamagedComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2) {
		// The pause length comes from the player's current weapon.
		PauseAnimationAfterResume(InGamePlayManager.instance.GetPlayerWeapon.GETNpcDamagedAfterStopTime);
	}

	/// <summary>
	/// Resumes the paused jump attack; its animation event then lets the NPC drift down under
	/// physics.
	/// </summary>
	private void PlayJump1Attack() {
		if (GETAnimator != null) {
			GETAnimator.Resume();
			GETAnimator.AnimationEventTriggered = Jump1AttackTriggerEvent;
		}
		isKinematic = true;
		rigidbody2D.velocity = Vector2.zero;
	}

	public void NinjaEffectTrigger (tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3) {
		GETColor = Color.white;
		if (GETCurrentState == LANVAREX.CharacterState.STATE_JUMP1ATTACK) {
			PlayJump1Attack ();
		}
	}

	private void Jump1AttackTriggerEvent(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3) {
		isAfterDisappear = true;
		isKinematic = false;
	}

	/// <summary>
	/// Flags the last hit for the bounce; the reaction plays only when the selected player
	/// character is joun.
	/// </summary>
	protected override void PlayLastDamagedAction () {
		isDamagedLast = true;
		if (PlayerAccountManager.instance.selectChar == LANVAREX.PlayerCharacterType.joun) {
			if (isSnowBall) {
				DamagedCompleteAction();
	        }
			else Action(LANVAREX.CharacterAction.ACTION_LASTDAMAGED, DamagedComplete);
		}
	}

	protected override void PlayDamagedJump1Action() {
		if (isGrounded == false && DisappearIfAttacked) {
			SetIsJump2Attack3();
			isJump2AttackHit = true;
		}
	}

	/// <summary>
	/// The second jump hit always counts as a jump hit and holds the NPC in place while airborne;
	/// DisappearIfAttacked NPCs also take the DIEBEFORE pose.
	/// </summary>
	protected override void PlayDamagedJump2Action() {
		isJump2AttackHit = true;
		isKinematic = !isGrounded;
		if (DisappearIfAttacked) {
			SetIsJump2Attack3();
		}
	}

	/// <summary>
	/// Melee trigger for non-destroyers, skipped for non-attackers, summons and stopped NPCs; fires
	/// once when the horizontal distance falls to AttackDistance or less, until the latch is
	/// cleared.
	/// </summary>
	private void NPCAttackDistance(float distance) {
		if (isNotAttack || isSummonEvent || isMove == false) {
			return;
		}

		if (isDistanceEventSwitch == false && distance <= AttackDistance) {
			isDistanceEventSwitch = true;
            Attack();
		}
	}

	/// <summary>
	/// No latch here, so the attack is requested again on each update in range: with AttackDistance
	/// 1 and longAttackDistance 6, distance 4 requests attack 2 and distance 0.5 attack 1.
	/// </summary>
	private void DestroyerDistance (float distance) {
		if (isMove) {
			if (distance > AttackDistance && distance <= longAttackDistance) {
				Attack(false);
			}
			if (distance <= AttackDistance) {
				Attack ();
			}
		}
	}

	private void PlayRunAway() {
		Action(LANVAREX.CharacterAction.ACTION_RUNAWAY);
	}

	private void PlayRun() {
		Action(LANVAREX.CharacterAction.ACTION_RUN);
	}

	/// <summary>
	/// Destroyer melee returns before the callbacks. Archers and destroyer ranged attacks install
	/// handlers that replay the clip on completion and fire an arrow on each event.
	/// </summary>
	private void Attack(bool isAction = true) {
		if (isAction) {
			Action(LANVAREX.CharacterAction.ACTION_ATTACK1);
			if (isDestroyer) {
				return;
			}
		} else {
			if (isDestroyer) {
				Action(LANVAREX.CharacterAction.ACTION_ATTACK2);
			}
		}

		if (isArcher || isDestroyer) {
			if (GETAnimator != null) {
		        GETAnimator.AnimationCompleted = ArchorComplete;
                GETAnimator.AnimationEventTriggered = ArchorTrigger;
			}
		}
	}

	/// <summary>
	/// Replays the attack clip, except that an archer in chapter 0 stays stopped until the intro
	/// tutorial is cleared.
	/// </summary>
	private void ArchorComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2) {
		if (isArcher && DataManager.instance.Chapter == 0) {
			if (DataManager.instance.GetIntData(LANVAREX.TutorialKey.IntroTutorialAllClear) == 1) {
                if (GETAnimator != null) {
                    GETAnimator.Play();
                }
			}
		}
        else {
            if (GETAnimator != null) {
                GETAnimator.Play();
            }
        }
    }

	/// <summary>
	/// Spawns the effect named after this object plus _Arrow at the weapon, raised by
	/// bulletsYFixedHeight, with this NPC's attack, and knocks it left at arrowSpeed.
	/// </summary>
	private void ArchorTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3) {
        Vector3 bulletStartPos = Vector3.right * GetWeapon.position.x + Vector3.up * (GetWeapon.position.y + bulletsYFixedHeight);
        EffectDamageBase temp = EffectManager.instance.ShowDamageEffect(string.Format("{0}_{1}", gameObject.name, "Arrow"), bulletStartPos, 1f, false, null, null);

        if (temp != null) {
            temp.SetDamage(GETStatInfo.GetAttack, true, default(Vector2));
            UtilManager.TakeKnockBack(temp.gameObject, LANVAREX.KnockBackDir.KnockBack_Left, arrowSpeed, 0f);
        }
	}

    /// <summary>
    /// Per-update behaviour for living non-assassins. Grounded non-angels check distance, move, and
    /// return to running once the animator is stopped, not paused, and velocity is zero. Airborne
    /// NPCs and angels handle the fly-in, the bounce start and the pull toward the pivot.
    /// </summary>
    protected override void RunTimeEvent() {
        base.RunTimeEvent();
        if (isLiving && isAssassin == false) {
			if (isGrounded && isAngel == false) {
				float distance = 0f;
				if (PlayerCharacter != null) {
					// Distance stays 0 without a player, so a missing player counts as in range.
					distance = Mathf.Abs(PlayerCharacter.PositionX - PositionX);
				}
				if (isDestroyer) {
					if (isMove) {
						DestroyerDistance (distance);
					}
				} else {
					NPCAttackDistance (distance);
				}

                if (isMove) {
					Move();
				}

				// Moving snowballs also pass, so a stopped ball restarts its rolling sound through
				// DamagedAfterRun.
				if ((GETAnimator != null && !GETAnimator.Playing && !GETAnimator.Paused) || (isSnowBall && isMove)) {
					if (rigidbody2D.velocity == Vector2.zero) {
						DamagedAfterRun();
					}
				}
			} else {
				if (isAngel && isAngelMoveState) {
					Move();
				}
                if (isJump2AttackHit && isJump2Attack3) { 
                    Jump2AttackHitEvent();
                }
                DamagedAfterFastDown();
			}

			if (isAfterDisappear) {
				// The x step uses deltaTime (6 units per second) while the y step uses
				// fixedDeltaTime.
				transform.Translate(new Vector3(-6 * Time.deltaTime, -1f * Time.fixedDeltaTime, 0f));
			}
        }
    }

	/// <summary>
	/// After the player dies, archers drop their callbacks and stop along with assassins; all other
	/// NPCs run on and are pushed left once more here.
	/// </summary>
	protected override void AllGameStopEvent() {
		base.AllGameStopEvent();

		if (PlayerCharacter != null && PlayerCharacter.DieConfirm()) {
			if (isArcher || isAssassin) {
				if (isArcher && GETAnimator != null) {
					GETAnimator.AnimationCompleted = null;
					GETAnimator.AnimationEventTriggered = null;
				}
				return;
			}
			isMove = true;
			PlayRunAction();
			PositionX -= MoveSpeed * Time.deltaTime;
		}
	}

    /// <summary>
    /// Resets only partly so the isBouncyStart set just before survives, then knocks the NPC back
    /// through GroundCheckInvoke.
    /// </summary>
    private void Jump2AttackHitEvent() {
		isBouncyStart = true;
		ResetDamagedSwitch(false);
		GroundCheckInvoke(NPC_DAMAGED_AFTER_BOUNCE, 0f);
	}

	/// <summary>
	/// Restores a hit NPC to running and restarts a snowball's rolling sound if it is not playing.
	/// </summary>
	private void DamagedAfterRun() {
		if (isSnowBall && DieConfirm() == false && AudioManager.instance.IsPlaying("SnowBallRollling") == false) {
			AudioManager.instance.PlaySound("SnowBallRollling", true);
		}

		ResetDamagedSwitch(true);
		PlayRunAction();
		isAfterDisappear = false;
		isDamagedLast = false;
	}

	/// <summary>
	/// Moves flowDownSpeed units per call toward the pivot x at ground height, not scaled by time;
	/// from x 3 with 0.25 it takes at least eight calls to reach x 5, where the bounce ends and
	/// physics resumes.
	/// </summary>
	private void DamagedAfterFastDown() {
		if (isBouncyStart) {
			if (transform.position.x >= baseLastDamagedTransPivot) {
				isBouncyStart = false;
				isKinematic = false;
			} else {
				Vector3 c = transform.position;
				Vector3 v = Vector3.MoveTowards(c, new Vector3(baseLastDamagedTransPivot, m_GroundPos.y, transform.position.z), flowDownSpeed);
				transform.position = v;
			}
		}
	}

	/// <summary>
	/// Knocks the NPC up and to the right by damagedAfterBounceValue on both axes and lets bomb men
	/// attack again.
	/// </summary>
	private void DamagedAfterBounce() {
		UtilManager.TakeKnockBack(gameObject, LANVAREX.KnockBackDir.KnockBack_RightDiagonal, damagedAfterBounceValue, damagedAfterBounceValue);
		if (isBombMan) {
			isDistanceEventSwitch = false;
		}
	}

	/// <summary>
	/// Alternates clear and white every 0.025 seconds; six white frames mean twelve waits, about
	/// 0.3 seconds. If DieConfirm turns false during the blink, the loop stops and the NPC is not
	/// cleared.
	/// </summary>
	IEnumerator DieAlphaEvent () {
		float fDelay = 0.025f;
		int fadeCounter = 0;
		bool isClear = true;

		while (fadeCounter < 6 && DieConfirm()) {
			if (isClear) {
				TK2DHelper.instance.SetColor(mSprite, Color.clear);
			} else {
				TK2DHelper.instance.SetColor(mSprite, Color.white);
				fadeCounter++;
			}
			isClear = !isClear;
			yield return new WaitForSeconds(fDelay);
		}

		if (DieConfirm()) {
			DieAfterNpcClear();
		}
	}

    /// <summary>
    /// Hides the object and marks its pool entry inactive.
    /// </summary>
    private void DieAfterNpcClear() {
        gameObject.SetActive(false);
        poolitem.ActiveObject = false;
    }
}
