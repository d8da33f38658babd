// Index into EquipItemInfo.miValue: the reinforce ("force") level of the item, 1 for a new one.
public enum EquipItemType
{
	MIN_FORCE = (int)LANVAREX.EquipItemInfo.EquipItemintValue.Level,
}
