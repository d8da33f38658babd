/*
 * A boss controller that runs a staged intro, patrols side to side, and picks weighted random
 * attacks until it dies. The intro chains timed steps through eventAction and WaitTimeAfterEvent:
 * eyes animation, silhouette fade, a tween out past the camera edge, then a tween back into view.
 * One shared TweenPosition finishes into TweenPositionComplete, which uses the flags
 * isMovePattern, isHideStateInCamera and isCameraInPosTweenComplete to tell which move just ended.
 * Attacks that end call SetRevertStartPos, and RevertComplete restarts the patrol. On death,
 * active rocket fists drop under gravity and the boss moves back to its recorded start x before
 * the base die event plays.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DongTakMKBehavior : BossBehavior
{
    #region Private_Value

    /// <summary>
    /// Read in BitBallAttack to find the attach point named "SummonPos".
    /// </summary>
    private tk2dSpriteAttachPoint attachPoint;
    private tk2dSpriteAnimator eyesAnimator;

    /// <summary>
    /// One tween component serves the intro exit, the return into view and the stand-move pattern;
    /// the flags checked in TweenPositionComplete separate these cases.
    /// </summary>
    private TweenPosition mkDongTakTweenPosition;
    private tk2dSprite blackSilhouette;

    /// <summary>
    /// Next intro step for WaitTimeAfterEvent to run. It is assigned just after the coroutine
    /// starts, which works because the coroutine reads it only after its wait.
    /// </summary>
    private System.Action eventAction;

    private GameObject dongTakBigFist;
    private tk2dSpriteAnimator dongTakBigFistAnimator;

    private GameObject lazer;
    private GameObject rocketPunchOutLiner;

    /// <summary>
    /// Start point for bit balls, and the offset added to each path's second node to get a ball's
    /// target.
    /// </summary>
    private Vector3 bitBallShowPos;

    private bool isHideStateInCamera;
    private bool isMovePattern;

    /// <summary>
    /// Player height captured once, when the boss first becomes visible; every explosion row is
    /// placed at this y.
    /// </summary>
    private float playerYPos;
    #endregion

    #region Private_Readonly
    private const string DONG_TAK_MK_BLACK = "DongTakMK_Black";
    private const string DONG_TAK_MK_EYES = "DongTakMK_Eyes";
    private const string DONG_TAK_MK_BIF_FIST = "DongTakMK_BigFist";

    private const string WAIT_TIME_AFTER_EVETN = "WaitTimeAfterEvent";
    private const string BLACK_SILHOUETTE_EVENT_COMPLETE = "BlackSilhouetteEventComplete";
    private const string HIDE_AFTER_SHOW_DELAY = "HideAfterShowDelay";
    private const string RIGHT_STAND_MOVE = "RightStandMove";
    private const string LEFT_STAND_MOVE = "LeftStandMove";

    private const string BITBALL_ATTACK = "BitBallAttack";
    private const string BITBALL_SUMMON_POS = "SummonPos";
    private const string EXPLOSION_EVENT = "ExplosionEvent";

    private const string CREATE_FINDER = "CreateFinder";
    private const string FIST_ON = "On";
    private const string FIST_OFF = "Off";
    
    private const float SCALE_IN_SCENE = 3f;
    /// <summary>
    /// Number of balls per summon pattern and the cap on balls kept in bitBallList. It also indexes
    /// bitBallMovePathsList, so the object needs at least this many iTweenPath components.
    /// </summary>
    private const int BIT_BALL_SUMMON_MAX_COUNT = 3;
    
    #endregion

    #region Public_Value
    /// <summary>
    /// Integer weights: RandomPatternTableSetup adds one table entry per point for each pattern.
    /// </summary>
    public int summonNPCPercentage;
    public int flindersAttackPercentage;
    public int laserAttackPercentage;
    public int standMovePercentage;
    public int rocketPunchPercentage;

    public float bigFistAttackDelay;
    public float lazerAttackDelay;
    public float SetXPosInScene;
    public float SetYPosInScene;

    public float tweenMoveSpeed;
    public float hideAfterShowDelayInScene = 2f;
    public float hideAfterShowXPos;

    public int explosionCounter = 10;
    public float explosionBetweenTime = 0.1f;

    public float bitBallSummonTime = 1f;
    public float bitBallDelay;

    //오른쪽 좌우 이동 패턴 관련.
    public float mkDongTakleftMoveRange = 0.3f;
    /// <summary>
    /// Both ranges start as offsets and are rewritten as absolute x bounds when the boss first
    /// arrives. For example, arriving at x 5 with 0.3 gives bounds 4.7 and 5.3.
    /// </summary>
    public float mkDongTakrightMoveRange = 0.3f;
    public float mkDongTakmoveBetweenWaitTime = 0.2f;
    public float mkDongTakmoveSpeed = 5f;

    public float flindersSummonDelay;

    public float setStandPatternXPos = 0f;
    public float setStandPatternMoveCompleteWaitTime = 3f;
    public float setStandPatternMoveSpeed;
    public float setStandPatternRevertSpeed;

    public float rocketPunchBetweenWaitTime = 2f;
    public float rocketMoveSpeed = 6f;
    /// <summary>
    /// Number of rocket fist instances loaded in LateInit; a rocket attack fires them in list
    /// order.
    /// </summary>
    public int rocketMaxSummon;
    #endregion

    #region List_Value
    private List<GameObject> rocketFistList = new List<GameObject>();
    private List<GameObject> bitBallList = new List<GameObject>();
    private List<iTweenPath> bitBallMovePathsList = new List<iTweenPath>();
    /// <summary>
    /// Per-finder wait times. It is refilled with three entries each time finders are summoned, and
    /// CreateFinder grows it when a summon group has more children.
    /// </summary>
    private List<float> finderCreateTimeList = new List<float>();
    #endregion
    #region Private_Value

    /// <summary>
    /// Balls sent in the current summon pattern. It also selects the move path, and is reset when
    /// the pattern ends.
    /// </summary>
    private int bitBallMoveCounter;
    /// <summary>
    /// Index of the next summon-group child to spawn a finder at.
    /// </summary>
    private int finderCreateCount;

    /// <summary>
    /// Index of the next rocket fist to launch; reset at each rocket attack and when a super attack
    /// ends.
    /// </summary>
    private int rocketFistCurrentCount;

    /// <summary>
    /// While true, Update stops moving the rocket fists so they hold still during the super attack.
    /// </summary>
    private bool isSkillDamageState;
    #endregion
    #region TweenSetup
    /// <summary>
    /// Set once, when the intro's return tween ends. Later tweens that finish with all three flags
    /// false do nothing in TweenPositionComplete.
    /// </summary>
    private bool isCameraInPosTweenComplete;

    /// <summary>
    /// Leaves the tween disabled so it does not play on its own, and ties it to the scaled game
    /// clock. It names TweenPositionComplete as its finish callback on this object.
    /// </summary>
    private void TweenPositionInit()
    {
        mkDongTakTweenPosition.ignoreTimeScale = false;
        mkDongTakTweenPosition.eventReceiver = gameObject;
        mkDongTakTweenPosition.callWhenFinished = "TweenPositionComplete";
        mkDongTakTweenPosition.enabled = false;
    }


    #endregion

    #region Event
    /// <summary>
    /// Caches parts, sizes the intro sprites, places the boss off to the right and preloads the
    /// rocket fists and outliner.
    /// </summary>
    protected override void LateInit()
    {
        base.LateInit();
        attachPoint = GetComponent<tk2dSpriteAttachPoint>();

        // Reuses a tween already assigned, or adds one; both paths get the same setup.
        if (mkDongTakTweenPosition != null)
        {
            TweenPositionInit();
        }
        else
        {
            mkDongTakTweenPosition = gameObject.AddComponent<TweenPosition>() as TweenPosition;
            TweenPositionInit();
        }

        //bit ball assign.
        bitBallMovePathsList.Clear();
        // Every iTweenPath on this object becomes a bit ball path, in GetComponents order.
        iTweenPath[] paths = GetComponents<iTweenPath>();
        for (int i = 0; i < paths.Length; i++)
        {
            bitBallMovePathsList.Add(paths[i]);
        }
        //Intro Effects assign.
        if (blackSilhouette == null)
        {
            blackSilhouette = transform.FindChild(DONG_TAK_MK_BLACK).GetComponent<tk2dSprite>();
        }
        // High quality triples the silhouette, eyes and body sprite scales.
        if (Singleton<DataManager>.instance.GETGameQuality == LANVAREX.GAME_QUALITY.HighQuality)
        {
            blackSilhouette.scale = Vector3.one * SCALE_IN_SCENE;
        }

        if (eyesAnimator == null)
        {
            eyesAnimator = transform.FindChild(DONG_TAK_MK_EYES).GetComponent<tk2dSpriteAnimator>();
        }
        if (Singleton<DataManager>.instance.GETGameQuality == LANVAREX.GAME_QUALITY.HighQuality)
        {
            eyesAnimator.Sprite.scale = Vector3.one * SCALE_IN_SCENE;
        }
        eyesAnimator.gameObject.SetActive(false);
        if (Singleton<DataManager>.instance.GETGameQuality == LANVAREX.GAME_QUALITY.HighQuality)
        {
            GETSprite.scale = Vector3.one * SCALE_IN_SCENE;
        }
        dongTakBigFist = transform.FindChild(DONG_TAK_MK_BIF_FIST).gameObject;
        dongTakBigFistAnimator = dongTakBigFist.GetComponent<tk2dSpriteAnimator>();
        dongTakBigFist.SetActive(false);

        // Start point for the intro at x 20, y 2.25; the exit tween measures from here.
        transform.position = Vector3.right * 20f + Vector3.up * 2.25f;

        // Each successful load adds one inactive fist, so a failed load is skipped rather than
        // added.
        for (int i = 0; i < rocketMaxSummon; ++i)
        {
            GameObject tmpRocket = Immortal<ResourceManager>.instance.LoadPrefap(
                LANVAREX.TK2DResourcesPath.NpcStageFinalBossEffectPath +
                "DongTakMK_RocketFist");
            if (tmpRocket)
            {
                rocketFistList.Add(tmpRocket);
                rocketFistList[i].SetActive(false);
            }
        }
        // Loaded only once; it stays hidden until a rocket launches.
        if (rocketPunchOutLiner == null)
        {
            rocketPunchOutLiner = Immortal<ResourceManager>.instance.LoadPrefap(
                LANVAREX.TK2DResourcesPath.PublicCommonEffectPath + "Public_DongTakMKRocketPunchOutLiner");
            rocketPunchOutLiner.SetActive(false);
        }
    }

    /// <summary>
    /// Adds four state components to the FSM and registers their states with their actions. Both
    /// lists are filled in the same order so entries match by position.
    /// </summary>
    protected override void InitFsm()
    {
        base.InitFsm();

        this.FSM
         .AddState(LANVAREX.CharacterState.STATE_DONGTAKMK_BIGFISTATTACK,
             RootCharacterState(gameObject.AddComponent<DongTakMKBigFistAttackState>()))
         .AddState(LANVAREX.CharacterState.STATE_DONGTAKMK_LAZER,
            RootCharacterState(gameObject.AddComponent<DongTakMKLazerAttackState>()))
         .AddState(LANVAREX.CharacterState.STATE_DONGTAKMK_ROCKETATTACK,
                    RootCharacterState(gameObject.AddComponent<DongTakMKRocketAttackState>()))
         .AddState(LANVAREX.CharacterState.STATE_BOSS_DIE,
                    RootCharacterState(gameObject.AddComponent<DongTakMKDieState>()));
        playerStates.Add(LANVAREX.CharacterState.STATE_DONGTAKMK_BIGFISTATTACK);
        playerStates.Add(LANVAREX.CharacterState.STATE_DONGTAKMK_LAZER);
        playerStates.Add(LANVAREX.CharacterState.STATE_DONGTAKMK_ROCKETATTACK);
        playerStates.Add(LANVAREX.CharacterState.STATE_BOSS_DIE);

        playerActions.Add(LANVAREX.CharacterAction.ACTION_DONGTAKMK_BIGFISTATTACK);
        playerActions.Add(LANVAREX.CharacterAction.ACTION_DONGTAKMK_LAZER);
        playerActions.Add(LANVAREX.CharacterAction.ACTION_DONGTAKMK_ROCKETATTACK);
        playerActions.Add(LANVAREX.CharacterAction.ACTION_BOSS_DIE);

        this.RegisterState(playerStates.ToArray(), playerActions.ToArray());
    }
    #endregion
    #region BossIntroEvents
    /// <summary>
    /// Started by name with a single argument, so each intro step can choose its own delay.
    /// </summary>
    private IEnumerator WaitTimeAfterEvent(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        if (eventAction != null)
        {
            eventAction();
        }
    }

    /// <summary>
    /// Turns off body collision between player and NPC layers for the fight; DieEventStart turns it
    /// back on. The eyes step follows after 2 seconds.
    /// </summary>
    protected override void BossAppearedInEvent()
    {
        base.BossAppearedInEvent();
        Physics2D.IgnoreLayerCollision(
            LANVAREX.LayerNumber.PCBodyLayer,
            LANVAREX.LayerNumber.NPCBodyLayer,
            true);

        StartCoroutine(WAIT_TIME_AFTER_EVETN, 2f);
        eventAction = new System.Action(EyesEvent);
    }

    private void EyesEvent()
    {
        eyesAnimator.gameObject.SetActive(true);
        Immortal<AudioManager>.instance.PlaySound("DongTackMKEyes", false);
        eyesAnimator.Play();

        // When the eyes clip ends, the chain waits 1 second and then runs BlackSilhouetteEvent.
        eyesAnimator.AnimationCompleted = EyesEventComplete;
    }

    private void EyesEventComplete(tk2dSpriteAnimator sender, tk2dSpriteAnimationClip clip)
    {
        StartCoroutine(WAIT_TIME_AFTER_EVETN, 1f);
        eventAction = new System.Action(BlackSilhouetteEvent);
    }

    /// <summary>
    /// Sets the body color to white and fades the silhouette over 2 seconds; the fade calls
    /// BlackSilhouetteEventComplete by name.
    /// </summary>
    private void BlackSilhouetteEvent()
    {
        GETColor = Color.white;
        TK2DHelper.SpriteSubAlpha(blackSilhouette, 2f, BLACK_SILHOUETTE_EVENT_COMPLETE, true);
    }

    private void BlackSilhouetteEventComplete() // Invoke From alphaFade.
    {
        // Cancels any further invoke of this method before the silhouette object is destroyed.
        CancelInvoke(BLACK_SILHOUETTE_EVENT_COMPLETE);
        Destroy(blackSilhouette.gameObject);

        eyesSmoothDestroy();
    }

    /// <summary>
    /// Removes the eyes, reverts the boss state and starts the shaking exit tween to the right.
    /// Final x is current x plus the camera's X line length plus 2; from x 20 with a length of 10
    /// it ends at 32.
    /// </summary>
    private void eyesSmoothDestroy()
    {
        Destroy(eyesAnimator.gameObject);

        Action(LANVAREX.CharacterAction.ACTION_BOSS_REVERT);

        float fixedXPos = Immortal<InGamePlayManager>.instance.GETCamera.GETLineLengthForResolution(LANVAREX.CameraResolutionDir.Dir_X);
        Vector3 mkDongTakBeginPos = transform.position;
        Vector3 mkDongTakFinalPos = Vector3.right * (transform.position.x + fixedXPos + 2f) + Vector3.up * transform.position.y;

        // Set before the tween starts so its completion takes the hide branch in
        // TweenPositionComplete.
        isHideStateInCamera = true;
        Immortal<InGamePlayManager>.instance.GETCamera.CameraShakeStart(LANVAREX.CameraShakeType.Vertical, true);
        Immortal<AudioManager>.instance.PlaySound("DongTackMKIntroScene", true);
        NGUIHelper.SetTweenPosition(mkDongTakTweenPosition, mkDongTakBeginPos, mkDongTakFinalPos, tweenMoveSpeed);
    }

    /// <summary>
    /// Branch order matters. The stand-move pattern is checked first, then the end of the exit
    /// tween, then the first arrival in view.
    /// </summary>
    private void TweenPositionComplete()
    {
        if (isMovePattern)
        {
            MoveAfterWait();
        }
        else if (isHideStateInCamera) //카메라 밖으로 벗어난 무적상태.
        {
            isHideStateInCamera = false;
            playerYPos = Immortal<InGamePlayManager>.instance.GetPlayer.transform.position.y;
            if (Singleton<DataManager>.instance.GETGameQuality == LANVAREX.GAME_QUALITY.HighQuality)
            {
                // High quality gives body scale 2; otherwise scale 5.
                GETAnimator.Sprite.scale = Vector3.one * (SCALE_IN_SCENE - 1);
            }
            else
            {
                GETAnimator.Sprite.scale = Vector3.one * (SCALE_IN_SCENE + 2);
            }
            // Started by name so HideAfterShowDelay can stop itself by name.
            StartCoroutine(HIDE_AFTER_SHOW_DELAY);
        }
        else if (!isCameraInPosTweenComplete)
        {
            isCameraInPosTweenComplete = true;
            Immortal<AudioManager>.instance.StopSound("DongTackMKIntroScene");
            Immortal<InGamePlayManager>.instance.GETCamera.CameraShakeStop(0.01f);
            FinalBossPanelEvent();

            // Recorded so DieAfterRevertBaseMove can return here. The move bounds are then made
            // absolute around this x.
            gameStartPosInMainGame = transform.position.x;
            mkDongTakleftMoveRange = transform.position.x - mkDongTakleftMoveRange;
            mkDongTakrightMoveRange = transform.position.x + mkDongTakrightMoveRange;
            //이 작업이 본격적인 보스전의 개시.
        }
    }

    /// <summary>
    /// Waits, then tweens from the current x to hideAfterShowXPos at the camera's y. The hide flag
    /// is already cleared, so this tween's finish reaches the first-arrival branch.
    /// </summary>
    private IEnumerator HideAfterShowDelay()
    {
        yield return new WaitForSeconds(hideAfterShowDelayInScene);

        float fixedYPos = Immortal<InGamePlayManager>.instance.GETCamera.GETFinalCalcPos.y;
        Vector3 beginPos = Vector3.right * transform.position.x + Vector3.up * fixedYPos;
        Vector3 mkFinalPos = Vector3.right * hideAfterShowXPos + Vector3.up * fixedYPos;
        NGUIHelper.SetTweenPosition(mkDongTakTweenPosition, beginPos, mkFinalPos, tweenMoveSpeed);
        StopCoroutine(HIDE_AFTER_SHOW_DELAY);
    }

    #endregion
    #region GameStart
    /// <summary>
    /// Starts the patrol. It is called again after a super attack ends.
    /// </summary>
    protected override void BossGameStartAction()
    {
        base.BossGameStartAction();
        LeftBetweenRightMove();
    }
    #endregion

    #region Skill(Super)
    //skill effect!
    protected override void receiveSuperAttack(Color changeColor)
    {
        // Tints each rocket fist and the big fist, when visible, with the given color.
        if (rocketFistList != null && rocketFistList.Count > 0)
        {
            for (int i = 0; i < rocketFistList.Count; ++i)
            {
                if (rocketFistList[i] != null && rocketFistList[i].GetComponent<tk2dSpriteAnimator>() != null)
                {
                    rocketFistList[i].GetComponent<tk2dSpriteAnimator>().Sprite.color = changeColor;
                }
            }
        }
        if (dongTakBigFist != null && dongTakBigFist.activeSelf)
        {
            dongTakBigFistAnimator.Sprite.color = changeColor;
        }
    }

    /// <summary>
    /// Hides the outliner; called by the super attack handlers and when the outliner's scale tween
    /// ends.
    /// </summary>
    private void DeactiveRocketPunchOutLiner()
    {
        if (rocketPunchOutLiner != null)
        {
            rocketPunchOutLiner.SetActive(false);
        }
    }

    /// <summary>
    /// Clearing isMovePattern means a stand-move tween that finishes later will not call
    /// MoveAfterWait. Fist animations are paused, not hidden, until the attack ends.
    /// </summary>
    protected override void ReceiveSuperAttackBegin()
    {
        DeactiveRocketPunchOutLiner();
        isSkillDamageState = true;
        isMovePattern = false;

        if (rocketFistList != null && rocketFistList.Count > 0)
        {
            for (int i = 0; i < rocketFistList.Count; ++i)
            {
                if (rocketFistList[i] != null && rocketFistList[i].GetComponent<tk2dSpriteAnimator>() != null)
                {
                    rocketFistList[i].GetComponent<tk2dSpriteAnimator>().Pause();
                }
            }
        }
        if (dongTakBigFist != null && dongTakBigFist.activeSelf)
        {
            dongTakBigFistAnimator.Pause();
        }
        base.ReceiveSuperAttackBegin();
    }
    /// <summary>
    /// Resets the fist index and restores, resumes and hides every fist and the big fist. After the
    /// base handling it restarts the patrol.
    /// </summary>
    protected override void ReceiveSuperAttackEnd(bool isStopSkill = true)
    {
        DeactiveRocketPunchOutLiner();
        isSkillDamageState = false;
        rocketFistCurrentCount = 0;
        if (rocketFistList != null && rocketFistList.Count > 0)
        {
            for (int i = 0; i < rocketFistList.Count; ++i)
            {
                if (rocketFistList[i] != null && rocketFistList[i].GetComponent<tk2dSpriteAnimator>() != null)
                {
                    rocketFistList[i].GetComponent<tk2dSpriteAnimator>().Sprite.color = Color.white;
                    rocketFistList[i].GetComponent<tk2dSpriteAnimator>().Resume();
                    rocketFistList[i].SetActive(false);
                }
            }
        }
        if (dongTakBigFist != null && dongTakBigFist.activeSelf)
        {
            dongTakBigFistAnimator.Sprite.color = Color.white;
            dongTakBigFistAnimator.Resume();
            dongTakBigFist.SetActive(false);
        }

        base.ReceiveSuperAttackEnd(isStopSkill);

        BossGameStartAction();
    }

    #endregion

    #region Move
    /// <summary>
    /// Stops both patrol coroutines by name so only one runs. It heads right when left of the right
    /// bound, otherwise left.
    /// </summary>
    private void LeftBetweenRightMove()
    {
        StopCoroutine(LEFT_STAND_MOVE);
        StopCoroutine(RIGHT_STAND_MOVE);
        if (transform.position.x < mkDongTakrightMoveRange)
        {
            StartCoroutine(RIGHT_STAND_MOVE);
        }
        else
        {
            StartCoroutine(LEFT_STAND_MOVE);
        }
    }
    /// <summary>
    /// Moves right at mkDongTakmoveSpeed units per second and hands off to LeftStandMove at the
    /// bound. At speed 5 and 60 frames per second that is about 0.083 per frame, so a 0.6-wide
    /// range takes about 0.12 seconds per leg. It exits early while the stand-move pattern is
    /// active.
    /// </summary>
    private IEnumerator RightStandMove()
    {
        while (transform.position.x < mkDongTakrightMoveRange)
        {
            if (!MovePatternPlayConfirm())
            {
                transform.position = transform.position + Vector3.right * mkDongTakmoveSpeed * Time.deltaTime;
                yield return null;
            }
            else
            {
                yield break;
            }
        }

        StartCoroutine(LEFT_STAND_MOVE);
    }

    /// <summary>
    /// Mirror of RightStandMove: moves left to the left bound, then starts the rightward leg.
    /// </summary>
    private IEnumerator LeftStandMove()
    {
        while (transform.position.x > mkDongTakleftMoveRange)
        {
            if (!MovePatternPlayConfirm())
            {
                transform.position = transform.position - Vector3.right * mkDongTakmoveSpeed * Time.deltaTime;
                yield return null;
            }
            else
            {
                yield break;
            }
        }

        StartCoroutine(RIGHT_STAND_MOVE);
    }

    /// <summary>
    /// True while the stand-move pattern owns the boss position, which makes both patrol loops
    /// quit.
    /// </summary>
    private bool MovePatternPlayConfirm()
    {
        if (isMovePattern)
        {
            return true;
        }
        return false;
    }

    #endregion
    #region Action
    /// <summary>
    /// Table codes: 0 laser, 1 bit ball summon, 2 big fist, 3 stand move, 4 rocket punch. Weights
    /// 30, 20, 20, 10 and 20 add 100 entries before the mixed list from PatternTableMixed is
    /// appended.
    /// </summary>
    protected override void RandomPatternTableSetup()
    {
        base.RandomPatternTableSetup();
        for (int i = 0; i < laserAttackPercentage; ++i)
        {
            GETPatternList.Add(0);
        }

        for (int i = 0; i < summonNPCPercentage; ++i)
        {
            GETPatternList.Add(1);
        }

        for (int i = 0; i < flindersAttackPercentage; ++i)
        {
            GETPatternList.Add(2);
        }

        for (int i = 0; i < standMovePercentage; ++i)
        {
            GETPatternList.Add(3);
        }

        for (int i = 0; i < rocketPunchPercentage; ++i)
        {
            GETPatternList.Add(4);
        }
        GETPatternList.AddRange(PatternTableMixed(GETPatternList, 5));
    }

    /// <summary>
    /// Runs the pattern at patternCounter. Codes 3 and 4 leave GETCurrentBossAttackIndex unchanged,
    /// and any unknown code falls back to the laser.
    /// </summary>
    protected override void AutoStateMachine()
    {
        base.AutoStateMachine();

        switch (GETPatternList[patternCounter])
        {
            case 0:
                {
                    GETCurrentBossAttackIndex = 2;
                    LazerAttack();
                    break;
                }
            case 1:
                {
                    GETCurrentBossAttackIndex = 0;
                    // The first call comes after bitBallSummonTime and repeats at the same
                    // interval. With 1 second, balls go out at 1, 2 and 3 seconds, and the call at
                    // 4 seconds ends the pattern.
                    InvokeRepeating(BITBALL_ATTACK, bitBallSummonTime, bitBallSummonTime);
                    break;
                }
            case 2:
                {
                    GETCurrentBossAttackIndex = 1;
                    BigFistAttack();
                    break;
                }
            case 3:
                {
                    StopCoroutine(LEFT_STAND_MOVE);
                    StopCoroutine(RIGHT_STAND_MOVE);

                    // Set before the tween starts so its finish goes to MoveAfterWait; stopping
                    // the patrol first keeps it from moving the boss during the tween.
                    isMovePattern = true;
                    MoveDongTakMK();
                    break;
                }
            case 4:
                {
                    RocketPunchAttack();
                    break;
                }
            default:
                {
                    GETCurrentBossAttackIndex = 2;
                    LazerAttack();
                    break;
                }

        }
    }

    protected override void PlaySoundFromDamagedRoutine()
    {
        Immortal<AudioManager>.instance.PlaySound("DongTakMKDamage", false);
        base.PlaySoundFromDamagedRoutine();
    }

    #region BitBall Summon
    /// <summary>
    /// Skips the summon action when already in the summon state, so repeated calls do not restart
    /// it.
    /// </summary>
    private void PlaySummon()
    {
        Immortal<AudioManager>.instance.PlaySound("DongTakMKVoice01", false);
        if (GETCurrentState != LANVAREX.CharacterState.STATE_BOSS_SUMMON)
        {
            Action(LANVAREX.CharacterAction.ACTION_BOSS_SUMMON);
        }
    }

    private void BitBallAttack()
    {
        // A call after three balls ends the pattern: it resets the counter, stops the repeating
        // invoke and starts the revert.
        if (bitBallMoveCounter >= BIT_BALL_SUMMON_MAX_COUNT)
        {
            bitBallMoveCounter = 0;
            CancelInvoke(BITBALL_ATTACK);
            SetRevertStartPos(bitBallDelay, 1f);
            return;
        }

        PlaySummon();

        // If no attach point has that name, the previous show position is kept.
        for (int i = 0, max = attachPoint.attachPoints.Count; i < max; ++i)
        {
            if (attachPoint.attachPoints[i].name == BITBALL_SUMMON_POS)
            {
                bitBallShowPos = attachPoint.attachPoints[i].position;
                break;
            }
        }
        GameObject bitBall = null;
        EffectDamageBase damageBase = null;
        int finderDamage = GETStatInfo.GETAttackDamage();
        // Below three stored balls, a new one is made and stored. Otherwise the first inactive
        // stored ball is reused, and if all are active an extra ball is made without being stored.
        if (bitBallList != null && bitBallList.Count < BIT_BALL_SUMMON_MAX_COUNT)
        {
            damageBase = Immortal<EffectManager>.instance.ShowDamageEffect("DongTakMK_BitBall",
                bitBallShowPos, 1f);
            damageBase.SetDamage(finderDamage);
            bitBall = damageBase.gameObject;
            bitBallList.Add(bitBall);
            BitBallTweenEventSend(bitBall);
        }
        else
        {
            for (int i = 0, max = bitBallList.Count; i < max; ++i)
            {
                if (bitBallList[i].activeSelf == false)
                {
                    bitBall = bitBallList[i];
                    bitBall.SetActive(true);
                    bitBall.transform.position = bitBallShowPos;
                    BitBallTweenEventSend(bitBall);
                    return;
                }
            }


            damageBase = Immortal<EffectManager>.instance.ShowDamageEffect("DongTakMK_BitBall",
                bitBallShowPos, 1f);
            damageBase.SetDamage(finderDamage);
            bitBall = damageBase.gameObject;
            BitBallTweenEventSend(bitBall);
        }
    }

    /// <summary>
    /// The target is node 1 of the path at bitBallMoveCounter, offset by the show position, so
    /// calls 0, 1 and 2 use paths 0, 1 and 2.
    /// </summary>
    private void BitBallTweenEventSend(GameObject bitBall)
    {
        if (bitBall)
        {
            int damage = GETStatInfo.GETAttackDamage();
            bitBall.GetComponent<BitBallBehavior>().BitBallMoveEvent(this, bitBallShowPos,
                (bitBallMovePathsList[bitBallMoveCounter].nodes[1] + bitBallShowPos), damage);
            bitBallMoveCounter++;
        }
    }
    #endregion

    #region Laser
    private void PlayLazer()
    {
        Immortal<AudioManager>.instance.PlaySound("DongTakMKVoice01", false);
        Immortal<AudioManager>.instance.PlaySound("DongTackMKLaser", false);
        Action(LANVAREX.CharacterAction.ACTION_DONGTAKMK_LAZER);
    }

    /// <summary>
    /// The laser effect becomes a child at local zero so it moves with the boss; when its clip
    /// ends, the explosions start.
    /// </summary>
    private void LazerAttack()
    {
        PlayLazer();
        lazer = Immortal<EffectManager>.instance.ShowEffect("DongTakMK_Lazer",
            Vector3.zero, null, LaserAttackComplete);
        NGUITools.NotInstantiateAddChild(gameObject, lazer, Vector3.zero);
    }

    /// <summary>
    /// Hides the laser effect before the explosion sweep.
    /// </summary>
    private void LaserAttackComplete(tk2dSpriteAnimator scripter, tk2dSpriteAnimationClip clip)
    {
        ResourceManager.HidePoolItem(lazer);
        StartCoroutine(EXPLOSION_EVENT);
    }
    #endregion

    #region Explosion
    /// <summary>
    /// Places explosionCounter + 1 explosions, because the loop runs while the count is at most
    /// explosionCounter. The step is the camera X line length divided by the counter. With length
    /// 10 and counter 10, x runs 9, 8 down to -1: 11 explosions 0.1 seconds apart.
    /// </summary>
    private IEnumerator ExplosionEvent()
    {
        float verticalLength = Immortal<InGamePlayManager>.instance.GETCamera
            .GETLineLengthForResolution(LANVAREX.CameraResolutionDir.Dir_X);

        float fixedBG1 = verticalLength / explosionCounter;

        int explosionCounterMaxCount = 0;

        while (explosionCounterMaxCount <= explosionCounter)
        {
            int lazerDamage = GETStatInfo.GETAttackDamage();
            EffectDamageBase explosion = Immortal<EffectManager>.instance.ShowDamageEffect(
                "Public_NewExplosion", Vector3.zero);
            explosion.SetDamage(lazerDamage);
            verticalLength -= fixedBG1;
            explosion.transform.position = (Vector3.right * verticalLength + Vector3.up * playerYPos);
            explosionCounterMaxCount++;
            yield return new WaitForSeconds(explosionBetweenTime);
        }

        // The revert starts only after the last explosion.
        SetRevertStartPos(lazerAttackDelay, 1f);
    }
    #endregion

    #region BigFist

    private void PlayBigFistAttack()
    {
        Immortal<AudioManager>.instance.PlaySound("DongTakMKVoice02", false);
        // Plays the body action with BigFistComplete at its end and FistShowTrigger on each frame
        // event.
        Action(LANVAREX.CharacterAction.ACTION_DONGTAKMK_BIGFISTATTACK,
            BigFistComplete, FistShowTrigger);
    }
    private void BigFistAttack()
    {
        PlayBigFistAttack();
    }

    private void BigFistComplete(tk2dSpriteAnimator scripter, tk2dSpriteAnimationClip clip)
    {
        SetRevertStartPos(bigFistAttackDelay, 0f);
    }

    /// <summary>
    /// Frame events: "On" shows the big fist with a sound and shake, "Off" hides it, and
    /// "CreateFinder" queues finders across the summon group.
    /// </summary>
    private void FistShowTrigger(tk2dSpriteAnimator scripter, tk2dSpriteAnimationClip clip, int frame)
    {
        if (clip.frames[frame].eventInfo == FIST_ON)
        {
            Immortal<AudioManager>.instance.PlaySound("BlueDragonFireBoom", false);
            PlayBossCameraShake(LANVAREX.CameraShakeType.Vertical);

            dongTakBigFist.SetActive(true);
            dongTakBigFistAnimator.PlayFromFrame(DONG_TAK_MK_BIF_FIST, 0);
        }
        else if (clip.frames[frame].eventInfo == FIST_OFF)
        {
            dongTakBigFist.SetActive(false);
        }
        else if (clip.frames[frame].eventInfo == CREATE_FINDER)
        {
            Transform summonGroup = GETSummonNPC(true);
            if (finderCreateTimeList == null)
            {
                finderCreateTimeList = new List<float>();
            }
            // Starts each summon with three equal delays; CreateFinder extends the list for larger
            // groups.
            finderCreateTimeList.Clear();
            finderCreateTimeList.Add(flindersSummonDelay);
            finderCreateTimeList.Add(flindersSummonDelay);
            finderCreateTimeList.Add(flindersSummonDelay);
            StartCoroutine(CREATE_FINDER, summonGroup);
        }
    }

    /// <summary>
    /// Spawns one finder per run, then starts a fresh run for the next child. It stops and resets
    /// the index once every child has one. With 5 children, the three-entry delay list grows to 5.
    /// </summary>
    private IEnumerator CreateFinder(Transform summonGroup)
    {
        if (finderCreateCount == summonGroup.childCount)
        {
            finderCreateCount = 0;
            StopCoroutine(CREATE_FINDER);
            yield break;
        }
        if (finderCreateCount == finderCreateTimeList.Count)
        {
            finderCreateTimeList.Add(flindersSummonDelay);
        }
        yield return new WaitForSeconds(finderCreateTimeList[finderCreateCount]);

        bool isMove = false;

        PCBehavior pcBehavior = Immortal<InGamePlayManager>.instance.GetPlayer;
        PCStatInfo pcStatInfo = Immortal<InGamePlayManager>.instance.GetPlayerInfo;

        // Finders are told not to move only when the player exists and has no health left.
        if (pcBehavior && pcStatInfo)
        {
            if (pcStatInfo.GetHealth <= 0)
            {
                isMove = false;
            }
            else
            {
                isMove = true;
            }
        }
        else
        {
            isMove = true;
        }

        GameObject finderDust = Immortal<EffectManager>.instance.ShowEffect("DongTakMK_FinderDust",
           summonGroup.GetChild(finderCreateCount).position, 1f, isMove);

        // Adds FinderBehavior if missing and initializes it either way, so reused effects are
        // reset.
        if (finderDust.GetComponent<FinderBehavior>() == null)
        {
            finderDust.AddComponent<FinderBehavior>().InitFinderInfo();
        }
        else
        {
            finderDust.GetComponent<FinderBehavior>().InitFinderInfo();
        }
        finderCreateCount++;
        StartCoroutine(CREATE_FINDER, summonGroup);
    }

    #endregion

    #region Dong Tak MK Move

    /// <summary>
    /// Opens the boss to damage and tweens it to setStandPatternXPos at its current height.
    /// </summary>
    private void MoveDongTakMK()
    {
        isBossDamagePossibleState = true;

        Vector3 mkDongTakFinalPos = Vector3.right * setStandPatternXPos + Vector3.up * transform.position.y;
        NGUIHelper.SetTweenPosition(mkDongTakTweenPosition, transform.position, mkDongTakFinalPos, setStandPatternMoveSpeed);
    }

    /// <summary>
    /// Ends the stand pattern. The wait, the revert speed and the extra true flag go to
    /// SetRevertStartPos.
    /// </summary>
    private void MoveAfterWait()
    {
        isMovePattern = false;
        SetRevertStartPos(setStandPatternMoveCompleteWaitTime, setStandPatternRevertSpeed, true);
    }

    #endregion

    #region RocketPunch

    /// <summary>
    /// Resets the fist index and stops the patrol. Each frame event of the body action starts the
    /// big fist ready clip.
    /// </summary>
    private void RocketPunchAttack()
    {
        Immortal<AudioManager>.instance.PlaySound("DongTakMKVoice02", false);
        rocketFistCurrentCount = 0;
        StopCoroutine(RIGHT_STAND_MOVE);
        StopCoroutine(LEFT_STAND_MOVE);

        Action(LANVAREX.CharacterAction.ACTION_DONGTAKMK_ROCKETATTACK, null, RocketPunchAttackTrigger);

    }

    /// <summary>
    /// Restarts the ready clip from frame 0 and rebinds its event and end callbacks for this
    /// attack.
    /// </summary>
    private void RocketPunchAttackTrigger(tk2dSpriteAnimator scripter, tk2dSpriteAnimationClip clip, int frame)
    {
        dongTakBigFist.SetActive(true);
        dongTakBigFistAnimator.PlayFromFrame("DongTakMK_RocketPunchReady", 0);
        dongTakBigFistAnimator.AnimationEventTriggered = RocketPunchReadyTrigger;
        dongTakBigFistAnimator.AnimationCompleted = RocketPunchReadyComplete;
    }

    /// <summary>
    /// "CameraShake" plays a sound and shakes the camera. "RocketOn" launches the next fist at (7,
    /// 2.6) with the outliner one unit to its right, at scale 1, tweening over 0.4 seconds.
    /// </summary>
    private void RocketPunchReadyTrigger(tk2dSpriteAnimator scripter, tk2dSpriteAnimationClip clip, int frame)
    {
        if (clip.frames[frame].eventInfo == "CameraShake")
        {
            Immortal<AudioManager>.instance.PlaySound("BlueDragonFireBoom", false);
            PlayBossCameraShake(LANVAREX.CameraShakeType.Vertical);
        }
        else if (clip.frames[frame].eventInfo == "RocketOn")
        {
            //공중 각종 포물선의 시작점

            // DongTakMK_RocketFist 
            Vector3 rocketBeginEffetPos = Vector3.right * 7f + Vector3.up * 2.6f;

            Vector3 outLinerBeginPos = Vector3.right * (rocketBeginEffetPos.x + 1f) + Vector3.up * rocketBeginEffetPos.y;

            if (rocketPunchOutLiner != null)
            {
                rocketPunchOutLiner.transform.position = outLinerBeginPos;
                rocketPunchOutLiner.transform.localScale = Vector3.one;
                rocketPunchOutLiner.SetActive(true);
                TweenScale tweenScale = rocketPunchOutLiner.GetComponent<TweenScale>();
                tweenScale.eventReceiver = gameObject;
                // When the scale tween finishes, RocketPunchOutLinerEndEvent hides the outliner.
                tweenScale.callWhenFinished = "RocketPunchOutLinerEndEvent";
                NGUIHelper.SetTweenScale(tweenScale, tweenScale.from, tweenScale.to, 0.4f);
            }


            rocketFistList[rocketFistCurrentCount].transform.position = rocketBeginEffetPos;
            rocketFistList[rocketFistCurrentCount].SetActive(true);
            Immortal<AudioManager>.instance.PlaySound("YuPoFlying", false);
            // Advances to the next fist; Update then moves launched fists left.
            rocketFistCurrentCount++;
        }
    }

    private void RocketPunchOutLinerEndEvent()
    {
        DeactiveRocketPunchOutLiner();
    }

    /// <summary>
    /// If fists remain, waits and replays the ready clip; otherwise hides the big fist and reverts,
    /// with the same delay as the big fist attack.
    /// </summary>
    private void RocketPunchReadyComplete(tk2dSpriteAnimator scripter, tk2dSpriteAnimationClip clip)
    {
        if (rocketFistCurrentCount < rocketFistList.Count)
        {
            StartCoroutine("rocketPunchBetweenWait");
        }
        else
        {
            dongTakBigFist.SetActive(false);
            SetRevertStartPos(bigFistAttackDelay, 0f);
        }
    }

    /// <summary>
    /// Replays from frame 2, skipping the clip's first two frames, and rebinds the callbacks for
    /// the next launch.
    /// </summary>
    private IEnumerator rocketPunchBetweenWait()
    {
        yield return new WaitForSeconds(rocketPunchBetweenWaitTime);
        dongTakBigFistAnimator.PlayFromFrame("DongTakMK_RocketPunchReady", 2);
        dongTakBigFistAnimator.AnimationEventTriggered = RocketPunchReadyTrigger;
        dongTakBigFistAnimator.AnimationCompleted = RocketPunchReadyComplete;
    }

    #endregion

    #endregion

    #region Update
    /// <summary>
    /// Moves each active fist left at rocketMoveSpeed units per second. A fist at x -3 or less is
    /// hidden but still moved that frame. This stops while dead or during a super attack.
    /// </summary>
    protected override void Update()
    {
        base.Update();
        if (!DieConfirm() && rocketFistList != null && rocketFistList.Count > 0 && !isSkillDamageState)
        {
            for (int i = 0; i < rocketFistList.Count; ++i)
            {
                if (rocketFistList[i].activeSelf)
                {
                    if (rocketFistList[i].transform.position.x <= -3f)
                    {
                        rocketFistList[i].SetActive(false);
                    }
                    rocketFistList[i].transform.position += Vector3.left * rocketMoveSpeed * Time.deltaTime;
                }
            }
        }
    }
    #endregion

    #region DieEvent
    /// <summary>
    /// Restarts the patrol before the base revert handling.
    /// </summary>
    protected override void RevertComplete()
    {
        LeftBetweenRightMove();
        base.RevertComplete();
    }

    /// <summary>
    /// Active fists get gravity scale 5 and trigger colliders, both theirs and their "GameObject"
    /// child's, so they fall without blocking. Player and NPC body collision is restored and the
    /// big fist hidden.
    /// </summary>
    protected override void DieEventStart()
    {
        if (rocketFistList != null)
        {
            for (int i = 0; i < rocketFistList.Count; i++)
            {
                if (rocketFistList[i] != null && rocketFistList[i].activeSelf)
                {
                    if (rocketFistList[i].GetComponent<Rigidbody2D>() == null)
                    {
                        rocketFistList[i].AddComponent<Rigidbody2D>().gravityScale = 5f;
                    }
                    else
                    {
                        rocketFistList[i].GetComponent<Rigidbody2D>().gravityScale = 5f;
                    }

                    if (rocketFistList[i].GetComponent<BoxCollider2D>() != null)
                    {
                        rocketFistList[i].GetComponent<BoxCollider2D>().isTrigger = true;
                    }

                    Transform rocketCollider = rocketFistList[i].transform.FindChild("GameObject");

                    if (rocketCollider != null && rocketCollider.GetComponent<BoxCollider2D>() != null)
                    {
                        rocketCollider.GetComponent<BoxCollider2D>().isTrigger = true;
                    }
                }

            }
        }


        Physics2D.IgnoreLayerCollision(
            LANVAREX.LayerNumber.PCBodyLayer,
            LANVAREX.LayerNumber.NPCBodyLayer,
            false);

        if (dongTakBigFist && dongTakBigFist.activeSelf)
        {
            dongTakBigFist.SetActive(false);
        }

        Immortal<InGamePlayManager>.instance.GETGameClearEvent = true;
        Immortal<InGamePlayManager>.instance.GETIsBossGameStart = false;

        base.DieEventStart();

        //여기서 본진 끝까지 이동한다음 start이벤트 호출.

        StartCoroutine("DieAfterRevertBaseMove");
    }

    /// <summary>
    /// Moves right at 3 units per second until reaching the recorded start x, then plays the base
    /// die event. If the boss is already at or past that x, it plays at once.
    /// </summary>
    private IEnumerator DieAfterRevertBaseMove()
    {
        //타일 정상화 시도.

        Immortal<MapManager>.instance.FinalBossAlphaEventEnd();

        if (transform.position.x < gameStartPosInMainGame)
        {
            while (transform.position.x < gameStartPosInMainGame)
            {
                transform.position = transform.position + Vector3.right * 3f * Time.deltaTime;
                yield return null;
            }
        }


        base.DieEventPlay();
    }

    /// <summary>
    /// Left empty so the base die event runs only from DieAfterRevertBaseMove, after the move back.
    /// </summary>
    protected override void DieEventPlay()
    {
    }

    #endregion
}
