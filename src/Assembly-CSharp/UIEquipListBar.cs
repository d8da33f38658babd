/*
 * One row of the equipment list: init shows the item's name, icon, description and level. An
 * unowned item gets a price and buy button, an owned one the equip state. Buying goes through a
 * confirmation popup. Coin purchases are checked and saved at once; other purchases make this row
 * the payment notifier's target and finish in PayResult, which saves and refreshes the same way.
 * Equipping informs the parent lobby panel, and the background button opens a detail panel that
 * keeps this row for later buy updates.
 */
using UnityEngine;
using LANVAREX;

public class UIEquipListBar : MonoBehaviour
{
	[HideInInspector]
	public equipitemType itemType;
	public UISprite iconSprite;
	public UISprite LvSprite;
	public UIButton BuyButton;
	public UIButton EquipButton;
	public UIButton BGButton;
	public UILabel itemName;
	public GameObject SelectSprite;
	public GameObject noBuyParent;
	public UILabel Explanation;
	public UILabel price;
	EquipItemInfo mItemInfo;
	[HideInInspector]
	public UILobbyRank parentPanel;
	UIEquipItemInfoPanel mInfoPanel;
	/// <summary>
	/// Chosen in init: true when the price comes from column 10 (coins), false when it comes from
	/// column 9 (paid); both keep their previous values if neither column is positive.
	/// </summary>
	bool m_isBuyCoin;
	int m_iprice;
	void Start()
	{
		UIEventListener.SetOnClickEvent ( BuyButton.gameObject, BuyEquip );
		UIEventListener.SetOnClickEvent ( EquipButton.gameObject, SetEquip );
		UIEventListener.SetOnClickEvent ( BGButton.gameObject, openMoreInformation );

		// Each bar registers itself here, so with several bars the tutorial holds whichever ran
		// Start last.
		UITutorialStates.lobbyEquipBarItem = this;
	}

	public void init ( equipitemType _type, EquipItemInfo info, bool isNotBuy, UILobbyRank panel = null, bool isEquip = false )
	{
		itemType = _type;
		mItemInfo = info;
		itemName.text = info.ViewName;
		iconSprite.spriteName = info.iconName;
		if ( panel != null ) 
			parentPanel = panel;
		noBuyParent.SetActive ( isNotBuy );
        Explanation.text = NGUIHelper.StringListFormat ( info.miValue[18], info.GetStringList ( EquipItemInfo.EquipItemReferenceDictionary.ReferenceText1 ) );
		// For an unowned item, column 10 above zero gives a coin price read directly from that
		// column. Otherwise column 9 value n reads entry n-1 of the platform price table, e.g. 1
		// reads entry 0.
		if ( isNotBuy )
		{
			UISprite spr = BuyButton.GetComponent<UISprite>();
			if ( info.miValue[10] > 0 ) {
				m_isBuyCoin = true;
				if ( spr )
					spr.spriteName = "button_BuyEqui";
				m_iprice = info.miValue[10];
			}
			else if ( info.miValue[9] > 0 ) {
				m_isBuyCoin = false;
				if ( spr )
					spr.spriteName = "button_BuyEqui_jewel";
				m_iprice = Singleton<Platform>.instance.price_interval[info.miValue[9] - 1];
			}
			price.text = NGUIHelper.ReturnNumberAddComma ( m_iprice );
		}
		else
        {
            // For an owned item, the equip button is enabled and the selection marker hidden only
            // when the item is not currently equipped.
            NonEquip ( !isEquip );
        }

		UpdateInfo ( );

	}

	/// <summary>
	/// Optionally swaps in new item data, then shows its level sprite, e.g. level 3 gives lvimg_3.
	/// </summary>
	public void UpdateInfo ( EquipItemInfo newInfo = null )
	{
		
		if ( newInfo != null )
			mItemInfo = newInfo;

		LvSprite.spriteName = string.Format ( "lvimg_{0}", EquipItemManager.GetEquipLevel ( mItemInfo ) );
	}
	
	/// <summary>
	/// Only when the manager accepts the equip are the parent panel told the new item and the
	/// clicked button disabled.
	/// </summary>
	public void SetEquip ( GameObject go )
	{
		if ( Singleton<EquipItemManager>.instance.EquipItem ( itemType, mItemInfo ) )
		{
			if ( parentPanel != null )
				parentPanel.SetItem ( itemType, mItemInfo );
			
			if ( go != EquipButton )
				NonEquip ( false );
		
			go.GetComponent<UIImageButton>().isEnabled = false;
		}
	}
	
