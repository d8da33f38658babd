/*
 * Groups a list of monster names with one effect name string.
 */
using System.Collections.Generic;

namespace LANVAREX
{
    public struct InfinityPoolInfo
    {

        public List<string> MonsterNameList;
        public string EffectName;

    }
}
