/*
 * Runs a boss that picks fire-wall, dash or lightning attacks from a weighted pattern table, on
 * top of the BossBehavior base. When the warning panel ends, a body object spawns under the camera
 * and rises before the head returns to its start position. If the player is dead at that moment,
 * the spawn waits, polled every 0.01 s, until the player is alive. AutoStateMachine reads the
 * current pattern entry and starts one of three chains: fire wall, repeated dash ending with a
 * slide back, or lightning cycles. Super-attack hooks pause the body, hide live effects and resume
 * through a timed revert. Coroutines and Invoke calls are started by string name, so these names
 * must match the method names exactly.
 */
using UnityEngine;
using System.Collections;

public class PythonBehavior : BossBehavior {
    /// <summary>
    /// Each constant is the exact name of a method below, passed to StartCoroutine, Invoke or
    /// CancelInvoke; renaming a method without its constant makes the call find nothing at runtime.
    /// </summary>
    private const string ACTION_DASHATTACK_END_REVERT = "ActionDashAttackEndRevert";
	private const string SUPER_ATTACK_DAMAGED_COMPLETE = "SuperAttackDamagedComplete";
	private const string DASH_ATTACK_BEGIN_MOVE = "DashAttackBeginMove";
	private const string DASH_ATTACK_END_REPEAT = "DashAttackEndRepeat";
	private const string DASH_ATTACK_END_REVERT = "DashAttackEndRevert";
    private const string PYTHON_WAVE_BODY_MOVE_UP_EVENT = "PythonWaveBodyMoveUpEvent";

    /// <summary>
    /// Each percentage is the number of copies of that attack added to the pattern list, so the
    /// values act as relative weights: 3, 1 and 2 give six entries, half of them fire walls.
    /// </summary>
    public int fireWallAttackPercentage = 0;
    public int dashAttackPercentage = 0;
    public int lightningPercentage = 0;
    /// <summary>
    /// lightningCounter is how many lightning cycles one lightning pattern runs; lightningLRCounter
    /// is how many strikes each cycle spawns.
    /// </summary>
    public int lightningCounter = 0;
    public int lightningLRCounter = 0;
    public float downMoveSpeedFromDashAttack = 2.0f;

    public GameObject pythonBody = null;
    /// <summary>
    /// World position where the fire-wall damage effect appears.
    /// </summary>
    public Vector3 fireWallStartPos = Vector3.zero;

    public float fireWallMoveSpeed = 7.0f;
    public float lightningMoveSpeed = 7.0f;
    public float pythonDashAttackWaitTime = 2.0f;

    /// <summary>
    /// The dash pattern reverts once the dash-end count reaches this value; with 0 or 1 it reverts
    /// after the first dash end.
    /// </summary>
    public int pythonDashAttackMaxCount = 0;
    /// <summary>
    /// The body rises until its y reaches this value.
    /// </summary>
    public float waveMoveMaxPosition = 3.0f;
    public float waveMoveCompleteWaitTime = 2.0f;
    public float waveMoveUpSpeed = 1.0f;

    public float pythonHeadMoveSpeedFromScene = 2.0f;
    /// <summary>
    /// Y the head is placed at in LateInit; its x is kept.
    /// </summary>
    public float pythonHeadFirstPosY = 4.0f;

    public float lightningShowWaitTime = 2.0f;
    public float lightningLRShowBetweenTime = 2.0f;

    /// <summary>
    /// Counts lightning cycles in the current pattern; reset when the pattern starts, when it
    /// finishes and when a super attack begins.
    /// </summary>
    private int currentLightningCounter = 0;
    private Vector3 lightningShowPos = Vector3.zero;
    /// <summary>
    /// Holds only the most recent lightning effect, because each strike overwrites it;
    /// PythonLightningTrigger and ReceiveSuperAttackBegin use this field.
    /// </summary>
    private GameObject pythonLightning = null;

    /// <summary>
    /// Captured once in LateInit, so lightning x positions follow the camera position at that
    /// moment, not later camera movement.
    /// </summary>
    private Vector3 cameraCurrentPos = Vector3.zero;

