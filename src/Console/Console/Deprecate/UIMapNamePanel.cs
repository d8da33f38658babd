/*
 * Shows the stage-name intro over gameplay and, when its animation ends, starts the run:
 * background flow, player run animation, stage music, torch sound and tutorial steps. Awake_Init
 * registers two CommandManager entries that hold this panel, and OnDestroy removes them.
 * Awake_Init also decides from tutorial state, game mode and chapter whether the name sprite and
 * blood overlay appear at all. PlayBaseMapNameEvent leads to TextDisappearEventStart, which fades
 * the name out while the blood tween plays. AnimationEndSuccess then starts the game, overwriting
 * the cached chapter on the way.
 */
using UnityEngine;
using LANVAREX;
public class UIMapNamePanel : UIPanelBase
{
    public float AppearTime = 1.0f;
    public float DisappearTime = 0.5f;
    public TweenAlpha m_AlphaBlood;
    public UI2DSprite m_MapNameSprite;
    public TweenAlpha m_AlphaStageName;
    public TweenPosition m_posSwift;
    /// <summary>
    /// Cached from DataManager in Awake_Init and used by GetMapName to pick the name image.
    /// </summary>
    private int stage = 1;
    /// <summary>
    /// Cached in Awake_Init for GetMapName, then replaced by UtilManager.ChapterConverter() in
    /// AnimationEndSuccess to choose the stage BGM.
    /// </summary>
    private int chapter = 0;

    /// <summary>
    /// CommandManager keys for the two map-name commands; OnDestroy removes them by the same keys,
    /// so the manager drops the commands that hold this panel.
    /// </summary>
    public static string mapNamePanelSpecialEvent = "mapNamePanelSpecialEvent";
    public static string mapNamePanelBaseEvent = "mapNamePanelBaseEvent";

    public override void OnDestroy()
    {
        Singleton<CommandManager>.instance.Remove(mapNamePanelSpecialEvent);
        Singleton<CommandManager>.instance.Remove(mapNamePanelBaseEvent);
        base.OnDestroy();
    }

    public override void Awake_Init()
    {
        base.Awake_Init();
        // Each command is built with this panel, so triggering its key acts on this instance.
        Singleton<CommandManager>.instance.Add(mapNamePanelSpecialEvent, new MapNameSpecialEventCommand(this));
        Singleton<CommandManager>.instance.Add(mapNamePanelBaseEvent, new MapNameBaseEventCommand(this));

        chapter = Singleton<DataManager>.instance.Chapter;
        stage = Singleton<DataManager>.instance.Stage;

        // The name sprite and blood overlay are hidden in the tutorial, in Infinity mode and when
        // Chapter is negative; only a normal run with Chapter 0 or above loads and shows the stage
        // name.
        if (Immortal<InGamePlayManager>.instance.GETIsTutorial == false)
        {
            if(Singleton<DataManager>.instance.GETGameMode == GameMode.Infinity) //무한이면 숨김
            {
                m_AlphaBlood.gameObject.SetActive(false);
                m_MapNameSprite.gameObject.SetActive(false);
            }
            else
            {
               if (Singleton<DataManager>.instance.Chapter >= 0)
               {
                   m_MapNameSprite.sprite2D = GetMapName();
                   m_MapNameSprite.MakePixelPerfect();
                   // Zero duration makes the stage-name alpha tween jump straight to its end value
                   // instead of fading in.
                   m_AlphaStageName.duration = 0.0f;
                   m_AlphaStageName.PlayForward();
               }
               else
               {
                   m_AlphaBlood.gameObject.SetActive(false);
                   m_MapNameSprite.gameObject.SetActive(false);
               }

            }
        }
        else
        {
            m_AlphaBlood.gameObject.SetActive(false);
            m_MapNameSprite.gameObject.SetActive(false);
        }
    }

    public void PlaySpecialMapNameEvent()
    {
        m_posSwift.PlayForward();
    }
    public void PlayBaseMapNameEvent()
    {
        this.TextDisappearEventStart();
    }


    /// <summary>
    /// Empty override: a popup-close call does nothing on this panel.
    /// </summary>
    protected override void PopupClose(GameObject go) {}

