/*
 * Holds the gameplay state of one scene that other scripts read and write: flags for boss, dash,
 * lock-on, sound and skill events, references to the player, weapon, stat info, boss and camera,
 * and the running score and money. Several getters resolve their value on first read and cache it,
 * from DataManager, from scene objects found by name, or from the player or boss components.
 * GameSwitchReset clears flags and counters. ReleaseObjectFromMemory tears down the boss and
 * player objects and then this component, whose OnDestroy forces a collection and unloads unused
 * assets.
 */
using UnityEngine;
using LANVAREX;

public class InGamePlayManager : Immortal<InGamePlayManager>
{
    private bool isTutorial = false;
    /// <summary>
    /// Recomputed on every read from the TutorialAllClear value in DataManager: 0 gives true, any
    /// other value false; the field only keeps the last result.
    /// </summary>
    public bool GETIsTutorial
    {
        get
        {
            if(Singleton<DataManager>.instance.GetIntData(TutorialKey.TutorialAllClear) == 0)
            {
                isTutorial = true;
            }
            else
            {
                isTutorial = false;
            }
            return isTutorial;
        }
    }

    private int resullectionCounter = 0;
    public int GETResullectionCounter
    {
        get { return resullectionCounter; }
        set { resullectionCounter = value; }
    }

    private int currentInfinityWaveCount = 1;
    public int GETCurrentInfinityWaveCount 
    { 
        get { return currentInfinityWaveCount; } 
        set { currentInfinityWaveCount = value; }
    }

    /// <summary>
    /// Nullable so that null means not loaded yet; GameSwitchReset sets it back to null so the next
    /// read queries DataManager again.
    /// </summary>
    private StageInfo? currentStageInfo=null;
    public StageInfo GETCurrentStageInfo
    {
        get
        {
            if(currentStageInfo==null)
            {
                currentStageInfo = Singleton<DataManager>.instance.CurrentStageInfo();
                if(currentStageInfo == null)
                {
                    // A default StageInfo is stored so the cast below always has a value.
                    currentStageInfo = default(StageInfo);
                }
            }
            return (StageInfo)currentStageInfo;
        }
    }

    private bool isYupoDashAttackState = false;
    public bool GETIsYupoDashAttackState 
    { 
        get { return isYupoDashAttackState; }
        set { isYupoDashAttackState = value; }
    }

    private BossAimingTargetEvent aimEvent;
    public BossAimingTargetEvent GETAimEvent
    {
        get
        {
            // Uses an existing scene object named "AnimEvent" if it carries a
            // BossAimingTargetEvent; otherwise a new "AnimEvent" object with that component is
            // created, so this getter does not return null.
            if(aimEvent == null)
            {
                if (GameObject.Find("AnimEvent") != null)
                    aimEvent = GameObject.Find("AnimEvent").GetComponent<BossAimingTargetEvent>();

                if (aimEvent == null)
                    aimEvent = new GameObject("AnimEvent").AddComponent<BossAimingTargetEvent>();

            }
            return aimEvent;
        }
    }

    private bool isPcFlagEvent = false;
    public bool GETIsPlayerFlagEvent
    {
        get { return isPcFlagEvent; }
        set { isPcFlagEvent = value; }
    }

    private bool isPreventTheUseOfSkill = false;
    public bool GETIsPreventTheUseOfSkill
    {
        get { return isPreventTheUseOfSkill; }
        set { isPreventTheUseOfSkill = value; }
    }

    private bool isAllGameSoundStop = false;
    public bool GETIsAllGameSoundStop
    {
        get { return isAllGameSoundStop; }
        set { isAllGameSoundStop = value; }
    }

    private bool isLockOnPlaying = false;
    public bool GETIsLockOnPlaying
    {
        get { return isLockOnPlaying; }
        set { isLockOnPlaying = value; }
    }

    private bool isDashAttackState = false;
    public bool GETIsDashAttackState
    {
        get { return isDashAttackState; }
        set { isDashAttackState = value; }
    }

    private bool isBossSceneEvent = false;
    public bool GETIsBossSceneEvent
    {
        get { return isBossSceneEvent; }
        set { isBossSceneEvent = value; }
    }

    public bool GETIsBossGameStart { get; set; }
    public bool GETGameClearEvent { get; set; }

    private GameObject mBoss;
    public GameObject GETBoss { get { return mBoss; } }
    /// <summary>
    /// Write-only; assigning a new boss does not clear mBossBehavior, so GETBossBehavior keeps
    /// returning the cached component while it still exists.
    /// </summary>
    public GameObject SETBoss{ set { mBoss = value; } }

