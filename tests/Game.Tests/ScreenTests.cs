/*
 * Drives the game's menu screens end to end: each test finds active scene objects by their
 * hierarchy path, clicks them, advances simulated time, then checks labels, sprites, the UI state
 * machine and saved data. ToCharacterSelect plays a first install through and restarts, and
 * ToLobby and ToStageSelect build on it. Their optional setup callback runs at character select,
 * so saved values are in place before the lobby reads them. Restart swaps every plain singleton
 * and boots again on the same save, so state carries over only through saved data.
 */
using System;
using LANVAREX;
using UnityEngine;
using Xunit;
using S = UIStateManager.UI_STATE;

/// <summary>Every menu screen from the start, through the clicks a player makes.</summary>
public class ScreenTests : GameTest
{
	/// <summary>The game's plain C# singletons live as long as the process: a restart makes them anew.</summary>
	static void FreshSingletons()
	{
		// Only types whose direct base is a closed Singleton<T> are replaced. The static
		// "instance" property is set with a null target, and CreateInstance(t, true) also accepts
		// a non-public constructor.
		foreach (Type t in typeof(DataManager).Assembly.GetTypes())
			if (t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(Singleton<>))
				t.BaseType.GetProperty("instance").SetValue(null, Activator.CreateInstance(t, true));
	}

	/// <summary>Closing the game and starting it again on the same save.</summary>
	UIStateManager Restart()
	{
		// The order matters: the simulation is reset and the singletons replaced before Boot, so
		// the new run reads the save through fresh instances and not through state left from the
		// previous run.
		Application.Quit();
		Simulation.Reset();
		FreshSingletons();
		return Boot();
	}

	/// <summary>
	/// Both properties read instance on every access, so after a Restart they return the replaced
	/// objects; a cached reference would still point at the old run's instance.
	/// </summary>
	static DataManager Data { get { return Singleton<DataManager>.instance; } }
	static PlayerAccountManager Account { get { return Singleton<PlayerAccountManager>.instance; } }

	/// <summary>The n-th active object whose path ends with the given path (rows made from one prefab share a name).</summary>
	static GameObject Find(string path, int nth = 1)
	{
		// Roots and their children are walked in scene order, and nth counts down only on matches,
		// so nth = 3 returns the third active match. Because "/" is prefixed, the path must match
		// whole names, and the object needs at least one parent above it.
		foreach (GameObject root in Simulation.SceneObjects)
			foreach (Transform t in root.GetComponentsInChildren<Transform>())
				if (t.gameObject.activeInHierarchy && PathOf(t).EndsWith("/" + path) && --nth == 0) return t.gameObject;
		// Returns null when there are fewer than nth active matches; several tests rely on this to
		// assert that a panel or button is hidden.
		return null;
	}

	/// <summary>
	/// Builds the path recursively from the root down: a StartButton under UITitlePanel under a
	/// root named R gives "R/UITitlePanel/StartButton".
	/// </summary>
	static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

	static void Tap(string path, float wait = 1f, int nth = 1)
	{
		// Tap fails the test with the path in its message when nothing matches, so a missing
		// button does not surface later as an unrelated assertion.
		GameObject go = Find(path, nth);
		Assert.True(go != null, "no active " + path);
		Click(go);
		// Runs wait seconds of simulated time after the click, so screen transitions and tweens
		// finish before the next lookup.
		Simulation.Run(wait);
	}

	/// <summary>Sends what NGUI's camera sends on a drag across the object.</summary>
	static void Drag(string path, float dx)
	{
		// There is no null check here, so a missing path throws when the first message is sent.
		GameObject go = Find(path);
		// DontRequireReceiver keeps an object without a handler from raising an error. Press, drag
		// by dx and release are sent in that order, then a single step lets the scroll bar apply
		// the change.
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnDrag", new Vector2(dx, 0f), SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		Simulation.Step();
	}

