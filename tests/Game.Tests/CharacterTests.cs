/*
 * Checks the character layer through one monster spawned from chapter 1-1's prefabs. Each test
 * calls SpawnMonster, then drives the monster with Action calls or SendMessage hits and steps the
 * simulation, checking its state, clip, health and score. State changes from Action and hits show
 * at once, while clip completions and the move to the die state need simulated time.
 */
using LANVAREX;
using UnityEngine;
using Xunit;

/// <summary>
/// The character layer (CharacterBehavior, CharacterStateRoot) through a real monster: the prefab loaded as the monster
/// pool loads it, set up as the pool does on spawning it (FirstSetting), standing on the stage's field.
/// </summary>
public class CharacterTests : GameTest
{
	/// <summary>
	/// Names both the prefab that is loaded and the prefix of the clip names the tests expect.
	/// </summary>
	private const string MONSTER = "AlienType01";

	/// <summary>Chapter 1-1 (AlienType01 has 60 HP there), its damage numbers panel and field, and one monster landed on it.</summary>
	private NPCBehavior SpawnMonster()
	{
		DataManager data = Singleton<DataManager>.instance;
		data.GETGameQuality = GAME_QUALITY.LowQuality;
		// Chapter and stage are set before Boot, so the run and the monster's stats are those of
		// 1-1.
		data.Chapter = 1;
		data.Stage = 1;
		Boot();
		Immortal<UIManager>.instance.CreatePanel(UI_PANEL.DAMAGED_PANEL);

		ResourceManager resources = Immortal<ResourceManager>.instance;
		resources.LoadPrefap(TK2DResourcesPath.TK2DPath + "Map/Stage01/MapInfo/Field/Stage1_1_FieldInfo");
		// The monster starts at (3, 2, 0), and the one-second run below lets it land before any
		// test acts.
		NPCBehavior npc = resources.LoadPrefap(TK2DResourcesPath.TK2DPath + "Character/NPC/Stage1/" + MONSTER, null, new Vector3(3f, 2f, 0f)).GetComponent<NPCBehavior>();
		npc.FirstSetting();
		Simulation.Run(1f);
		return npc;
	}

	#region State machine

	[Fact]
	public void ActionMovesToItsStateAndPlaysItsClip()
	{
		NPCBehavior npc = SpawnMonster();
		Assert.Equal(CharacterState.STATE_RUN, npc.GETCurrentState);

		npc.Action(CharacterAction.ACTION_ATTACK1);

		Assert.Equal(CharacterState.STATE_ATTACK1, npc.GETCurrentState);
		Assert.Equal(MONSTER + "_Attack1", npc.GETAnimator.CurrentClip.name);
	}

	[Fact]
	public void ActionWithoutARegisteredStateDoesNothing()
	{
		NPCBehavior npc = SpawnMonster();
		bool attackCompleted = false;
		npc.Action(CharacterAction.ACTION_ATTACK1, (animator, clip) => attackCompleted = true);

		// ACTION_JUMP2 has no registered state, so ATTACK1 keeps playing and its completion still
		// fires.
		npc.Action(CharacterAction.ACTION_JUMP2);
		Assert.Equal(CharacterState.STATE_ATTACK1, npc.GETCurrentState);
		Simulation.Run(0.8f);

		Assert.True(attackCompleted);
	}

	[Fact]
	public void OnceClipEndCallsTheActionsCompletion()
	{
		NPCBehavior npc = SpawnMonster();
		int completed = 0;

		npc.Action(CharacterAction.ACTION_ATTACK1, (animator, clip) => completed++);
		Simulation.Run(0.3f);
		Assert.Equal(0, completed);
		// After 0.8 s in all, the count is exactly 1, so the completion fires once, not once per
		// frame.
		Simulation.Run(0.5f);

		Assert.Equal(1, completed);
	}

	#endregion

	#region Damage and death

	[Fact]
	public void WeaponHitLowersHpAndPlaysDamaged()
	{
		NPCBehavior npc = SpawnMonster();

		npc.gameObject.SendMessage("Attack1Damaged", 10);

		// 60 HP less the 10-point hit leaves 50.
		Assert.Equal(50, npc.GETStatInfo.GetHealth);
		Assert.Equal(CharacterState.STATE_DAMAGED, npc.GETCurrentState);
		Assert.False(npc.DieConfirm());
	}

	[Fact]
	public void LethalHitReachesTheDieStateOnceLanded()
	{
		NPCBehavior npc = SpawnMonster();

		npc.gameObject.SendMessage("Attack1Damaged", 100);
		Assert.True(npc.DieConfirm());
		// 100 damage exceeds 60 HP, so DieConfirm is true at once, but STATE_DIE waits for the
		// simulated time below.
		Assert.Equal(CharacterState.STATE_DIEBEFORE, npc.GETCurrentState);
		Simulation.Run(0.8f);

		Assert.Equal(CharacterState.STATE_DIE, npc.GETCurrentState);
		Assert.Equal(MONSTER + "_Die", npc.GETAnimator.CurrentClip.name);
	}

	[Fact]
	public void HitsAfterDeathDoNothing()
	{
		NPCBehavior npc = SpawnMonster();
		npc.gameObject.SendMessage("Attack1Damaged", 100);
		Simulation.Run(0.8f);
		// Score is read after death, so the later hits can be shown to add nothing.
		int score = Immortal<InGamePlayManager>.instance.Score;

		npc.gameObject.SendMessage("TakeDamaged", 100);
		npc.gameObject.SendMessage("Attack1Damaged", 100);

		Assert.Equal(CharacterState.STATE_DIE, npc.GETCurrentState);
		Assert.Equal(score, Immortal<InGamePlayManager>.instance.Score);
	}

	#endregion
}
