/*
 * Runs the DongTak boss in one of two modes, chosen by map type. On normal maps the state machine
 * picks a dash or a laser pattern, and the laser launches a damaging missile. On the bonus map the
 * boss hovers without gravity and loops forever: StateMachineNotUse picks a summon group,
 * SummonBitBallEvent grows one bit ball per child position, and SummonBitBallAttackStart launches
 * them at the player in turn and starts the next wave. Death explodes and hides any active bit
 * balls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LANVAREX;

public class DongTakBehavior : BossBehavior {
	public int dashAttackPercentage;						// 대쉬 패턴 확률 카운트
	public int lazerAttackPercentage;						// 레이저 패턴 확률 카운트

	public float lazerAttackDelay;

	public float lazerMesileScale;
	public Vector3 lazerMesilePos = Vector3.zero;
	public float lazerMesileThrowForce = 1000f;

	public float bossDashAttackStartPos;					// 돌진 시작 포지션. 

	public float bitBallMoveDelay = 1f;
	public float bitBallMoveSpeed;							// 곰비트 날아가는 속도

	public float dongTakBonusHeight;						// 동탁몬스터 떠있는 y. 

	/// <summary>
	/// Equal to the number of summon transforms found, so every summon group must have at least
	/// this many children for GetChild in SummonBitBallEvent.
	/// </summary>
	private int maxBitBallSummon;							// 한번에 소환될 BitBall의 최대 갯수. 
	/// <summary>
	/// A share of health: 5% in chapter 5 stage 4, otherwise 2.5% truncated. Health 999 gives 4995
	/// / 100 = 49, or 24.975 truncated to 24.
	/// </summary>
	private int bitBallDamage;								// BitBall 한개의 데미지. 

	private bool isDashLaserSwordSwing;						// 돌진 공격에서 레이저 쏠지 체크. 

	private List<Transform> bitBallSummonPositionList = new List<Transform>();

	private List<GameObject> bitBallList = new List<GameObject>();

	/// <summary>
	/// Starts at -1 so the first wave number is 0.
	/// </summary>
	private int bitBallWaveCount = -1;

	#region InheritanceMethod
	// 동탁 몬스터 초기 값 설정. 
	protected override void LateInit() {
		base.LateInit();

		if (InGamePlayManager.instance.GETCurrentStageInfo.MapType != StageSelectType.BONUS_MAP) {
			isUseStateMachineGame = true;
			rigidbody2D.gravityScale = 1f;
		} else {
      if (Singleton<DataManager>.instance.Chapter == 5 && Singleton<DataManager>.instance.Stage == 4) {
       bitBallDamage = (GETStatInfo.GetHealth * 5) / 100;
      }
      else {
        float exDamagePercentage = (GETStatInfo.GetHealth * 2.5f) / 100;
        bitBallDamage = (int)exDamagePercentage;
      }

			isUseStateMachineGame = false;
			rigidbody2D.gravityScale = 0f;
			// Keeps x, sets y to the hover height, and sets z to 0.
			transform.position = Vector3.right * transform.position.x + Vector3.up * dongTakBonusHeight;

			GameObject prefap = ResourceManager.instance.LoadPrefap(TK2DResourcesPath.BossEventPath + "SummonEvent_DongTak");
			StageInfo stageInfo = Singleton<DataManager>.instance.CurrentStageInfo().Value;
			string loadNumName = string.Empty;
			// A SummonNumber of 3 uses the children named Low0, Low1 and so on, otherwise High0,
			// High1 and so on. Indices go up to the prefab's child count, and names that are not
			// found are skipped.
			if (stageInfo.SummonNumber == 3) {
				loadNumName = "Low";
			} else {
				loadNumName = "High";
			}

			for (int i = 0; i < prefap.transform.childCount; i++) {
				Transform summonTransform = prefap.transform.FindChild(loadNumName + i);
				if (summonTransform != null) {
					bitBallSummonPositionList.Add(summonTransform);
				}
			}
      
			maxBitBallSummon = bitBallSummonPositionList.Count;
		}
	}

	protected override void InitFsm() {
		base.InitFsm();

		FSM.AddState(CharacterState.STATE_DONGTAK_LAZER, RootCharacterState(gameObject.AddComponent<DongTakLazerAttackState>()));
		FSM.AddState(CharacterState.STATE_BOSS_DIE, RootCharacterState(gameObject.AddComponent<DongTakDieState>()));

		playerStates.Add(CharacterState.STATE_DONGTAK_LAZER);
		playerStates.Add(CharacterState.STATE_BOSS_DIE);

		playerActions.Add(CharacterAction.ACTION_DONGTAK_LAZER);
		playerActions.Add(CharacterAction.ACTION_BOSS_DIE);

		RegisterState(playerStates.ToArray(), playerActions.ToArray());
		FSM.Enable(CharacterState.STATE_BOSS_REVERT);
	}

	protected override void WarningPanelEndEvent() {
		// While the player is dead, WaitWarningPanelCallBack is polled every 0.01 seconds; a
		// pending poll is cancelled first so two never run at once.
		if(InGamePlayManager.instance.GetPlayer.DieConfirm()) {
			if(IsInvoking("WaitWarningPanelCallBack")) {
				CancelInvoke("WaitWarningPanelCallBack");
			}
			InvokeRepeating("WaitWarningPanelCallBack", 0.01f, 0.01f);
		} else {
			AudioManager.instance.PlaySound("DongTakLaugh");
			SetRevertStartPos(0f, 1.0f, true);
		}
	}

	public override void WaitWarningPanelCallBack() {
		// Stops polling and starts the revert once the player is no longer dead.
		if(!InGamePlayManager.instance.GetPlayer.DieConfirm()) {
			CancelInvoke("WaitWarningPanelCallBack");
			SetRevertStartPos(0f, 1.0f, true);
		}
	}

	protected override void RandomPatternTableSetup() {
		base.RandomPatternTableSetup();

		// Value 0 means dash and 1 means laser, as read by AutoStateMachine.
		for(int i = 0; i < dashAttackPercentage; i++) {
			GETPatternList.Add(0);
		}

		for(int i = 0; i < lazerAttackPercentage; i++) {
			GETPatternList.Add(1);
		}

		// 배열을 섞는다
		GETPatternList.AddRange(PatternTableMixed(GETPatternList, 2));
	}

	// 랜덤으로 실행. 
	protected override void AutoStateMachine() {
		base.AutoStateMachine();

		switch(GETPatternList[patternCounter]) {
			// 돌진 공격
			case 0:
				isDashLaserSwordSwing = false;
				GETCurrentBossAttackIndex = 1;
				DashAttackBegin();
				break;
			case 1:
				GETCurrentBossAttackIndex = 0;
				LazerAttack();
				break;
			// Any value other than 0 or 1 also runs the laser.
			default:
				GETCurrentBossAttackIndex = 0;
				LazerAttack();
				break;
		}
	}
	protected override void PlaySoundFromDamagedRoutine() {
		AudioManager.instance.PlaySound("DongTakDamage");
		base.PlaySoundFromDamagedRoutine();
	}

	// 동탁 몬스터 로드. 
	protected override void BossAppearanceEvent() {
		if (InGamePlayManager.instance.GETCurrentStageInfo.MapType != StageSelectType.BONUS_MAP) {
			base.BossAppearanceEvent();
		} else {
			// The bonus map skips the base appearance and goes straight to the warning-end logic.
			WarningPanelEndEvent();
		}
	}

	// 보너스맵에서 이벤트 실행시 사용. 아무유닛의 이벤트를 실행할 수 있는 유닛 동작시키기. 
	protected override void StateMachineNotUse() {
		base.StateMachineNotUse();
		// Each call starts one wave at a randomly chosen summon group; SummonBitBallAttackStart
		// calls this again when the wave ends.
		Transform bitBallPos = bitBallSummonPositionList[MathHelper.GetProbability(0, bitBallSummonPositionList.Count - 1)];

		StartCoroutine("SummonBitBallEvent", bitBallPos);
	}

	// 비트볼 관련 코드. 
	public int BonusMapWaveCount() {
		// Returns 0, 1 and so on up to 20, then stays at 20.
		bitBallWaveCount++;
		if(bitBallWaveCount > 19) {
			bitBallWaveCount = 20;
		}
		return bitBallWaveCount;
	}

	IEnumerator SummonBitBallEvent(Transform showPos) {
		bitBallList.Clear();

		float ySizeUp = 0f;
		int currentSummonCount = 0;

		int waveCount = BonusMapWaveCount();

		while(currentSummonCount < maxBitBallSummon) {
			EffectDamageBase bitBallDamageBase = EffectManager.instance.ShowDamageEffect("DongTakMK_BitBall", showPos.GetChild(currentSummonCount).position, 0);
			bitBallList.Add(bitBallDamageBase.gameObject);
			bitBallList[currentSummonCount].GetComponent<BitBallBehavior>().currentWaveCount = waveCount;
			yield return null;

			ySizeUp = 0f;
			// Scale y goes up by 0.05 per frame, about 20 frames to reach 1, then is set to
			// exactly one so float error leaves no gap.
			while(bitBallDamageBase.transform.localScale.y < 1f) {
				ySizeUp+= 0.05f;
				bitBallDamageBase.transform.localScale = Vector3.right * 1f + Vector3.up * ySizeUp;
				yield return null;
			}
			bitBallDamageBase.transform.localScale = Vector3.one;

			currentSummonCount++;
		}

		currentSummonCount = 0;
		StartCoroutine("SummonBitBallAttackStart", currentSummonCount);
	}


	IEnumerator SummonBitBallAttackStart(int currentSummonCount) {
		
		while(currentSummonCount < maxBitBallSummon) {
			// Each ball gets its target and damage and is launched in list order, with
			// bitBallMoveDelay seconds between launches; after one more second the next wave
			// begins.
			bitBallList[currentSummonCount].GetComponent<BitBallBehavior>().BitBallmoveEvent(this, Position, bitBallMoveSpeed, bitBallDamage);
			bitBallList[currentSummonCount].GetComponent<BitBallBehavior>().ToPcFromPosition();
			yield return new WaitForSeconds(bitBallMoveDelay);
			currentSummonCount++;
		}
		yield return new WaitForSeconds(1f);
		StateMachineNotUse();
	}
	#endregion

	#region BossPattern_DashAttack	// 돌진 공격
	protected override void CustomActionFromDashBeginAttack() {
		base.CustomActionFromDashBeginAttack();
		// The charge starts on the animation's trigger frame, where the lock-on and the sounds
		// play.
		Action(CharacterAction.ACTION_BOSS_DASHATTACK_BEGIN, null, CustomDashBeginAttackTrigger);
		
	}

	private void CustomDashBeginAttackTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3) {
		LockOnEffectInfo.instance.LockOnPlayTranslate(lockOnStartPos, lockOnEndPos, lockOnMoveVelocity, lockOnScaleVelocity, lockOnLiveTime);
		AudioManager.instance.PlaySound("DongTakVoice02");
		AudioManager.instance.PlaySound("DongTackLaserSwordSwing");
		DashAttacking();
	}


	protected override void DashAttackingUpdate() {
		base.DashAttackingUpdate();
		// Once the charge passes left of bossDashAttackStartPos, the end action is sent; the state
		// check stops it being sent again on later frames.
		if(transform.position.x < bossDashAttackStartPos) {
			if(GETCurrentState == CharacterState.STATE_BOSS_DASHATTACK_END) {
				return;
			}

			if( !isDashLaserSwordSwing) {
				isDashLaserSwordSwing = true;
			}
			
			Action(CharacterAction.ACTION_BOSS_DASHATTACK_END);
			
		}
	}

	#endregion


	#region	BossPattern_LazerAttack	// 레이저 공격
	private void LazerAttack() {
		AudioManager.instance.PlaySound("DongTackLaserBeamFire");
		Action(CharacterAction.ACTION_DONGTAK_LAZER, LazerAttackComplete, LazerAttackTirgger);
	}
	
	private void LazerAttackComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2) {
		// Reverts after lazerAttackDelay when the laser animation ends.
		SetRevertStartPos(lazerAttackDelay);
	}

	private void LazerAttackTirgger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3) {
		// On the trigger frame, a missile is spawned at the set position and scale, given the
		// boss's attack damage, and pushed left by lazerMesileThrowForce.
		EffectDamageBase bind = EffectManager.instance.ShowDamageEffect("DongTak_Mesile", lazerMesilePos, lazerMesileScale);
		bind.SetDamage(GETStatInfo.GETAttackDamage(), true);
		bind.rigidbody2D.AddForce(Vector3.left * lazerMesileThrowForce);
	}
	#endregion

	protected override void DieEventStart() {
		// Gravity comes back so the hovering bonus-map boss falls, and live bit balls are exploded
		// and hidden before the base death runs.
		rigidbody2D.gravityScale = 1f;
		if(bitBallList != null) {
			for(int i = 0; i < bitBallList.Count; i++) {
				if(bitBallList[i] != null) {
					if(bitBallList[i].GetComponent<BitBallBehavior>() != null) {
						if(bitBallList[i].activeSelf) {
							EffectManager.instance.ShowEffect("Public_NewExplosion", bitBallList[i].transform.position);
							bitBallList[i].SetActive(false);
						}
					}
				}
			}
		}
		base.DieEventStart();
	}
}
