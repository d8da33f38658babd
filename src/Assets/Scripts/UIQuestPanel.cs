/*
 * Builds the quest list when the panel initializes: one bar for the current quest, then waiting
 * quests, then completed ones, each group in ascending ID order. Every bar goes under a UITable
 * and gets its quest text and reward icon from DataManager, and the table is then shown and
 * repositioned. Enabling and disabling the panel swap the title and select-war sprites, and
 * HidePanelEvent tears down the table, the sprites and the bar components.
 */
using UnityEngine;
using System.Collections.Generic;
using LANVAREX;

public class UIQuestPanel : UIPanelBase
{
    public UISprite				questBackGround;
    public UITable       		table;
    public UISprite				qustTitle;
    public UISprite				selectWar;
    private List<UIQuestBar>	questBarList = new List<UIQuestBar>(); 

    private void OnEnable()
    {    
        if (qustTitle != null)
        {
            selectWar.gameObject.SetActive(false);
            qustTitle.gameObject.SetActive(true);
        }
        
        // Each time the panel is enabled, the scroll view's spring target is set to y -75.
        if (transform.FindChild("UIQuestScrollView").GetComponent<SpringPanel>())
        {
			transform.FindChild("UIQuestScrollView").GetComponent<SpringPanel>().target = Vector3.right * 0f + Vector3.up * -75f + Vector3.forward * 0f;
        }
    }
    
    private void OnDisable()
    {
        if (qustTitle != null)
        {
            selectWar.gameObject.SetActive(true);
            qustTitle.gameObject.SetActive(false);
        }
    }

    public override void Awake_Init()
    {
        base.Awake_Init();
        
        questBarList.Clear();
        questBarList = new List<UIQuestBar>();
        
        List<int> questSortIndex = new List<int>();
        
        int                 barCreateIndex      = 0;

        // Quest IDs are copied from the table and sorted so waiting and completed bars come out in
        // ascending order.
        foreach (int key in Singleton<DataManager>.instance.GETQuestTable.Keys)
        {
            questSortIndex.Add(key);
        }
        
        questSortIndex.Sort();
        
        // barCreateIndex counts the bars actually made, so it always equals the next bar's index
        // in questBarList; a current ID of 0 makes no bar.
        CreateQuestBar(Singleton<DataManager>.instance.GetIntData(DataKey.QuestCurrentID), "UIQuestItem_Current", ref barCreateIndex);
        
        for (int i = 0; i < questSortIndex.Count; i++)
        {
            int questID = questSortIndex[i];

            // A quest counts as waiting when the value under its wait key equals its own ID. The
            // complete check works the same way, so a quest matching both keys gets two bars.
            if (Singleton<DataManager>.instance.GetIntData(string.Format(DataKey.QuestWaitID, questID)) == questID)
            {
                CreateQuestBar(questID, "UIQuestItem_Wait", ref barCreateIndex);
            }
        }
        
        for (int i = 0; i < questSortIndex.Count; i++)
        {
            int questID = questSortIndex[i];
            if(Singleton<DataManager>.instance.GetIntData(string.Format(DataKey.QuestCompleteID, questID)) == questID)
            {
               CreateQuestBar(questID, "UIQuestItem_Complete", ref barCreateIndex);
            }
        }
        
        SetAcvtiveList(questBarList, Singleton<DataManager>.instance.GETQuestTable.Count - 1, true);
    }
    
    private void CreateQuestBar(int questID, string barName, ref int barCreateIndex)
    {
        if (questID != 0)
        {
			ResourceManager manager = Immortal<ResourceManager>.instance;
			// The loaded prefab is renamed to the running index and given a UIQuestBar if it lacks
			// one, before LoadPrefap puts it under the table.
			UnityEngine.Object asset = manager.ResourcesLoad(NGUIResourcesPath.NGUIQuestItemPath + barName);
			GameObject gameObject = asset as GameObject;

            gameObject.name = barCreateIndex.ToString();

			if (gameObject.GetComponent<UIQuestBar>() == false)
			{
				gameObject.AddComponent<UIQuestBar>();
			}
            
            questBarList.Add(manager.LoadPrefap(asset, table.gameObject).GetComponent<UIQuestBar>());
            
			questBarList[barCreateIndex].SETQuestTextInfo = Singleton<DataManager>.instance.GETQuestTable[questID].questText;

			UISprite sprite = questBarList[barCreateIndex].GetComponent<UIQuestBar>().GETQuestRewardSprite;
			UILabel label = questBarList[barCreateIndex].GetComponent<UIQuestBar>().GETQuestRewardValue;

			NGUIHelper.GetRewardItemIcon(Singleton<DataManager>.instance.QuestReward(questID), ref sprite, ref label);


            barCreateIndex++;
        }
        
        // Unused assets are unloaded on every call, even when no bar is made.
        Resources.UnloadUnusedAssets();
    }

    private void SetAcvtiveList<T>(List<T> list, int needCount, bool isOnOff) where T: MonoBehaviour
    {
		// Shows or hides the table's parent and every bar, then repositions the table so the bars
		// are laid out again.
		table.transform.parent.gameObject.SetActive(isOnOff);
     
        for (int i = 0; i < list.Count; i++)
        {
            list[i].gameObject.SetActive(isOnOff);
        }

		table.Reposition();
    }
    
    public void HidePanelEvent()
    {        
		// Destroy on a component removes only that component. Table children go as whole objects,
		// the table and sprite components are removed after their textures are unloaded, and each
		// bar loses only its UIQuestBar.
		if (table != null)
		{
			for (int i = 0; i < table.transform.childCount; i++)
			{
				Destroy(table.transform.GetChild(i).gameObject);
			}
            
			Destroy(table);
		}

		if (questBackGround != null && questBackGround.mainTexture)
		{
			Resources.UnloadAsset(questBackGround.mainTexture);
			Destroy(questBackGround);
		}
			
		if (qustTitle != null && qustTitle.mainTexture)
		{
			Resources.UnloadAsset(qustTitle.mainTexture);
			Destroy(qustTitle);
		}

		if (selectWar != null && selectWar.mainTexture)
		{
			Resources.UnloadAsset(selectWar.mainTexture);
			Destroy(selectWar);
		}


		if (questBarList != null)
		{
			if (questBarList.Count > 0)
			{
				for (int i = 0; i < questBarList.Count; i++)
				{
					if (questBarList[i] != null)
					{
						Destroy(questBarList[i]);
					}
				}
			}
		}
    }

	public override void OnDestroy()
    {
        base.OnDestroy();
    }
}
