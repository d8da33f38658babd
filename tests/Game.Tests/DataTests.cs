using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using LANVAREX;
using UnityEngine;
using Xunit;

/// <summary>
/// The data tables, the save store and the rules they carry, through DataManager, DrariTecStatTable,
/// EquipItemManager and PlayerAccountManager as the game calls them.
/// </summary>
public class DataTests : GameTest
{
	static readonly PlayerCharacterType[] Heroes = { PlayerCharacterType.joun, PlayerCharacterType.kuwan, PlayerCharacterType.jangbi };

	DataManager data;

	public DataTests()
	{
		data = Singleton<DataManager>.instance;
	}

	/// <summary>Every (chapter, stage) the stage select offers: the tutorial stage 0-1 and chapters 1..10, stages 1..7 (1-1 is 0-1).</summary>
	static IEnumerable<int[]> OfferedStages()
	{
		yield return new[] { 0, 1 };
		// Chapter 1 starts at stage 2 because 1-1 is offered as 0-1. With 10 chapters of 7 stages
		// that makes 1 + 6 + 63 = 70 pairs.
		for (int chapter = 1; chapter <= Common.MaxChapter; chapter++)
			for (int stage = (chapter == 1 ? 2 : 1); stage <= Common.MaxStage; stage++)
				yield return new[] { chapter, stage };
	}

	[Fact]
	public void TablesLoadAndHoldWhatTheGameLooksUp()
	{
		DrariTecStatTable stats = Singleton<DrariTecStatTable>.instance;

		// each table through the member that reads it
		Assert.NotEmpty(data.textDictionary);
		Assert.True(data.GETNewTutorialList.Count > 46, "TutorialCounterAdd jumps from 35 to 46");
		Assert.NotEmpty(data.ItemData);
		Assert.NotEmpty(data.BarricadeInfoDictionary);
		foreach (string barricade in data.ProbabilityBarricade.Keys)
			for (int i = 0; i < 100; i++) data.GetItemByDestroyBarricade(barricade);   // every Item_Index is in Item_CountTable
		Assert.NotEmpty(data.CompensationActDictionary[GameMode.Normal]);
		Assert.NotEmpty(data.CompensationActDictionary[GameMode.Infinity]);
		Assert.NotEmpty(data.InfinityRewardInfoList);
		foreach (InfinityPoolInfo pool in data.InfinityPoolInfoDictionary.Values)
			foreach (string monster in pool.MonsterNameList)
				Assert.True(stats.GetInfinityNPCStatFromInit(monster).HasValue, monster + " has no Infinity_NPC_StatTable row");
		foreach (PlayerCharacterType hero in Heroes)
			Assert.NotNull(data.GetSkillInfoList(hero));
		TextAsset tips = Resources.Load("Tables/Tips") as TextAsset;
		// Tips are separated by '|', so more than one piece means more than one tip.
		Assert.True(tips.text.Split('|').Length > 1);

		// each hero has a PC_StatTable row at every level up to 30
		foreach (PlayerCharacterType hero in Heroes)
			for (int level = 1; level <= 30; level++)
				Assert.Equal(level, stats.GETPCInfo(hero, level).level);

		// every offered stage has its Stage_Table row, rewards that exist and a boss to show; boss maps have the boss's stats
		Dictionary<int, RewardItemInfo> rewards = data.RewardItemInfoDictionary;
		foreach (int[] cs in OfferedStages())
		{
			string where = cs[0] + "-" + cs[1];
			StageInfo? info = data.GetStageInfo(cs[0], cs[1]);
			Assert.True(info.HasValue, where + " has no Stage_Table row");
			Assert.True(rewards.ContainsKey(info.Value.BaseRewardID), where + " ClearReward");
			foreach (RewardInfo reward in info.Value.ProbabilityReward)
				Assert.True(reward.ItemID == 0 || rewards.ContainsKey(reward.ItemID), where + " Boss_Reward " + reward.ItemID);
			Assert.NotEqual(string.Empty, stats.GETBossName(cs[0], cs[1]));
			if (info.Value.MapType == StageSelectType.BOSS_MAP)
			{
				// GETBossStat takes no arguments and reads the current chapter and stage, so those
				// are set first.
				data.Chapter = cs[0];
				data.Stage = cs[1];
				NPCStat boss = stats.GETBossStat();
				Assert.True(boss.health > 0, where + " boss stats");
				Assert.Equal(5, boss.damage.Length);
			}
		}

		// quests pay rewards that exist
		foreach (QuestInfo quest in data.GETQuestTable.Values)
			Assert.True(rewards.ContainsKey(quest.questReward), "quest " + quest.questID);

		// every piece of equipment has a row at each level from 1 to its MaxLevel (level-up reads the next one)
		foreach (KeyValuePair<int, Dictionary<int, EquipItemInfo>> item in data.EquipItemInfo_dic)
		{
			// MaxLevel is read from the level-1 row.
			int maxLevel = item.Value[1].miValue[(int)EquipItemInfo.EquipItemintValue.MaxLevel];
			for (int level = 1; level <= maxLevel; level++)
				Assert.True(item.Value.ContainsKey(level), item.Key + " has no level " + level);
		}
		// the equipment each hero starts with (EquipItemManager.SetDefaltEquipItem)
		foreach (PlayerCharacterType hero in Heroes)
			Assert.NotNull(data.GetEquipItemInfo(Convert.ToInt32(string.Format("40{0}0001", (int)hero)), 1));
		// These are the other starting pieces: the armor and 6000012.
		Assert.NotNull(data.GetEquipItemInfo(5000006, 1));
		Assert.NotNull(data.GetEquipItemInfo(6000012, 1));
	}

