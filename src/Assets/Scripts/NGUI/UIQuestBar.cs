/*
 * Finds and caches the quest text label, reward icon and reward value label under this object the
 * first time each is used, then updates or returns them.
 */
using UnityEngine;
using LANVAREX;


public class UIQuestBar : MonoBehaviour 
{
	private UILabel				questInfo;
	private UILabel				questRewardValue;
	private UISprite			questRewardItem;

	private string				questBar = string.Empty;

	public string SETQuestTextInfo
	{
		set
		{
			questBar = value;
			
			if( questInfo == null )
			{
				// The first UILabel among the children is taken, so hierarchy order decides which
				// label shows the quest text.
				questInfo = GetComponentInChildren<UILabel>();
			}
			
			questInfo.text = questBar;
		}
	}

	public UISprite GETQuestRewardSprite
	{
		get
		{
			if( questRewardItem == null )
			{
				questRewardItem =  transform.FindChild("QuestRewardItemIcon").GetComponent<UISprite>();
			}

			return questRewardItem;
		}
	}

	public UILabel GETQuestRewardValue
	{
		get
		{
			if( questRewardValue == null )
			{
				// The value label is looked up under the child named QuestRewardItemIcon, so it
				// depends on the sprite getter resolving first.
				questRewardValue = GETQuestRewardSprite.GetComponentInChildren<UILabel>();
			}
			
			return questRewardValue;
		}
	}

}
