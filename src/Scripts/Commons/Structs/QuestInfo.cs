/*
 * Quest record: id, reward, achievement maximum and text, all public fields.
 */
namespace LANVAREX
{   
    public struct QuestInfo
    {
        public int questID;
        public int questReward;
        public int questAchieveMax;
        public string questText;
    }
}
