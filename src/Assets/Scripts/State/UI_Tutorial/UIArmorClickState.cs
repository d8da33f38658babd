/*
 * Tutorial step that makes the lobby's second equip button blink on entry, showing the tutorial
 * panel first if none is registered. OnStay turns off the blink and the finger before handing on.
 */
using UnityEngine;


public class UIArmorClickState : UITutorialStateBase
{
	
	public UIArmorClickState()
	{
	}

     public override void OnEnter(System.Action callback)
    {
        
        base.OnEnter(callback);

		if( UITutorialStates.lobbyTutorialPanel != null ) 
		{
		// 방어구 버튼 깜빡깜빡
		UITutorialStates. lobbyTutorialPanel.SpriteParentSetting(  UITutorialStates. lobbyPanel.mLobbyInfo.equipButtons[1].gameObject );
		
		}
		else {
		
		Immortal<UIManager>.instance.ShowPanel(UI_PANEL.TUTORIAL_PANEL , false ,true);
		
		// 방어구 버튼 깜빡깜빡
		UITutorialStates. lobbyTutorialPanel.SpriteParentSetting(  UITutorialStates. lobbyPanel.mLobbyInfo.equipButtons[1].gameObject );
		
		}
		
    }
	

	
	public override void OnStay(System.Action callback)
    {
		// 방어구 버튼 깜빡깜빡 끄기
        UITutorialStates.lobbyTutorialPanel.SpriteParentRevert( UITutorialStates. lobbyPanel.mLobbyInfo.equipButtons[1].gameObject );
        UITutorialStates.lobbyTutorialPanel.RevertFinger();

        base.OnStay(callback);
    }
	
	public override void OnLeave(System.Action callback)
    {
        

        base.OnLeave(callback);
    }
}
