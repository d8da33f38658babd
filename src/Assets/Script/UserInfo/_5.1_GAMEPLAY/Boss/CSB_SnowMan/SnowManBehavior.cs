/*
 * Runs the snowman boss: it picks attacks from a weighted random table, runs the grab loop each
 * frame, and reacts when the player dies or revives. RandomPatternTableSetup fills GETPatternList,
 * and AutoStateMachine reads the entry at patternCounter to start a summon, a dash grab or an
 * earthquake. A grab starts when SnowManWeaponBehavior sets GETIsHoldSuccess and
 * GETHoldingStartTime and shows pushButton. Update then deals timed damage ticks until a tick cap
 * or a release count ends it. currentSnowmanState lets the shared dash-end handlers tell the
 * earthquake apart from the grab. isPCDie pauses the grab loop between the player's death and
 * revival.
 */
using System.Collections.Generic;
using UnityEngine;
using LANVAREX;

public class SnowManBehavior :  BossBehavior
{
	
	private const string SNOW_MAN_DASH_ATTACK_DOT_DAMAGE = "SnowMan_DashAttackDotDamage";
	private const string STAGE3_SNOW_MAN_PUSH = "Stage3_SnowManPush";
	/// <summary>
	/// StartCoroutine is given this name as a string, so a coroutine method with exactly this name
	/// must exist on this object.
	/// </summary>
	private const string PLAY_SUMMON_NPC = "PlaySummonNPC";
	/// <summary>
	/// Used both as the summon suffix in LateInit and as the exact child name AllSnowBallDestroy
	/// looks for.
	/// </summary>
	private const string SNOW_BALL = "SnowBall";
	private const string SNOW_BALL_DIE_EVENT = "SetSnowBallMustDie";
	

	/// <summary>
	/// Update compares holdingCounter to this with ==, so it only works because holdingCounter goes
	/// up by one per tick.
	/// </summary>
	private const int HOLDING_MAX_COUNT = 2;
	
	/// <summary>
	/// Each weight is how many entries of that pattern go into the table before PatternTableMixed
	/// appends more.
	/// </summary>
	public int holdingPercentage;
	public int summonNPCPercentage;
	public int earthQuekePercentage;
	//------------------------
	//지진 공격 변수
	public float earthQuakeMoveSpeed;
	/// <summary>
	/// Target x of the earthquake tween; the boss keeps its current y.
	/// </summary>
	public float earthQuakeEndPos;
	/// <summary>
	/// Wait time and speed that EarthQuakeComplete passes to SetRevertStartPos.
	/// </summary>
	public float earthQuakeCompleteWaitTime = 2.0f;
	public float earthQuakeCompleteMoveSpeed = 2.0f;
	public float summonCameraShakeTime;
	/// <summary>
	/// Seconds that must pass, strictly more, between grab damage ticks in Update.
	/// </summary>
	public float holdingTime;
	/// <summary>
	/// Update ends the grab once holdingStartCounter reaches this. With 0 it ends on the first
	/// frame, because DashAttackBegin resets the counter to 0.
	/// </summary>
	public int holdingReleaseCounter;
	//------------------------
	// 홀딩 변수
	private float holdingStartTime;
	private bool isHoldSuccess;
	
	//------------------------
	// PushButton
	private GameObject pushButton;

	/// <summary>
	/// Set by AutoStateMachine and reset to STATE_BOSS_REVERT on revert, counter attack and super
	/// attack. DashAttackEnd, DashAttackEndCustomEvent and PCDieHoldEndEvent branch on it.
	/// </summary>
	private CharacterState currentSnowmanState;
	
	
	/// <summary>
	/// Counts toward holdingReleaseCounter. It is reset on dash begin, on hold end and on release.
	/// </summary>
	private int holdingStartCounter;
	/// <summary>
	/// Ticks dealt in the current grab. It is also the attack-damage index for each tick.
	/// </summary>
	private int holdingCounter;
	
	/// <summary>
	/// Latches a player death so PCDieHoldEndEvent runs once. Update skips the grab loop until the
	/// player revives.
	/// </summary>
	private bool isPCDie;
	
	#region Members

