// IDs of the global quests (Quest_Table) that the in-game objects report to QuestManager.GlobalQueckCheck.
// Each goal has two quests, the second 13 IDs after the first (as with 24000003/24000016 ... 24000013/24000026).
public enum QuestIndex
{
	BreakTheBarricadeBox = 24000010,
	BreakTheHighlyFlammableArea = 24000011,

	CollectATreasureChest = 24000023,
	CollectAnExplosiveBarrel = 24000024,
}
