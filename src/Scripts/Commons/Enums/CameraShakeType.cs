/*
 * Three enum values, numbered by declaration order: Roll 0, Vertical 1, Horizontal 2.
 */
namespace LANVAREX
{
    public enum CameraShakeType
    {
        Roll,
        Vertical,
        Horizontal
    }
}
