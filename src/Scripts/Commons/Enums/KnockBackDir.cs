/*
 * Five knock-back directions, numbered 0 to 4 in declaration order.
 */
namespace LANVAREX
{
    public enum KnockBackDir
    {
        KnockBack_Left,
        KnockBack_Right,
        KnockBack_Up,
        KnockBack_RightDiagonal,
        KnockBack_LeftDiagonal
    }
}