	/// <summary>
	/// Both lookups throw if the object is missing or lacks the component.
	/// </summary>
	static string Text(string path, int nth = 1) { return Find(path, nth).GetComponent<UILabel>().text; }
	static string Sprite(string path, int nth = 1) { return Find(path, nth).GetComponent<UISprite>().spriteName; }
	static S State(UIStateManager m) { return m.FSM.Current_State; }

	/// <summary>A first install played up to its first run, then a later start at character select.</summary>
	UIStateManager ToCharacterSelect()
	{
		Boot();
		Tap("UITitlePanel/StartButton", 3);
		Tap("UICartoonPanel/SkipButton", 3);
		Tap("UICharacterSelectPanel/OkButton", 3);
		UIStateManager m = Restart();
		Tap("UITitlePanel/StartButton", 3);
		return m;
	}

	/// <summary>The lobby of a later start; setup runs at character select, with the game's own save calls.</summary>
	UIStateManager ToLobby(Action setup = null)
	{
		UIStateManager m = ToCharacterSelect();
		if (setup != null) setup();
		Tap("UICharacterSelectPanel/OkButton", 5);
		Assert.Equal(S.STATE_LOBBY, State(m));
		return m;
	}

	UIStateManager ToStageSelect(Action setup = null)
	{
		UIStateManager m = ToLobby(setup);
		Tap("UILobbyPanel/Info/StartButton", 4);
		Assert.Equal(S.STATE_STAGESELECT, State(m));
		return m;
	}

	/// <summary>
	/// Whole seconds since 1970-01-01: the tick difference divided by 10,000,000 ticks per second.
	/// </summary>
	static int Now() { return (int)((DateTime.UtcNow.Ticks - new DateTime(1970, 1, 1).Ticks) / 10000000); }

	[Fact]
	public void ManduRechargesFromTheSavedTimeAndTheLobbyShowsTheCountdown()
	{
		ToLobby();
		// These values are written at the lobby, and the restart below makes the game read them at
		// startup.
		Data.SaveData(DataKey.Mandu, 90);
		Data.SaveData(DataKey.ManduTime, Now() - 1400);
		Data.SaveData(DataKey.Mandu_ChargeTime, 100);

		Restart();
		Tap("UITitlePanel/StartButton", 3);
		// This is no longer a first install, so the title leads to character select and OK leads
		// to the lobby.
		Tap("UICharacterSelectPanel/OkButton", 5);

		// 100 s left at the save, then two full 600 s: three mandu, and 101 s into the next one
		Assert.Equal("93", Text("UILobbyPanel/Info/Top/Mandu"));
		// A full 600 s charge less the 101 s already run gives 499. The range down to 480 leaves
		// room for the seconds that pass while the game restarts and the taps run.
		int left = Immortal<UIManager>.instance.Mandu_Time;
		Assert.InRange(left, 480, 499);
		Assert.Equal(NGUIHelper.ReturnTimeAddComma(left), Text("UILobbyPanel/Info/Top/ManduTime"));
		// Running one second past the countdown completes the next charge, so the count goes from
		// 93 to 94.
		Simulation.Run(left + 1);
		Assert.Equal("94", Text("UILobbyPanel/Info/Top/Mandu"));
	}

	[Fact]
	public void TitleGoesToTheCartoonOnFirstInstallAndToCharacterSelectLater()
	{
		UIStateManager m = Boot();
		Tap("UITitlePanel/StartButton", 3);
		// On a first install the title opens the cartoon, and the first OK at character select
		// goes straight to the map name.
		Assert.Equal(S.STATE_CARTOON, State(m));
		Tap("UICartoonPanel/SkipButton", 3);
		Tap("UICharacterSelectPanel/OkButton", 2);
		Assert.Equal(S.STATE_MAPNAME, State(m));

		m = Restart();
		Tap("UITitlePanel/StartButton", 3);
		Assert.Equal(S.STATE_CHARACTERSELECT, State(m));
	}