    private GameObject fireWall = null;
    /// <summary>
    /// Head x recorded before a dash; DashAttackEndRevert moves the head right until it gets back
    /// here.
    /// </summary>
    private float dashAttackPrePosX = 0.0f;

    /// <summary>
    /// Incremented in each DashAttackEnd and compared with pythonDashAttackMaxCount; reset when the
    /// dash pattern starts and after the revert.
    /// </summary>
    private int pythonDashAttackCurrentCount = 0;

    protected override void RandomPatternTableSetup() {
        base.RandomPatternTableSetup();

        for (int i = 0; i < this.fireWallAttackPercentage; i++)
            this.GETPatternList.Add((int)LANVAREX.CharacterAttack.ATTACK_PYTHON_FIREATTACK);

        for (int j = 0; j < this.dashAttackPercentage; j++)
            this.GETPatternList.Add((int)LANVAREX.CharacterAttack.ATTACK_PYTHON_DASHATTACK);

        for (int k = 0; k < this.lightningPercentage; k++)
            this.GETPatternList.Add((int)LANVAREX.CharacterAttack.ATTACK_PYTHON_LIGHTNINGATTACK);

        // The weighted entries stay at the front and the output of PatternTableMixed is appended
        // after them; the list is not replaced.
        this.GETPatternList.AddRange(PatternTableMixed(this.GETPatternList, 3));
    }

    protected override void AutoStateMachine() {
		base.AutoStateMachine();

		// patternCounter comes from the base class; the entry at that index chooses which chain
		// starts.
		switch(this.GETPatternList[patternCounter]) {
			case ((int)LANVAREX.CharacterAttack.ATTACK_PYTHON_FIREATTACK):
				GETCurrentBossAttackIndex = (int)LANVAREX.CharacterAttack.ATTACK_PYTHON_FIREATTACK;
				this.PythonFireAttack();
				break;
			case ((int)LANVAREX.CharacterAttack.ATTACK_PYTHON_DASHATTACK):
                Immortal<AudioManager>.instance.PlaySound("PythonGoPC", false);
                // Resetting the count here means every dash pattern starts its repeat count from
                // zero.
                pythonDashAttackCurrentCount = 0;
				GETCurrentBossAttackIndex = (int)LANVAREX.CharacterAttack.ATTACK_PYTHON_DASHATTACK;
				StartCoroutine(DASH_ATTACK_BEGIN_MOVE);
				break;
			case ((int)LANVAREX.CharacterAttack.ATTACK_PYTHON_LIGHTNINGATTACK):
				currentLightningCounter = 0;
				GETCurrentBossAttackIndex = (int)LANVAREX.CharacterAttack.ATTACK_PYTHON_DASHATTACK;
				LightningAttackStart();
				break;
		}
	}

    protected override void LateInit() {
        base.LateInit();

        this.GETSprite.FlipX = false;
        // Keeps x, sets y to pythonHeadFirstPosY and z to 0.
        this.transform.position = (Vector3.right * this.transform.position.x) + (Vector3.up * pythonHeadFirstPosY);
        cameraCurrentPos = Immortal<InGamePlayManager>.instance.GETCamera.GETFinalCalcPos;
    }

    protected override void WarningPanelEndEvent() {
        base.WarningPanelEndEvent();

        // While the player is dead, spawning is deferred to the polled WaitWarningPanelCallBack.
        if (Immortal<InGamePlayManager>.instance.GetPlayer.DieConfirm()) {
            // Cancelling first keeps a second call from stacking another 0.01 s repeat.
            if (IsInvoking("WaitWarningPanelCallBack"))
                CancelInvoke("WaitWarningPanelCallBack");

            InvokeRepeating("WaitWarningPanelCallBack", 0.01f, 0.01f);
        } else {
            // The body spawns at the camera's final x and y -3, below the head, and then rises.
            this.pythonBody = Immortal<ResourceManager>.instance.LoadPrefap(LANVAREX.TK2DResourcesPath.TK2DPath + "Character/NPC/Stage4Boss/MBoss/Body", null, (Vector3.right * Immortal<InGamePlayManager>.instance.GETCamera.GetComponent<CameraController>().GETFinalCalcPos.x) + (Vector3.up * -3f), new Vector3());
			StartCoroutine(PYTHON_WAVE_BODY_MOVE_UP_EVENT);
        }
    }

