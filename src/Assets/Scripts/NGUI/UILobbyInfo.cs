/*
 * Drives the lobby's character summary: currency counts, user level and experience gauge,
 * character stats, skill slots, equipment icons and the running character animation. It also
 * routes clicks to panels, purchases and game start. Awake wires the buttons, sets up the
 * animation and skill highlight, and registers a command under ChangeCharacterAnimation, which
 * OnDestroy removes. Each purchase handler stores a pay type on PluyginNotify, then either calls
 * PayResult at once when the platform's pay_debug flag is set or starts an SMS payment. PayResult
 * credits money or Mandu by that pay type and runs the lobby panel's update command.
 */
using UnityEngine;
using System.Collections.Generic;
using LANVAREX;

public class UILobbyInfo : MonoBehaviour
{
	/// <summary>
	/// These values double as indexes into charInfoLabel, so that array needs at least four labels
	/// in this order.
	/// </summary>
	enum stateInfo
	{
		lv,
		hp,
		sp,
		attack,
	}
	
	public static readonly string ChangeCharacterAnimation	= "UILobbyInfo_ChangeCharacterAnimation";

	[HideInInspector]
	public UILobbyPanel		parentPanel;

	public UISprite			nameSprite;
	public GameObject[]		skillButtons;
	public GameObject[]		skillLockButtons;
	public GameObject[]		skillActiveButtons;
	public UIButton[]		shopButtons;
	public UIButton			charInfoButtons;
	public UIButton 		charLevelUpButton;
	public UIButton 		charBuyOpenButton;
	public UIButton[]		equipButtons;
	public UISprite[]		equipLvLabel;
	public UIButton			startButton;

	public UILabel 			manduTImeLabel;
	public UILabel[]		countInfoLabel;
	public UILabel[]		charInfoLabel;

	public UISpriteAnimation m_AnimatorCharacter;
	public UISpriteAnimation m_AnimatorCharacterWeapon;

	public UISprite			m_ExpGauges;
	public UILabel			m_UserLv;
	public UILabel			m_UserExp;

	void Awake()
	{	
		// Only two skill buttons get click handlers, and the skill code below assumes two slots.
		UIEventListener.Get(skillButtons[0]).onClick	= SetFirstSkill;
		UIEventListener.Get(skillButtons[1]).onClick	= SetSecondSkill;
		
		UIEventListener.setButtonFunction(skillLockButtons, LockSkill);

		UIEventListener.setButtonFunction(shopButtons, openShop);
		
		UIEventListener.SetOnClickEvent(charInfoButtons.gameObject, openInfo);	
		UIEventListener.SetOnClickEvent(charLevelUpButton.gameObject, levelUpEvent);
		UIEventListener.SetOnClickEvent(charBuyOpenButton.gameObject, openCharShop);
		
		UIEventListener.SetOnClickEvent(startButton.gameObject, StartGame);

		// SkillActiveCheck may write SelectSkill back to 1 if it is unset, before the update
		// command is registered.
		CharacterChangeRunAnimation();
		SkillActiveCheck();

		Singleton<CommandManager>.instance.Add(ChangeCharacterAnimation, new UILobbyInfoCharacterAnimationUpdateCommand(this));

		UpdateUserInfo();
	}

	void OnDestroy()
	{
		Singleton<CommandManager>.instance.Remove(ChangeCharacterAnimation);
	}

	public void SetEquipButtonEvent(UIEventListener.VoidDelegate clickEvent)
	{
		UIEventListener.setButtonFunction(equipButtons, clickEvent);
	}

	public void UpdateCountInfo()
	{
		countInfoLabel[ 0 ].text = Singleton<PlayerAccountManager>.instance.Mandu.ToString();
		countInfoLabel[ 1 ].text = NGUIHelper.ReturnNumberAddComma(Singleton<PlayerAccountManager>.instance.Money);
		countInfoLabel[ 2 ].text = NGUIHelper.ReturnNumberAddComma(Singleton<PlayerAccountManager>.instance.Jewel);
		manduTImeLabel.text	= NGUIHelper.ReturnTimeAddComma(Immortal<UIManager>.instance.Mandu_Time);
	}

