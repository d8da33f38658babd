/*
 * Eight reward item kinds, from Equip at zero to StageMandu at seven.
 */
namespace LANVAREX
{
	public enum RewardItemType
    {
        Equip,
        Coin,
        Jewel,
        A_Ticket_N,
        C_Ticket_N,
        A_Ticket_S,
        C_Ticket_S,
        StageMandu
    }
}
