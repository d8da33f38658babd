/*
 * Groups an NPC's id, name, health, damage array, score and the gCoin/sCoin L–H pairs.
 */
namespace LANVAREX
{
    public struct NPCStat
    {
        public int id;
        public string name;
        public int health;
        public int[] damage;
        public int score;
        public int gCoinL;
        public int gCoinH;
        public int sCoinL;
        public int sCoinH;
    }
}
