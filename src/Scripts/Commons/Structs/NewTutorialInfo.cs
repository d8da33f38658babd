/*
 * A plain value type holding a tutorial step's id, its lists of text ids and of event, state and
 * button names, four fade times and three strings.
 */
using System.Collections.Generic;

namespace LANVAREX
{
	/// <summary> One step of CommonTable/Tutorial_Table. </summary>
	public struct NewTutorialInfo
	{
		public int ID;
		public List<int> TextIDList;
		public List<int> TextIDFromIgnoreList;
		public List<string> SummonEventList;
		public List<string> StopStateTimeList;
		public List<string> StopButton;
		public float fadeInTime;
		public float fadeInAfterWaitTime;
		public float fadeOutTime;
		public float fadeOutAfterWaitTime;
		public string EventTrigger;
		public string TextStop;
		public string ButtonRelease;

		/// <summary>
		/// Gives each list a new empty instance and blanks the rest; a copy made with
		/// default(NewTutorialInfo) has null lists, so Add on them throws.
		/// </summary>
		public NewTutorialInfo(int id)
		{
			ID = id;
			TextIDList = new List<int>();
			TextIDFromIgnoreList = new List<int>();
			SummonEventList = new List<string>();
			StopStateTimeList = new List<string>();
			StopButton = new List<string>();
			fadeInTime = fadeInAfterWaitTime = fadeOutTime = fadeOutAfterWaitTime = 0f;
			EventTrigger = TextStop = ButtonRelease = string.Empty;
		}
	}
}
