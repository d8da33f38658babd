/*
 * Plays whole stages by finding active UI objects by their hierarchy path, sending them NGUI-style
 * taps and advancing the simulated clock between steps. ToRun takes a fresh boot from the title
 * through cartoon, character select, lobby and stage select to the map-name screen and then into
 * the main game, running an optional setup against the save just before character select's OK.
 * Tests then play on, or set the hero's stats and position directly, and assert on the state
 * machine's current state, label texts and saved keys. Because lookups skip inactive objects, a
 * null from Find means a panel is closed or hidden.
 */
using System;
using System.Linq;
using LANVAREX;
using UnityEngine;
using Xunit;

/// <summary>
/// A stage played from the stage select through the map-name screen, the run and the result, on the
/// HUD's buttons as a player presses them. The save is prepared with the game's own keys, as after the first run.
/// </summary>
public class RunTests : GameTest
{
	/// <summary>
	/// These read the live instance on each call, because GameTest's constructor replaces the
	/// singletons for every test.
	/// </summary>
	static DataManager Data { get { return Singleton<DataManager>.instance; } }
	static PlayerAccountManager Account { get { return Singleton<PlayerAccountManager>.instance; } }
	/// <summary>
	/// Only valid while a run is loaded, since the player comes from InGamePlayManager.
	/// </summary>
	static PCBehavior Hero { get { return Immortal<InGamePlayManager>.instance.GetPlayer; } }

	/// <summary>
	/// Returns the first active object, in root and child order, whose full path ends with "/" +
	/// path, so a partial path matches at any depth but only on whole names. A root object's path
	/// holds no slash, so a root itself is never returned.
	/// </summary>
	static GameObject Find(string path)
	{
		foreach (GameObject root in Simulation.SceneObjects)
			foreach (Transform t in root.GetComponentsInChildren<Transform>())
				if (t.gameObject.activeInHierarchy && PathOf(t).EndsWith("/" + path)) return t.gameObject;
		return null;
	}

	/// <summary>
	/// Joins the names up the parent chain with '/', e.g. a child Label under ContinueButton under
	/// Normal under root DieStopPanel gives "DieStopPanel/Normal/ContinueButton/Label".
	/// </summary>
	static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

	static void Tap(string path, float wait = 1f)
	{
		GameObject go = Find(path);
		// The assertion names the missing path, so a closed screen fails here rather than as a
		// null reference inside Click.
		Assert.True(go != null, "no active " + path);
		Click(go);
		Simulation.Run(wait);
	}

	/// <summary>
	/// Throws on a missing object or one without a UILabel.
	/// </summary>
	static string Text(string path) { return Find(path).GetComponent<UILabel>().text; }

	/// <summary>Title, hero, lobby, stage select, the stage's button and start (the equipment offer declined): the map name, then the run.</summary>
	UIStateManager ToRun(string stageButton, Action setup = null)
	{
		// Each step's wait covers that screen's transition before the next tap looks for its
		// button.
		UIStateManager m = Boot();
		Tap("UITitlePanel/StartButton", 3);
		Tap("UICartoonPanel/SkipButton", 3);
		CryptoPrefs.SetInt(DataKey.NewAllGameInfoOnlyOnceInit, 1);
		// Setup runs at character select, after the flag above is written and before OK, so its
		// saved money, levels or quest are in place when the lobby and the run read them.
		if (setup != null) setup();
		Tap("UICharacterSelectPanel/OkButton", 5);
		Tap("UILobbyPanel/Info/StartButton", 4);
		Tap(stageButton);
		// The infinity button starts a run by itself; a stage button only selects the stage, which
		// the stage select's StartButton then starts.
		if (!stageButton.EndsWith("InfinityButton")) Tap("UIStageSelectPanel/StartButton");
		// The equipment offer is only tapped when it is showing; LeftButton declines it.
		if (Find("BuyEquips/LeftButton") != null) Tap("BuyEquips/LeftButton");
		Assert.Equal(UIStateManager.UI_STATE.STATE_MAPNAME, m.FSM.Current_State);
		// Four seconds on the map-name screen bring the main game.
		Simulation.Run(4f);
		Assert.Equal(UIStateManager.UI_STATE.STATE_MAINGAME, m.FSM.Current_State);
		return m;
	}