	public void UpdateUserInfo()
	{
		DataManager _instance = Singleton<DataManager>.instance;
		int exp = _instance.GetIntData( LANVAREX.DataKey.UserExp );
		// exp is passed by ref, and the value left in it afterwards is what gets divided by
		// levelInfo.Exp for the gauge.
		LANVAREX.UserLevelInfo levelInfo = (LANVAREX.UserLevelInfo)_instance.GetLevel( ref exp );
		
		m_UserLv.text = levelInfo.Level.ToString();
		
		// Example: exp 250 against levelInfo.Exp 1000 gives 0.25, a quarter-filled gauge and the
		// text 25%. Ratios above 1 are clamped, and the int cast truncates, so 0.999 shows 99%.
		float fillAmount = (float)exp / (float)levelInfo.Exp;
		fillAmount = fillAmount > 1.0f ? 1.0f : fillAmount;
		m_ExpGauges.fillAmount = fillAmount;
		fillAmount *= 100.0f;
		m_UserExp.text = string.Format( "{0}%", (int)fillAmount );
	}

	public void UpdateEquipInfo()
	{
		EquipItemManager _instance = Singleton<EquipItemManager>.instance;
		int len = _instance.Length;

		// Index i goes straight to SetEquipItem as the slot index, so the manager's order must
		// match equipButtons and equipLvLabel; slot 0 also redraws the weapon animation.
		for(int i = 0; i < len; i++)
		{
			SetEquipItem( i, _instance[ i ] );
		}
	}

	public void UpdateCharacterInfo()
	{
		PCStat characterStat = Singleton<PlayerAccountManager>.instance.PlayerCharacterStatus;
		string characterName = Singleton<PlayerAccountManager>.instance.SelectCharName;

		nameSprite.spriteName = string.Format( "name_{0}", characterName );
		nameSprite.MakePixelPerfect();
		int level = Singleton<PlayerAccountManager>.instance.CharacterLevel;
		// [fcdb49] is an NGUI color tag, so the label reads like "[fcdb49]Lv. 12"; levelUpEvent
		// later searches this exact text.
		SetInfoText( stateInfo.lv,		string.Format("[fcdb49]Lv. {0}", level  )  );
		SetInfoText( stateInfo.attack,	characterStat.damage1.ToString() );
		SetInfoText( stateInfo.hp,		characterStat.health.ToString()  );
		SetInfoText( stateInfo.sp,		characterStat.mana.ToString()  );

		int lockCount = 0;
		// Entry i of the skill list drives skillButtons[i] and skillLockButtons[i].
		List<SkillInfo> skillInfoList = Singleton<DataManager>.instance.GetSkillInfoList( PlayerCharacterType.None );

		for( int i = 0; i < skillInfoList.Count; i++ )
		{
			// A skill unlocks once the character level reaches its CharacterLevel. Example: at
			// level 5 with requirements 1 and 10, slot 0 unlocks; slot 1 stays locked and its
			// Active child is turned off.
			if( skillInfoList[ i ].CharacterLevel <= level )
			{
				skillLockButtons[ i ].SetActive( false );
				skillButtons[ i ].SetActive( true );
			}
			else
			{
				skillLockButtons[ i ].SetActive( true );
				skillButtons[ i ].transform.FindChild( "Active" ).gameObject.SetActive( false );
				lockCount++;
			}
		}

		// With both slots locked the highlight is left as it is; otherwise it is reapplied from
		// SelectSkill.
		if( lockCount == 2 ) return;
		SkillActiveCheck();
	}

	void SkillActiveCheck()
	{
		// SelectSkill is 1-based. A zero or negative value is stored back as 1 and then turned
		// into a 0-based index. Values above 2 match no case and leave both highlights unchanged.
		int index = Singleton<PlayerAccountManager>.instance.SelectSkill;

		if( index <= 0 )
		{
			Singleton<PlayerAccountManager>.instance.SelectSkill = 1;
		}

		index = Singleton<PlayerAccountManager>.instance.SelectSkill - 1;

		switch( index )
		{
		case 0:
			skillActiveButtons[ 0 ].SetActive( true );
			skillActiveButtons[ 1 ].SetActive( false );
			break;
		case 1:
			skillActiveButtons[ 0 ].SetActive( false );
			skillActiveButtons[ 1 ].SetActive( true );
			break;
		}
	}

