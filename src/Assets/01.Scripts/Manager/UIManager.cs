/*
 * Keeps one persistent manager that loads NGUI panel prefabs by enum key, parents them under the
 * UI camera and tracks the live instances, and also runs a once-a-second recharge timer for the
 * Mandu count stored through DataManager. ShowPanel is the main entry: it lazily builds the UI
 * root via CheckUIRoot, may drop tracked panels through HideAllPanel, records curPanel and calls
 * LoadPanel, which instantiates from the path in panelTable and registers the result in
 * activePanel. HidePanel, HideAllPanel and the two clear coroutines remove entries from
 * activePanel. The coroutines also unload sprite textures frame by frame while a loading panel is
 * shown, and report completion through isAsyncClearPanelState. On wake, AwakeInit rebuilds the
 * Mandu count from the time since the last save, and ManduTimer keeps saving that time and the
 * remaining seconds so the next launch can repeat the catch-up.
 */
using UnityEngine;
using System.Collections;
using LANVAREX;
using System.Collections.Generic;

public class UIManager : Immortal<UIManager> {
	/// <summary>
	/// UI_ROOT is the prefab name appended to NGUIResourcesPath.NGUIPath in CheckUIRoot, and
	/// UI_CAMERA is the child name looked up under that root.
	/// </summary>
	const string UI_ROOT = "UIRoot";
	const string UI_CAMERA = "UICamera";

	/// <summary>
	/// Filled lazily by CheckUIRoot when still null; UICamera is the transform that LoadPanel
	/// parents every panel under, and GetPanel searches it, so it must be set before either runs.
	/// </summary>
	public  GameObject UIRootObject;
	public  GameObject UICamera;

	/// <summary>
	/// Maps each panel key to its Resources prefab path; AddPanel fills it, and ShowPanel skips
	/// loading for keys missing from it.
	/// </summary>
	private Dictionary<UI_PANEL,string> panelTable = new Dictionary<UI_PANEL,string>();
	/// <summary>
	/// Live panel instances by key; values can be null, so readers check an entry before using it.
	/// </summary>
	private Dictionary <UI_PANEL, UIPanelBase> activePanel = new Dictionary<UI_PANEL, UIPanelBase>();
	/// <summary>
	/// Last panel shown with isSetCurPanel true; ShowPanel uses it to skip reloading, and
	/// ManduTimer uses it to pick which screen to refresh.
	/// </summary>
	public UI_PANEL curPanel;
	/// <summary>
	/// Seconds left until the next Mandu is added; zero while the count is at the maximum.
	/// </summary>
	public int Mandu_Time;
    /// <summary>
    /// False while a clear coroutine runs and true once it finishes; it is also false before the
    /// first clear ever runs.
    /// </summary>
    private bool isAsyncClearPanelState;
    public bool GETAsyncClearPanelState
    {
        get { return isAsyncClearPanelState; }
    }
    /// <summary>
    /// Rebuilds the Mandu state on wake: from the seconds elapsed since the last save it adds the
    /// charges earned while away and restarts the countdown with what is left.
    /// </summary>
    protected override void AwakeInit()
    {
        base.AwakeInit();
        if (activePanel == null)
        {
            activePanel = new Dictionary<UI_PANEL, UIPanelBase>();
        }
        Screen.SetResolution(1136, 640, true);
        AddPanel();
        
        Singleton<Platform>.instance.version = LANVAREX.Common.VERSION;
        Singleton<Platform>.instance.getPrice();
        // At or above the cap no countdown is needed, so the timer is left off.
        if (Singleton<PlayerAccountManager>.instance.Mandu >= LANVAREX.Common.MANDUNUM_MAX)
        {
            Mandu_Time = 0;
        }
        else
        {
            // Seconds since the Unix epoch: DateTime ticks are 100 ns, so dividing the tick
            // difference by 10,000,000 gives whole seconds, the same quantity ManduTimer saves
            // under DataKey.ManduTime.
            System.DateTime origin = new System.DateTime(1970, 1, 1);
            long curTime = (System.DateTime.UtcNow.Ticks - origin.Ticks) / 10000000;
            // gap_time is how long the app was away since ManduTimer last saved; saveTime is the
            // countdown that was left at that moment.
            int gap_time = (int)curTime - Singleton<DataManager>.instance.GetIntData(DataKey.ManduTime);
            Debug.Log("gap_time:" +gap_time);
            int saveTime = Singleton<DataManager>.instance.GetIntData(DataKey.Mandu_ChargeTime);
            int mandu = Singleton<DataManager>.instance.GetIntData(DataKey.Mandu);
            if (gap_time > saveTime)     //1개가 충전되는 시간이 지났나
            {
                gap_time -= saveTime;     //얼마나 지났는지 계산
                mandu++;   //1개 충전
               
                if (gap_time >= Common.MANDUBACK_TIME)    //한개가 충전된 남은 시간에 또 충전시간이 되었나
                {
                    // Worked example with MANDUBACK_TIME 300, saveTime 100 and gap_time 1000: the
                    // first charge leaves 900, one is added, this line adds 900 / 300 = 3, the
                    // remainder is 0, and the timer restarts at 300. With gap_time 250 instead,
                    // 150 is left, which is under 300, so the else branch starts the timer at 300
                    // - 150 = 150.
                    mandu += gap_time / Common.MANDUBACK_TIME;
                    // Mandu_Time is gap_time modulo MANDUBACK_TIME, the seconds already spent
                    // toward the next charge, so the countdown passed on is MANDUBACK_TIME minus
                    // it.
                    Mandu_Time = gap_time - ((gap_time / Common.MANDUBACK_TIME) * Common.MANDUBACK_TIME);
                    // When the catch-up reaches the cap, the count is clamped and saved, and the
                    // method returns before starting any timer.
                    if (mandu >= Common.MANDUNUM_MAX)
                    {
                        mandu = Common.MANDUNUM_MAX;
                        Singleton<DataManager>.instance.SaveData(DataKey.Mandu, mandu);
                        return;
                    }
                    ManduTimeCount(Common.MANDUBACK_TIME - Mandu_Time);
                    
                }
                else
                {
                    ManduTimeCount(Common.MANDUBACK_TIME - gap_time);        //자동충전 이하일때
                }

                // Saved after the inner branch so both the single-charge and multi-charge paths
                // persist the new count.
                Singleton<DataManager>.instance.SaveData(DataKey.Mandu, mandu);
            }
            else
            {
                // Not enough time passed for a charge, so the saved countdown shrinks by the time
                // away; for example saveTime 100 and gap_time 40 resume at 60. When gap_time
                // equals saveTime this passes 0, and the first tick then adds the charge.
                ManduTimeCount(saveTime - gap_time);      // 충전 시간만
            }
        }
    }
	protected override void Init ()
	{
		base.Init ();

	}
   
