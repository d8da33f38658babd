/*
 * Shows the given time as text in its counter label.
 */
using UnityEngine;

public class UIPanel_PayShade : UIPanelBase
{
	public UILabel counter;

	public void time_counter(float time)
	{
		counter.text = time+string.Empty;		
	}
}
