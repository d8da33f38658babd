/*
 * Lists compensation kinds; ATK is explicitly zero, and the default.
 */
namespace LANVAREX
{
    public enum CompensationType
    {
        ATK = 0,
        HP,
        SP,
        Coin,
        Gold,
    }
}
