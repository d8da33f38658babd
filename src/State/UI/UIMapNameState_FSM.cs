/*
 * Shows the map name panel, then loads all resources; leaving only runs the base leave and does
 * not hide the panel.
 */
using UnityEngine;


public class UIMapNameState : UIStateBase
{
	

	public UIMapNameState()
	{
	}

     public override void OnEnter(System.Action callback)
    {
        
        base.OnEnter(callback);

		
        Immortal<UIManager>.instance.ShowPanel(UI_PANEL.MAPNAME_PANEL, true, true);

		ResourcesLoad.instance.ResourcesLoadAll();
    }
	
	public override void OnLeave(System.Action callback)
    {

        base.OnLeave(callback);
    }
}
