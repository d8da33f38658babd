namespace LANVAREX
{
    public enum equipitemType
    {
        None = -1,
        Weapon,
        Armor,
        Treasure,

        MAX //0, 1, 2
    }
}