	/// <summary>Attacks every half second and takes the coin continue when offered, until the result shows.</summary>
	static void PlayToResult()
	{
		// Capped at 400 turns of 0.5 s, about 200 simulated seconds. A continue that is showing is
		// taken first, with no wait, and then the attack button is clicked if it is active.
		for (int i = 0; i < 400 && Find("UIResultPanel") == null; i++)
		{
			if (Find("DieStopPanel/Normal/ContinueButton") != null) Tap("DieStopPanel/Normal/ContinueButton", 0f);
			GameObject attack = Find("UIMainGamePanel/AttackButton");
			if (attack != null) Click(attack);
			Simulation.Run(0.5f);
		}
		// Runs for a further 12 s after the result appears, or after the cap, before the caller
		// asserts.
		Simulation.Run(12f);
	}

	static void WaitFor(string path, float seconds = 120f)
	{
		// Polls every 0.25 s, so the default 120 s allows up to 480 checks; on a timeout the
		// assertion below fails.
		for (float t = 0f; t < seconds && Find(path) == null; t += 0.25f) Simulation.Run(0.25f);
		Assert.NotNull(Find(path));
	}

	#region A chapter stage to its result

	[Fact]
	public void AStageWonShowsTheRewardsSavesProgressAndOpensTheNextStage()
	{
		// 10,000 coins so that any coin continue on the way can be paid.
		UIStateManager m = ToRun("StageBar1/StageButton/1 - 2", () => Data.SaveData(DataKey.Money, 10000));
		PlayToResult();

		Assert.Equal(UIStateManager.UI_STATE.STATE_RESULT, m.FSM.Current_State);
		Assert.NotNull(Find("UIResultPanel/BasicPanel/Victory"));
		int runMoney = int.Parse(Text("Info/Money/Value"));
		Assert.True(runMoney > 0 && Text("Info/Score/Value") != "0");
		Assert.Equal("150", Text("Reward/Box1/Count"));                     // 1-2's base reward 7100002
		// Stage keys read as chapter × 100 + stage: clearing 1-2 stores 102, and 103 marks 1-3 as
		// the next stage.
		Assert.Equal(102, Data.GetIntData(DataKey.ClearStage));
		Assert.Equal(103, Data.GetIntData(DataKey.BeforePlayGame));
		Assert.True(Data.GetIntData(DataKey.UserExp) >= 28);                 // 1-2's ClearExp

		// The reward overlay is closed first, then OK leaves the result.
		Tap("Reward/BlackBG");
		Tap("UIResultPanel/BasicPanel/OKButton", 5);
		Assert.Equal(UIStateManager.UI_STATE.STATE_STAGESELECT, m.FSM.Current_State);
		// Only the stage right after the cleared one is unlocked.
		Assert.Null(Find("StageBar1/StageButton/1 - 3/Lock"));
		Assert.NotNull(Find("StageBar1/StageButton/1 - 4/Lock"));
	}

	[Fact]
	public void DyingWithoutCoinsForTheContinueShowsTheFailResultWhoseOkGoesToStageSelect()
	{
		// No setup, so the account holds the 100 coins a first install gives.
		UIStateManager m = ToRun("StageBar1/StageButton/1 - 2");
		WaitFor("DieStopPanel/Normal/ContinueButton");
		Assert.Equal("继续100金币", Text("DieStopPanel/Normal/ContinueButton/Label"));

		Tap("DieStopPanel/Normal/ContinueButton", 15);   // 100 coins are not more than the cost

		Assert.Equal(UIStateManager.UI_STATE.STATE_RESULT, m.FSM.Current_State);
		Assert.NotNull(Find("UIResultPanel/BasicPanel/Loss"));
		Assert.Equal(6, Data.GetIntData(DataKey.UserExp));                  // 1-2's FailExp
		// The continue took no coins, and the run's earnings shown on the result were still added
		// to the 100.
		Assert.Equal(100 + int.Parse(Text("Info/Money/Value")), Account.Money);
		// 101 means nothing past 1-1 is cleared.
		Assert.Equal(101, Data.GetIntData(DataKey.ClearStage));
		Tap("UIResultPanel/BasicPanel/OKButton", 5);
		Assert.Equal(UIStateManager.UI_STATE.STATE_STAGESELECT, m.FSM.Current_State);
		Assert.NotNull(Find("StageBar1/StageButton/1 - 3/Lock"));
	}

