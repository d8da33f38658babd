/*
 * Drives the character-select screen. A character button click calls SetInfo, which records the
 * choice in preSelectCharacterName and m_SelectChar, swaps the running preview's atlas and sprite
 * prefixes, and fills the portrait, name and stat text; characters whose enum value is above 1 and
 * that have no saved level also get a price and a buy label. The OK button calls OkEvent, which
 * either continues at once or, for an unowned character, starts a payment whose success lands in
 * PayResult. Every continuing path ends in DelayNextTutorialStart, which reads and then sets the
 * one-time init flag to choose the next UI action.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LANVAREX;

public class UICharacterSelectPanel : UIPanelBase
{
	//角色 名称 背景 描述 确定按钮
    public UISprite     m_CharSprite;

    public GameObject[] m_CharBtns;

    public UISprite     m_CharName;

	public UILabel      m_Infolabel;

	public GameObject   m_OkBtn;

    public GameObject   m_MaskBtn;

    public GameObject   AnimatorRoot;

	public UILabel 		okBtnLabel;

    /// <summary>
    /// Index 0 is the run clip suffix, which PlayAnimation also uses to detect a run request; index
    /// 1 is a format for numbered attack clips, e.g. Attack1.
    /// </summary>
    private string[] m_strAction = new string[2] { "Run", "Attack{0}" };

    /// <summary>
    /// Lowercased sprite name of the selected character from SelectSpriteName; it is the prefix of
    /// clip names and voice sound names.
    /// </summary>
    private string m_strAnimationBaseString;

	private LANVAREX.PlayerCharacterType m_SelectChar;

	/// <summary>
	/// Button name of the current selection, e.g. joun. OkEvent and PayResult match it, it is part
	/// of the level data keys, and PlayAnimation uses it as the child name under AnimatorRoot.
	/// </summary>
	private string preSelectCharacterName = string.Empty;
	
    public UISpriteAnimation m_AnimatorCharacter;

    public UISpriteAnimation m_AnimatorCharacterWeapon;

	public override void Awake_Init()
	{
        base.Awake_Init();

		Immortal<AudioManager>.instance.StopBGM();

		Immortal<AudioManager>.instance.PlayBGM("Title_Intro", "Title_Loop", false);

		UIEventListener.setButtonFunction(m_CharBtns, CharBtnClickEvent);
		UIEventListener.SetOnClickEvent(m_OkBtn, OkEvent);

		// The first button's toggle is made to start active so the highlighted button matches the
		// joun info that SetInfo fills in just below.
		UIToggle toggle = m_CharBtns[0].GetComponent<UIToggle>();

		if (toggle)
		{
			toggle.startsActive = true;
		}

		SetInfo("joun");

		m_MaskBtn.SetActive(false);

        // If SetInfo has already set a body prefix containing JoUn, this call changes nothing.
        CharacterChangeRunAnimation("JoUn");
	}

	//调用动画
	public void CharacterChangeRunAnimation(string charname)
	{
		// Picks the weapon item whose name goes into the weapon clip prefix. JoUn and Kuwanwoo
		// have their own IDs and any other name takes the third, each at level 10.
		LANVAREX.EquipItemInfo info;


        if (charname == "JoUn")
        {
            info = Singleton<DataManager>.instance.GetEquipItemInfo(4010008, 10);
        }
        else if (charname == "Kuwanwoo")
        {
            info = Singleton<DataManager>.instance.GetEquipItemInfo(4020008, 10);
        }
        else
        {
            info = Singleton<DataManager>.instance.GetEquipItemInfo(4030008, 10);
        }

		
        string namingBaseCharacter = charname;

		// Reloading is skipped while the current prefix already contains the name, so clicking the
		// selected character again keeps its animation running. Otherwise the atlas path is the
		// char atlas folder, then the name, then Character_Atlas (JoUn gives
		// ...JoUnCharacter_Atlas), and the body and weapon sprites share that atlas.
		if (m_AnimatorCharacter.namePrefix.Contains(namingBaseCharacter) == false)
		{
			UIAtlas atlas =  Resources.Load (string.Format("{0}{1}Character_Atlas", NGUIResourcesPath.NGUICharAtlasPath, namingBaseCharacter), typeof(UIAtlas)) as UIAtlas;

			m_AnimatorCharacter.Sprite.atlas = atlas;
			m_AnimatorCharacterWeapon.Sprite.atlas = atlas;
			
			m_AnimatorCharacter.namePrefix = string.Format("{0}_Run", namingBaseCharacter);
			WeaponChangeRunAnimation(charname, info);
		}
	}

	/// <summary>
	/// The weapon prefix is the character name, then the item's name, then _Run. Both animations
	/// are reset so body and weapon restart together.
	/// </summary>
	private void WeaponChangeRunAnimation( string charname, LANVAREX.EquipItemInfo info)
	{
        m_AnimatorCharacterWeapon.namePrefix = string.Format("{0}{1}_Run", charname, info.name);
        m_AnimatorCharacter.Reset();
        m_AnimatorCharacterWeapon.Reset();
	}
	
	/// <summary>
	/// Saves the starting level for a character, 6 for jangbi and 5 for any other, then gives it
	/// its default weapon under that character's weapon key.
	/// </summary>
	private void AddChar(DataManager manager, EquipItemManager eManager, LANVAREX.PlayerCharacterType type)
	{
		if (type == LANVAREX.PlayerCharacterType.jangbi)
		{
            manager.SaveData(string.Format(DataKey.Level, type.ToString()), 6);
		}
		else
		{
            manager.SaveData(string.Format(DataKey.Level, type.ToString()), 5);
		}

		eManager.SetDefaltEquipItem(LANVAREX.equipitemType.Weapon, string.Format(DataKey.EquipWeaponID, type.ToString()), type);
	}

	private void CharBtnClickEvent(GameObject go)
	{
		SetInfo(go.name);
	}

	/// <summary>
	/// Runs for the joun default in Awake_Init and for each button click. On every branch
	/// preSelectCharacterName ends up equal to name.
	/// </summary>
	private void SetInfo(string name)
	{
		if (preSelectCharacterName == string.Empty)
		{
			preSelectCharacterName = name;
		}
		else
		{
			if (preSelectCharacterName != name)
			{
				preSelectCharacterName = name;
			}
		}




		// Only joun gets the OK label here. Characters with enum values above 1 get theirs below,
		// depending on ownership, and the rest keep the previous label.
		if (name == "joun")
		{
			this.okBtnLabel.text = Singleton<DataManager>.instance.GetText(13100010);
		}

        // Cancels a pending PlayAttackAni so an attack scheduled for the previous character does
        // not fire after the switch.
        CancelInvoke("PlayAttackAni");

		// Button GameObject names must parse as PlayerCharacterType members.
		m_SelectChar = UtilManager.StringToEnum<LANVAREX.PlayerCharacterType>(name);
        m_strAnimationBaseString = Singleton<PlayerAccountManager>.instance.SelectSpriteName(m_SelectChar).ToLower();
        string namingBaseCharacter = Singleton<PlayerAccountManager>.instance.SelectSpriteName(m_SelectChar);

        CharacterChangeRunAnimation(namingBaseCharacter);

		int nType = (int)m_SelectChar;

		m_CharSprite.spriteName = string.Format("illust_large_{0}", m_strAnimationBaseString);
		m_CharName.spriteName	= string.Format("name_{0}", name);

		DataManager dataManager = Singleton<DataManager>.instance;

		// A saved level above 0 means the character is owned. Unowned characters show stats at
		// level 2, the same level PayResult saves after a purchase.
		int lv = dataManager.GetIntData(string.Format(LANVAREX.DataKey.Level, name));

		LANVAREX.PCStat info;

		if (lv > 0)
		{
			info = Singleton<DrariTecStatTable>.instance.GETPCInfo(UtilManager.StringToEnum<LANVAREX.PlayerCharacterType>(name),  lv);
		}
		else
		{
			info = Singleton<DrariTecStatTable>.instance.GETPCInfo(UtilManager.StringToEnum<LANVAREX.PlayerCharacterType>(name),  2);
		}

        m_MaskBtn.SetActive(false);

        // For enum values above 1, the mask button is shown while the one-time flag reads 0. Owned
        // characters show text 13100012 with the confirm label; unowned ones show text 13100016
        // with a price and label 13100011.
        if (nType > 1)
        {
            if (CryptoPrefs.GetInt(DataKey.NewAllGameInfoOnlyOnceInit, 0) == 0)
            {
                m_MaskBtn.SetActive(true);
            }

            if (lv > 0)
            {
                // The description key is built from the enum value: nType 2 gives 13020002, nType
                // 3 gives 13030002.
                m_Infolabel.text = string.Format(Singleton<DataManager>.instance.GetText(13100012), 
					info.damage1,
					info.health,
					info.mana, 
					Singleton<DataManager>.instance.GetText(string.Format("130{0}0002", nType)));

                this.okBtnLabel.text = Singleton<DataManager>.instance.GetText(13100010);
            }
            else
            {
                // nType 2 shows price_guanyu and any other value above 1 shows price_zhangfei,
                // each with 元 appended.
                if (nType == 2)
                {
                    m_Infolabel.text = string.Format(Singleton<DataManager>.instance.GetText(13100016), 
						info.damage1,
						info.health,
						info.mana, 
						Singleton<DataManager>.instance.GetText(string.Format("130{0}0002", nType)),
                        Singleton<Platform>.instance.price_guanyu+"元");
                }
                else
                {
                    m_Infolabel.text = string.Format(Singleton<DataManager>.instance.GetText(13100016), 
						info.damage1,
						info.health,
						info.mana, 
						Singleton<DataManager>.instance.GetText(string.Format("130{0}0002", nType)),
                        Singleton<Platform>.instance.price_zhangfei+"元");
                }
                this.okBtnLabel.text = Singleton<DataManager>.instance.GetText(13100011);
            }
        }
        else
        {
            m_Infolabel.text = string.Format(Singleton<DataManager>.instance.GetText(13100012), 
				info.damage1,
				info.health,
				info.mana, 
				Singleton<DataManager>.instance.GetText(string.Format("130{0}0002", nType)));
        }
	}


    /// <summary>
    /// A run request schedules PlayAttackAni half a second later. Clip names are the base string,
    /// an underscore and the action, and weapon clips add Weapon, e.g. joun_Attack1 and
    /// jounWeapon_Attack1. Both animators come from the AnimatorRoot child named after
    /// preSelectCharacterName and its first child, and AnimationCompleted is hooked to pick the
    /// next clip.
    /// </summary>
    private void PlayAnimation(string action)
    {
        if (action.Contains(m_strAction[0]))
        {
            Invoke("PlayAttackAni", 0.5f);
        }

        string charAnimation = string.Format("{0}_{1}", m_strAnimationBaseString, action);
        string weaponAnimation = string.Format("{0}Weapon_{1}", m_strAnimationBaseString, action);

        if (AnimatorRoot != null)
        {
			tk2dSpriteAnimator anim = 
				AnimatorRoot.transform.FindChild (preSelectCharacterName).GetComponent<tk2dSpriteAnimator> ();
			tk2dSpriteAnimator weaponAnim =	anim.transform.GetChild (0).GetComponent<tk2dSpriteAnimator> ();
            
            anim.Play(charAnimation);
            weaponAnim.Play(weaponAnimation);
            
            anim.AnimationCompleted = AnimationCompleted;
        }
    }

    /// <summary>
    /// Starts the attack sequence at Attack1, with hit sound 01 and voice 01.
    /// </summary>
    private void PlayAttackAni()
    {
        if (m_strAnimationBaseString == "Jangbi")
        {

            Immortal<AudioManager>.instance.PlaySound(string.Format("Punch0{0}", 1), false);
        }
        else
        {
            Immortal<AudioManager>.instance.PlaySound(string.Format("Sword0{0}", 1), false);
        }

        Immortal<AudioManager>.instance.PlaySound(string.Format("{0}Voice0{1}", m_strAnimationBaseString, 1), false);

        PlayAnimation(string.Format(m_strAction[1], 1));
    }

    private void AnimationCompleted(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        // Reads the last character of the finished clip as a digit and adds one. Attack1 gives 2
        // and Attack2 gives 3, so both go on to the next attack; Attack3 gives 4, which returns to
        // Run. A finished Run clip ends in n, which gives 63, so Run simply replays.
        int nAniNumber = arg2.name[arg2.name.Length - 1] - '0' + 1;

        if (nAniNumber > 3)
        {
            PlayAnimation(m_strAction[0]);
        }
        else
        {
            // Sword and voice sounds use index 1 for the second attack and 2 otherwise, while
            // punch sounds use the attack number itself.
            int sIndex = 0;
            if (nAniNumber == 2)
            {
                sIndex = 1;
            }
            else
            {
                sIndex = 2;
            }

            if (m_strAnimationBaseString == "Jangbi")
            {
                Immortal<AudioManager>.instance.PlaySound(string.Format("Punch0{0}", nAniNumber), false);
            }
            else
            {
                Immortal<AudioManager>.instance.PlaySound(string.Format("Sword0{0}", sIndex), false);
            }

            Immortal<AudioManager>.instance.PlaySound(string.Format("{0}Voice0{1}", m_strAnimationBaseString, sIndex), false);

            PlayAnimation(string.Format(m_strAction[1], nAniNumber));
        }
    }

	/// <summary>
	/// joun continues whatever the flag holds. For any other character nothing happens unless the
	/// one-time flag is 1; then a saved level of 0 starts the purchase, and any other level selects
	/// the character and continues.
	/// </summary>
	private void OkEvent(GameObject go)
	{
		if (preSelectCharacterName == "joun")
		{
			Singleton<PlayerAccountManager>.instance.selectChar = m_SelectChar;
			
			// On the first pass this marks character selection complete and sets chapter 0, stage
			// 1 before the delayed continue.
			if (CryptoPrefs.GetInt(DataKey.NewAllGameInfoOnlyOnceInit, 0) == 0)
			{
				Singleton<DataManager>.instance.SaveData(TutorialKey.CharacterSelectComplete, 1);
				Singleton<DataManager>.instance.Chapter = 0;
				Singleton<DataManager>.instance.Stage	= 1;
			}

			StartCoroutine("DelayNextTutorialStart");
		}
		else 
		{
			if (CryptoPrefs.GetInt(DataKey.NewAllGameInfoOnlyOnceInit, 0) == 1)
			{
				Singleton<DataManager>.instance.SaveData(TutorialKey.CharacterSelectComplete, 1);

				DataManager manager = Singleton<DataManager>.instance;
				string value = UtilManager.EnumToString(Singleton<PlayerAccountManager>.instance.selectChar);

				int lv = manager.GetIntData(string.Format(LANVAREX.DataKey.Level, preSelectCharacterName));

				
				string str = string.Format("{0}", lv);

				if (lv == 0)
				{
					// The payment notifier gets this panel and a pay type for kuwan or jangbi.
					// With pay_debug set, PayResult(true) runs at once instead of the confirm
					// popup.
					PluyginNotify.instance.target = this;
					if (preSelectCharacterName == "kuwan")
					{
						PluyginNotify.instance.payType = PluyginNotify.PAY_TYPE.BUY_CHAR_GUANYU_SELECT;
					}
					else if (preSelectCharacterName == "jangbi")
					{
						PluyginNotify.instance.payType = PluyginNotify.PAY_TYPE.BUY_CHAR_ZHANGFEI_SELECT;
					}

					if (Singleton<Platform>.instance.pay_debug)
					{
                        PayResult(true);
					}
					else
					{
						// The popup names the character in Chinese, chosen from m_SelectChar, and
						// runs AcceptBuy on OK; cancel has no handler.
						UIPanelBase panel = Immortal<UIManager>.instance.ShowPanel(UI_PANEL.POPUP_PANEL, false, false);
						
						if (panel)
						{
							string appendText = string.Empty;
							
							if (UtilManager.EnumToString(m_SelectChar) == "jangbi")
							{
								appendText = "张飞";
							}
							else if (UtilManager.EnumToString(m_SelectChar) == "joun")
							{
								appendText = "赵云";
							}
							else if (UtilManager.EnumToString(m_SelectChar) == "kuwan")
							{
								appendText = "关羽";
							}
                            (panel as UIPopUpPanel).SetData(
                                UIPopUpPanel.PopUpType.None,
                                AcceptBuy,
                                null,
                                manager.GetText(13000076),
                                string.Format(manager.GetText(13000077), appendText));

                        }
					}
				}
				else
				{
					Singleton<PlayerAccountManager>.instance.selectChar = m_SelectChar;
					StartCoroutine("DelayNextTutorialStart");
				}
			}
		}


	}

    void AcceptBuy(GameObject go)
    {
        //购买角色、该数据先保存在UICharacter Select Panel的内存里边、当购买成功后再写进硬盘、失败则不写
        Singleton<Platform>.instance.smsPay("购买角色", "购买角色", string.Empty, string.Empty);
    }
    
    /// <summary>
    /// Public so the payment outcome can be delivered here; OkEvent calls it directly in debug pay
    /// mode. Success saves armor and treasure IDs and skill values, with any character other than
    /// jangbi taking the kuwan keys. It then writes level 2, so SetInfo and OkEvent treat the
    /// character as owned, selects it and continues.
    /// </summary>
    public void PayResult(bool result)
    {
        //收费成功会执行该函数、所以把收费成功后该做的事情放在这儿
        if (result)
        {
            Debug.Log("购买角色成功");
            Debug.Log("pay succes");

            if (preSelectCharacterName == "jangbi")
            {
                //gain equip
                Singleton<DataManager>.instance.SaveData("Equip_Armorjangbi_ID", 5000006);
                Singleton<DataManager>.instance.SaveData("Equip_Treasurejangbi_ID", 6000012);

                //open skill system
                Singleton<DataManager>.instance.SaveData("Cavalry_Shield_Level", 1);
                Singleton<DataManager>.instance.SaveData("LifeJade_Level", 1);
                Singleton<DataManager>.instance.SaveData("jangbiSkill_Select", 1);
            }
            else
            {
                //gain equip
                Singleton<DataManager>.instance.SaveData("Equip_Armorkuwan_ID", 5000006);
                Singleton<DataManager>.instance.SaveData("Equip_Treasurekuwan_ID", 6000012);

                //open skill system
                Singleton<DataManager>.instance.SaveData("Cavalry_Shield_Level", 1);
                Singleton<DataManager>.instance.SaveData("LifeJade_Level", 1);
                Singleton<DataManager>.instance.SaveData("kuwanSkill_Select", 1);
            }

            Singleton<DataManager>.instance.SaveData(string.Format(DataKey.Level, preSelectCharacterName), 2);
            Singleton<PlayerAccountManager>.instance.selectChar = m_SelectChar;

            //go next selectingPanel
            StartCoroutine("DelayNextTutorialStart");

        }
        else
        {
            Debug.Log("购买装备失败");

            Debug.Log("pay fail");
        }
    }
        
	/// <summary>
	/// The flag is read before it is set. The first call therefore sets chapter 0, stage 1 and
	/// fires ACTION_FIRSTEVENT, and every later call fires ACTION_NEXT.
	/// </summary>
	private IEnumerator DelayNextTutorialStart()
	{
		yield return new WaitForSeconds(0.2f);

		if (CryptoPrefs.GetInt(DataKey.NewAllGameInfoOnlyOnceInit, 0) == 0)
		{
			Singleton<DataManager>.instance.Chapter = 0;
			Singleton<DataManager>.instance.Stage	= 1;
		
			CryptoPrefs.SetInt(DataKey.NewAllGameInfoOnlyOnceInit, 1);

			Immortal<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_FIRSTEVENT);
		}
		else
		{
			Immortal<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT);
		}
	}

    
    // the select screen's "player" is the preview animation: stop its pending attack loop
    public void DestroyPlayer()
    {
        CancelInvoke("PlayAttackAni");
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }
}
