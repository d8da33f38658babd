/*
 * On pickup, runs the base handling, then grants m_iAddValue as SP recovery at Vector3.zero.
 */
using UnityEngine;

using LANVAREX;
 
public class SPItemStatInfo : ItemBaseStatInfo
{

	public SPItemStatInfo()
	{
	}
	
	protected override void GetItem()
	{
		base.GetItem();
		Immortal<ItemManager>.instance.AcquisitionItem(InGameItemType.RecoverySP, m_iAddValue, Vector3.zero);
	}

}