	[Fact]
	public void TheCoinContinueRevivesOnTheGroundAndEachDeathCostsMore()
	{
		ToRun("StageBar1/StageButton/1 - 2", () => Data.SaveData(DataKey.Money, 1000));
		// Placing the hero below deathBoundaryY starts a fall death rather than one from damage.
		Hero.transform.position = new Vector3(0f, PCBehavior.deathBoundaryY - 1f, 0f);     // falls into a pit
		WaitFor("DieStopPanel/Normal/ContinueButton");
		Simulation.Run(5f);                                                                  // keeps falling while the popup waits
		Tap("DieStopPanel/Normal/ContinueButton", 3.5f);

		// 1000 − 100 for the first continue.
		Assert.Equal(900, Account.Money);
		Assert.Null(Find("DieStopPanel"));
		// The revive puts the hero back near the start height, not where the fall left him.
		Assert.InRange(Hero.transform.position.y, Immortal<InGamePlayManager>.instance.GETPlayerStartPos.y - 0.5f, 1f);
		Assert.False(Hero.GETIsResullectionState);
		Assert.Equal(1, Data.GetIntData(string.Format(DataKey.FallDeathCount, Account.selectChar)));

		// A second fall in the same run: the label doubles the price, from 100 to 200.
		Hero.transform.position = new Vector3(0f, PCBehavior.deathBoundaryY - 1f, 0f);
		WaitFor("DieStopPanel/Normal/ContinueButton");
		Assert.Equal("继续200金币", Text("DieStopPanel/Normal/ContinueButton/Label"));
	}

	#endregion

	#region The HUD's buttons

	[Fact]
	public void HudBarsShowTheRocketHitSkillCostAndHealWhileButtonsAreGatedBySpAndCooldown()
	{
		ToRun("StageBar1/StageButton/1 - 2");
		GameObject attack = Find("UIMainGamePanel/AttackButton"), skill = Find("UIMainGamePanel/SkillButton"), super = Find("UIMainGamePanel/SuperButton");
		PCStatInfo stat = Hero.GETStatInfo;
		Assert.Equal(stat.GetMaxHealth + "", Text("UIMainGamePanel/HPBar/Current"));
		GameObject rocket = Find("BarricadeRocket");                        // 1-2 opens with a rocket
		// Steps up to 300 frames until the opening rocket deactivates, which is when it has hit.
		for (int i = 0; i < 300 && rocket.activeSelf; i++) Simulation.Step();
		Assert.True(Hero.GETCurrentState == CharacterState.STATE_DAMAGED && stat.GetHealth < stat.GetMaxHealth);
		Assert.Contains(Immortal<EffectManager>.instance.ActvieList, e => e.name == "Public_NewExplosion" && e.gameObject.activeSelf);
		Simulation.Run(0.5f);
		Assert.Equal(stat.GetHealth + "", Text("UIMainGamePanel/HPBar/Current"));

		// Holding attack for 1.5 s and then releasing gives the charge attack.
		attack.SendMessage("OnPress", true);
		Simulation.Run(1.5f);
		attack.SendMessage("OnPress", false);
		Simulation.Step();
		Assert.Equal(CharacterState.STATE_ATTACK2, Hero.GETCurrentState);   // the held attack's charge attack
		Simulation.Run(1f);

		int sp = stat.GetMANA, hp = stat.GetHealth;
		// The health is lowered by 100 first, so the heal can be seen: hp − 100 + 60 = hp − 40.
		stat.health = hp - 100;
		Click(super);                                                        // LifeJade: 30 SP, heals 60
		Assert.Equal(sp - 30, stat.GetMANA);
		Simulation.Run(0.5f);
		Click(super);                                                        // cooling down
		Assert.Equal(sp - 30, stat.GetMANA);
		Assert.Equal(hp - 40, stat.GetHealth);

		Click(skill);
		Assert.Equal(CharacterState.STATE_SKILLATTACK, Hero.GETCurrentState);
		int afterSkill = stat.GetMANA;
		// The skill costs SP on top of the 30 the super took.
		Assert.True(afterSkill < sp - 30);
		Assert.Equal(afterSkill + "", Text("UIMainGamePanel/SPBar/Current"));
		Assert.Equal((hp - 40) + "", Text("UIMainGamePanel/HPBar/Current"));    // the LifeJade's heal
		Simulation.Run(2f);
		int beforeSecond = stat.GetMANA;
		// A second skill during its cooldown must not spend SP; SP regenerating meanwhile is
		// allowed.
		Click(skill);                                                        // cooling down
		Assert.True(stat.GetMANA >= beforeSecond);

		// With 10 SP, the 15 s clears the cooldown but regeneration stays under the 30 cost, so
		// the super is refused and SP stays within 10 to 29.
		stat.GetMANA = 10;
		Simulation.Run(15f);
		Click(super);                                                        // cooled down, but SP is short
		Assert.InRange(stat.GetMANA, 10, 29);
	}

