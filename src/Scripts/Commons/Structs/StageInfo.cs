/*
 * Per-stage settings: star, clear and fail experience, Mandu, open level, summon count, map and
 * bonus types, base and probability rewards, and four Life_Cost values. Copies of the struct share
 * StarExp and ProbabilityReward, because arrays and lists are references.
 */
using System.Collections.Generic;

namespace LANVAREX
{
    public struct StageInfo
    {        
        public int[] StarExp;
        public int ClearExp;
        public int FailExp;
        public int Mandu;//시작시 사용 스테미나
        public int OpenLevel;
        public int SummonNumber;
        public StageSelectType MapType;
        public BonusSelectType BonusType;
        public string prohibitionButtonInfo;
        
        public int BaseRewardID; //이 스테이지의 공통 보상 (Gold, jewel)
        public List<RewardInfo> ProbabilityReward; //확률형 보상
        
        public int Life_Cost_Coin;
        public int Life_Cost_Jewel;
        public int Life_Cost_Add;
        public int Life_Cost_Max;

    }
}
