/*
 * Two quality settings; HighQuality is zero, so it is the default.
 */
namespace LANVAREX
{
    public enum GAME_QUALITY
    {
        HighQuality,
        LowQuality
    }
}