	void AddPanel()
	{
		// Returns early once entries exist, since Dictionary.Add throws on a duplicate key and a
		// second pass would fail on its first entry.
		if (panelTable.Count > 0 && panelTable != null) return;

		panelTable.Add (UI_PANEL.TUTORIAL_PANEL, NGUIResourcesPath.NGUIPanelPath+"UITutorial");
		panelTable.Add (UI_PANEL.INTRO_PANEL, NGUIResourcesPath.NGUIPanelPath+"UIIntroPanel");
		panelTable.Add (UI_PANEL.TITLE_PANEL, NGUIResourcesPath.NGUIPanelPath+"UITitlePanel");
		panelTable.Add (UI_PANEL.CARTOON_PANEL, NGUIResourcesPath.NGUIPanelPath+"UICartoonPanel");
		panelTable.Add (UI_PANEL.CHARACTERSELECT_PANEL, NGUIResourcesPath.NGUIPanelPath+"UICharacterSelectPanel");
		panelTable.Add (UI_PANEL.LOADING_PANEL, NGUIResourcesPath.NGUIPanelPath + "UILoadingPanel");
		panelTable.Add (UI_PANEL.STAGESELECT_PANEL, NGUIResourcesPath.NGUIPanelPath + "UIStageSelectPanel");
		panelTable.Add (UI_PANEL.POPUP_PANEL, NGUIResourcesPath.NGUIPanelPath + "UIPopUpPanel");
		panelTable.Add (UI_PANEL.MINIPOPUP_PANEL, NGUIResourcesPath.NGUIPanelPath + "UIMiniPopUpPanel");
		panelTable.Add (UI_PANEL.LITTLE_LOADING_PANEL, NGUIResourcesPath.NGUIPanelPath + "UILittleLoadingPanel");
        panelTable.Add(UI_PANEL.ASYNC_LOADING_PANEL, NGUIResourcesPath.NGUIPanelPath + "UIAsyncLoadingPanel");
		panelTable.Add (UI_PANEL.WAVE_PANEL, NGUIResourcesPath.NGUIPanelPath + "UIWavePanel");
		panelTable.Add (UI_PANEL.MAINGAME_PANEL, NGUIResourcesPath.NGUIInGamePanelPath + "UIMainGamePanel");
		panelTable.Add (UI_PANEL.DAMAGED_PANEL, NGUIResourcesPath.NGUIInGamePanelPath + "UIDamagedDisplayPanel");
		panelTable.Add (UI_PANEL.WARNING_PANEL, NGUIResourcesPath.NGUIInGamePanelPath + "UIWarningPanel");
		panelTable.Add (UI_PANEL.BOSSAPPEAR_PANEL, NGUIResourcesPath.NGUIInGamePanelPath + "UIBossAppearPanel");
		panelTable.Add (UI_PANEL.SUPERATTACK_PANEL, NGUIResourcesPath.NGUIInGamePanelPath + "UISCutInPanel");
		panelTable.Add (UI_PANEL.RESULT_PANEL, NGUIResourcesPath.NGUIInGamePanelPath + "UIResultPanel");
		panelTable.Add (UI_PANEL.MAPNAME_PANEL, NGUIResourcesPath.NGUIInGamePanelPath + "UIMapNamePanel");
		panelTable.Add (UI_PANEL.MAPNAMEEND_PANEL, NGUIResourcesPath.NGUIInGamePanelPath + "UIMapNameEndPanel");

		panelTable.Add (UI_PANEL.Lobby_PANEL,  NGUIResourcesPath.NGUILobbyPanelPath + "UILobbyPanel");
        panelTable.Add(UI_PANEL.EQUIPPICK_PANEL, NGUIResourcesPath.NGUILobbyPanelPath + "UIEquipItemPickPanel");
        panelTable.Add(UI_PANEL.CARDPICKRESUTL_PANEL, NGUIResourcesPath.NGUILobbyPanelPath + "UICardPickResultPanel");
        panelTable.Add(UI_PANEL.EQUOPPICKRESULT_PANEL, NGUIResourcesPath.NGUILobbyPanelPath + "UIEquipItemPickResultPanel");
        panelTable.Add(UI_PANEL.CHARACTERSHOP_PANEL, NGUIResourcesPath.NGUILobbyPanelPath + "UIBuyCharacterPanel");
        panelTable.Add(UI_PANEL.CHARACTERINFO_PANEL, NGUIResourcesPath.NGUILobbyPanelPath + "UICharacterInfoPanel");
		panelTable.Add(UI_PANEL.CHARACTERLEVELUP_PANEL, NGUIResourcesPath.NGUILobbyPanelPath + "UICharacterLevelUpPanel");
		panelTable.Add (UI_PANEL.ITEMSHOP_PANEL, NGUIResourcesPath.NGUILobbyPanelPath + "");
		panelTable.Add (UI_PANEL.CARDINFO_PANEL,  NGUIResourcesPath.NGUILobbyPanelPath + "UICardInfoPanel");
		panelTable.Add(UI_PANEL.EQUIPINFO_PANEL, NGUIResourcesPath.NGUILobbyPanelPath + "UIEquipInfoPanel");
		panelTable.Add (UI_PANEL.SKILLINFO_PANEL, NGUIResourcesPath.NGUILobbyPanelPath + "UISkillInfoPanel");
		panelTable.Add (UI_PANEL.OPTION_PANEL, NGUIResourcesPath.NGUILobbyPanelPath + "UIOptionPanel");
        panelTable.Add(UI_PANEL.PAY_SHADE, NGUIResourcesPath.NGUIPayPanelPath + "PayShade");
        panelTable.Add(UI_PANEL.DIESTOP_PANEL, NGUIResourcesPath.NGUIPayPanelPath + "DieStopPanel");
        panelTable.Add(UI_PANEL.UNLOCKSTAGE_PANEL, NGUIResourcesPath.NGUIPayPanelPath + "UnlockStagePanel");
        panelTable.Add(UI_PANEL.BUYCOINS_PANEL, NGUIResourcesPath.NGUIPayPanelPath + "RechargeCoins");
        panelTable.Add(UI_PANEL.BUYMANDU_PANEL, NGUIResourcesPath.NGUIPayPanelPath + "BuyMandu");
		panelTable.Add (UI_PANEL.VERSION_ERROR, NGUIResourcesPath.NGUIPayPanelPath + "Version_Error");
        panelTable.Add(UI_PANEL.BUYEQUIP_PANEL, NGUIResourcesPath.NGUIPayPanelPath + "BuyEquips");
    }

