/*
 * Command whose execution runs the lobby panel's character run animation, returning false when no
 * panel was given.
 */
using UnityEngine;

public class UILobbyInfoCharacterAnimationUpdateCommand : Command
{
	UILobbyInfo mPanel;
	
	public UILobbyInfoCharacterAnimationUpdateCommand ( UILobbyInfo panel )
	{
		mPanel = panel;
	}
	
	public override bool Excute ( )
	{
		if ( mPanel == null )
			return false;
		mPanel.CharacterChangeRunAnimation ( );
		
		return true;
	}
}