	/// <summary>
	/// The weapon writes the grab start time here. Update moves it to Time.time after each tick so
	/// ticks stay holdingTime apart.
	/// </summary>
	public float GETHoldingStartTime
	{
		get
		{
			return holdingStartTime;
		}
		set
		{
			holdingStartTime = value;
		}
	}
	
	
	public bool GETIsHoldSuccess
	{
		get
		{
			return isHoldSuccess;
		}
		set
		{
			isHoldSuccess = value;
		}
	}

	/// <summary>
	/// Stays null until LateInit loads it.
	/// </summary>
	public GameObject GETPushButton
	{
		get
		{
			return pushButton;
		}
	}

	
	#endregion Members
	
	protected override void LateInit()
	{
		base.LateInit();
		//--
		SUMMON += "_" + SNOW_BALL;
		// HOLD버튼 오브젝트 받아오기
		pushButton = Immortal<ResourceManager>.instance.LoadPrefap(TK2DResourcesPath.EventPath + STAGE3_SNOW_MAN_PUSH, Singleton<Groups>.instance.GETEVENTGroup, Vector3.zero, Vector3.zero);
		pushButton.SetActive(false);
		
		// Places the boss at x = 14.5 + |flow speed| and y = 3; a flow speed of -2 gives (16.5, 3,
		// 0).
		transform.position = Vector3.right * (14.5f + Mathf.Abs(FlowSpeed.flowTranslateSpeed)) + Vector3.up * 3.0f;
		
	}
	
	//------------------------
	// 텍스쳐 변경
	public override void WarningPanelEndEventCall()
	{
		// The sprite index depends on the quality setting.
		if (Singleton<DataManager>.instance.GETGameQuality == GAME_QUALITY.LowQuality)
		{
			GETSprite.SetSprite(36);
		}
		else
		{
			GETSprite.SetSprite(54);	
		}
	}
	
	private void PlayIdleAnimation()
	{
		Action(
			CharacterAction.ACTION_BOSS_IDLE,
			IdleAnimationComplete
			,null
		);

		// The animation-event handler is set directly on the animator because Action is given null
		// for it.
		GETAnimator.AnimationEventTriggered = IdelAnimationTrigger;
		
		
	}

	private void IdelAnimationTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
	{
		Immortal<AudioManager>.instance.PlaySound("SnowManVoice02");
		Immortal<AudioManager>.instance.PlaySound("SnowManEarthQuake");
		PlayBossCameraShake(CameraShakeType.Vertical);
	}

	private void IdleAnimationComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
	{
		BossGameStartAfterDelay();
	}