	[Fact]
	public void CartoonPagesThroughAndSkips()
	{
		UIStateManager m = Boot();
		Tap("UITitlePanel/StartButton", 3);
		Assert.Equal("cartoon_01", Sprite("UICartoonPanel/Pages/Page1"));
		Tap("UICartoonPanel/NextButton");
		// After the default one-second wait the fade has finished: the first page is fully
		// transparent and the second fully opaque.
		Assert.Equal(0f, Find("UICartoonPanel/Pages/Page1").GetComponent<UISprite>().alpha);
		Assert.Equal(1f, Find("UICartoonPanel/Pages/Page2").GetComponent<UISprite>().alpha);
		Tap("UICartoonPanel/SkipButton", 3);
		Assert.Equal(S.STATE_CHARACTERSELECT, State(m));
	}

	[Fact]
	public void CharacterSelectShowsStatsAndPreviewAndAHeroNotOwnedAsksToBeBought()
	{
		UIStateManager m = ToCharacterSelect();
		// The kuwan hero is not owned, so OK opens a purchase popup instead of moving on.
		Tap("UICharacterSelectPanel/Chars/kuwan");
		Assert.Equal("illust_large_kuwanwoo", Sprite("UICharacterSelectPanel/Illust"));
		Assert.Contains("8元", Text("UICharacterSelectPanel/Info"));
		Assert.Equal("Kuwanwoo_Run", Find("UICharacterSelectPanel/Preview/HeroAnim").GetComponent<UISpriteAnimation>().namePrefix);
		Tap("UICharacterSelectPanel/OkButton");
		Assert.Contains("关羽", Text("UIPopUpPanel/Explanation"));
		// The wait covers the billing answer delay plus a margin, so the pay request has finished
		// before the level is checked.
		Tap("UIPopUpPanel/OKButton", Billing.CarrierBilling.AnswerDelay + 0.5f);
		Assert.Equal(0, Data.GetIntData("kuwan_Level"));   // the pay request ended unpaid
		Assert.Equal(S.STATE_CHARACTERSELECT, State(m));

		// joun is owned, so the same OK button leads to the lobby.
		Tap("UICharacterSelectPanel/Chars/joun");
		Tap("UICharacterSelectPanel/OkButton", 5);
		Assert.Equal(S.STATE_LOBBY, State(m));
	}

	[Fact]
	public void LobbyShowsTheAccountHeroAndRankingAndStartGoesToStageSelect()
	{
		// The money is saved at character select, and the lobby shows it with thousands
		// separators.
		UIStateManager m = ToLobby(() => Data.SaveData(DataKey.Money, 12345));
		Assert.Equal("12,345", Text("UILobbyPanel/Info/Top/Coin"));
		Assert.Equal("499", Text("UILobbyPanel/Info/Top/Jewel"));
		Assert.Equal("100", Text("UILobbyPanel/Info/Top/Mandu"));
		Assert.Equal("1", Text("UILobbyPanel/Info/User/Lv"));
		Assert.Equal("name_joun", Sprite("UILobbyPanel/Info/CharName"));
		Assert.Equal("[fcdb49]Lv. 2", Text("UILobbyPanel/Info/Stat/Lv"));
		Assert.Equal("icon_IronSpear", Sprite("UILobbyPanel/Info/Equip/Weapon"));
		Assert.NotEqual("", Text("UILobbyPanel/Rank/Tips"));

		Tap("UILobbyPanel/Rank/RankButton");
		Assert.Equal("1000000 分", Text("LobbyRankBar/Score"));
		// Asking for the tenth LobbyRankBar asserts that at least ten rank rows are active.
		Assert.NotNull(Find("LobbyRankBar", 10));

		Tap("UILobbyPanel/Info/StartButton", 4);
		Assert.Equal(S.STATE_STAGESELECT, State(m));
	}