    /// <summary>
    /// Loads the map-name texture for the cached chapter and stage and wraps the whole texture in a
    /// sprite.
    /// </summary>
    private Sprite GetMapName()
    {
        Texture2D loadedTexture = null;

        // Chapter 0 borrows chapter 1's images, e.g. chapter 0, stage 3 formats the path with (1,
        // 3).
        if(chapter == 0)
        {
            loadedTexture = Resources.Load(string.Format(NGUIResourcesPath.NGUIMapNamePath, 1, stage), typeof(Texture2D)) as Texture2D;
        }
        else
        {
            loadedTexture = Resources.Load(string.Format(NGUIResourcesPath.NGUIMapNamePath, chapter, stage), typeof(Texture2D)) as Texture2D;
        }
                                                                                                                                                                                                    
        // Vector2.one * 0.5 puts the pivot at the texture's center.
        return  Sprite.Create(loadedTexture, new Rect(0.0f, 0.0f, loadedTexture.width, loadedTexture.height), Vector2.one * 0.5f);
    }

    public void TextAppearEvnetEnd()
    {   
        // Clearing the finish handlers means the reverse play in TextDisappearEventStart does not
        // run the handlers that were set for the fade-in.
        m_AlphaStageName.onFinished.Clear();
    }

    public void TextDisappearEventStart()
    {
        // Forces a GC pass and unloads assets that nothing references any more before the fade-out
        // starts.
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
        // Both tweens share DisappearTime, so the reversed name fade and the forward blood tween
        // finish at the same time.
        m_AlphaStageName.duration = m_AlphaBlood.duration = DisappearTime;
        m_AlphaStageName.PlayReverse();
        m_AlphaBlood.PlayForward();
    }

