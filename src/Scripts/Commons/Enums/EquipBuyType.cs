/*
 * Equip purchase conditions after None; MAX, one past CharacterLevel, is 6.
 */
namespace LANVAREX
{
    public enum EquipBuyType
    {
        None,
        Death,
        MaxLevelWeapon,
        BuyWeapon,
        StageClear,
        CharacterLevel,

        MAX //0, 1, 2, 3, 4, 5, 6
    }
}
