/*
 * Pairs a MinKill–MaxKill range with RewardInfo entries carrying probabilities.
 */
using System.Collections.Generic;

namespace LANVAREX
{
    public struct InfinityRewardInfo
    {
        public int MinKill;
        public int MaxKill;
        public List<RewardInfo> ProbabilityReward; //확률형 보상
    }
}
