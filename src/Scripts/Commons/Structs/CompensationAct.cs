/*
 * Pairs a list of compensation types with one shared integer value.
 */
using System.Collections.Generic;

namespace LANVAREX
{
    public struct CompensationAct
    {
        public List<CompensationType> typeList;
        public int CompensationValue;
    }
}
