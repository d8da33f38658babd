/*
 * Command registered by UIResultPanel; Excute shows a victory result, or returns false without a
 * panel.
 */
using UnityEngine;

public class ResultVictoryCommand : Command
{
	private UIResultPanel mPanel;
	public ResultVictoryCommand( UIResultPanel panel )
	{
		mPanel = panel;
	}
	public override bool Excute ()
	{
		if(mPanel == null) {
			return false;
		}
		
		mPanel.ShowResult( true );
		
		return true;
	}
	
}
