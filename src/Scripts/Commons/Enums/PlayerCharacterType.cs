/*
 * Character kinds after None; MAX is 5, one past Dong at 4.
 */
namespace LANVAREX
{
    public enum PlayerCharacterType
    {
        None,
        joun,
        kuwan,
        jangbi,
        Dong,

        MAX//0, 1, 2, 3, 4
    }
}