	[Fact]
	public void CharacterInfoBreaksTheStatsDownAndLevelUpTakesCoins()
	{
		ToLobby(() => Data.SaveData(DataKey.Money, 1000));
		Tap("UILobbyPanel/Info/CharInfoButton");
		// The total is the sum of the parts on the next line: 33 + 5 + 0 + 0 = 38.
		Assert.Equal("攻击力 38", Text("UICharacterInfoPanel/Table/Info01"));
		Assert.Equal("(基础 33 + 装备 5 + 防具效果 0 + 属性 0)", Text("UICharacterInfoPanel/Table/Info02"));
		Tap("UICharacterInfoPanel/BlurTexture");

		Tap("UILobbyPanel/Info/LevelUpButton");
		// Going from level 2 to level 3 costs 360 coins, so 1000 - 360 leaves the 640 checked
		// below.
		Assert.Equal("360", Text("UICharacterLevelUpPanel/Info/NeedMoney"));
		Tap("UICharacterLevelUpPanel/Info/OkButton");
		Assert.Equal(3, Account.CharacterLevel);
		Assert.Equal(640, Account.Money);
		Assert.Equal("[fcdb49]Lv. 3", Text("UILobbyPanel/Info/Stat/Lv"));
	}

	[Fact]
	public void LevelUpIsRefusedWhenCoinsAreShort()
	{
		// The default 100 coins are below the 360 that the level-up costs, so the level and the
		// money both stay unchanged.
		ToLobby();
		Tap("UILobbyPanel/Info/LevelUpButton");
		Tap("UICharacterLevelUpPanel/Info/OkButton");
		Assert.Equal("金币不足！", Text("UIMiniPopUpPanel/Label"));
		Assert.Equal(2, Account.CharacterLevel);
		Assert.Equal(100, Account.Money);
	}

	[Fact]
	public void CharacterShopListsTheHeroesAndLevelsUpAndOpensInfo()
	{
		ToLobby(() => Data.SaveData(DataKey.Money, 1000));
		Tap("UILobbyPanel/Info/CharShopButton");
		Assert.Equal("icon_kuwan_off", Sprite("CharButton", 3)); // None, joun, kuwan, jangbi
		Tap("CharButton", 1f, 3);
		Assert.Equal("8 元", Text("UIBuyCharacterPanel/Price"));
		// The level-up button is hidden for a hero that is not owned, so Find returns null.
		Assert.Null(Find("UIBuyCharacterPanel/LevelUpButton"));

		// The second CharButton is joun, the owned hero, so its panel does show a level-up button.
		Tap("CharButton", 1f, 2);
		Tap("UIBuyCharacterPanel/LevelUpButton");
		Tap("UICharacterLevelUpPanel/Info/OkButton", 2);
		Assert.Equal("Lv. 3", Text("UIBuyCharacterPanel/Stat/Lv"));
		Tap("UIBuyCharacterPanel/MoreButton");
		Assert.Equal("Lv. 3", Text("UICharacterInfoPanel/Level"));
	}