	/// <summary>
	/// Shows a panel and returns its instance through GetPanel. Unknown keys skip loading but still
	/// go through GetPanel's name search. When the key is already curPanel and still live it
	/// returns null, not the existing panel, so callers must handle null. hideAllPanel false keeps
	/// the current panels tracked, and isSetCurPanel false loads the panel as an overlay without
	/// changing curPanel.
	/// </summary>
	public UIPanelBase ShowPanel (UI_PANEL panel, bool hideAllPanel = true,bool isSetCurPanel = true)
	{
		if (panelTable.ContainsKey (panel))
		{
			// Must run before LoadPanel, which parents the new panel under UICamera.
			CheckUIRoot ();

			if (curPanel == panel && activePanel.ContainsKey (panel) && activePanel [panel] != null)
			{
				return null;
			}

			if (hideAllPanel)
			{
				HideAllPanel ();
			}
			if (isSetCurPanel)
			{
				curPanel = panel;
			}
			switch (panel)
			{
			// The main game panel always brings the damaged display panel with it, and HidePanel
			// ends both together.
			case UI_PANEL.MAINGAME_PANEL:
				LoadPanel (UI_PANEL.DAMAGED_PANEL);
				break;
			case UI_PANEL.MAPNAMEEND_PANEL:
				break;
			}
			LoadPanel (panel);
		}

		return GetPanel (panel);
	}

