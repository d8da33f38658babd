/*
 * Runs a popup offering one piece of equipment for money. Awake_Init colors the price label by the
 * platform's show_price flag and wires whichever buttons are assigned; SetData writes the price
 * text, stores the callbacks, fills icon, title and description from the item's data at level 1,
 * and shows the character running with the item. Clicks run the stored callback, if any, then
 * AnimationEndSuccess.
 */
using UnityEngine;

public class UIPopUpPanel_BuyEquips : UIPanelBase
{
	public UIButton Right_Button;
	public UIButton Left_Button;
	public UIButton Close_Button;
	public UILabel Money_Label;
	public UISprite Icon;
	public UILabel Title;
	public UILabel Descript;
	public UISpriteAnimation m_AnimatorCharacter;
	public UISpriteAnimation m_AnimatorCharacterWeapon;
	
	private UIEventListener.VoidDelegate RightEvent;
	private UIEventListener.VoidDelegate CloseEvent;
	private UIEventListener.VoidDelegate LeftEvent;
	
	public bool hide_color = true;

	public override void Awake_Init()
	{
		 base.Awake_Init();
		 hide_color = Singleton<Platform>.instance.show_price;
		 if(hide_color)
		 {
		 		Money_Label.color = new Color32(76, 67, 55, 255);				
			}
			else
			{
				Money_Label.color = new Color32(201, 0, 0, 255);
			}
		 if(Right_Button)
		 {
		 	UIEventListener.Get(Right_Button.gameObject).onClick = RightClickEvent;
		 }
		 if(Close_Button)
		 {
		 	UIEventListener.Get(Close_Button.gameObject).onClick = CloseClickEvent;
		 }
		 if(Left_Button)
		 {
		 	UIEventListener.Get(Left_Button.gameObject).onClick = LeftClickEvent;
		 }
	}
	
	public void SetData(UIEventListener.VoidDelegate _RightEvent, UIEventListener.VoidDelegate _LeftEvnet, UIEventListener.VoidDelegate _CloseEvnet, int money, int equip_id)
	{
	    Money_Label.text = "话费支付，信息费" + money +"元.收费成功后运营商会发送短信到您的收件箱";
		RightEvent = _RightEvent;
		CloseEvent = _CloseEvnet;
		LeftEvent = _LeftEvnet;
		
		LANVAREX.EquipItemInfo info = Singleton<DataManager>.instance.GetEquipItemInfo(equip_id, 1);
		Icon.spriteName = info.iconName;
		Title.text = info.ViewName;
		// The description starts with an NGUI color tag; the text entry named by miValue[20] is
		// filled in with the item's string list 2.
		Descript.text = "[8b7861]" + NGUIHelper.StringListFormat<float>(Singleton<DataManager>.instance.GetText(info.miValue[20]), info.GetStringList(2));
		
		CharacterChangeRunAnimation(info);
	}
	
	protected override void PopupClose(GameObject go)
	{
		// Destroyed except in the character-select and main-game UI states.
		if(Immortal<UIStateManager>.instance.FSM.Current_State != UIStateManager.UI_STATE.STATE_CHARACTERSELECT && Immortal<UIStateManager>.instance.FSM.Current_State != UIStateManager.UI_STATE.STATE_MAINGAME)
		{
			Destroy(gameObject);
		}
	}

	void RightClickEvent(GameObject go)
	{
		if(RightEvent != null)
		{
			RightEvent(go);
		}
		AnimationEndSuccess();
	}
	
	void CloseClickEvent(GameObject go)
	{
		if(CloseEvent != null)
		{
			CloseEvent(go);
		}
		AnimationEndSuccess();
	}
	
	void LeftClickEvent(GameObject go)
	{
		if(LeftEvent != null)
		{
			LeftEvent(go);
		}
		AnimationEndSuccess();
	}
	
/// <summary>
	/// Characters the change run animation.
	/// </summary>
	/// <param name='weaponInfo'>Weapon info.</param>
	public void CharacterChangeRunAnimation(LANVAREX.EquipItemInfo weaponInfo)
	{
		string charSpriteName = Singleton<PlayerAccountManager>.instance.SelectCharSpriteName;
		
		// Nothing is reloaded when the prefix already holds the character's name, so the weapon
		// prefix also stays unchanged.
		if(!m_AnimatorCharacter.namePrefix.Contains(charSpriteName))
		{
			UIAtlas atlas = Resources.Load(string.Format("{0}{1}Character_Atlas", LANVAREX.NGUIResourcesPath.NGUICharAtlasPath, charSpriteName), typeof(UIAtlas)) as UIAtlas;
			m_AnimatorCharacter.Sprite.atlas = atlas;
			m_AnimatorCharacterWeapon.Sprite.atlas = atlas;
			m_AnimatorCharacter.namePrefix = charSpriteName + "_Run";
			
			// Only an item whose miValue[12] is 10 is drawn as the weapon; any other is swapped
			// for EquipItemManager slot 0.
			if(weaponInfo.miValue[12] != 10) //레벨업 미션무기 해결.
				weaponInfo = Singleton<EquipItemManager>.instance[0];
			
			WeaponChangeRunAnimation(weaponInfo);
		}
	}
	
	void WeaponChangeRunAnimation(LANVAREX.EquipItemInfo info)
	{
    	// Joined with no separator, e.g. Knight and Sword give KnightSword_Run; both animators are
    	// then reset to pick up the new names.
    	m_AnimatorCharacterWeapon.namePrefix = Singleton<PlayerAccountManager>.instance.SelectCharSpriteName + info.name +"_Run";
    	
    	m_AnimatorCharacter.Reset();
    	m_AnimatorCharacterWeapon.Reset();
	}
}
