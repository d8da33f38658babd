/*
 * Tutorial step that highlights the level-up panel's OK button. Entering hands that button to the
 * tutorial panel's sprite parenting, showing the tutorial panel first when the shared reference is
 * null. The stay phase saves the weapon-upgrade step as cleared, returns the button, removes the
 * pointing finger and hides the level-up panel before the base stay handling runs.
 */
using System;
using UnityEngine;

public class UIWeaponUpGradeOkState : UITutorialStateBase
{
	public UIWeaponUpGradeOkState() { }
	
	public override void OnEnter(Action callback)
	{
		base.OnEnter(callback);
		
		if (UITutorialStates.lobbyTutorialPanel != null)
		{
			UITutorialStates.lobbyTutorialPanel.SpriteParentSetting( UITutorialStates.lobbyCharacterLvUpPanel.m_OkButton.gameObject, null);
		}
		else
		{
			Immortal<UIManager>.instance.ShowPanel(UI_PANEL.TUTORIAL_PANEL, false, true);
			UITutorialStates.lobbyTutorialPanel.SpriteParentSetting( UITutorialStates.lobbyCharacterLvUpPanel.m_OkButton.gameObject, null);
		}
	}
	
	public override void OnStay(Action callback)
	{
		Singleton<DataManager>.instance.SaveData(LANVAREX.TutorialKey.EndLobbyWeaponUpGradeClear, 1);
		UITutorialStates.lobbyTutorialPanel.SpriteParentRevert( UITutorialStates.lobbyCharacterLvUpPanel.m_OkButton.gameObject, null);
		UITutorialStates.lobbyTutorialPanel.RevertFinger();
		Immortal<UIManager>.instance.HidePanel(UI_PANEL.CHARACTERLEVELUP_PANEL);
		base.OnStay(callback);
	}
	
	public override void OnLeave(Action callback)
	{
		base.OnLeave(callback);
	}
}
