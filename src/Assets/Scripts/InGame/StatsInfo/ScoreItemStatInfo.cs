/*
 * On pickup, runs the base handling, then grants m_iAddValue as score at this item's Position.
 */
using UnityEngine;

using LANVAREX;
   
public class ScoreItemStatInfo : ItemBaseStatInfo
{

	
	public ScoreItemStatInfo()
	{		
	}
	
	// 습득시 스코어 증가
	protected override void GetItem()
	{
        base.GetItem();

		Immortal<ItemManager>.instance.AcquisitionItem(InGameItemType.IncreaseScore, m_iAddValue, Position);
	}
}
