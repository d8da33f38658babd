/*
 * Executing turns the TK2D camera on, then plays the panel's base map-name event; with no panel it
 * returns false and does nothing.
 */
using UnityEngine;

public class MapNameBaseEventCommand : Command
{
	private UIMapNamePanel mPanel;
	public MapNameBaseEventCommand(UIMapNamePanel panel)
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
		mPanel.PlayBaseMapNameEvent();
		return true;
	}
}
