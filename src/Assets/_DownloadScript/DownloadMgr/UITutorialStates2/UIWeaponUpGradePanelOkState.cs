/*
 * Same highlight pattern as the upgrade OK step, but aimed at the equip item info panel's close
 * button. Entry re-parents that button into the tutorial panel, showing the tutorial panel first
 * if the shared reference is null. The stay phase saves the same weapon-upgrade clear key,
 * restores the button and removes the finger, without hiding any panel.
 */
using System;
using UnityEngine;

public class UIWeaponUpGradePanelOkState : UITutorialStateBase
{
	public UIWeaponUpGradePanelOkState() { }
	
	public override void OnEnter(Action callback)
	{
		base.OnEnter(callback);
		
		if (UITutorialStates.lobbyTutorialPanel != null)
		{
			UITutorialStates.lobbyTutorialPanel.SpriteParentSetting( UITutorialStates.lobbyEquipItemInfoPanel.m_CloseButton.gameObject, null);
		}
		else
		{
			Immortal<UIManager>.instance.ShowPanel(UI_PANEL.TUTORIAL_PANEL, false, true);
			UITutorialStates.lobbyTutorialPanel.SpriteParentSetting( UITutorialStates.lobbyEquipItemInfoPanel.m_CloseButton.gameObject, null);
		}
	}
	
	public override void OnStay(Action callback)
	{
		Singleton<DataManager>.instance.SaveData(LANVAREX.TutorialKey.EndLobbyWeaponUpGradeClear, 1);
		UITutorialStates.lobbyTutorialPanel.SpriteParentRevert( UITutorialStates.lobbyEquipItemInfoPanel.m_CloseButton.gameObject, null);
		UITutorialStates.lobbyTutorialPanel.RevertFinger();
		base.OnStay(callback);
	}
	
	public override void OnLeave(Action callback)
	{
		base.OnLeave(callback);
	}
}
