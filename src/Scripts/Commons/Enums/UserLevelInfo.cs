/*
 * Value type grouping the Level, Exp and MaxMandu integers, each defaulting to zero.
 */
namespace LANVAREX
{
    public struct UserLevelInfo
    {
        public int Level;
        public int Exp;

        public int MaxMandu;
    }
}