	[Fact]
	public void EquipmentIsListedByKindBoughtEquippedUpgradedAndSold()
	{
		// 10000 - 3000 for the silver spear leaves 7000, and the 600 upgrade leaves the 6400
		// checked below.
		ToLobby(() => Data.SaveData(DataKey.Money, 10000));
		Tap("UILobbyPanel/Info/Equip/Weapon");
		Assert.Equal("EquiTitle_weapon", Sprite("UILobbyPanel/Rank/EquipTitle"));
		Assert.Equal("亮银枪", Text("LobbyEquipBar/Name", 2));
		Assert.Equal("3,000", Text("LobbyEquipBar/NoBuy/BuyButton/Price"));

		Tap("LobbyEquipBar/NoBuy/BuyButton");
		Tap("UIPopUpPanel/OKButton");
		Assert.Equal(1, Data.GetIntData("SilverSpear_Level"));
		// The second equip button belongs to the silver spear, which is the second bar in the
		// weapon list.
		Tap("LobbyEquipBar/EquipButton", 1f, 2);
		Assert.Equal("icon_SilverSpear", Sprite("UILobbyPanel/Info/Equip/Weapon"));

		Tap("LobbyEquipBar", 1f, 2);
		Assert.Equal("600", Text("UIEquipInfoPanel/UpgradeButton/Price"));
		Tap("UIEquipInfoPanel/UpgradeButton");
		Tap("UICharacterLevelUpPanel/Info/OkButton");
		Assert.Equal(2, Data.GetIntData("SilverSpear_Level"));
		Assert.Equal("lvimg_2", Sprite("UIEquipInfoPanel/Icon/Lv"));
		Assert.Equal(6400, Account.Money);

		Tap("LobbyEquipBar/EquipButton", 1f, 1);   // the iron spear back on, so the silver one may be sold
		Tap("UIEquipInfoPanel/CloseButton");
		Tap("LobbyEquipBar", 1f, 2);
		Tap("UIEquipInfoPanel/Owned/SellButton");
		Tap("UIPopUpPanel/OKButton");
		Assert.Equal(0, Data.GetIntData("SilverSpear_Level"));
		// Selling the upgraded spear returns 850 coins, closes its info panel and resets its level
		// to 0.
		Assert.Equal(6400 + 850, Account.Money);
		Assert.Null(Find("UIEquipInfoPanel"));
	}

	[Fact]
	public void TreasureOpensTheCardInfo()
	{
		ToLobby();
		Tap("UILobbyPanel/Info/Equip/Treasure");
		Assert.Equal("EquiTitle_treasure", Sprite("UILobbyPanel/Rank/EquipTitle"));
		// The second bar is the flame treasure, and its list price matches the price shown on its
		// card panel.
		Assert.Equal("3,000", Text("LobbyEquipBar/NoBuy/BuyButton/Price", 2));   // the flame treasure's BuyCoin
		Tap("LobbyEquipBar", 1f, 2);
		Assert.Equal("烈焰宝珠", Text("UICardInfoPanel/Name"));
		Assert.Equal("3,000", Text("UICardInfoPanel/BuyButton/Price"));
		Tap("UICardInfoPanel/CloseButton");
		Assert.Null(Find("UICardInfoPanel"));
		Tap("LobbyEquipBar", 1f, 3);
		Assert.Equal("雷神之锤", Text("UICardInfoPanel/Name"));
	}

	[Fact]
	public void ArmorGachaForJewelsShowsTheResultAndDrawsAgain()
	{
		ToLobby();
		Tap("UILobbyPanel/Info/GachaButton");
		Tap("UIEquipItemPickPanel/Picks/Armor", 4);
		// Each armor draw costs 5 jewels: 499 becomes 494, then 489 after the repeat draw.
		Assert.Equal(494, Account.Jewel);
		Tap("UIEquipItemPickResultPanel/Main/BG", 2);
		string first = Text("UIEquipItemPickResultPanel/Info/Name");
		Assert.NotEqual("", first);

		Tap("UIEquipItemPickResultPanel/Info/RepickButton");
		Tap("UIEquipItemPickPanel/Picks/Armor", 4);
		Assert.Equal(489, Account.Jewel);
		Assert.NotNull(Find("UIEquipItemPickResultPanel/Main/BG"));
	}

