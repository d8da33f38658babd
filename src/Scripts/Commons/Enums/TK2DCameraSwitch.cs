/*
 * Camera switch states; ON is zero, so the default value is ON.
 */
namespace LANVAREX
{
	public enum TK2DCameraSwitch
    {
        ON,
        OFF
    }
}
