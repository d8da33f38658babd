/*
 * Runs the lobby's lower area, switching shared views between a ranking list and an equipment
 * list, and scrolls a random tip across the screen. Start builds fixed pools once: 100 rank bars
 * under Table[0] and 20 equipment bars under Table[1]. Later refreshes go through SetAcvtiveList,
 * which fills and shows the first entries and hides the rest. SetEquipItemList fetches item ids
 * for a type, SetEquipBar turns each id into item info, and SetItem passes a chosen item to the
 * lobby info view.
 */
using UnityEngine;
using System.Collections.Generic;

public class UILobbyRank : MonoBehaviour
{
	[HideInInspector]
	public UILobbyPanel parentPanel;
	public UIPopUpPanel popupPanel;
	public UIToggle[]			rankButtons;
	public UIButton[]			PopupButtons;
	public UIButton				mainButton;
	
	public UITable[]			Table;
	public GameObject[]			rankParent;
	public GameObject[]			equipParent;

	public UILabel[]			friendPointLabel;
	public UISprite				m_EquipListSprite;
	public UILabel				m_ScrollText;
	
	public List<UIEquipListBar>		equipBarList = new List<UIEquipListBar>();
	List<UILobbyRankBar>			rankBarList = new List<UILobbyRankBar>();

	LANVAREX.equipitemType m_EquipListType;
	List<int> equipIDList;
	UIOptionPanel optionPanel;

	Transform m_ScrollTextTrans;
	Vector3 m_ScrollStartPos;
	Vector3 m_ScrollBasePos;
	public float m_ScrollSpeed = 10.0f;
	
	void Start()
	{
		UIEventListener.setButtonFunction(rankButtons, SetRank);
		UIEventListener.setButtonFunction(PopupButtons, PopUpView);
		UIEventListener.SetOnClickEvent(mainButton.gameObject, SetRank);

		ResourceManager _instance = Immortal<ResourceManager>.instance;

		Object oRankBar = _instance.ResourcesLoad( LANVAREX.NGUIResourcesPath.NGUILobbyItemPath + "LobbyRankBar" );
		
		// Pool sizes cap the rows that can be shown, because SetAcvtiveList never creates bars;
		// ids past the twentieth equipment bar are not displayed.
		for(int i = 0; i < 100; i++)
		{
			rankBarList.Add( _instance.LoadPrefap( oRankBar, Table[ 0 ].gameObject ).GetComponent<UILobbyRankBar>() );
		}

		Object oEquipBar = _instance.ResourcesLoad( LANVAREX.NGUIResourcesPath.NGUILobbyItemPath + "LobbyEquipBar" );
		
		for(int i = 0; i < 20; i++)
		{
			equipBarList.Add( _instance.LoadPrefap( oEquipBar, Table[ 1 ].gameObject ).GetComponent<UIEquipListBar>() );
		}
		
		UpdateEquipListView();

		m_ScrollText.text = Show_Tips();
		m_ScrollText.MakePixelPerfect();
		m_ScrollTextTrans = m_ScrollText.transform;
		m_ScrollBasePos = m_ScrollStartPos = m_ScrollTextTrans.localPosition;
		// The base position is where the tip starts; the restart position is 420 units further
		// right.
		m_ScrollStartPos.x += 420.0f;
	}

	string Show_Tips()
	{
		TextAsset texts = Resources.Load("Tables/Tips" ) as TextAsset;
		// Tips are separated by '|'. Random.Range with int arguments excludes the upper bound, so
		// any entry can be picked.
		string[] texts2 = texts.text.Split( '|' );
		int randNum = Random.Range( 0, texts2.Length );
		return texts2[ randNum ];

	}

	void Update()
	{
		// The text moves left at m_ScrollSpeed units per second. Once it has moved a full text
		// width left of the base position, it jumps back to the restart position.
		m_ScrollTextTrans.localPosition += Vector3.left * Time.deltaTime * m_ScrollSpeed;

		if( m_ScrollTextTrans.localPosition.x < m_ScrollBasePos.x - m_ScrollText.width)
		{
			m_ScrollTextTrans.localPosition = m_ScrollStartPos;
		}
	}
	
	void Setable( GameObject[] go, bool isAble )
	{
		for(int i = 0, end = go.Length; i < end; i++)
		{
			go[ i ].SetActive( isAble );
		}
	}
	
	void SetAcvtiveList<T>( string key, bool isActiveByRank, List<T> list, int needCount, System.Action<string, int, T> function )
		where T : MonoBehaviour
	{
		// A null callback leaves every view unchanged.
		if( null == function ) return;
		
		Setable( rankParent, isActiveByRank );
		Setable( equipParent, !isActiveByRank );
		
		Table[ 0 ].transform.parent.gameObject.SetActive( isActiveByRank );
		Table[ 1 ].transform.parent.gameObject.SetActive( !isActiveByRank );
		
		for(int i = 0, end = list.Count; i < end; i++)
		{
			if( i < needCount )
			{
				function( key, i, list[ i ]);
				list[ i ].gameObject.SetActive( true );
			}
			else
			{
				list[ i ].gameObject.SetActive( false );
			}
		}
		
		// Only the visible table is repositioned, after unused bars are hidden, so the shown rows
		// close up.
		Table[ isActiveByRank ? 0 : 1  ].Reposition();
	}
	
