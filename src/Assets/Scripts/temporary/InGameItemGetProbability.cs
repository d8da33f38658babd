namespace LANVAREX
{
	/// <summary> One row of InGameObjectTable/Item_CountTable: miValue = { ID, ItemIndex, Count }. </summary>
	public class InGameItemGetProbability
	{
		public string mName;
		public int[] miValue = new int[3];
	}
}
