/*
 * Reward entry: a RewardItemType kind, an ItemCount and an IconName string.
 */
namespace LANVAREX
{
	public struct RewardItemInfo
    {
        public RewardItemType itemType;
        public int ItemCount;
        public string IconName;
    }

}