    /// <summary>
    /// Polled every 0.01 s. Once the player is alive it cancels itself, stops the background flow,
    /// spawns the body and starts the rise. The spawn matches the alive branch of
    /// WarningPanelEndEvent.
    /// </summary>
    public override void WaitWarningPanelCallBack() {
        if (!Immortal<InGamePlayManager>.instance.GetPlayer.DieConfirm()) {
            CancelInvoke("WaitWarningPanelCallBack");

            Immortal<UtilManager>.instance.GameBackGroundFlowStop(true, 1.0f, true);
            this.pythonBody = Immortal<ResourceManager>.instance.LoadPrefap(LANVAREX.TK2DResourcesPath.TK2DPath + "Character/NPC/Stage4Boss/MBoss/Body", null, (Vector3.right * Immortal<InGamePlayManager>.instance.GETCamera.GetComponent<CameraController>().GETFinalCalcPos.x) + (Vector3.up * -3f), new Vector3());
			StartCoroutine(PYTHON_WAVE_BODY_MOVE_UP_EVENT);
        }
    }

    /// <summary>
    /// Moves the body up waveMoveUpSpeed units per second until y reaches waveMoveMaxPosition. With
    /// a start at -3, a target of 3 and speed 1, the rise takes about 6 s. It then waits
    /// waveMoveCompleteWaitTime before sending the head to its start. With no body the rise is
    /// skipped, but the wait and revert still run.
    /// </summary>
    private IEnumerator PythonWaveBodyMoveUpEvent() {
        if (this.pythonBody != null) {
            while (this.pythonBody.transform.position.y < this.waveMoveMaxPosition) {
                this.pythonBody.transform.position = this.pythonBody.transform.position + (Vector3.up * (this.waveMoveUpSpeed * Time.deltaTime));
                yield return null;
            }
        }

        yield return new WaitForSeconds(this.waveMoveCompleteWaitTime);
        SetRevertStartPos(0f, pythonHeadMoveSpeedFromScene, true);
    }

    /// <summary>
    /// Adds one state component per Python state to this GameObject and registers it. The states
    /// and actions are added in the same order, so index i of each array belongs together when
    /// passed to RegisterState.
    /// </summary>
    protected override void InitFsm() {
		base.InitFsm();

		base.FSM.AddState(LANVAREX.CharacterState.STATE_PYTHON_FIREATTACK, RootCharacterState(gameObject.AddComponent<PythonFireAttackState>(), null, null));
		base.FSM.AddState(LANVAREX.CharacterState.STATE_PYTHON_DASHATTACKEND_WAIT, RootCharacterState(gameObject.AddComponent<PythonDashAttackWaitState>(), null, null));
		base.FSM.AddState(LANVAREX.CharacterState.STATE_PYTHON_DASHATTACKEND_REVERT, RootCharacterState(gameObject.AddComponent<PythonDashAttackEndRevertState>(), null, null));
        base.FSM.AddState(LANVAREX.CharacterState.STATE_PYTHON_DASHATTACKEND_REVERT_COMPLETE, RootCharacterState(gameObject.AddComponent<PythonDashAttackEndRevertCompleteState>(), null, null));
		base.FSM.AddState(LANVAREX.CharacterState.STATE_BOSS_DIE, RootCharacterState(gameObject.AddComponent<PythonDieState>(), null, null));

		playerStates.Add(LANVAREX.CharacterState.STATE_PYTHON_FIREATTACK);
		playerStates.Add(LANVAREX.CharacterState.STATE_PYTHON_DASHATTACKEND_WAIT);
		playerStates.Add(LANVAREX.CharacterState.STATE_PYTHON_DASHATTACKEND_REVERT);
        playerStates.Add(LANVAREX.CharacterState.STATE_PYTHON_DASHATTACKEND_REVERT_COMPLETE);
		playerStates.Add(LANVAREX.CharacterState.STATE_BOSS_DIE);

		playerActions.Add(LANVAREX.CharacterAction.ACTION_PYTHON_FIREATTACK);
		playerActions.Add(LANVAREX.CharacterAction.ACTION_PYTHON_DASHATTACKEND_WAIT);
		playerActions.Add(LANVAREX.CharacterAction.ACTION_PYTHON_DASHATTACKEND_REVERT);
        playerActions.Add(LANVAREX.CharacterAction.ACTION_PYTHON_DASHATTACKEND_REVERT_COMPLETE);
		playerActions.Add(LANVAREX.CharacterAction.ACTION_BOSS_DIE);

		base.RegisterState(playerStates.ToArray(), playerActions.ToArray());
	}

