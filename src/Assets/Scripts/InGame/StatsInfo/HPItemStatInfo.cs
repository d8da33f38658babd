/*
 * Pickup that, once collected, hides itself and asks ItemManager to restore HP by its table value.
 */
using UnityEngine;

using LANVAREX;
   
public class HPItemStatInfo : ItemBaseStatInfo
{

	public HPItemStatInfo()
	{		
	}
	
	// 습득시 hp증가
	protected override void GetItem()
	{
		base.GetItem();
		Immortal<ItemManager>.instance.AcquisitionItem(InGameItemType.RecoveryHP, m_iAddValue, Vector3.zero);
	}

}