	[Fact]
	public void SavedDataSurvivesAReloadFromFile()
	{
		data.SaveData(DataKey.Money, 1234);
		data.SaveData(DataKey.BGM, 0.8f);
		data.SaveData(DataKey.SelcetChar, "kuwan");
		data.SaveData("Stage_1_1_Quest_MAX", true);
		data.SaveData(DataKey.Jewel, 5);
		// A deleted key must read back as 0 after the reload.
		data.DeleteRegistKey(DataKey.Jewel);
		PlayerPrefs.Save();

		PlayerPrefs.FilePath = savePath;   // drops what is in memory: read again from the file

		Assert.Equal(1234, data.GetIntData(DataKey.Money));
		Assert.Equal(0.8f, data.GetFloatData(DataKey.BGM));
		Assert.Equal("kuwan", data.GetStringData(DataKey.SelcetChar));
		Assert.True(data.GetBoolData("Stage_1_1_Quest_MAX"));
		Assert.Equal(0, data.GetIntData(DataKey.Jewel));
		// A bool that was never saved reads false.
		Assert.False(data.GetBoolData("Stage_2_1_Quest_MAX"));
		Assert.DoesNotContain(DataKey.Money, File.ReadAllText(savePath));   // CryptoPrefs hides keys and values
	}

	[Fact]
	public void SubIntDataTakesOnlyWhatIsThere()
	{
		data.SaveData(DataKey.Money, 100);
		data.AddIntData(DataKey.Money, 50);

		// 100 + 50 = 150. Taking 151 is refused and the balance is kept; taking exactly 150 is
		// allowed and leaves 0.
		Assert.False(data.SubIntData(DataKey.Money, 151));
		Assert.Equal(150, data.GetIntData(DataKey.Money));
		Assert.True(data.SubIntData(DataKey.Money, 150));
		Assert.Equal(0, data.GetIntData(DataKey.Money));
	}

	[Fact]
	public void GachaDrawFollowsTheTableWeights()
	{
		// Gacha_Armor_Normal (14000001, the armor pick): each row's Probability (percent) for its Item_Index list
		Dictionary<int, int> rowOf = new Dictionary<int, int>();
		List<float> weights = new List<float>();
		foreach (XmlNode row in XMLReader.LoadXMLSelectNode(TablePath.CommonTable + "Gacha_Armor_Normal"))
		{
			weights.Add(Convert.ToSingle(XMLReader.InnerText(row, "Probability")));
			foreach (string id in XMLReader.InnerText(row, "Item_Index").Split(','))
				rowOf[Convert.ToInt32(id)] = weights.Count - 1;
		}
		Singleton<EquipItemManager>.instance.UpdateEquipInfo();   // in the lobby: the starting equipment is on

		const int draws = 3000;
		int[] hits = new int[weights.Count];
		for (int i = 0; i < draws; i++)
		{
			EquipItemInfo item = data.EquipGachaResult(14000001);
			Assert.NotNull(item);
			hits[rowOf[item.miValue[(int)EquipItemInfo.EquipItemintValue.ID]]]++;
		}

		for (int r = 0; r < weights.Count; r++)
			Assert.InRange(hits[r] * 100f / draws, weights[r] - 3f, weights[r] + 3f);
	}

