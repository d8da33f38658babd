/*
 * Tutorial step that highlights the first lobby equip button. On entry it shows the tutorial
 * label, raises the button's "text" sprite and passes the button to the tutorial panel's sprite
 * parent setup. On stay it undoes both and removes the finger before calling the base.
 */
using System;
using UnityEngine;

public class UIWeaponClickState : UITutorialStateBase
{
	public UIWeaponClickState() { }
	
	public override void OnEnter(Action callback)
	{
		base.OnEnter(callback);
		
		if (UITutorialStates.lobbyTutorialPanel != null)
		{
			UITutorialStates.lobbyTutorialPanel.LabelPosSetting(true);
			// Depth 1002 lifts the label above the tutorial overlay; OnStay resets it relative to
			// the button.
			UITutorialStates.lobbyPanel.mLobbyInfo.equipButtons[0].transform.FindChild("text").GetComponent<UISprite>().depth = 1002;
			UITutorialStates.lobbyTutorialPanel.SpriteParentSetting( UITutorialStates.lobbyPanel.mLobbyInfo.equipButtons[0].gameObject, null);
		}
		else
		{
			// The panel is opened first because the lines after it read lobbyTutorialPanel again
			// and need it set.
			Immortal<UIManager>.instance.ShowPanel(UI_PANEL.TUTORIAL_PANEL, false, true);
			UITutorialStates.lobbyTutorialPanel.LabelPosSetting(true);
			UITutorialStates.lobbyPanel.mLobbyInfo.equipButtons[0].transform.FindChild("text").GetComponent<UISprite>().depth = 1002;
			UITutorialStates.lobbyTutorialPanel.SpriteParentSetting( UITutorialStates.lobbyPanel.mLobbyInfo.equipButtons[0].gameObject, null);
		}
	}
	
	public override void OnStay(Action callback)
	{
		UITutorialStates.lobbyTutorialPanel.SpriteParentRevert( UITutorialStates.lobbyPanel.mLobbyInfo.equipButtons[0].gameObject, null);
		// Puts the label one above the button's own sprite: a button depth of 5 gives the text
		// depth 6.
		UITutorialStates.lobbyPanel.mLobbyInfo.equipButtons[0].transform.FindChild("text").GetComponent<UISprite>().depth = UITutorialStates.lobbyPanel.mLobbyInfo.equipButtons[0].GetComponent<UISprite>().depth + 1;
		UITutorialStates.lobbyTutorialPanel.RevertFinger();
		base.OnStay(callback);
	}
	
	public override void OnLeave(Action callback)
	{
		base.OnLeave(callback);
	}
}
