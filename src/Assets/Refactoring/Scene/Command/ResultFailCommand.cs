/*
 * Command registered by UIResultPanel; Excute shows a loss result, or returns false without a
 * panel.
 */
using UnityEngine;

public class ResultFailCommand : Command
{
	private UIResultPanel mPanel;
	public ResultFailCommand( UIResultPanel panel )
	{
		mPanel = panel;
	}
	public override bool Excute ()
	{
		if(mPanel == null) {
			return false;
		}
		
		mPanel.ShowResult( false );
		
		return true;
	}
	
}