    private BossBehavior mBossBehavior;
    public BossBehavior GETBossBehavior {
        get {
            // Casting to bool uses Unity's object check, which is false for both a null and a
            // destroyed GameObject.
            if(mBossBehavior == null && (bool)GETBoss)
            {
                mBossBehavior = GETBoss.GetComponent<BossBehavior>();
            }
            return mBossBehavior;
        }
    }

    /// <summary>
    /// Lets BossBehavior remove its own objects first, then strips the attach point, unloads the
    /// sprite collection's textures, drops the animator's library reference and removes the
    /// animator and state root before destroying the boss object itself.
    /// </summary>
    public void BossObjectDestroy()
    {
        if(mBossBehavior != null)
        {
            mBossBehavior.AllObjectDestroy();
            Destroy(mBossBehavior);
        }
        if (mBoss != null)
        {
            if (mBoss.GetComponent<tk2dSpriteAttachPoint>() != null)
            {
                Destroy(mBoss.GetComponent<tk2dSpriteAttachPoint>());
            }

            if (mBoss.GetComponent<tk2dSprite>())
            {
                mBoss.GetComponent<tk2dSprite>().Collection.UnloadTextures();
            }

            if (mBoss.GetComponent<tk2dSpriteAnimator>().Library != null)
            {
                mBoss.GetComponent<tk2dSpriteAnimator>().Library = null;
            }

            if (mBoss.GetComponent<tk2dSpriteAnimator>() != null)
            {
                Destroy(mBoss.GetComponent<tk2dSpriteAnimator>());
            }

            if (mBoss.GetComponent<CharacterStateRoot>() != null)
            {
                Destroy(mBoss.GetComponent<CharacterStateRoot>());
            }

            Destroy(mBoss);
        }
    }




    public bool GETAllGameStateRun { get; set; }

    public bool GETIsSuperAttackState { get; set; }

    public Vector3 GETPlayerStartPos { get; set; }

    private PCBehavior mPlayerCharcter;
    public PCBehavior GetPlayer { get { return mPlayerCharcter; } }
    public PCBehavior SetPlayer { set { mPlayerCharcter = value; } }

    private PCWeaponBehavior mPlayerWeapon;
    public PCWeaponBehavior GetPlayerWeapon
    {
        get
        {
            // Resolved from the player's GETWeapon object on first read and cached until it is
            // destroyed.
            if(mPlayerWeapon == null && (bool)GetPlayer)
            {
                mPlayerWeapon = GetPlayer.GETWeapon.GetComponent<PCWeaponBehavior>();
            }
            return mPlayerWeapon;
        }
    }

    private PCStatInfo mPlayerInfo;
    public PCStatInfo GetPlayerInfo {
        get
        {
            if (mPlayerInfo == null && (bool)GetPlayer)
            {
                mPlayerInfo = GetPlayer.GETStatInfo;
            }
            return mPlayerInfo;
        }
        set
        {
            mPlayerInfo = value;
        }
    }

    /// <summary>
    /// Tears down stat info, then the player, then the weapon, with the same steps as
    /// BossObjectDestroy. It uses the cached fields rather than the lazy getters, so only
    /// references already stored are affected.
    /// </summary>
    public void PCObjectDestroy()
    {
        if(mPlayerInfo != null)
        {
            Destroy(mPlayerInfo);
        }
        if(mPlayerCharcter != null)
        {
            mPlayerCharcter.AllObjectDestroy();
            if (mPlayerCharcter.GetComponent<tk2dSpriteAttachPoint>() != null)
            {
                Destroy(mPlayerCharcter.GetComponent<tk2dSpriteAttachPoint>());
            }

            if (mPlayerCharcter.GetComponent<tk2dSprite>())
            {
                mPlayerCharcter.GetComponent<tk2dSprite>().Collection.UnloadTextures();
            }

            if (mPlayerCharcter.GetComponent<tk2dSpriteAnimator>().Library != null)
            {
                mPlayerCharcter.GetComponent<tk2dSpriteAnimator>().Library = null;
            }

            if (mPlayerCharcter.GetComponent<tk2dSpriteAnimator>() != null)
            {
                Destroy(mPlayerCharcter.GetComponent<tk2dSpriteAnimator>());
            }

            if (mPlayerCharcter.GetComponent<CharacterStateRoot>() != null)
            {
                Destroy(mPlayerCharcter.GetComponent<CharacterStateRoot>());
            }
            if(mPlayerCharcter!=null)
                Destroy(mPlayerCharcter);
        }
        if(mPlayerWeapon != null)
        {
            if (mPlayerWeapon.GetComponent<tk2dSpriteAttachPoint>() != null)
            {
                Destroy(mPlayerWeapon.GetComponent<tk2dSpriteAttachPoint>());
            }

            if (mPlayerWeapon.GetComponent<tk2dSprite>())
            {
                mPlayerWeapon.GetComponent<tk2dSprite>().Collection.UnloadTextures();
            }

            if (mPlayerWeapon.GetComponent<tk2dSpriteAnimator>().Library != null)
            {
                mPlayerWeapon.GetComponent<tk2dSpriteAnimator>().Library = null;
            }

            if (mPlayerWeapon.GetComponent<tk2dSpriteAnimator>() != null)
            {
                Destroy(mPlayerWeapon.GetComponent<tk2dSpriteAnimator>());
            }

            if(mPlayerWeapon.GetComponent<CharacterStateRoot>() != null)
            {
                Destroy(mPlayerWeapon.GetComponent<CharacterStateRoot>());
            }
            if (mPlayerWeapon != null)
                Destroy(mPlayerWeapon);
        }
    }