	/// <summary>
	/// Loads without CheckUIRoot, without hiding other panels and without touching curPanel, so the
	/// UI root must already exist.
	/// </summary>
	public void CreatePanel(UI_PANEL panel)
	{
		LoadPanel(panel);
	}

	/// <summary>
	/// Instantiates the prefab for args and, if it carries a UIPanelBase, records it in
	/// activePanel, overwriting any older entry for that key because Add would throw on a
	/// duplicate. An object without the component is left unparented and untracked.
	/// </summary>
	void LoadPanel (UI_PANEL args)
	{
		GameObject go = Immortal<ResourceManager>.instance.LoadPrefap (panelTable [args], null, Vector3.zero, Vector3.zero);
		UtilManager.ObjectCloneDestroy (go);
		
		if (go != null)
		{
			UIPanelBase panel = go.GetComponent<UIPanelBase> ();
			if (panel == null)
			{
				return;
			}

			if (activePanel.ContainsKey (args))
			{
				activePanel [args] = panel;
			}
			else
			{
				activePanel.Add (args, panel);
			}

			// Reparenting, then resetting scale here and local position after the switch, puts the
			// panel at the camera origin at unit scale whatever the prefab stored.
			Transform trans = go.transform;
			trans.parent = this.UICamera.transform;
			trans.localScale = Vector3.one;

			switch(args)
			{
			case UI_PANEL.INTRO_PANEL:
				break;
			case UI_PANEL.TITLE_PANEL:
				break;
			case UI_PANEL.CARTOON_PANEL:
                break;
			case UI_PANEL.TUTORIAL_PANEL:
				break;
			case UI_PANEL.CHARACTERSELECT_PANEL:
                break;
			case UI_PANEL.WAVE_PANEL:
				break;
			case UI_PANEL.Lobby_PANEL:
				break;
            case UI_PANEL.CHARACTERSHOP_PANEL:
                break;
			case UI_PANEL.CHARACTERINFO_PANEL:
                break;
			case UI_PANEL.CHARACTERLEVELUP_PANEL:
				break;

			case UI_PANEL.ITEMSHOP_PANEL:
				break;
            case UI_PANEL.CARDINFO_PANEL:
                break;
			case UI_PANEL.EQUIPINFO_PANEL:
                break;

            case UI_PANEL.EQUIPPICK_PANEL:
                break;

            case UI_PANEL.CARDPICKRESUTL_PANEL:
				break;

            case UI_PANEL.EQUOPPICKRESULT_PANEL:
                break;
            case UI_PANEL.SKILLINFO_PANEL:
                break;
			case UI_PANEL.OPTION_PANEL:
                break;
			case UI_PANEL.POPUP_PANEL:
				break;

			case UI_PANEL.MINIPOPUP_PANEL:
                break;
				
			case UI_PANEL.MAINGAME_PANEL:
				break;

			case UI_PANEL.DAMAGED_PANEL:
				break;

			case UI_PANEL.SUPERATTACK_PANEL:
				break;

			case UI_PANEL.RESULT_PANEL:
				break;

			case UI_PANEL.WARNING_PANEL:
				break;

			case UI_PANEL.BOSSAPPEAR_PANEL:
				break;

			case UI_PANEL.MAPNAME_PANEL:
				break;

			case UI_PANEL.MAPNAMEEND_PANEL:
				break;

			case UI_PANEL.LOADING_PANEL:
				break;
			case UI_PANEL.STAGESELECT_PANEL:
				break;
			case UI_PANEL.LITTLE_LOADING_PANEL:
				break;
            case UI_PANEL.ASYNC_LOADING_PANEL:
                break;
            case UI_PANEL.PAY_SHADE:
                break;
			case UI_PANEL.VERSION_ERROR :
				break;

            case UI_PANEL.DIESTOP_PANEL:
                break;
            case UI_PANEL.UNLOCKSTAGE_PANEL:
                break;
            case UI_PANEL.BUYCOINS_PANEL:
                break;
            case UI_PANEL.BUYMANDU_PANEL:
                break;
			}	
			trans.localPosition = Vector3.zero;
		}

        // Runs after every load attempt to free assets that no loaded object references any more.
        Resources.UnloadUnusedAssets();
	}


