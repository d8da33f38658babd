/*
 * Pickup that hides itself and raises attack by its table value, scaled by the inspector-set
 * mfMultiple.
 */
using UnityEngine;

using LANVAREX;
 
public class MultipleStateItemStatInfo : ItemBaseStatInfo
{
	// 배수
	public float mfMultiple;
	
	public MultipleStateItemStatInfo()
	{		
	}
	
	protected override void GetItem()
	{
		base.GetItem();
		Immortal<ItemManager>.instance.AcquisitionItem(InGameItemType.IncreaseAttack, m_iAddValue, Vector3.zero, mfMultiple);
	}
}