	[Fact]
	public void GachaDuplicateRaisesTheItemLevelUpToItsMax()
	{
		Singleton<EquipItemManager>.instance.UpdateEquipInfo();   // starting equipment on: armor 5000006 is owned at level 1
		Dictionary<int, int> owned = new Dictionary<int, int>();
		owned[5000006] = 1;

		for (int i = 0; i < 40; i++)
		{
			int id = data.EquipGachaResult(14000001).miValue[(int)EquipItemInfo.EquipItemintValue.ID];
			// The count is the copies drawn plus the one already owned.
			owned[id] = (owned.ContainsKey(id) ? owned[id] : 0) + 1;
		}

		foreach (KeyValuePair<int, int> item in owned)
		{
			EquipItemInfo first = data.GetEquipItemInfo(item.Key, 1);
			int maxLevel = first.miValue[(int)EquipItemInfo.EquipItemintValue.MaxLevel];
			// Each duplicate raises the level by one, up to the cap. Owned once and drawn three
			// times gives level 4, unless MaxLevel is lower.
			Assert.Equal(Math.Min(item.Value, maxLevel), data.GetIntData(string.Format(DataKey.Level, first.name)));
		}
	}

	[Fact]
	public void UserLevelComesFromTotalExp()
	{
		List<UserLevelInfo> levels = data.UserLevelInfoList;
		// Exp is the amount needed per level, not a running total: first + second + 5 reaches the
		// third level with 5 left over.
		int first = levels[0].Exp, second = levels[1].Exp;

		int exp = first - 1;
		// One point short stays at the first level and keeps all of the exp.
		Assert.Equal(levels[0].Level, data.GetLevel(ref exp).Value.Level);
		Assert.Equal(first - 1, exp);

		exp = first;   // exactly enough: next level, nothing over
		Assert.Equal(levels[1].Level, data.GetLevel(ref exp).Value.Level);
		Assert.Equal(0, exp);

		exp = first + second + 5;
		Assert.Equal(levels[2].Level, data.GetLevel(ref exp).Value.Level);
		Assert.Equal(5, exp);

		exp = int.MaxValue;   // past the table: the last level
		Assert.Equal(levels[levels.Count - 1].Level, data.GetLevel(ref exp).Value.Level);
	}

	[Fact]
	public void EquipmentLevelUpTakesItsCoinsOrIsRefused()
	{
		EquipItemManager equip = Singleton<EquipItemManager>.instance;
		PlayerAccountManager account = Singleton<PlayerAccountManager>.instance;
		EquipItemInfo armor = equip[(int)equipitemType.Armor];   // the starting armor, level 1
		int cost = armor.miValue[(int)EquipItemInfo.EquipItemintValue.UpgradeCoin];
		string levelKey = string.Format(DataKey.Level, armor.name);
		Assert.True(cost > 0);

		// This is 7 more than one level-up costs, so the second level-up must be refused.
		account.Money = cost + 7;
		Assert.True(equip.LevelUPEquipItem(equipitemType.Armor, armor));
		Assert.Equal(7, account.Money);
		Assert.Equal(2, data.GetIntData(levelKey));
		EquipItemInfo worn = equip[(int)equipitemType.Armor];
		Assert.Equal(2, worn.miValue[(int)EquipItemInfo.EquipItemintValue.Level]);   // the worn armor is the level-2 row

		Assert.False(equip.LevelUPEquipItem(equipitemType.Armor, worn));   // 7 coins are not enough
		Assert.Equal(7, account.Money);
		Assert.Equal(2, data.GetIntData(levelKey));
	}

	[Fact]
	public void AnArmorsEffectGoesWhenAnotherArmorIsWorn()
	{
		EquipItemManager equip = Singleton<EquipItemManager>.instance;
		Assert.True(equip.EquipItem(equipitemType.Armor, data.GetEquipItemInfo(5000007, 1)));   // Golden_Armor: more coins
		// Golden_Armor multiplies coins by 1.2. Wearing another armor must put the multiplier back
		// to 1.
		Assert.Equal(1.2f, equip.MoreGetMoneyPercent);
		Assert.True(equip.EquipItem(equipitemType.Armor, data.GetEquipItemInfo(5000001, 1)));   // Leather_Armor: another effect
		Assert.Equal(1f, equip.MoreGetMoneyPercent);
	}

