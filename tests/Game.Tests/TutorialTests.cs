using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The first-run tutorial stage: on a fresh install the title sends the player through the cartoon and character
/// select into chapter 0 stage 1, where UITutorial shows Tutorial_Table's lessons, freezes the run at a monster and a barricade
/// with the button to press lit, lets the player clear a free fight, and ends with the DTank: its dash lesson, then the fight,
/// then the result, also when the player presses early. The title marks every tutorial key done, so the lobby tutorial's FSM
/// is never built.
/// </summary>
public class TutorialTests : GameTest
{
	private UIStateManager manager;

	/// <summary>
	/// The tutorial panel is read through a static field of UITutorialStates, not through
	/// UIManager.
	/// </summary>
	private static UITutorial Panel { get { return UITutorialStates.lobbyTutorialPanel; } }

	/// <summary>
	/// GameObject.Find returns only active objects, and the first of any that share the name.
	/// </summary>
	private static void Tap(string name) { Click(GameObject.Find(name)); }

	/// <summary>Fresh install: title start, cartoon skipped, the offered hero taken; the tutorial run begins.</summary>
	private void StartFirstRun()
	{
		manager = Boot();
		Tap("StartButton");
		Simulation.Run(3f);
		Tap("SkipButton");
		Simulation.Run(3f);
		Tap("OkButton");
		Simulation.Run(6f);
		Assert.Equal(UIStateManager.UI_STATE.STATE_MAINGAME, manager.FSM.Current_State);
		Assert.Equal(0, Singleton<DataManager>.instance.Chapter);
	}

	/// <summary>Steps until the tutorial freezes the run with a button lit, gives the player a second to read the lesson, and
	/// returns the lit action button.</summary>
	private static string RunUntilLesson(float seconds)
	{
		// SingleOrDefault throws if more than one action button is lit at once.
		Func<UISpriteAnimation> lit = () => Panel.actionButtons.SingleOrDefault(button => button.gameObject.activeSelf);
		// The counter uses unscaled time, because the freeze sets timeScale to 0 and scaled time
		// would stop.
		for (float t = 0f; t < seconds && (Time.timeScale > 0f || lit() == null); t += Time.unscaledDeltaTime)
		{
			Simulation.Step();
		}
		Simulation.Run(1f);
		Assert.Equal(0f, Time.timeScale);
		return lit().name;
	}

	[Fact]
	public void FirstRunTutorialStagePlaysThroughToTheResult()
	{
		StartFirstRun();
		Assert.Null(Immortal<UITutorialStateManager>.instance.FSM);
		Assert.Equal("再次出征！", Panel.currentTextLabel.text);

		Tap("AttackButton");
		Assert.Equal("ATTACK", RunUntilLesson(20f));
		// While the run is frozen, the lit button sits under the tutorial panel.
		Assert.Same(Panel.transform, GameObject.Find("AttackButton").transform.parent);
		Tap("AttackButton");
		Assert.Equal(1f, Time.timeScale);

		// Presses before a lesson leave the rows that go on by themselves to their own chain.
		for (int i = 0; i < 4; i++)
		{
			Simulation.Run(1f);
			Tap("JumpButton");
		}
		Assert.Equal("JUMP", RunUntilLesson(20f));
		Tap("JumpButton");

		// The lock-on showing marks the boss's arrival; the wait is capped at 60 s.
		for (float t = 0f; t < 60f && !Immortal<LockOnEffectInfo>.instance.lockOn.activeSelf; t += Time.unscaledDeltaTime)
		{
			Simulation.Step();
		}
		Tap("JumpButton");
		Assert.Equal("JUMP", RunUntilLesson(5f));
		Assert.Equal("DTank", Immortal<InGamePlayManager>.instance.GETBoss.name);
		Assert.Equal("跳起来躲开冲撞！", Panel.currentTextLabel.text);
		Tap("JumpButton");

		// Each pass simulates 0.4 s (0.1 + 0.15 + 0.15), so t tracks simulated time up to 400 s.
		for (float t = 0f; t < 400f && manager.FSM.Current_State != UIStateManager.UI_STATE.STATE_RESULT; t += 0.4f)
		{
			Tap("JumpButton");
			Simulation.Run(0.1f);
			Tap("AttackButton");
			Simulation.Run(0.15f);
			Tap("AttackButton");
			Simulation.Run(0.15f);
		}
		Assert.Equal(UIStateManager.UI_STATE.STATE_RESULT, manager.FSM.Current_State);
		Assert.True(Immortal<InGamePlayManager>.instance.GETBossBehavior.DieConfirm());
		Simulation.Run(3f);
		Assert.True(GameObject.Find("Victory").activeInHierarchy);
	}

	[Fact]
	public void DeathInChapterZeroRevivesForFree()
	{
		StartFirstRun();
		PCBehavior hero = Immortal<InGamePlayManager>.instance.GetPlayer;

		// Ten times the maximum health is meant to make one hit kill the hero.
		hero.SendMessage("TakeDamaged", hero.GETStatInfo.GetMaxHealth * 10);
		Simulation.Run(6f);

		// A counter of 1 shows the revive was used without the die-stop panel being offered.
		Assert.Equal(1, Immortal<InGamePlayManager>.instance.GETResullectionCounter);
		Assert.False(hero.DieConfirm());
		UIPanelBase dieStop = Immortal<UIManager>.instance.GetPanel(UI_PANEL.DIESTOP_PANEL);
		Assert.False(dieStop != null && dieStop.gameObject.activeSelf);
		Assert.Equal(UIStateManager.UI_STATE.STATE_MAINGAME, manager.FSM.Current_State);
	}
}
