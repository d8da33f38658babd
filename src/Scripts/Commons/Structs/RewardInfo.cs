/*
 * Pairs a float Probability with the ItemID it refers to.
 */
namespace LANVAREX
{
    public struct RewardInfo
    {
        public float Probability; //확률
        public int ItemID;

    }
}