	public void CharacterChangeRunAnimation()
	{
		string spriteName = Singleton<PlayerAccountManager>.instance.SelectCharSpriteName;
		
		// The atlas is reloaded only when the current run prefix does not already contain the
		// selected sprite name, so repeat calls for the same character skip loading.
		if( !m_AnimatorCharacter.namePrefix.Contains( spriteName ) )
		{
			UIAtlas atlas = Resources.Load( string.Format("{0}{1}{2}", LANVAREX.NGUIResourcesPath.NGUICharAtlasPath,  spriteName, "Character_Atlas" ),typeof(UIAtlas))as UIAtlas;
			
			m_AnimatorCharacter.Sprite.atlas = atlas;
			m_AnimatorCharacterWeapon.Sprite.atlas = atlas;
			m_AnimatorCharacter.namePrefix = string.Format( "{0}{1}", spriteName, "_Run" );
			
			// Equipment slot 0 is treated as the weapon; its item name forms the weapon animation
			// prefix.
			EquipItemInfo info = Singleton<EquipItemManager>.instance[ 0 ];
			WeaponChangeRunAnimation( info );
		}
		
	}

	void WeaponChangeRunAnimation( EquipItemInfo info )
	{
		// The prefix is the character sprite name, then the item name, then "_Run". Both animators
		// are reset afterwards so the body and weapon restart together.
		m_AnimatorCharacterWeapon.namePrefix = string.Format( "{0}{1}{2}", Singleton<PlayerAccountManager>.instance.SelectCharSpriteName, info.name, "_Run" );
		
		m_AnimatorCharacter.Reset();
		m_AnimatorCharacterWeapon.Reset();
	}

	public void SetEquipItem( equipitemType _type, EquipItemInfo info )
	{
		// The enum's numeric value is used as the slot index.
		SetEquipItem( (int)_type, info );
	}

	void SetEquipItem( int idx, EquipItemInfo info )
	{
		// A null item leaves the slot untouched, including the weapon animation.
		if( info == null ) return;

		equipButtons[ idx ].GetComponent<UISprite>().spriteName = info.iconName;

		 // Items whose first miValue is one of these two values hide the level sprite, but the
		 // sprite name below is set either way.
		 if( info.miValue[ 0 ] != 5000000 && info.miValue[ 0 ] != 6000000 )
		{
			equipLvLabel[ idx ].gameObject.SetActive( true );
		}
		else
		{
			equipLvLabel[ idx ].gameObject.SetActive( false );
		}



		equipLvLabel[ idx ].spriteName = string.Format( "lvimg_{0}", EquipItemManager.GetEquipLevel( info ) );

		if( idx == 0 )
		{
			WeaponChangeRunAnimation( info );
		}
	}

	void SetInfoText( stateInfo type, string text )
	{
		charInfoLabel[ (int)type ].text = text;
	}

	void LockSkill( GameObject go )
	{
		// The skill index comes from the last character of the button's tag. Subtracting 49, the
		// code of '1', maps a tag ending in 1 to index 0 and a tag ending in 2 to index 1.
		int len = go.tag.Length;
		int index = go.tag[ len - 1 ] - 49;
		
		DataManager _instance = Singleton<DataManager>.instance;
		List<SkillInfo> skillInfoList = _instance.GetSkillInfoList( PlayerCharacterType.None );


		UIPanelBase uipanel = Immortal<UIManager>.instance.ShowPanel( UI_PANEL.MINIPOPUP_PANEL );
		
		if( uipanel )
		{
			// The text entry is used as a format string, with the required CharacterLevel as {0}.
			// DontRequireReceiver means nothing fails if the panel has no SetText.
			uipanel.SendMessage( "SetText", string.Format( _instance.GetText( 13000049 ), skillInfoList[ index ].CharacterLevel ) , SendMessageOptions.DontRequireReceiver );
		}
	}

	void SetFirstSkill(GameObject go)
	{
		// Tapping the slot that is already highlighted opens the skill info panel; tapping the
		// other slot selects it. Either way the highlight is redrawn from SelectSkill.
		if( skillActiveButtons[ 0 ].activeSelf )
		{
			Immortal<UIManager>.instance.ShowPanel(UI_PANEL.SKILLINFO_PANEL);			
		}
		else
		{
			Singleton<PlayerAccountManager>.instance.SelectSkill = 1;
		}
		
		SkillEquipSetting( Singleton<PlayerAccountManager>.instance.SelectSkill );
	}
	
