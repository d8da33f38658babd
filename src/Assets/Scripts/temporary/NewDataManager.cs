/*
 * Loads game data tables from XML the first time each is needed, caches them in nested
 * dictionaries and lists, and answers lookups and weighted random draws over them. Each table sits
 * behind a property that fills its backing field only while that field is null, so later calls
 * reuse the same objects. The item and equipment tables are filled by shared methods that set
 * several fields at once. Chapter, Stage, the tutorial cursors and the game mode are shared state
 * that several lookups read without taking them as arguments. Player progress goes through
 * CryptoPrefs, and GetAddEquipItem combines both sides by reading a saved level to decide whether
 * to grant, level up or just return an equipment entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using LANVAREX;

/// <summary>
/// Reached through Singleton&lt;DataManager&gt;.instance, so the caches and cursors below are
/// shared by every caller in the process.
/// </summary>
public class DataManager : Singleton<DataManager>
{

	#region Global

	/// <summary>
	/// Chapter and Stage together select the current row for GetBarricadeDamage and
	/// CurrentStageInfo, so callers must set both before using either method.
	/// </summary>
	public int Chapter = 0;
    private int mStage = 0;

    /// <summary>
    /// Keeps the string from the last GameQuality read, so an enum value outside the two handled
    /// cases returns the previous string, or the initial empty string if none was set yet.
    /// </summary>
    private string gameQuality = string.Empty;

    /// <summary>
    /// Maps the quality enum to a size string on every read: HighQuality gives "100Size" and
    /// LowQuality gives "80Size".
    /// </summary>
    public string GameQuality
    {
        get
        {
            switch (Singleton<DataManager>.instance.GETGameQuality)
            {
                case LANVAREX.GAME_QUALITY.HighQuality:
                    {
                        gameQuality = "100Size";
                        break;
                    }
                case LANVAREX.GAME_QUALITY.LowQuality:
                    {
                        gameQuality = "80Size";
                        break;
                    }
            }
            return gameQuality;
        }
    }

    /// <summary>
    /// Plain stored setting. GameQuality reads it through the singleton instance rather than
    /// through this.
    /// </summary>
    public LANVAREX.GAME_QUALITY GETGameQuality
    {
        get;
        set;
    }

    /// <summary>
    /// Wraps mStage; it has no range check, so a stage missing from a table only shows up later as
    /// a failed lookup.
    /// </summary>
    public int Stage
    {
        get { return mStage; }
        set { mStage = value; }
    }
	#endregion

	#region Barricade
	/// <summary>
	/// Indexed as chapter, then stage, then column name ("Barricade", "BarricadeBarrel",
	/// "BarricadeBomb" or "Trap"), then the integer read from that column.
	/// </summary>
	private Dictionary<int, Dictionary<int, Dictionary<string, int>>> mBarricadeInfoDictionary;

	/// <summary>
	/// Reads every Barricade_Table row and files its four numeric columns under that row's chapter
	/// and stage, creating the inner dictionaries the first time a chapter or stage appears.
	/// </summary>
	private void SetBarricadeInfo()
	{
		mBarricadeInfoDictionary = new Dictionary<int, Dictionary<int, Dictionary<string, int>>>();
		XmlNodeList xmlNodeList = XMLReader.LoadXMLSelectNode(LANVAREX.TablePath.InGameObjectTable + "Barricade_Table", "rows/row");

		int count = xmlNodeList.Count;

		// These strings are both the XML column names and the keys callers pass to
		// GetBarricadeDamage.
		string[] keyList = { "Barricade", "BarricadeBarrel", "BarricadeBomb", "Trap" };

		int keyCount = keyList.Length;

		for (int i = 0; i < count; i++)
		{
			XmlNode xmlNode = xmlNodeList[i];
			int chapter = Convert.ToInt32(XMLReader.InnerText(xmlNode, "Chapter"));
			int stage = Convert.ToInt32(XMLReader.InnerText(xmlNode, "Stage"));

			if (!(mBarricadeInfoDictionary.ContainsKey(chapter)))
			{
				mBarricadeInfoDictionary.Add(chapter, new Dictionary<int, Dictionary<string, int>>());
			}

			if (!(mBarricadeInfoDictionary[chapter].ContainsKey(stage)))
			{
				mBarricadeInfoDictionary[chapter].Add(stage, new Dictionary<string, int>());
			}

			for (int j = 0; j < keyCount; j++)
			{
				// When two rows share a chapter and stage, the first row's value for each column
				// is kept and later rows are skipped.
				if ((!mBarricadeInfoDictionary[chapter][stage].ContainsKey(keyList[j])))
				{
					mBarricadeInfoDictionary[chapter][stage].Add(keyList[j], Convert.ToInt32(XMLReader.InnerText(xmlNode, keyList[j])));
				}
			}
		}
	}



	/// <summary>
	/// The table is built on first read; after that the same dictionary is returned.
	/// </summary>
	public Dictionary<int, Dictionary<int, Dictionary<string, int>>> BarricadeInfoDictionary
	{
		get
		{
			if (mBarricadeInfoDictionary == null)
			{
				SetBarricadeInfo();
			}

			return mBarricadeInfoDictionary;
		}
	}


	/// <summary>
	/// Looks up the given column for the current Chapter and Stage. Any missing chapter, stage or
	/// key throws inside the try, and the catch turns that into 0.
	/// </summary>
	public int GetBarricadeDamage(string key)
	{
		try
		{
			return BarricadeInfoDictionary[Chapter][Stage][key];
		}
		catch
		{
			return 0;
		}
	}
	#endregion

	#region ItemSystem
	/// <summary>
	/// Item_CountTable rows keyed by their ID; miValue holds ID, ItemIndex and Count at positions
	/// 0, 1 and 2.
	/// </summary>
	private Dictionary<int, InGameItemGetProbability> mItemProbability;

	private Dictionary<int, InGameItemGetProbability> ItemProbability
	{
		get
		{
			if (mItemProbability == null)
			{
				mItemProbability = new Dictionary<int, InGameItemGetProbability>();
				XmlNodeList xmlNodeList = XMLReader.LoadXMLSelectNode(LANVAREX.TablePath.InGameObjectTable + "Item_CountTable", "rows/row");

				int count = xmlNodeList.Count;

				// The order here sets the miValue slots, so changing it moves which column lands
				// in which index.
				string[] keyList = { "ID", "ItemIndex", "Count" };

				int keyCount = keyList.Length;

				for (int i = 0; i < count; i++)
				{
					XmlNode xmlNode = xmlNodeList[i];
					InGameItemGetProbability info = new InGameItemGetProbability();

					info.mName = XMLReader.InnerText(xmlNode, "Name");
					for (int j = 0; j < keyCount; j++)
					{
						info.miValue[j] = Convert.ToInt32(XMLReader.InnerText(xmlNode, keyList[j]));
					}

					// Keyed by miValue[0], the ID column. A repeated ID makes Dictionary.Add throw
					// during loading.
					mItemProbability.Add(info.miValue[0], info);
				}
			}

			return mItemProbability;
		}
	}

	/// <summary>
	/// Maps a barricade name to weight→item-index lists, read from Barricade_Probability_Table. A
	/// single name can have several weights.
	/// </summary>
	private Dictionary<string, Dictionary<float, List<int>>> mProbabilityBarricade;

	public Dictionary<string, Dictionary<float, List<int>>> ProbabilityBarricade
	{
		get
		{
			if (mProbabilityBarricade == null)
			{
				mProbabilityBarricade = new Dictionary<string, Dictionary<float, List<int>>>();
				XmlNodeList xmlNodeList = XMLReader.LoadXMLSelectNode(LANVAREX.TablePath.InGameObjectTable + "Barricade_Probability_Table", "rows/row");
				int count = xmlNodeList.Count;

				for (int i = 0; i < count; i++)
				{
					XmlNode xmlNode = xmlNodeList[i];
					string barricadeName = XMLReader.InnerText(xmlNode, "Name");
					float probability = Convert.ToSingle(XMLReader.InnerText(xmlNode, "Probability"));
					string itemIndex = XMLReader.InnerText(xmlNode, "Item_Index");
					List<int> indexList = new List<int>();
					// Splits the Item_Index cell into integers that become keys into
					// ItemProbability.
					UtilManager.GetSplitToInt(itemIndex, indexList);

					if (!mProbabilityBarricade.ContainsKey(barricadeName))
					{
						mProbabilityBarricade[barricadeName] = new Dictionary<float, List<int>>();
					}

					// Within one name each Probability value must be unique, because
					// Dictionary.Add throws on a repeated weight.
					mProbabilityBarricade[barricadeName].Add(probability, indexList);
				}
			}

			return mProbabilityBarricade;
		}
	}


	/// <summary>
	/// Returns null for an empty name, an empty table or an unknown name. Otherwise it performs one
	/// weighted draw over that name's weights.
	/// </summary>
	public InGameItemGetProbability GetItemByDestroyBarricade(string BarricadeName)
	{
		if (UtilManager.StringNullCheck(BarricadeName) || ProbabilityBarricade.Count == 0 || (!ProbabilityBarricade.ContainsKey(BarricadeName)))
		{
			return null;
		}

		var target = ProbabilityBarricade[BarricadeName];
		// Rolls a value in the 0–100 range. Weights are added up in the dictionary's enumeration
		// order, and the first weight whose running total reaches the roll is chosen. Example:
		// weights 30 and 70 with a roll of 45 skip the first (30 < 45) and pick the second (100 ≥
		// 45).
		float result = UnityEngine.Random.value * 100f;
		float currentProbability = 0f;
		foreach (var key in target.Keys)
		{
			currentProbability += key;
			// An empty branch means "keep adding". Only the else branch picks a result.
			if (result > currentProbability)
			{
			}
			else
			{
				var indexList = target[key];
				// Chooses one index at random from the winning list and resolves it to its
				// Item_CountTable entry. Null is returned only when the weights add up to less
				// than the roll.
				int ResultValue = NGUIHelper.RandomListObject<int>(indexList);
				return ItemProbability[ResultValue];
			}
		}

		return null;
	}
	#endregion

	#region ItemData

	/// <summary>
	/// Both fields are filled together by setItemInfo: name → ID, and ID → ItemInfo.
	/// </summary>
	private Dictionary<string, int> mItemConversionKey;
	private Dictionary<int, ItemInfo> mItemData;


	/// <summary>
	/// Rebuilds both item maps from Item_Table. miValue[0] gets the ID column and miValue[1] the
	/// value column.
	/// </summary>
	private void setItemInfo()
	{
		mItemData = new Dictionary<int, ItemInfo>();
		mItemConversionKey = new Dictionary<string, int>();
		XmlNodeList xmlNodeList = XMLReader.LoadXMLSelectNode(LANVAREX.TablePath.InGameObjectTable + "Item_Table", "rows/row");
		int count = xmlNodeList.Count;

		string[] itemValueKeys = { "ID", "value" };

		int valueCount = itemValueKeys.Length;

		for (int i = 0; i < count; i++)
		{
			XmlNode xmlNode = xmlNodeList[i];

			ItemInfo info = new ItemInfo();

			info.mName = XMLReader.InnerText(xmlNode, "Name");

			for (int j = 0; j < valueCount; j++)
			{
				info.miValue[j] = Convert.ToInt32(XMLReader.InnerText(xmlNode, itemValueKeys[j]));
			}

			int id = info.miValue[0];

			// A repeated name or ID throws from Dictionary.Add, so names and IDs must each be
			// unique in the table.
			mItemConversionKey.Add(info.mName, id);
			mItemData.Add(id, info);
		}
	}


	/// <summary>
	/// Either this getter or ItemData triggers the shared load, and the load fills both fields.
	/// </summary>
	public Dictionary<string, int> ItemConversionKey
	{
		get
		{
			if (mItemConversionKey == null)
			{
				setItemInfo();
			}
			return mItemConversionKey;
		}
	}

	public Dictionary<int, ItemInfo> ItemData
	{
		get
		{
			if (mItemData == null)
			{
				setItemInfo();
			}
			return mItemData;
		}
	}

	/// <summary>
	/// Converts a name to its ID, then uses the int overload. An empty, unknown or missing name
	/// gives null.
	/// </summary>
	public ItemInfo GetItemInfo(string key)
	{
		if (UtilManager.StringNullCheck(key) || ItemConversionKey.Count == 0 || (!ItemConversionKey.ContainsKey(key)))
		{
			return null;
		}

		return GetItemInfo(ItemConversionKey[key]);
	}

	/// <summary>
	/// Returns null instead of throwing when the ID is absent.
	/// </summary>
	public ItemInfo GetItemInfo(int key)
	{
		if (ItemData.Count == 0 || (!ItemData.ContainsKey(key)))
		{
			return null;
		}

		return ItemData[key];
	}

	#endregion

	#region EquipItem
	/// <summary>
	/// Equipment name → ID. Filled only when a new ID first appears, so each ID keeps the name of
	/// its first row.
	/// </summary>
	private Dictionary<string, int> mEquipConversionKey;
	/// <summary>
	/// Equipment ID → level → info. Each row of an equipment table adds one level to its ID.
	/// </summary>
	private Dictionary<int, Dictionary<int, EquipItemInfo>> mEquipItemInfo;
	/// <summary>
	/// Lowercased table name (for example "weapon_joun") → every ID in that table, sorted
	/// ascending.
	/// </summary>
	private Dictionary<string, List<int>> mEquipTypeDictionary;
	/// <summary>
	/// For the non-weapon tables only, the list of IDs treated as owned. Initially it is every ID
	/// except 6000000 and 5000000, and AddHaveID and SubHaveID change it at runtime.
	/// </summary>
	private Dictionary<equipitemType, List<int>> mHaveEquipmentDictionary;

	/// <summary>
	/// Loads all five equipment tables in one pass and fills all four equipment fields. Whichever
	/// equipment getter is read first triggers the load for the rest. A table that loads as null is
	/// skipped entirely.
	/// </summary>
	private void SetEquipItemInfo()
	{
		mEquipConversionKey = new Dictionary<string, int>();
		mEquipItemInfo = new Dictionary<int, Dictionary<int, EquipItemInfo>>();
		mEquipTypeDictionary = new Dictionary<string, List<int>>();
		mHaveEquipmentDictionary = new Dictionary<equipitemType, List<int>>();
		DataManager DM = Singleton<DataManager>.instance;
		string[] keyList = { "Weapon_Joun", "Weapon_Kuwan", "Weapon_Jangbi", "Treasure", "Armor" };

		int count = keyList.Length;

		// These counts must match the members of EquipItemintValue, EquipItemBoolValue and
		// EquipItemReferenceDictionary, because each slot j reads the column named by enum member
		// j.
		int valueCount = 25;
		int boolcount = 2;
		int dictCount = 5;

		for (int i = 0; i < count; i++)
		{
			XmlNodeList xmlNodeList = XMLReader.LoadXMLSelectNode(string.Format("{0}{1}", LANVAREX.TablePath.EquipTable, keyList[i]), "rows/row");

			if (xmlNodeList == null)
			{
				continue;
			}

			int innerCount = xmlNodeList.Count;

			List<int> allItemList = new List<int>();

			List<int> haveItemList = new List<int>();

			for (int ii = 0; ii < innerCount; ii++)
			{
				XmlNode xmlNode = xmlNodeList[ii];

				EquipItemInfo info = new EquipItemInfo();
				info.ViewName = XMLReader.InnerText(xmlNode, "inGameName");
				info.name = XMLReader.InnerText(xmlNode, "Name");
				info.iconName = XMLReader.InnerText(xmlNode, "IconName");
				info.Grade = XMLReader.InnerText(xmlNode, "Grade");
				info.Armour_Value = Convert.ToSingle(XMLReader.InnerText(xmlNode, "Armour_Value"));
				info.Tresure_Value2 = Convert.ToSingle(XMLReader.InnerText(xmlNode, "Tresure_Value2"));
				// Fills miValue in enum order. For example, slot (int)EquipItemintValue.ID comes
				// from the column named "ID".
				for (int j = 0; j < valueCount; j++)
				{

					info.miValue[j] = Convert.ToInt32(XMLReader.InnerText(xmlNode, Enum.GetName(typeof(EquipItemInfo.EquipItemintValue), j)));
				}

				// Only the Treasure table has EffectName and the two bool columns. Other tables
				// leave these at their defaults.
				if (keyList[i].Contains("Treasure"))
				{
					info.EffectName = XMLReader.InnerText(xmlNode, "EffectName");
					for (int j = 0; j < boolcount; j++)
					{
						info.misValue[j] = Convert.ToBoolean(XMLReader.InnerText(xmlNode, Enum.GetName(typeof(EquipItemInfo.EquipItemBoolValue), j)));
					}
				}

				info.buyType = UtilManager.StringToEnum<EquipBuyType>(XMLReader.InnerText(xmlNode, "BuyType"));
				info.BuyValue = Convert.ToInt32(XMLReader.InnerText(xmlNode, "BuyVelue"));

				// For each reference column, a comma-separated list of value names is turned into
				// the matching numbers from this row.
				info.mStringDictionary = new Dictionary<string, List<float>>();
				for (int refectCount = 0; refectCount < dictCount; refectCount++)
				{
					string refKey = Enum.GetName(typeof(EquipItemInfo.EquipItemReferenceDictionary), refectCount);

					string refBaseData = XMLReader.InnerText(xmlNode, refKey);
					string[] refSplit = refBaseData.Split(',');
					int split = refSplit.Length;
					List<float> data = new List<float>();
					for (int j = 0; j < split; j++)
					{
						try
						{
							// Each token must be an EquipItemintValue member name; its miValue
							// entry is used. A token that fails to parse, or is out of range, adds
							// Armour_Value instead. For example, "ID,Foo" yields [ID value,
							// Armour_Value].
							int number = (int)Enum.Parse(typeof(EquipItemInfo.EquipItemintValue), refSplit[j]);
							data.Add(info.miValue[number]);
						}
						catch
						{
							data.Add(info.Armour_Value);
						}
					}

					info.mStringDictionary.Add(refKey, data);
				}

				// Rows sharing an ID become levels of the same item. A repeated level under one ID
				// throws from Add.
				int key = info.miValue[(int)EquipItemInfo.EquipItemintValue.ID];
				int Level = info.miValue[(int)EquipItemInfo.EquipItemintValue.Level];
				if (!mEquipItemInfo.ContainsKey(key))
				{
					mEquipConversionKey.Add(info.name, key);
					mEquipItemInfo[key] = new Dictionary<int, EquipItemInfo>();
					allItemList.Add(key);
					// Weapons never go on the owned list, and the two listed IDs are left off it
					// as well.
					if (!keyList[i].Contains("Weapon") && key != 6000000 && key != 5000000 )
					{
						haveItemList.Add( key);
					}
				}
				mEquipItemInfo[key].Add(Level, info);
			}

			// Only the full list is sorted here; the owned list keeps table order until AddHaveID
			// sorts it.
			allItemList.Sort();
			string typeString = keyList[i].ToLower();

			mEquipTypeDictionary.Add(typeString, allItemList);
			// The table name itself is parsed as an equipitemType, so only "Treasure" and "Armor"
			// produce entries here.
			if (!keyList[i].Contains("Weapon"))
			{
				mHaveEquipmentDictionary.Add(UtilManager.StringToEnum<equipitemType>(keyList[i]) ,haveItemList );
			}
		}
	}

	public Dictionary<string, int> EquipConversionKey
	{
		get
		{
			if (mEquipConversionKey == null)
			{
				SetEquipItemInfo();
			}
			return mEquipConversionKey;
		}
	}

	public Dictionary<int, Dictionary<int, EquipItemInfo>> EquipItemInfo_dic
	{
		get
		{
			if (mEquipItemInfo == null)
			{
				SetEquipItemInfo();
			}
			return mEquipItemInfo;
		}
	}

	public Dictionary<string, List<int>> EquipTypeDictionary
	{
		get
		{
			if (mEquipTypeDictionary == null)
			{
				SetEquipItemInfo();
			}

			return mEquipTypeDictionary;
		}
	}

	/// <summary>
	/// Non-public; it is reached through GetHaveIDList, AddHaveID and SubHaveID.
	/// </summary>
	Dictionary<equipitemType, List<int>> HaveEquipmentDictionary
	{
		get
		{
			if (mHaveEquipmentDictionary == null)
			{
				SetEquipItemInfo();
			}

			return mHaveEquipmentDictionary;
		}

	}

	/// <summary>
	/// Resolves the name to its ID, then looks up the requested level. Null is returned when the
	/// name is unknown.
	/// </summary>
	public EquipItemInfo GetEquipItemInfo(string key, int level)
	{
		if (UtilManager.StringNullCheck(key) || EquipConversionKey.Count == 0 || (!EquipConversionKey.ContainsKey(key)))
		{
			return null;
		}

		return GetEquipItemInfo(EquipConversionKey[key], level);
	}

	/// <summary>
	/// Two-step lookup by ID, then by level, returning null at either missing step. Level defaults
	/// to 1, the first level read for most rows.
	/// </summary>
	public EquipItemInfo GetEquipItemInfo(int key, int level = 1)
	{
		if (EquipItemInfo_dic.Count == 0 || (!EquipItemInfo_dic.ContainsKey(key)))
		{
			return null;
		}

		Dictionary<int, EquipItemInfo> levelInfo = EquipItemInfo_dic[key];

		if (levelInfo.Count == 0 || (!levelInfo.ContainsKey(level)))
		{
			return null;
		}


		return levelInfo[level];
	}

    /// <summary>
    /// Returns the owned-ID list only for keys that parse as equipitemType and have an entry.
    /// Anything else, including a parse failure caught below, returns null so GetIDList can fall
    /// back.
    /// </summary>
    List<int> GetHaveIDList(string key)
    {
        try
        {
            equipitemType haveType = UtilManager.StringToEnum<equipitemType>(key);
            if (HaveEquipmentDictionary.Count == 0 || (!HaveEquipmentDictionary.ContainsKey(haveType)))
            {
                return null;
            }
            return HaveEquipmentDictionary[haveType];
        }
        catch
        {
            return null;
        }
        
    }

    /// <summary>
    /// Type is inferred from the item: Armor when Armour_Value is positive, otherwise Treasure. The
    /// two IDs that were excluded at load time are ignored here too.
    /// </summary>
    public void AddHaveID(EquipItemInfo info)
    {
        if (info.miValue[0] == 6000000 || info.miValue[0] == 5000000)
        {
            return;
        }
        equipitemType type = equipitemType.Treasure;
        if (info.Armour_Value > 0)
        {
            type = equipitemType.Armor;
        }
        
        int id = info.miValue[0];
        if (!HaveEquipmentDictionary[type].Contains(id))
        {
            HaveEquipmentDictionary[type].Add(id);
            // Sorted after each insertion so the list is ascending from that point on.
            HaveEquipmentDictionary[type].Sort();
        }
    }

    /// <summary>
    /// Removes by ID from the given type's list. A null info or an unknown type does nothing.
    /// </summary>
    public void SubHaveID(equipitemType type, EquipItemInfo info)
    {
        if (info != null && HaveEquipmentDictionary.ContainsKey(type))
        {
            HaveEquipmentDictionary[type].Remove(info.miValue[0]);
        }
    }
	
	/// <summary>
	/// Tries the owned list first (for example "Armor"). Any other key is lowercased and looked up
	/// among the full per-table lists (for example "Weapon_Joun" → "weapon_joun"). Null is returned
	/// when neither matches.
	/// </summary>
	public List<int> GetIDList(string key)
	{
        List<int> list = GetHaveIDList(key);
        if (list != null)
        {
            return list;
        }

        key = key.ToLower();

        if (EquipTypeDictionary.Count == 0 || (!EquipTypeDictionary.ContainsKey(key)))
        {
            return null;
        }

        return EquipTypeDictionary[key];
	}

	/// <summary>
	/// Reverse lookup from ID to name by scanning every name. It returns the first name mapped to
	/// the ID, or an empty string.
	/// </summary>
	public string GetEquipItemName(int id)
	{
		if (EquipConversionKey.Count == 0 || (!EquipConversionKey.ContainsValue(id)))
		{
			return string.Empty;
		}

		foreach (var key in EquipConversionKey.Keys)
		{
			var value = EquipConversionKey[key];
			if (value.CompareTo(id) == 0)
			{
				return key;
			}
		}

		return string.Empty;
	}

	#endregion

	#region DrawingItem
	/// <summary>
	/// Gacha ID → weight → equipment IDs. Built from the four Gacha_ tables in CommonTable.
	/// </summary>
	private Dictionary<int, Dictionary<float, List<int>>> mProbabilityDrawingDictionary;

	private Dictionary<int, Dictionary<float, List<int>>> ProbabilityDrawingDictionary
	{
		get
		{
			if (mProbabilityDrawingDictionary == null)
			{
				mProbabilityDrawingDictionary = new Dictionary<int, Dictionary<float, List<int>>>();
				string[] keyList = { "Card_Normal", "Card_High" , "Armor_Normal", "Armor_High" };
				int count = keyList.Length;

				for (int i = 0; i < count; i++)
				{
					// A null table is skipped, so its gacha ID is simply absent.
					XmlNodeList xmlNodeList = XMLReader.LoadXMLSelectNode(string.Format("{0}Gacha_{1}", LANVAREX.TablePath.CommonTable, keyList[i]), "rows/row");

					if (xmlNodeList == null)
					{
						continue;
					}
					Dictionary<float, List<int>> subDictionary = new Dictionary<float, List<int>>();

					int innerCount = xmlNodeList.Count;
					// The whole table is stored under the ID from its first row. Rows after the
					// first are not checked for a different ID.
					int ID = Convert.ToInt32( XMLReader.InnerText(xmlNodeList[0], "ID") );


					for (int j = 0; j < innerCount; j++)
					{
						XmlNode xmlNode = xmlNodeList[j];
						float probability = Convert.ToSingle(XMLReader.InnerText(xmlNode, "Probability"));
						string itemIndex = XMLReader.InnerText(xmlNode, "Item_Index");
						List<int> intList = new List<int>();
						UtilManager.GetSplitToInt(itemIndex, intList);

						// Duplicate weights are merged by AddProbability instead of throwing.
						AddProbability(subDictionary, probability, intList);
					}

					mProbabilityDrawingDictionary.Add(ID, subDictionary);
				}
			}
			return mProbabilityDrawingDictionary;
		}
	}

	/// <summary>
	/// Adds a weight entry. If the weight already exists, the old list is appended to the new one,
	/// the old key is removed, and the merged list is inserted at double the weight. This repeats
	/// as needed, so the total weight stays the same. Example: existing 10→[1,2] plus 10→[3]
	/// becomes 20→[3,1,2]; if 20 is already present, the result is 40.
	/// </summary>
	static void AddProbability(Dictionary<float, List<int>> subDictionary, float fProbability, List<int> itemIntList)
	{
		if (subDictionary.ContainsKey(fProbability))
		{
			itemIntList.AddRange(subDictionary[fProbability]);
			subDictionary.Remove(fProbability);
			AddProbability(subDictionary, fProbability * 2f, itemIntList);
		}
		else
		{
			subDictionary.Add(fProbability, itemIntList);
		}
	}

	/// <summary>
	/// Returns null for an unknown gacha ID. Otherwise it draws one weighted entry and grants the
	/// equipment through GetAddEquipItem.
	/// </summary>
	public EquipItemInfo EquipGachaResult(int key)
	{

		if (ProbabilityDrawingDictionary == null || ProbabilityDrawingDictionary.Count == 0 || (!ProbabilityDrawingDictionary.ContainsKey(key)))
		{
			return null;
		}



		float result = UnityEngine.Random.value * 100f;
		float currentProbability = 0f;

		var target = ProbabilityDrawingDictionary[key];

		foreach (var itemKey in target.Keys)
		{
			currentProbability += itemKey;

			// Strict comparison: the running total must exceed the roll. With weights 20 and 80, a
			// roll of 20.0 picks the second entry. If the weights add up to less than the roll,
			// nothing is chosen and the method returns null.
			if (result < currentProbability)
			{
				List<int> idList = target[itemKey];
				// Each ID in the chosen list is equally likely. Range with ints excludes the upper
				// bound.
				int idIndex = UnityEngine.Random.Range(0, idList.Count);
				int resultID = idList[idIndex];
				return GetAddEquipItem(resultID);
			}
		}


		return null;
	}

	/// <summary>
	/// Grants equipment by ID using the saved level under DataKey.Level formatted with the item
	/// name. At level 0 it saves 1, marks the item owned and returns level 1. Below max level it
	/// levels up and returns the next level's info. At max level it returns the current level's
	/// info.
	/// </summary>
	public EquipItemInfo GetAddEquipItem( int id)
	{

		EquipItemInfo addInfo = GetEquipItemInfo(id, 1);

		if (addInfo == null)
		{
			return null;
		}

		// A missing key reads as 0, so an item never granted before takes the first-time branch.
		int Level = GetIntData( string.Format( DataKey.Level ,  addInfo.name ));



		if (Level == 0)
		{
			SaveData(string.Format(DataKey.Level ,addInfo.name ), 1);
            AddHaveID(addInfo);
			return addInfo;
		}

		// Compared against the level-1 row's MaxLevel value. The level-up call gets the type
		// inferred from Armour_Value in the same way as AddHaveID.
		if (Level != addInfo.miValue[(int)EquipItemInfo.EquipItemintValue.MaxLevel])
		{
			Singleton<EquipItemManager>.instance.LevelUPEquipItem(addInfo.Armour_Value > 0?  equipitemType.Armor : equipitemType.Treasure , addInfo,  true, Level);
			return GetEquipItemInfo( id , Level + 1 );
		}

		return GetEquipItemInfo(id, Level);
	}
	#endregion

	#region TextTable

	/// <summary>
	/// Text ID → display string, merged from five text tables in a single ID space.
	/// </summary>
	private Dictionary<int, string> mTextDictionary;



	/// <summary>
	/// Loads each table in order. When an ID appears again in a later row or table, Add throws, the
	/// pair is logged as a warning, and the first text is kept.
	/// </summary>
	public Dictionary<int, string> textDictionary
	{
		get
		{
			if (mTextDictionary == null)
			{
				mTextDictionary = new Dictionary<int, string>();

				string[] keyList = { "Treasure", "Weapon", "Armor", "System", "Tuto"};


				int count = keyList.Length;

				for (int i = 0; i < count; i++)
				{
					XmlNodeList xmlNodeList = XMLReader.LoadXMLSelectNode(string.Format("{0}{1}_Han_Text", LANVAREX.TablePath.TextTable, keyList[i]), "rows/row");

					int innerCount = xmlNodeList.Count;

					for (int j = 0; j < innerCount; j++)
					{
						XmlNode xmlNode = xmlNodeList[j];
						int key = Convert.ToInt32(XMLReader.InnerText(xmlNode, "ID"));
						string hanText = XMLReader.InnerText(xmlNode, "HanText");
						try
						{
							mTextDictionary.Add(key, hanText);
						}
						catch
						{
							Debug.LogWarning(string.Format("{0} : {1}", key, hanText));
						}
					}
				}
			}
			return mTextDictionary;
		}
	}


	/// <summary>
	/// The key must be numeric text, since Convert.ToInt32 throws on anything else.
	/// </summary>
	public string GetText(string key)
	{
		return GetText(Convert.ToInt32(key));
	}

	/// <summary>
	/// Returns an empty string for an unknown ID or blank text.
	/// </summary>
	public string GetText(int key)
	{

		if (textDictionary.Count == 0 || (!textDictionary.ContainsKey(key)))
		{
			return string.Empty;
		}
		string result = textDictionary[key];

		if (UtilManager.StringNullCheck(result))
		{
			return string.Empty;
		}

		// The tables store line breaks as the two characters backslash and n. These are converted
		// to real newlines for display.
		return result.Replace("\\n", "\n");
	}

	#endregion

	#region NewTutorial

	/// <summary>
	/// Tutorial steps in table order. currentTutorialIndex is a position in this list, not a step
	/// ID.
	/// </summary>
	List<NewTutorialInfo> newTutorialList;

	public List<NewTutorialInfo> GETNewTutorialList
	{
		get
		{
			if (newTutorialList == null)
			{
				// Each row gives exactly one entry in TextIDList and one in TextIDFromIgnoreList.
				// The split columns fill their lists through UtilManager.
				newTutorialList = new List<NewTutorialInfo>();
				XmlNodeList xmlNodeList = XMLReader.LoadXMLSelectNode(string.Format("{0}Tutorial_Table", LANVAREX.TablePath.CommonTable), "rows/row");

				int innerCount = xmlNodeList.Count;
				for (int j = 0; j < innerCount; j++)
				{
					XmlNode xmlNode = xmlNodeList[j];
					int key = Convert.ToInt32(XMLReader.InnerText(xmlNode, "ID"));
					NewTutorialInfo info = new NewTutorialInfo(key);

					string textSplitValue = XMLReader.InnerText(xmlNode, "Tuto_Text");
					info.TextIDList.Add(Convert.ToInt32(textSplitValue));
					info.fadeInTime = Convert.ToSingle(XMLReader.InnerText(xmlNode, "FadeIn_Time"));
					info.fadeInAfterWaitTime = Convert.ToSingle(XMLReader.InnerText(xmlNode, "FadeIn_AfterWaitTime"));
					info.fadeOutTime = Convert.ToSingle(XMLReader.InnerText(xmlNode, "FadeOut_Time"));
					info.fadeOutAfterWaitTime = Convert.ToSingle(XMLReader.InnerText(xmlNode, "FadeOut_AfterWaitTime"));
					string IgnoreTextValue = XMLReader.InnerText(xmlNode, "IgnoreText");
					info.TextIDFromIgnoreList.Add(Convert.ToInt32(IgnoreTextValue));
					string SummonEventValue = XMLReader.InnerText(xmlNode, "SummonEvent");
					UtilManager.GetSplitToString(SummonEventValue, info.SummonEventList);
					string StopStateEventValue = XMLReader.InnerText(xmlNode, "StopStateEventTime");
					UtilManager.GetSplitToString(StopStateEventValue, info.StopStateTimeList);
					info.EventTrigger = XMLReader.InnerText(xmlNode, "EventTrigger");
					string StopButtonValue = XMLReader.InnerText(xmlNode, "StopButton");
					UtilManager.GetSplitToString(StopButtonValue, info.StopButton);
					info.TextStop = XMLReader.InnerText(xmlNode, "TextStop");
					info.ButtonRelease = XMLReader.InnerText(xmlNode, "ReleaseBtn");
					newTutorialList.Add(info);
				}
			}
			return newTutorialList;
		}

	}

	/// <summary>
	/// Forces the tutorial table to load by reading the property; the returned list is not used
	/// here.
	/// </summary>
	public void GetNewTutorialInit()
	{
		List<NewTutorialInfo> newList = GETNewTutorialList;

	}

	/// <summary>
	/// Shared cursor read by every tutorial accessor below. The stop-button and stop-time cursors
	/// are relative to the step it points at.
	/// </summary>
	int currentTutorialIndex = 0;

	public int GetNewTutorialCurrentIndex()
	{
		return currentTutorialIndex;
	}

	public void SetNewTutorialIndex(int index)
	{
		currentTutorialIndex = index;
	}

    /// <summary>
    /// Returns the type's default value when the list is empty or the cursor is past the end,
    /// rather than throwing.
    /// </summary>
    public LANVAREX.NewTutorialInfo GetNewTutorialInfo()
	{
		if (GETNewTutorialList == null || GETNewTutorialList.Count == 0 || GETNewTutorialList.Count <= currentTutorialIndex)
		{
            return default(LANVAREX.NewTutorialInfo);
		}
		return GETNewTutorialList[currentTutorialIndex];
	}

	/// <summary>
	/// Moves to the next step, except at 35, where it jumps straight to 46 so entries 36–45 are
	/// skipped by this method.
	/// </summary>
	public void TutorialCounterAdd()
	{
		if (currentTutorialIndex == 35)
		{
			currentTutorialIndex = 46;
		}
		else
		{
			currentTutorialIndex++;
		}
	}

	#region StopButton
	/// <summary>
	/// Cursor into the current step's StopButton list. It is reset by the Init method or when the
	/// list runs out.
	/// </summary>
	int stopBtnIndex = 0;

	public void GetNewTutorialStopBtnCountInit()
	{
		stopBtnIndex = 0;
	}

	/// <summary>
	/// Returns the next stop-button name and advances the cursor. The while loop breaks after one
	/// pass, so it acts as a single check. Past the end it returns an empty string and resets the
	/// cursor to 0, so a step with "a","b" yields "a", "b", "", then "a" again. An empty entry also
	/// resets the cursor.
	/// </summary>
	public string GetNewTutorialStopBtnName()
	{
		string stopBtnName = string.Empty;

		while (stopBtnIndex < GETNewTutorialList[currentTutorialIndex].StopButton.Count)
		{
			stopBtnName = GETNewTutorialList[currentTutorialIndex].StopButton[stopBtnIndex];
			stopBtnIndex++;
			break;
		}
		if (stopBtnName == string.Empty)
		{
			stopBtnIndex = 0;
		}
		return stopBtnName;
	}

	/// <summary>
	/// Peeks at the entry under the cursor without moving it. Right after GetNewTutorialStopBtnName
	/// returns "a", this returns the following entry. Out of range gives an empty string.
	/// </summary>
	public string GetNewTutorialStopBtnNotCount()
	{
		try
		{
            NewTutorialInfo info = GETNewTutorialList[currentTutorialIndex];
			return info.StopButton[stopBtnIndex];
		}
		catch
		{
			return string.Empty;
		}
	}

	#endregion

	#region StopStateTime

	/// <summary>
	/// Cursor into the current step's StopStateTimeList. It follows the same cycle as stopBtnIndex
	/// but separately.
	/// </summary>
	int stopStateTimeIndex = 0;

	public void GetNewTutorialStopStateTimeCountInit()
	{
		stopStateTimeIndex = 0;
	}

	/// <summary>
	/// Same cycling as GetNewTutorialStopBtnName: returns the next entry and advances, and returns
	/// an empty string with a reset to 0 after the last entry.
	/// </summary>
	public string GetNewTutorialStopStateTime()
	{
		string stopStateTime = string.Empty;

		while (stopStateTimeIndex < GETNewTutorialList[currentTutorialIndex].StopStateTimeList.Count)
		{
			stopStateTime = GETNewTutorialList[currentTutorialIndex].StopStateTimeList[stopStateTimeIndex];
			stopStateTimeIndex++;
			break;
		}
		if (stopStateTime == string.Empty)
		{
			stopStateTimeIndex = 0;
		}
		return stopStateTime;
	}

	/// <summary>
	/// Non-advancing read at the cursor. Any out-of-range index is caught and returns an empty
	/// string.
	/// </summary>
	public string GetNewTutorialStopStateTimeNotCount()
	{
		try
		{
			NewTutorialInfo info = GETNewTutorialList[currentTutorialIndex];
			return info.StopStateTimeList[stopStateTimeIndex];
		}
		catch
		{
			return string.Empty;
		}
	}
	#endregion

	#region TextForm

	/// <summary>
	/// Each step has exactly one text ID, stored at index 0.
	/// </summary>
	public int GetNewTutorialTextInfo()
	{
		int TextId = GETNewTutorialList[currentTutorialIndex].TextIDList[0];
		return TextId;
	}

	/// <summary>
	/// A nonzero IgnoreText value means true. A 0 or a blank cell that converts to 0 means false.
	/// </summary>
	public bool GetNewTutorialIgnoreText()
	{
		NewTutorialInfo info = GETNewTutorialList[currentTutorialIndex];
		int textId = info.TextIDFromIgnoreList[0];
		if (textId != 0)
		{
			return true;
		}
		return false;
	}
	#endregion
	#endregion

	#region StageTable

	/// <summary>
	/// Chapter → stage → StageInfo from Stage_Table.
	/// </summary>
	private Dictionary<int, Dictionary<int, StageInfo>> m_StageDictionary;


	public Dictionary<int, Dictionary<int, StageInfo>> StageDictionary
	{
		get
		{
			if (m_StageDictionary == null)
			{
				m_StageDictionary = new Dictionary<int, Dictionary<int, StageInfo>>();
				XmlNodeList xmlNodeList = XMLReader.LoadXMLSelectNode(LANVAREX.TablePath.CommonTable + "Stage_Table", "rows/row");
				int count = xmlNodeList.Count;
				// Columns Star1Exp to Star3Exp fill StarExp, and Boss_Reward1/Probability1 and
				// Boss_Reward2/Probability2 fill the two reward slots.
				int starCount = 3;

				int rewardCount = 2;

				for (int i = 0; i < count; i++)
				{
					XmlNode xmlNode = xmlNodeList[i];
                    LANVAREX.StageInfo info = new StageInfo();
					int chapter = Convert.ToInt32(XMLReader.InnerText(xmlNode, "Chapter"));
					int stage = Convert.ToInt32(XMLReader.InnerText(xmlNode, "Stage"));
					info.StarExp = new int[starCount];
					for (int j = 0; j < starCount; j++)
					{
						info.StarExp[j] = Convert.ToInt32(XMLReader.InnerText(xmlNode, string.Format("Star{0}Exp", j + 1)));
					}
					info.ClearExp = Convert.ToInt32(XMLReader.InnerText(xmlNode, "ClearExp"));
					info.FailExp = Convert.ToInt32(XMLReader.InnerText(xmlNode, "FailExp"));
					info.Mandu = Convert.ToInt32(XMLReader.InnerText(xmlNode, "Mandu"));
					info.OpenLevel = Convert.ToInt32(XMLReader.InnerText(xmlNode, "OpenLevel"));
                    info.MapType = UtilManager.StringToEnum<LANVAREX.StageSelectType>(XMLReader.InnerText(xmlNode, "MapType"));
                    info.BonusType = UtilManager.StringToEnum<LANVAREX.BonusSelectType>(XMLReader.InnerText(xmlNode, "EventType"));
					info.SummonNumber = Convert.ToInt32(XMLReader.InnerText(xmlNode, "SummonNumber"));
					info.BaseRewardID = Convert.ToInt32(XMLReader.InnerText(xmlNode, "ClearReward"));
                    info.prohibitionButtonInfo = Convert.ToString(XMLReader.InnerText(xmlNode, "ButtonInfo"));
                    info.Life_Cost_Coin = Convert.ToInt32(XMLReader.InnerText(xmlNode, "Life_Cost_Coin"));
                    info.Life_Cost_Jewel = Convert.ToInt32(XMLReader.InnerText(xmlNode, "Life_Cost_Jewel"));
                    info.Life_Cost_Add = Convert.ToInt32(XMLReader.InnerText(xmlNode, "Life_Cost_Add"));
                    info.Life_Cost_Max = Convert.ToInt32(XMLReader.InnerText(xmlNode, "Life_Cost_Max"));
					info.ProbabilityReward = new List<RewardInfo>();
					for (int r = 0; r < rewardCount; r++ )
					{
						RewardInfo rewardInfo = new RewardInfo();
						rewardInfo.ItemID = Convert.ToInt32(XMLReader.InnerText(xmlNode, string.Format("Boss_Reward{0}", r + 1)));
						rewardInfo.Probability = Convert.ToSingle(XMLReader.InnerText(xmlNode, string.Format("Probability{0}", r + 1)));
						info.ProbabilityReward.Add(rewardInfo);
					}

					if (!m_StageDictionary.ContainsKey(chapter))
					{
						m_StageDictionary.Add(chapter, new Dictionary<int, StageInfo>());
					}

					// When a chapter and stage repeat, the first row is kept and later ones are
					// ignored.
					if (!m_StageDictionary[chapter].ContainsKey(stage))
					{
						m_StageDictionary[chapter].Add(stage, info);
					}
				}
			}
			return m_StageDictionary;
		}
	}

	/// <summary>
	/// Looks up the stage selected by the shared Chapter and Stage fields. Null is returned when
	/// either is not in the table.
	/// </summary>
	public LANVAREX.StageInfo? CurrentStageInfo()
	{
		return GetStageInfo(Chapter, Stage);
	}

    public LANVAREX.StageInfo? GetStageInfo(int chapter, int stage)
	{
		if (StageDictionary == null || (!StageDictionary.ContainsKey(chapter))|| (!StageDictionary[chapter].ContainsKey(stage)))
		{
			return null;
		}
		return StageDictionary[chapter][stage];
	}

	/// <summary>
	/// Draws one boss reward from the stage's two weighted slots. The result is 0 when no slot
	/// wins.
	/// </summary>
	public int GetStageRewardID(LANVAREX.StageInfo info)
	{
		List<RewardInfo> list = info.ProbabilityReward;

		return GetRewardID(list);
	}

	/// <summary>
	/// Shared weighted draw: rolls 0–100 and walks the list in order with a running total. Example:
	/// weights 20 and 30 with a roll of 35 give the second item, since 35 &lt; 50. A roll of 60
	/// gives 0 because the weights only reach 50.
	/// </summary>
	private int GetRewardID(List<RewardInfo> list)
	{
		float currentProbability = 0f;
		float result = UnityEngine.Random.value * 100f;
		int count = list.Count;
		for (int i = 0; i < count; i++)
		{
			currentProbability += list[i].Probability;
			if (result < currentProbability)
			{
				return list[i].ItemID;
			}
		}
		return 0;
	}

	#endregion

	#region Reward

	/// <summary>
	/// Reward ID → reward info from UserItem_Table. The first row for an ID is kept.
	/// </summary>
	private Dictionary<int, RewardItemInfo> m_RewardItemInfoDictionary;
	public Dictionary<int, RewardItemInfo> RewardItemInfoDictionary
	{
		get
		{
			if (m_RewardItemInfoDictionary == null)
			{
				m_RewardItemInfoDictionary = new Dictionary<int, RewardItemInfo>();
				XmlNodeList xmlNodeList = XMLReader.LoadXMLSelectNode(LANVAREX.TablePath.CompensationTable + "UserItem_Table", "rows/row");
				int count = xmlNodeList.Count;
				for (int i = 0; i < count; i++)
				{
					XmlNode xmlNode = xmlNodeList[i];
					int ID = Convert.ToInt32(XMLReader.InnerText(xmlNode, "ID"));
					RewardItemInfo info = new RewardItemInfo();
                    info.itemType = UtilManager.StringToEnum<RewardItemType>(XMLReader.InnerText(xmlNode, "Type"));
					info.ItemCount = Convert.ToInt32(XMLReader.InnerText(xmlNode, "Value"));
					info.IconName = XMLReader.InnerText(xmlNode, "Icon");

					if (!m_RewardItemInfoDictionary.ContainsKey(ID))
					{
						m_RewardItemInfoDictionary.Add(ID, info);
					}
				}
			}
			return m_RewardItemInfoDictionary;
		}
	}


	/// <summary>
	/// Returns the type's default value for an unknown ID.
	/// </summary>
	public RewardItemInfo GetRewardItemInfo(int id)
	{
		if ((RewardItemInfoDictionary == null) || (RewardItemInfoDictionary.Count == 0) || (!RewardItemInfoDictionary.ContainsKey(id)))
		{
			return default(RewardItemInfo);
		}

		return RewardItemInfoDictionary[id];
	}

	#endregion

	#region LevelTable

	/// <summary>
	/// Level rows in table order. Each Exp value is the experience needed to pass that level, not a
	/// running total.
	/// </summary>
	private List<UserLevelInfo> m_UserLevelInfoList;

	public List<UserLevelInfo> UserLevelInfoList
	{
		get
		{
			if (m_UserLevelInfoList == null)
			{
				m_UserLevelInfoList = new List<UserLevelInfo>();
				XmlNodeList xmlNodeList = XMLReader.LoadXMLSelectNode(LANVAREX.TablePath.CommonTable + "UserLevel_Table", "rows/row");
				int count = xmlNodeList.Count;
				for (int i = 0; i < count; i++)
				{
					XmlNode xmlNode = xmlNodeList[i];
					UserLevelInfo info = new UserLevelInfo();
					info.Level = Convert.ToInt32(XMLReader.InnerText(xmlNode, "Level"));
					info.MaxMandu = Convert.ToInt32(XMLReader.InnerText(xmlNode, "ManduMax"));
					info.Exp = Convert.ToInt32(XMLReader.InnerText(xmlNode, "LevelupExp"));
					// A row equal in Level, MaxMandu and Exp to one already added is skipped.
					if (!m_UserLevelInfoList.Contains(info))
					{
						m_UserLevelInfoList.Add(info);
					}
				}
			}
			return m_UserLevelInfoList;
		}
	}

	/// <summary>
	/// Converts total experience into a level. It subtracts each level's Exp in turn until the
	/// remainder is below the next requirement, and leaves that remainder in exp. Example: Exp 100,
	/// 200, 300 with exp 250 gives the second row and exp 150.
	/// </summary>
	public UserLevelInfo? GetLevel(ref int exp)
	{
		if (UserLevelInfoList == null || UserLevelInfoList.Count == 0)
		{
			return null;
		}

		int count = UserLevelInfoList.Count;
		UserLevelInfo? result = null;
		for (int i = 0; i < count; i++)
		{
			result = UserLevelInfoList[i];
			UserLevelInfo info = result.Value;
			if (info.Exp > exp)
			{
				return result;
			}
			exp -= info.Exp;
		}
		// When exp covers every row, the last row is returned and exp holds whatever is left after
		// all the subtractions.
		return result;
	}
	#endregion

	#region CompensationDictionary

	 /// <summary>
	 /// Game mode → condition value → compensation. Filled from Combo_Table and
	 /// Infinity_Kill_Table.
	 /// </summary>
	 private Dictionary<GameMode, Dictionary<int, CompensationAct>> m_CompensationActDictionary;

	 public Dictionary<GameMode, Dictionary<int, CompensationAct>> CompensationActDictionary
	{
		get
		{
			if (m_CompensationActDictionary == null)
			{
				m_CompensationActDictionary = new Dictionary<GameMode, Dictionary<int, CompensationAct>>();
				string[] keyList = { "Combo_Table", "Infinity_Kill_Table" };

				int count = keyList.Length;

				for (int k = 0; k < count; k++)
				{
					XmlNodeList xmlNodeList = XMLReader.LoadXMLSelectNode( LANVAREX.TablePath.CompensationTable + keyList[k], "rows/row");

					// The mode comes from the table's position in keyList: Combo_Table maps to
					// (GameMode)0 and Infinity_Kill_Table to (GameMode)1, so the array order must
					// match the enum.
					GameMode result = (GameMode)k;

					if (!m_CompensationActDictionary.ContainsKey(result))
					{
						m_CompensationActDictionary.Add(result, new Dictionary<int, CompensationAct>());
					}

					int innerCount = xmlNodeList.Count;
					for (int i = 0; i < innerCount; i++)
					{
						XmlNode xmlNode = xmlNodeList[i];
						int key = Convert.ToInt32(XMLReader.InnerText(xmlNode, "Condition"));
						CompensationAct info = new CompensationAct();
						info.typeList = new List<CompensationType>();
						string CompensationTypeString = XMLReader.InnerText(xmlNode, "Type");
						UtilManager.GetSplitToEnum<CompensationType>(CompensationTypeString, info.typeList);
						
						
						
						info.CompensationValue = key;

						// Condition is both the key and CompensationValue. The first row for a
						// condition is kept.
						if (!m_CompensationActDictionary[result].ContainsKey(key))
						{
							m_CompensationActDictionary[result].Add(key, info);
						}

					}
				}

			}
			return m_CompensationActDictionary;
		}
	}


	/// <summary>
	/// Returns the conditions for the mode stored in GETGameMode, or null if that mode has none.
	/// </summary>
	public Dictionary<int, CompensationAct> GetCompensationDictionary()
	{
		GameMode mode = Singleton<DataManager>.instance.GETGameMode;

		if (CompensationActDictionary == null || CompensationActDictionary.Count == 0 || (!CompensationActDictionary.ContainsKey(mode)))
		{
			return null;
		}

		return m_CompensationActDictionary[mode];
	}
	#endregion

	#region InfinityPool
	/// <summary>
	/// Infinity stage number → monster name list and effect name. The first row per stage is kept.
	/// </summary>
	private Dictionary<int, InfinityPoolInfo> m_InfinityPoolInfoDictionary;

	public Dictionary<int, InfinityPoolInfo> InfinityPoolInfoDictionary
	{
		get
		{
			if (m_InfinityPoolInfoDictionary == null)
			{
				m_InfinityPoolInfoDictionary = new Dictionary<int, InfinityPoolInfo>();
				XmlNodeList xmlNodeList = XMLReader.LoadXMLSelectNode(LANVAREX.TablePath.CommonTable + "InfinityPoolTable", "rows/row");
				int count = xmlNodeList.Count;
				for (int i = 0; i < count; i++)
				{
					XmlNode xmlNode = xmlNodeList[i];
					InfinityPoolInfo info = new InfinityPoolInfo();
					int level = Convert.ToInt32(XMLReader.InnerText(xmlNode, "Stage"));
					info.MonsterNameList = new List<string>();
					string key = XMLReader.InnerText(xmlNode, "MonsterName");
					UtilManager.GetSplitToString(key, info.MonsterNameList);
					info.EffectName = XMLReader.InnerText(xmlNode, "EffectName");
					if (!m_InfinityPoolInfoDictionary.ContainsKey(level))
					{
						m_InfinityPoolInfoDictionary.Add(level, info);
					}
				}
			}
			return m_InfinityPoolInfoDictionary;
		}
	}

	/// <summary>
	/// Kill-count ranges, each with three weighted rewards (Item1–3 and Probability1–3), in table
	/// order.
	/// </summary>
	private List<InfinityRewardInfo> m_InfinityRewardInfoList;
	public List<InfinityRewardInfo> InfinityRewardInfoList
	{
		get
		{
			if (m_InfinityRewardInfoList == null)
			{
				m_InfinityRewardInfoList = new List<InfinityRewardInfo>();
				XmlNodeList xmlNodeList = XMLReader.LoadXMLSelectNode(LANVAREX.TablePath.CompensationTable + "Infinity_Result_Table", "rows/row");
				int count = xmlNodeList.Count;

				int maxRewardCount = 3;
				for (int i = 0; i < count; i++)
				{
					XmlNode xmlNode = xmlNodeList[i];
					InfinityRewardInfo info = new InfinityRewardInfo();
					info.MinKill = Convert.ToInt32(XMLReader.InnerText(xmlNode, "Start_Kill"));
					info.MaxKill = Convert.ToInt32(XMLReader.InnerText(xmlNode, "End_Kill"));
					info.ProbabilityReward = new List<RewardInfo>();
					for (int j = 0; j < maxRewardCount; j++ )
					{
						RewardInfo rewardInfo = new RewardInfo();
						rewardInfo.ItemID = Convert.ToInt32(XMLReader.InnerText(xmlNode, string.Format("Item{0}", j + 1)));
						rewardInfo.Probability = Convert.ToSingle(XMLReader.InnerText(xmlNode, string.Format("Probability{0}", j + 1)));
						info.ProbabilityReward.Add(rewardInfo);
					}
					

					m_InfinityRewardInfoList.Add(info);
				}

			}
			return m_InfinityRewardInfoList;
		}
	}

    public LANVAREX.GameMode GETGameMode
    {
        get;
        set;
    }

	/// <summary>
	/// Finds the first range whose inclusive bounds contain the player manager's RushCount and
	/// draws from its rewards.
	/// </summary>
	public int GetInfinityRewardItemID()
	{
		int rushCount = Immortal<InGamePlayManager>.instance.RushCount;
		int maxCount = InfinityRewardInfoList.Count;
		for (int i = 0; i < maxCount; i++ )
		{
			InfinityRewardInfo info = InfinityRewardInfoList[i];
			if (info.MinKill <= rushCount && info.MaxKill >= rushCount)
			{
				return GetRewardID(info.ProbabilityReward);
			}
		}
		// Counts outside every range fall back to the last row's rewards.
		return GetRewardID(InfinityRewardInfoList[maxCount - 1].ProbabilityReward);
	}
	#endregion

	#region RegistData

	/// <summary>
	/// Save and load overloads over CryptoPrefs. Getters return 0, 0f or an empty string for a key
	/// that is not stored.
	/// </summary>
	public void SaveData(string key, float saveValue)
	{
		CryptoPrefs.SetFloat(key, saveValue);
	}


	public void SaveData(string key, int saveValue)
	{

		CryptoPrefs.SetInt(key, saveValue);
	}

	public void SaveData(string key, string saveValue)
	{
		CryptoPrefs.SetString(key, saveValue);
	}

	/// <summary>
	/// Bools are stored as their ToString text and read back by GetBoolData through
	/// Convert.ToBoolean.
	/// </summary>
	public void SaveData(string key, bool saveValue)
	{

		CryptoPrefs.SetString(key, saveValue.ToString());
	}

	/// <summary>
	/// A missing or blank value means false.
	/// </summary>
	public bool GetBoolData(string key)
	{
		string result = GetStringData(key);
		if (UtilManager.StringNullCheck(result))
		{
			return false;
		}

		return Convert.ToBoolean(result);
	}

	public string GetStringData(string key)
	{
		return CryptoPrefs.GetString(key, string.Empty);
	}

	public int GetIntData(string key)
	{
		return CryptoPrefs.GetInt(key, 0);
	}

    public void SetIntData(string key, int value)
    {
        CryptoPrefs.SetInt(key, value);
    }

	public float GetFloatData(string key)
	{
		return CryptoPrefs.GetFloat(key, 0);
	}

	public void DeleteRegistKey(string key)
	{
		CryptoPrefs.DeleteKey(key);
	} 

	public void AllRegistDestroy()
	{
		CryptoPrefs.DeleteAll();
	}


	/// <summary>
	/// Takes intValue from the stored number only if there is enough. Example: stored 50 minus 30
	/// saves 20 and returns true.
	/// </summary>
	public bool SubIntData(string key, int intValue)
	{
		int result = GetIntData(key);
		// When there is not enough, the stored value is left unchanged, the key is passed to
		// CommandManager.Excute, and the method returns false.
		if (result < intValue)
		{
			Singleton<CommandManager>.instance.Excute(key);
			return false;
		}

		result -= intValue;

		SaveData(key, result);

		return true;
	}

	/// <summary>
	/// Reads the current value (0 when absent), adds to it and saves the result.
	/// </summary>
	public void AddIntData(string key, int intValue)
	{
		int result = GetIntData(key) + intValue;

		SaveData(key, result);
	}

    //퀘스트 체크 시스템 추가
    public int QuestReward(int questID)
    {
        // Indexes the quest table directly, so an unknown quest ID throws KeyNotFoundException.
        return GETQuestTable[questID].questReward;
    }

    public string QuestText(int questID)
    {
        return GETQuestTable[questID].questText;
    }

    /// <summary>
    /// Returns true when the saved DataKey.QuestCurrentID matches any quest ID in the table.
    /// </summary>
    public bool QuestCurrentPlaying()
    {
        foreach (var questID in GETQuestTable.Keys)
        {
            int questCurrentID = GetIntData(DataKey.QuestCurrentID);

            if (questCurrentID == questID)
            {
                return true;
            }
        }
        return false;
    }
		/// <summary>
		/// Quest ID → quest info from Quest_Table. IDs must be unique, because Add throws on a
		/// repeat.
		/// </summary>
		private Dictionary<int, QuestInfo> questTable;
    public Dictionary<int, QuestInfo> GETQuestTable
    {
        get
        {
            if (questTable == null)
            {
                questTable = new Dictionary<int, QuestInfo>();

                XmlNodeList xmlNodeList = XMLReader.LoadXMLSelectNode(string.Format("{0}Quest_Table", TablePath.QuestTable), "rows/row");

                for (int i = 0; i < xmlNodeList.Count; i++)
                {
                    XmlNode xmlNode = xmlNodeList[i];
                    QuestInfo info = new QuestInfo();

                    info.questID = Convert.ToInt32(XMLReader.InnerText(xmlNode, "ID"));
                    info.questText = XMLReader.InnerText(xmlNode, "QuestTextKor");
                    info.questReward = Convert.ToInt32(XMLReader.InnerText(xmlNode, "Reward"));
					info.questAchieveMax = Convert.ToInt32(XMLReader.InnerText(xmlNode, "MaxValue"));
                    
                    questTable.Add(info.questID, info);
                }

            }
            return questTable;
        }
    }

	#endregion

    #region Skill

    /// <summary>
    /// Character type → that character's skills in table order.
    /// </summary>
    Dictionary<PlayerCharacterType, List<SkillInfo>> m_SkillDic;

    public Dictionary<PlayerCharacterType, List<SkillInfo>> SkillDictionary
    {
        get
        {
            if (m_SkillDic == null)
            {
                m_SkillDic = new Dictionary<PlayerCharacterType, List<SkillInfo>>();

                XmlNodeList xmlNodeList = XMLReader.LoadXMLSelectNode(LANVAREX.TablePath.CommonTable + "Skill_Table", "rows/row"); 
                
                int count = xmlNodeList.Count;

                int textCount = 2;

                for (int i = 0; i < count; i++)
                {
                    XmlNode xmlNode = xmlNodeList[i];

                        // The Character column holds the enum's integer value, not its name.
                        PlayerCharacterType key  = (PlayerCharacterType)Convert.ToInt32(XMLReader.InnerText(xmlNode, "Character"));
                        SkillInfo info;
                        info = new SkillInfo();
                        info.Name = XMLReader.InnerText(xmlNode, "SkillName");
                        info.DamageMultiply = Convert.ToSingle(XMLReader.InnerText(xmlNode, "Damage"));
                        info.CameraShake = Convert.ToBoolean(XMLReader.InnerText(xmlNode, "CameraShake"));
                        info.UseSP = Convert.ToInt32(XMLReader.InnerText(xmlNode, "UseSP"));
                        info.CoolTime = Convert.ToSingle(XMLReader.InnerText(xmlNode, "CoolTime"));
						info.DamageEffect = XMLReader.InnerText(xmlNode,"DamageEffect");
						info.CharacterLevel = Convert.ToInt32(XMLReader.InnerText(xmlNode,"CharacterLevel"));
                        info.SkillName = XMLReader.InnerText(xmlNode, "SkillNameText");
                        info.InfoText = new string[textCount];
                        for (int j = 0; j < textCount; j++)
                        {
                            info.InfoText[j] = XMLReader.InnerText(xmlNode, string.Format("SkillText{0}", j + 1));
                        }
                        info.SpriteName = XMLReader.InnerText(xmlNode, "Image");
						info.isEffectAttack = Convert.ToBoolean(XMLReader.InnerText(xmlNode, "AttactEffect"));



                        if (!m_SkillDic.ContainsKey(key))
                        {
                            m_SkillDic.Add(key, new List<SkillInfo>());
                        }
                        // A row equal to a skill already in the list is not added again.
                        if (!m_SkillDic[key].Contains(info))
                        {
                            m_SkillDic[key].Add(info);
                        }
                    
                }
            }

            return m_SkillDic;

        }

    }

    /// <summary>
    /// Passing None, or nothing, uses the character currently selected in PlayerAccountManager.
    /// Null is returned when that character has no skills.
    /// </summary>
    public List<SkillInfo> GetSkillInfoList(PlayerCharacterType type = PlayerCharacterType.None)
    {
        if (type == PlayerCharacterType.None)
        {
            type = Singleton<PlayerAccountManager>.instance.selectChar;
        }

        if (SkillDictionary == null || !SkillDictionary.ContainsKey(type) || SkillDictionary[type].Count == 0)
        {
            return null;
        }

        return SkillDictionary[type];
    }

    /// <summary>
    /// Finds the selected character's skill that matches PlayerAccountManager.SelectSkill.
    /// </summary>
    public SkillInfo? GetSkillInfo()
    {
        List<SkillInfo> infoList = GetSkillInfoList(PlayerCharacterType.None);

        if (infoList == null)
        {
            return null;
        }

        int count = infoList.Count;

        string SelectKey = Singleton<PlayerAccountManager>.instance.SelectSkill.ToString();

        for(int i = 0; i < count; i ++)
        {
            // Matches by substring of the selection's text, so the first skill in table order
            // whose Name contains it is returned. Null is returned when none match.
            if (infoList[i].Name.Contains(SelectKey))
            {
                return infoList[i];
            }
        }

        return null;
    }
    #endregion

}