	protected override void ActionFromBossGameStart()
	{
		
		TK2DHelper.PlayAnimation(gameObject,"IdleEnd");
		// Assigning with = replaces any earlier completion handler. The game only restarts, with
		// the player running, the base start, the background flow and the state machine, after
		// IdleEnd finishes.
		GETAnimator.AnimationCompleted = delegate(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
		{
			Immortal<InGamePlayManager>.instance.GETAllGameStateRun = true;
			
			UtilManager.CallFunctionFromTarget(Immortal<InGamePlayManager>.instance.GetPlayer.gameObject, "PlayRunAnimation");
			
			base.ActionFromBossGameStart();
			
			Immortal<UtilManager>.instance.GameBackGroundFlowStart(false, 1.0f);
			
			PlayBossAutoStateMachine();
		};
	}
		
	
	protected override void BossAppearedInEvent()
	{
		base.BossAppearedInEvent();
			
		Immortal<CameraController>.instance.CameraShakeStop();
			
		PlayIdleAnimation();
	}
	protected override void AllGameStopEvent()
	{
		base.AllGameStopEvent();
		
			
		// 리스폰 / 데드 이벤트일때
		if( Immortal<InGamePlayManager>.instance.GetPlayerInfo.GetHealth <= 0 && GETPushButton != null && GETPushButton.activeSelf )
		{
			GETPushButton.SetActive(false);
		}
	}
	
	
	protected override void RandomPatternTableSetup()
	{
		base.RandomPatternTableSetup();
		
		// 상태 추가 부분 (EnumState 조작할 목록 추가)
		
		for( int count = 0; count < summonNPCPercentage; count++ )
		{
			GETPatternList.Add(0);	
		}
		
		for( int count = 0; count < holdingPercentage; count++ )
		{
			GETPatternList.Add(1);	
		}
		
		for( int count = 0; count < earthQuekePercentage; count++ )
		{
			GETPatternList.Add(2);	
		}
		
		GETPatternList.AddRange(PatternTableMixed(GETPatternList, 3));
		
		
	}

	
	protected override void AutoStateMachine()
	{
		base.AutoStateMachine();
		
		// 0 starts a summon and 1 a dash grab. 2 and any other value fall through to the
		// earthquake.
		switch (GETPatternList[patternCounter])
		{
			case 0:
				currentSnowmanState = CharacterState.STATE_BOSS_SUMMON;
			
				// isDamagedSwitch is cleared only for a player who exists and is still alive.
				if( Immortal<InGamePlayManager>.instance.GetPlayer != null && Immortal<InGamePlayManager>.instance.GetPlayer.GETStatInfo.GetHealth > 0 )
				{
					Immortal<InGamePlayManager>.instance.GetPlayer.isDamagedSwitch = false;
				}
				
			
				StartCoroutine(PLAY_SUMMON_NPC);
				break;
			case 1:
				currentSnowmanState = CharacterState.STATE_BOSS_DASHATTACK_BEGIN;
			
				// If a counter attack has already landed, the grab is skipped;
				// CounterAttackSuccesConfirm has already hidden the button and started the revert.
				if( CounterAttackSuccesConfirm() )
				{
					break;	
				}
			
				Immortal<LockOnEffectInfo>.instance.LockOnPlayTranslate(lockOnStartPos, 
				                                          				lockOnEndPos,
				                                          				lockOnMoveVelocity,
				                                          				lockOnScaleVelocity,
				                                          				lockOnLiveTime);
			
				// Index 0 matches the weapon's holdDamage, which is GETAttackDamage(0).
				GETCurrentBossAttackIndex = 0;
			
				Immortal<AudioManager>.instance.PlaySound("SnowManVoice01");
			
				DashAttackBegin();
				break;
			
			// 지진 공격
			case 2:
			default:
				GETCurrentBossAttackIndex = 4;
			
				// 보스 스테이트 조작 시 여기 바꿔줌
				currentSnowmanState = CharacterState.STATE_SNOWMAN_EARTHQUAKE;
			
				// The earthquake reuses bossDashAttackTween; DashAttackEnd later plays its
				// animation because of the state set above.
				EarthQuakeAttack();
			
				break;
		}
	}
	protected override void SoundStopFromCounterAttack()
	{
		Immortal<AudioManager>.instance.StopSound("SnowManVoice01");
	}
	
	protected override void InitFsm()
	{
		
		
		base.InitFsm();

		// The earthquake state and action are appended to the lists after base.InitFsm, and the
		// full arrays are registered together.
		FSM.AddState(CharacterState.STATE_SNOWMAN_EARTHQUAKE,RootCharacterState(gameObject.AddComponent<SnowManEarthQuakeAttack>()));
		
		playerStates.Add(CharacterState.STATE_SNOWMAN_EARTHQUAKE);
		
		playerActions.Add(CharacterAction.ACTION_SNOWMAN_EARTHQUAKE);
		
		RegisterState(playerStates.ToArray(), playerActions.ToArray());
	}
	
	protected override void PlaySoundFromDamagedRoutine()
	{
		Immortal<AudioManager>.instance.PlaySound("SnowManDamage");
		base.PlaySoundFromDamagedRoutine();
	}
	
	
	protected override void DashAttackBegin()
	{

		// The release counter restarts for each new grab before the base dash starts.
		holdingStartCounter = 0;
			
		if( Immortal<InGamePlayManager>.instance.GetPlayer != null && Immortal<InGamePlayManager>.instance.GetPlayer.GETStatInfo.GetHealth > 0 )
		{	
			Immortal<InGamePlayManager>.instance.GetPlayer.isDamagedSwitch = false;
		}
		
		base.DashAttackBegin();
	}
	protected override void DashBeginAttackComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
	{

		// Once the dash-begin animation ends, the boss either stops for a counter attack or hides
		// the button. It then frees a living, non-resurrecting player and ends the dash.
		if( CounterAttackSuccesConfirm() )
		{
			return;	
		}

		if( GETPushButton != null )
		{
			GETPushButton.SetActive(false);
		}
		
		if( Immortal<InGamePlayManager>.instance.GetPlayer.GETStatInfo.GetHealth > 0 && !Immortal<InGamePlayManager>.instance.GetPlayer.GETIsResullectionState )
		{
			PCHoldEndAction();
		}

		DashAttackEnd();
	}
	protected override void DashAttackEnd()
	{

		base.DashAttackEnd();
		
		// 잡기 공격 끝나면 PC 상태 홀딩이라면 리버트 해준다.
		if( Immortal<InGamePlayManager>.instance.GetPlayer != null )
		{
			// In an earthquake the boss accepts damage while the earthquake animation plays, and
			// it reverts on completion. Other patterns free the player only if the Hold animation
			// is still playing.
			if( currentSnowmanState == CharacterState.STATE_SNOWMAN_EARTHQUAKE )
			{
				isDamageAccept = true;
				Action(CharacterAction.ACTION_SNOWMAN_EARTHQUAKE ,
				       EarthQuakeComplete
					  ,EarthQuakeTrigger
				       );
			}
			else
			{
				if( TK2DHelper.IsPlaying(Immortal<InGamePlayManager>.instance.GetPlayer.gameObject, "Hold") )
				{
					PCHoldEndAction();
				}
			}
		}
		
		
	}
	protected override void DashAttackEndCustomEvent()
	{
		// The base custom end event is skipped during the earthquake.
		if( currentSnowmanState != CharacterState.STATE_SNOWMAN_EARTHQUAKE )
		{
			base.DashAttackEndCustomEvent();
		}
	}
	protected override void DashEndAttackComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
	{
		base.DashEndAttackComplete(arg1, arg2);
		
		// After the dash-end animation, the grab state is cleared and the revert starts.
		SnowManHoldEndAction();
	}
	
	private bool CounterAttackSuccesConfirm()
	{
		
		if( GETIsCounterAttackSuccess )
		{
			if( GETPushButton != null )
			{
				GETPushButton.SetActive(false);
			}
			SnowManHoldEndAction();
			return true;
		}
		
		return false;
		
	}
	
	
	/// <summary>
	/// Clears the lock-on effects, the hold flag and the counter. The boss reverts only if the
	/// player is alive, and the dash-attack flag is cleared either way.
	/// </summary>
	private void SnowManHoldEndAction()
	{
		Immortal<LockOnEffectInfo>.instance.LockOnEffectsAllDeActive();

		GETIsHoldSuccess = false;
		holdingStartCounter = 0;
		
		if( Immortal<InGamePlayManager>.instance.GetPlayerInfo.GetHealth > 0 )
		{
			SetRevertStartPos(dashAttackRevertDelay, dashAttackRevertSpeed);	
		}
						
		Immortal<InGamePlayManager>.instance.GETIsDashAttackState = false;
	}
	
	
	private void PCHoldEndAction()
	{
		Immortal<InGamePlayManager>.instance.GetPlayer.PlayHoldAnimationEnd();
	}
	
	#region Attack

	
	protected override void SummonNPCTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
	{
		base.SummonNPCTrigger(arg1, arg2, arg3);

		Immortal<AudioManager>.instance.PlaySound("SnowManVoice01");
		Immortal<AudioManager>.instance.PlaySound("SnowManEarthQuake");
		PlayBossCameraShake(CameraShakeType.Vertical);
	}
	
	private void HoldingCounter()
	{
		holdingStartCounter++;
	}
	
	private void AllSnowBallDestroy()
	{
		if( Singleton<Groups>.instance.GETNPCGroup != null)
		{
			// Sends the die message to every active direct child of the NPC group whose name is
			// exactly "SnowBall".
			for( int count = 0, groupCount = Singleton<Groups>.instance.GETNPCGroup.transform.childCount; count < groupCount; count++ )
			{
				var bombObj = Singleton<Groups>.instance.GETNPCGroup.transform.GetChild(count);
			
				if( bombObj != null )
				{
					var instancedObj = bombObj.gameObject;
			
					if( instancedObj != null && instancedObj.name == SNOW_BALL && instancedObj != null && instancedObj.activeSelf )
					{
						UtilManager.CallFunctionFromTarget(instancedObj, SNOW_BALL_DIE_EVENT);
					}
				}
			}
		}
		
	}
	
	
	#endregion Attack
	
	protected override void Update()
	{
		base.Update();
		
		

		
		// Checked first each frame: a death that is not a resurrection runs the cleanup once and
		// returns.
		if( !isPCDie && Immortal<InGamePlayManager>.instance.GetPlayerInfo.GetHealth <= 0 && !Immortal<InGamePlayManager>.instance.GetPlayer.GETIsResullectionState )
		{
			isPCDie = true;
			PCDieHoldEndEvent();
			return;
		}
		else if( isPCDie )
		{
			// The death latch stays set until the player enters resurrection state. Every frame
			// returns early until then, so no grab ticks run.
			if( PCResullectionState()  )
			{
				isPCDie = false;
			}
			return;
		}

		
		if( GETIsHoldSuccess )
		{
			// A landed counter attack ends the grab without another tick.
			if( GETIsCounterAttackSuccess )
			{
				GETIsHoldSuccess = false;
				return;
			}

			// With holdingTime 1, ticks set the counter to 1 after more than 1 s and to 2 after
			// more than 2 s. The next frame releases the grab.
			if( holdingCounter == HOLDING_MAX_COUNT )
			{
				holdingCounter = 0;
				
				// 버튼 비활성
				if( GETPushButton != null && GETPushButton.activeSelf )
				{
					GETPushButton.SetActive(false);
				}
				
				// PC 잡기 종료				
				PCHoldEndAction();
				
				// 보스 잡기 종료
				DashAttackEnd();
				
				GETIsHoldSuccess = false;
				
				return;
			}
			// 홀드 타임 아웃
			else
			{
				// Release by count runs the same cleanup as the tick cap but also resets
				// holdingStartCounter.
				if( holdingStartCounter >= holdingReleaseCounter )
				{
					holdingStartCounter = 0;
					holdingCounter = 0;
					
					// 버튼 비활성
					if( GETPushButton != null && GETPushButton.activeSelf )
					{
						GETPushButton.SetActive(false);
					}
					
					// PC 잡기 종료				
					PCHoldEndAction();
					
					// 보스 잡기 종료
					DashAttackEnd();
					
					GETIsHoldSuccess = false;
				}
				else
				{
					// Each tick raises holdingCounter, so ticks use attack indices 1 and 2, and
					// restarts the timer. It then shakes the camera, flashes the player and
					// replays the hold with that index's damage.
					if( Time.time - GETHoldingStartTime > holdingTime )
					{
						holdingCounter++;
						
						GETCurrentBossAttackIndex = holdingCounter;
						
						GETHoldingStartTime = Time.time;
						
						Immortal<InGamePlayManager>.instance.GETCamera.CameraShakeStart(CameraShakeType.Roll, false);
						
						// 한플레임 흰색 쉐이더  (플레이어)
						Immortal<InGamePlayManager>.instance.GetPlayer.ShowDamageTexture();
						
						Immortal<InGamePlayManager>.instance.GetPlayer.PlayHoldAnimationBegin(Vector3.zero,false, GETStatInfo.GETAttackDamage(holdingCounter));
					}
				}
			}
		}
		return;
	}
	// PC 체력오브젝트 밑에 체력이 하나도 남지않았으면서 홀드 애니메이션이 아닌 모든 것의 이벤트.
	private void PCDieHoldEndEvent()
	{
		if( Immortal<InGamePlayManager>.instance.GetPlayer.GETStatInfo.GetHealth <= 0 )
		{
			// PC 잡기 종료				
			PCHoldEndAction();
				
			if( currentSnowmanState != CharacterState.STATE_SNOWMAN_EARTHQUAKE )
			{
				// 보스 잡기 종료
				Action(CharacterAction.ACTION_BOSS_DASHATTACK_END ,
					   (arg1, arg2) =>
					   {
					
							GETIsHoldSuccess = false;
							
							GETPushButton.SetActive(false);
							
							if(Singleton<DataManager>.instance.GETGameQuality == GAME_QUALITY.LowQuality)
							{
								GETSprite.SetSprite(4);
							}
							else
							{
								GETSprite.SetSprite(68);	
							}
							
							StopAllCoroutines();
							CancelInvoke();
					   }
					  ,null
				       );
			}
			else
			{
				GETIsHoldSuccess = false;
				
				GETPushButton.SetActive(false);
							
				if(Singleton<DataManager>.instance.GETGameQuality == GAME_QUALITY.LowQuality)
				{
					GETSprite.SetSprite(4);
				}
				else
				{
					GETSprite.SetSprite(68);	
				}
				
				StopAllCoroutines();
				CancelInvoke();		
			}
		}
	}
	/// <summary>
	/// Returns true once the player is resurrecting. During a boss scene event the sprite is
	/// reapplied; otherwise the boss reverts with a wait of 2 and a speed of 1.
	/// </summary>
	private bool PCResullectionState()
	{
		if( Immortal<InGamePlayManager>.instance.GetPlayer.GETIsResullectionState )
		{
			if( Immortal<InGamePlayManager>.instance.GETIsBossSceneEvent )
			{
				WarningPanelEndEventCall();
			}
			else
			{
				SetRevertStartPos(2,1);
			}
			
			return true;
		}
		
		return false;
	}
	
	#region SnowManEarthQuakeAttack
	
	
	private void EarthQuakeAttack()
	{

		// From (10, 3) with earthQuakeEndPos 2, the boss tweens to (2, 3, 0).
		var endPos = Vector3.right * earthQuakeEndPos + Vector3.up * transform.position.y;
		
		NGUIHelper.SetTweenPosition(bossDashAttackTween, transform.position, endPos, earthQuakeMoveSpeed);
	}
	
	private void EarthQuakeTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
	{
		Immortal<AudioManager>.instance.PlaySound("SnowManVoice02");
		Immortal<AudioManager>.instance.PlaySound("SnowManEarthQuake");
		PlayBossCameraShake(CameraShakeType.Vertical);
	}
	
	private void EarthQuakeComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
	{
		SetRevertStartPos(earthQuakeCompleteWaitTime, earthQuakeCompleteMoveSpeed);
	}
	/// <summary>
	/// Closes the damage window that DashAttackEnd opens for the earthquake.
	/// </summary>
	protected override void RevertCustomAction()
	{
		currentSnowmanState = CharacterState.STATE_BOSS_REVERT;
		isDamageAccept = false;
	}
	
	#endregion SnowManEarthQuakeAttack
	
	protected override bool CounterAttackSuccess()
	{
		// Callers get false in every case, whatever the base returns.
		if( base.CounterAttackSuccess() )
		{
			currentSnowmanState = CharacterState.STATE_BOSS_REVERT;
			
			if( Immortal<InGamePlayManager>.instance.GetPlayer != null)
			{
				if( Immortal<InGamePlayManager>.instance.GetPlayer.GETCurrentState == CharacterState.STATE_HOLD || TK2DHelper.IsPlaying(Immortal<InGamePlayManager>.instance.GetPlayer.gameObject,"Hold")  )
				{
					PCHoldEndAction();
				}
			}
			
			// 버튼 비활성화
			GETPushButton.SetActive(false);
			
			// 홀딩 PC버튼연타 모두 종료
			GETIsHoldSuccess = true;
		}
		
		return false;
	}
	
	protected override void ReceiveSuperAttackBegin()
	{
		// 보스 상처 비활성화
		isDamageAccept = false;
		
		// 상태 리버트 조작
		currentSnowmanState = CharacterState.STATE_BOSS_REVERT;
		base.ReceiveSuperAttackBegin();
	}
	
	protected override void DamagedCounterAnimationComplete()
	{
		// The state-machine delay is zeroed before the base completion logic runs.
		stateMachineDelay = 0.0f;
		
		base.DamagedCounterAnimationComplete();
	}
	protected override void DieEventStart()
	{
		base.DieEventStart();
		
		// On death, all live snowballs are destroyed and the player is released from any hold.
		AllSnowBallDestroy();

		if( Immortal<InGamePlayManager>.instance.GetPlayer != null )
		{
			Immortal<InGamePlayManager>.instance.GetPlayer.PlayHoldAnimationEnd();
		}
	}
	
}