	/// <summary>
	/// Calls AnimationEndSuccess on the tracked panel and drops its entry; the entry is removed
	/// even when its value is null, and untracked keys only trigger the asset unload. For the main
	/// game panel the damaged display panel is ended too, but its own entry stays in activePanel.
	/// </summary>
	public void HidePanel (UI_PANEL panel)
	{
		if (activePanel.ContainsKey (panel))
		{
			UIPanelBase p = null;
			if (activePanel [panel] != null)
			{
				switch(panel)
				{
				case UI_PANEL.MAINGAME_PANEL:
				{
					p = activePanel [UI_PANEL.DAMAGED_PANEL];
					p.AnimationEndSuccess ();
					break;
				}
				}
				p = activePanel [panel];
				p.AnimationEndSuccess ();
			}
			activePanel.Remove (panel);
		}
        Resources.UnloadUnusedAssets();
	}

    /// <summary>
    /// Starts the coroutine and returns at once; completion is signalled only through
    /// GETAsyncClearPanelState.
    /// </summary>
    public void SceneClearPanel(GameObject panelGo, UI_PANEL panelType, bool isActivePanelRemove = true)
    {
        StartCoroutine(SceneAsyncClearPanel(panelGo, panelType, isActivePanelRemove));
    }

    /// <summary>
    /// Tears down panelGO's sprite textures one component per frame while a progress panel shows.
    /// The async loading panel is shown without hiding others or changing curPanel; if ShowPanel
    /// returns null, the little loading panel is used instead and no progress is reported.
    /// Background loading priority is raised for the duration and restored at the end.
    /// </summary>
    IEnumerator SceneAsyncClearPanel(GameObject panelGO, UI_PANEL panelTYPE, bool isActivePanelRemove)
    {
        isAsyncClearPanelState = false;


        UIPanelBase asyncLoadingPanelBase = ShowPanel(UI_PANEL.ASYNC_LOADING_PANEL, false, false);
        UIAsyncLoadingPanel asyncLoadingPanel = null;
        bool isAsyncLoadingPanelNull = false;


        //비동기 로딩 패널이 있다면 갱신
        if (asyncLoadingPanelBase != null)
        {
            asyncLoadingPanel = asyncLoadingPanelBase as UIAsyncLoadingPanel;
        }
        else
        {
            isAsyncLoadingPanelNull = true;
            ShowPanel(UI_PANEL.LITTLE_LOADING_PANEL, false, false);
        }

        ThreadPriority priority = Application.backgroundLoadingPriority;
        Application.backgroundLoadingPriority = ThreadPriority.High;

        if (panelGO != null)
        {
            // Deactivating first hides the panel while its parts are taken apart over several
            // frames.
            panelGO.SetActive(false);

            // Passing true includes inactive children, which matters because panelGO was just
            // deactivated.
            UISprite[] sprites = panelGO.GetComponentsInChildren<UISprite>(true);
            UI2DSprite[] ui2DSprites = panelGO.GetComponentsInChildren<UI2DSprite>(true);
            // Progress step is 1 divided by (sprite count - 1) + (2D sprite count - 1); for
            // example 4 UISprite and 3 UI2DSprite give 3 + 2 = 5, so each call passes 0.2.
            int resultYTemp = (sprites.Length - 1) + (ui2DSprites.Length - 1);
            float resultY = resultYTemp;
            float resultX = 1.0f/resultY;

            if (sprites != null)
            {
                for (int currentIndex = 0; currentIndex < sprites.Length; ++currentIndex)
                {
                    if (sprites[currentIndex] != null)
                    {
                        // The texture is read from the component, so it is unloaded before the
                        // component is destroyed.
                        Resources.UnloadAsset(sprites[currentIndex].mainTexture);
                        Destroy(sprites[currentIndex]);
                        sprites[currentIndex] = null;
                    }
                    //ProgressBar
                    if (asyncLoadingPanel != null)
                    {
                        asyncLoadingPanel.progressBarValueRefresh(resultX);
                    }
                    // Yields after each component, so one texture is released per frame and the
                    // bar can redraw in between.
                    yield return new WaitForSeconds(0f);
                }
            }
            if (ui2DSprites != null)
            {
                for (int current2DSpriteIndex = 0; current2DSpriteIndex < ui2DSprites.Length; ++current2DSpriteIndex)
                {
                    if (ui2DSprites[current2DSpriteIndex] != null)
                    {
                        Resources.UnloadAsset(ui2DSprites[current2DSpriteIndex].mainTexture);
                        Destroy(ui2DSprites[current2DSpriteIndex]);
                        ui2DSprites[current2DSpriteIndex] = null;
                    }
                    //ProgressBar
                    if (asyncLoadingPanel != null)
                    {
                        asyncLoadingPanel.progressBarValueRefresh(resultX);
                    }
                    yield return new WaitForSeconds(0f);
                }
            }
            if (asyncLoadingPanel != null)
            {
                // Sets the bar to full once every component has been processed.
                asyncLoadingPanel.progressBar100Refresh();
            }
        }


        // Only the tracking entry is removed; this coroutine deactivates panelGO and destroys its
        // sprite components, but not panelGO itself.
        if (isActivePanelRemove)
            if (activePanel.ContainsKey(panelTYPE))
                activePanel.Remove(panelTYPE);

        // Collects managed memory before asking Unity to unload assets that are no longer
        // referenced.
        System.GC.Collect();
        Resources.UnloadUnusedAssets();



        // Hides whichever loading panel was actually shown.
        if (isAsyncLoadingPanelNull)
        {
            HidePanel(UI_PANEL.LITTLE_LOADING_PANEL);
        }
        else
        {
            HidePanel(UI_PANEL.ASYNC_LOADING_PANEL);
        }
        // Restoring the priority and setting the flag come last, so a true flag means the loading
        // panel is already hidden.
        Application.backgroundLoadingPriority = priority;
        isAsyncClearPanelState = true;
        yield break;
    }

