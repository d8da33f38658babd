/*
 * Lobby screen that scrolls a two-piece background and refreshes its rank and info widgets. That
 * refresh is exposed as a command other panels run by name; Init registers it under
 * LobbyPanelUpdate and OnDestroy removes it.
 */
using UnityEngine;

public class LobbyPanelUpdateCommand : Command
{
	private UILobbyPanel mPanel;
	public LobbyPanelUpdateCommand(UILobbyPanel panel)
	{
		mPanel = panel;
	}
	public override bool Excute ()
	{
		// A destroyed panel compares equal to null through Unity's overloaded ==, so a leftover
		// command returns false.
		if(mPanel == null) return false;
		mPanel.UpdateInfo();
		return true;
	}
}

public class UILobbyPanel : UIPanelBase {

	public float m_BGSpeed = 0.5f;
	public Transform mBGParent;
	public Transform[] mBG;
	public UILobbyRank mLobbyRank;
	public UILobbyInfo mLobbyInfo;

	private int m_iIndex = 1;
	
	public static readonly string LobbyPanelUpdate = "Lobby_Panel_Update_Command";

	public override void Init ()
	{
		base.Init ();
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
        UITutorialStates.lobbyPanel = this;
		mLobbyInfo.parentPanel=mLobbyRank.parentPanel = this;
		mLobbyInfo.SetEquipButtonEvent(EquipItemView);
		UpdateInfo();
		Singleton<CommandManager>.instance.Add(LobbyPanelUpdate,new LobbyPanelUpdateCommand(this));
		Immortal<AudioManager>.instance.PlayBGM("Lobby_Intro","Lobby_Loop",false);
	}
	public override void OnDestroy ()
	{
		Resources.UnloadUnusedAssets();
		// UpdateCommand
		Singleton<CommandManager>.instance.Remove(LobbyPanelUpdate);
		base.OnDestroy ();
	}

	protected override void PopupClose(GameObject go){}

	void Update()
	{
		mBGParent.position += (Vector3.left*(Time.deltaTime*m_BGSpeed));
		Vector3 pos = mBGParent.localPosition;
		// Each time the parent passes another 1136 units left, the index steps and the other piece
		// jumps 2272 right. For example, x = -1140 gives 1.0035 > 1, so the index becomes 2 and
		// mBG[0] moves.
		if((pos.x/-1136f) > m_iIndex)
		{
			mBG[++m_iIndex%2].localPosition += (Vector3.right*1136f*2.0f);
		}
	}

	public void UpdateInfo()
	{
		mLobbyRank.UpdateEquipListView();
		mLobbyRank.UpdateFriendPoint();
		mLobbyInfo.UpdateCharacterInfo();
		mLobbyInfo.UpdateCountInfo();
		mLobbyInfo.UpdateEquipInfo();
	}
	
	void EquipItemView(GameObject go)
	{
		mLobbyRank.SetEquipItemList(go.name);
	}
}
