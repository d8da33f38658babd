/*
 * Runs a boss with three attack patterns (breast fire, a dash attack built on the base boss, and a
 * volley of energy balls) picked from a weighted pattern table. After the boss panel, a timed
 * delay leads into an idle-end animation whose completion starts background scrolling, the
 * player's run animation, a revert and the automatic state machine. Breast fire and energy ball
 * hand back through SetRevertStartPos, and the dash goes through the dash-end revert action; while
 * the boss is dead, the same checkpoints play "Die" instead. Spawned energy balls live in a shared
 * list: Update pushes them left once the whole volley is fired, and a super attack ending or death
 * explodes them and clears the list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LANVAREX;

public class YupoBehavior : BossBehavior 
{
	const string YUPO_DASH_DOT_DAMAGE = "YuPo_DashAttackEndDotDamage";
	/// <summary>
	/// These strings are resolved by name through StartCoroutine, Invoke, CancelInvoke and
	/// CallFunctionFromTarget, so renaming the matching method breaks the call silently;
	/// BREAST_FIRE is instead an animation clip name.
	/// </summary>
	const string IDLE_END_ACTION = "IdleEndAction";
    const string PLAY_RUN_ANIMATION = "PlayRunAnimation";
	const string BREAST_FIRE = "BreastFire";
	const string BREATE_FIRE_ATTACK_COMPLETE = "BreastFireAttackComplete";

	/// <summary>
	/// Each value is the number of entries its pattern gets in the pattern list, so they act as
	/// relative weights: 3, 2 and 1 give a table of six in which breast fire fills half; zero or
	/// less adds no entry.
	/// </summary>
	public int breastFirePercentage;
	public int energyBallPercentage;
	public int dashAttackPercentage;

	/// <summary>
	/// Delay and move speed passed to SetRevertStartPos once the breast fire animation has run its
	/// length.
	/// </summary>
	public float breastFireDelay;
	public float breastFireRevertMoveSpeed;

	public float energyBallDelay;
	/// <summary>
	/// energyBallAttackDelay and energyBallRevertMoveSpeed feed SetRevertStartPos after the last
	/// ball fires; energyBallMoveSpeed is the leftward speed per second applied in Update.
	/// </summary>
	public float energyBallRevertMoveSpeed;
	public float energyBallAttackDelay;
	public float energyBallMoveSpeed;
	public float energyBallCreateWaitTime;
	public float bossDashAttackStartPos;

	/// <summary>
	/// Seconds IdleEndAction waits before running the base panel-complete logic.
	/// </summary>
	public float bossPanelCompleteWaitTime = 2;
	public float breastFireCameraShakeTime = 0.25f;

	List<GameObject> energyBallList = new List<GameObject>();
	/// <summary>
	/// Recreates the list if it is null, so every caller in this class can index and clear it
	/// without a null check.
	/// </summary>
	public List<GameObject> GETEnergyBall 
	{
		get
		{
			if (energyBallList == null)
			{
				energyBallList = new List<GameObject>();
			}

			return energyBallList;
		}
	}

	/// <summary>
	/// Shots fired in the current volley, counted from 1; the trigger uses it minus one as the
	/// spawn-point child index, and it returns to 0 after a full volley or on deactivation.
	/// </summary>
	int energyBallCurrentCount;

	/// <summary>
	/// Reset at the start of each pattern so the breast fire shakes the camera on its first trigger
	/// event only.
	/// </summary>
	bool isBreastFireShakeOnLyOnceInit;
	/// <summary>
	/// Gates Update's movement: false while balls are still spawning so they wait at their spawn
	/// points, true once the volley is complete.
	/// </summary>
	bool isEnergyBallMove;

	/// <summary>
	/// Spawn-point group from GETSummonNPC; its child count sets how many shots one volley takes.
	/// </summary>
	Transform energyBallGroup;

	protected override void LateInit()
	{
		base.LateInit();
	}

	/// <summary>
	/// Each added state has a matching action appended in the same order before both lists go to
	/// RegisterState, so a new pattern needs an entry in both lists.
	/// </summary>
	protected override void InitFsm()
	{
		base.InitFsm();
		FSM.AddState(CharacterState.STATE_YUPO_BREAST_FIRE,RootCharacterState(gameObject.AddComponent<YupoBreastFireState>()));
		FSM.AddState(CharacterState.STATE_YUPO_ENERGY_BALL,RootCharacterState(gameObject.AddComponent<YupoEnergyBallState>()));
		FSM.AddState(CharacterState.STATE_YUPO_IDLE_END,RootCharacterState(gameObject.AddComponent<YupoIdleEndState>()));
		FSM.AddState(CharacterState.STATE_YUPO_DASH_ATTACK_END_REVERT,RootCharacterState(gameObject.AddComponent<YupoDashAttackEndRevertState>()));
		FSM.AddState(CharacterState.STATE_BOSS_DIE,RootCharacterState(gameObject.AddComponent<YupoDieState>()));

		playerStates.Add(CharacterState.STATE_YUPO_BREAST_FIRE);
		playerStates.Add(CharacterState.STATE_YUPO_ENERGY_BALL);
		playerStates.Add(CharacterState.STATE_YUPO_IDLE_END);
		playerStates.Add(CharacterState.STATE_YUPO_DASH_ATTACK_END_REVERT);
		playerStates.Add(CharacterState.STATE_BOSS_DIE);

		playerActions.Add(CharacterAction.ACTION_YUPO_BREAST_FIRE);
		playerActions.Add(CharacterAction.ACTION_YUPO_ENERGY_BALL);
		playerActions.Add(CharacterAction.ACTION_YUPO_IDLE_END);
		playerActions.Add(CharacterAction.ACTION_YUPO_DASH_ATTACK_END_REVERT);
		playerActions.Add(CharacterAction.ACTION_BOSS_DIE);

		RegisterState(playerStates.ToArray(),playerActions.ToArray());
	}

	//Boss Panel이 뜨기 전
	protected override void BossAppearanceEvent()
	{
		base.BossAppearanceEvent();
	}

	//보스 패널이 뜨고 난 후.
	protected override void BossAppearedInEvent()
	{
		base.BossAppearedInEvent();
		Immortal<AudioManager>.instance.PlaySound("YuPoLaugh", false);
		FinalBossPanelEvent();
	}

	public override void BossPanelEventComplete()
	{
		// Base completion is not called here but deferred to IdleEndAction, which waits
		// bossPanelCompleteWaitTime first.
		StartCoroutine(IDLE_END_ACTION);
	}

	IEnumerator IdleEndAction()
	{
		yield return new WaitForSeconds(bossPanelCompleteWaitTime);
		base.BossPanelEventComplete();
	}

	protected override void BossGameStartAction()
	{
		// The completion callback, not this call, starts the game, so play only begins once the
		// idle-end animation finishes.
		Action(CharacterAction.ACTION_YUPO_IDLE_END,IdleEndAnimationComplete);
	}

	/// <summary>
	/// Starts background flow, marks all game state as running and messages the player to run, then
	/// reverts the boss before handing control to the automatic state machine.
	/// </summary>
	void IdleEndAnimationComplete(tk2dSpriteAnimator arg1,tk2dSpriteAnimationClip arg2)
	{
		Immortal<UtilManager>.instance.GameBackGroundFlowStart(false,1);

		Immortal<InGamePlayManager>.instance.GETAllGameStateRun = true;
		UtilManager.CallFunctionFromTarget(Immortal<InGamePlayManager>.instance.GetPlayer.gameObject,PLAY_RUN_ANIMATION);
		Action(CharacterAction.ACTION_BOSS_REVERT);

		PlayBossAutoStateMachine();
	}

	protected override void RandomPatternTableSetup()
	{
		base.RandomPatternTableSetup();

		//0 : 브레스트 파이어
		for (int i = 0 ; i < breastFirePercentage; i ++)
		{
			GETPatternList.Add(0);
		}

        //1 : 대쉬공격
        for (int i = 0; i < dashAttackPercentage; i ++)
        {
            GETPatternList.Add(1);
        }

        //2 : 에너지 볼 
        for (int i = 0 ; i < energyBallPercentage; i ++)
        {
            GETPatternList.Add(2);
        }
  
		// The weighted entries stay at the front, and whatever PatternTableMixed returns for them,
		// called with 3, is appended behind.
		GETPatternList.AddRange(PatternTableMixed(GETPatternList,3));
	}

	protected override void AutoStateMachine()
	{
		// Cleared before the base step so the breast fire started below can shake the camera
		// again.
		isBreastFireShakeOnLyOnceInit = false;

		base.AutoStateMachine();

		// Pattern ids and attack indices differ: pattern 1 (dash) sets index 2 and pattern 2
		// (energy ball) sets index 1, while breast fire is 0 in both.
		switch (GETPatternList[patternCounter])
		{
		case 0:
			GETCurrentBossAttackIndex = 0;
			BreastFireAttack();
			break;
        
		case 1:
            GETCurrentBossAttackIndex = 2;
			DashAttackBegin();
			break;

		case 2:
            GETCurrentBossAttackIndex = 1;
			EnergyBallAttack();
			break;
		}
	}

	protected override void SoundStopFromCounterAttack()
	{
		Immortal<AudioManager>.instance.StopSound("YuPoFlying");
	}

	protected override void PlaySoundFromDamagedRoutine()
	{
		Immortal<AudioManager>.instance.PlaySound("YuPoDamage", false);
		base.PlaySoundFromDamagedRoutine();
	}

	protected override void BossDamageAfterAction()
	{
		// A boss pushed more than half a unit left of its start position plays the dash-end revert
		// directly; with a start x of 3, an x of 2.5 or less takes this branch and 2.6 goes to the
		// base.
		if (transform.position.x <= gameStartPosInMainGame - 0.5f)
		{
			TK2DHelper.PlayAnimation(gameObject, "DashAttackEndRevert");
		}
		else
		{
			base.BossDamageAfterAction();
		}
    }
    protected override void RevertAfterAction()
    {
        TK2DHelper.PlayAnimation(gameObject, REVERT);
    }
    /// <summary>
    /// No completion callback is given; the end is scheduled by Invoke after the clip's length in
    /// seconds, and each animation event goes to BreastFireTrigger.
    /// </summary>
    void BreastFireAttack()
	{
		Immortal<AudioManager>.instance.PlaySound("YuPoVoice01", false);
		Action(CharacterAction.ACTION_YUPO_BREAST_FIRE,null,BreastFireTrigger);
		float delay = TK2DHelper.SecondFromAnimationFrame(gameObject,BREAST_FIRE);
		Invoke(BREATE_FIRE_ATTACK_COMPLETE,delay);
	}

	void BreastFireAttackComplete()
	{
		// Cancels any still-pending invoke of this method so it cannot run twice for one attack.
		CancelInvoke(BREATE_FIRE_ATTACK_COMPLETE);
		SetRevertStartPos(breastFireDelay,breastFireRevertMoveSpeed);
	}

	/// <summary>
	/// Each animation event spawns a damage effect at the boss position carrying the current attack
	/// damage, and the effect hides itself when its own animation completes.
	/// </summary>
	void BreastFireTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
	{
		if (isBreastFireShakeOnLyOnceInit == false)
		{
			isBreastFireShakeOnLyOnceInit = true;
			PlayBossCameraShake(CameraShakeType.Vertical);
		}

		int attackDamage = GETStatInfo.GETAttackDamage();
		Immortal<EffectManager>.instance.ShowDamageEffect("YuPo_BreastFire",transform.position,1f,false,null,BreastFireAnimationComplete).SetDamage(attackDamage,true);
		Immortal<AudioManager>.instance.PlaySound("YuPoBreastFire");
	}

	void BreastFireAnimationComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
	{
		arg1.gameObject.SetActive(false);
	}

	/// <summary>
	/// The dash starts only when the player is alive and not resurrecting; otherwise the method
	/// polls every 0.01 seconds until both hold.
	/// </summary>
	protected override void DashAttackBegin()
	{
		if(Immortal<InGamePlayManager>.instance.GetPlayer.DieConfirm() == false)
		{
			if (Immortal<InGamePlayManager>.instance.GetPlayer.GETIsResullectionState == false)
			{
                base.DashAttackBegin();
			}
			else
			{
				InvokeRepeating("RepeatDashAttackBeginCheck",0.01f,0.01f);
			}
		}
		else
		{
			InvokeRepeating("RepeatDashAttackBeginCheck",0.01f,0.01f);
		}
	}

	/// <summary>
	/// Once both conditions hold, polling stops and DashAttackBegin runs again, this time reaching
	/// the base dash.
	/// </summary>
	void RepeatDashAttackBeginCheck()
	{
		if (Immortal<InGamePlayManager>.instance.GetPlayer.DieConfirm() == false && Immortal<InGamePlayManager>.instance.GetPlayer.GETIsResullectionState == false)
		{
			CancelInvoke("RepeatDashAttackBeginCheck");
			DashAttackBegin();
		}
	}
	
	protected override void DashBeginAttackComplete(tk2dSpriteAnimator arg1,tk2dSpriteAnimationClip arg2)
	{
		base.DashBeginAttackComplete(arg1,arg2);
		Immortal<LockOnEffectInfo>.instance.LockOnPlayTranslate(lockOnStartPos,lockOnEndPos,lockOnMoveVelocity,lockOnScaleVelocity,lockOnLiveTime);
	}

	/// <summary>
	/// If the player is dead or resurrecting, this call does nothing, so neither the sound nor the
	/// base dash runs.
	/// </summary>
	protected override void DashAttacking()
	{
		if((Immortal<InGamePlayManager>.instance.GetPlayer.DieConfirm() == false))
		{
			if(Immortal<InGamePlayManager>.instance.GetPlayer.GETIsResullectionState == false)
			{
				Immortal<AudioManager>.instance.PlaySound("YuPoFlying", false);
				base.DashAttacking();
			}
		}
	}
	
	/// <summary>
	/// Replaces the base update; it only makes sure "Die" plays while dashing after the boss has
	/// died, without restarting it if it is already playing.
	/// </summary>
	protected override void DashAttackingUpdate()
	{
		if(DieConfirm() == true && TK2DHelper.IsPlaying(gameObject,"Die") == false)
		{
			TK2DHelper.PlayAnimation(gameObject,"Die");
		}

	}

	protected override void CustomActionFromDashEndAttack()
	{
		return;
	}

    /// <summary>
    /// Breast fire, energy ball, or a boss at or right of its start x ends with a normal revert; a
    /// boss left of that point uses the dash-end revert; a dead boss plays "Die" in either case.
    /// </summary>
    protected override void CustomActionFromSetRevertStartPos()
    {
        if (GETCurrentState == CharacterState.STATE_YUPO_ENERGY_BALL || GETCurrentState == CharacterState.STATE_YUPO_BREAST_FIRE || transform.position.x >= gameStartPosInMainGame)
        {
            if (DieConfirm() == true)
            {
                if (TK2DHelper.IsPlaying(gameObject, "Die") == false)
                {
                    TK2DHelper.PlayAnimation(gameObject, "Die");
                }
            }
            else
            {
                Action(CharacterAction.ACTION_BOSS_REVERT);
            }
        }
        else
        {
            if (DieConfirm() == true)
            {
                if (TK2DHelper.IsPlaying(gameObject, "Die") == false)
                {
                    TK2DHelper.PlayAnimation(gameObject, "Die");
                }
            }
            else
            {
                Action(CharacterAction.ACTION_YUPO_DASH_ATTACK_END_REVERT);
            }
        }
    }
    
    /// <summary>
    /// Picks the die animation or the dash-end revert first, then still runs the base completion.
    /// </summary>
    protected override void DamagedCounterAnimationComplete ()
	{
		if (DieConfirm() == true)
		{
			if (TK2DHelper.IsPlaying(gameObject,"Die") == false)
			{
				TK2DHelper.PlayAnimation(gameObject,"Die");
			}
		}
		else
		{
			Action(CharacterAction.ACTION_YUPO_DASH_ATTACK_END_REVERT);
		}

		base.DamagedCounterAnimationComplete();
	}

	/// <summary>
	/// Clears the animator's completion and event callbacks before the base handling, so callbacks
	/// set for the dash or hold do not fire after a counter.
	/// </summary>
	protected override bool CounterAttackSuccess()
	{
		GETAnimator.AnimationCompleted = null;
		GETAnimator.AnimationEventTriggered = null;
		return base.CounterAttackSuccess();
	}

	/// <summary>
	/// Called by the weapon after a hit or at the end of a hold: sets the revert start from the
	/// dash revert delay and speed, then plays the dash-end revert.
	/// </summary>
	public void DashAttackSuccessReceive()
	{
		if (DieConfirm() == true)
		{
			if (TK2DHelper.IsPlaying(gameObject,"Die") == false)
			{
				TK2DHelper.PlayAnimation(gameObject,"Die");
			}
		}
		else
		{
			SetRevertStartPos(dashAttackRevertDelay,dashAttackRevertSpeed);
			Action(CharacterAction.ACTION_YUPO_DASH_ATTACK_END_REVERT);
		}
	}

	protected override void CustomAnimationFromCounterDamaged()
	{
		return;
	}

	/// <summary>
	/// Stops movement and empties the list left from the previous volley; if GETSummonNPC returns
	/// null, the attack goes no further here.
	/// </summary>
	void EnergyBallAttack()
	{
		isEnergyBallMove = false;
		GETEnergyBall.Clear();
		energyBallGroup = GETSummonNPC(false);

		if (energyBallGroup != null)
		{
			PlayEnergyBallAttack();
		}

	}

	void PlayEnergyBallAttack()
	{
		// Incremented before the animation so the trigger uses count minus one: the first shot
		// uses child 0.
		energyBallCurrentCount ++;
		Action(CharacterAction.ACTION_YUPO_ENERGY_BALL,EnergyBallComplete,EnergyBallTrigger);
	}

	void EnergyBallTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
	{
		// Only frames whose eventInt is 1 spawn a ball, at the spawn point for the current shot.
		if (arg2.frames[arg3].eventInt == 1)
		{
			Immortal<AudioManager>.instance.PlaySound("YuPoEnergyBall");
			EffectDamageBase spawnEffect = Immortal<EffectManager>.instance.ShowDamageEffect("YuPo_EnergyBall",energyBallGroup.GetChild(energyBallCurrentCount - 1).position);
			spawnEffect.SetDamage(GETStatInfo.GETAttackDamage(),true);

			GETEnergyBall.Add(spawnEffect.gameObject);

			// The mover is added only when missing, so a reused effect object keeps a single copy.
			if (spawnEffect.GetComponent<YupoEnergyBallBehavior>() == null)
			{
				spawnEffect.gameObject.AddComponent<YupoEnergyBallBehavior>();
			}
		}
	}


	/// <summary>
	/// With four spawn points the animation plays four times; on the fourth completion the count
	/// resets, the balls start moving and the revert is scheduled with energyBallAttackDelay.
	/// </summary>
	void EnergyBallComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
	{
		if (energyBallCurrentCount == energyBallGroup.childCount)
		{
			//쏘는거 네 번 다 땋다. 
			energyBallCurrentCount = 0;
			isEnergyBallMove = true;
			SetRevertStartPos(energyBallAttackDelay,energyBallRevertMoveSpeed,false);
        }
		else
		{
			//쏘는거 다시 해라. 
			PlayEnergyBallAttack();
		}
	}
	
	/// <summary>
	/// Freezes the balls in place while the super attack plays.
	/// </summary>
	protected override void ReceiveSuperAttackBegin()
	{
		isEnergyBallMove = false;
		base.ReceiveSuperAttackBegin();
	}

	protected override void ReceiveSuperAttackEnd(bool isStopSkill = true)
	{
		base.ReceiveSuperAttackEnd(isStopSkill);
		isEnergyBallMove = true;
		DeactiveEnergyBalls();
	}

	/// <summary>
	/// Replaces every still-active ball with an explosion effect and hides it, then clears the list
	/// and resets the count so the next volley starts again at child 0.
	/// </summary>
	void DeactiveEnergyBalls()
	{
		energyBallCurrentCount = 0;
		isEnergyBallMove = false;

		for (int i = 0; i < GETEnergyBall.Count; i++)
		{
			if (GETEnergyBall[i] != null && GETEnergyBall[i].activeSelf == true)
			{
				Immortal<EffectManager>.instance.ShowEffect("YuPo_Explosion",GETEnergyBall[i].transform.position,null,ExplosionCompleteAction);
				GETEnergyBall[i].SetActive(false);
			}
		}

		GETEnergyBall.Clear();
	}

	void ExplosionCompleteAction(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
	{
		arg1.gameObject.SetActive(false);
	}

	/// <summary>
	/// Each active ball moves left by energyBallMoveSpeed times the frame time: at 5 units per
	/// second and 60 frames per second, about 0.083 units per frame.
	/// </summary>
	protected override void Update()
	{
		base.Update();
		
		if (isEnergyBallMove == true && GETEnergyBall != null && GETEnergyBall.Count > 0)
		{
			for (int i = 0; i < GETEnergyBall.Count; i++)
			{
				if (GETEnergyBall[i] != null && GETEnergyBall[i].activeSelf == true)
				{
					GETEnergyBall[i].transform.position -= Vector3.right * (energyBallMoveSpeed * Time.deltaTime);
				}
			}
		}
	}

	/// <summary>
	/// Remaining balls are cleared once the death event starts.
	/// </summary>
	protected override void DieEventStart()
	{
		base.DieEventStart();
		DeactiveEnergyBalls();
	}
} 
