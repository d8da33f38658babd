/*
 * Keeps the selected character's three equipped items in slots 0 to 2, loading their IDs and
 * levels from saved data on first access and filling empty slots with fixed defaults. Equipping,
 * levelling up or writing a slot through the indexer saves the item ID and calls UpdateEquipInfo.
 * UpdateEquipInfo rebuilds the character's stats in a fixed order: table base stats, summed
 * equipment, armor effect, then matching-element bonus. The treasure slot is tied to mana:
 * Use_SP_Check compares its cost in miValue[7] with current mana and swaps in item 6000000 when it
 * no longer fits. Armor effects that are not stats are left on public fields.
 */
using UnityEngine;

public class EquipItemManager : Singleton<EquipItemManager> 
{
    /// <summary>
    /// Null until first read and assigned only once in this class, so it keeps the character that
    /// was selected at that first access.
    /// </summary>
    private LANVAREX.EquipItemInfo[] mEquipItemArray;
    private LANVAREX.EquipItemInfo[] EquipItemArray
    {
        get
        {
            if (mEquipItemArray == null)
            {
                // The array is assigned before the loop, so SetDefaltEquipItem's own access to
                // EquipItemArray gets this partly filled array instead of building it again.
                mEquipItemArray = new LANVAREX.EquipItemInfo[3];
                DataManager data = Singleton<DataManager>.instance;
                string[] equip = { LANVAREX.DataKey.EquipWeaponID, LANVAREX.DataKey.EquipArmorID, LANVAREX.DataKey.EquipTreasureID };
                string charName = Singleton<PlayerAccountManager>.instance.SelectCharName;

                for (int i = 0,iMax = equip.Length; i < iMax; i++)
                {
                    // Each key includes the character name, so each character keeps its own IDs;
                    // the cast below assumes index i follows the equipitemType order.
                    string key = string.Format(equip[i], charName);
                    int equipID = data.GetIntData(key);

                    // An ID of 0 means nothing has been saved for this slot yet.
                    if (equipID == 0)
                    {
                        SetDefaltEquipItem((LANVAREX.equipitemType)i, key, Singleton<PlayerAccountManager>.instance.selectChar);
                    }
                    else
                    {
                        string name = data.GetEquipItemName(equipID);
                        int level = data.GetIntData(string.Format(LANVAREX.DataKey.Level, name));

                        // A stored level of 0 is treated as unsaved and written back as 1, so
                        // later reads agree.
                        if(level == 0)
                        {
                            level = 1;
                            data.SaveData(string.Format(LANVAREX.DataKey.Level, name), 1);
                        }
                        mEquipItemArray[i] = data.GetEquipItemInfo(equipID, level);
                    }
                }
            }
            return mEquipItemArray;
        }
    }

    public void SetDefaltEquipItem(LANVAREX.equipitemType type, string equipKey, LANVAREX.PlayerCharacterType charType)
    {
        int id;
        switch (type)
        {
            case LANVAREX.equipitemType.Weapon:
                // The weapon ID depends on the character: charType 2 gives the string "4020001"
                // and the ID 4020001.
                id = System.Convert.ToInt32(string.Format("40{0}0001", (int)charType));
                break;
            case LANVAREX.equipitemType.Armor:
                id = 5000006;
                break;

            case LANVAREX.equipitemType.Treasure:
                id = 6000012;
                break;
            default:
                // Any other type saves nothing and leaves the slot untouched.
                return;
        }

        DataManager data = Singleton<DataManager>.instance;
        LANVAREX.EquipItemInfo info = data.GetEquipItemInfo(id, 1);
        // Resets the item's saved level to 1 and records its ID for this slot, so the next load
        // finds both.
        data.SaveData(string.Format(LANVAREX.DataKey.Level, info.name), 1);
        data.SaveData(equipKey, id);
        EquipItemArray[(int)type] = info;
        // Weapons are not added to the owned list here; the fixed armor and treasure IDs above
        // always pass the ID test, so those defaults are always added.
        if ((int)type != 0 && id != 5000000 && id != 6000000)
        {
            Singleton<DataManager>.instance.AddHaveID(info);
        }
    }

    /// <summary>
    /// Reading may trigger the lazy load; each write saves the item's ID from miValue[0] and runs a
    /// full UpdateEquipInfo.
    /// </summary>
    public LANVAREX.EquipItemInfo this[int i]
    {
        get {
            return EquipItemArray[i];
        }
        set {
            EquipItemArray[i] = value;
            // This key is built inline, so it must yield the same string as the DataKey format for
            // that slot, or the saved ID is not found on the next load.
            string key = string.Format("Equip_{0}{1}_ID", UtilManager.EnumToString<LANVAREX.equipitemType>(i) , Singleton<PlayerAccountManager>.instance.SelectCharName);
			
			Singleton<DataManager>.instance.SaveData(key,value.miValue[0]);
            UpdateEquipInfo();
        }
    }