	[Fact]
	public void TheHpUnderThirtyPercentQuestCountsAfterTheHpFellUnderHalfEarlier()
	{
		ToRun("StageBar1/StageButton/1 - 2", () =>
		{
			Data.SetIntData(DataKey.QuestCurrentID, 24000021);             // 生命值降到30%以下后继续战斗
			Data.SetIntData(DataKey.QuestCurrentAchieveMax, 30);
		});
		PCStatInfo stat = Hero.GETStatInfo;
		GlobalQuestBase quest = Singleton<QuestManager>.instance.GETGlobalQuestBase;
		GameObject rocket = Find("BarricadeRocket");                        // the opening rocket's hit first
		for (int i = 0; i < 300 && rocket.activeSelf; i++) Simulation.Step();
		// Integer thresholds: with a max of 500, 45% gives 225 (under half, over 30%) and 25%
		// gives 125, which completes the quest only because the earlier step went under half.
		stat.health = stat.GetMaxHealth * 45 / 100;
		Simulation.Run(0.5f);
		Assert.False(quest.GETCurrentQuestComplete);
		stat.health = stat.GetMaxHealth * 25 / 100;
		Simulation.Run(0.5f);
		Assert.True(quest.GETCurrentQuestComplete);
	}

	[Theory]
	[InlineData(6000001, "BlueDragon")]
	[InlineData(6000002, "FlameTreasure")]
	public void ACutInTreasureStopsTheSceneThenItsEffectHitsTheMonsters(int treasure, string name)
	{
		// Equipping the treasure and giving it level 1 makes it the super button's attack.
		ToRun("StageBar1/StageButton/1 - 2", () => { Data.SaveData("Equip_Treasurejoun_ID", treasure); Data.SaveData(name + "_Level", 1); });
		Simulation.Run(3f);
		// The first active monster three seconds into the run; its health is compared once the
		// cut-in's effect has played.
		NPCBehavior npc = UnityEngine.Object.FindObjectsOfType<NPCBehavior>().First(n => n.gameObject.activeInHierarchy);
		int npcHp = npc.GETStatInfo.GetHealth;

		Click(Find("UIMainGamePanel/SuperButton"));
		Assert.NotNull(Find("UISCutInPanel"));
		Assert.True(Immortal<InGamePlayManager>.instance.GETIsSuperAttackState);
		Simulation.Run(1f);
		Assert.Equal(CharacterState.STATE_SUPERATTACK, Hero.GETCurrentState);

		// Waits up to 15 s in 0.25 s steps for the super state to end, then one more frame for the
		// panel and hero state to update.
		for (int i = 0; i < 60 && Immortal<InGamePlayManager>.instance.GETIsSuperAttackState; i++) Simulation.Run(0.25f);
		Simulation.Step();
		Assert.False(Immortal<InGamePlayManager>.instance.GETIsSuperAttackState);
		Assert.Null(Find("UISCutInPanel"));
		Assert.Equal(CharacterState.STATE_RUN, Hero.GETCurrentState);
		Assert.True(npc.GETStatInfo.GetHealth < npcHp);
	}