    private CameraController mCamera;
    public CameraController GETCamera
    {
        get
        {
            // Found by the object name "tk2dCamera"; if that object is absent the field stays null
            // and the next read searches again. SetCamara replaces the cached value directly.
            if(mCamera == null)
            {
                GameObject obj = GameObject.Find("tk2dCamera");
                if(obj != null)
                {
                    mCamera = obj.GetComponent<CameraController>();
                }
            }
            return mCamera;
        }
    }
    public CameraController SetCamara { set { mCamera = value; } }

    private MonoBehaviour UseLockOnNPC;
    public MonoBehaviour GETUseLockOnNPC
    {
        get { if (UseLockOnNPC == null) return null; return UseLockOnNPC; }
    }

    public void SetUseLockOnNPC(MonoBehaviour lockOnNPC) { UseLockOnNPC = lockOnNPC; }

    //=======================================================================================================
    // 게임 스코어 및 머니 
    //=======================================================================================================
    private int miScore = 0;
    private int miMoney = 0;

    public void ScoreMoneyReset()
    {
        miScore = 0;
        miMoney = 0;
    }

    /// <summary>
    /// The setter adds rather than assigns: with Score at 100, Score = 50 leaves 150. Use SetScore
    /// to assign an absolute value.
    /// </summary>
    public int Score
    {
        set { miScore += value; }
        get { return miScore; }
    }
    public void SetScore(int score = 0) { miScore = score; }

    /// <summary>
    /// Additive like Score; SetMoney assigns and ScoreMoneyReset zeroes both.
    /// </summary>
    public int Money
    {
        set { miMoney += value; }
        get { return miMoney; }
    }
    public void SetMoney(int money = 0) { miMoney = money; }

    public int RushCount { get; set; }
    //=======================================================================================================

    protected override void AwakeInit()
    {
        // Set before the base initialisation runs.
        isUseDontDestroyOption = false;
        base.AwakeInit();
    }
    
    /// <summary>
    /// 게임 강제종료시 BOSS 관련 스위치값 초기화
    /// </summary>
    public void GameSwitchReset()
    {
        isLockOnPlaying = false;
        isDashAttackState = false;
        isBossSceneEvent = false;
        GETIsBossGameStart = false;
        GETGameClearEvent = false;
        GETAllGameStateRun = false;
        GETIsSuperAttackState = false;

        isAllGameSoundStop = false;

        isPreventTheUseOfSkill = false;
        isYupoDashAttackState = false;
        isPcFlagEvent = false;



        // Stage info is reloaded lazily on the next read; the two counters go back to their
        // starting values of 0 and 1. References, score, money and RushCount are left as they are.
        currentStageInfo = null;
        resullectionCounter = 0;
        currentInfinityWaveCount = 1;
    }
    public void ReleaseObjectFromMemory()
    {
        // In chapters above 0 the boss is destroyed only on stages 3 and 7, so chapter 2 stage 5
        // keeps it; in chapter 0 or below it is always destroyed.
        if (Singleton<DataManager>.instance.Chapter > 0)
        {
            if (Singleton<DataManager>.instance.Stage == 3 || Singleton<DataManager>.instance.Stage == 7)
            {
                BossObjectDestroy();
            }
        }
        else
        {
            BossObjectDestroy();
        }
        PCObjectDestroy();

        // Unity's overloaded comparison makes this false once the component has already been
        // destroyed.
        if (this != null) Destroy(this);
    }

    protected override void OnDestroy()
    {
        // Forces a full garbage collection and then asks Unity to unload assets no longer
        // referenced, before the base cleanup runs.
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
        base.OnDestroy();
    }
}