	/// <summary>
	/// isNone true means not equipped: equip button enabled, selection marker hidden; false does
	/// the reverse.
	/// </summary>
	public void NonEquip ( bool isNone = true )
	{
		EquipButton.GetComponent<UIImageButton>().isEnabled = isNone;
		SelectSprite.SetActive ( !isNone );
	}
	//해당하는 아이템을 구매함
	public void BuyEquip ( GameObject go )
	{
		UnityEngine.Debug.Log ( "m_isBuyCoin:" + m_isBuyCoin + "  m_iprice:" + m_iprice );
        string tempStr = string.Empty;
        UIPopUpPanel popUpPanel = Immortal<UIManager>.instance.ShowPanel ( UI_PANEL.POPUP_PANEL, false ) as UIPopUpPanel;
		// The confirm callback depends on the currency: paid prices go to AccectBuy_jewel, coin
		// prices to AccectBuy. If no popup panel comes back, no purchase starts.
		if ( !m_isBuyCoin )
		{
			tempStr = "是否花费" + m_iprice + "元人民币，进行购买？" ;
            if ( popUpPanel )
                popUpPanel.SetData ( UIPopUpPanel.PopUpType.None, AccectBuy_jewel, null, Singleton<DataManager>.instance.GetText ( 13100011 ), tempStr );
		}
		else
		{
			
			tempStr = "是否花费" + m_iprice + "金币，进行购买？" ;
            if ( popUpPanel )
                popUpPanel.SetData ( UIPopUpPanel.PopUpType.None, AccectBuy, null, Singleton<DataManager>.instance.GetText ( 13100011 ), tempStr );
        }
	}
	/// <summary>
	/// Coin path: only if the account check passes does it store level 1 under the item's level
	/// key, rebuild the parent's list for this type and refresh any opened info panel. It needs
	/// parentPanel, which init sets only when a panel is passed.
	/// </summary>
	public void AccectBuy ( GameObject go )
	{
		if ( Singleton<PlayerAccountManager>.instance.isEnoughMoneyOrJewel ( m_isBuyCoin, m_iprice ) ) 
		{
			Singleton<DataManager>.instance.SaveData ( string.Format( DataKey.Level, mItemInfo.name ), 1);
			parentPanel.SetEquipItemList ( itemType.ToString() );
            parentPanel.parentPanel.UpdateInfo();
            if ( mInfoPanel )
			    mInfoPanel.UpdateBuy ( );
		}
	}
	/// <summary>
	/// Makes this row receive the payment result in PayResult. In debug pay mode success is
	/// reported immediately. Otherwise the amount sent is m_iprice times 100, so a price of 6 sends
	/// "600".
	/// </summary>
	public void AccectBuy_jewel ( GameObject go )
	{
		PluyginNotify.instance.target = this;
		PluyginNotify.instance.payType = PluyginNotify.PAY_TYPE.BUY_EQUIP;
		if(Singleton<Platform>.instance.pay_debug)
		{
			PayResult(true);
		}
		else
		{
			Singleton<Platform>.instance.smsPay("购买装备", "购买装备",(m_iprice * 100).ToString(), string.Empty );
		}
	}

	/// <summary>
	/// Success repeats AccectBuy's save-and-refresh steps; failure only logs.
	/// </summary>
	public void PayResult(bool result)
	{
		if(result){
			Singleton<DataManager>.instance.SaveData ( string.Format( DataKey.Level, mItemInfo.name ), 1);
			parentPanel.SetEquipItemList ( itemType.ToString() );
            parentPanel.parentPanel.UpdateInfo();
			if ( mInfoPanel )
				mInfoPanel.UpdateBuy ( );
			
			Debug.Log("购买装备成功");
			Debug.Log("pay succes");
		}else{
			Debug.Log("购买装备失败");
			Debug.Log("pay fail");
		}

	}

	/// <summary>
	/// Removes the item from the owned data for this type, then rebuilds the parent list to match.
	/// </summary>
	public void UpdateSell ( )
	{
		Singleton<DataManager>.instance.SubHaveID ( itemType, mItemInfo );
		parentPanel.SetEquipItemList ( itemType.ToString() );
	}
	
	
	/// <summary>
	/// Treasure items open the card info panel, all others the equipment info panel. The panel
	/// receives whether the item is still unowned and this row, and the panel reference is kept so
	/// a purchase can update it.
	/// </summary>
	void openMoreInformation ( GameObject go ) {
		Debug.Log("装备名称：" + string.Format( DataKey.Level, mItemInfo.name ) + "  装备ID：" + mItemInfo.miValue[0] );
        mInfoPanel = Immortal<UIManager>.instance.ShowPanel ( itemType == equipitemType . Treasure ?
            UI_PANEL . CARDINFO_PANEL : UI_PANEL . EQUIPINFO_PANEL, false ) as UIEquipItemInfoPanel;
        
        if ( mInfoPanel != null )
            mInfoPanel.SetInfo ( itemType, mItemInfo, noBuyParent.activeSelf, this );
    }
}
