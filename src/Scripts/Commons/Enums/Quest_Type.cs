/*
 * Quest kinds take the bit values 1, 2 and 4; MAX, 7, equals 1|2|4.
 */
namespace LANVAREX
{
    public enum Quest_Type
    {
        MAXCombo = 1,
        MonsterKill = 2,
        RemainderHP = 4,

        MAX = 7
    }  
}
