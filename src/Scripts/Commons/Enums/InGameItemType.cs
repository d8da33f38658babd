namespace LANVAREX
{
    public enum InGameItemType
    {
        RecoveryHP,
        RecoverySP,

        IncreaseMoney,
        IncreaseScore,
        IncreaseAttack,
    }
}
