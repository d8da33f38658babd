using System;
using System.Collections.Generic;
using System.Linq;
using LANVAREX;
using UnityEngine;
using Xunit;

/// <summary>
/// Bosses: at a boss stage's field end MonsterMananger summons the stage's boss (BOSS_StatTable name), the warning
/// panel shows, the boss bar fills and the boss's AutoStateMachine plays its patterns; hits bring the bar down and
/// the boss dies with its die event and slow motion, and the victory result follows.
/// </summary>
public class BossTests : GameTest
{
	private UIStateManager manager;
	/// <summary>
	/// xUnit builds a new instance for every test case, so these gather the states of one test
	/// only, across all of its RunUntil calls.
	/// </summary>
	private readonly HashSet<CharacterState> seen = new HashSet<CharacterState>();
	private bool slowMotionSeen;

	/// <summary>Starts a stage's run as stage select does: map name → resources → main game.</summary>
	private void StartRun(int chapter, int stage)
	{
		manager = Boot();
		Click(GameObject.Find("StartButton"));
		Simulation.Run(1f);
		// Chapter and Stage go in before the map-name state is entered, as stage select does.
		Singleton<DataManager>.instance.Chapter = chapter;
		Singleton<DataManager>.instance.Stage = stage;
		manager.FSM.Enable(UIStateManager.UI_STATE.STATE_MAPNAME);
		// Eight seconds for the map-name and resource states to hand over to the main game.
		Simulation.Run(8f);
		Assert.Equal(UIStateManager.UI_STATE.STATE_MAINGAME, manager.FSM.Current_State);
	}

	/// <summary>Starts the stage's run and brings it to its field end.</summary>
	private BossBehavior Summon(int chapter, int stage)
	{
		StartRun(chapter, stage);
		// Fast-forward to the field's end, where MapManager summons the boss; what was left on the field goes.
		Immortal<BarricadeManager>.instance.ClearActiveList(true);
		Immortal<MonsterMananger>.instance.ClearActiveList(true);
		Transform map = GameObject.Find("MapGroup").transform;
		// The map moves one unit left per frame, for at most 1200 frames, and stops as soon as a
		// boss exists.
		for (int frame = 0; frame < 1200 && Immortal<InGamePlayManager>.instance.GETBoss == null; frame++)
		{
			map.position += Vector3.left;
			Simulation.Step();
		}
		return Immortal<InGamePlayManager>.instance.GETBossBehavior;
	}

	/// <summary>Steps frames until the condition holds, noting the boss's states; the hero is kept at full health.</summary>
	private bool RunUntil(BossBehavior boss, Func<bool> done, float seconds)
	{
		// Seconds count as 60 frames each: 0.5 s is 30 steps. The condition is checked again on
		// return, so a condition met on the last step still counts.
		for (int frame = 0; frame < seconds * 60f && !done(); frame++)
		{
			PCStatInfo hero = Immortal<InGamePlayManager>.instance.GetPlayerInfo;
			// The hero's health is refilled every frame, so the boss's patterns can be watched for
			// as long as needed.
			hero.health = hero.GetMaxHealth;
			Simulation.Step();
			seen.Add(boss.GETCurrentState);
			// A time scale of 0 does not count; slow motion must be above 0 and below 0.2 after
			// the boss has died.
			slowMotionSeen |= boss.DieConfirm() && Time.timeScale > 0f && Time.timeScale < 0.2f;
		}
		return done();
	}

	[Theory]
	[InlineData(1, 7, "HwaUng", new[] { CharacterState.STATE_BOSS_DASHATTACK_ING, CharacterState.STATE_HWAUNG_LONGATTACK, CharacterState.STATE_HWAUNG_MESILEATTACKEND })]
	[InlineData(2, 3, "ZhuRong", new[] { CharacterState.STATE_ZHURONG_ATTACK, CharacterState.STATE_ZHURONG_CHARGE_ATTACK })]
	[InlineData(2, 7, "MaengHoek", new[] { CharacterState.STATE_MAENGHOEK_THROWAXEATTACK, CharacterState.STATE_BOSS_DASHATTACK_END, CharacterState.STATE_BOSS_SUMMON })]
	[InlineData(3, 3, "SnowMan", new[] { CharacterState.STATE_SNOWMAN_EARTHQUAKE, CharacterState.STATE_BOSS_DASHATTACK_END, CharacterState.STATE_BOSS_SUMMON })]
	[InlineData(3, 7, "JangGack", new[] { CharacterState.STATE_JANGGAK_BEAM, CharacterState.STATE_JANGGAK_ICICLE_END, CharacterState.STATE_BOSS_DASHATTACK_ING })]
	[InlineData(4, 3, "Python", new[] { CharacterState.STATE_PYTHON_FIREATTACK, CharacterState.STATE_PYTHON_DASHATTACKEND_REVERT })]
	[InlineData(4, 7, "YuPo", new[] { CharacterState.STATE_YUPO_BREAST_FIRE, CharacterState.STATE_YUPO_ENERGY_BALL, CharacterState.STATE_YUPO_DASH_ATTACK_END_REVERT })]
	[InlineData(5, 3, "DongTak", new[] { CharacterState.STATE_DONGTAK_LAZER, CharacterState.STATE_BOSS_DASHATTACK_END })]
	[InlineData(5, 7, "DongTakMK", new[] { CharacterState.STATE_DONGTAKMK_LAZER, CharacterState.STATE_DONGTAKMK_BIGFISTATTACK, CharacterState.STATE_DONGTAKMK_ROCKETATTACK, CharacterState.STATE_BOSS_SUMMON })]
	public void BossFightsItsPatternsAndDiesToVictory(int chapter, int stage, string name, CharacterState[] patterns)
	{
		BossBehavior boss = Summon(chapter, stage);
		Assert.Equal(name, boss.name);

		// Every listed state must be seen, in any order, within 150 s; the failure message lists
		// the states that were seen.
		Assert.True(RunUntil(boss, () => patterns.All(seen.Contains), 150f), "patterns seen: " + string.Join(",", seen));
		DefeatToVictory(boss);
	}

