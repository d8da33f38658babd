/*
 * Tutorial step for equipping armor. On entry it hides the lobby tutorial label and makes the
 * equip bar's Equip button flash, showing the tutorial panel first if it is absent. On stay it
 * stops the flashing and reverts the finger before the base handling runs.
 */
using UnityEngine;


public class UIArmorEquipState : UITutorialStateBase
{
	
	public UIArmorEquipState()
	{
	}

     public override void OnEnter(System.Action callback)
     {
         base.OnEnter(callback);

         // 3.launger창 구매 label 끄기(1,2번 작업에 방해됨)
         if (UITutorialStates.lobbyTutorialPanel != null)
         {
             UITutorialStates.lobbyTutorialPanel.LabelPosSetting(false);

             // 4대장간 SELECT 버튼 깜빡깜빡
             UITutorialStates.lobbyTutorialPanel.SpriteParentSetting(UITutorialStates.lobbyEquipBarItem.EquipButton.gameObject);
         }
         else
         {
             // The next lines dereference lobbyTutorialPanel right after this call, so they depend
             // on the panel being available once it is shown.
             Immortal<UIManager>.instance.ShowPanel(UI_PANEL.TUTORIAL_PANEL, false, true);
             UITutorialStates.lobbyTutorialPanel.LabelPosSetting(false);

             // 4대장간 SELECT 버튼 깜빡깜빡
             UITutorialStates.lobbyTutorialPanel.SpriteParentSetting(UITutorialStates.lobbyEquipBarItem.EquipButton.gameObject);
         }
    }
	
	public override void OnStay(System.Action callback)
    {
        // 4대장간 SELECT 버튼 깜빡깜빡 끄기
        UITutorialStates.lobbyTutorialPanel.SpriteParentRevert(UITutorialStates.lobbyEquipBarItem.EquipButton.gameObject);
        UITutorialStates.lobbyTutorialPanel.RevertFinger();

        base.OnStay(callback);
    }
	
	public override void OnLeave(System.Action callback)
    {
        
        base.OnLeave(callback);
    }
}
