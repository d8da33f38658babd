namespace LANVAREX
{
    public enum InGameItemType
    {
        RecoveryHP,
        RecoverySP,

        IncreaseMoney,
        IncreaseScore,
        IncreaseAttack,

        Tresure = (int)equipitemType.Treasure, // used as the treasure's equipment slot
    }
}