	[Fact]
	public void BitBallBonusDongTakThrowsBitBallsAndDiesToVictory()
	{
		BossBehavior boss = Summon(5, 4);
		Assert.Equal("DongTak", boss.name);

		// Passes once at least three bit balls exist at the same moment.
		Assert.True(RunUntil(boss, () => UnityEngine.Object.FindObjectsOfType<BitBallBehavior>().Length >= 3, 60f));
		DefeatToVictory(boss);
	}

	[Fact]
	public void TutorialZhurongComesInTiresUnderHitsAndLeaves()
	{
		StartRun(0, 1);
		Immortal<InGameTutorialStates>.instance.CreatePositionInfo("Tuto_Zhurong");
		Immortal<InGameTutorialStates>.instance.StartCoroutine("ChargeAttackKill");
		ZhurongBehavior zhurong = (ZhurongBehavior)Immortal<InGamePlayManager>.instance.GETBossBehavior;
		Assert.True(RunUntil(zhurong, () => zhurong.isTutorialFadeInComplete, 20f));

		// Three body hits of 5, one second apart, must leave the tutorial boss charge-damaged.
		for (int hit = 0; hit < 3; hit++)
		{
			zhurong.HitRegion = "Body";
			zhurong.SendMessage("Attack1Damaged", 5);
			RunUntil(zhurong, () => false, 1f);
		}
		Assert.True(zhurong.isTutorialChargeDamaged);
		// A destroyed Unity object compares equal to null, so this waits for the boss to be gone.
		Assert.True(RunUntil(zhurong, () => zhurong == null, 20f));
	}

	/// <summary>Hits the boss as the hero's jump attack does until it dies, then waits for the victory result.</summary>
	private void DefeatToVictory(BossBehavior boss)
	{
		UISlider bar = GameObject.Find("BossHP").GetComponentInChildren<UISlider>();
		while (!boss.DieConfirm())
		{
			boss.HitRegion = "Head";
			// Each hit is a sixth of the boss's maximum health: at 1200 that is 200 per hit, about
			// six hits in all.
			boss.SendMessage("Jump1AttackDamaged", boss.GETStatInfo.GetMaxHealth / 6);
			RunUntil(boss, () => false, 0.5f);
			Assert.True(bar.value < 1f);
		}
		Assert.True(RunUntil(boss, () => manager.FSM.Current_State == UIStateManager.UI_STATE.STATE_RESULT, 30f));
		Assert.Contains(CharacterState.STATE_BOSS_DIE, seen);
		Assert.True(slowMotionSeen);
	}

	[Theory]
	[InlineData(3, 7, CharacterState.STATE_HOLD, CharacterState.STATE_BOSS_REVERT)]
	[InlineData(4, 7, CharacterState.STATE_DAMAGED_B, CharacterState.STATE_YUPO_DASH_ATTACK_END_REVERT)]
	public void ADashCatchesTheJumpingHeroHoldsHimAtTheHoldPointHurtsHimAndLetsGo(int chapter, int stage, CharacterState held, CharacterState after)
	{
		BossBehavior boss = Summon(chapter, stage);
		PCBehavior hero = Immortal<InGamePlayManager>.instance.GetPlayer;
		// The jump is clicked only while the boss is dashing and is left of x 3.5.
		Assert.True(RunUntil(boss, () => boss.GETCurrentState == CharacterState.STATE_BOSS_DASHATTACK_ING && boss.transform.position.x < 3.5f, 150f));
		Click(GameObject.Find("JumpButton"));                               // caught in the air

		Assert.True(RunUntil(boss, () => hero.rigidbody2D.isKinematic, 1f));
		Assert.Equal(held, hero.GETCurrentState);
		Vector3 hold = hero.transform.position;
		Assert.True(RunUntil(boss, () => hero.GETStatInfo.GetHealth < hero.GETStatInfo.GetMaxHealth, 1f));
		// Waits for release or for any movement; the next assert then requires that the wait ended
		// by release.
		Assert.True(RunUntil(boss, () => !hero.rigidbody2D.isKinematic || hero.transform.position != hold, 3f));
		Assert.Equal(hold, hero.transform.position);                         // held there until let go
		Assert.Equal(after, boss.GETCurrentState);
		DefeatToVictory(boss);
	}

	[Fact]
	public void ABitBallHitBackTakesFivePercentOfBonusDongTaksHealth()
	{
		BossBehavior boss = Summon(5, 4);
		int max = boss.GETStatInfo.GetMaxHealth;
		GameObject attack = GameObject.Find("AttackButton");
		// Attacks stop at the first change in health, so only one hit-back is measured.
		for (int i = 0; i < 400 && boss.GETStatInfo.GetHealth == max; i++)
		{
			Click(attack);
			RunUntil(boss, () => false, 0.27f);
		}
		// Integer five percent: a maximum of 1010 loses 50, leaving 960.
		Assert.Equal(max - max * 5 / 100, boss.GETStatInfo.GetHealth);
	}
}
