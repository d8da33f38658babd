/*
 * Drives the in-game HUD. Init wires the touch buttons to the player character and shows or hides
 * the skill and super buttons by tutorial state, character level, stage prohibitions and chapter.
 * It also registers rush or kill commands with the command manager according to game mode. Each
 * frame, Update either runs the three-step resume countdown after a pause or counts the score and
 * money digit sprites up toward the play manager's values. IncreaseRushCount advances the combo,
 * grants combo rewards and replays the counter tweens. OnDestroy removes the registered command
 * keys.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LANVAREX;

/// <summary>
/// UI game panel.
/// </summary>
public class UIGamePanel : UIPanelBase
{	
	/// <summary>
	/// These are method names sent to the player character's object; SendMessage with
	/// RequireReceiver expects a receiver with exactly these names.
	/// </summary>
	private const string BUTTON_JUMP_CLICK = "PlayJump";
	private const string BUTTON_ATTACK_DOWN_CLICK = "PadAttackDown";
	private const string BUTTON_ATTACK_UP_CLICK = "PadAttackUP";
	
	/// <summary>
	/// Command keys are added in Init and removed in OnDestroy. The kill key is registered only in
	/// Infinity mode and the other two only outside it, and both the kill and rush keys map to
	/// IncreaseRushCommand.
	/// </summary>
	public static readonly string GamePanelIncreaseRushCommand = "UIGamePanel_IncreaseRush";
	public static readonly string GamePanelIncreaseKillCommand = "UIGamePanel_IncreaseKill";
	public static readonly string GamePanelResetRushCommand = "UIGamePanel_ResetRush";

	public UISprite bossBlackSprite;
	//Quest Panel
	public UISprite questMain;
	public UISprite questCompleteEventSprite;
	public UILabel questTextInfo;
	public UILabel questPer;
	public UILabel questAchieveCurrent;
	public UILabel questAchieveMax;

	//IngameStruct
	public UILabel lifesLabel;
	
	public UISprite CharacterIcon;
	public GameObject bossHPRoot;

	private PCBehavior pcCharacter;

	public GameObject attackButton;
    public GameObject jumpButton;
	public GameObject skillButton;
	public GameObject superButton;
	
	public UIButton pauseButton;
	public UIButton rePlayButton;
	public UIButton exitButton;

	public UISprite pauseBackGround;
	public UISprite countLabel;

	public Transform ScoreParent;
	/// <summary>
	/// Digit sprites are taken from ScoreParent's children in Init; displayScoreValue is the number
	/// currently drawn, which trails the real score.
	/// </summary>
	private List<UISprite> ScoreNumberList = new List<UISprite>();
	private int displayScoreValue = 0;

	public Transform MoneyParent;
	private List<UISprite> MoneyNumberList = new List<UISprite>();
	public UISprite m_CoinSprite;
	/// <summary>
	/// Seconds the big coin icon stays up after a money change before BaseCoinSprite restores the
	/// normal icon.
	/// </summary>
	public float m_CoinLightTime = 0.5f;
	private int displayMoneyValue = 0;

	public UISprite m_RushBonusLight;
	/// <summary>
	/// m_fBonusFrameTime is the seconds per light frame in BonusAnimation; m_fBounsLastTime is how
	/// long the last frame stays before the light hides.
	/// </summary>
	public float m_fBonusFrameTime=0.3f;
	public float m_fBounsLastTime = 1.0f;
	public UISprite m_RushBonusText;

	public GameObject RushParent;
	public TweenScale RushNumberParent;
	public TweenScale RushTextEvent;
	public TweenAlpha RushAlphaEvent;
	private List<UISprite> RushNumberList = new List<UISprite>();
	private List<UISprite> RushEffectNumberList = new List<UISprite>();
	/// <summary>
	/// Current combo count. defaltScale is the tween target at rest, and countingScale is the
	/// larger target used right after each increase.
	/// </summary>
	private int RushCount = 0;
	private float defaltScale = 1.1f;
	private float countingScale = 1.5f;

	/// <summary>
	/// Combo rewards keyed by combo count, loaded in Init and looked up on every increase.
	/// </summary>
	private Dictionary<int, CompensationAct> rewardDictionary;

	public UILabel curTipTextLabel;

	/// <summary>
	/// Resume countdown state: Update adds unscaled time while isReplayGame is set and steps
	/// gameStartCounter down from 3 once per replaySetTime seconds.
	/// </summary>
	private bool isReplayGame = false;
	private float deltaTime = 0;
	private float replaySetTime = 1.0f;
	private int gameStartCounter = 3;

#region init
	public override void Init() 
	{
		base.Init();

		UITutorialStates.gamePanel = this;

		// The icon name is "icon_" plus the selected character sprite name in lower case; for
		// example, Knight gives icon_knight.
		CharacterIcon.spriteName = string.Format("icon_{0}", Singleton<PlayerAccountManager>.instance.SelectCharSpriteName.ToLower());

		InGamePlayManager ipm = Immortal<InGamePlayManager>.instance;
		pcCharacter = ipm.GetPlayer;
		UIEventListener.Get(superButton).onPress = SuperButtonClick;
        UIEventListener.Get(attackButton).onPress = PressAttackButton;
        UIEventListener.Get(jumpButton).onPress = PressJumpButton;
		// In tutorials the skill button appears only once the intro tutorial is fully cleared,
		// otherwise skill and super are both hidden. Outside tutorials, skill shows when
		// SelectSkill is at most the character level.
		if(Immortal<InGamePlayManager>.instance.GETIsTutorial)
		{
			if(Singleton<DataManager>.instance.GetIntData(TutorialKey.IntroTutorialAllClear) == 1)
			{
				skillButton.SetActive(true);
				UIEventListener.Get(skillButton).onPress = SkillButtonClick;
			}
			else
			{
				skillButton.SetActive(false);
				superButton.SetActive(false);
			}
		}
		else
		{
			if(Singleton<PlayerAccountManager>.instance.SelectSkill <=
			   Singleton<PlayerAccountManager>.instance.CharacterLevel)
			{
				skillButton.SetActive(true);
				UIEventListener.Get(skillButton).onPress = SkillButtonClick;
			}
			else
			{
				skillButton.SetActive(false);
			}

		}
		// Super is hidden in every tutorial, even after the intro has been cleared.
		if(Immortal<InGamePlayManager>.instance.GETIsTutorial)
		{
			superButton.SetActive(false);
		}
		UIEventListener.Get(pauseButton.gameObject).onClick = PauseButtonClick;
		UIEventListener.Get(rePlayButton.gameObject).onClick = ReplayButtonClick;
		UIEventListener.Get(exitButton.gameObject).onClick = ExitButtonClick;
		
		pauseBackGround.gameObject.SetActive(false);
		rePlayButton.gameObject.SetActive(false);
		exitButton.gameObject.SetActive(false);
		
		// The digit lists must be filled before SetNumber draws the starting score and money; the
		// rush lists come from the Base and Effect children of RushNumberParent.
		NGUIHelper.TransToTypeList<UISprite>(ScoreParent, ScoreNumberList);
		NGUIHelper.TransToTypeList<UISprite>(MoneyParent, MoneyNumberList);
		NGUIHelper.TransToTypeList<UISprite>(RushNumberParent.transform.FindChild("Base"), RushNumberList);
		NGUIHelper.TransToTypeList<UISprite>(RushNumberParent.transform.FindChild("Effect"), RushEffectNumberList);

		SetNumber(ScoreNumberList, false, ipm.Score);
		SetNumber(MoneyNumberList, true, ipm.Money);

		rewardDictionary = Singleton<DataManager>.instance.GetCompensationDictionary();	

		
		// Infinity hides the quest panel, counts through the kill key with a kill_font label and
		// starts at zero. Other modes use the rush and reset keys and start from the equipped
		// StartRushCount.
		switch(Singleton<DataManager>.instance.GETGameMode)
		{
		case GameMode.Infinity:

			GlobalQuestInfoOnOff(false);

			Singleton<CommandManager>.instance.Add(GamePanelIncreaseKillCommand, new IncreaseRushCommand(this));

			UISprite rushSprite = RushTextEvent.GetComponent<UISprite>();
			if(rushSprite)
			{
				rushSprite.spriteName = "kill_font";
			}

			ResetRush(true);
		
			break;
		default: 

			if(!Immortal<InGamePlayManager>.instance.GETIsTutorial)
			{
				GlobalQuestInfoOnOff(true);
				int questCurrentIndex = Singleton<DataManager>.instance.GetIntData(DataKey.QuestCurrentID);
				
				// A quest ID of 0 means no active quest, so the counters are hidden and a fixed
				// message is centered.
				if(questCurrentIndex != 0)
				{
					questTextInfo.text = Singleton<DataManager>.instance.QuestText(questCurrentIndex);
					questAchieveCurrent.text =  Singleton<DataManager>.instance.GetIntData(DataKey.QuestCurrentAchieveCurrent).ToString();
					questAchieveMax.text = Singleton<DataManager>.instance.GetIntData(DataKey.QuestCurrentAchieveMax).ToString();
				}
				else
				{
					questAchieveCurrent.gameObject.SetActive(false);
					questAchieveMax.gameObject.SetActive(false);
					questPer.gameObject.SetActive(false);
					questTextInfo.transform.localPosition = Vector3.zero;
					questTextInfo.text = "현재 진행중인 퀘스트가 없습니다.";
				}
			}
			else
			{
				GlobalQuestInfoOnOff(false);
			}

			Singleton<CommandManager>.instance.Add(GamePanelIncreaseRushCommand, new IncreaseRushCommand(this));
			Singleton<CommandManager>.instance.Add(GamePanelResetRushCommand, new ResetRushCommand(this));
		
			ResetRush(false);

			// Split on commas only, with exact token matches for SPECIAL_SKILL, BODY_SKILL and
			// ATTACK. Because spaces are not trimmed, "ATTACK, BODY_SKILL" hides only the attack
			// button.
			if(Immortal<InGamePlayManager>.instance.GETCurrentStageInfo.prohibitionButtonInfo != null)
			{
				string[] prohibitionList = Immortal<InGamePlayManager>.instance.GETCurrentStageInfo.prohibitionButtonInfo.Split(',');
				if(prohibitionList != null && prohibitionList.Length > 0)
				{
					for(int i=0; i<prohibitionList.Length; ++i)
					{
						if(prohibitionList[i] == "SPECIAL_SKILL")
						{
							superButton.SetActive(false);
						}
						
						if(prohibitionList[i] == "BODY_SKILL")
						{
							skillButton.SetActive(false);
						}
						
						if(prohibitionList[i] == "ATTACK")
						{
							attackButton.SetActive(false);
						}
					}
				}
			}

			break;
		}

		
		// This step runs after the tutorial, level and prohibition rules above, so chapter 0
		// outside Infinity turns skill and super back on regardless of them.
		if(Singleton<DataManager>.instance.Chapter == 0 && Singleton<DataManager>.instance.GETGameMode != GameMode.Infinity)
		{
			skillButton.SetActive(true);
			UIEventListener.Get(skillButton).onPress = SkillButtonClick;
			superButton.SetActive(true);
		}

		// Lives start hidden, since a value of 0 or less hides the label.
		SetLifeLabel(0);
		
		curTipTextLabel.gameObject.SetActive(false);

	}
#endregion

	/// <summary>
	/// Shows the count and hides the label for zero or fewer lives; for example, 3 shows "3" and 0
	/// hides it.
	/// </summary>
	public void SetLifeLabel(int life)
	{
		lifesLabel.text = life + string.Empty;
		
		if(life <= 0)
		{
			lifesLabel.gameObject.SetActive(false);
		}
		else
		{
			lifesLabel.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// The null check lets a panel without a quest sprite skip this step.
	/// </summary>
	private void GlobalQuestInfoOnOff(bool isSwitch)
	{
		if(questMain != null)
		{
			questMain.gameObject.SetActive(isSwitch);
		}
	}
	
    
	
	private void GlobalQuestComplete()
	{
		questCompleteEventSprite.gameObject.SetActive(true);
	}
	private void GlobalQuestAchieveFlush(int flushValue)
	{
		questAchieveCurrent.text = flushValue.ToString() ;
	}
	
	/// <summary>
	/// Greys out the four action buttons and turns off their box colliders so they take no touches.
	/// </summary>
	private void DisableActionButton()
	{
        jumpButton.GetComponent<UIButton>().UpdateColor(false, true);
        jumpButton.GetComponent<BoxCollider>().enabled = false;
        attackButton.GetComponent<UIButton>().UpdateColor(false, true);
        attackButton.GetComponent<BoxCollider>().enabled = false;
		superButton.GetComponent<UIButton>().UpdateColor(false, true);
		superButton.GetComponent<BoxCollider>().enabled = false;
        skillButton.GetComponent<UIButton>().UpdateColor(false, true);
        skillButton.GetComponent<BoxCollider>().enabled = false;
	}
	
	
#region 버튼 이벤트
	/// <summary>
	/// Pausing is ignored while the player is dead. If a boss exists and has died, only the pause
	/// button's collider is turned off. Otherwise time freezes at scale 0, the horse sounds stop,
	/// the menu shows and the pause button is disabled.
	/// </summary>
	private void PauseButtonClick(GameObject go)
	{
		if(Immortal<InGamePlayManager>.instance.GetPlayerInfo.IsDie)
			return;
		
		if(Immortal<InGamePlayManager>.instance.GETBoss != null)
		{
			if(Immortal<InGamePlayManager>.instance.GETBossBehavior.DieConfirm())
			{
				go.collider.enabled = false;
				return;
			}
		}
		
		// In chapter 0 the panel depth is raised to 50000; ReplayButtonClick sets it back to 1.
		if(Singleton<DataManager>.instance.Chapter == 0)
		{
			this.gameObject.GetComponent<UIPanel>().depth = 50000;
		}
		Time.timeScale = 0;
		Immortal<AudioManager>.instance.StopSound("HorseHoofSound");
		Immortal<AudioManager>.instance.StopSound("HorseHowling");
		
		SetMenuButtonEnable(true);
		SetPauseButtonEnable(false);
	}

	/// <summary>
	/// Time stays frozen here. The menu hides, the action buttons lose touch and StopCount3 shows,
	/// and Update then finishes the resume.
	/// </summary>
	private void ReplayButtonClick(GameObject go)
	{
		if(Singleton<DataManager>.instance.Chapter == 0)
		{
			this.gameObject.GetComponent<UIPanel>().depth = 1;
		}
		
		SetMenuButtonEnable(false);
		behaviorButton(false);
		countLabel.gameObject.SetActive(true);
		countLabel.spriteName = string.Format("StopCount{0}", gameStartCounter);

		isReplayGame = true;
	}
	
	/// <summary>
	/// Exiting is blocked in tutorials and after a boss has died. Otherwise it stops all sound,
	/// zeroes the quest progress if the quest is not complete, restores the pause controls and X1
	/// game speed, steps back one UI state, then resets score and money and releases game objects.
	/// </summary>
	private void ExitButtonClick(GameObject go)
	{
		if(Immortal<InGamePlayManager>.instance.GETIsTutorial)
		{
			return;
		}
		
		if(Immortal<InGamePlayManager>.instance.GETBoss != null)
		{
			if(Immortal<InGamePlayManager>.instance.GETBossBehavior.DieConfirm())
			{
				return;
			}
		}
		
		Immortal<AudioManager>.instance.AllStopSound();
		Immortal<InGamePlayManager>.instance.GETIsAllGameSoundStop = false;
		
		//퀘스트 관련 모두 초기화
		if(Singleton<QuestManager>.instance.GETGlobalQuestBase != null)
		{
			//퀘스트를 완료 하지 못한 경우
			if(!Singleton<QuestManager>.instance.GETGlobalQuestBase.GETCurrentQuestComplete)
			{
				Singleton<DataManager>.instance.SetIntData(DataKey.QuestCurrentAchieveCurrent, 0);
			}
		}
		
		SetMenuButtonEnable(false);
		SetPauseButtonEnable(true);
		Immortal<InGamePlayManager>.instance.GetPlayerInfo = null;
		
		Immortal<CustomTimeManager>.instance.SetGameSpeed(GameSpeed.X1);
		
		Immortal<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_BACK);
		
		Immortal<InGamePlayManager>.instance.ScoreMoneyReset();
		Immortal<InGamePlayManager>.instance.ReleaseObjectFromMemory();
	}
#endregion
	
	private void SetMenuButtonEnable(bool isEnable)
	{
		pauseBackGround.gameObject.SetActive(isEnable);
		
		rePlayButton.gameObject.SetActive(isEnable);
		exitButton.gameObject.SetActive(isEnable);
	}
	
	/// <summary>
	/// The pause button takes presses only while its collider is on, and its color follows the same
	/// flag.
	/// </summary>
	private void SetPauseButtonEnable(bool isEnable)
	{
		pauseButton.collider.enabled = isEnable;
		pauseButton.UpdateColor(isEnable, isEnable);
	}

	/// <summary>
	/// Turns touch on or off for the four action buttons through their colliders only, leaving
	/// their color unchanged.
	/// </summary>
	private void behaviorButton (bool isEnable)
	{
		skillButton.collider.enabled = isEnable;
		superButton.collider.enabled = isEnable;
		attackButton.collider.enabled = isEnable;
		jumpButton.collider.enabled = isEnable;
	}
	
	
#region 버튼 이벤트
	/// <summary>
	/// Each press handler scales its button to 1.2 while held and back to 1.0 on release. In
	/// chapter 0, actions fire on press only when the tutorial is not delaying clicks; in other
	/// chapters they fire on every press.
	/// </summary>
	private void SkillButtonClick(GameObject go, bool isPress)
	{
		SetButtonScale(go, isPress);
		
		if(Singleton<DataManager>.instance.Chapter == 0)
		{
			if(isPress && !Immortal<TutorialAction>.instance.isDelayBtnClick)
			{
				// Before the tutorial skill plays, the InActive child is drawn one depth above the
				// button sprite.
				skillButton.transform.FindChild("InActive").GetComponent<UISprite>().depth = (skillButton.GetComponent<UISprite>().depth+1);
				pcCharacter.PlaySkillAttackTutorial();
			}
		}
		else
		{			
			if(isPress)
				pcCharacter.PlaySkillAttack();
		}
	}
	
	private void SuperButtonClick(GameObject go, bool isPress)
	{
		SetButtonScale(go, isPress);
		
		if(Singleton<DataManager>.instance.Chapter == 0)
		{
			if(isPress && !Immortal<TutorialAction>.instance.isDelayBtnClick)
			{
				pcCharacter.PlaySuperAttack();
			}
		}
		else
		{
			if(isPress)
				pcCharacter.PlaySuperAttack();
		}
	}
	
	private void PressJumpButton(GameObject go, bool isPress)
	{
		SetButtonScale(go, isPress);
		
		if(Singleton<DataManager>.instance.Chapter == 0)
		{
			if(isPress && !Immortal<TutorialAction>.instance.isDelayBtnClick)
			{
				pcCharacter.SendMessage(BUTTON_JUMP_CLICK, SendMessageOptions.RequireReceiver);
			}
		}
		else
		{
			if(isPress)
				pcCharacter.SendMessage(BUTTON_JUMP_CLICK, SendMessageOptions.RequireReceiver);
		}
	}
	
	/// <summary>
	/// Attack reacts to both press and release by sending the down or up message. In chapter 0,
	/// touches are ignored during the horse event, and a press sets timeScale back to 1.
	/// </summary>
	private void PressAttackButton(GameObject go, bool isPress)
	{
		//튜토리얼 처리, 말 입장할 때 공격 터치 막기
		if(Immortal<InGamePlayManager>.instance.GetPlayer.GETIsHorseEvent && Singleton<DataManager>.instance.Chapter == 0)
		{
			return;
		}
		
		if(isPress)
		{
			if(Singleton<DataManager>.instance.Chapter == 0)
			{
				Time.timeScale = 1;
			}
		}
		
		
		SetButtonScale(go, isPress);
		pcCharacter.SendMessage(isPress ? BUTTON_ATTACK_DOWN_CLICK : BUTTON_ATTACK_UP_CLICK, 
								SendMessageOptions.RequireReceiver);
	}
	
	
	private void SetButtonScale(GameObject go, bool isPress)
	{
		go.transform.localScale = Vector3.one * (isPress ? 1.2f : 1.0f );
	}
	
#endregion

	/// <summary>
	/// The countdown uses RealTime.deltaTime because timeScale is 0 while paused, so scaled time
	/// would not advance.
	/// </summary>
	private void Update()
	{
		if(isReplayGame)
		{
			deltaTime+= RealTime.deltaTime;
			if(deltaTime >= replaySetTime)
			{
				// The counter goes 3, 2, 1, 0: StopCount2 shows at 1s, StopCount1 at 2s, and play
				// resumes at 3s. Overshoot is kept by subtracting replaySetTime rather than
				// zeroing.
				if(--gameStartCounter == 0)
				{
					// The hoof loop restarts if the horse event was running, since pausing stopped
					// HorseHoofSound; horse-coin bonus maps use the no-wind variant.
					if(Immortal<InGamePlayManager>.instance.GetPlayer.GETIsHorseEvent)
					{
						if(Immortal<InGamePlayManager>.instance.GETCurrentStageInfo.MapType == StageSelectType.BONUS_MAP)
						{
							if(Immortal<InGamePlayManager>.instance.GETCurrentStageInfo.BonusType == BonusSelectType.EVENT_HORSE_COIN)
							{
								Immortal<AudioManager>.instance.PlaySound("HorseHoofNoWindSound", true);
							}
							else
							{
								Immortal<AudioManager>.instance.PlaySound("HorseHoofSound", true);
							}
						}
						else
						{
							Immortal<AudioManager>.instance.PlaySound("HorseHoofSound", true);
						}
					}
					
					deltaTime = 0;
					gameStartCounter = 3;
					SetPauseButtonEnable(true);
					countLabel.gameObject.SetActive(false);
					behaviorButton(true);
					isReplayGame = false;
					
					StageSelectType mapType = Immortal<InGamePlayManager>.instance.GETCurrentStageInfo.MapType;
					BonusSelectType bonusType = Immortal<InGamePlayManager>.instance.GETCurrentStageInfo.BonusType;

					// Horse-coin bonus maps resume at a time scale of 1.5, and all other maps at
					// 1.
					if (mapType == StageSelectType.BONUS_MAP && bonusType == BonusSelectType.EVENT_HORSE_COIN)
					{
						Time.timeScale = 1.5f;
					}
					else Time.timeScale = 1;
				}
				else 
				{
					countLabel.spriteName = string.Format("StopCount{0}", gameStartCounter);
					deltaTime-=replaySetTime;
				}
			}
			
			// The score and money digits do not count up during the countdown.
			return;
		}

		NumberPlusEvent(MoneyNumberList, true, Immortal<InGamePlayManager>.instance);
		NumberPlusEvent(ScoreNumberList, false, Immortal<InGamePlayManager>.instance);
		
	}

	private void bossBarRootOn()
	{
		Immortal<AudioManager>.instance.PlaySound("BossEnergy", false);
		bossHPRoot.SetActive(true);
	}
	
#region NumberSettings
	
	/// <summary>
	/// Raises the shown value by at most 100 per frame without passing the model value; for
	/// example, shown 250 and money 320 gives 320 next frame. It only counts upward.
	/// </summary>
	private void NumberPlusEvent(List<UISprite> label, bool isMoney, InGamePlayManager manager)
	{
		int modelValueBuffer = isMoney ? manager.Money : manager.Score;
		int displayValueBuffer = isMoney ? displayMoneyValue : displayScoreValue;
		
		if(displayValueBuffer < modelValueBuffer)
		{
			int upperNumber = 100;
			displayValueBuffer += upperNumber;
			displayValueBuffer = displayValueBuffer > modelValueBuffer ? modelValueBuffer : displayValueBuffer;
			SetNumber(label, isMoney, displayValueBuffer);
		}
	}
	
	/// <summary>
	/// Draws the digits and records the shown value. Every money draw, including the one from Init,
	/// also lights the big coin icon.
	/// </summary>
	private void SetNumber(List<UISprite> label, bool isMoney, int viewValue)
	{
		NGUIHelper.SpriteToNumber(label, viewValue, string.Empty);
		if(isMoney)
		{
			SetCoinSpriteName("icon_coin_big", true);
			displayMoneyValue = viewValue;
		}
		else displayScoreValue = viewValue;
		
	}
	
	/// <summary>
	/// Each lit call cancels the pending restore and schedules it again, so steady money gain keeps
	/// the big icon up until m_CoinLightTime after the last change.
	/// </summary>
	private void SetCoinSpriteName(string spriteName, bool isLight = false)
	{
		m_CoinSprite.spriteName = spriteName;
		
		if(isLight)
		{
			CancelInvoke("BaseCoinSprite");
			Invoke("BaseCoinSprite", m_CoinLightTime);
		}
	}
	
	private void BaseCoinSprite()
	{
		SetCoinSpriteName("icon_coin", false);
	}
#endregion

	#region Rush Method
	/// <summary>
	/// Removes all three keys, whichever mode registered them.
	/// </summary>
	public override void OnDestroy ()
	{
		Singleton<CommandManager>.instance.Remove(GamePanelIncreaseRushCommand);
		Singleton<CommandManager>.instance.Remove(GamePanelResetRushCommand);
		Singleton<CommandManager>.instance.Remove(GamePanelIncreaseKillCommand);
		base.OnDestroy ();
	}

	/// <summary>
	/// Infinity starts at 0 and other modes at the equipped StartRushCount. The counter stays
	/// hidden until the next increase.
	/// </summary>
	public void ResetRush(bool isInfinity = false)
	{
		RushCount = isInfinity ? 0 : Singleton<EquipItemManager>.instance.StartRushCount ;

		RushParent.SetActive(false);

		NGUIHelper.SpriteToNumber(RushNumberList, RushCount, "numbers_combo_");
	}

	private const string rushNumberString = "numbers_combo_";

	public void IncreaseRushCount()
	{
		RushCount += 1;
		// These quest checks fire on every increase at or above 30 and 60, not just when crossing
		// them, and always pass 30 or 60.
		if(RushCount >= 30)
		{
			Singleton<QuestManager>.instance.GlobalQueckCheck(24000009, 30);
		}

		if(RushCount >= 60)
		{
			Singleton<QuestManager>.instance.GlobalQueckCheck(24000022, 60);
		}
	
		Immortal<InGamePlayManager>.instance.RushCount = RushCount;

		// The first increase after a reset restarts the parent tween and shows the counter.
		if(!RushParent.activeSelf)
		{
			NGUIHelper.ResetUITween(RushParent.GetComponent<UITweener>(), true, false, 0, true);
			RushParent.SetActive(true);
		}

		// A matching reward runs one effect per listed type: attack grants an item, while Coin and
		// Gold set NPC flags that EndCoin and EndGold clear after CompensationValue seconds. The
		// bonus text sprite comes from the first type.
		if(rewardDictionary.ContainsKey(RushCount))
		{
			ItemManager im = Immortal<ItemManager>.instance;	
			CompensationAct currentCompen = rewardDictionary[RushCount];
			m_RushBonusText.spriteName = string.Format("combo_bonustext_{0}", currentCompen.typeList[0].ToString().ToLower());
			
			//아이템 변수처리
			int actCount = currentCompen.typeList.Count;
			int CompensationValue = currentCompen.CompensationValue;
			for(int i=0; i<actCount; ++i)
			{
				switch(currentCompen.typeList[i])
				{
				case CompensationType.ATK:
					im.AcquisitionItem(InGameItemType.IncreaseAttack, CompensationValue, Vector3.zero, 1f);
					break;
				case CompensationType.Coin:
					NPCBehavior.isCoin2X = true;
					Invoke("EndCoin"  , (float)CompensationValue);
					break;
				case CompensationType.Gold:
					NPCBehavior.isGold = true;
					Invoke("EndGold"  , (float)CompensationValue);
					break;
				// In Infinity, HP and SP are percentages of the maximum; for example, max health
				// 500 and value 20 gives 100. CompensationValue is reassigned, so later types in
				// the same entry receive the converted number.
				case CompensationType.HP:
					CompensationValue = Singleton<DataManager>.instance.GETGameMode == GameMode.Infinity ? 
										pcCharacter.GETStatInfo.GetMaxHealth*CompensationValue/100 : CompensationValue;
					im.AcquisitionItem(InGameItemType.RecoveryHP, CompensationValue);
					break;
				case CompensationType.SP:
					CompensationValue = Singleton<DataManager>.instance.GETGameMode == GameMode.Infinity ? 
						pcCharacter.GETStatInfo.GetMaxMana*CompensationValue/100 : CompensationValue;
					im.AcquisitionItem(InGameItemType.RecoverySP, CompensationValue);
					break;
				}
			}
		
			StartCoroutine(BonusAnimation());
		}
		
		//퀘스트 Max콤보
		Singleton<QuestManager>.instance.QuestSuccessCheck(Quest_Type.MAXCombo, RushCount);
		
		//정보 갱신
		NGUIHelper.SpriteToNumber(RushNumberList, RushCount, rushNumberString);
		NGUIHelper.SpriteToNumber(RushEffectNumberList, RushCount, rushNumberString+"wh_" );

		// Tweens now aim at 1.5; SetDefaltScale runs after the number tween's duration and sets
		// them back to 1.1 for later plays.
		RushNumberParent.to = Vector3.one * countingScale;
		RushTextEvent.to = Vector3.one * countingScale;

		NGUIHelper.ResetUITween(RushTextEvent, true, false, 0, true);
		NGUIHelper.ResetUITween(RushAlphaEvent, true, false, 0, true);
		
		UITweener[] tweens = RushNumberParent.GetComponents<UITweener>();
		for(int i=0; i<tweens.Length; ++i)
		{
			NGUIHelper.ResetUITween(tweens[i], true, false, 0, true);
		}

		Invoke("SetDefaltScale", RushNumberParent.duration);
	}

	public void SetDefaltScale()
	{
		RushNumberParent.to = Vector3.one * defaltScale;
		RushTextEvent.to = Vector3.one * defaltScale;

		int count = RushNumberList.Count;
		// Each digit is tinted to 0.81 of white in every color channel, with alpha forced back to
		// 1.
		Color Default = Color.white * 0.81f;
		Default.a = 1;
		for(int i=0; i<count; ++i)
		{
			RushNumberList[i].color = Default;
		}
	}
	
	/// <summary>
	/// Runs on realtimeSinceStartup, so it plays while time is paused or scaled. Frames 01 to 04
	/// each last m_fBonusFrameTime with leftover time carried forward, then frame 04 stays for
	/// m_fBounsLastTime. With 0.3s and 1.0s, the light hides after about 1.9s.
	/// </summary>
	IEnumerator BonusAnimation()
	{
		string lightSpriteName = "combo_bonus_light0{0}";
		int count = 1;
		m_RushBonusLight.spriteName = string.Format(lightSpriteName, count);
		m_RushBonusLight.gameObject.SetActive(true);
		float waitTIme = 0;
		float preTIme = Time.realtimeSinceStartup;
		while(count<4)
		{
			yield return null;
			
			waitTIme += Time.realtimeSinceStartup - preTIme;
			preTIme = Time.realtimeSinceStartup;
			
			if(waitTIme < m_fBonusFrameTime)continue;
			
			waitTIme -=m_fBonusFrameTime;
			
			m_RushBonusLight.spriteName = string.Format(lightSpriteName, ++count);
		}
		
		while(true)
		{
			yield return null;
			
			waitTIme += Time.realtimeSinceStartup - preTIme;
			preTIme = Time.realtimeSinceStartup;
			
			if(waitTIme < m_fBounsLastTime)continue;
			break;
		}
		
		
		m_RushBonusLight.gameObject.SetActive(false);
		yield break;
	}
	
	/// <summary>
	/// These clear the Coin and Gold reward flags once their invoked duration ends.
	/// </summary>
	private void EndCoin()
	{
		NPCBehavior.isCoin2X = false;
	}
	
	private void EndGold()
	{
		NPCBehavior.isGold = false;
	}
	
	#endregion
}