	void SetSecondSkill(GameObject go)
	{
		if( skillActiveButtons[ 1 ].activeSelf )
		{
			Immortal<UIManager>.instance.ShowPanel(UI_PANEL.SKILLINFO_PANEL);			
		}
		else
		{
			Singleton<PlayerAccountManager>.instance.SelectSkill = 2;
		}

		SkillEquipSetting( Singleton<PlayerAccountManager>.instance.SelectSkill );
	}

	void SkillEquipSetting( int index )
	{
		// Takes the 1-based SelectSkill value. Any value other than 1 or 2 changes nothing.
		switch( index )
		{
		case 1:
			skillActiveButtons[ 0 ].SetActive( true );
			skillActiveButtons[ 1 ].SetActive( false );
			break;
		case 2:
			skillActiveButtons[ 0 ].SetActive( false );
			skillActiveButtons[ 1 ].SetActive( true );
			break;
		}
	}


	
	void openShop(GameObject go)
	{		
		int len = go.tag.Length;
		// Here the code subtracts 48, the code of '0', so the index is the digit itself. 1 opens
		// the Mandu purchase, 2 the coin purchase and 4 the equipment pick panel; any other digit,
		// including 3, does nothing.
		int index = go.tag[ len-1 ] - 48;

		switch( index )
		{
		//buymandu 팝업창 열기
		case 1:			
			// A Mandu purchase is silently refused when the count is already at or above
			// Common.MANDUNUM_MAX.
			if( Singleton<PlayerAccountManager>.instance.Mandu >= Common.MANDUNUM_MAX ) return;

			PluyginNotify.instance.target = this;

			UIPanelBase buyManduPanel = Immortal<UIManager>.instance.ShowPanel(UI_PANEL.BUYMANDU_PANEL);	
			UIPopUpPanel_BuyCoins manduPopup = buyManduPanel as UIPopUpPanel_BuyCoins;
			// Arguments in order: the right and left purchase handlers, the close handler, then
			// two prices. The cast result is used without a check, so this panel must be a
			// UIPopUpPanel_BuyCoins.
			manduPopup.SetData( RightEvent_Mandu, LeftEvent_Mandu, CloseEvent, Singleton<Platform>.instance.price_mandu2, Singleton<Platform>.instance.price_mandu1 );
			Debug.Log( "充值包子" );
			break;
		//buycoins 팝업창 열기
		case 2:
			PluyginNotify.instance.target = this;

			UIPanelBase buyCoinPanel = Immortal<UIManager>.instance.ShowPanel(UI_PANEL.BUYCOINS_PANEL);	

			UIPopUpPanel_BuyCoins coinPopup = buyCoinPanel as UIPopUpPanel_BuyCoins;
			coinPopup.SetData( RightEvent_Money, LeftEvent_Money, CloseEvent, Singleton<Platform>.instance.price_coin2, Singleton<Platform>.instance.price_coin1  );


			Debug.Log( "充值金币" );

			break;
		case 4:
			Immortal<UIManager>.instance.ShowPanel(UI_PANEL.EQUIPPICK_PANEL);			
			break;
		default:
			break;
		}
	
	}
	void openCharShop(GameObject go)
	{
		Immortal<UIManager>.instance.ShowPanel(UI_PANEL.CHARACTERSHOP_PANEL);
	}

	void levelUpEvent(GameObject go)
	{
		// This is a substring test on the text built in UpdateCharacterInfo. When it matches, a
		// mini popup shows a text entry and the level-up panel is not opened.
		if( charInfoLabel[(int)stateInfo.lv].text.Contains("30") )
		{
			UIPanelBase uipanel = Immortal<UIManager>.instance.ShowPanel( UI_PANEL.MINIPOPUP_PANEL );
			
			if( uipanel )
			{
				uipanel.SendMessage( "SetText", Singleton<DataManager>.instance.GetText(13100014), SendMessageOptions.DontRequireReceiver );
			}
			return;
		}
		UIPanelBase levelUpPanel = Immortal<UIManager>.instance.ShowPanel(UI_PANEL.CHARACTERLEVELUP_PANEL);	
		if( levelUpPanel )
		{
			( levelUpPanel as UICharacterLevelUpPanel ).SetInfo();
		}
	}