    /// <summary>
    /// Runs when the intro animation ends. It resumes game state and starts the player moving
    /// according to the stage's bonus type. It then picks music and tutorial steps before calling
    /// the base handler.
    /// </summary>
    public override void AnimationEndSuccess()
    {
        // Set first so the game state runs even when the bit-ball branch returns early.
        Immortal<InGamePlayManager>.instance.GETAllGameStateRun = true;
        StageInfo stageInfo = Immortal<InGamePlayManager>.instance.GETCurrentStageInfo;
        PCBehavior player = Immortal<InGamePlayManager>.instance.GetPlayer;
        if(player == null)
        {
            // Fallback: when InGamePlayManager has no player, the first child of the PC group is
            // used.
            player = Singleton<Groups>.instance.GETPCGroup.transform.GetChild(0).GetComponent<PCBehavior>();
        }
        switch(stageInfo.BonusType)
        {
            // This case returns before the BGM, tutorial, torch and depth steps below. Only
            // chapter 5 or 10 at stage 4 does anything here, and its BitBallDelayClosePanel call
            // is the only route to base.AnimationEndSuccess for this bonus type.
            case BonusSelectType.EVENT_SUMMON_BITBALL:
                if(Singleton<DataManager>.instance.Chapter == 5 || Singleton<DataManager>.instance.Chapter == 10)
                {
                    if(Singleton<DataManager>.instance.Stage == 4)
                    {
                        Immortal<AudioManager>.instance.PlayBGM("BossStage_Intro", "BossStage_Loop", false);
                        
                        Immortal<UtilManager>.instance.GameBackGroundFlowStart(false, 1.0f);
                        player.PlayRunAnimation();
                        
                        this.BitBallDelayClosePanel();
                    }
                }
                return;
            
            case BonusSelectType.EVENT_HORSE_COIN:
                if(player != null)
                {
                    player.GETIsMoveStopFromBonusMap = false;
                    // Clears the bonus-map stop flag and sets the horse speed to 3 before the
                    // horse run starts.
                    player.GETHorseMoveSpeedFromBonusMap = 3f;
                }
                player.PlayHorseRunAction();
                break;

            // EVENT_CRUSH_BOX, None and default all do the same thing: the background flow starts
            // and the player runs.
            case BonusSelectType.EVENT_CRUSH_BOX:
                Immortal<UtilManager>.instance.GameBackGroundFlowStart(false, 1.0f);
                player.PlayRunAnimation();
                break;

            case BonusSelectType.None:
                Immortal<UtilManager>.instance.GameBackGroundFlowStart(false, 1.0f);
                player.PlayRunAnimation();
            break;
            default: 
                Immortal<UtilManager>.instance.GameBackGroundFlowStart(false, 1.0f);
                player.PlayRunAnimation();
            break;
        }
        
        DataManager manager = Singleton<DataManager>.instance;
        // Overwrites the cached chapter with the converted value. The BGM choice below uses it,
        // while the tutorial and torch checks read DataManager.Chapter directly.
        chapter = UtilManager.ChapterConverter();
        if (Immortal<InGamePlayManager>.instance.GETIsTutorial == true)
        {
            Debug.Log("UIMapNamePanel.csUIMapNamePanel.cs--------------------------------");
            // Formatting with 1 gives "Stage01", so the tutorial always plays the first stage's
            // music.
            Immortal<AudioManager>.instance.PlayBGM(string.Format("Stage0{0}", 1), null, true);
            Immortal<UITutorialStateManager>.instance.Call();
            Immortal<UIManager>.instance.ShowPanel(UI_PANEL.TUTORIAL_PANEL, false, false);
            UITutorialStates.lobbyTutorialPanel.TutorialEventDelayCall();
        }
        else
        {
            switch(Singleton<DataManager>.instance.GETGameMode)
            {
                case GameMode.Infinity:
                    Immortal<AudioManager>.instance.PlayBGM("Infinity", null, true);
                break;
                case GameMode.Normal:
                    // Chapter 0 reuses chapter 1's music; otherwise chapter 3, for example, plays
                    // "Stage03".
                    if(chapter == 0)
                    {
                        Immortal<AudioManager>.instance.PlayBGM(string.Format("Stage0{0}", 1), null, true);	                        
                    }
                    else
                    {
                        Immortal<AudioManager>.instance.PlayBGM(string.Format("Stage0{0}", chapter), null, true);
                    }
                break;
            }
            
            // A normal-mode Chapter 0 run restarts the BGM with the tutorial intro and loop,
            // replacing the stage music started just above. It then starts the same tutorial
            // sequence as the tutorial branch.
            if(Singleton<DataManager>.instance.Chapter == 0 && Singleton<DataManager>.instance.GETGameMode != GameMode.Infinity)
            {
                Immortal<AudioManager>.instance.PlayBGM("Tutorial_Intro", "Tutorial_Loop", false);
                Immortal<UITutorialStateManager>.instance.Call();
                Immortal<UIManager>.instance.ShowPanel(UI_PANEL.TUTORIAL_PANEL, false, false);
                UITutorialStates.lobbyTutorialPanel.TutorialEventDelayCall();
            }
        }
        
        // 횃불 타는 소리 삽입
        if(manager.Chapter == 1 || manager.Chapter == 5 || manager.Chapter == 6 || manager.Chapter == 10)
        {
            // Together with the chapter check, only chapters 1, 5, 6 and 10 at stages 4 to 7
            // qualify; e.g. chapter 6, stage 5 plays the sound, chapter 6, stage 3 does not.
            if(manager.Stage == 4 || manager.Stage == 5 || manager.Stage == 6 || manager.Stage == 7)
            {
                Immortal<AudioManager>.instance.PlaySound("TakeFire", true);
            }
        }
        // Raises the lobby tutorial panel to depth 1000 so it draws above lower-depth panels.
        if(UITutorialStates.lobbyTutorialPanel != null)
            UITutorialStates.lobbyTutorialPanel.GetComponent<UIPanel>().depth = 1000;
        
        base.AnimationEndSuccess();
    }
    
    /// <summary>
    /// Bit-ball path: clears any pending Invoke scheduled under this method's name and starts the
    /// bonus stage through MapManager. It then runs the base animation handling that
    /// AnimationEndSuccess skipped by returning early.
    /// </summary>
    private void BitBallDelayClosePanel()
    {
        this.CancelInvoke("BitBallDelayClosePanel");
        Immortal<MapManager>.instance.DongTakBonusStage();
        base.AnimationEndSuccess();
    }
}
