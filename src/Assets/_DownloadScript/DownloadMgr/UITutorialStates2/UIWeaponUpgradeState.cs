/*
 * Tutorial step that points at the upgrade button of the equip item info panel. OnEnter shows the
 * tutorial label and passes the button to the sprite parent setup with the string "strengthen",
 * opening the tutorial panel first if it does not exist. OnStay reverts with the same button and
 * string, removes the finger, then calls the base.
 */
using System;
using UnityEngine;

public class UIWeaponUpGradeState : UITutorialStateBase
{
	public UIWeaponUpGradeState() { }
	
	public override void OnEnter(Action callback)
	{
		base.OnEnter(callback);
		
		if (UITutorialStates.lobbyTutorialPanel != null)
		{
			UITutorialStates.lobbyTutorialPanel.LabelPosSetting(true);
			UITutorialStates.lobbyTutorialPanel.SpriteParentSetting( UITutorialStates.lobbyEquipItemInfoPanel.m_UpgradeButton.gameObject, "strengthen");
		}
		else
		{
			Immortal<UIManager>.instance.ShowPanel(UI_PANEL.TUTORIAL_PANEL, false, true);
			UITutorialStates.lobbyTutorialPanel.LabelPosSetting(true);
			UITutorialStates.lobbyTutorialPanel.SpriteParentSetting( UITutorialStates.lobbyEquipItemInfoPanel.m_UpgradeButton.gameObject, "strengthen");
		}
	}
	
	public override void OnStay(Action callback)
	{
		UITutorialStates.lobbyTutorialPanel.SpriteParentRevert( UITutorialStates.lobbyEquipItemInfoPanel.m_UpgradeButton.gameObject, "strengthen");
		UITutorialStates.lobbyTutorialPanel.RevertFinger();
		base.OnStay(callback);
	}
	
	public override void OnLeave(Action callback)
	{
		base.OnLeave(callback);
	}
}
