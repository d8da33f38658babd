/*
 * Runs the tank boss: it adds five tank states to the state machine and then alternates between a
 * fire pattern and a dash pattern, picked from the weighted pattern list. The fire pattern is a
 * coroutine chain. The tank drives left to fireAttackStartPos and holds the ready pose, then reads
 * endRandomTable to pick a success or fail shot, and the completion callbacks either fire again or
 * revert. The dash pattern fades the sprite toward red before charging. When Chapter is 0, several
 * overrides hold back the base calls until flags set by the public tutorial methods allow them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LANVAREX;

public class DTankBehavior : BossBehavior {
	/// <summary>
	/// The two outcomes a fire attempt can have; endRandomTable holds one per attempt.
	/// </summary>
	private enum DtankFireAttackTable { FIRE_ATTACK_SUCCES, FIRE_ATTACK_FAIR }

	#region CoroutineKey
	/// <summary>
	/// These are passed to the string form of StartCoroutine/StopCoroutine, so each must match its
	/// coroutine method name exactly.
	/// </summary>
	private const string MOVE_FROM_TARGET_POS_AFTER_COUNTER_SUCCESS = "MoveFromTargetPosAfterCounterSuccess";
	private const string KNOCK_BACK_AFTER_COUNTER_SUCCESS = "KnockBackAfterCounterSuccess";
	private const string PLAY_DASH_ATTACK = "PlayDashAttack";
	private const string PLAY_FIRE_ATTACK = "PlayFireAttack";
	#endregion

	/// <summary>
	/// Both counts are appended to the pattern list as that many 1 (dash) or 0 (fire) entries, so
	/// their ratio sets how often each pattern is picked.
	/// </summary>
	public int dashAttackPercentage = 1;					// 대쉬 패턴 확률 카운트 (총 10)
	public int fireAttackPercentage = 8;					// 발사 패턴 확률 카운트 (총 10)

	/// <summary>
	/// EndPatternRandomTableSet adds this many success entries and 10 minus this many fail entries;
	/// with 8, that gives 8 success and 2 fail.
	/// </summary>
	public int firePercentage = 8;							// 발사패턴이 성공할 확률(0일때 0/10, 10일때 10/10)

	/// <summary>
	/// The green and blue channels of the sprite tint; PlayDashAttack lowers this value so the tank
	/// turns red, and several paths reset it to 1.
	/// </summary>
	private float dashAttackReadyColorR			= 1.0f;		// 대쉬 준비 색

	/// <summary>
	/// Seconds PlayFireAttack holds the ready state before the outcome is chosen.
	/// </summary>
	private float fireAttackReadySetTime		= 2.0f;
	public float fireAttackStartPos;						// 발사 패턴 시작위치
	public float fireAttackDelay;							// 발사 패턴 원위치 대기 시간
	public float fireAttackRevertMoveSpeed;					// 발사 패턴 원위치 이동 스피드
	public float fireAttackFairDelay;						// 발사 패턴 실패시 원위치 대기 시간
	public float fireAttackFairRevertMoveSpeed;				// 발사 패턴 실패시 원위치 스피드

	/// <summary>
	/// Counts the shots since the last revert; FireAttackComplete reads it to decide between firing
	/// again and reverting.
	/// </summary>
	private int secondAttackMaxCounter;						// 최대 공격 횟수 카운트
  /// <summary>
  /// While true, AutoStateMachine picks no pattern.
  /// </summary>
  private bool isTutorialGame;                            // 튜토리얼 진행시 튜토리얼에서 지정한 패턴만 실행

	public float counterAttackKnockBackValue = 2.5f;
	/// <summary>
	/// Negative, so the Translate in MoveFromTargetPosAfterCounterSuccess moves the tank left.
	/// </summary>
	public float counterAttackAfterMoveSpeed = -4.0f;						// 반격 넉백 후 돌진해오는 이동속도

	/// <summary>
	/// The next index read from endRandomTable; PlayFireAttack resets it to 0 and rebuilds the
	/// table once it reaches 9.
	/// </summary>
	private int endPatternCounter;
	private List<DtankFireAttackTable> endRandomTable;

	public bool isTutorialAnimEventComplete;
	public bool isTutorialRevertComplete;
	public bool isUseFromTutorialMovecomplete;
	public bool isTutorialMainGameStart;

	#region InheritanceMethod
	/// <summary>
	/// Creates the list on first access so callers never see null.
	/// </summary>
	private List<DtankFireAttackTable> GETEndRandomTable {
		get {
			if(endRandomTable == null) {
				endRandomTable = new List<DtankFireAttackTable>();
			}
			return endRandomTable;
		}
	}

	protected override void LateInit() {
		base.LateInit();
		// The table is built before any fire attack reads it, and TutorialEnd then puts the
		// tutorial fields into their open-world values.
		EndPatternRandomTableSet();
		TutorialEnd();
	}

	protected override void InitFsm() {
		base.InitFsm();
		// Each state is added as a component on this object. playerStates and playerActions are
		// filled in the same order and passed as parallel arrays, so a new state needs an entry at
		// the same place in both lists.
		FSM.AddState(CharacterState.STATE_DTANK_ATTACKREADY, RootCharacterState(gameObject.AddComponent<DTankAttackReadyState>()));
		FSM.AddState(CharacterState.STATE_DTANK_FIREATTACK, RootCharacterState(gameObject.AddComponent<DTankFireAttackState>(), SoundList[0]));
		FSM.AddState(CharacterState.STATE_DTANK_FIREATTACKFAIR, RootCharacterState(gameObject.AddComponent<DTankAttackFairState>()));
		FSM.AddState(CharacterState.STATE_DTANK_LEFTRUN, RootCharacterState(gameObject.AddComponent<DTankLeftRunState>()));
		FSM.AddState(CharacterState.STATE_BOSS_DIE, RootCharacterState(gameObject.AddComponent<DTankDieState>()));

		playerStates.Add(CharacterState.STATE_DTANK_ATTACKREADY);
		playerStates.Add(CharacterState.STATE_DTANK_FIREATTACK);
		playerStates.Add(CharacterState.STATE_DTANK_FIREATTACKFAIR);
		playerStates.Add(CharacterState.STATE_DTANK_LEFTRUN);
		playerStates.Add(CharacterState.STATE_BOSS_DIE);

		playerActions.Add(CharacterAction.ACTION_DTANK_ATTACKREADY);
		playerActions.Add(CharacterAction.ACTION_DTANK_FIREATTACK);
		playerActions.Add(CharacterAction.ACTION_DTANK_FIREATTACKFAIR);
		playerActions.Add(CharacterAction.ACTION_DTANK_LEFTRUN);
		playerActions.Add(CharacterAction.ACTION_BOSS_DIE);

		RegisterState(playerStates.ToArray(), playerActions.ToArray());
	}

	protected override void BossAppearedInEvent() {
		base.BossAppearedInEvent();
		AudioManager.instance.PlaySound("DTankRun");

		// Sets up a revert with a 0.5 delay and speed 1.0 while the run state plays on entry.
		SetRevertStartPos(0.5f, 1.0f, true);
		Action(CharacterAction.ACTION_DTANK_LEFTRUN);
	}

	// 되돌아가는 위치 도착시
	protected override void RevertCompleteInScene() {

    // 튜토리얼 게임인지 체크
    if (Singleton<DataManager>.instance.Chapter == 0) {
      // Chapter 0 is the tutorial: it goes to the tutorial event instead of the base revert and
      // the animator pause.
      BossGameFromTutorialEvent();
    }
    else {

      isTutorialGame = false;
      base.RevertCompleteInScene();
      GETAnimator.Pause();
		}
		// The camera shake stops in both branches.
		CameraController.instance.CameraShakeStop();
	}
	protected override void RevertComplete() {
		if(Singleton<DataManager>.instance.Chapter != 0) {
			base.RevertComplete();
		} else {
			// In the tutorial, the base revert runs only after TutorialGameStart has set
			// isTutorialMainGameStart. isTutorialRevertComplete is set in every branch.
			if(isTutorialMainGameStart) {
				base.RevertComplete();
			}
		}
		isTutorialRevertComplete = true;
		
	}

	/// <summary>
	/// Turns the state machine back on and calls the base revert directly, then sets the flag so
	/// later RevertComplete calls also reach the base.
	/// </summary>
	public void TutorialGameStart() {
		isUseStateMachineGame = true;
		base.RevertComplete();
		isTutorialMainGameStart = true;
		
	}

	/// <summary>
	/// Calls the base counter-animation completion directly, skipping the tutorial check in the
	/// override below.
	/// </summary>
	public void ReleaseCounterAnimation() {
		base.DamagedCounterAnimationComplete();
	}

	protected override void BossGameFromTutorialEvent() {
		isUseFromTutorialMovecomplete = true;
		// Turns off the state machine, then shows the main game panel and sends it
		// BOSS_BAR_ROOT_ON before the base event runs.
		isUseStateMachineGame = false;

    // 보스 체력바 관련 
    UIPanelBase panel = UIManager.instance.GetPanel(UI_PANEL.MAINGAME_PANEL);
    if(panel) {
      GameObject panelobj = panel.gameObject;
      if(panelobj) {
        panelobj.SetActive(true);
      }
      UtilManager.CallFunctionFromTarget(panelobj, BOSS_BAR_ROOT_ON);
    }

		base.BossGameFromTutorialEvent();


	}

  // 튜토리얼의 보스전 진행시 메인에서 보스 에니메이션 완료되면 실행할 이벤트
	protected override void BossAimEventCustom() {
		if(Singleton<DataManager>.instance.Chapter != 0) {
			base.BossAimEventCustom();
		} else {
			// In the tutorial, the base event is replaced by recording completion, which opens
			// DamagedCounterAnimationComplete, and marking the boss game as started.
			isTutorialAnimEventComplete = true;
			InGamePlayManager.instance.GETIsBossGameStart = true;
		}
		
	}

  protected override void DamagedCounterAnimationComplete() {
    if (Singleton<DataManager>.instance.Chapter != 0) {
      base.DamagedCounterAnimationComplete();
    }
    else {
      // Until the tutorial animation event has fired, the base completion is skipped;
      // ReleaseCounterAnimation can still force it.
      if (isTutorialAnimEventComplete) {
        base.DamagedCounterAnimationComplete();
      }
    }
  }

	// 패턴을 인덱스에 넣는다
	protected override void RandomPatternTableSetup() {
		base.RandomPatternTableSetup();

		// Value 0 means fire and 1 means dash; AutoStateMachine reads them as such.
		for(int i = 0; i < fireAttackPercentage; i++) {
			GETPatternList.Add(0);
		}

		for(int i = 0; i < dashAttackPercentage; i++) {
			GETPatternList.Add(1);
		}

		// 배열을 섞는다
		GETPatternList.AddRange(PatternTableMixed(GETPatternList, 2));
	}

	/// <summary>
	/// The table is not shuffled. PlayFireAttack reads indices 0 to 8 before it rebuilds, so with
	/// firePercentage 8 a cycle is eight successes and then one fail.
	/// </summary>
	private void EndPatternRandomTableSet() {
		GETEndRandomTable.Clear();

		int fireFair = 10 - firePercentage;

		for(int i = 0; i < firePercentage; i++) {
			GETEndRandomTable.Add(DtankFireAttackTable.FIRE_ATTACK_SUCCES);
		}

		for(int i = 0; i < fireFair; i++) {
			GETEndRandomTable.Add(DtankFireAttackTable.FIRE_ATTACK_FAIR);
		}
	}
	#endregion

	// 오토 스테이트를 실행시킴
	protected override void AutoStateMachine() {
		base.AutoStateMachine();
    // 튜토리얼중 패턴 사용을 못하게함.
    if(isTutorialGame == false) {
      // 0 starts the fire coroutine with attack index 1, and 1 starts the dash with index 0; any
      // other value does nothing.
      switch(GETPatternList[patternCounter]) {
        // 발사 공격
        case 0:
          GETCurrentBossAttackIndex = 1;
          StartCoroutine(PLAY_FIRE_ATTACK);
          break;
        // 돌진 공격
        case 1:
          GETCurrentBossAttackIndex = 0;

          DashAttackBegin();
          break;
      }
    }
		
	}

  // 튜토리얼 이벤트에선 무조건 돌진
  public void TutorialUseRwapDashAttack() {
    // Setting isTutorialGame keeps AutoStateMachine from picking its own pattern while this
    // scripted dash runs.
    isTutorialGame = true;

    GETCurrentBossAttackIndex = 0;
    dashAttackReadyColorR = 1.0f;
    StartCoroutine(PLAY_DASH_ATTACK);
  }

  // 튜토리얼에서 정해진 패턴이 끝나고 오픈월드의 실행시
  public void TutorialEnd() {
    GETCurrentBossAttackIndex = 0;
    dashAttackReadyColorR = 1.0f;
    isTutorialGame = false;
  }

	/// <summary>
	/// One fire attempt: drive left to the start position, hold the ready pose, then play a success
	/// or fail shot. The shot's completion callback either calls this again or reverts.
	/// </summary>
	IEnumerator PlayFireAttack() {
		if(secondAttackMaxCounter > 9) {
			Action(CharacterAction.ACTION_DTANK_ATTACKREADY);
		} else {
			Action(CharacterAction.ACTION_DTANK_LEFTRUN);
		}			

		// Moves left at 4 units per second; if x is already at or left of fireAttackStartPos, the
		// loop is skipped.
		while(transform.position.x > fireAttackStartPos) {
			transform.position += Vector3.right * (-4.0f * Time.deltaTime);
			yield return null;
		}

		if(endPatternCounter >= 9) {
			endPatternCounter = 0;
			EndPatternRandomTableSet();
		}

		Action(CharacterAction.ACTION_DTANK_ATTACKREADY);
		yield return new WaitForSeconds(fireAttackReadySetTime);

		// The counter goes up before the shot, so FireAttackComplete sees this shot in the count.
		secondAttackMaxCounter++;

		switch(GETEndRandomTable[endPatternCounter]) {
			case DtankFireAttackTable.FIRE_ATTACK_SUCCES:
				FireAttackSuccess();
				break;
			case DtankFireAttackTable.FIRE_ATTACK_FAIR:
				FireAttackFair();
				break;
			default:
				FireAttackSuccess();
				break;
		}

		// Only moves on after the shot is chosen, so a coroutine that is stopped early reuses the
		// same table entry.
		endPatternCounter++;
	}

	private void FireAttackSuccess() {
		Action(CharacterAction.ACTION_DTANK_FIREATTACK, FireAttackComplete);
		AudioManager.instance.PlaySound("DTankFireAttackSuccess");
	}

	private void FireAttackFair() {
		Action(CharacterAction.ACTION_DTANK_FIREATTACKFAIR, FireAttackFairComplete);
		AudioManager.instance.PlaySound("DTankFireAttackFair");
	}

	// 발사 공격 실패시
	private void FireAttackFairComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2) {

		// A failed shot always ends the chain and reverts with the fail delay and speed.
		secondAttackMaxCounter = 0;
		SetRevertStartPos(fireAttackFairDelay, fireAttackFairRevertMoveSpeed);

	}

	// 발사 공격 완료
	private void FireAttackComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2) {
		// First success: the counter is 1, so the tank fires again. Second success: the counter is
		// 2, so it resets and reverts. At most two shots come in a row, and a fail ends the chain
		// sooner.
		if(secondAttackMaxCounter >= 2) {
			secondAttackMaxCounter = 0;
			SetRevertStartPos(fireAttackDelay, fireAttackRevertMoveSpeed);
		} else {
			StartCoroutine(PLAY_FIRE_ATTACK);
		}
	}

	IEnumerator PlayDashAttack() {
		// Lowers the value by 0.01 per frame from 1.0 until it drops below 0.2, about 81 frames,
		// tinting the sprite red; the charge starts only after that.
		while(dashAttackReadyColorR >= 0.2f) {
			dashAttackReadyColorR -= 0.01f;
			GETSprite.color = new Color(1.0f, dashAttackReadyColorR, dashAttackReadyColorR, 1.0f);
			yield return null;
		}

		// 돌진 공격 시작
		DashAttacking();

		StopCoroutine(PLAY_DASH_ATTACK);
	}

	#region BossPattern_DashAttack
	protected override void CustomActionFromDashBeginAttack() {
		base.CustomActionFromDashBeginAttack();
		// The dash charge is delayed until the red fade in PlayDashAttack ends.
		StartCoroutine(PLAY_DASH_ATTACK);
	}

	// 돌진 공격시작할때 대쉬 준비에서 빨개진다
	protected override void DashAttacking() {
		base.DashAttacking();
		LockOnEffectInfo.instance.LockOnPlayTranslate(lockOnStartPos, lockOnEndPos, lockOnMoveVelocity, lockOnScaleVelocity, lockOnLiveTime);
	}
	
	// 돌진 공격끝났을때 빨간색에서 원래대로 돌아옴
	protected override void DashAttackEnd() {
		base.DashAttackEnd();

		// Both the fade value and the sprite colour are reset, so the next dash fades from full
		// white.
		dashAttackReadyColorR = 1.0f;
		GETSprite.color = Color.white;
	}

	// 돌진 공격(10곰) 이후 실행
	protected override void CustomActionFromDashEndAttack() {
		base.CustomActionFromDashEndAttack();
	}
	#endregion
	protected override void BodyDamagedAction() {
		base.BodyDamagedAction();
		ShowBarrierEffect();
	}

	// 반격 성공시
	protected override bool CounterAttackSuccess() {
		// The tint is cleared even when the base rejects the counter; knockback and the fade reset
		// happen only on success, and the base result is returned.
		GETSprite.color = Color.white;
		if(base.CounterAttackSuccess()) {
			StartCoroutine(KNOCK_BACK_AFTER_COUNTER_SUCCESS);
			dashAttackReadyColorR = 1.0f;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Left empty, so the base counter-damaged animation never plays for this boss.
	/// </summary>
	protected override void CustomAnimationFromCounterDamaged() {
	}

	protected override void CustomActionFromSetRevertStartPos() {
		// The base revert action runs only from the fire or fire-fail states; from any other state
		// this does nothing.
		if( GETCurrentState == CharacterState.STATE_DTANK_FIREATTACK ||
			GETCurrentState == CharacterState.STATE_DTANK_FIREATTACKFAIR ) {
			base.CustomActionFromSetRevertStartPos();
		}
	}

	protected override void CallBackFromRevertDelay() {
		// During the boss scene event the tank runs left instead of taking the normal revert
		// action.
		if(InGamePlayManager.instance.GETIsBossSceneEvent) {
			Action(CharacterAction.ACTION_DTANK_LEFTRUN);
		} else {
			Action(CharacterAction.ACTION_BOSS_REVERT);
		}
	}

	IEnumerator KnockBackAfterCounterSuccess() {
		// Knocks the tank back up and to the right with twice the configured value on both axes,
		// waits one frame, then starts the drive back.
		UtilManager.TakeKnockBack(gameObject, KnockBackDir.KnockBack_RightDiagonal, counterAttackKnockBackValue * 2, counterAttackKnockBackValue * 2);
		yield return null;
		StartCoroutine(MOVE_FROM_TARGET_POS_AFTER_COUNTER_SUCCESS);
	}

	IEnumerator MoveFromTargetPosAfterCounterSuccess() {
		// Drives by counterAttackAfterMoveSpeed per second until x drops below fireAttackStartPos.
		while(transform.position.x >= fireAttackStartPos) {
			transform.Translate(new Vector3(counterAttackAfterMoveSpeed * Time.deltaTime, 0, 0));
			yield return null;
		}
	}

	protected override void DieEventStart() {
		base.DieEventStart();

	}
}