    public int Length
    {
       get{ return EquipItemArray.Length; }
    }

    /// <summary>
    /// Set only by AddArmorEffect and reset to 0 on every stat rebuild.
    /// </summary>
    public float AddSprintTime;

    public int StartRushCount;


    /// <summary>
    /// A gacha upgrade skips the money check and counts from currentLevel; otherwise the cost is
    /// miValue[14] and the current level is miValue[13], so an item at level 3 becomes 4. Returns
    /// true once the level is saved, whether or not the item is equipped.
    /// </summary>
    public bool LevelUPEquipItem(LANVAREX.equipitemType type, LANVAREX.EquipItemInfo info ,bool isGacha = false , int currentLevel = 0)
    {
        bool isLevelUP = isGacha;

        if (!isLevelUP)
        {
            isLevelUP = Singleton<PlayerAccountManager>.instance.isEnoughMoney(info.miValue[14]);
        }

        if (isLevelUP)
        {
            int UpLevel = 0;
            if(isGacha)
            {
                UpLevel = currentLevel + 1;
            }
            else
            {
                UpLevel =info.miValue[13] + 1;
            }

            Singleton<DataManager>.instance.SaveData(string.Format(LANVAREX.DataKey.Level, info.name), UpLevel);
            // Reloaded by name at the new level so its values match the level just saved.
            info = Singleton<DataManager>.instance.GetEquipItemInfo(info.name, UpLevel);
            
            // Only when the equipped item's name contains the upgraded name is it re-equipped,
            // which saves it and rebuilds stats.
            if (EquipItemArray[(int)type].name.Contains(info.name))
            {
				this[(int)type] = info;
				// A higher-level treasure may cost more mana; if current mana cannot cover it, the
				// slot falls back to item 6000000 at level 1.
				if(type == LANVAREX.equipitemType.Treasure && !Use_SP_Check(type,info,true))
				{
					this[2] = Singleton<DataManager>.instance.GetEquipItemInfo(6000000,1);
				}
                Singleton<CommandManager>.instance.Excute(UILobbyPanel.LobbyPanelUpdate);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// For a treasure, the mana check runs before equipping and can reject it. For a weapon or
    /// armor, it runs afterwards against the new stats and may swap the treasure out, while still
    /// returning true.
    /// </summary>
    public bool EquipItem(LANVAREX.equipitemType type, LANVAREX.EquipItemInfo info)
    {
        if (!Use_SP_Check(type,info,true))
        {
			return false;
		}
		
        this[(int)type] = info;
		
		// The result is ignored, because a failing check has already replaced the treasure.
		Use_SP_Check(type,info,false);
		
        Singleton<CommandManager>.instance.Excute(UILobbyPanel.LobbyPanelUpdate);
		
		return true;
    }
	
	/// <summary>
	/// Checks only a treasure with isFrist true, or another slot with isFrist false; other pairs
	/// return true at once. With isFrist the candidate's cost is used, otherwise the equipped
	/// treasure's. Mana 40 against a cost of 50 fails.
	/// </summary>
	public bool Use_SP_Check(LANVAREX.equipitemType type , LANVAREX.EquipItemInfo info , bool isFrist)
	{
		if((isFrist && type != LANVAREX.equipitemType.Treasure) || (!isFrist && type == LANVAREX.equipitemType.Treasure))
		{
			return true;
		}
		
		LANVAREX.EquipItemInfo T_Info = EquipItemArray[2];
		if(isFrist) {T_Info = info;}

		LANVAREX.PCStat pcStat = Singleton<PlayerAccountManager>.instance.PlayerCharacterStatus;
		if(pcStat.mana < T_Info.miValue[7])
		{
			// No popup is shown on the stage select panel; the text ID differs between the
			// before-equip and after-equip cases.
			if (Immortal<UIManager>.instance.curPanel != UI_PANEL.STAGESELECT_PANEL)
			{
				UIPanelBase panel = Immortal<UIManager>.instance.ShowPanel(UI_PANEL.MINIPOPUP_PANEL, false, false);
				panel.SendMessage("SetText", (isFrist ? 13000045 : 13000046), SendMessageOptions.DontRequireReceiver);
			}

			// After equipping, the treasure is replaced through the indexer, which saves it and
			// rebuilds stats again.
			if(!isFrist) {this[2] = Singleton<DataManager>.instance.GetEquipItemInfo(6000000,1);}


            // Executed on every failure, including when isFrist left the slots unchanged.
            Singleton<CommandManager>.instance.Excute("UICardInfoPanel_UnEquipCommand");
			
			return false;
		}
		return true;
	}

    /// <summary>
    /// Order matters: the armor multiplier acts on base plus equipment, and the element health
    /// bonus acts on that result. Health 100 with a 1.5 armor HP multiplier gives 150, then a Fire
    /// match gives 165.
    /// </summary>
    public void UpdateEquipInfo()
    {
        LANVAREX.PCStat pcStat = BaseStatus(Singleton<PlayerAccountManager>.instance.selectChar);
        int elements;
        bool isSameElements;
        pcStat = EquipBaseStaus(pcStat,out elements, out isSameElements);
        pcStat = AddArmorEffect(pcStat);
        pcStat = ElementsEffect(pcStat , elements, isSameElements);

        Singleton<PlayerAccountManager>.instance.SetPlayerStatus(pcStat);
    }

    public LANVAREX.PCStat BaseStatus(LANVAREX.PlayerCharacterType charType)
    {
        // Taken from the table for the character type and its current level; Init runs before any
        // equipment is added.
        LANVAREX.PCStat pcStat = Singleton<DrariTecStatTable>.instance.GETPCInfo(charType, Singleton<PlayerAccountManager>.instance.CharacterLevel);
        
        pcStat.Init();
        return pcStat;
    }

    /// <summary>
    /// 무기 + 방어구 + 보물을 합친 스탯 //float형 방어력 으로 600이하시 Damage 계산 할 경우 특이사항 발생가능성 높음
    /// 정수로 뽑아주세요
    /// </summary>
    /// <param name="pcStat"></param>
    /// <returns></returns>
    public LANVAREX.PCStat EquipBaseStaus(LANVAREX.PCStat pcStat , out int elements, out bool isSameElements , LANVAREX.EquipItemInfo weaponInfo = null)
    {
        // elementKey is the miValue index of an item's element, where 0 means none. isSameElements
        // becomes true when a non-zero element equals the previous non-zero one: Fire, none, Fire
        // gives true, while Fire, Ice, Fire gives false. elements ends as the last non-zero
        // element.
        int dataSize = 3;
        int elementKey = 23;
        elements = 0;
        isSameElements = false;
        for (int i = 0; i < dataSize; i++)
        {
            LANVAREX.EquipItemInfo data = EquipItemArray[i];
            if (data != null)
            {
                // weaponInfo replaces only the weapon's stats; its element still comes from the
                // equipped item, and an empty weapon slot adds neither.
                if (weaponInfo != null && i == 0)
                {
                    pcStat += weaponInfo;
                }
                else
                {
                    pcStat += data;
                }
                
                if (data.miValue[elementKey] != 0)
                {
                    if (elements != 0 && data.miValue[elementKey] == elements)
                    {
                        isSameElements = true;
                    }

                    elements = data.miValue[elementKey];
                }
            }
        }
        return pcStat;
    }

    public LANVAREX.PCStat ElementsEffect(LANVAREX.PCStat pcStat , int elements, bool isSameElements )
    {
        // Ice and Earth give the same pair of bonuses, and elements without a case add nothing.
        if (isSameElements)
        {
            LANVAREX.ItemElementsType elementsType = (LANVAREX.ItemElementsType)elements;
            switch(elementsType)
            {
                case LANVAREX.ItemElementsType.Fire:
                    pcStat = ElementsHealth(pcStat);
                    pcStat = ElementsMana(pcStat);
                    break;

                case LANVAREX.ItemElementsType.Lightning:
                    pcStat = ElementsHealth(pcStat);
                    pcStat = ElementsCritical(pcStat);
                    break;

                case LANVAREX.ItemElementsType.Ice:
                case LANVAREX.ItemElementsType.Earth:
                    pcStat = ElementsHealth(pcStat);
                    pcStat = ElementsAttack(pcStat);
                    break;

                case LANVAREX.ItemElementsType.Wind:
                    pcStat = ElementsMana(pcStat);
                    pcStat = ElementsCritical(pcStat);
                    break;

            }
        }
        return pcStat;
    }

    private LANVAREX.PCStat ElementsCritical(LANVAREX.PCStat pcStat)
    {
        pcStat.Critical += 10;
        return pcStat;
    }

    private LANVAREX.PCStat ElementsMana(LANVAREX.PCStat pcStat)
    {
        pcStat.mana += 10;
        return pcStat;
    }

    private LANVAREX.PCStat ElementsAttack(LANVAREX.PCStat pcStat)
    {
        pcStat.damage1 += 10;
        pcStat.specialDamage += 10;
        return pcStat;
    }

    private LANVAREX.PCStat ElementsHealth(LANVAREX.PCStat pcStat)
    {
        // Truncates, so 155 health becomes 170 rather than 170.5.
        pcStat.health = (int)(pcStat.health * 1.1f);
        return pcStat;
    }

    #region Armor Effect

    public LANVAREX.PCStat AddArmorEffect(LANVAREX.PCStat pcStat)
    {
        LANVAREX.EquipItemInfo info = EquipItemArray[(int)LANVAREX.equipitemType.Armor];
        // Reset before the null check so a previous armor's effect does not remain after a
        // rebuild.
        AddSprintTime = 0f;
        StartRushCount = 0;
        MoreGetMoneyPercent = 1f;
        MoreGetSocrePercent = 1f;
        if (info == null)
        {
            return pcStat;
        }
        // miValue[24] picks the single effect and Armour_Value its size.
        LANVAREX.EquippedArmorEffect type = (LANVAREX.EquippedArmorEffect)info.miValue[24];
        float value = info.Armour_Value;

        switch (type)
        {
		
		    case LANVAREX.EquippedArmorEffect.IncreaseHPTimes:
                // Multiplied stats are truncated to whole numbers.
                pcStat.health = (int)(pcStat.health * value);
                break;
		
            case LANVAREX.EquippedArmorEffect.IncreaseAttackTimes:
                pcStat.damage1 = (int)(pcStat.damage1 * value);
                pcStat.specialDamage = (int)(pcStat.specialDamage * value);
				
                break;
			
            case LANVAREX.EquippedArmorEffect.FiveSeconds_RecoverySP:
				pcStat.RecoverySP = value;
                break;

            case LANVAREX.EquippedArmorEffect.StartRushCount:
                StartRushCount = (int)value;
                break;

            case LANVAREX.EquippedArmorEffect.EnemyReceiveDecreaseDamagePercent:
                // A percent reduction becomes a multiplier: a value of 20 gives 1 - 0.2 = 0.8.
                pcStat.EnemyReceiveDecreaseDamagePercent = 1f - value * 0.01f;
                break;

            case LANVAREX.EquippedArmorEffect.IncreaseHPandSP:
                pcStat.health += (int)value;
                pcStat.mana += (int)value;
                break;

            case LANVAREX.EquippedArmorEffect.BossGiveDamageIncreaseTimes:
                pcStat.BossGiveAddDamagePercent = value;
                break;

            case LANVAREX.EquippedArmorEffect.BossReceiveDecreaseDamagePercent:
                pcStat.BossReceiveDecreaseDamagePercent = 1f - value * 0.01f;
                break;

            case LANVAREX.EquippedArmorEffect.AddSprintTime:
                AddSprintTime = value;
                break;

            case LANVAREX.EquippedArmorEffect.GetMoneyIncrease:
                MoreGetMoneyPercent = value;
                break;

            case LANVAREX.EquippedArmorEffect.IncreaseCritical:
                pcStat.Critical += (int)value;
                break;

            case LANVAREX.EquippedArmorEffect.GetScoreIncrease:
                MoreGetSocrePercent = value;
                break;

            case LANVAREX.EquippedArmorEffect.HurdleReceiveDecreaseDamagePercent:
                pcStat.HurdleReceiveDecreaseDamagePercent = 1f - value * 0.01f;
                break;

            case LANVAREX.EquippedArmorEffect.BarricadeReceiveDecreaseDamagePercent:
                pcStat.BarricadeReceiveDecreaseDamagePercent = 1f - value * 0.01f;
                break;

            case LANVAREX.EquippedArmorEffect.IncreaseSP:
                pcStat.mana += (int)value;
                break;
        }
        return pcStat;
    }

    /// <summary>
    /// Both default to 1, a no-change multiplier, and are reset to 1 on each rebuild.
    /// </summary>
    public float MoreGetMoneyPercent = 1f;

    public float MoreGetSocrePercent = 1f;

    #endregion

    /// <summary>
    /// The level is miValue[13] and the cap is miValue[12]; level 10 shows "max" even when the cap
    /// is higher.
    /// </summary>
    public static string GetEquipLevel(LANVAREX.EquipItemInfo info)
    {
        int level = info.miValue[13];
        int level_Max = info.miValue[12];
        return (level == level_Max || level == 10) ? "max" : level.ToString();
    }
}
