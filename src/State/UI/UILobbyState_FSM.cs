/*
 * Runs the lobby UI state: entering loads the lobby scene and, once it has loaded, shows the
 * tutorial panel (only during the tutorial) and the lobby panel, then starts a loop that frees
 * memory. Leaving sets a shared flag and stops that loop, tears down the lobby panel's rank and
 * info objects, hides the panels, and only then hands control back to the base state.
 */
using UnityEngine;

using System.Collections;

public class UILobbyState : UIStateBase
{

    /// <summary>
    /// Read by LobbyCollector before and after each wait, so a pass that is already running ends
    /// itself after a leave.
    /// </summary>
    private bool isLobbyStateLeave = false;

	public UILobbyState()
	{
	}

     public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);

        // Cleared again on each entry; otherwise the collector would quit at once after an earlier
        // leave.
        isLobbyStateLeave = false;
        Immortal<UtilManager>.instance.LoadLevel("LobbyScene", delegate()
        {
			
			
			if ( Immortal<InGamePlayManager>.instance.GETIsTutorial == true )
			{
				Immortal< UITutorialStateManager  >.instance.Call();
                Immortal<UIManager>.instance.ShowPanel(UI_PANEL.TUTORIAL_PANEL, false, true);
			}
			
            Immortal<UIManager>.instance.ShowPanel(UI_PANEL.Lobby_PANEL, false, true);

            //idle 리소스 비우기
            StartCoroutine("LobbyCollector");

        });
    }
	
	public override void OnLeave(System.Action callback)
    {
        //idle 리소스 비우기(중지)
        isLobbyStateLeave = true;
        StopCoroutine("LobbyCollector");

		if ( Immortal<InGamePlayManager>.instance.GETIsTutorial == true )
		{
			Immortal< UIManager  >.instance.HidePanel( UI_PANEL.TUTORIAL_PANEL );
		}

        UIPanelBase lobbyBasePanel = Immortal<UIManager>.instance.GetPanel(UI_PANEL.Lobby_PANEL);
        if (lobbyBasePanel != null)
        {            
            UILobbyPanel lobbyPanel = lobbyBasePanel as UILobbyPanel;
            if (lobbyPanel != null)
            {
                // Child objects are destroyed before the panel, and each field is set to null so
                // later null checks treat it as gone.
                if (lobbyPanel.mLobbyRank != null && lobbyPanel.mLobbyRank.parentPanel != null)
                {
                    GameObject.Destroy(lobbyPanel.mLobbyRank.parentPanel);
                    lobbyPanel.mLobbyRank.parentPanel = null;
                }

                if (lobbyPanel.mLobbyRank != null && lobbyPanel.mLobbyRank.popupPanel != null)
                {
                    GameObject.Destroy(lobbyPanel.mLobbyRank.popupPanel);
                    lobbyPanel.mLobbyRank.popupPanel = null;
                }

                if (lobbyPanel.mLobbyRank != null)
                {
                    GameObject.Destroy(lobbyPanel.mLobbyRank);
                    lobbyPanel.mLobbyRank = null;
                }

                if (lobbyPanel.mLobbyInfo != null && lobbyPanel.mLobbyInfo.parentPanel != null)
                {
                    GameObject.Destroy(lobbyPanel.mLobbyInfo.parentPanel);
                    lobbyPanel.mLobbyInfo.parentPanel = null;
                }

                if (lobbyPanel.mLobbyInfo != null)
                {
                    GameObject.Destroy(lobbyPanel.mLobbyInfo);
                    lobbyPanel.mLobbyInfo = null;
                }
                
                GameObject.Destroy(lobbyPanel);
                lobbyPanel = null;
            }
        }

        Immortal<UIManager>.instance.HidePanel(UI_PANEL.Lobby_PANEL);
        
        base.OnLeave(callback);
    }


    /// <summary>
    /// Example: entering at time 0 collects at once, then at about 5 s, 10 s and so on, until
    /// OnLeave sets the flag.
    /// </summary>
    IEnumerator LobbyCollector()
    {

        if (isLobbyStateLeave)
        {
            yield break;
        }

        System.GC.Collect();
        Resources.UnloadUnusedAssets();
        yield return new WaitForSeconds(5);
        if (isLobbyStateLeave)
        {
            yield break;
        }
        // Each pass starts a fresh coroutine instead of looping, and it is started by name so that
        // StopCoroutine("LobbyCollector") can find it.
        StartCoroutine("LobbyCollector");
    }

}
