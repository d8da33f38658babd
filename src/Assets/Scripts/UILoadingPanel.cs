/*
 * A loading panel that only passes Awake_Init and Init on to UIPanelBase.
 */
using UnityEngine;

public class UILoadingPanel : UIPanelBase
{
	public override void Awake_Init()
	{
		base.Awake_Init();
	}

	public override void Init()
	{
		base.Init();
	}
	
}
