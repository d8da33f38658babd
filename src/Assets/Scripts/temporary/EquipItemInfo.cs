using System;
using System.Collections.Generic;

namespace LANVAREX
{
	/// <summary>
	/// One row of an equipment table (weapon, armor or treasure at one level), as DataManager.SetEquipItemInfo reads it.
	/// The names of EquipItemintValue, EquipItemBoolValue and EquipItemReferenceDictionary are the table's column names.
	/// </summary>
	public class EquipItemInfo
	{
		/// <summary> miValue indexes (int columns) </summary>
		public enum EquipItemintValue
		{
			ID,
			Health,
			Mana,
			Damage,
			SpecialDamage,
			Critical,
			SkillValue,
			UseSP,
			CoolTime,
			BuyPrice,
			BuyCoin,
			SellCoin,
			MaxLevel,
			Level,
			UpgradeCoin,
			UpgradePrice,
			Quality,
			QualityPrice,
			Text1,
			Text2,
			Text3,
			Text4,
			Text5,
			Element,
			ArmorEffect
		}

		/// <summary> misValue indexes (bool columns, treasure only) </summary>
		public enum EquipItemBoolValue
		{
			isCutin,
			isGamePlaying
		}

		/// <summary> mStringDictionary keys: the values shown in the texts Text1..Text5 </summary>
		public enum EquipItemReferenceDictionary
		{
			ReferenceText1,
			ReferenceText2,
			ReferenceText3,
			ReferenceText4,
			ReferenceText5
		}

		/// <summary> miValue indexes under the names the gacha result panel uses </summary>
		public enum EquipItemInfoKey
		{
			EquipLevel = (int)EquipItemintValue.Level,
			Text2 = (int)EquipItemintValue.Text2,
			Text3 = (int)EquipItemintValue.Text3
		}

		/// <summary> miValue indexes under the names the card panels use </summary>
		public enum EquipItemDictionary
		{
			UpGradeStone = (int)EquipItemintValue.BuyPrice,
			ID = (int)EquipItemintValue.BuyCoin,
			iLevelExp = (int)EquipItemintValue.Level,
			Text2 = (int)EquipItemintValue.Text2,
			Text3 = (int)EquipItemintValue.Text3
		}

		public string name;
		public string ViewName;
		public string iconName;
		public string Grade;
		public string EffectName;
		public float Armour_Value;
		public float Tresure_Value2;
		public EquipBuyType buyType;
		public int BuyValue;

		public int[] miValue = new int[25];		// one per EquipItemintValue
		public bool[] misValue = new bool[2];	// one per EquipItemBoolValue
		public Dictionary<string, List<float>> mStringDictionary;

		public bool isCutin
		{
			get { return misValue[(int)EquipItemBoolValue.isCutin]; }
		}

		public bool isGamePlaying
		{
			get { return misValue[(int)EquipItemBoolValue.isGamePlaying]; }
		}

		public List<float> GetStringList(EquipItemReferenceDictionary key)
		{
			List<float> list;
			if (mStringDictionary == null || !mStringDictionary.TryGetValue(key.ToString(), out list))
			{
				return new List<float>();
			}
			return list;
		}

		public List<float> GetStringList(int index)
		{
			return GetStringList((EquipItemReferenceDictionary)index);
		}
	}
}
