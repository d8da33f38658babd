namespace LANVAREX
{
    // Event of a bonus stage (Stage table column EventType); None for the other stages.
    public enum BonusSelectType
    {
        None,
        EVENT_HORSE_COIN,
        EVENT_SUMMON_BITBALL,
        EVENT_CRUSH_BOX
    }
}
