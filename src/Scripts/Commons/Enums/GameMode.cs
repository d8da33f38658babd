/*
 * Game modes Normal and Infinity; MAX, value 2, counts them.
 */
namespace LANVAREX
{
	public enum GameMode
    {
        Normal,
        Infinity,
        MAX
    }
}