    public void ClearPanel(GameObject panelGo, UI_PANEL panelType, bool isActivePanelRemove = true)
    {
        StartCoroutine(AsyncClearPanel(panelGo, panelType, isActivePanelRemove));
    }

    /// <summary>
    /// Same teardown as SceneAsyncClearPanel, but always with the little loading panel, yielding
    /// null per component and reporting no progress.
    /// </summary>
    IEnumerator AsyncClearPanel(GameObject panelGO, UI_PANEL panelTYPE, bool isActivePanelRemove)
    {
        isAsyncClearPanelState = false;
        ShowPanel(UI_PANEL.LITTLE_LOADING_PANEL, false,false);


        ThreadPriority priority = Application.backgroundLoadingPriority;
        Application.backgroundLoadingPriority = ThreadPriority.High;

        if (panelGO != null)
        {
            panelGO.SetActive(false);

            UISprite[] sprites = panelGO.GetComponentsInChildren<UISprite>(true);
            UI2DSprite[] ui2DSprites = panelGO.GetComponentsInChildren<UI2DSprite>(true);

            if (sprites != null)
            {
                for (int currentIndex = 0; currentIndex < sprites.Length; ++currentIndex)
                {
                    if (sprites[currentIndex] != null)
                    {
                        Resources.UnloadAsset(sprites[currentIndex].mainTexture);
                        Destroy(sprites[currentIndex]);
                        sprites[currentIndex] = null;
                    }
                    // Yielding null resumes on the next frame, spreading the unloads out.
                    yield return null;
                }
            }
            if (ui2DSprites != null)
            {
                for (int current2DSpriteIndex = 0; current2DSpriteIndex < ui2DSprites.Length; ++current2DSpriteIndex)
                {
                    if (ui2DSprites[current2DSpriteIndex] != null)
                    {
                        Resources.UnloadAsset(ui2DSprites[current2DSpriteIndex].mainTexture);
                        Destroy(ui2DSprites[current2DSpriteIndex]);
                        ui2DSprites[current2DSpriteIndex] = null;
                    }
                    yield return null;
                }
            }
        }


        if (isActivePanelRemove)
            if (activePanel.ContainsKey(panelTYPE))
                activePanel.Remove(panelTYPE);

        System.GC.Collect();
        Resources.UnloadUnusedAssets();



        HidePanel(UI_PANEL.LITTLE_LOADING_PANEL);
        
        Application.backgroundLoadingPriority = priority;
        isAsyncClearPanelState = true;
        yield break;
    }

