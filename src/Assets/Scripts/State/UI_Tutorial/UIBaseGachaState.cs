/*
 * Tutorial step for the lobby gacha: on entry it records the gacha tutorial key, makes sure a
 * tutorial panel is registered, swaps the first pick button's sprite and highlights that button.
 * OnStay removes the finger.
 */
using UnityEngine;


public class UIBaseGachaState : UITutorialStateBase
{
	
	public UIBaseGachaState()
	{
	}

	
     public override void OnEnter(System.Action callback)
    {
		
        
		// 가차 튜토리얼 한번도 안한 경우
        // "무료티켓 1장이 준비된 갸차를 서비스 해 드립니다"
        Singleton<DataManager>.instance.SaveData(LANVAREX.TutorialKey.EndLobbyGachaArmorClear, 1);
	
		// gacha tutorial
		if ( UITutorialStates.lobbyTutorialPanel != null ) 
        {

            ButtonColliderSetting();

			// 1.가차무료티켓 만들기
            UITutorialStates.lobbyTutorialPanel.SpriteParentSetting(UITutorialStates.lobbyGachaPanel.m_PickButtons[0].gameObject);
		}
		else {
            UIPanelBase tutorialPanel = Immortal<UIManager>.instance.ShowPanel(UI_PANEL.TUTORIAL_PANEL, false, true);
            // If ShowPanel returns no panel, CreatePanel is called instead, and lobbyTutorialPanel
            // is left as it was.
            if (tutorialPanel != null)
            {
                // The as cast yields null when the panel is not a UITutorial.
                UITutorialStates.lobbyTutorialPanel = tutorialPanel as UITutorial;
            }
            else
            {
                Immortal<UIManager>.instance.CreatePanel(UI_PANEL.TUTORIAL_PANEL);
            }

            ButtonColliderSetting();

			// 1.가차무료티켓 만들기
            UITutorialStates.lobbyTutorialPanel.SpriteParentSetting(UITutorialStates.lobbyGachaPanel.m_PickButtons[0].gameObject);
		}
		
		// base.OnEnter runs last here, after all the setup.
		base.OnEnter(callback);
    }

     private void ButtonColliderSetting()
    {
        // Only the sprite name is set; nothing else on the button changes.
        UITutorialStates.lobbyGachaPanel.m_PickButtons[0].GetComponent<UISprite>().spriteName = "butten_nomal_ticket";
        
    }
	
	public override void OnStay(System.Action callback)
    {
         UITutorialStates. lobbyTutorialPanel.RevertFinger();
		
        base.OnStay(callback);
    }
	
	public override void OnLeave(System.Action callback)
    {

		base.OnLeave(callback);
    }
}
