// Which info line of an item an info view shows: the miValue index of its text (UIEquipInfoNextInfo.EquipInit).
public enum EquipItemInfoViewType
{
	Gacha = (int)LANVAREX.EquipItemInfo.EquipItemintValue.Text4,
}
