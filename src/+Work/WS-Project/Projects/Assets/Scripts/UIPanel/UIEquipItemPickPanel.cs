/*
 * Gacha selection panel with four pick buttons, each paid by a stored ticket or by jewels. After
 * every pick, ticket counts are reread from DataManager into m_isTickets and the labels. A pick
 * opens the card or equipment result panel and sends it the quality flag. The panel registers a
 * close command so the result panel can close it, and removes that command on destroy.
 */
using UnityEngine;
using System.Collections;
using LANVAREX;

public class UIEquipItemPickPanel : UIPanelBase {

    public GameObject[] m_TicketObjects;
    public GameObject[] m_PickButtons;
    public GameObject m_CloseButton;
    public UILabel[] m_CountLabels;

    private bool[] m_isTickets;

    /// <summary>
    /// Jewel cost per slot, aligned by index with m_TickeyKeys; a slot's label shows this cost when
    /// no ticket is held.
    /// </summary>
    private int[] m_useJewel = new int[]{5,30,5,30};

	string[] m_TickeyKeys = new string[]{
		DataKey.ArmorTicketN,
		DataKey.ArmorTicketS,
		DataKey.CardTicketN,
		DataKey.CardTicketS
	};

	public static readonly string CloseCommand = "UIEquipItemPickPanel_CloseCommand";

	public override void Awake_Init ()
	{
        UITutorialStates.lobbyGachaPanel = this;
		baseBgAlpha = 1f;
		base.Awake_Init ();
		UIEventListener.setButtonFunction (m_PickButtons, PickEvent); 
		UIEventListener.SetOnClickEvent (m_CloseButton, CloseEvent);
        UpdateTicketInfo();
		Singleton<CommandManager>.instance.Add (CloseCommand, new UIEquipItemPickPanelCloseCommand (this));
	}
	
	protected override void PopupClose(GameObject go){}
	public override void OnDestroy ()
	{
		Singleton<CommandManager>.instance.Remove (CloseCommand);
		base.OnDestroy ();
	}

    void UpdateTicketInfo()
    {
        DataManager dmna = Singleton<DataManager>.instance;

		int length = m_TickeyKeys.Length;
		if(m_isTickets == null)
		{
			m_isTickets = new bool[length];
		}
		
		for(int i = 0 ; i < length;i++)
		{
			int count = dmna.GetIntData(m_TickeyKeys[i]);
			m_isTickets[i] = count > 0;
			m_TicketObjects[i].SetActive(count>0);
			// For example, slot 1 with 0 tickets shows "30", and with 4 tickets shows "4".
			m_CountLabels[i].text = (count > 0 ? count : m_useJewel[i]).ToString();
		}
    }
	
	void PickEvent(GameObject go)
	{       
		if (Immortal<InGamePlayManager>.instance.GETIsTutorial)
		{
			// In the tutorial, the buttons and labels at index 0 and 2 are moved under this panel
			// and toggled off and on, and the tutorial panel is hidden.
			NGUITools.ParentAddChild(gameObject,m_PickButtons[0]);
			m_PickButtons[0].SetActive(false);
			m_PickButtons[0].SetActive(true);
			NGUITools.ParentAddChild(gameObject,m_PickButtons[2]);
			m_PickButtons[2].SetActive(false);
			m_PickButtons[2].SetActive(true);
			NGUITools.ParentAddChild(gameObject,m_CountLabels[0].gameObject);
			m_CountLabels[0].gameObject.SetActive(false);
			m_CountLabels[0].gameObject.SetActive(true);
			NGUITools.ParentAddChild(gameObject,m_CountLabels[2].gameObject);
			m_CountLabels[2].gameObject.SetActive(false);
			m_CountLabels[2].gameObject.SetActive(true);
			Immortal<UIManager>.instance.GetPanel(UI_PANEL.TUTORIAL_PANEL).gameObject.SetActive(false);
		}

		string type = go.name;
		bool isCard = type.Contains("Card");
		bool isQuality = type.Contains("Quality");
		UI_PANEL panel = isCard?UI_PANEL.CARDPICKRESUTL_PANEL:UI_PANEL.EQUOPPICKRESULT_PANEL;
		// The index follows m_TickeyKeys order: a button name containing both "Card" and "Quality"
		// gives 2+1=3, the CardTicketS slot.
		int ticketIdx = (isCard?2:0)+(isQuality?1:0);


		if (Immortal<InGamePlayManager>.instance.GETIsTutorial && 
			Singleton<DataManager>.instance.GetIntData(m_TickeyKeys[ticketIdx]) == 0)
		{
			UpdateTicketInfo();
			return;
		}

		// Tutorial picks skip the jewel check and set the ticket count to zero instead of
		// decrementing it.
		if(Immortal<InGamePlayManager>.instance.GETIsTutorial)
		{
			UIPanelBase gachaPanel = Immortal<UIManager>.instance.ShowPanel(panel);

			if(gachaPanel)
			{
                gachaPanel.SendMessage("setQuality",isQuality,SendMessageOptions.DontRequireReceiver);
			}
			Singleton<DataManager>.instance.SaveData(m_TickeyKeys[ticketIdx],0);
		}
		else if(m_isTickets[ticketIdx] || Singleton<PlayerAccountManager>.instance.isEnoughJewel(m_useJewel[ticketIdx]))
		{					
			// m_isTickets reflects the last UpdateTicketInfo call; without a ticket, the pick goes
			// ahead only if isEnoughJewel returns true.
			if(m_isTickets[ticketIdx])
				Singleton<DataManager>.instance.AddIntData(m_TickeyKeys[ticketIdx],-1);
            UIPanelBase p = Immortal<UIManager>.instance.ShowPanel(panel);
			if(p)
				p.SendMessage("setQuality", isQuality, SendMessageOptions.DontRequireReceiver);
		}
        UpdateTicketInfo();
	}
	
	void CloseEvent(GameObject go)
	{
		StartCoroutine("ClearPickPanel");
	}
	
	IEnumerator ClearPickPanel()
	{
		// Alpha is set before clearing; the loop then polls each frame until the manager reports
		// the async clear done, and only then hides the panel.
		baseBgAlpha = .6f;
		Immortal<UIManager>.instance.ClearPanel(gameObject,UI_PANEL.EQUIPPICK_PANEL,true); 
		while(!Immortal<UIManager>.instance.GETAsyncClearPanelState) yield return null;
		Immortal<UIManager>.instance.HidePanel(UI_PANEL.EQUIPPICK_PANEL);
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
	}
}
