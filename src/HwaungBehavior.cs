/*
 * Boss controller that adds four attack states to the inherited state machine and chooses its
 * attacks from a weighted pattern list. The entrance runs in order: BossAppearanceEvent loads the
 * boxes prefab above the boss and BossMoveEventFromScene moves the boxes. BossAppearedInEvent then
 * moves the boss and, 3 s later, starts a scripted dash whose animation events break the boxes,
 * followed by a laugh and the boss panel. In the main game, AutoStateMachine reads the pattern at
 * patternCounter and runs a dash, a drill coroutine or a three-shot missile volley. The drill and
 * the missile volley both finish through SetRevertStartPos.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HwaungBehavior : BossBehavior
{
	#region Animation Event Keyword

	const string COUNTER_ATTACK = "CounterAttack";
	
	const string LOCK_ON = "LockOn";

	const string FIRE_MESILE = "FireMesile";

	const string MESILE_ATTACK = "MesileAttack";
	const string DRILL_ATTACK = "DrillAttack";

	const string MOVE_DASH_ATTACK_EVENT_START = "MoveDashAttackEventStart";
	const string AFTER_BOSS_APPEARED_IN_EVENT = "AfterBossAppearedInEvent";

	//----------------------------------------//
	//BOSS EVENT FIELD//
	const string BOSS_FIELD = "BossField";
	const string STAGE1_BOXES = "Stage1_Boxes";
	const string HWAUNG_MESILE_ATTACK = "HwaUng_MesileAttack";
	//----------------------------------------//

	#endregion
	#region PatternTableValue

	public int dashAttackPercentage = 0;

	public int drillAttackPercentage = 0;

	public int mesileAttackPercentage = 0;

	#endregion

	#region ShortDashAttack

	/// <summary>
	/// Offset past bossDashAttackStartPos at which the dash-end checks in DashAttackingUpdate
	/// begin; at 0 they begin at the start point itself.
	/// </summary>
	float dashAttackEndDistance = 0;

	public float shortAttackMoveSetTime = 0;

	/// <summary>
	/// Distance past bossDashAttackStartPos up to which DashAttackingUpdate fires the short attack
	/// action.
	/// </summary>
	float dashAttackRunStop = 2f;

	float bossDashAttackStartPos = 0; //대쉬 공격 진행 시작점

	public Vector3 shortAttackBeginPos = Vector3.zero;
	public Vector3 shortAttackEndPos = Vector3.zero;
	/*숏대쉬 공격 예외처리 기본값 */ 

	#endregion

	#region DrillAttack
	
	public float drillAttackDelay = 0.1f;

	public float drillAttackMoveSpeed = 2f;

	#endregion

	#region MesileAttack

	/// <summary>
	/// Number of missiles fired in the current volley. AutoStateMachine resets it to 0, and
	/// MesileAttack waits until it reaches 3.
	/// </summary>
	int mesileCounter = 0;

	public float mesileSpeed = 10f;
	public float mesileAttackDelay = 0.1f;

	public float mesileAttackMoveSpeed = 2f;
	

	/// <summary>
	/// Offsets from the boss position used to spawn a missile: mesilePosX to the left and
	/// mesilePosY below.
	/// </summary>
	float mesilePosX = 1f;

	float mesilePosY = 0.35f;
	
	#endregion
	#region Boss Boxes //보스 박스류...1 스테이지//

	/// <summary>
	/// Loaded in BossAppearanceEvent, used as the move target in BossMoveEventFromScene, and broken
	/// by the scripted dash trigger.
	/// </summary>
	GameObject boxes;

	public float boxesFirstStartPosY = 2.45f;

	public float boxesAppearencePosX = 8f;
	
	#endregion
	protected override void LateInit()
	{
		base.LateInit ();

		// Dash reference point: the x of the first child of the PC group plus 2.5.
		bossDashAttackStartPos = Singleton<LANVAREX.Groups>.instance.GETPCGroup.transform.GetChild(0).position.x + 2.5f;

	}

	protected override void InitFsm ()
	{
		base.InitFsm ();

		// Each state component is added to this gameObject; the state and action lists below are
		// appended in the same order before RegisterState receives both as arrays.
		FSM.AddState(LANVAREX.CharacterState.STATE_HWAUNG_LONGATTACK, RootCharacterState(gameObject.AddComponent<HwawungLongAttack>()));
		FSM.AddState(LANVAREX.CharacterState.STATE_HWAUNG_SHORTATTACK, RootCharacterState(gameObject.AddComponent<HwawungShortAttack>()));
		FSM.AddState(LANVAREX.CharacterState.STATE_HWAUNG_MESILEATTACKBEGIN, RootCharacterState(gameObject.AddComponent<HwawungMesileAttackStart>()));
		FSM.AddState(LANVAREX.CharacterState.STATE_HWAUNG_MESILEATTACKEND, RootCharacterState(gameObject.AddComponent<HwawungMesileAttackEnd>()));


		playerStates.Add(LANVAREX.CharacterState.STATE_HWAUNG_LONGATTACK);
		playerStates.Add(LANVAREX.CharacterState.STATE_HWAUNG_SHORTATTACK);
		playerStates.Add(LANVAREX.CharacterState.STATE_HWAUNG_MESILEATTACKBEGIN);
		playerStates.Add(LANVAREX.CharacterState.STATE_HWAUNG_MESILEATTACKEND);


		playerActions.Add(LANVAREX.CharacterAction.ACTION_HWAUNG_LONGATTACK);
		playerActions.Add(LANVAREX.CharacterAction.ACTION_HWAUNG_SHORTATTACK);
		playerActions.Add(LANVAREX.CharacterAction.ACTION_HWAUNG_MESILEATTACKBEGIN);
		playerActions.Add(LANVAREX.CharacterAction.ACTION_HWAUNG_MESILEATTACKEND);

		RegisterState (playerStates.ToArray(), playerActions.ToArray());
	}

	protected override void BossAppearanceEvent ()
	{
		base.BossAppearanceEvent ();

		boxes = Immortal<ResourceManager>.instance.LoadPrefap(LANVAREX.TK2DResourcesPath.EventPath + STAGE1_BOXES);
		boxes.transform.position = Vector3.right * transform.position.x + Vector3.up * boxesFirstStartPosY; //박스류는 보스 위치에 따라서 결정되요//


	}

	/// <summary>
	/// Requires boxes to be loaded by BossAppearanceEvent first, because boxes.transform is read
	/// here before the base move runs.
	/// </summary>
	protected override void BossMoveEventFromScene ()
	{
		MoveTargetSetting(boxes.transform);
		MoveEndPositionFromScene(boxesAppearencePosX);
		base.BossMoveEventFromScene ();

	}

	protected override void BossAppearedInEvent ()
	{
		base.BossAppearedInEvent ();

		MoveTargetSetting(transform);
		// Moves the boss toward gameStartPosInMainGame, the x that BossPanelEventComplete stores.
		MoveEndPositionFromScene(gameStartPosInMainGame);

		// AfterBossAppearedInEvent then schedules the scripted dash 1 s later, so it starts 3 s
		// after this point.
		Invoke(AFTER_BOSS_APPEARED_IN_EVENT, 2f);

	}

	void AfterBossAppearedInEvent()
	{
		Invoke(MOVE_DASH_ATTACK_EVENT_START, 1f);
	}

	void MoveDashAttackEventStart()
	{
		// Cancels any other pending invoke of this method so the scripted dash starts only once.
		CancelInvoke(MOVE_DASH_ATTACK_EVENT_START);

		BossDashAttackEventStart();

		// The tween runs horizontally from shortAttackBeginPos.x to shortAttackEndPos.x at the
		// boss's current y, over the inherited dashAttackMoveSetTime rather than
		// shortAttackMoveSetTime.
		Vector3 sttartDashAttackPos = Vector3.right * shortAttackBeginPos.x + Vector3.up * transform.position.y;
		Vector3 endDashAttackPos = Vector3.right * shortAttackEndPos.x + Vector3.up * transform.position.y;

		
		NGUIHelper.SetTweenPosition(bossDashAttackTween, sttartDashAttackPos, endDashAttackPos, dashAttackMoveSetTime);
	}

	protected override void DashAttackEnd ()
	{
		// While the boss scene event is running, the base dash-end handling is skipped.
		if(Immortal<InGamePlayManager>.instance.GETIsBossSceneEvent) //보스 이미 등장했는지 체크
		{

			return;
		}
		
		base.DashAttackEnd ();


	}

	void BossDashAttackEventStart()
	{
		Action(LANVAREX.CharacterAction.ACTION_HWAUNG_SHORTATTACK, BossDashAttackEventComplete, BossDashAttackEventTrigger);


	}

	/// <summary>
	/// Any event frame of the scripted short attack breaks the boxes if they still exist.
	/// </summary>
	void BossDashAttackEventTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
	{
		if(boxes)
		{
			boxes.GetComponent<EventBox>().CollisionDestroyEvent();
		}

	}

	/// <summary>
	/// When the scripted dash clip completes, the boss laughs, the final boss panel event runs and
	/// the boss returns to idle.
	/// </summary>
	void BossDashAttackEventComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
	{
		BossSmileEventStart();
	}

	void BossSmileEventStart()
	{
		Immortal<AudioManager>.instance.PlaySound("HwaUngLaugh");


		FinalBossPanelEvent();

		Action(LANVAREX.CharacterAction.ACTION_BOSS_IDLE);

	}

	public override void BossPanelEventComplete ()
	{
		base.BossPanelEventComplete();
		gameStartPosInMainGame = transform.position.x;
	}


	/// <summary>
	/// Builds the weighted pattern list: each percentage field is the number of entries of its code
	/// (0 dash, 1 drill, 2 missile). For example, 2, 1, 1 gives [0, 0, 1, 2]. The result of
	/// PatternTableMixed for that list and 3 is then appended.
	/// </summary>
	protected override void RandomPatternTableSetup ()
	{
		base.RandomPatternTableSetup ();


		for(int i = 0; i < dashAttackPercentage; i++)
		{
			GETPatternList.Add(0); //대쉬 공격 //

		}

		for(int i = 0; i < drillAttackPercentage; i++)
		{
			GETPatternList.Add(1);

		}

		for(int i = 0; i < mesileAttackPercentage; i++)
		{
			GETPatternList.Add(2);

		}

		GETPatternList.AddRange (PatternTableMixed (GETPatternList, 3));

	}

	protected override void AutoStateMachine ()
	{

		base.AutoStateMachine ();
		// The pattern code and GETCurrentBossAttackIndex do not match one to one: dash sets index
		// 1 and drill sets 0. An unknown code dashes without setting the index.
		switch(GETPatternList[patternCounter])
		{
			case 0 :

				GETCurrentBossAttackIndex = 1;
				DashAttackBegin();
				break;
			case 1 :
				GETCurrentBossAttackIndex = 0;

				StartCoroutine(DRILL_ATTACK);


				break;
			case 2:
				GETCurrentBossAttackIndex = 2;

				// Reset before the action starts, so that MesileAttack counts only this volley's
				// shots.
				mesileCounter = 0;

				Action(LANVAREX.CharacterAction.ACTION_HWAUNG_MESILEATTACKBEGIN, MesileAttackComplete, MesileAttackTrigger);
				StartCoroutine(MESILE_ATTACK);
				break;
			default :
				DashAttackBegin();
				break;
		}

	}

	protected override void PlayDamaged (BossBehavior.DamageType type)
	{
		Immortal<AudioManager>.instance.PlaySound("HwaUngDamage");
		base.PlayDamaged (type);
	}
	/// <summary>
	/// Stops the drill attack sounds when a counter attack interrupts the boss.
	/// </summary>
	protected override void SoundStopFromCounterAttack ()
	{
		Immortal<AudioManager>.instance.StopSound ("HwaungDrillAttack");
		Immortal<AudioManager>.instance.StopSound ("HwaUngVoice02");
	}

	#region DrillAtack
	/// <summary>
	/// Waits one frame, then starts the lock-on effect, the drill sounds and the long attack
	/// action, with DrillAttackComplete as its completion handler.
	/// </summary>
	IEnumerator DrillAttack()
	{
		yield return null;

		Immortal<LockOnEffectInfo>.instance.LockOnPlayTranslate (lockOnStartPos, lockOnEndPos, lockOnMoveVelocity, lockOnScaleVelocity, lockOnLiveTime);
		Immortal<AudioManager>.instance.PlaySound("HwaungDrillAttack");
		Immortal<AudioManager>.instance.PlaySound("HwaUngVoice02");

		Action(LANVAREX.CharacterAction.ACTION_HWAUNG_LONGATTACK, DrillAttackComplete);


	}

	void DrillAttackComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
	{
		// If the boss has died, it does not move back.
		if(DieConfirm())
		{
			return ;

		}

		SetRevertStartPos(drillAttackDelay, drillAttackMoveSpeed);

	}

	#endregion
	protected override void DashAttackingUpdate ()
	{
		base.DashAttackingUpdate ();
		

		// Worked example with bossDashAttackStartPos 3 and the defaults: the checks run once x ≥
		// 3. Sword04 plays at x ≤ 8 and the voice at x ≤ 7, and the short attack fires at x ≤ 5.
		// So every frame with x between 3 and 5 triggers all three calls.
		if(transform.position.x >= bossDashAttackStartPos + dashAttackEndDistance)
		{
			float attackStopPos = bossDashAttackStartPos + dashAttackRunStop;

			if (transform.position.x <= attackStopPos + 3f) {
				Immortal<AudioManager>.instance.PlaySound("Sword04");
			}

			if (transform.position.x <= attackStopPos + 2f) {
				Immortal<AudioManager>.instance.PlaySound("HwaUngVoice01");
			}

			if (transform.position.x <= attackStopPos) {
				Action(LANVAREX.CharacterAction.ACTION_HWAUNG_SHORTATTACK);
			}

		}

	}


	protected override void CustomActionFromDashEndAttack ()
	{
		base.CustomActionFromDashEndAttack ();
	}

	#region MesileAttack

	/// <summary>
	/// Plays the voice, then polls each frame until three FireMesile events have counted. After
	/// that it plays the end action, waits 0.2 s, and reverts using the missile delay and speed.
	/// </summary>
	IEnumerator MesileAttack()
	{


		Immortal<AudioManager>.instance.PlaySound("HwaUngVoice01");

		while(mesileCounter < 3)
		{
			yield return null;
		}

		Action(LANVAREX.CharacterAction.ACTION_HWAUNG_MESILEATTACKEND);

		yield return new WaitForSeconds(0.2f);

		Action(LANVAREX.CharacterAction.ACTION_BOSS_REVERT);
		SetRevertStartPos(mesileAttackDelay, mesileAttackMoveSpeed);


	}

	void MesileAttackTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
	{
		// On each FireMesile frame, the clip speeds up to 30 fps. A missile spawns at the offset
		// position (1 left and 0.35 below with the defaults), carries the boss's attack damage,
		// and is knocked left at mesileSpeed.
		if(arg2.frames[arg3].eventInfo == FIRE_MESILE)
		{

			GETAnimator.ClipFps = 30f;
			Vector3 mesilePos = new Vector3(transform.position.x - mesilePosX, transform.position.y - mesilePosY, 0);
			EffectDamageBase effectDamage = Immortal<EffectManager>.instance.ShowDamageEffect("Hwaung_MesileAttack", mesilePos, 1f, false);
			effectDamage.SetDamage(GETStatInfo.GETAttackDamage());
			UtilManager.TakeKnockBack(effectDamage.gameObject, LANVAREX.KnockBackDir.KnockBack_Left, mesileSpeed, 0);

			Immortal<AudioManager>.instance.PlaySound("HwaungMesileAttack");
			mesileCounter++;

		}
	}

	void MesileAttackComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
	{
		// Replays the missile clip from 0.33 at 18 fps each time it completes, so shots keep
		// firing while MesileAttack waits for three.
		GETAnimator.ClipFps = 18f;
		GETAnimator.PlayFrom(HWAUNG_MESILE_ATTACK, 0.33f);
	}

	#endregion

	protected override void CounterDamagedAnimationTrigger (tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
	{
		base.CounterDamagedAnimationTrigger (arg1, arg2, arg3);

		// On a CounterAttack frame, only the first attach point whose name contains "LockOn" deals
		// counterAttackDamaged and shows the punch effect; break stops the loop after one hit.
		if(arg2.frames[arg3].eventInfo == COUNTER_ATTACK)
		{
			tk2dSpriteAttachPoint attachPointSprite = GetComponent<tk2dSpriteAttachPoint>(); //보스 부착 포인트 데미지 입히기//

			int attachPointCount = attachPointSprite.attachPoints.Count;

			for(int i = 0; i < attachPointCount; i++)
			{
				if(attachPointSprite.attachPoints[i].name.Contains(LOCK_ON))
				{
					CounterAttackSuccessDamage();
					Immortal<EffectManager>.instance.ShowEffect("Public_Punch", attachPointSprite.attachPoints[i].transform.position, 1f);
					break;
				}
			}		
		}

	}

	void CounterAttackSuccessDamage()
	{
		TakeDamaged(counterAttackDamaged);


	}

	protected override bool CounterAttackSuccess ()
	{
		Immortal<AudioManager>.instance.PlaySound ("HwaUngDamage");
		return base.CounterAttackSuccess ();
	}


	protected override void DieEventStart ()
	{



		base.DieEventStart ();
	}
}