    private void PythonFireAttack() {
        // The fire wall spawns only when the action's animation completes, through
        // PythonFireAttackComplete.
        Action(LANVAREX.CharacterAction.ACTION_PYTHON_FIREATTACK, new System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(PythonFireAttackComplete), null);
    }

    private void PythonFireAttackComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2) {
        Immortal<AudioManager>.instance.PlaySound("PythonFireWall", false);

        // The effect object is kept in fireWall so ReceiveSuperAttackBegin can hide it.
        EffectDamageBase effectBehavior = Immortal<EffectManager>.instance.ShowDamageEffect("Python_FireWall", fireWallStartPos, 1f, false, null, null);
        fireWall = effectBehavior.gameObject;
        // Damage equals the boss's attack stat at the moment of spawning.
        effectBehavior.SetDamage(GETStatInfo.GETAttackDamage(), true, default(Vector2));
        
        PythonFireWallBehavior pythonFireWallBehavior = effectBehavior.GetComponent<PythonFireWallBehavior>();
        // The behavior is added only when the effect lacks one, so showing the same object again
        // does not stack components.
        if (pythonFireWallBehavior == null)
            pythonFireWallBehavior = effectBehavior.gameObject.AddComponent<PythonFireWallBehavior>();

        pythonFireWallBehavior.PythonFireWallInit(this);
        SetRevertStartPos(2f, 2f, true);
    }

    /// <summary>
    /// Waits one frame before recording the starting x and handing control to the base dash.
    /// </summary>
    private IEnumerator DashAttackBeginMove() {
        yield return null;
        dashAttackPrePosX = this.transform.position.x;
        base.DashAttackBegin();
    }

    protected override void CustomActionFromDashIngAttack() {
        base.CustomActionFromDashIngAttack();
        // The base dash step runs first, then the dashing animation action plays.
        Action(LANVAREX.CharacterAction.ACTION_BOSS_DASHATTACK_ING, null, null);
    }

    /// <summary>
    /// Timing comes from the length of the "DashAttackEnd" animation through Invoke, not from an
    /// animation-complete callback, because DashEndAttackComplete is empty. The count goes up
    /// before base.DashAttackEnd runs.
    /// </summary>
    protected override void DashAttackEnd() {
        Immortal<AudioManager>.instance.StopSound("PythonGoPC");
        pythonDashAttackCurrentCount++;

        base.DashAttackEnd();
        float currentPlayTime = TK2DHelper.SecondFromAnimationFrame(gameObject, "DashAttackEnd");
        Invoke("DashEndAttackCompleteRoutine", currentPlayTime);
    }

    private void DashEndAttackCompleteRoutine() {
        CancelInvoke("DashEndAttackCompleteRoutine");
        // During a super attack the decision is skipped, and the ReceiveSuperAttackEnd chain moves
        // the boss on instead.
        if(Immortal<InGamePlayManager>.instance.GETIsSuperAttackState == false)
            DashAttackConfirm();
    }

    /// <summary>
    /// Left empty so the base completion handler does nothing; DashEndAttackCompleteRoutine drives
    /// the next step.
    /// </summary>
    protected override void DashEndAttackComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2) {
    }

    protected override void DashEndAttackTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3) {
        // Runs on the animation's trigger frame: plays the lock-on effect with the base class's
        // lock-on settings, then the friction sound that SoundStopFromCounterAttack stops.
        Immortal<LockOnEffectInfo>.instance.LockOnPlayTranslate(lockOnStartPos, lockOnEndPos, lockOnMoveVelocity, lockOnScaleVelocity, lockOnLiveTime);
        Immortal<AudioManager>.instance.PlaySound("PythonMouseFriction", false);
    }

    protected override void receiveSuperAttack(Color changeColor) {
        base.receiveSuperAttack(changeColor);
        // Tints the body to match the head's super-attack colour; pythonBody is not null-checked
        // here.
        this.pythonBody.GetComponent<tk2dSprite>().color = changeColor;
    }

    /// <summary>
    /// Clears the lightning count, pauses the body animation, hides the fire wall and deactivates
    /// the tracked lightning. It also deactivates every PythonLightningBehavior in the scene,
    /// including moving left and right strikes. Nothing runs if the boss is already dead, including
    /// the base method.
    /// </summary>
    protected override void ReceiveSuperAttackBegin() {
        currentLightningCounter = 0;

        if (!DieConfirm()) {
            if (this.pythonBody != null && this.pythonBody.GetComponent<tk2dSpriteAnimator>() != null)
                this.pythonBody.GetComponent<tk2dSpriteAnimator>().Stop();

            if (this.fireWall != null && this.fireWall.GetComponent<PythonFireWallBehavior>() != null)
                this.fireWall.GetComponent<PythonFireWallBehavior>().HideEffect();

            if (this.pythonLightning != null)
                this.pythonLightning.SetActive(false);

            PythonLightningBehavior[] pythonLightningBehaviors = FindObjectsOfType(typeof(PythonLightningBehavior)) as PythonLightningBehavior[];
            if (pythonLightningBehaviors != null && pythonLightningBehaviors.Length > 0) {
                for (int i = 0; i < pythonLightningBehaviors.Length; i++) {
                    if (pythonLightningBehaviors[i] != null)
                        pythonLightningBehaviors[i].gameObject.SetActive(false);
                }
            }

            base.ReceiveSuperAttackBegin();
        }
    }

    /// <summary>
    /// Resumes the body and resets its colour to white. Cleared animator callbacks keep earlier
    /// completion or trigger handlers from firing. From half the damaged-clip length, the revert
    /// action is re-issued every 0.01 s. At the full length, SuperAttackDamagedComplete starts the
    /// slide back. With a 1.0 s clip, repeats start at 0.5 s and the slide starts at 1.0 s. The
    /// base method is not called here.
    /// </summary>
    protected override void ReceiveSuperAttackEnd(bool isStopSkill = true) {
        if (!DieConfirm()) {
            if (this.pythonBody != null) {
                if (this.pythonBody.GetComponent<tk2dSpriteAnimator>() != null)
                    this.pythonBody.GetComponent<tk2dSpriteAnimator>().Play();

                this.pythonBody.GetComponent<tk2dSprite>().color = Color.white;
            }

            GETAnimator.AnimationCompleted = null;
            GETAnimator.AnimationEventTriggered = null;
            float currentDamageTime = TK2DHelper.SecondFromAnimationFrame(gameObject, DAMAGED);
            InvokeRepeating(ACTION_DASHATTACK_END_REVERT, currentDamageTime * 0.5f, 0.01f);
			Invoke(SUPER_ATTACK_DAMAGED_COMPLETE, currentDamageTime);
        }
    }

	private void ActionDashAttackEndRevert() {
		Action(LANVAREX.CharacterAction.ACTION_PYTHON_DASHATTACKEND_REVERT, null, null);
	}

	/// <summary>
	/// Stops the repeated revert action before starting the movement coroutine so the two do not
	/// overlap.
	/// </summary>
	private void SuperAttackDamagedComplete() {
		CancelInvoke(ACTION_DASHATTACK_END_REVERT);
		StartCoroutine(DASH_ATTACK_END_REVERT);
	}

	/// <summary>
	/// Holds the wait action for pythonDashAttackWaitTime, then calls DashAttackEnd again, which
	/// raises the count and schedules the next decision.
	/// </summary>
	private IEnumerator DashAttackEndRepeat() {
        Action(LANVAREX.CharacterAction.ACTION_PYTHON_DASHATTACKEND_WAIT, null, null);
        yield return new WaitForSeconds(pythonDashAttackWaitTime);
        DashAttackEnd();
    }

    /// <summary>
    /// Slides right at dashAttackRevertSpeed until x reaches dashAttackPrePosX; if the head is
    /// already there or further right, the loop is skipped. It then resets the dash count and sends
    /// the head to its start.
    /// </summary>
    private IEnumerator DashAttackEndRevert() {
        Action(LANVAREX.CharacterAction.ACTION_PYTHON_DASHATTACKEND_REVERT, null, null);

        while (transform.position.x < dashAttackPrePosX) {
			transform.position += ((Vector3.right) * (dashAttackRevertSpeed * Time.deltaTime));
            yield return null;
        }

        Action(LANVAREX.CharacterAction.ACTION_PYTHON_DASHATTACKEND_REVERT_COMPLETE, null, null);
        pythonDashAttackCurrentCount = 0;
        SetRevertStartPos(0f, 1f, true);
    }

    /// <summary>
    /// Clears animator callbacks and, outside a super attack, makes the same repeat-or-revert
    /// decision as after a dash end.
    /// </summary>
    protected override void DamagedCounterAnimationComplete() {
        GETAnimator.AnimationCompleted = null;
        GETAnimator.AnimationEventTriggered = null;

        if (this.isSuperAttackState == false)
            DashAttackConfirm();
    }

    /// <summary>
    /// With max 3, the dash-end counts are 1 and 2, which repeat, and then 3, which reverts.
    /// </summary>
    private void DashAttackConfirm() {
        if (pythonDashAttackCurrentCount < pythonDashAttackMaxCount)
            StartCoroutine(DASH_ATTACK_END_REPEAT);
        else
            StartCoroutine(DASH_ATTACK_END_REVERT);
    }

    /// <summary>
    /// Each call below lightningCounter plays the fire-attack animation and counts one cycle. With
    /// lightningCounter 2, the first two calls start cycles and the third resets the count, stops
    /// any running strike coroutine and reverts.
    /// </summary>
    private void LightningAttackStart() {
        if (currentLightningCounter < lightningCounter) {
            Action(LANVAREX.CharacterAction.ACTION_PYTHON_FIREATTACK, new System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(PythonLightningAttackComplete), null);
            currentLightningCounter++;
        } else {
            currentLightningCounter = 0;
            StopCoroutine("LightningShowWaitTime");
            SetRevertStartPos(2f, 2f, true);
        }
    }

    private void PythonLightningAttackComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2) {
        // Started by name so LightningAttackStart can stop it with StopCoroutine using the same
        // string.
        StartCoroutine("LightningShowWaitTime");
        Action(LANVAREX.CharacterAction.ACTION_BOSS_REVERT, null, null);
    }

    /// <summary>
    /// Spawns lightningLRCounter strikes, lightningLRShowBetweenTime apart. After that it waits
    /// lightningShowWaitTime and calls LightningAttackStart for the next cycle or the finish. With
    /// zero strikes it only waits.
    /// </summary>
    private IEnumerator LightningShowWaitTime() {
        int currentLRLightningCounter = 0;

        while (currentLRLightningCounter < lightningLRCounter) {
            // Half of the camera's half-line length along x sets the span, starting at the stored
            // camera x, from which each strike x is taken.
            float cameraHalfLength = Immortal<InGamePlayManager>.instance.GETCamera.GETHalfLineLengthForResolution(LANVAREX.CameraResolutionDir.Dir_X) * 0.5f;
            float resultProb = MathHelper.GetProbability(cameraCurrentPos.x, (cameraCurrentPos.x + cameraHalfLength));

            Vector3 showPosition = (Vector3.right * resultProb) + (Vector3.up * 3.91f);
            Immortal<AudioManager>.instance.PlaySound("PythonThunderstroke", false);
            // Each strike replaces pythonLightning, and its trigger callback spawns the two
            // travelling damage effects.
            pythonLightning = Immortal<EffectManager>.instance.ShowEffect("Python_Lightning", showPosition, 1f, false, new System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int>(PythonLightningTrigger), (System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>)null);

            yield return new WaitForSeconds(lightningLRShowBetweenTime);
            currentLRLightningCounter++;
        }

        yield return new WaitForSeconds(lightningShowWaitTime);
        LightningAttackStart();
    }

    /// <summary>
    /// Reads the x of the tracked lightning's first attach point and pairs it with y 1.3. Without
    /// an attach point, the previous lightningShowPos is reused. Left and right damage effects
    /// spawn there with the same attack-stat damage and opposite directions.
    /// </summary>
    private void PythonLightningTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3) {
        tk2dSpriteAttachPoint pythonLightningAttachPoint = pythonLightning.GetComponent<tk2dSpriteAttachPoint>();
        if (pythonLightning != null && pythonLightningAttachPoint != null) {
            lightningShowPos = pythonLightningAttachPoint.attachPoints[0].position;
            lightningShowPos = (Vector3.right * lightningShowPos.x) + (Vector3.up * 1.3f);
        }

        Immortal<AudioManager>.instance.PlaySound("PythonElectricalMove", false);

        EffectDamageBase lightningLeft = Immortal<EffectManager>.instance.ShowDamageEffect("Python_LightningLeft", lightningShowPos, 1f, false, null, null);
        EffectDamageBase lightningRight = Immortal<EffectManager>.instance.ShowDamageEffect("Python_LightningRight", lightningShowPos, 1f, false, null, null);

        int damage = GETStatInfo.GETAttackDamage();
        lightningLeft.SetDamage(damage, true, default(Vector2));
        lightningRight.SetDamage(damage, true, default(Vector2));

        PythonLightningBehavior pythonLightningBehaviorLeft = LightningBehaviorCheck(ref lightningLeft);
        pythonLightningBehaviorLeft.PythonLightningInit(this, Vector3.left);

        PythonLightningBehavior pythonLightningBehaviorRight = LightningBehaviorCheck(ref lightningRight);
        pythonLightningBehaviorRight.PythonLightningInit(this, Vector3.right);
    }

    /// <summary>
    /// Returns the effect's PythonLightningBehavior, adding one if it has none, or null when the
    /// effect itself is null.
    /// </summary>
    private PythonLightningBehavior LightningBehaviorCheck(ref EffectDamageBase lightning) {
        if (lightning != null) {
            PythonLightningBehavior pythonLightningBehavior = lightning.GetComponent<PythonLightningBehavior>();
            if (pythonLightningBehavior == null)
                pythonLightningBehavior = lightning.gameObject.AddComponent<PythonLightningBehavior>();

            return pythonLightningBehavior;
        }

        return null;
    }

    protected override void SoundStopFromCounterAttack() {
        // Stops the friction sound started in DashEndAttackTrigger.
        Immortal<AudioManager>.instance.StopSound("PythonMouseFriction");
    }

    protected override void PlaySoundFromDamagedRoutine() {
        Immortal<AudioManager>.instance.PlaySound("PythonDamage", false);
        base.PlaySoundFromDamagedRoutine();
    }

    protected override bool TakeDamaged(int damagedValue) {
        // The head reaction plays on every damage call, before the base decides the result.
        this.HeadDamagedAction();
        return base.TakeDamaged(damagedValue);
    }

    protected override void BodyDamagedAction() {
        base.BodyDamagedAction();
        // ShowBarrierEffect is overridden empty below, so body hits produce no barrier effect
        // here.
        if (HitRegion.Contains("Body"))
            ShowBarrierEffect();
    }

    protected override void ShowBarrierEffect() {
    }

    protected override void RevertComplete() {
        // Plays the revert action before the base completes the revert.
        Action(LANVAREX.CharacterAction.ACTION_BOSS_REVERT, null, null);
        base.RevertComplete();
    }

    protected override void DieEventStart() {
        if (this.pythonBody != null) {
            // Stopping the body animation before setting a sprite freezes the body on that frame
            // for the death sequence.
            this.pythonBody.GetComponent<tk2dSpriteAnimator>().Stop();

            // 퀄리티 낮음
            if (Singleton<DataManager>.instance.GETGameQuality == LANVAREX.GAME_QUALITY.LowQuality)
                this.pythonBody.GetComponent<tk2dSprite>().SetSprite(39);
            // 퀄리티 보통,높음
            else
                this.pythonBody.GetComponent<tk2dSprite>().SetSprite(47);
        }

        base.DieEventStart();
    }
}
