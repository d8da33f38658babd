/*
 * Executing turns the TK2D camera on first, then plays the panel's special map-name event; a null
 * panel makes it return false without acting.
 */
using UnityEngine;

public class MapNameSpecialEventCommand : Command
{
	private UIMapNamePanel mPanel;
	public MapNameSpecialEventCommand(UIMapNamePanel panel)
	{
		mPanel = panel;
	}
	
	public override bool Excute ()
	{
		if(mPanel == null)
		{
			return false;
		}
		
		Immortal<TK2DHelper>.instance.TK2DCameraController(LANVAREX.TK2DCameraSwitch.ON);
		
		mPanel.PlaySpecialMapNameEvent();
		
		return true;
	}
}
