/// <summary> One row of InGameObjectTable/Item_Table: miValue = { ID, value }. </summary>
public class ItemInfo
{
	public string mName;
	public int[] miValue = new int[2];
}
