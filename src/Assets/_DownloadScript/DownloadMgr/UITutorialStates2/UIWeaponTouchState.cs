/*
 * Tutorial step that spotlights a weapon row in the lobby rank list. OnEnter finds the first bar
 * in equipBarList whose icon sprite is "joan_C1" and keeps it in listBar. It passes that bar to
 * the sprite parent setup twice, with null and with true. OnStay reverts both for the same stored
 * bar, so OnEnter must run first.
 */
using System;
using UnityEngine;

public class UIWeaponTouchState : UITutorialStateBase
{
	private UIEquipListBar listBar = null;
	
	public UIWeaponTouchState() { }
	
	public override void OnEnter(Action callback)
	{
		base.OnEnter(callback);
		
		if (UITutorialStates.lobbyTutorialPanel != null)
			UITutorialStates.lobbyTutorialPanel.LabelPosSetting(false);
		
		for (int currentCount = 0; currentCount < UITutorialStates.lobbyPanel.mLobbyRank.equipBarList.Count; ++currentCount)
		{
			if (UITutorialStates.lobbyPanel.mLobbyRank.equipBarList[currentCount].iconSprite.spriteName == "joan_C1")
			{
				// The first branch runs only while the panel exists and no bar is stored yet. A
				// re-entry with listBar already set takes the else path, which reopens the
				// tutorial panel.
				if (UITutorialStates.lobbyTutorialPanel != null && listBar == null)
				{
					listBar = UITutorialStates.lobbyPanel.mLobbyRank.equipBarList[currentCount];
					UITutorialStates.lobbyTutorialPanel.SpriteParentSetting( listBar.gameObject, null);
					UITutorialStates.lobbyTutorialPanel.SpriteParentSetting( listBar.gameObject, true);
				}
				else
				{
					Immortal<UIManager>.instance.ShowPanel(UI_PANEL.TUTORIAL_PANEL, false, true);
					listBar = UITutorialStates.lobbyPanel.mLobbyRank.equipBarList[currentCount];
					UITutorialStates.lobbyTutorialPanel.SpriteParentSetting( listBar.gameObject, null);
					UITutorialStates.lobbyTutorialPanel.SpriteParentSetting( listBar.gameObject, true);
				}
				// Only the first matching bar is used; later bars with the same sprite are
				// ignored.
				break;
			}
		}
	}
	
	public override void OnStay(Action callback)
	{
		UITutorialStates.lobbyTutorialPanel.SpriteParentRevert( listBar.gameObject, null);
		UITutorialStates.lobbyTutorialPanel.SpriteParentRevert( listBar.gameObject, true);
		UITutorialStates.lobbyTutorialPanel.RevertFinger();
		base.OnStay(callback);
	}
	
	public override void OnLeave(Action callback)
	{
		base.OnLeave(callback);
	}
}
