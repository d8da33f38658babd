/*
 * Coin or gold pickup: after hiding, it plays a sound picked from a substring of its name, then
 * adds money at its own position.
 */
using UnityEngine;

using LANVAREX;

public class MoneyItemStatInfo : ItemBaseStatInfo
{

    private string GCoinStr = "GCoin";                
    private string SCoinStr = "SCoin";                
    private string GoldStr = "Gold";

	public MoneyItemStatInfo()
	{
	}
	
	// 습득시 돈 증가
	protected override void GetItem()
	{

        base.GetItem();

        // 코인 먹는 사운드
        if (gameObject.name.Contains(GCoinStr))
        {
            PlaySound(Immortal<AudioManager>.instance.GetSound("ItemGCoin"));
        }
        else if (gameObject.name.Contains(SCoinStr))
        {
            PlaySound(Immortal<AudioManager>.instance.GetSound("ItemSCoin"));
        }
        else if (gameObject.name.Contains(GoldStr))
        {
            PlaySound(Immortal<AudioManager>.instance.GetSound("ItemGold"));
        }

        // Money is added even when no name matches and no sound plays; the checks run GCoin,
        // SCoin, Gold in that order, so the first match wins.
        Immortal<ItemManager>.instance.AcquisitionItem(InGameItemType.IncreaseMoney, m_iAddValue, Position);

	}
}
