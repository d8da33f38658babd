/*
 * Sixteen speed steps; the default value zero is XM4, while X0 is 8.
 */
namespace LANVAREX
{
    public enum GameSpeed
    {
        XM4, XM3_5, XM3, XM2_5, XM2, XM1_5, XM1, XM0_5, X0, X1, X1_5, X2, X2_5, X3, X3_5, X4
    };
}
