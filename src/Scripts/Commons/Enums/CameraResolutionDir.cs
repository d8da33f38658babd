/*
 * Two enum values, Dir_X (0) and Dir_Y (1), by default numbering.
 */
namespace LANVAREX
{
    public enum CameraResolutionDir
    {
        Dir_X,
        Dir_Y
    }
}
