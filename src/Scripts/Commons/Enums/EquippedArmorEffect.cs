/*
 * Enumerates armor effect kinds from None to IncreaseSP. Blank lines group enemy, boss, sprint,
 * reward and obstacle effects, but values run on without gaps, so MAX is 16.
 */
namespace LANVAREX
{
    public enum EquippedArmorEffect
    {
        None,
        IncreaseHPTimes,
        IncreaseAttackTimes,
        FiveSeconds_RecoverySP,
        StartRushCount,
        EnemyReceiveDecreaseDamagePercent,
        IncreaseHPandSP,

        BossGiveDamageIncreaseTimes,
        BossReceiveDecreaseDamagePercent,

        AddSprintTime,

        GetMoneyIncrease,
        IncreaseCritical,
        GetScoreIncrease,

        HurdleReceiveDecreaseDamagePercent,
        BarricadeReceiveDecreaseDamagePercent,

        IncreaseSP,
        MAX
    }
}
