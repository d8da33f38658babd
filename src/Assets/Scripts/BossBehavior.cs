/// <summary>
/// Boss character_base.
/// </summary>

using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class BossBehavior : EnemyBehavior
{
	public const int PERCENTAGE_MAX_COUNT 				= 10;//확률 테이블
	private const string MIDDLE_BOSS_BGM 				= "boss_Final";//중간보스 시작시 보스등장음악
	private const string FINAL_BOSS_BGM 				= "boss_Middle";//최종보스 시작시 보스등장음악
	private const string DAMAGED_COMPLETE 				= "DamagedComplete";//보스 Damaged 액션 종료 딜레이 호출 메소드 명
	private const string DAMAGED_COUNTER 				= "DamagedCounter";//보스 Counter 창 액션 메소드 명
	private const string DAMAGED_COUNTER_ANIMATION_COMPLETE 		= "DamagedCounterAnimationComplete";//보스 Counter 창 액션 딜레이 호출 메소드 명
	private const string COUNTER_ATTACK_COMPLETE_AFTER_MOTION 		= "CounterAttackCompleteAfterMotion";//보스 Counter Attack 창후 정상상태로 되돌리기 호출 메소드 명
	private const string BOSS_GAME_START_AFTER_DELAY 		= "BossGameStartAfterDelay";//배경 멈추기 타이머 호출 메소드 명
	private const string AUTO_STATE_MACHINE 			= "AutoStateMachine";// 스테이트 머신 호출 메소드  명
	private const string REVERT_DELAY_USE 				= "RevertDelayUse";//돌아오기 중에 runmove 호출 메소드 명
	private const string HEAD 					= "Head";// Hit 바디 파트 이름
	public enum DASH_BEGIN_ACTION
	{
		COMPLETE_AFTER_ACTION					= 0,//애니메이션 끝나고 다음 액션 처리
		CUSTOM_ACTION						= 1,//커스텀 다운캐스팅에서 처리
	}
	public enum DASH_END_ACTION
	{
		COMPLETE_AFTER_ACTION					= 0,//애니메이션 끝나고 다음 액션 처리
		CUSTOM_ACTION						= 1,//커스텀 다운캐스팅에서 처리
	}
	public enum DASH_ING_ACTION
	{
		COMPLETE_AFTER_ACTION					= 0,//애니메이션 끝나고 다음 액션 처리
		CUSTOM_ACTION						= 1,//커스텀 다운캐스팅에서 처리
	}
	protected enum DamageType
	{
		DAMAGED							= 0,//일반 데미지
		COUNTER_DAMAGED						= 1,//카운터 데미지
	}
	private const string RECEIVE_SUPER_ATTACK_REPEAT 		= "ReceiveSuperAttackRepeat";
	private const string SUMMON_EVENT 				= "{0}SummonEvent_{1}";
	private const string DASH_ATTACKING_ON_UPDATE 			= "DashAttackingOnUpdate";
	private const string DASH_ATTACK_END 				= "DashAttackEnd";
	private const string COUNTER_ATTACK_DAMAGED_CHECK		= "CounterAttackDamagedCheck";
	private const string WHITE_COLOR_TEXTURE 			= "WhiteColorTexture";
	private const string BLUE_COLOR_TEXTURE 			= "BlueColorTexture";
	private const string LOCKON_BREAK_OUT_LINER_TEXTURE		= "Public_LockOnBreakOutLiner";
	protected const string BOSS_BAR_ROOT_ON 			= "bossBarRootOn";
	protected const string DAMAGED 					= "Damaged";//damaged 에니메이션 명
	public bool isAllGameStateRunFromBossGameStart 			= true;//boss Game Start 시 모든 이벤트 호출 할지 여부
	public bool isUseWarningPanelCompleteFastStop			= false;//warningPanelComplete 되자마자 launch Stop 수행
	public bool isNotUseMoveEventFromScene	 			= false;//씬에서 Move연출 할지 여부
	public bool isCameraShakeFromScene		 		= false;//시작시 카메라를 흔들지 말지 여부
	public bool isFlowStopFromBeginScene				= false;//시작연출에서 flow를 멈출지 여부
	public bool isBossGameStartAction				= false;//보스 게임 시작 시 커스텀 액션 사용 여부
	public bool isUseBombEvent					= false;//폭탄 이벤트 사용 여부
	public bool isUseTakeDamagedFromCounterAttack			= true;//카운터 공격 성공 시 체력 감소 여부
	public bool isCameraShakeUseFromDashEndAttack			= true;//대쉬 공격 종료 시 카메라 흔들기 여부
	public bool isUseFlowStopFromConvertPosition			= true;//컨버트 아이들 호출 시 배경 흐름 정지 여부
	public bool isUseBaseDieState					= true;//기본 사망 상태 사용 여부
	public bool isUseStateMachineGame				= true;//스테이트 머신 자동 처리 사용 여부
	public bool isUseTweenPositionComponent			= true;//대쉬 이동 시 TweenPosition 컴포넌트 사용 여부
	public DASH_BEGIN_ACTION dashBeginAction			= DASH_BEGIN_ACTION.COMPLETE_AFTER_ACTION;//대쉬 준비 동작 처리 방식
	public DASH_ING_ACTION dashIngAction				= DASH_ING_ACTION.COMPLETE_AFTER_ACTION;//대쉬 중 동작 처리 방식
	public DASH_END_ACTION dashEndAction				= DASH_END_ACTION.COMPLETE_AFTER_ACTION;//대쉬 종료 동작 처리 방식
	protected bool isDamageAccept					= false;//damage 액션 중 데미지 수락 여부
	protected bool isSuperAttackState				= false;//할리퀸 슈퍼 공격 사용한 후 damaged체크 미호출을 위함
	private bool isMove						= false;
	public float coinMinLeftVelocity				= 0f;//코인 최소 좌측 벨로시티
	public float coinMaxLeftVelocity				= 0f;//코인 최대 좌측 벨로시티
	public float coinMinUpVelocity					= 0f;//코인 최소 상향 벨로시티
	public float coinMaxUpVelocity					= 0f;//코인 최대 상향 벨로시티
	public bool isNotUseSetPosInMainGame	 			= false;//boss Position 셋팅안함
	public float bossCounterAttackShowPosX				= 0f;//보스 해당 위치로 이동 후 counter Attack
	protected int counterAttackDamaged				= 0;//counter attack 데미지 처리
	public float coinTime						= 5f;//코인 생성시간
	public float summonNPCDelay					= 0f;//소환몹 퇴장전 타이머
	public float summonNPCMoveSpeed					= 0f;//소환몹 퇴장 속도
	public Vector3 summonAddPos					= Vector3.zero;//소환몹 소환시 이펙트 위치 조정값
	public float summonTime						= 3f;//소환 몹 연출 시간 30프레임이 1초
	protected Transform summonNpc					= null;//소환 몹
	private GameObject summonGroup					= null;//소환 몹 그룹
	public float counterAttackDelay					= 1f;//카운터 공격 당한 후 돌아가기 전 딜레이
	public float counterAttackRevertSpeed				= 2f;//카운터 공격 당한후 돌아가 속도
	public float lockOnMoveVelocity					= 1f;//락온 에니메이션 이동 벨로시티
	public float lockOnScaleVelocity				= 1.6f;//락온 애니메이션 스케일 변화 벨로시티
	public float lockOnLiveTime					= 1f;//락온 에니메이션 지속시간
	public Vector3 lockOnStartPos					= Vector3.zero;
	public Vector3 lockOnEndPos	 				= Vector3.zero;
	public Vector3 dashAttackMoveBeginPos 				= Vector3.zero;//대쉬 이동 시작 지점
	public Vector3 dashAttackMoveEndPos 				= Vector3.zero;//대쉬 이동 종료 지점
	public float dashAttackMoveSetTime 				= 0f;//대쉬 이동 지속시간
	public float dashAttackRevertDelay 				= 1f;//대쉬 이동 종료 후 돌아가기 전 딜레이
	public float dashAttackRevertSpeed 				= 2f;//대쉬 이동 종료 후 돌아가는 속도
	protected TweenPosition bossDashAttackTween 			= null;//대쉬 이동 시 사용하는 이동처리 컴포넌트
	public float superAttackDelay					= 1f;//슈퍼 어택 당한 후 돌아가기 전 딜레이
	public float superAttackRevertSpeed				= 2f;//슈퍼 어택 당한 후 돌아가기 전 딜레이
	public tk2dSprite redTex 					= null;//Red Color는 Dissolve 효과에 필요한 Texture로 Dissolve.ShowDissolveEffect_A함수를 이용하여 Mesh Image Generate 시킨 것을 붙임
	public tk2dSprite whTex 					= null;//md red texture원본을 사용하면 메모리 증가
	public float bossFirstAttackDelay				= 0f;//보스 등장 후 최초 공격 딜레이
	public float bossWarningPanelShowTime				= 3f;//보스 워닝 판넬 노출 시간
	protected float stateMachineDelay				= 0f;//상태 처리 머신 딜레이
	protected int patternCounter	 				= 0;//4페턴을 반복 수행하기 위한 카운터
	private GameObject lockOnBreakOutLiner				= null;//락 온 시 보더 효과
	private tk2dSprite BlueTexture				= null;//보스 Blue Texture
	public float gameStartPosInMainGame				= 8.8f;//보스전 시작 위치 X축만 변경 됨.
	public float flowStopSpeed					= 2.5f;//보스 이벤트 필요시 스피드 조정
	private Transform moveTarget					= null;//MoveTarget Object
	private float BossGiveAddDamagePercent				= 0f;//보스전 데미지 추가
	public float bossStartDelay					= 3f;//보스 등장 후 판넬 호출 후 대기 시간
	private float revertSpeed					= 0f;//runMove SpeedSetting
	public float moveWaitTimeFromSceneEvent				= 3f;//이벤트 씬에서 대기해야 하는 시간
	private float moveWaitBeginTime					= 0f;//이벤트 씬에서 메인게임으로 넘어가는 시간
	private float endPos						= 0f;//이벤트 씬 후 이동 해야 하는 포지션 값
	private bool isMoveEventSwitchOnlyOnceIn			= false;//이벤트 씬에서 이동 1회만 받을 수 있게 제안

	public float shakeVerticalRange;//진동 수직 범위
	public float shakeHorizontalRange;//진동 수평 범위   
	public float shakeRollingRange;//진동 롤오버 범위
	public float shakeRotateRange;//진동 회전 범위
	public float shakeDistance;// 진동 범위
	public float shakeSpeed;// 진동 스피드
	public float shakeDecay;// 진동 강도
	public int shakesNumberOf;// 진동 횟수
	private Vector3 shakeRotationAmount;//진동 회전량
	private Vector3 shakeAmount;// 진동량
	protected string SUMMON						= "Sumon";
	protected string REVERT						= "Revert";
	protected float stateMachineRevertSpeed				= 1f;//상태 처리 머신 스피드
	private BOSSStatInfo bossStatInfo				= null;//보스 정보
	private tk2dSprite WhiteTexture					= null;//보스 화이트 텍스쳐 오브젝트
	public float dieAfterRevertVelocity				= 0f;//사망시 날아갈 속도
	public float dieAfterRevertMaxPosX				= 0f;//사망시 멈출 지점
	public float dieAfterSlowMotionPlayTime				= 3f;//사망시 슬로우모션 적용 시간
	public float dieAfterSlowMotionPlaySpeed			= 0.125f;//슬로우 모션 시 플레이 속도
	private float victoryOrNextStageDelay				= 0.5f;//사망 후 클리어 혹은 다음 스테이지 준비 시간

	public bool isBeHead						= false;//머리에 명중 되는지 체크
	public bool isNotBodyDamaged					= false;//body에 명중되도 데미지가 증가 되지 않게 함
	private bool isCounterAttackSuccess				= false;//카운터 공격에 성공해 제한을 둠
	private int currentBossAttackIndex				= 0;//현재 공격 이닝
	private int currentCounterAttackNumber				= 0;//현재 카운터 당한 횟수.
	protected bool isBossDamagePossibleState			= false;//보스 데미지 받을 수 있는 상태
	public string HitRegion { get; set; }//히트 받는 바디 파트 이름
	//보스의 패턴 리스트
	public List<int> GETPatternList
	{
		get
		{
			if (null == patternList)
			{
				patternList = new List<int>();
			}
			return patternList;
		}
	}
	//보스 정보
	public BOSSStatInfo GETStatInfo
	{
		get
		{
			if (null == bossStatInfo)
			{
				bossStatInfo = GetComponent<BOSSStatInfo>();
			}
			return bossStatInfo;
		}
	}
	public tk2dSprite GETWhiteTexture
	{
		get { return WhiteTexture; }
	}
	public float GETDieAfterSlowMotionPlayTime
	{
		get { return dieAfterSlowMotionPlayTime; }
	}
	public float GETDieAfterSlowMotionPlaySpeed
	{
		get { return dieAfterSlowMotionPlaySpeed; }
	}
	public float GETDieAfterRevertVelocityX
	{
		get { return dieAfterRevertVelocity; }
	}
	public float GETDieAfterRevertMaxPosX
	{
		get { return dieAfterRevertMaxPosX; }
	}
	public float GETVictoryOrNextStageDelay
	{
		get { return victoryOrNextStageDelay; }
	}
	public bool GETIsBeHead
	{
		get { return isBeHead; }
	}
	public bool GETIsNotBodyDamaged
	{
		get { return isNotBodyDamaged; }
	}
	public bool GETIsCounterAttackSuccess
	{
		get { return isCounterAttackSuccess; }
		set { isCounterAttackSuccess = value; }
	}
	public int GETCurrentBossAttackIndex
	{
		get { return currentBossAttackIndex; }
		set { currentBossAttackIndex = value; }
	}
	//초기화 후 보스 리소스 셋팅
	protected override void LateInit()
	{
		base.LateInit();
		//보스 스프라이트 쉐이더 변경
		Shader blendShader = Resources.Load("BlendVertexColor", typeof(Shader)) as Shader;
		tk2dSprite bossSprite = GetComponent<tk2dSprite>();
		if (null != bossSprite && null != bossSprite.Collection.materialInsts)
		{
			for (int i = 0; i < bossSprite.Collection.materialInsts.Length; i++)
			{
				bossSprite.Collection.materialInsts[i].shader = blendShader;
			}
		}
		bossSprite.ForceBuild();
		RandomPatternTableSetup();
		Immortal<InGamePlayManager>.instance.GETGameClearEvent = false;
		Immortal<InGamePlayManager>.instance.SetUseLockOnNPC(this);
		//사망 시 사용하는 텍스쳐 로드
		if (null == redTex)
		{
			redTex = Immortal<ResourceManager>.instance.LoadPrefap(LANVAREX.TK2DResourcesPath.EventPath + "RedColorTexture", null, Vector3.zero, Vector3.zero).GetComponent<tk2dSprite>();
		}
		if (null == whTex)
		{
			whTex = Immortal<ResourceManager>.instance.LoadPrefap(LANVAREX.TK2DResourcesPath.EventPath + WHITE_COLOR_TEXTURE, null, Vector3.zero, Vector3.zero).GetComponent<tk2dSprite>();
		}
		//카운터 공격 시 사용하는 텍스쳐 로드
		if (null == WhiteTexture)
		{
			WhiteTexture = Immortal<ResourceManager>.instance.LoadPrefap(LANVAREX.TK2DResourcesPath.EventPath + WHITE_COLOR_TEXTURE, null, Vector3.zero, Vector3.zero).GetComponent<tk2dSprite>();
		}
		if (null == BlueTexture)
		{
			BlueTexture = Immortal<ResourceManager>.instance.LoadPrefap(LANVAREX.TK2DResourcesPath.EventPath + BLUE_COLOR_TEXTURE, null, Vector3.zero, Vector3.zero).GetComponent<tk2dSprite>();
		}
		//락온 브레이크 보더 효과 로드
		if (null == lockOnBreakOutLiner)
		{
			lockOnBreakOutLiner = Immortal<ResourceManager>.instance.LoadPrefap(LANVAREX.TK2DResourcesPath.PublicLockOnEffectPath + LOCKON_BREAK_OUT_LINER_TEXTURE, null, Vector3.zero, Vector3.zero);
			lockOnBreakOutLiner.SetActive(false);
		}
		BossGiveAddDamagePercent = Singleton<PlayerAccountManager>.instance.PlayerCharacterStatus.BossGiveAddDamagePercent;
		//카운터 공격 데미지 설정
		InvokeRepeating(COUNTER_ATTACK_DAMAGED_CHECK, 0.01f, 0.01f);
		//대쉬 이동 컴포넌트 설정
		if (true == isUseTweenPositionComponent)
		{
			if (null != bossDashAttackTween)
			{
				TweenPositionInit();
			}
			else
			{
				bossDashAttackTween = gameObject.AddComponent<TweenPosition>();
				TweenPositionInit();
			}
		}
		Resources.UnloadUnusedAssets();
	}
	//보스 체력이 설정되면 카운터 공격 데미지를 체력의 5%로 설정
	private void CounterAttackDamagedCheck()
	{
		if (null != GETStatInfo && GETStatInfo.GetHealth > 0)
		{
			CancelInvoke(COUNTER_ATTACK_DAMAGED_CHECK);
			counterAttackDamaged = GETStatInfo.GetHealth * 5 / 100;
		}
	}
	//대쉬 이동 컴포넌트 초기화
	private void TweenPositionInit()
	{
		bossDashAttackTween.from = dashAttackMoveBeginPos;
		bossDashAttackTween.to = dashAttackMoveEndPos;
		bossDashAttackTween.duration = dashAttackMoveSetTime;
		bossDashAttackTween.ignoreTimeScale = false;
		bossDashAttackTween.eventReceiver = gameObject;
		bossDashAttackTween.callWhenFinished = DASH_ATTACK_END;
		bossDashAttackTween.enabled = false;
	}
	//보스 상태 및 액션 등록
	protected override void InitFsm()
	{
		base.InitFsm();
		FSM.AddState(LANVAREX.CharacterState.STATE_BOSS_IDLE, RootCharacterState(gameObject.AddComponent<BossIdleState>(), null, null));
		FSM.AddState(LANVAREX.CharacterState.STATE_BOSS_REVERT, RootCharacterState(gameObject.AddComponent<BossRevertState>(), null, null));
		FSM.AddState(LANVAREX.CharacterState.STATE_BOSS_SUMMON, RootCharacterState(gameObject.AddComponent<BossSummonState>(), null, null));
		FSM.AddState(LANVAREX.CharacterState.STATE_BOSS_DASHATTACK_BEGIN, RootCharacterState(gameObject.AddComponent<BossDashAttackBeginState>(), null, null));
		FSM.AddState(LANVAREX.CharacterState.STATE_BOSS_DASHATTACK_ING, RootCharacterState(gameObject.AddComponent<BossDashAttackIngState>(), null, null));
		FSM.AddState(LANVAREX.CharacterState.STATE_BOSS_DASHATTACK_END, RootCharacterState(gameObject.AddComponent<BossDashAttackEndState>(), null, null));
		FSM.AddState(LANVAREX.CharacterState.STATE_BOSS_CONVERT_IDLE, RootCharacterState(gameObject.AddComponent<BossConvertIdleState>(), null, null));
		playerStates.Add(LANVAREX.CharacterState.STATE_BOSS_IDLE);
		playerStates.Add(LANVAREX.CharacterState.STATE_BOSS_REVERT);
		playerStates.Add(LANVAREX.CharacterState.STATE_BOSS_SUMMON);
		playerStates.Add(LANVAREX.CharacterState.STATE_BOSS_DASHATTACK_BEGIN);
		playerStates.Add(LANVAREX.CharacterState.STATE_BOSS_DASHATTACK_ING);
		playerStates.Add(LANVAREX.CharacterState.STATE_BOSS_DASHATTACK_END);
		playerStates.Add(LANVAREX.CharacterState.STATE_BOSS_CONVERT_IDLE);
		playerActions.Add(LANVAREX.CharacterAction.ACTION_BOSS_IDLE);
		playerActions.Add(LANVAREX.CharacterAction.ACTION_BOSS_REVERT);
		playerActions.Add(LANVAREX.CharacterAction.ACTION_BOSS_SUMMON);
		playerActions.Add(LANVAREX.CharacterAction.ACTION_BOSS_DASHATTACK_BEGIN);
		playerActions.Add(LANVAREX.CharacterAction.ACTION_BOSS_DASHATTACK_ING);
		playerActions.Add(LANVAREX.CharacterAction.ACTION_BOSS_DASHATTACK_END);
		playerActions.Add(LANVAREX.CharacterAction.ACTION_BOSS_CONVERT_IDLE);
		//기본 사망 상태 사용 시 등록
		if (true == isUseBaseDieState)
		{
			FSM.AddState(LANVAREX.CharacterState.STATE_BOSS_DIE, RootCharacterState(gameObject.AddComponent<BossDieState>(), null, null));
			playerStates.Add(LANVAREX.CharacterState.STATE_BOSS_DIE);
			playerActions.Add(LANVAREX.CharacterAction.ACTION_BOSS_DIE);
		}
	}
	//보스 출현후 처리
	protected virtual void BossAppearanceEvent()
	{
		//보스 출현시 화면 중앙에 큰 판넬이 나옴.
		WarningPanelEvent();
	}
	//보스 등장시 등장 액션
	protected virtual void BossAppearedInEvent()
	{
		
	}
	//보스 출현시 화면 중앙에 큰 판넬이 나옴.
	private void WarningPanelEvent()
	{
		UIWarningPanel.ShowWarningPanel(bossWarningPanelShowTime, WarningPanelEndEvent);
		GC.Collect();
		Resources.UnloadUnusedAssets();
	}
	//화면 중앙에 큰 판넬이 나오고 종료됬을때.
	protected virtual void WarningPanelEndEvent()
	{
		if (true == Immortal<InGamePlayManager>.instance.GetPlayer.DieConfirm())
		{
			if (IsInvoking("WaitWarningPanelCallBack"))
			{
				CancelInvoke("WaitWarningPanelCallBack");
			}
			InvokeRepeating("WaitWarningPanelCallBack", 0.01f, 0.01f);
			return;
		}
		if(true == isUseWarningPanelCompleteFastStop)
		{
			//체크시 바로 GameBackGroundFlowStop 호출
			if(true == isCameraShakeFromScene)
			{
				Immortal<InGamePlayManager>.instance.GETCamera.CameraShakeStart(LANVAREX.CameraShakeType.Vertical, true);
			}		
			Immortal<UtilManager>.instance.GameBackGroundFlowStop(true, 1f, false);
		}
		else if(false == isNotUseMoveEventFromScene)
		{
			isMove = true;
		}
	}
	//대기 하다가 플레이어가 DIE로 변경되면 위닝을 위함
	public virtual void WaitWarningPanelCallBack()
	{
		if (Immortal<InGamePlayManager>.instance.GetPlayer.DieConfirm() == false)
		{
			CancelInvoke("WaitWarningPanelCallBack");
			WarningPanelEndEventCall();
			
			if(true == isUseWarningPanelCompleteFastStop)
			{
				//체크시 바로 GameBackGroundFlowStop 호출
				if(true == isCameraShakeFromScene)
				{
					Immortal<InGamePlayManager>.instance.GETCamera.CameraShakeStart(LANVAREX.CameraShakeType.Vertical, true);
				}			
				Immortal<UtilManager>.instance.GameBackGroundFlowStop(true, 1f, false);
				
			}
			else if(false == isNotUseMoveEventFromScene)
			{
				isMove = true;
			}
		}
	}
	public virtual void WarningPanelEndEventCall()
	{
		
	}
	public void FinalBossPanelEvent()
	{
		CustomActionFromFinalBossPanel();
		
		UIBossAppearPanel.ShowBossAppearPanel(BossPanelEventComplete);
	}
	//보스 등장 판넬 처리 후 액션 커스터 마이징 - 머리 분가 상태
	protected virtual void CustomActionFromFinalBossPanel()
	{
		Action(LANVAREX.CharacterAction.ACTION_BOSS_IDLE);
	}
	//보스 등장 판넬 처리 후 하단 공통 부분 처리
	public virtual void BossPanelEventComplete()
	{
		//보스 컨트롤 몇초 후에 함
		
		//bossStartDelay후 처리
		Invoke(BOSS_GAME_START_AFTER_DELAY, bossStartDelay);
	}
	//튜토리얼에서 let's go 브로드 이벤트 발생 시
	protected virtual void BossGameFromTutorialEvent()
	{
		//Let's go이벤트가 발생할때는 aim 이벤트 처리 전
		Immortal<InGamePlayManager>.instance.GETIsBossSceneEvent = false;
		Immortal<InGamePlayManager>.instance.GETIsBossGameStart = true;
		BossGameStart();
	}
	//Aim이벤트 발생 후 delay를 주기 위함
	protected void BossGameStartAfterDelay()
	{
		CancelInvoke(BOSS_GAME_START_AFTER_DELAY);
		//애임 이벤트 1회만 호출 하기 위한 방법
		Immortal<InGamePlayManager>.instance.GETAimEvent.EventStart();
	}
	//Aim 이벤트 종료 후
	private void BossAimEventEnd()
	{
		BossAimEventCustom();
	}
	//Aim이벤트 커스텀후 공통 처리
	protected virtual void BossAimEventCustom()
	{
		//배경 흐르기 처리
		Action(LANVAREX.CharacterAction.ACTION_BOSS_CONVERT_IDLE);
		//배경 흐름 정지 시간 라이드 포지션 컨버트 아이들 호출 후 해제
		if(true == isUseFlowStopFromConvertPosition)
		{
			Immortal<UtilManager>.instance.GameBackGroundFlowStop(true, 1f, false);
		}
		//배경 멈추기 처리
		Immortal<InGamePlayManager>.instance.GETIsBossGameStart = true;
		UIPanelBase pannelInst = Immortal<UIManager>.instance.GetPanel(UI_PANEL.MAINGAME_PANEL);
		if(pannelInst)
		{
			GameObject curPannel = pannelInst.gameObject;
			if(curPannel)
			{
				curPannel.SetActive(true);
			}
			UtilManager.CallFunctionFromTarget(curPannel, BOSS_BAR_ROOT_ON);
		}
	}
	//보스 게임 처리
	private void BossGameStart()
	{
		//보스 게임 시작 Action 호출
		ActionFromBossGameStart();
		//게임 시작 위치로 이동
		if (null != transform)
		{
			if (false == isNotUseSetPosInMainGame)
			{
				transform.position = (Vector3.right * gameStartPosInMainGame) + (Vector3.up * transform.position.y);
			}
		}
		//pauseInit 초기화
		if(GETAnimator.Paused)
		{
			GETAnimator.Resume();
		}
		//BGM 보스등장 음악 사용
		if (Singleton<DataManager>.instance.Chapter != 0)
		{
			//챕터별 스테이지 7
			switch (Singleton<DataManager>.instance.Stage)
			{
			case 3:
				Immortal<AudioManager>.instance.PlayBGM("BossStage_Intro", "BossStage_Loop");
				break;
			case 7:
				if (5 == Singleton<DataManager>.instance.Chapter || 10 == Singleton<DataManager>.instance.Chapter)
				{
					Immortal<AudioManager>.instance.PlayBGM("FinalStage_Intro", "FinalStage_Loop");
						
				}
				else
				{
					Immortal<AudioManager>.instance.PlayBGM("BossStage_Intro", "BossStage_Loop");
				}
				break;
			default:
				break;
			}
		}
		else if(name == "DTank")
		{
			Immortal<AudioManager>.instance.PlayBGM("Tutorial_Intro", "Tutorial_Loop");
		}
		stateMachineDelay = bossFirstAttackDelay;
		Immortal<InGamePlayManager>.instance.GETIsBossSceneEvent = false;
		Immortal<InGamePlayManager>.instance.GETIsBossGameStart = true;
		if(true == isAllGameStateRunFromBossGameStart)
		{
			Immortal<InGamePlayManager>.instance.GETAllGameStateRun = true;
		}
		
		BossGameStartAction();
		if(false == isBossGameStartAction)//보스 게임 시작 액션 여부를 체크
		{
			//배경 흐름 호출
			Immortal<UtilManager>.instance.GameBackGroundFlowStart();
			

			//게임이 시작하면, 스테이트 머신의 3초뒤 자동 처리 시작.
			//자동 처리가 없는 몬스터는 제외
			if(true == isUseStateMachineGame)
			{
				PlayBossAutoStateMachine();
			}
			else
			{
				//사용하지 않는 보스 StateMachine
				StateMachineNotUse();
			}
		}
		//공격 가능하도록 셋팅
		Immortal<InGamePlayManager>.instance.GETIsPreventTheUseOfSkill = false;
	}
	protected virtual void StateMachineNotUse()
	{
		
	}
	//보스 게임 시작 시 호출 하는 함수 후
	protected virtual void ActionFromBossGameStart()
	{
		Action(LANVAREX.CharacterAction.ACTION_BOSS_REVERT);
	}
	//보스 게임 시작 후 커스텀 액션을 넣고 싶을 경우 해당 함수에 추가
	protected virtual void BossGameStartAction()
	{
		//하위 액션에 Action 함수를 오버라이딩 시켜 넣어 주면 됨
	}
	// 시작 액션
	//1. Dash Attack   성공 -> Dash_Attack_End  실패 -> Counter Attack이 됨 ->  Idle
	//2. Dash Attack   성공 -> Dash_Attack_End  실패 -> Idle
	//4. Counter Attack -> Idle
	//5. Idle  상시 Idle를 유지
	//6. Summon  성공 시 -> Boss Return, Fail Idle
	protected virtual void DashAttackBegin()
	{
		Immortal<InGamePlayManager>.instance.GETIsDashAttackState = true;
		switch (dashBeginAction)
		{
			case DASH_BEGIN_ACTION.COMPLETE_AFTER_ACTION :
				//대쉬 애니메이션 호출
				Action(LANVAREX.CharacterAction.ACTION_BOSS_DASHATTACK_BEGIN, DashBeginAttackComplete, DashBeginAttackTrigger);
				break;
			case DASH_BEGIN_ACTION.CUSTOM_ACTION :
				CustomActionFromDashBeginAttack();
				break;
			default :
				break;
		}
	}
	//Dash Attack 준비 동작 완료 후 행동 - 기본 설정 : DashAttacking(), 정적 보스들은 커스텀 액션 호출
	protected virtual void DashBeginAttackComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
	{
		DashAttacking();
	}
	protected virtual void DashBeginAttackTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
	{
		
	}
	//Dash Attack 준비 동작 완료 후 커스텀 행동이 필요한 경우 - 기본 액션 호출 : DashAttacking();
	protected virtual void CustomActionFromDashBeginAttack()
	{
		//준비 동작 후 DashAttacking(); 호출
	}
	//Dash 공격 : 실제 돌진하는 동작
	protected virtual void DashAttacking()
	{
		//대쉬 애니메이션 호출
		switch (dashIngAction)
		{
			case DASH_ING_ACTION.COMPLETE_AFTER_ACTION :
				Action(LANVAREX.CharacterAction.ACTION_BOSS_DASHATTACK_ING, DashIngAttackComplete, DashIngAttackTrigger);
				break;
			case DASH_ING_ACTION.CUSTOM_ACTION :
				CustomActionFromDashIngAttack();
				break;
			default :
				break;
		}
		Vector3 moveBegin = (Vector3.right * dashAttackMoveBeginPos.x) + (Vector3.up * transform.position.y);
		Vector3 moveEnd = (Vector3.right * dashAttackMoveEndPos.x) + (Vector3.up * transform.position.y);
		NGUIHelper.SetTweenPosition(bossDashAttackTween, moveBegin, moveEnd, dashAttackMoveSetTime);
		StartCoroutine(DASH_ATTACKING_ON_UPDATE, moveEnd.x);
	}
	//Dash 공격 중 완료 후 : 기본 액션 Dash 충돌 처리 호출
	protected virtual void DashIngAttackComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
	{
		DashAttacking();
	}
	protected virtual void DashIngAttackTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
	{
		
	}   
	//Dash 공격 중 액션에 추가로 넣을 액션
	protected virtual void CustomActionFromDashIngAttack()
	{
		
	}
	//Dash 공격 이동 처리
	private IEnumerator DashAttackingOnUpdate(float endPos)
	{
		while (transform.position.x > endPos)
		{
			DashAttackingUpdate();
			yield return null;
		}
	}
	//Dash 공격 이동 처리 중 액션을 추가 할때 사용
	protected virtual void DashAttackingUpdate()
	{
	}
	//Dash 공격 끝에 도달 한 후 처리
	protected virtual void DashAttackEnd()
	{
		//로직 중단
		StopCoroutine(DASH_ATTACKING_ON_UPDATE);
		//로락온 이펙트 디엑티브
		Immortal<LockOnEffectInfo>.instance.LockOnEffectsAllDeActive();
		//틴트값 변경
		Immortal<TK2DHelper>.instance.SetColor(GETSprite, Color.white);
		Immortal<InGamePlayManager>.instance.GETIsDashAttackState = false;
		
		//캐릭터 흔들기 실행
		if(true == isCameraShakeUseFromDashEndAttack)
		{
			Immortal<CameraController>.instance.CameraShakeStart(LANVAREX.CameraShakeType.Roll,false);
		}
		
		//특화된 보스 처리
		DashAttackEndCustomEvent();
	}
	//기본 대쉬 종료 후 Complete 처리로 특화된 보스들이 사용한다
	protected virtual void DashEndAttackComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
	{
		SetRevertStartPos(dashAttackRevertDelay, dashAttackRevertSpeed);
	}
	protected virtual void DashEndAttackTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
	{
		
	}   
	//대쉬 공격 이벤트 종료 후 해당 액션 예외 처리 : 타이머 설정 후 IDLE로 변경만
	protected virtual void CustomActionFromDashEndAttack()
	{
		//대쉬 공격 발동 후 공격 종료 시간을 별도로 처리해야 하는 경우
		SetRevertStartPos(dashAttackRevertDelay, dashAttackRevertSpeed);
	}
	//대쉬 공격 이벤트 종료 후 호출 기본 : 특화된 보스 때문에 함수로 액션을 뿌려줌
	protected virtual void DashAttackEndCustomEvent()
	{
		switch (dashEndAction)
		{
			case DASH_END_ACTION.COMPLETE_AFTER_ACTION :
				//대쉬 종료 애니메이션 호출
				Action(LANVAREX.CharacterAction.ACTION_BOSS_DASHATTACK_END, DashEndAttackComplete, DashEndAttackTrigger);
				break;
			case DASH_END_ACTION.CUSTOM_ACTION :
				CustomActionFromDashEndAttack();
				break;
			default :
				break;
		}
	}
	//소환
	private IEnumerator PlaySummonNPC()
	{
		yield return null;
		Action(LANVAREX.CharacterAction.ACTION_BOSS_SUMMON, SummonNPCComplete, SummonNPCTrigger);
		yield return new WaitForSeconds(summonTime);
	
		Transform SummonNPCRoot = GETSummonNPC();
		Immortal<MonsterMananger>.instance.SummonMonster(SummonNPCRoot);
		for (int i = 0; i < summonNpc.childCount; i++)
		{
			if (null != summonNpc.GetChild(i))
			{
				tk2dSprite summonNpcSprite = summonNpc.GetChild(i).GetComponent<tk2dSprite>();
				if (null != summonNpcSprite)
				{
					summonNpcSprite.SortingOrder = (GETSprite.SortingOrder + 1);
				}
			}
		}
	}
	protected Transform GETSummonNPC(bool isUseSetStat = true)
	{
		
		summonNpc = null;
		
		//보스이펙트 폴더로 이동.
		if(null == summonGroup)
		{
			summonGroup = Immortal<ResourceManager>.instance.LoadPrefap(string.Format(SUMMON_EVENT, LANVAREX.TK2DResourcesPath.BossEventPath , name), Singleton<LANVAREX.Groups>.instance.GETNPCGroup, transform.position, Vector3.zero);
			summonGroup.transform.position = Vector3.zero;
			if(true == isUseSetStat)
			{
				LANVAREX.NPCStat npcStat = Singleton<DrariTecStatTable>.instance.GETNPCForStage(SUMMON);
				Immortal<MonsterMananger>.instance.SetStat(npcStat);
			}
		}
		
		int npcRootChildCount = summonGroup.transform.childCount;
		int random = NGUITools.RandomRange(0, npcRootChildCount - 1);
		summonNpc = summonGroup.transform.FindChild(random.ToString());
		summonNpc.transform.position = summonAddPos;
		
		return summonNpc;
	}
	protected virtual void SummonNPCTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
	{
		
	}
	//NPC 소환 처리 후 액션
	private void SummonNPCComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
	{
		SetRevertStartPos(summonNPCDelay, summonNPCMoveSpeed);
	}
	//Super Attack을 받으면 작동 위한 함수
	protected virtual void receiveSuperAttack(Color changeColor)
	{
		
	}
	//슈퍼어택을 처리해주기전에 AutoStateMachine메소드가 돌면 안되기 때문에 일단 모든 행동을 정지시킨다.
	protected virtual void ReceiveSuperAttackBegin()
	{
		//damage 체크를 하지 않게 하기 위하여 처리
		//데미지 체크 막기
		isBossDamagePossibleState = true;
		isCounterAttackSuccess = false;
		currentCounterAttackNumber = 0;
		InvokeRepeating(RECEIVE_SUPER_ATTACK_REPEAT, 0.01f, 0.01f);
	}
	//재채기 처리가 종료 된 후 보스의 여러가지 특성으로 데미지 받는게 달라짐
	private void ReceiveSuperAttackRepeat()
	{
		//보스 상태를 0으로 초기화
		Initialize();
		GETAnimator.Stop();
		//백그라운드를 멈춘다.
		Immortal<UtilManager>.instance.GameBackGroundFlowStop();
		//이벤트 제거
		if (null != GETAnimator)
		{
			GETAnimator.AnimationCompleted = null;
			GETAnimator.AnimationEventTriggered = null;
		}
		if (null != bossDashAttackTween)
		{
			bossDashAttackTween.enabled = false;
		}
	}
	//재채기 처리가 종료 된 후
	protected virtual void ReceiveSuperAttackEnd(bool isStopSkill = true)
	{
		//재채기 루틴을 멈추는 아이도 있으니 여기에 코드를 넣습니다.
		CancelInvoke(RECEIVE_SUPER_ATTACK_REPEAT);
		
		if(true == DieConfirm())
		{
			return;
		}
		//다시 Animation 을 실행할수 있도록 
		isSuperAttackState = true;
		if (true == isStopSkill)
		{
			SuperAttackEndEvent();
			if(TK2DHelper.IsPlaying(gameObject, DAMAGED))
			{
				Invoke("DamagedActionCompleteFromSuperAttackEnd", TK2DHelper.SecondFromAnimationFrame(gameObject, DAMAGED));
			}
			else
			{
				//Return위치이동 타이머를 호출
				SetRevertStartPos(superAttackDelay, superAttackRevertSpeed);
			}
		}
		else
		{
			//즉시 실행 안되는 침대나 능력 체력 처리 시 각각 알아서 setRevert을 호출함.
			SuperAttackEndEvent();
		}
		
	}
	//Damaged State에 도달
	private void DamagedActionCompleteFromSuperAttackEnd()
	{
		SetRevertStartPos(superAttackDelay, superAttackRevertSpeed);
	}
	//Super Attack 이벤트 종료 후 처리
	private void SuperAttackEndEvent()
	{
		if(true == DieConfirm())
		{
			return;
		}
		Initialize();
		GETAnimator.Play();
	}
	//Super Attack에 의해 데미지받음
	protected virtual bool SuperAttackDamaged(int attackDamaged)
	{
		rigidbody2D.isKinematic = false;
		Immortal<InGamePlayManager>.instance.GETIsDashAttackState = false;
		Immortal<InGamePlayManager>.instance.GETIsLockOnPlaying = false;
		stateMachineDelay = superAttackDelay;
		
		Initialize();
		//Damaged 처리
		DamagedRoutine(DamageType.DAMAGED);
		
		if(true == DieConfirm())
		{
			return false;
		}
		
		//보스전 시작중일때만, 실행
		if(true == Immortal<InGamePlayManager>.instance.GETIsBossGameStart)
		{
			//대미지 처리
			TakeDamaged(attackDamaged);
			//공격체크
			Immortal<EffectManager>.instance.ShowEffect("Public_Punch", BodyCollision.transform.position, 1f, false, null);
		}
		
		return true;
	}  
	//Counter Attack 성공
	protected virtual bool CounterAttackSuccess()
	{
		//쿼크 체크
		Singleton<QuestManager>.instance.GlobalQueckCheck((int)QuestManager.QUEST_TYPE.COUNTER_ATTACK_SUCCESS_30);
		Singleton<QuestManager>.instance.GlobalQueckCheck((int)QuestManager.QUEST_TYPE.COUNTER_ATTACK_ING_30);
		//대쉬 플래그 Off
		Immortal<InGamePlayManager>.instance.GETIsDashAttackState = false;
		//보스 상태를 0으로 초기화
		Initialize();
		//체력 감소
		if(true == isUseTakeDamagedFromCounterAttack && false == DieConfirm())
		{
			TakeDamaged(counterAttackDamaged);
		}
		if(bossDashAttackTween)
		{
			bossDashAttackTween.enabled = false;
		}
		transform.position = (Vector3.right * bossCounterAttackShowPosX) + (Vector3.up * transform.position.y);
		//lockOn 이펙트 사라지게 제작 필요
		Immortal<LockOnEffectInfo>.instance.LockOnEffectsAllDeActive();
		//틴트값 변경
		Immortal<TK2DHelper>.instance.CounterAttackColor(transform, WhiteTexture, BlueTexture);
		//캐릭터 흔들기 실행
		Immortal<CameraController>.instance.CameraShakeStart(LANVAREX.CameraShakeType.Roll, false);
		Immortal<EffectManager>.instance.ShowEffect("Public_LockOnBreak", Immortal<LockOnEffectInfo>.instance.LockOnActivePosition(), 1f, false);
		
		if(null != lockOnBreakOutLiner)
		{
			lockOnBreakOutLiner.transform.position = Immortal<LockOnEffectInfo>.instance.LockOnActivePosition();
			lockOnBreakOutLiner.transform.localScale = Vector3.one;
			lockOnBreakOutLiner.SetActive(true);
			TweenScale tween = lockOnBreakOutLiner.GetComponent<TweenScale>();
			tween.eventReceiver = gameObject;
			tween.callWhenFinished = "LockOnBreakOutLinerEndEvent";
			float workValue = 0.4f;
			NGUIHelper.SetTweenScale(tween, tween.from, tween.to, workValue);
			
		}
		
		//counter Attack처리
		PlayDamaged(DamageType.COUNTER_DAMAGED);
		if(true == DieConfirm())
		{
			return false;
		}
		return true;
	}
	//lockonBreak 이펙트 받으면 이펙트 비활성
	private void LockOnBreakOutLinerEndEvent()
	{
		if(null != lockOnBreakOutLiner)
		{
			lockOnBreakOutLiner.SetActive(false);
		}
	}  
	//데미지 받을때 플레이 - 보스 Ai가 다르면 override해서 사용하면 됨
	protected virtual void PlayDamaged(DamageType damageType)
	{
		if(true == DieConfirm())
		{
			return;
		}
		if (rigidbody2D)
		{
			if(false == gameObject.name.Equals("DongTakMK"))
			{
				rigidbody2D.isKinematic = false;
			}
		}
		
		switch (damageType)
		{
			case DamageType.DAMAGED :
				//카운터 어택 성공 후 아닐 시
				if (true == isCounterAttackSuccess)
				{
					//계산을 넘기고 아이들로 돌아 갈 경우 카운터 공격의 의미가 사라지므로
					return;
				}
				//보스가 되돌아 가는 중에, Flag가 데미지 받을 수 있는 상태인 경우
				if (GETCurrentState == LANVAREX.CharacterState.STATE_BOSS_REVERT ||
					//유포와 동탁 쿼크가 다르기 때문에 처리
					GETCurrentState == LANVAREX.CharacterState.STATE_YUPO_DASH_ATTACK_END_REVERT)
				{
					if (true == isBossDamagePossibleState)
					{
						if(false == isDamageAcceptConfirm())
						{
							DamagedRoutine(damageType);
						}
					}
				}
				break;
			case DamageType.COUNTER_DAMAGED :
				currentCounterAttackNumber++;
				
				isCounterAttackSuccess = true;
				DamagedRoutine(damageType);
				GETAnimator.AnimationEventTriggered = CounterDamagedAnimationTrigger;
				break;
			default :
				break;
		}
	}
	//보스가 데미지를 받도 damage 액션 중에 다시 동일 액션이 들어 오면, 데미지를 처리하지 않음 - 유포처럼 머리를 받으면 계속해서 받음
	protected virtual bool isDamageAcceptConfirm()
	{
		if(true == isDamageAccept)
		{
			return true;
		}
		return false;
	}
	protected virtual void PlaySoundFromDamagedRoutine()
	{
		
	}
	//Damaged 처리 루틴
	protected void DamagedRoutine(DamageType damageType)
	{
		
		switch (damageType)
		{
			case DamageType.DAMAGED :
				//Audio
				PlaySoundFromDamagedRoutine();
				//Damaged
				PlayDamagedAnimation(DAMAGED_COMPLETE, DAMAGED);
				break;
			case DamageType.COUNTER_DAMAGED :
				//클래스에서 override해서 사용하면 됨
				PlayDamagedAnimation(DAMAGED_COUNTER_ANIMATION_COMPLETE, DAMAGED_COUNTER);
				SoundStopFromCounterAttack();
				//Audio
				Immortal<AudioManager>.instance.PlaySound("CounterAttack");
				break;
			default :
				break;
		}
	}
	protected virtual void SoundStopFromCounterAttack()
	{
		
	}
	//플레이 애니메이션 함수
	private void PlayDamagedAnimation(string callFunctionName, string callAnimationName)
	{
		//damage Action이 끝나는 시점 측정
		float workTime = 0f;
		TK2DHelper.PlayAnimation(gameObject, callAnimationName);
		workTime = TK2DHelper.SecondFromAnimationFrame(GETAnimator, callAnimationName);
		Invoke(callFunctionName, workTime);
	}
	//기본적인 데미지 컴플리트 Callback이 데미지를 처리 하므로, 아무 행동도 하지 말도록 만들어 줌
	private void DamagedComplete()
	{
		CancelInvoke(DAMAGED_COMPLETE);
		DamagedCompleteCallBack();
	}
	public virtual void DamagedCompleteCallBack()
	{
		
	}
	//카우터 어택 애니메이션 중에 종료 되면 client 받아서 함수 호출
	protected virtual void CounterDamagedAnimationTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
	{
		
	}
	//카운터 어택 애니메이션 종료 시 메서드 호출
	protected virtual void DamagedCounterAnimationComplete()
	{
		//보스 카운터 어택 체크를 0으로 초기화
		currentCounterAttackNumber = 0;
		CancelInvoke(DAMAGED_COUNTER_ANIMATION_COMPLETE);
		isCounterAttackSuccess = false;
		//보스마다 Custom으로 처리하고 싶을 경우를 위함.
		CustomAnimationFromCounterDamaged();
		SetRevertStartPos(counterAttackDelay, counterAttackRevertSpeed);
	}
	protected virtual void CustomAnimationFromCounterDamaged()
	{
		TK2DHelper.PlayAnimation(gameObject, REVERT);
	}
	//데미지 입히기 부분을 오버라이딩 시킴
	protected override bool TakeDamaged(int damagedValue)
	{
		float workDamagedValue = damagedValue * BossGiveAddDamagePercent;
		base.TakeDamaged((int)workDamagedValue);
		return true;
	}
	//머리 맞을 떄 해당 처리 체크 프로세스
	protected override bool AttackDamagedProcess(int attackDamaged, int index, System.Action funtion, bool isJump = false)
	{
		//쿼크 #16223카운터 에 미션인데 카운터 값은 안 들어가야 한다.
		if (false == isUseTakeDamagedFromCounterAttack && GETIsCounterAttackSuccess && currentCounterAttackNumber <= 0)
		{
			attackDamaged = 0;
		}
		
		if (false == GETIsNotBodyDamaged)
		{
			return base.AttackDamagedProcess(attackDamaged, index, BodyDamagedAction, isJump);
		}
		else
		{
			if (true == HitRegion.Contains(HEAD) && isJump)
			{
				return base.AttackDamagedProcess(attackDamaged, index, HeadDamagedAction, isJump);
			}
			else
			{
				BodyDamagedAction();
			}
		}
		return false;
	}
	//Barrier 효과
	protected virtual void ShowBarrierEffect()
	{
		Immortal<EffectManager>.instance.ShowEffect("Public_Barrier", BodyCollision.transform.position + MathHelper.VectorMultiply(Vector3.one, BodyCollision.center), BodyDamagedTrigger);
	}
	private void BodyDamagedTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
	{
		GameObject valueGo = Immortal<EffectManager>.instance.ShowEffect("Public_BarrierCircle", BodyCollision.transform.position + MathHelper.VectorMultiply(Vector3.one, BodyCollision.center), 1f, false);
		tk2dSpriteAnimator valueAni = valueGo.GetComponent<tk2dSpriteAnimator>();
		valueAni.Sprite.FlipX = false;
	}
	//바디 파트 히트 체크
	protected virtual void BodyDamagedAction()
	{
		if(false == GETIsBeHead)
		{
			PlayDamaged(DamageType.DAMAGED);
		}
	}
	//공격 받을 시 환경효과 때문에 가상 - 유포에서 사용
	protected virtual void HeadDamagedAction()
	{
		PlayDamaged(DamageType.DAMAGED);
	}
	//보스 등장 후 시작 위치로 이동
	protected virtual void  SetRevertStartPos(float revertStartPosDelay, float revertStartPosSpeed = 1, bool isRevertMove = true)
	{
		
		if((2 == Singleton<DataManager>.instance.Chapter && 3 == Singleton<DataManager>.instance.Stage) || 
		   (7 == Singleton<DataManager>.instance.Chapter && 3 == Singleton<DataManager>.instance.Stage))
		{
			Singleton<QuestManager>.instance.GETGlobalQuestBase.GETUIGamePanel.curTipTextLabel.gameObject.SetActive(true);
		}
		
		//정상 상태 복귀
		isBossDamagePossibleState = true;
		GETIsCounterAttackSuccess = false;
		//보스마다 셋팅이 다를 수 있음
		CustomActionFromSetRevertStartPos();
		//out of range 방지
		if (revertStartPosSpeed <= 0)
		{
			revertStartPosSpeed = 1;
		}
		
		stateMachineDelay = revertStartPosDelay;
		stateMachineRevertSpeed = revertStartPosSpeed;
		
		//Revert 하기 전 작동해야 하는 함수가 있다면 호출 만들어 주기(은하계물두개자리)
		RevertCustomAction();
		
		//위로 이동 여부
		if (true == isRevertMove)
		{
			revertSpeed = revertStartPosSpeed;
			Invoke("RevertMoveRoutine", revertStartPosDelay);
		}
		else
		{
			//coroutine 강제 딜레이
			StartCoroutine(REVERT_DELAY_USE, revertStartPosDelay);
		}
		isSuperAttackState = false;
	}
	//revert 작동 전 실행해야 하는 함수가 있으면 여기에 실행
	protected virtual void RevertCustomAction()
	{
		
	}
	//SetRevertStartPos 이후 액션 보스마다 다를 수 있음
	protected virtual void CustomActionFromSetRevertStartPos()
	{
		Action(LANVAREX.CharacterAction.ACTION_BOSS_REVERT);
	}
	//코루틴 딜레이
	private IEnumerator RevertDelayUse(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		RevertComplete();
	}
	//보스가 위치로 때어남
	private void RevertMoveRoutine()
	{
		//보스 위로 이동 중단
		CancelInvoke("RevertMoveRoutine");
		if(true == DieConfirm())
		{
			return;
		}
		else if (true == gameObject.activeSelf)
		{
			CallBackFromRevertDelay();
			if (transform.position.x > gameStartPosInMainGame)
			{
				StartCoroutine("LeftMove", gameStartPosInMainGame);
			}
			else
			{
				StartCoroutine("RightMove", gameStartPosInMainGame);
			}
		}
	}
	protected virtual void CallBackFromRevertDelay()
	{
		
	}
	private IEnumerator LeftMove(float startPos)
	{
		while (transform.position.x > startPos)
		{
			transform.position += (Vector3.left * (revertSpeed * Time.deltaTime));
			yield return null;
		} 
		RevertCompletePoint();
	}
	private IEnumerator RightMove(float startPos)
	{
		while (transform.position.x < startPos)
		{
			transform.position += (Vector3.right * (revertSpeed * Time.deltaTime));
			yield return null;
		} 
		RevertCompletePoint();
	}
	//보스게임 이 아닐 떄를 제어하기 위함
	private void RevertCompletePoint()
	{
		if(true == Immortal<InGamePlayManager>.instance.GETIsBossGameStart)
		{
			RevertComplete();
			RevertAfterAction();
		}
		else
		{
			RevertCompleteInScene();
		}
	}
	protected virtual void RevertAfterAction()
	{
		
	}
	//보스게임아닐떄는 해당 처리
	protected virtual void RevertCompleteInScene()
	{
		//bossStartDelay후 처리
		Invoke(BOSS_GAME_START_AFTER_DELAY, bossStartDelay);
		RigidbodyVelocityInit();
	}
	//보스 게임 시 처리
	protected virtual void RevertComplete()
	{
		//보스 게임 시작시 호출
		PlayBossAutoStateMachine();
		//Rigidbody 처리 초기화
		RigidbodyVelocityInit();
	}   
	//보스 자동 제어
	protected void PlayBossAutoStateMachine()
	{
		//게임이 시작하면, 스테이트 머신의 3초뒤 자동 처리 시작.
		Invoke(AUTO_STATE_MACHINE, stateMachineDelay);
	}
	//보스의 패턴 처리
	private List<int> patternList = new List<int>();
	//보스 상태 머신 기본 처리
	protected virtual void AutoStateMachine()
	{
		CancelInvoke(AUTO_STATE_MACHINE);
		isBossDamagePossibleState = false;
		//패턴 네개중에 한개를 랜덤하게 처리
		if (patternCounter >= GETPatternList.Count - 1)
		{
			patternCounter = 0;
			GETPatternList.Clear();

			RandomPatternTableSetup();
		}
		patternCounter++;
	}  
	//패턴 테이블 랜덤 설정 - 랜덤 처리가 필요없으면 지워도됨 캐릭터 선택을 할수 있게
	protected virtual void RandomPatternTableSetup()
	{
		
	}  
	//각 보스마다 공격에 대한 정책이 달라서 처리함
	private List<int> PatternTableMix(List<int> table, int tableMaxCount)
	{
		//확률 max는 10개로 세팅 해놨기 떄문에 시스템 작동 전에 확률을 정렬해줌
		table.Sort();
		List<int> resultTable = new List<int>();
		List<int> perPatternComfirm = new List<int>();
		int tempPercent = tableMaxCount;
		int tempPercentCounter = 0;
		
		for (int i = 0; i < tableMaxCount; i++)
		{
			resultTable.Add(i);
		}
		

		for (int i = 0; i < PERCENTAGE_MAX_COUNT; i++)
		{
			var hitPer = MathHelper.GetProbability(0, tableMaxCount - 1);

			for (int j = 0; j < PERCENTAGE_MAX_COUNT; j++)
			{
				if (hitPer == table[j])
				{
					tempPercent = table[j];
					table[j] = tableMaxCount;
					break;
				}				
			}				
			
			if (tempPercent == tableMaxCount)
			{
				i = tempPercentCounter;
				continue;
			}
			for (int j = 0; j < tableMaxCount; j++)
			{
				if (resultTable[j] == tempPercent)
				{
					perPatternComfirm.Add(tempPercent);
					break;
				}
			}
			
			tempPercent = tableMaxCount;
			tempPercentCounter = i;
		}
		table.Clear();
		
		
		return perPatternComfirm;
		
	}   
	//PatternTableMix 함수 외부에서 호출하기 위해 만듬
	protected List<int> PatternTableMixed(List<int> table, int attackMaxCount)
	{
		return PatternTableMix(table, attackMaxCount);
	}
	//RigidBody 초기화
	private void RigidbodyVelocityInit()
	{
		//일반 몬스터 리스폰지 rigidody가 초기화 되기 때문에 보스 만들어야 하는덕에 이 부분 관련 처리가 필요함. (회전 값 현재 보스 쓰러짐 호출 하고 것 적용됨 )
		//다른 보스 제자리 다시 위로 올라가는 이벤트로 하자를 걸어논 것을 기준으로 호출
		if(null != transform.rigidbody2D)
		{
			if(transform.rigidbody2D.velocity.x >= Vector2.one.x || transform.rigidbody2D.velocity.y >= Vector2.one.y)
			{
				transform.rigidbody2D.velocity = Vector2.zero;
			}
		}
	}
	//보스 체력 관련으로 3초 대기 처리를 통해, 체력이 0이하이면, 스테이트 머신을 킬지 말지 체크.
	private bool BossAliveCheck()
	{
		if (GETStatInfo.GetHealth > 0)
		{
			// dmage 처리 아나미션 trigger처리
			if (false == DieConfirm())
			{
				if (TK2DHelper.IsPlaying(gameObject, DAMAGED))
				{
					if (GETAnimator.CurrentFrame >= GETAnimator.CurrentClip.frames.Length - 1)
					{
						if(false == DieConfirm() && TK2DHelper.IsPlaying(gameObject, DAMAGED))
						{
							BossDamageAfterAction();
						}
					}
				}
			}
			return true;
		}
		else
		{
			Immortal<InGamePlayManager>.instance.GETAllGameStateRun = false;
			return false;
		}
	}
	protected override void Update()
	{
		BossAliveCheck();
		base.Update();
		BossMoveEventFromScene();
	}
	//보스 이벤트 씬에서 협곡 씬으로 이동하였을 때 메인 이벤트씬으로 넘어감
	protected virtual void BossMoveEventFromScene()
	{
		Transform workTarget = null;
		float workEndPos = 0f;
		if (true == isMove)
		{		
			if(false == isMoveEventSwitchOnlyOnceIn)
			{
				isMoveEventSwitchOnlyOnceIn = true;
				moveWaitBeginTime = Time.time;
			}
			
			if(Time.time - moveWaitBeginTime >= moveWaitTimeFromSceneEvent)
			{
				if(null != moveTarget)
				{
					workTarget = moveTarget;
				}
				else
				{
					workTarget = transform;
				}
				
				if(0 >= endPos)
				{
					workEndPos = gameStartPosInMainGame;
				}
				else
				{
					workEndPos = endPos;
				}
				
				
				
				if(workTarget.position.x >= workEndPos)
				{
					workTarget.position += (Vector3.left * (LANVAREX.FlowSpeed.flowTranslateSpeed * Time.deltaTime));
				}
				else
				{
					workTarget.position = (Vector3.right * workEndPos) + (Vector3.up * workTarget.position.y);
					isMove = false;
					Immortal<UtilManager>.instance.GameBackGroundFlowStop();
				}
			}
		}
	}
	//보스 이동 끝 위치를 설정해주기 위함.
	protected void MoveEndPositionFromScene(float endPosition)
	{
		endPos = endPosition;
	}
	//보스 이동을 한번에 한곳으로 이동시키는것이 아니라 대상 target을 따로 설정 하는 경우
	protected Transform MoveTargetSetting(Transform target = null)
	{
		moveTarget = target;
		return moveTarget;
	}
	protected virtual void BossDamageAfterAction()
	{
		if (Immortal<InGamePlayManager>.instance.GETCurrentStageInfo.MapType == LANVAREX.StageSelectType.BONUS_MAP)
		{
			if (Immortal<InGamePlayManager>.instance.GETCurrentStageInfo.BonusType == LANVAREX.BonusSelectType.EVENT_SUMMON_BITBALL)
			{
				REVERT = "Bonus";
			}
			else
			{
				REVERT = "Revert";
			}
		}
		else
		{
			REVERT = "Revert";
		}
		TK2DHelper.PlayAnimation(gameObject, REVERT);
	}

	//보스 카메라 흔들기 처리 세팅
	public void PlayBossCameraShake(LANVAREX.CameraShakeType type)
	{
		//만약에 카메라 흔들리는 상황이면 먼저 흔들기를 멈춤.
		if (Immortal<InGamePlayManager>.instance.GETCamera.GETCameraCustomShake.IsShaking())
		{
			Immortal<InGamePlayManager>.instance.GETCamera.GETCameraCustomShake.DoCancelShake();
		}
		Immortal<InGamePlayManager>.instance.GETCamera.CustomCameraBegin();

		switch (type)
		{
			case LANVAREX.CameraShakeType.Vertical:
				shakeAmount = Vector3.up * shakeVerticalRange;
				shakeRotationAmount = Vector3.up * shakeRotateRange;
				break;
			case LANVAREX.CameraShakeType.Horizontal :
				shakeAmount = Vector3.right * shakeHorizontalRange;
				shakeRotationAmount = Vector3.right * shakeRotateRange;
				break;
			case LANVAREX.CameraShakeType.Roll :
				shakeAmount = (Vector3.right * shakeRollingRange) + (Vector3.up * shakeRollingRange);
				shakeRotationAmount = (Vector3.right * shakeRotateRange) + (Vector3.up * shakeRotateRange);
				break;
			default :
				break;
		}

		Immortal<InGamePlayManager>.instance.GETCamera.GETCameraCustomShake.DoShake(shakesNumberOf, shakeAmount, shakeRotationAmount,
																					 shakeDistance, shakeSpeed, shakeDecay, 0,
																					 false, BossCameraShakeAutoCancel);
	}
	//보스 카메라 흔들기 자동 취소
	private void BossCameraShakeAutoCancel()
	{
		Immortal<InGamePlayManager>.instance.GETCamera.GETCameraCustomShake.DoCancelShake();
		Immortal<InGamePlayManager>.instance.GETCamera.CustomCameraEnd();
	}
	//쓰러 지기 호출 되는 부분 - 보스 Ai가 다를 경우 오버라이딩 해서 사용하면 됨.
	protected override void DieEventStart()
	{
		base.DieEventStart();
		//Audio : 보스 제외 몬스터 사망음 처리
		Immortal<AudioManager>.instance.PlaySound("BossFinished");
		//보스 애니메이션 기존 작동 중인 기능 멈춤
		GETAnimator.AnimationCompleted = null;
		GETAnimator.AnimationEventTriggered = null;
		//다른 아니메이션이나 플레이를 방해하는 루틴이 있다면 멈춰줌.
		Initialize();
		//Tween 제거
		if (GetComponent<UITweener>())
		{
			Destroy(GetComponent<UITweener>());
		}
		//락온 브레이크 아웃 처리 제거
		if(null != lockOnBreakOutLiner)
		{
			TweenScale lockOnBreakOutLinerTween = lockOnBreakOutLiner.GetComponent<TweenScale>();
			if(null != lockOnBreakOutLinerTween)
			{
				Destroy(lockOnBreakOutLinerTween);
			}
			Destroy(lockOnBreakOutLiner);
		}
		//락온 처리 제거
		Immortal<LockOnEffectInfo>.instance.LockOnEffectsAllDeActive();
		//게임 체크 멈춤
		Immortal<InGamePlayManager>.instance.GETAllGameStateRun = false;
		//게임 배경 처리 흐름 멈춤.
		Immortal<UtilManager>.instance.GameBackGroundFlowStop(true, 0f, true);
		//사망 처리 Event 호출
		DieEventPlay();
	}
	//보스 die 처리 이벤트
	protected virtual void DieEventPlay()
	{
		//BGM
		Immortal<AudioManager>.instance.StopBGM();
		//Texture 001 Red, White 개체 사용 syorting 적용 후 사용
		redTex.SortingOrder = this.GETSprite.SortingOrder - 1;
		whTex.SortingOrder = this.GETSprite.SortingOrder - 1;
		
		if(WhiteTexture != null && WhiteTexture.gameObject != null)
		{
			WhiteTexture.gameObject.SetActive(false);
		}
		if(BlueTexture != null && BlueTexture.gameObject != null)
		{
			BlueTexture.gameObject.SetActive(false);
		}
		
		Immortal<TK2DHelper>.instance.SetBossDieChangeColor(redTex, whTex, 0.1f, 0.1f, 1);
		//Action Retry
		Action(LANVAREX.CharacterAction.ACTION_BOSS_DIE, null, null);
		//Audio Boss 호출
		Immortal<AudioManager>.instance.PlaySound(string.Format("{0}Death", name));
		GetComponent<BossBehavior>().enabled = false;
	}
}