	[Fact]
	public void SellingEquipmentInTheLobbyPaysItsCoinsUnlessItIsWorn()
	{
		EquipItemInfo leather = data.GetEquipItemInfo(5000001, 2);
		string leatherLevel = string.Format(DataKey.Level, leather.name);
		CryptoPrefs.SetInt(DataKey.NewAllGameInfoOnlyOnceInit, 1);   // not the first start: title, hero select, lobby
		data.SaveData(DataKey.Money, 100);
		// Leather is saved at level 2 so that it appears in the owned list. The sale must set its
		// level to 0.
		data.SaveData(leatherLevel, 2);
		Boot();
		Click(GameObject.Find("UITitlePanel/StartButton"));
		Simulation.Run(2f);
		Click(GameObject.Find("UICharacterSelectPanel/OkButton"));
		Simulation.Run(2f);
		Click(GameObject.Find("UILobbyPanel/Info/Equip/Armor"));

		// the worn armor: the sell popup only says no
		EquipItemInfo worn = data.GetEquipItemInfo(5000006, 1);
		SellFromList(worn.iconName);
		Assert.Equal(100, data.GetIntData(DataKey.Money));
		Assert.Equal(1, data.GetIntData(string.Format(DataKey.Level, worn.name)));
		// The info panel is closed before the next bar is tapped.
		Click(Live<UIEquipItemInfoPanel>().m_CloseButton.gameObject);

		SellFromList(leather.iconName);
		Assert.Equal(100 + leather.miValue[(int)EquipItemInfo.EquipItemintValue.SellCoin], data.GetIntData(DataKey.Money));
		Assert.Equal(0, data.GetIntData(leatherLevel));
		Assert.DoesNotContain(5000001, data.GetIDList("Armor"));
	}

	/// <summary>Lobby equipment list: tap the bar showing that icon, then Sell in its info panel, then OK in the popup.</summary>
	static void SellFromList(string icon)
	{
		// Only active bars are matched, so hidden bars with the same icon are skipped.
		UIEquipListBar bar = Array.Find(UnityEngine.Object.FindObjectsOfType<UIEquipListBar>(),
			b => b.gameObject.activeInHierarchy && b.iconSprite.spriteName == icon);
		Click(bar.BGButton.gameObject);
		Click(Live<UIEquipItemInfoPanel>().m_SellButton.gameObject);
		Click(Live<UIPopUpPanel>().OKButton.gameObject);
	}

	static T Live<T>() where T : Component
	{
		return Array.FindLast(UnityEngine.Object.FindObjectsOfType<T>(), c => c.gameObject.activeInHierarchy);
	}

	[Fact]
	public void HeroStatsFollowTheHerosLevel()
	{
		PlayerAccountManager account = Singleton<PlayerAccountManager>.instance;
		// A fresh save selects joun.
		Assert.Equal(PlayerCharacterType.joun, account.selectChar);
		PCStat atOne = account.PlayerCharacterStatus;
		Assert.Equal(1, atOne.level);

		account.CharacterLevel = 12;

		PCStat status = account.PlayerCharacterStatus;   // PC_StatTable row of level 12 plus the worn equipment
		PCStat row = Singleton<DrariTecStatTable>.instance.GETPCInfo(PlayerCharacterType.joun, 12);
		Assert.Equal(12, status.level);
		// The comparisons are >= because worn equipment can add to the table row.
		Assert.True(status.health >= row.health && status.damage1 >= row.damage1 && status.mana >= row.mana);
		Assert.True(status.health > atOne.health && status.damage1 > atOne.damage1);
		Assert.Equal(12, data.GetIntData(string.Format(DataKey.Level, "joun")));

		PCStatInfo hero = new GameObject("JoUn").AddComponent<PCStatInfo>();   // in a run: Awake reads the status
		Assert.Equal(12, hero.GetPcLevel);
		Assert.Equal(status.health, hero.GetMaxHealth);
		Assert.Equal(status.mana, hero.GetMaxMana);
	}
}
