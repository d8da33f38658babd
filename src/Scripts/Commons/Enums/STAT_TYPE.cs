namespace LANVAREX
{
    // Index of a stat in PCStat.GetValue (the order the stat labels show them).
    public enum STAT_TYPE
    {
        ATTACK,
        HEALTH,
        MANA,
        CRITIAL
    }
}