	[Fact]
	public void CardGachaTakesATicketBeforeJewelsAndShowsTheCard()
	{
		// A card ticket is spent before any jewels, so the ticket count falls from 1 to 0 and the
		// jewels stay at 499.
		ToLobby(() => Data.SaveData(DataKey.CardTicketN, 1));
		Tap("UILobbyPanel/Info/GachaButton");
		Assert.Equal("1", Text("UIEquipItemPickPanel/Picks/Card/Count"));
		Tap("UIEquipItemPickPanel/Picks/Card", 4);
		Assert.Equal(0, Data.GetIntData(DataKey.CardTicketN));
		Assert.Equal(499, Account.Jewel);
		Tap("UICardPickResultPanel/BlurTexture", 2);
		Assert.NotEqual("", Text("UICardPickResultPanel/Result/Name"));
		Tap("UICardPickResultPanel/Result/CloseButton", 2);
		Assert.Null(Find("UIEquipItemPickPanel"));
	}

	[Fact]
	public void SkillInfoOpensAgainAndAnOpenSkillIsSelected()
	{
		// Level 10 is the level at which the second skill unlocks, as the refusal message in the
		// next test shows.
		ToLobby(() => Data.SaveData("joun_Level", 10));
		Tap("UILobbyPanel/Info/Skill1");
		Assert.Equal("百鸟朝凤", Text("UISkillInfoPanel/SkillName"));
		Tap("UISkillInfoPanel/CloseButton");
		// GetPanel is checked as well as the scene, so this proves the manager dropped the panel
		// and not just that it went inactive.
		Assert.Null(Immortal<UIManager>.instance.GetPanel(UI_PANEL.SKILLINFO_PANEL));   // the clear ran to its end and hid the panel
		Tap("UILobbyPanel/Info/Skill1");
		Assert.NotNull(Find("UISkillInfoPanel"));
		Tap("UISkillInfoPanel/CloseButton");

		Tap("UILobbyPanel/Info/Skill2");
		Assert.Equal(2, Account.SelectSkill);
		Assert.NotNull(Find("UILobbyPanel/Info/Skill2/Active"));
	}

	[Fact]
	public void ALockedSkillIsRefused()
	{
		ToLobby();
		Tap("UILobbyPanel/Info/SkillLock2");
		Assert.Equal("角色达到10级后解锁该技能。", Text("UIMiniPopUpPanel/Label"));
		Assert.Equal(1, Account.SelectSkill);
	}

	[Fact]
	public void OptionVolumesAreSavedAndApplied()
	{
		ToLobby();
		Tap("UILobbyPanel/Rank/Setting");
		// The drags work out as 0.8 - 55/100 = 0.25 for BGM and 1.0 - 50/100 = 0.5 for SFX.
		Drag("UIOptionPanel/Root/BGM", -55f);   // from the 0.8 and 1.0 the intro writes, on bars 100 wide
		Drag("UIOptionPanel/Root/SFX", -50f);
		Assert.Equal(0.25f, Data.GetFloatData(DataKey.BGM), 3);
		Assert.Equal(0.25f, Immortal<AudioManager>.instance.bgmSoundObj.volume, 3);
		Assert.All(Immortal<AudioManager>.instance.souundObjectList, s => Assert.Equal(0.5f, s.volume, 3));
		Tap("UIOptionPanel/Root/CloseButton");
		Tap("UILobbyPanel/Rank/Setting");
		// Reopening the panel shows the saved SFX value, so the volume survives a close.
		Assert.Equal(0.5f, Find("UIOptionPanel/Root/SFX").GetComponent<UIScrollBar>().value, 3);
		Tap("UIOptionPanel/Root/BGMOff");
		Assert.Equal(0f, Data.GetFloatData(DataKey.BGM));
	}

