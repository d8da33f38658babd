/*
 * Lobby UI panels for viewing a character's stats and equipment, levelling the character up, and
 * inspecting, upgrading, buying, selling or equipping one equipment item. The character info panel
 * builds a staged stat breakdown and opens the level-up panel with the character and its coin
 * cost. The equipment info panel opens the same level-up panel in its equipment mode and passes
 * its own UpgradeItem as the OK callback. Level-ups from LANVAREX.Common.RMB_LEVEL on, and item
 * upgrades priced through price_interval, set PluyginNotify's target and payType and then call
 * Platform.smsPay, or call PayResult(true) directly when pay_debug is set. After a change, other
 * panels are refreshed through CommandManager commands looked up by string key; the character info
 * panel registers its key in Awake_Init and removes it in OnDestroy.
 */
using LANVAREX;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
public class UICharacterInfoPanel : UIPanelBase
{
	public UIButton LevelUpButton;
	public UIButton CloseButton;
	public UISprite nameSprite;
	public UISprite[] EquipSprites;
	public UISprite[] EquipLvSprite;
	public UILabel levelLabel;
	public UILabel[] InfoLabel;
	public UILabel UpgradeLabel;
	public UITable m_Table;
	public UISprite rmbSprite;
	public UISpriteAnimation m_AnimatorCharacter;
	public UISpriteAnimation m_AnimatorCharacterWeapon;
	/// <summary>
	/// Character shown by SetInfo; LevelUpEvent passes it on to the level-up panel.
	/// </summary>
	private PlayerCharacterType m_charType;
	/// <summary>
	/// Final total stats (stats[0] in SetInfo); its LevelUpCoin is the price shown and handed on,
	/// and its level decides which level-up controls are visible.
	/// </summary>
	private PCStat m_pcStat;
	/// <summary>
	/// Key that Awake_Init registers a command under and OnDestroy removes; the level-up panel
	/// executes it after a successful level-up.
	/// </summary>
	public static readonly string LevelUpCommand = "UICharacterInfoPanel_LevelUpCommand";
	/// <summary>
	/// The RMB marker starts hidden and SetInfo decides whether to show it; the panel is filled for
	/// the selected character before its refresh command is registered.
	/// </summary>
	public override void Awake_Init()
	{
		base.Awake_Init();
		this.rmbSprite.gameObject.SetActive(false);
		UIEventListener.SetOnClickEvent(this.LevelUpButton.gameObject, new UIEventListener.VoidDelegate(this.LevelUpEvent));
		UIEventListener.SetOnClickEvent(this.CloseButton.gameObject, new UIEventListener.VoidDelegate(this.CloseEvent));
		this.SetInfo(Singleton<PlayerAccountManager>.instance.selectChar);
		Singleton<CommandManager>.instance.Add(UICharacterInfoPanel.LevelUpCommand, new UICharacterInfoPanelCommand(this));
	}
	/// <summary>
	/// Fills the level, name, animations, equipment slots, stat labels and item labels for
	/// charType, then shows the level-up controls that fit the final level.
	/// </summary>
	public void SetInfo(PlayerCharacterType charType)
	{
		this.m_charType = charType;
		EquipItemManager equipManager = Singleton<EquipItemManager>.instance;
		DataManager dataManager = Singleton<DataManager>.instance;
		PlayerAccountManager accountManager = Singleton<PlayerAccountManager>.instance;
		string key = UtilManager.EnumToString(charType);
		int level = dataManager.GetIntData(string.Format(DataKey.Level, key));
		this.levelLabel.text = string.Format("Lv. {0}", level);
		this.levelLabel.MakePixelPerfect();
		this.nameSprite.spriteName = string.Format("name_{0}", key);
		this.nameSprite.MakePixelPerfect();
		string spriteName = PlayerAccountManager.instance.SelectSpriteName(charType);
		// Path joins the character atlas folder, the character's sprite name and the
		// Character_Atlas suffix; the body and weapon animators share this atlas.
		UIAtlas atlas = Resources.Load(string.Concat(new string[]
		{
			NGUIResourcesPath.NGUICharAtlasPath,
			PlayerAccountManager.instance.SelectSpriteName(charType),
			"Character_Atlas"
		}), typeof(UIAtlas)) as UIAtlas;
		this.m_AnimatorCharacter.Sprite.atlas = atlas;
		this.m_AnimatorCharacterWeapon.Sprite.atlas = atlas;
		// Body run animation; the weapon overlay's prefix is set in the loop below from slot 0.
		this.m_AnimatorCharacter.namePrefix = string.Format("{0}_Run", spriteName);
		int length = equipManager.Length;
		// Slot 0 receives the final stats and slots 1 to 4 the base, weapon, armor and element
		// parts, so five entries are needed; with the three slots in equipKeys, length + 2 gives
		// five.
		PCStat[] stats = new PCStat[length + 2];
		EquipItemInfo equipItemInfo = null;
		string[] equipKeys = new string[]
		{
			DataKey.EquipWeaponID,
			DataKey.EquipArmorID,
			DataKey.EquipTreasureID
		};
		// Item per slot, used later for the weapon stats and the item labels; a slot the selected
		// character has empty stays null.
		EquipItemInfo[] shownItems = new EquipItemInfo[length];
		for (int i = 0; i < length; i++)
		{
			// For a character other than the selected one, the manager's equipped items belong to
			// someone else, so items are read from saved IDs instead.
			if (accountManager.selectChar != charType)
			{
				int equipId = dataManager.GetIntData(string.Format(equipKeys[i], key));
				// A saved ID of 0 means nothing is saved: the manager builds the default item into
				// slot i, it is read back, and the selected character's own item is put back into
				// that slot.
				if (equipId == 0)
				{
					EquipItemInfo selectedCharItem = equipManager[i];
					equipManager.SetDefaltEquipItem((equipitemType)i, string.Format(equipKeys[i], charType), charType);
					equipItemInfo = equipManager[i];
					equipManager[i] = selectedCharItem;
				}
				else
				{
					// An item's level is stored under the Level key formatted with the item's
					// name, the same pattern used for character levels.
					string equipItemName = dataManager.GetEquipItemName(equipId);
					int equipLevel = dataManager.GetIntData(string.Format(DataKey.Level, equipItemName));
					equipItemInfo = dataManager.GetEquipItemInfo(equipId, equipLevel);
				}
			}
			else
			{
				// Empty slot: skipped, leaving shownItems[i] null and this slot's sprites
				// unchanged.
				if (equipManager[i] == null)
				{
					continue;
				}
				equipItemInfo = equipManager[i];
			}
			shownItems[i] = equipItemInfo;
			// Slot 0 is the weapon; its name goes between the sprite name and _Run for the overlay
			// animation.
			if (i == 0)
			{
				this.m_AnimatorCharacterWeapon.namePrefix = string.Format("{0}{1}_Run", spriteName, equipItemInfo.name);
			}
			this.EquipSprites[i].spriteName = equipItemInfo.iconName;
			this.EquipLvSprite[i].spriteName = string.Format("lvimg_{0}", EquipItemManager.GetEquipLevel(equipItemInfo));
			// The level badge is hidden when the icon is the NoCard placeholder.
			this.EquipLvSprite[i].gameObject.SetActive(this.EquipSprites[i].spriteName.CompareTo("NoCard") != 0);
		}
		// Stats are built in stages: base, then weapon via EquipBaseStaus (which also outputs
		// velocityIndex and isChargeBarUp), then armor, then elements using those two outputs;
		// stats[0] is the final total.
		stats[1] = equipManager.BaseStatus(charType);
		int velocityIndex;
		bool isChargeBarUp;
		stats[2] = equipManager.EquipBaseStaus(stats[1], out velocityIndex, out isChargeBarUp, shownItems[0]);
		stats[3] = equipManager.AddArmorEffect(stats[2]);
		stats[0] = equipManager.ElementsEffect(stats[3], velocityIndex, isChargeBarUp);
		// Cumulative stages become per-stage parts. The order matters: stats[4] needs stats[3]
		// before it is reduced, and stats[3] needs stats[2] before it is reduced. For example,
		// base 100, after weapon 130, after armor 150 and final 160 give the parts 100, 30, 20 and
		// 10.
		stats[4] = stats[0] - stats[3];
		stats[3] -= stats[2];
		stats[2] -= stats[1];
		// Label j uses text ID 13000001 + j as its format string.
		int firstTextId = 13000001;
		int labelCount = this.InfoLabel.Length;
		// Labels 0 to 7 show stats; labels from 8 on show items in reverse slot order: label 8
		// shows slot 2, label 9 slot 1 and label 10 slot 0.
		int firstItemLabel = 8;
		int itemTextColumn = (int)EquipItemInfo.EquipItemintValue.Text2;
		for (int j = 0; j < labelCount; j++)
		{
			string text = Singleton<DataManager>.instance.GetText(firstTextId + j);
			if (j >= firstItemLabel)
			{
				EquipItemInfo shownItem = shownItems[2 - (j - firstItemLabel)];
				if (shownItem == null)
				{
					this.InfoLabel[j].text = string.Empty;
					continue;
				}
				// Formatted twice: first with the item's text from its Text2 column, then the
				// remaining placeholders are filled from the ReferenceText2 float list.
				text = string.Format(text, Singleton<DataManager>.instance.GetText(shownItem.miValue[itemTextColumn]));
				this.InfoLabel[j].text = NGUIHelper.StringListFormat<float>(text, shownItem.GetStringList(EquipItemInfo.EquipItemReferenceDictionary.ReferenceText2));
			}
			else
			{
				// Each stat uses a pair of labels: even j shows the total and odd j the four-part
				// breakdown. For example, j = 5 gives statIndex 2, and placeholders {0} to {3} are
				// filled from stats[1] to stats[4].
				int statIndex = j / 2;
				if (j % 2 == 0)
				{
					text = string.Format(text, new object[]
					{
						stats[0].GetValue(statIndex)
					});
				}
				else
				{
					// part++ is evaluated left to right, so the indices are 1, 2, 3 and 4.
					int part = 1;
					text = string.Format(text, new object[]
					{
						stats[part++].GetValue(statIndex),
						stats[part++].GetValue(statIndex),
						stats[part++].GetValue(statIndex),
						stats[part++].GetValue(statIndex)
					});
				}
				this.InfoLabel[j].text = text;
			}
		}
		// The table is laid out again because the label texts have changed size.
		this.m_Table.Reposition();
		this.m_pcStat = stats[0];
		this.UpgradeLabel.text = NGUIHelper.ReturnNumberAddComma(m_pcStat.LevelUpCoin);
		// From level 30 all level-up controls are hidden; below it they show, and the RMB marker
		// shows only from RMB_LEVEL on, the same threshold the level-up panel uses to choose
		// payment.
		if (this.m_pcStat.level >= 30)
		{
			this.UpgradeLabel.gameObject.SetActive(false);
			this.LevelUpButton.gameObject.SetActive(false);
			this.rmbSprite.gameObject.SetActive(false);
		}
		else
		{
			if (this.m_pcStat.level >= LANVAREX.Common.RMB_LEVEL)
			{
				this.UpgradeLabel.gameObject.SetActive(true);
				this.LevelUpButton.gameObject.SetActive(true);
				this.rmbSprite.gameObject.SetActive(true);
			}
			else
			{
				this.UpgradeLabel.gameObject.SetActive(true);
				this.LevelUpButton.gameObject.SetActive(true);
				this.rmbSprite.gameObject.SetActive(false);
			}
		}
	}
	/// <summary>
	/// Empty override, so this panel closes only through CloseEvent.
	/// </summary>
	protected override void PopupClose(GameObject go)
	{
	}
	/// <summary>
	/// Opens the level-up panel in character mode with this character and the coin cost from the
	/// final stats; the cast assumes the shown panel is a UICharacterLevelUpPanel.
	/// </summary>
	private void LevelUpEvent(GameObject go)
	{
		UIPanelBase panel = Immortal<UIManager>.instance.ShowPanel(UI_PANEL.CHARACTERLEVELUP_PANEL, false, false);
		if (panel)
		{
			(panel as UICharacterLevelUpPanel).SetInfo(this.m_charType, this.m_pcStat.LevelUpCoin);
		}
	}
	/// <summary>
	/// Removing the key first means later Excute calls with LevelUpCommand no longer reach this
	/// panel.
	/// </summary>
	public override void OnDestroy()
	{
		Singleton<CommandManager>.instance.Remove(UICharacterInfoPanel.LevelUpCommand);
		base.OnDestroy();
	}
	/// <summary>
	/// Destroying the object leads to OnDestroy, which removes the command; unused assets are then
	/// released.
	/// </summary>
	private void CloseEvent(GameObject go)
	{
		UnityEngine.Object.Destroy(base.gameObject);
		Resources.UnloadUnusedAssets();
	}
}
/// <summary>
/// Confirmation popup with two modes: character level-up, where the OK button runs CharOKEvent, and
/// equipment upgrade, where the OK button runs EquipOKEvent and the caller's callback.
/// </summary>
public class UICharacterLevelUpPanel : UIPanelBase
{
	/// <summary>
	/// activeView[0] is the confirmation view and activeView[1] the result view that EndInfo
	/// switches to.
	/// </summary>
	public GameObject[] activeView;
	public UILabel m_NeedMoneyLabel;
	public UILabel m_NeedTypeLabel;
	public UISprite m_Jewel_Icon;
	/// <summary>
	/// Price shown and charged: a coin amount, or a platform price that is multiplied by 100 for
	/// smsPay.
	/// </summary>
	private int m_iNeedMoney;
	public UIEquipInfoNextInfo[] m_infos;
	public UIButton m_OkButton;
	public UIButton m_CancelButton;
	private PlayerCharacterType selectChar;
	/// <summary>
	/// Saved-data key for the character's level; written directly when the character isn't the
	/// selected one.
	/// </summary>
	private string m_strKey;
	/// <summary>
	/// Level written on success, one above the level read in SetInfo.
	/// </summary>
	private int m_iNextLevel;
	public GameObject m_EndSprite;
	public UILabel m_TitleLabel;
	public UISprite m_InfoBaseBGSprite;
	/// <summary>
	/// Equipment-mode callback, run by EquipOKEvent before the panel is destroyed.
	/// </summary>
	private UIEventListener.VoidDelegate m_boolEvent;
	public UISprite m_BGSprite;
	/// <summary>
	/// Set when a skill unlocks at m_iNextLevel; SkillPanelOpen then shows a notice before closing.
	/// </summary>
	private bool m_isSkillOpen;
	public override void Awake_Init()
	{
		base.Awake_Init();
		UITutorialStates.lobbyCharacterLvUpPanel = this;
	}
	public override void Init()
	{
		base.Init();
		// The cancel button and the end sprite both close through CancelEvnet.
		UIEventListener.SetOnClickEvent(this.m_CancelButton.gameObject, new UIEventListener.VoidDelegate(this.CancelEvnet));
		UIEventListener.SetOnClickEvent(this.m_EndSprite, new UIEventListener.VoidDelegate(this.CancelEvnet));
	}
	protected override void PopupClose(GameObject go)
	{
	}
	/// <summary>
	/// Uses the account's coin price when it is positive; otherwise price_interval is indexed by
	/// LevelUpJewel as it stands.
	/// </summary>
	public void SetInfo()
	{
		if (Singleton<PlayerAccountManager>.instance.PlayerCharacterStatus.LevelUpCoin > 0)
		{
			this.SetInfo(Singleton<PlayerAccountManager>.instance.selectChar, Singleton<PlayerAccountManager>.instance.PlayerCharacterStatus.LevelUpCoin);
		}
		else
		{
			this.SetInfo(Singleton<PlayerAccountManager>.instance.selectChar, Singleton<Platform>.instance.price_interval[Singleton<PlayerAccountManager>.instance.PlayerCharacterStatus.LevelUpJewel]);
		}
	}
	public void SetInfo(PlayerCharacterType _type, int needMoney)
	{
		this.selectChar = _type;
		// The same key is reread in CharOKEvent and written on success.
		this.m_strKey = string.Format(DataKey.Level, UtilManager.EnumToString(_type));
		int level = Singleton<DataManager>.instance.GetIntData(this.m_strKey);
		// A saved level of 0 closes the panel without showing anything.
		if (level == 0)
		{
			this.CancelEvnet(base.gameObject);
			return;
		}
		this.m_iNextLevel = level + 1;
		this.m_TitleLabel.text = Singleton<DataManager>.instance.GetText(13000056);
		string spriteName = Singleton<PlayerAccountManager>.instance.SelectSpriteName(_type);
		// Current and next-level stat rows come from the stat table by sprite name.
		PCStat stat = Singleton<DrariTecStatTable>.instance.GETPCInfo(spriteName, level);
		PCStat nextStat = Singleton<DrariTecStatTable>.instance.GETPCInfo(spriteName, this.m_iNextLevel);
		this.m_iNeedMoney = needMoney;
		this.m_NeedMoneyLabel.text = NGUIHelper.ReturnNumberAddComma(this.m_iNeedMoney);
		// From RMB_LEVEL on, the price is labelled as required RMB with the jewel icon; below it,
		// as required gold coins.
		if (level >= LANVAREX.Common.RMB_LEVEL)
		{
			this.m_Jewel_Icon.gameObject.SetActive(true);
			this.m_NeedTypeLabel.text = "所需人民币:";
		}
		else
		{
			this.m_Jewel_Icon.gameObject.SetActive(false);
			this.m_NeedTypeLabel.text = "所需金币:";
		}
		// A next-level row with zero health is taken to mean there is no further level, so the
		// panel closes before the OK handler is attached.
		if (nextStat.health == 0)
		{
			this.CancelEvnet(null);
			return;
		}
		int infoCount = this.m_infos.Length;
		// Row i compares value i of the current and next stats.
		for (int i = 0; i < infoCount; i++)
		{
			this.m_infos[i].CharacterInit(stat.GetValue(i), nextStat.GetValue(i));
		}
		// The OK handler is attached only after every early-close check has passed.
		UIEventListener.SetOnClickEvent(this.m_OkButton.gameObject, new UIEventListener.VoidDelegate(this.CharOKEvent));
	}
	public void SetInfo(EquipItemInfo info, EquipItemInfo nextInfo, UIEventListener.VoidDelegate _OKEvent)
	{
		// miValue[6] > 0 adds a second info row and picks title 13000057 over 13000058 and the
		// two-row background.
		bool hasSkillValue = info.miValue[6] > 0;
		int rowCount = hasSkillValue ? 2 : 1;
		DataManager dataManager = Singleton<DataManager>.instance;
		this.m_TitleLabel.text = (hasSkillValue ? dataManager.GetText(13000057) : dataManager.GetText(13000058));
		this.m_InfoBaseBGSprite.spriteName = string.Format("statusbase_{0}", rowCount);
		this.m_InfoBaseBGSprite.width = 440;
		switch (rowCount)
		{
		case 1:
			this.m_InfoBaseBGSprite.height = 57;
			break;
		case 2:
			this.m_InfoBaseBGSprite.height = 102;
			break;
		}
		// miValue[14] is a coin price; otherwise miValue[15] is a 1-based index into
		// price_interval, paid in RMB. With neither set, m_iNeedMoney and the labels keep their
		// earlier values.
		if (info.miValue[14] > 0)
		{
			this.m_iNeedMoney = info.miValue[14];
			this.m_NeedMoneyLabel.text = NGUIHelper.ReturnNumberAddComma(this.m_iNeedMoney);
			this.m_NeedTypeLabel.text = "所需金币";
			this.m_Jewel_Icon.gameObject.SetActive(false);
		}
		else
		{
			if (info.miValue[15] > 0)
			{
				this.m_iNeedMoney = Singleton<Platform>.instance.price_interval[info.miValue[15] - 1];
				this.m_NeedMoneyLabel.text = NGUIHelper.ReturnNumberAddComma(this.m_iNeedMoney);
				this.m_NeedTypeLabel.text = "所需人民币";
				this.m_Jewel_Icon.gameObject.SetActive(true);
			}
		}
		// Rows past rowCount are hidden; each shown row j gets the stat ID 21 + j.
		int infoCount = this.m_infos.Length;
		for (int i = 0; i < infoCount; i++)
		{
			this.m_infos[i].gameObject.SetActive(i < rowCount);
		}
		for (int j = 0; j < rowCount; j++)
		{
			this.m_infos[j].EquipInit(21 + j, info, nextInfo);
		}
		// The layout is sized for three rows; each missing row takes 45 units off the background
		// height and raises both buttons by the same amount, so one row gives 90 and two rows give
		// 45.
		int shrink = (3 - rowCount) * 45;
		this.m_BGSprite.height -= shrink;
		this.m_OkButton.transform.localPosition += Vector3.up * shrink;
		this.m_CancelButton.transform.localPosition += Vector3.up * shrink;
		this.m_boolEvent = _OKEvent;
		UIEventListener.SetOnClickEvent(this.m_OkButton.gameObject, new UIEventListener.VoidDelegate(this.EquipOKEvent));
	}
	/// <summary>
	/// Runs the equipment callback with the OK button's object, then destroys the panel whatever
	/// the callback did.
	/// </summary>
	private void EquipOKEvent(GameObject go)
	{
		if (this.m_boolEvent != null)
		{
			this.m_boolEvent(go);
		}
		UnityEngine.Object.Destroy(base.gameObject);
	}
	/// <summary>
	/// The level is reread from saved data. From RMB_LEVEL on, payment goes through the platform;
	/// below it, the level-up is applied only if isEnoughMoney returns true, and otherwise nothing
	/// else happens.
	/// </summary>
	private void CharOKEvent(GameObject go)
	{
		DataManager instance = Singleton<DataManager>.instance;
		string key = UtilManager.EnumToString(this.selectChar);
		int intData = instance.GetIntData(string.Format(DataKey.Level, key));
		if (intData >= LANVAREX.Common.RMB_LEVEL)
		{
			// PluyginNotify is given this panel and the pay type before paying; with pay_debug
			// set, the payment counts as successful at once.
			PluyginNotify.instance.target = this;
			PluyginNotify.instance.payType = PluyginNotify.PAY_TYPE.BUY_CHARLEVEL;
			if (Singleton<Platform>.instance.pay_debug)
			{
				this.PayResult(true);
			}
			else
			{
				// The amount is m_iNeedMoney times 100 as a string; for example, 6 becomes "600".
				Singleton<Platform>.instance.smsPay("角色升级", "角色升级", this.m_iNeedMoney * 100 + string.Empty, string.Empty);
			}
		}
		else
		{
			if (Singleton<PlayerAccountManager>.instance.isEnoughMoney(this.m_iNeedMoney))
			{
				DataManager instance2 = Singleton<DataManager>.instance;
				// The selected character's level is set through
				// PlayerAccountManager.CharacterLevel; other characters are saved directly under
				// m_strKey.
				if (this.selectChar == PlayerAccountManager.instance.selectChar)
				{
					PlayerAccountManager.instance.CharacterLevel = this.m_iNextLevel;
				}
				else
				{
					instance2.SaveData(this.m_strKey, this.m_iNextLevel);
				}
				// The first skill that unlocks exactly at the new level sets m_isSkillOpen and
				// ends the loop.
				List<SkillInfo> skillInfoList = instance2.GetSkillInfoList(this.selectChar);
				int count = skillInfoList.Count;
				for (int i = 0; i < count; i++)
				{
					if (skillInfoList[i].CharacterLevel == this.m_iNextLevel)
					{
						this.m_isSkillOpen = true;
						break;
					}
				}
				// Refreshes the lobby, the buy-character panel and the character info panel
				// through their registered keys.
				Singleton<CommandManager>.instance.Excute(UILobbyPanel.LobbyPanelUpdate);
				Singleton<CommandManager>.instance.Excute(UIBuyCharacterPanel.LevelUpCommand);
				Singleton<CommandManager>.instance.Excute(UICharacterInfoPanel.LevelUpCommand);
				if (Immortal<InGamePlayManager>.instance.GETIsTutorial)
				{
					Singleton<PlayerAccountManager>.instance.SelectSkill = 1;
				}
				this.EndInfo();
				if (!Immortal<InGamePlayManager>.instance.GETIsTutorial)
				{
					// Outside the tutorial the dark background texture is removed now; in the
					// tutorial it is kept.
					UnityEngine.Object.Destroy(this.popUpBlackTexture);
				}
			}
		}
	}
	/// <summary>
	/// Success repeats the coin-success steps of CharOKEvent; failure only logs and leaves the
	/// panel open.
	/// </summary>
	public void PayResult(bool result)
	{
		if (result)
		{
			Debug.Log("购买装备成功");
			Debug.Log("pay succes");
			DataManager instance = Singleton<DataManager>.instance;
			if (this.selectChar == PlayerAccountManager.instance.selectChar)
			{
				PlayerAccountManager.instance.CharacterLevel = this.m_iNextLevel;
			}
			else
			{
				instance.SaveData(this.m_strKey, this.m_iNextLevel);
			}
			List<SkillInfo> skillInfoList = instance.GetSkillInfoList(this.selectChar);
			int count = skillInfoList.Count;
			for (int i = 0; i < count; i++)
			{
				if (skillInfoList[i].CharacterLevel == this.m_iNextLevel)
				{
					this.m_isSkillOpen = true;
					break;
				}
			}
			Singleton<CommandManager>.instance.Excute(UILobbyPanel.LobbyPanelUpdate);
			Singleton<CommandManager>.instance.Excute(UIBuyCharacterPanel.LevelUpCommand);
			Singleton<CommandManager>.instance.Excute(UICharacterInfoPanel.LevelUpCommand);
			if (Immortal<InGamePlayManager>.instance.GETIsTutorial)
			{
				Singleton<PlayerAccountManager>.instance.SelectSkill = 1;
			}
			this.EndInfo();
			if (!Immortal<InGamePlayManager>.instance.GETIsTutorial)
			{
				UnityEngine.Object.Destroy(this.popUpBlackTexture);
			}
		}
		else
		{
			Debug.Log("购买装备失败");
			Debug.Log("pay fail");
		}
	}
	/// <summary>
	/// Switches to the result view, restarts its scale tween, and EndInfoInvoke continues after one
	/// second.
	/// </summary>
	private void EndInfo()
	{
		this.activeView[0].SetActive(false);
		this.activeView[1].SetActive(true);
		if (Immortal<InGamePlayManager>.instance.GETIsTutorial)
		{
			// In the tutorial the result view is passed to the tutorial panel's
			// SpriteParentSetting.
			UITutorialStates.lobbyTutorialPanel.SpriteParentSetting(this.activeView[1], null);
		}
		NGUIHelper.ResetUITween(this.activeView[1].transform.GetComponent<TweenScale>(), true, false, 0f, true);
		base.Invoke("EndInfoInvoke", 1f);
	}
	/// <summary>
	/// Called directly, not through Invoke; CancelInvoke only clears any pending call of the same
	/// name.
	/// </summary>
	private void SkillPanelOpen()
	{
		base.CancelInvoke("SkillPanelOpen");
		// If a skill unlocked, the mini popup shows text 13000050 and the panel closes one second
		// later; otherwise it closes at once.
		if (m_isSkillOpen)
		{
			UIPanelBase panel = Immortal<UIManager>.instance.ShowPanel(UI_PANEL.MINIPOPUP_PANEL, false, false);
			if (panel)
			{
				panel.SendMessage("SetText", 13000050, SendMessageOptions.DontRequireReceiver);
			}
			base.Invoke("SkillPanelOpenAfterDelayEnd", 1f);
		}
		else
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
	private void SkillPanelOpenAfterDelayEnd()
	{
		if (base.gameObject != null)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
	private void EndInfoInvoke()
	{
		base.CancelInvoke("EndInfoInvoke");
		// Acts only while the panel and its result view are still present and active.
		if (base.gameObject != null && base.gameObject.activeSelf && this.activeView[1] != null && this.activeView[1].activeSelf)
		{
			UnityEngine.Object.Destroy(this.activeView[1]);
			if (!Immortal<InGamePlayManager>.instance.GETIsTutorial)
			{
				this.SkillPanelOpen();
			}
			else
			{
				// In the tutorial the skill info panel opens next instead of the skill notice.
				Immortal<UIManager>.instance.ShowPanel(UI_PANEL.SKILLINFO_PANEL, false, true);
				UnityEngine.Object.Destroy(base.gameObject);
				Resources.UnloadUnusedAssets();
			}
			// The tutorial step advances in both branches.
			Immortal<UITutorialStateManager>.instance.ActionEvent(UITutorialStateManager.UI_TUTORIAL_ACTION.ACTION_NEXT);
		}
	}
	/// <summary>
	/// Outside the tutorial SkillPanelOpen runs first and can show the skill notice, which only
	/// happens after a successful level-up; the panel is destroyed in every case.
	/// </summary>
	private void CancelEvnet(GameObject go)
	{
		if (!Immortal<InGamePlayManager>.instance.GETIsTutorial)
		{
			this.SkillPanelOpen();
		}
		UnityEngine.Object.Destroy(base.gameObject);
		Resources.UnloadUnusedAssets();
	}
}
/// <summary>
/// Detail popup for one equipment item, tied to the list bar given to SetInfo; buy, equip and sell
/// actions go to that bar, and upgrades go through the level-up panel's equipment mode.
/// </summary>
public class UIEquipItemInfoPanel : UIPanelBase
{
	public UISprite m_IconSprite;
	public UISprite m_MaxSprite;
	public UISprite m_BuyTypeIcon;
	public UISprite m_StrengthenTypeIcon;
	public UILabel ItemName;
	public UISprite itemLv;
	public UILabel UpgradeLabel;
	public UIEquipInfoNextInfo[] m_NextInfo;
	public UILabel[] m_TextInfo;
	public UILabel sellLabel;
	public UILabel buyLabel;
	public UIButton m_UpgradeButton;
	public UIButton m_EquipmentButton;
	public UIButton m_BuyButton;
	public UIButton m_SellButton;
	public UIButton m_NotBuyCloseButton;
	public UIButton m_CloseButton;
	private equipitemType itemType;
	private EquipItemInfo m_currnetItemInfo;
	private EquipItemInfo m_nextItemInfo;
	/// <summary>
	/// List bar that opened this panel; it receives buy, equip and sell actions and is updated
	/// after an upgrade.
	/// </summary>
	private UIEquipListBar m_callBar;
	/// <summary>
	/// True once the item is the equipped one; selling then only shows a message.
	/// </summary>
	private bool m_isEquip;
	/// <summary>
	/// Upgrade price read from the item; smsPay sends it times 100.
	/// </summary>
	private int Pay_Upgrade_Price;
	public override void Awake_Init()
	{
		base.Awake_Init();
		UITutorialStates.lobbyEquipItemInfoPanel = this;
		UIEventListener.SetOnClickEvent(this.m_UpgradeButton.gameObject, new UIEventListener.VoidDelegate(this.SnowUpgradeItem));
		UIEventListener.SetOnClickEvent(this.m_EquipmentButton.gameObject, new UIEventListener.VoidDelegate(this.EquipmentItem));
		// The buy and not-buy close buttons are optional and are wired only when both exist.
		if (this.m_BuyButton && this.m_NotBuyCloseButton)
		{
			UIEventListener.SetOnClickEvent(this.m_BuyButton.gameObject, new UIEventListener.VoidDelegate(this.BuyEvent));
			UIEventListener.SetOnClickEvent(this.m_NotBuyCloseButton.gameObject, new UIEventListener.VoidDelegate(this.CloseEvent));
		}
		UIEventListener.SetOnClickEvent(this.m_SellButton.gameObject, new UIEventListener.VoidDelegate(this.SellEvent));
		UIEventListener.SetOnClickEvent(this.m_CloseButton.gameObject, new UIEventListener.VoidDelegate(this.CloseEvent));
	}
	protected override void PopupClose(GameObject go)
	{
		UnityEngine.Object.Destroy(base.gameObject);
		Resources.UnloadUnusedAssets();
	}
	/// <summary>
	/// isNotBuy true means the item is shown for purchase: buy controls appear, upgrade and equip
	/// are hidden, and the buy price is shown; false shows upgrade and equip and the sell price
	/// from miValue[11].
	/// </summary>
	public virtual void SetInfo(equipitemType _type, EquipItemInfo info, bool isNotBuy, UIEquipListBar bar)
	{
		this.itemType = _type;
		this.ItemName.text = info.ViewName;
		this.m_IconSprite.spriteName = info.iconName;
		this.m_currnetItemInfo = info;
		this.m_UpgradeButton.gameObject.SetActive(!isNotBuy);
		this.m_EquipmentButton.transform.parent.gameObject.SetActive(!isNotBuy);
		if (this.m_BuyButton && this.m_NotBuyCloseButton)
		{
			this.m_BuyButton.gameObject.SetActive(isNotBuy);
			this.m_NotBuyCloseButton.gameObject.SetActive(isNotBuy);
		}
		// miValue[10] is a coin price; otherwise miValue[9] is a 1-based index into
		// price_interval, shown with the jewel icon.
		if (isNotBuy && this.buyLabel)
		{
			if (info.miValue[10] > 0)
			{
				this.buyLabel.text = NGUIHelper.ReturnNumberAddComma(info.miValue[10]);
			}
			else
			{
				if (info.miValue[9] > 0)
				{
					this.m_BuyTypeIcon.spriteName = "button_icon_jewel";
					this.buyLabel.text = NGUIHelper.ReturnNumberAddComma(Singleton<Platform>.instance.price_interval[info.miValue[9] - 1]);
				}
			}
		}
		else
		{
			this.sellLabel.text = NGUIHelper.ReturnNumberAddComma(info.miValue[11]);
		}
		// miValue[0] is the item ID and miValue[13] its level; weapons cap at 10 and other types
		// at miValue[12].
		int itemId = info.miValue[0];
		int level = info.miValue[13];
		int maxLevel = 10;
		DataManager dataManager = Singleton<DataManager>.instance;
		int textCount = this.m_TextInfo.Length;
		for (int i = 0; i < textCount; i++)
		{
			// Text row i formats text ID miValue[19 + i] with float list 1 + i, behind an NGUI
			// color tag.
			this.m_TextInfo[i].text = string.Format("[8b7861]{0}", NGUIHelper.StringListFormat<float>(dataManager.GetText(info.miValue[19 + i]), info.GetStringList(1 + i)));
		}
		if (this.itemType != equipitemType.Weapon)
		{
			maxLevel = this.m_currnetItemInfo.miValue[12];
		}
		// Upgrading is possible only while the level differs from the cap; at the cap the MAX
		// sprite replaces the price and m_nextItemInfo keeps its previous value.
		bool canUpgrade = level != maxLevel;
		this.m_MaxSprite.gameObject.SetActive(!canUpgrade);
		this.UpgradeLabel.gameObject.SetActive(canUpgrade);
		if (canUpgrade)
		{
			// The next level's item data is used by the upgrade popup and replaces the current
			// item on success.
			this.m_nextItemInfo = dataManager.GetEquipItemInfo(itemId, level + 1);
			if (info.miValue[14] > 0)
			{
				this.UpgradeLabel.text = NGUIHelper.ReturnNumberAddComma(info.miValue[14]);
				this.Pay_Upgrade_Price = info.miValue[14];
			}
			else
			{
				if (info.miValue[15] > 0)
				{
					this.UpgradeLabel.text = NGUIHelper.ReturnNumberAddComma(Singleton<Platform>.instance.price_interval[info.miValue[15] - 1]);
					if (this.m_StrengthenTypeIcon)
					{
						this.m_StrengthenTypeIcon.spriteName = "button_icon_jewel";
					}
					this.Pay_Upgrade_Price = Singleton<Platform>.instance.price_interval[info.miValue[15] - 1];
				}
			}
		}
		this.SetNextInfo();
		this.itemLv.spriteName = string.Format("lvimg_{0}", EquipItemManager.GetEquipLevel(info));
		this.m_callBar = bar;
		// When the item is the same as the one equipped in this type's slot, the equip button is
		// disabled and the item is marked equipped.
		if (info == Singleton<EquipItemManager>.instance[(int)_type])
		{
			this.m_EquipmentButton.GetComponent<UIImageButton>().isEnabled = false;
			this.m_isEquip = true;
		}
	}
	/// <summary>
	/// Each row i shows stat ID 21 + i of the current item, with no next item to compare.
	/// </summary>
	private void SetNextInfo()
	{
		int infoCount = this.m_NextInfo.Length;
		for (int i = 0; i < infoCount; i++)
		{
			this.m_NextInfo[i].EquipInit(21 + i, this.m_currnetItemInfo, null);
		}
	}
	/// <summary>
	/// Opens the level-up panel in equipment mode with UpgradeItem as the OK callback.
	/// </summary>
	private void SnowUpgradeItem(GameObject go)
	{
		UIPanelBase panel = Immortal<UIManager>.instance.ShowPanel(UI_PANEL.CHARACTERLEVELUP_PANEL, false, false);
		if (panel)
		{
			(panel as UICharacterLevelUpPanel).SetInfo(this.m_currnetItemInfo, this.m_nextItemInfo, new UIEventListener.VoidDelegate(this.UpgradeItem));
		}
	}
	/// <summary>
	/// The coin path refreshes the bar and panel only if LevelUPEquipItem returns true. The RMB
	/// path starts payment and leaves the success handling to PayResult; the lobby refresh runs
	/// right after the request.
	/// </summary>
	private void UpgradeItem(GameObject go)
	{
		Debug.Log("强化装备");
		if (this.m_currnetItemInfo.miValue[14] > 0)
		{
			Debug.Log("金币强化");
			if (Singleton<EquipItemManager>.instance.LevelUPEquipItem(this.itemType, this.m_currnetItemInfo, false, 0))
			{
				this.m_callBar.UpdateInfo(this.m_nextItemInfo);
				this.SetInfo(this.itemType, this.m_nextItemInfo, false, this.m_callBar);
				Singleton<CommandManager>.instance.Excute(UILobbyPanel.LobbyPanelUpdate);
			}
		}
		else
		{
			if (this.m_currnetItemInfo.miValue[15] > 0)
			{
				Debug.Log("人民币强化");
				PluyginNotify.instance.target = this;
				PluyginNotify.instance.payType = PluyginNotify.PAY_TYPE.STRENGTHEN_EQUIP;
				if (Singleton<Platform>.instance.pay_debug)
				{
					this.PayResult(true);
				}
				else
				{
					Singleton<Platform>.instance.smsPay("升级装备", "升级装备", this.Pay_Upgrade_Price * 100 + string.Empty, string.Empty);
				}
				Singleton<CommandManager>.instance.Excute(UILobbyPanel.LobbyPanelUpdate);
			}
		}
	}
	/// <summary>
	/// On success the item is levelled up without checking the return value, and the bar and panel
	/// move to the next-level item; failure only logs.
	/// </summary>
	public void PayResult(bool result)
	{
		if (result)
		{
			Singleton<EquipItemManager>.instance.LevelUPEquipItem(this.itemType, this.m_currnetItemInfo, false, 0);
			this.m_callBar.UpdateInfo(this.m_nextItemInfo);
			this.SetInfo(this.itemType, this.m_nextItemInfo, false, this.m_callBar);
			Debug.Log("强化装备成功");
			Debug.Log("pay succes");
		}
		else
		{
			Debug.Log("强化装备失败");
			Debug.Log("pay fail");
		}
	}
	private void BuyEvent(GameObject go)
	{
		this.m_callBar.BuyEquip(go);
	}
	/// <summary>
	/// After a purchase, the same item is redrawn with isNotBuy false.
	/// </summary>
	public void UpdateBuy()
	{
		this.SetInfo(this.itemType, this.m_currnetItemInfo, false, this.m_callBar);
	}
	/// <summary>
	/// An equipped item gets a message popup only; otherwise the popup confirms the sale through
	/// AcceptSell.
	/// </summary>
	private void SellEvent(GameObject go)
	{
		UIPanelBase panel = Immortal<UIManager>.instance.ShowPanel(UI_PANEL.POPUP_PANEL, false, false);
		if (panel)
		{
			DataManager dataManager = Singleton<DataManager>.instance;
			if (this.m_isEquip)
			{
				(panel as UIPopUpPanel).SetData(UIPopUpPanel.PopUpType.Message, null, null, new object[]
				{
					dataManager.GetText(13000059),
					dataManager.GetText(13000074)
				});
			}
			else
			{
				(panel as UIPopUpPanel).SetData(UIPopUpPanel.PopUpType.None, new UIEventListener.VoidDelegate(this.AcceptSell), null, new object[]
				{
					dataManager.GetText(13000061),
					dataManager.GetText(13000075)
				});
			}
		}
	}
	/// <summary>
	/// Adds the sell price miValue[11] to money, saves level 0 under the item's name key, tells the
	/// bar, then closes.
	/// </summary>
	private void AcceptSell(GameObject go)
	{
		PlayerAccountManager.instance.Money += this.m_currnetItemInfo.miValue[11];
		Singleton<DataManager>.instance.SaveData(string.Format(DataKey.Level, this.m_currnetItemInfo.name), 0);
		this.m_callBar.UpdateSell();
		this.CloseEvent(go);
	}
	private void EquipmentItem(GameObject go)
	{
		// The bar does the equipping; the flag then blocks selling from this panel.
		this.m_callBar.SetEquip(go);
		this.m_isEquip = true;
	}
	private void CloseEvent(GameObject go)
	{
		// UIManager's record of the panel is cleared before the object is destroyed.
		Immortal<UIManager>.instance.ClearPanel(base.gameObject, UI_PANEL.EQUIPINFO_PANEL, true);
		UnityEngine.Object.Destroy(base.gameObject);
		Resources.UnloadUnusedAssets();
	}
}
/// <summary>
/// Command that finishes the pick panel's animation: Excute returns false when there is no panel,
/// and otherwise calls AnimationEndSuccess and returns true.
/// </summary>
public class UIEquipItemPickPanelCloseCommand : Command
{
	private UIEquipItemPickPanel mPanel;
	public UIEquipItemPickPanelCloseCommand(UIEquipItemPickPanel panel)
	{
		this.mPanel = panel;
	}
	public override bool Excute()
	{
		if (this.mPanel == null)
		{
			return false;
		}
		this.mPanel.AnimationEndSuccess();
		return true;
	}
}