	//Rank관련함수 
	void SetRank(GameObject go)
	{
		// Every rank button fills the same ten fixed rows, since SetRankBar ignores the key.
		// Example: row 0 gets score 1000000 and row 9 gets 910000.
		SetAcvtiveList<UILobbyRankBar>( go.name, true, rankBarList, 10, SetRankBar );
		
		if( go.GetComponent<UIToggle>() )
		{
			NGUIHelper.FindButton( rankButtons, go.name );
			go.GetComponent<UIImageButton>().isEnabled = false;
		}
	}
	
	void SetRankBar( string key, int idx, UILobbyRankBar bar )
	{
		bar.Init( idx, "유저" + idx.ToString(), (100 - idx) * 10000, true );

	}

	//Equip관련함수
	public void UpdateEquipListView()
	{
		// Refreshes only while the equipment view is showing, reusing the last type that had
		// items.
		if( equipParent[ 0 ].activeSelf )
		{
			SetEquipItemList( UtilManager.EnumToString( m_EquipListType ) );
		}

	}
	
	public void SetEquipItemList( string key )
	{
		equipIDList = Singleton<DataManager>.instance.GetIDList( key );

		// When the plain key has no list, it falls back to key_SelectCharName.
		if( null == equipIDList )
		{
			equipIDList = Singleton<DataManager>.instance.GetIDList( string.Format( "{0}_{1}", key, Singleton<PlayerAccountManager>.instance.SelectCharName ) );
		}
		
		if( ( null != equipIDList ) && ( 0 != equipIDList.Count ) )
		{
			m_EquipListType = UtilManager.StringToEnum<LANVAREX.equipitemType>( key );
			m_EquipListSprite.spriteName = string.Format( "EquiTitle_{0}", key.ToLower() );
			m_EquipListSprite.MakePixelPerfect();

			// During the tutorial, the treasure list keeps only ids of 6000000 and above, sorted
			// ascending. The i-- rechecks the element that shifts into the removed position.
			if( Immortal<InGamePlayManager>.instance.GETIsTutorial && m_EquipListType == LANVAREX.equipitemType.Treasure )
			{
				for(int i = 0; i < equipIDList.Count; i++ )
				{
					if( equipIDList[ i ] < 6000000 )
					{
						equipIDList.RemoveAt(i);
						i--;
					}
				}

				equipIDList.Sort();

			}

			SetAcvtiveList<UIEquipListBar>( key, false, equipBarList, equipIDList.Count, SetEquipBar );

		}
	}

	void SetEquipBar( string key, int idx, UIEquipListBar bar )
	{
		int id = equipIDList[ idx ];
		string infoKey = Singleton<DataManager>.instance.GetEquipItemName( id );
		//level
		int level = Singleton<DataManager>.instance.GetIntData( string.Format( LANVAREX.DataKey.Level, infoKey ) );
		// A stored level of 0 marks the item as locked, and its info is then read at level 1 for
		// display.
		bool locked = ( 0 == level ) ? true : false;
		level = locked ? 1 : level;
		LANVAREX.EquipItemInfo equipItmInfo = Singleton<DataManager>.instance.GetEquipItemInfo( id, level );
		
		LANVAREX.equipitemType type = UtilManager.StringToEnum<LANVAREX.equipitemType>( key );
		// The last argument marks the bar as equipped when this type's current slot item equals
		// this info.
		bar.init( type, equipItmInfo, locked, this, Singleton<EquipItemManager>.instance[ (int)type ].Equals( equipItmInfo ) );
	}

	public void SetItem( LANVAREX.equipitemType _type, LANVAREX.EquipItemInfo info )
	{
		parentPanel.mLobbyInfo.SetEquipItem( _type, info );
		
		for(int i = 0, end = equipBarList.Count; i < end; i++ )
		{
			equipBarList[ i ]. NonEquip( true );
		}
	}

	void PopUpView( GameObject go )
	{
	
		// Only a button named Setting acts. The option panel is created on the first click and
		// reactivated on later ones.
		if( go.name == "Setting" )
		{	
			if( optionPanel == null )
			      optionPanel = Immortal<UIManager>.instance.ShowPanel(UI_PANEL.OPTION_PANEL, false, true) as UIOptionPanel;
			else optionPanel.gameObject.SetActive(true);

		}
		
	}
	
	public void UpdateFriendPoint()
	{
	}
	
}