	/// <summary>
	/// Rebuilds activePanel, keeping only panels whose bAllHide is false and dropping null entries;
	/// it changes tracking only and touches no GameObject. Copying into a temporary dictionary
	/// avoids changing activePanel while its keys are enumerated, which would throw.
	/// </summary>
	public void HideAllPanel ()
	{
		Dictionary <UI_PANEL, UIPanelBase> panelTable= new Dictionary<UI_PANEL, UIPanelBase> ();
		
		foreach (UI_PANEL panel in activePanel.Keys)
		{
			if (activePanel [panel] == null) continue;
			
			UIPanelBase p = activePanel [panel].GetComponent<UIPanelBase> ();
			if (p != null)
			{
				if (!p.bAllHide)
				{
					panelTable.Add (panel,activePanel[panel]);
				}
			}
		}
		activePanel.Clear ();
		
		foreach (UI_PANEL panel in panelTable.Keys)
		{
			activePanel.Add(panel,panelTable[panel]);
		}
		panelTable.Clear ();
	}

	/// <summary>
	/// Returns the tracked instance, moving it under the UI camera first if its parent differs; a
	/// tracked null entry returns null without searching. Otherwise it strips a matching suffix
	/// from the enum name and searches the camera's direct children for a name containing the rest
	/// plus a UIPanelBase, so Lobby_PANEL becomes Lobby and matches a child named UILobbyPanel. The
	/// last match found wins, and null is returned when none match.
	/// </summary>
	public UIPanelBase GetPanel (UI_PANEL panel)
	{
		UIPanelBase p = null;

		if (activePanel.ContainsKey (panel))
		{
			if (activePanel[panel] && activePanel [panel].transform.parent != this.UICamera.transform)
			{
                NGUITools.NotInstantiateAddChild(this.UICamera.gameObject, activePanel[panel].gameObject);

			}
			return activePanel [panel];
		}
		else
		{
			string panelName = panel.ToString ();
			string[] tags = {"_PANEL", "_Panel", "_panel"};
			for (int i = 0, imax = tags.Length; i < imax; ++i)
			{
				if (panelName.Contains (tags [i]))
				{
					string str = tags [i];
					panelName = panelName.Replace (str, string.Empty);
				}

				int count = this.UICamera.transform.childCount;
                for (int j = 0; j < count; ++j)
				{
                    Transform childtemp = this.UICamera.transform.GetChild(j);
     				if (childtemp != null && childtemp.name.Contains (panelName) && childtemp.gameObject.GetComponent<UIPanelBase>())
					{
						p = childtemp.gameObject.GetComponent<UIPanelBase> ();
					}
				}
			}
		}
        
		return p;
	}

	/// <summary>
	/// Returns null when curPanel was never loaded or its entry was dropped by HideAllPanel or
	/// HidePanel.
	/// </summary>
	public UIPanelBase GetCurPanel()
	{
		if (activePanel.ContainsKey(curPanel))
		{
			return activePanel[curPanel];
		}

		return null;
	}

	/// <summary>
	/// Builds the UI root only once: while UIRootObject is set nothing is reloaded, and the camera
	/// is found as the child named by UI_CAMERA.
	/// </summary>
	void CheckUIRoot()
	{
		if (UIRootObject == null)
		{
			UIRootObject = Immortal<ResourceManager>.instance.LoadPrefap(NGUIResourcesPath.NGUIPath + UI_ROOT);
			UtilManager.ObjectCloneDestroy (UIRootObject);
            this.UICamera = UIRootObject.transform.Find(UI_CAMERA).gameObject;
			UtilManager.ObjectCloneDestroy (this.UICamera);
		}
	}

	/// <summary>
	/// Returns null while no UI camera object is set.
	/// </summary>
	public Camera GetUICamera()
	{
		if (this.UICamera != null)
		{
			return this.UICamera.GetComponent<Camera>();
		}

		return null;
	}