	[Fact]
	public void StageSelectShowsProgressAndStartTakesManduForTheRun()
	{
		UIStateManager m = ToStageSelect(() =>
		{
			// Stage w-s is stored as w*100+s, so 103 means 1-3 is cleared: 1-4 is open and 1-5 is
			// locked.
			Data.SaveData(DataKey.ClearStage, 103);
			// Clearing one quest of 1-2 gives it exactly one star.
			Data.SaveData("Stage_1_2_Quest_MAXCombo", true);
		});
		Assert.EndsWith("1-1", Text("UIStageSelectPanel/StageName"));   // the last played stage, or the first, comes selected
		Assert.NotNull(Find("StageBar1/StageButton/1 - 2/Stars/Star1"));
		Assert.Null(Find("StageBar1/StageButton/1 - 2/Stars/Star2"));
		Assert.Null(Find("StageBar1/StageButton/1 - 4/Lock"));
		Assert.NotNull(Find("StageBar1/StageButton/1 - 5/Lock"));
		Tap("UIStageSelectPanel/QuestButton");
		Assert.Equal("跳跃攻击击败敌人10次", Text("QuestPanel/UIQuestScrollView/Table/0/QuestText"));
		Tap("UIStageSelectPanel/MainButton");   // closes the quest panel first

		Tap("StageBar1/StageButton/1 - 2");
		Assert.Equal("黄巾之乱 1-2", Text("UIStageSelectPanel/StageName"));
		// The run costs 5 mandu: 100 becomes 95, and 102 is recorded as the stage being played.
		Assert.Equal("5", Text("UIStageSelectPanel/StartButton/Mandu"));
		Tap("UIStageSelectPanel/StartButton");
		Assert.Equal("直接开始", Text("BuyEquips/LeftButton/Label"));   // the better-gear offer comes first
		Tap("BuyEquips/LeftButton");
		Assert.Equal(95, Account.Mandu);
		Assert.Equal(102, Data.GetIntData(DataKey.BeforePlayGame));
		Assert.Equal(S.STATE_MAPNAME, State(m));
		Assert.Equal("StageName01_02", Find("UIMapNamePanel/StageName").GetComponent<UI2DSprite>().sprite2D.texture.name);
		// The map name screen stays for a few seconds and then gives way to the main game.
		Simulation.Run(3);
		Assert.Equal(S.STATE_MAINGAME, State(m));
	}

	[Fact]
	public void StartIsRefusedWhenManduIsShortAndMainGoesBack()
	{
		// Three mandu is less than the 5 a run costs. Setting ManduTime to now means no recharge
		// is credited while the test runs.
		UIStateManager m = ToStageSelect(() => { Data.SaveData(DataKey.Mandu, 3); Data.SaveData(DataKey.ManduTime, Now()); });
		Tap("StageBar1/StageButton/1 - 2");
		Tap("UIStageSelectPanel/StartButton");
		Tap("BuyEquips/LeftButton");
		Assert.Equal("包子不足！", Text("UIMiniPopUpPanel/Label"));
		Assert.Equal(S.STATE_STAGESELECT, State(m));
		Tap("UIStageSelectPanel/Top/ManduAdd", 0.5f);
		Assert.Equal("100个包子", Text("BuyMandu/RightButton/Label"));
		Tap("BuyMandu/CloseButton", 0.5f);
		Tap("UIStageSelectPanel/MainButton", 4);
		Assert.Equal(S.STATE_LOBBY, State(m));
	}

	[Fact]
	public void ALockedStageOffersItsUnlockAndCoinsOpenIt()
	{
		ToStageSelect(() => Data.SaveData(DataKey.Money, 5000));
		// Stage 1-4 needs 1-3 cleared first, so it offers no unlock and only shows a message.
		Tap("StageBar1/StageButton/1 - 4/Lock", 0.5f);
		Assert.Equal("请先通关前一个关卡。", Text("UIMiniPopUpPanel/Label"));

		// Index [0][2] is world 1, stage 3. With this coin price, unlocking takes 5000 - 3000 =
		// 2000 and records 102, the value that leaves 1-3 open.
		Singleton<Platform>.instance.price_stage[0][2] = 3000;   // a price list with a coin price for 1-3
		Tap("StageBar1/StageButton/1 - 3/Lock", 0.5f);
		Tap("UnlockStagePanel/RightButton");
		Assert.Equal(2000, Account.Money);
		Assert.Equal(102, Data.GetIntData(DataKey.ClearStage));
	}
}