	void openInfo( GameObject go )
	{
		Immortal<UIManager>.instance.ShowPanel(UI_PANEL.CHARACTERINFO_PANEL);
	}

	void StartGame(GameObject go)
	{
		Immortal<AudioManager>.instance.StopBGM();
		// The lobby tutorial is recorded as cleared before the UI state machine advances.
		Singleton<DataManager>.instance.SaveData( TutorialKey.StartLobbyTutorialClear, 1 );
		Immortal<UIStateManager>.instance.ActionEvent( UIStateManager.UI_ACTION.ACTION_NEXT );
	}

	private void RightEvent_Money( GameObject go)
	{
		// The pay type is set before paying because PayResult chooses the reward from it.
		PluyginNotify.instance.payType = PluyginNotify.PAY_TYPE.BUY_COINS_RIGHT_1;
		
		if( Singleton<Platform>.instance.pay_debug )
		{
			PayResult(true);
		}
		else
		{
			Singleton<Platform>.instance.smsPay( "购买金币", "购买金币", string.Empty, string.Empty );
		}
	}


	private void LeftEvent_Money( GameObject go)
	{
		PluyginNotify.instance.payType = PluyginNotify.PAY_TYPE.BUY_COINS_LEFT_1;
		if( Singleton<Platform>.instance.pay_debug )
		{
			PayResult(true);
		}
		else
		{
			Singleton<Platform>.instance.smsPay( "购买金币", "购买金币", string.Empty, string.Empty );
		}
	}

	private void RightEvent_Mandu( GameObject go)
	{
		PluyginNotify.instance.payType = PluyginNotify.PAY_TYPE.BUY_MANDUS_RIGHT_1;
		if( Singleton<Platform>.instance.pay_debug )
		{
			PayResult(true);
		}
		else
		{
			Singleton<Platform>.instance.smsPay( "购买包子", "购买包子", string.Empty, string.Empty );
		}
	}


	private void LeftEvent_Mandu( GameObject go)
	{
		PluyginNotify.instance.payType = PluyginNotify.PAY_TYPE.BUY_MANDUS_LEFT_1;
		
		if( Singleton<Platform>.instance.pay_debug )
		{
			PayResult(true);
		}
		else
		{
			Singleton<Platform>.instance.smsPay( "购买包子", "购买包子", string.Empty, string.Empty );
		}
	}

	void CloseEvent(GameObject go)
	{
		Debug.Log( "close" );
	}






	/// <summary>
	/// Each credit writes the stored value plus a bonus. Both the money and Mandu sections run on
	/// every success, so a coin purchase rewrites Mandu unchanged and vice versa. Example: money
	/// 20000 with BUY_COINS_RIGHT_1 becomes 170000; LEFT adds 50000, and the Mandu types add 100 or
	/// 50.
	/// </summary>
	public void PayResult(bool result)
	{
		if( result )
		{
			int add_num = Singleton<DataManager>.instance.GetIntData( DataKey.Money );

			if( PluyginNotify.instance.payType == PluyginNotify.PAY_TYPE.BUY_COINS_RIGHT_1 )
			{
				add_num +=  150000;
			}
			else if( PluyginNotify.instance.payType == PluyginNotify.PAY_TYPE.BUY_COINS_LEFT_1 )
			{
				add_num +=  50000;
			}

			Singleton<DataManager>.instance.SetIntData( DataKey.Money, add_num);

			Debug.Log( "pay succes  add money: " + add_num);




			add_num = Singleton<DataManager>.instance.GetIntData( DataKey.Mandu );

			if( PluyginNotify.instance.payType == PluyginNotify.PAY_TYPE.BUY_MANDUS_RIGHT_1 )
			{
				add_num +=  100;
			}
			else if( PluyginNotify.instance.payType == PluyginNotify.PAY_TYPE.BUY_MANDUS_LEFT_1 )
			{
				add_num +=  50;
			}
			
			Singleton<DataManager>.instance.SetIntData( DataKey.Mandu, add_num);
			
			Debug.Log( "pay succes  add mandu: " + add_num);



			// Runs the lobby panel's registered update command so the shown counts refresh.
			Singleton<CommandManager>.instance.Excute( UILobbyPanel.LobbyPanelUpdate );
	
		}
		else
		{
			Debug.Log( "pay fail" );
		}
	}
}