	[Fact]
	public void EachSwingOfTheComboHitsAgainAndTheRushCountsWithItsBonus()
	{
		ToRun("StageBar1/StageButton/1 - 2");
		NPCBehavior npc = null;
		// Waits up to 10 s, in 0.05 s steps, for an active monster left of x 2.2.
		for (int i = 0; i < 200 && npc == null; i++)
		{
			Simulation.Run(0.05f);
			npc = UnityEngine.Object.FindObjectsOfType<NPCBehavior>().FirstOrDefault(n => n.gameObject.activeInHierarchy && n.transform.position.x < 2.2f);
		}
		Assert.NotNull(npc);
		// 1000 HP so that two swings hurt the monster without killing it.
		npc.GETStatInfo.health = 1000;
		GameObject attack = Find("UIMainGamePanel/AttackButton");
		Click(attack);
		Simulation.Run(0.3f);
		int afterFirst = npc.GETStatInfo.GetHealth;
		Click(attack);
		Simulation.Run(0.3f);
		Assert.True(afterFirst < 1000 && npc.GETStatInfo.GetHealth < afterFirst);
		Assert.Equal(2, Immortal<InGamePlayManager>.instance.RushCount);
		Assert.Equal("numbers_combo_2", Find("UIMainGamePanel/Rush/Number/Base/D1").GetComponent<UISprite>().spriteName);

		PCStatInfo stat = Hero.GETStatInfo;
		stat.GetMANA = 0;
		// Eighteen more hits on top of the two swings bring the count to 20, where the SP bonus is
		// given; SP was zeroed so the bonus shows.
		for (int i = 2; i < 20; i++) Singleton<CommandManager>.instance.Excute(UIGamePanel.GamePanelIncreaseRushCommand);
		Assert.True(stat.GetMANA > 0);                                       // 20 hits: the SP bonus
		Assert.Equal("combo_bonustext_sp", Find("UIMainGamePanel/Rush/BonusText").GetComponent<UISprite>().spriteName);
	}

	[Fact]
	public void PauseStopsTheGameAndExitGoesToTheLobby()
	{
		UIStateManager m = ToRun("StageBar1/StageButton/1 - 2");
		// No wait: the pause sets timeScale to 0.
		Tap("UIMainGamePanel/PauseButton", 0f);
		Assert.Equal(0f, Time.timeScale);
		// The scrolling map must not move while paused.
		float flow = GameObject.Find("MapGroup").transform.position.x;
		Simulation.Run(2f);
		Assert.Equal(flow, GameObject.Find("MapGroup").transform.position.x);

		Tap("UIMainGamePanel/ExitButton", 4);
		Assert.Equal(UIStateManager.UI_STATE.STATE_LOBBY, m.FSM.Current_State);
	}

	#endregion

	#region Bonus maps and infinity

	[Theory]
	[InlineData("StageBar1/StageButton/1 - 4", 103, "Victory")]            // crush boxes
	[InlineData("StageBar2/StageButton/2 - 4", 203, "Victory")]            // the horse-coin run
	[InlineData("UIStageSelectPanel/InfinityButton", 103, "Infinity")]     // waves until death, from chapter 0 (the tutorial's 1 - 1)
	public void BonusMapsAndInfinityPlayToTheirResult(string button, int cleared, string result)
	{
		// ClearStage is set so the chosen button is unlocked (103 opens 1-4, 203 opens 2-4), and
		// level 10 opens infinity.
		UIStateManager m = ToRun(button, () =>
		{
			Data.SaveData(DataKey.ClearStage, cleared);
			Data.SaveData("joun_Level", 10);                                // infinity opens at level 10
		});
		bool wave = false;
		// Up to 800 turns of 0.25 s, attacking every other turn, that is every 0.5 s; continues
		// are not taken, so infinity ends at the first death.
		for (int i = 0; i < 800 && Find("UIResultPanel") == null; i++)
		{
			// Records whether the wave panel showed at any point in the run.
			wave |= Find("UIWavePanel") != null;
			GameObject attack = Find("UIMainGamePanel/AttackButton");
			if (attack != null && i % 2 == 0) Click(attack);
			Simulation.Run(0.25f);
		}
		Simulation.Run(12f);

		Assert.Equal(UIStateManager.UI_STATE.STATE_RESULT, m.FSM.Current_State);
		Assert.NotNull(Find("UIResultPanel/BasicPanel/" + result));
		Assert.NotNull(Find("Reward/Box1/Count"));
		// Infinity leaves ClearStage as it was; a bonus map clears its stage, e.g. 103 becomes
		// 104.
		if (result == "Infinity")
		{
			Assert.True(wave);
			Assert.Equal(cleared, Data.GetIntData(DataKey.ClearStage));
		}
		else Assert.Equal(cleared + 1, Data.GetIntData(DataKey.ClearStage));
		Tap("Reward/BlackBG");
		Tap("UIResultPanel/BasicPanel/OKButton", 5);
		Assert.Equal(UIStateManager.UI_STATE.STATE_STAGESELECT, m.FSM.Current_State);
	}

	#endregion
}