	/// <summary>
	/// Starts the once-a-second countdown from _mandu_time seconds, with the first tick after one
	/// second, unless the stored count is at the cap or the timer is already running; in those
	/// cases the argument is ignored and Mandu_Time stays unchanged.
	/// </summary>
	public void ManduTimeCount(int _mandu_time)
	{
		int _mandu_num = Singleton<DataManager>.instance.GetIntData (DataKey.Mandu);
		if (_mandu_num < Common.MANDUNUM_MAX &&IsInvoking ("ManduTimer")==false)
		{
			Mandu_Time = _mandu_time;	//InvokeRepeating의 경우 딜레이되면 오차 발생!!!
			InvokeRepeating ("ManduTimer", 1.0f, 1.0f);
		}
	}
	/// <summary>
	/// Each tick lowers Mandu_Time by one; at zero it adds one to the stored count and restarts the
	/// countdown at MANDUBACK_TIME, or stops the timer once the cap is reached.
	/// </summary>
	void ManduTimer()
	{
		Mandu_Time --;
		if (Mandu_Time <= 0)
		{
			int _mandu_num = Singleton<DataManager>.instance.GetIntData (DataKey.Mandu);
			_mandu_num ++;
			Mandu_Time = Common.MANDUBACK_TIME;

			if(_mandu_num >= Common.MANDUNUM_MAX)
			{
				CancelInvoke("ManduTimer");
				_mandu_num = Common.MANDUNUM_MAX;
				Mandu_Time = 0;
				Debug.Log("Mandu Num Max");
			}
			Singleton<DataManager>.instance.SaveData (DataKey.Mandu,_mandu_num);
		}

		// Checks the stored count again so the timer also stops when something else has raised the
		// count to the cap.
		if (Singleton<DataManager>.instance.GetIntData (DataKey.Mandu) >= Common.MANDUNUM_MAX){
			CancelInvoke("ManduTimer");
			Mandu_Time = 0;
		}

		// Refreshes the count display on the screen that shows it; the option panel case refreshes
		// the lobby panel's info.
		if (curPanel == UI_PANEL.Lobby_PANEL)
		{
			GameObject lobbypanel = GameObject.FindWithTag ("UILobbyPanel");
			if (lobbypanel)
			{
				lobbypanel.gameObject.GetComponent<UILobbyPanel> ().mLobbyInfo.SendMessage ("UpdateCountInfo");
			}
		}
		else if (curPanel == UI_PANEL.STAGESELECT_PANEL)
		{
			GameObject stageselectpanel = GameObject.FindWithTag("StageSelectPanel");
			
			if(stageselectpanel)
			{
				stageselectpanel.gameObject.GetComponent<UIStageSelectPanel>().UpdateCountInfo();
			}
		}
		else if (curPanel == UI_PANEL.OPTION_PANEL)
		{
			GameObject lobbypanel = GameObject.FindWithTag ("UILobbyPanel");
			if (lobbypanel)
			{
				lobbypanel.gameObject.GetComponent<UILobbyPanel> ().mLobbyInfo.SendMessage ("UpdateCountInfo");
			}
		}

		// Saves the current epoch seconds and the remaining countdown on every tick; AwakeInit
		// reads them back as ManduTime and Mandu_ChargeTime to catch up after the app was closed.
		System.DateTime origin = new System.DateTime(1970, 1, 1);
		long curTime = (System.DateTime.UtcNow.Ticks - origin.Ticks) / 10000000;
		Singleton<DataManager>.instance.SaveData (DataKey.ManduTime, (int)curTime);
		Singleton<DataManager>.instance.SaveData (DataKey.Mandu_ChargeTime, Mandu_Time);
	}

	/// <summary>
	/// Debug-build cheat keys: 0 adds 500 to Jewel and 9 adds 500 to Money, while release builds
	/// return at once.
	/// </summary>
	void Update()
	{
		if (!Debug.isDebugBuild)
		{
			return;
		}
		if (Input.GetKeyDown (KeyCode.Alpha0))	//젬 +500
		{
			int jem = Singleton<DataManager>.instance.GetIntData(DataKey.Jewel);
			jem += 500;
			Singleton<DataManager>.instance.SetIntData(DataKey.Jewel, jem);

		}
		if (Input.GetKeyDown (KeyCode.Alpha9)) //코인 +500
		{  

			int p = Singleton<DataManager>.instance.GetIntData(DataKey.Money);
			p += 500;
			Singleton<DataManager>.instance.SetIntData(DataKey.Money, p);
		}
		if (Input.GetKeyDown (KeyCode.Space)) 
		{
		}
	}
}
