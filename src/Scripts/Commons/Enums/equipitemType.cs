/*
 * Equipment slots; InGameItemType.Tresure reuses the value of Treasure, which is 2.
 */
namespace LANVAREX
{
    public enum equipitemType
    {
        Weapon,
        Armor,
        Treasure,

        MAX //0, 1, 2
    }
}
