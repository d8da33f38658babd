/*
 * Tracks progress toward one global quest and, once the target is reached, grants its reward and
 * moves the saved quest chain on to the next waiting quest. Check adds progress and tells the main
 * game panel to refresh or show completion through UtilManager.CallFunctionFromTarget. It writes
 * the quest state through DataManager keys, and GETUIGamePanel finds that panel. After completion,
 * the in-memory flag blocks further progress and repeat rewards.
 */
using UnityEngine;

public class GlobalQuestBase
{
    public int currentQuestID;
    private LANVAREX.RewardItemInfo questRewardInfo;
    private int questAchieveCurrent = 0;
    private int questAchieveMax = 0;
    /// <summary>
    /// Set only in Check, once progress reaches the maximum. Later Check calls then return true at
    /// once.
    /// </summary>
    private bool isCurrentQuestComplete = false;

    private UIGamePanel gamePanale;

    /// <summary>
    /// achieveCurrent lets a quest resume from saved progress instead of starting from zero.
    /// </summary>
    public GlobalQuestBase(int Id, int achieveCurrent, int achieveMax, LANVAREX.RewardItemInfo rewardInfo)
    {
        currentQuestID = Id;
        questAchieveCurrent = achieveCurrent;
        questAchieveMax = achieveMax;
        questRewardInfo = rewardInfo;
    }

    public bool GETCurrentQuestComplete
    {
        get { return isCurrentQuestComplete; }
    }

    public UIGamePanel GETUIGamePanel
    {
        get
        {
            // Lookup order: first a child named "UIMainGamePanel" under the UI camera that carries
            // a UIGamePanel. If that child exists without the component, the panel registered as
            // MAINGAME_PANEL is used instead. If no such child exists, the stored field is
            // returned as is.
            if (gamePanale == null)
            {
      
                Transform trans = Immortal<UIManager>.instance.UICamera.transform.FindChild("UIMainGamePanel");
                if (trans != null)
                {
                    UIGamePanel gamePanel = trans.GetComponent<UIGamePanel>();
                    if (gamePanel != null)
                    {
                        return gamePanel;
                    }

                    UIPanelBase panel = Immortal<UIManager>.instance.GetPanel(UI_PANEL.MAINGAME_PANEL);
                    if (panel != null)
                    {
                        UIGamePanel temp = panel as UIGamePanel;

                        if (temp != null)
                        {
                            return temp;
                        }
                        else
                        {
                            Debug.LogError("UIGamePanel is null");
                            return null;
                        }
                    }
                }
            }

            return gamePanale;
        }
    }

// true : 목표 달성
    public virtual bool Check(int achieveCurrentValue)
    {
        if (isCurrentQuestComplete)
        {
            return true;
        }

        DataManager manager = Singleton<DataManager>.instance;

        // Progress accumulates across calls, so achieveCurrentValue is an increment, not a total.
        questAchieveCurrent += achieveCurrentValue;
        UtilManager.CallFunctionFromTarget(GETUIGamePanel.gameObject, "GlobalQuestAchieveFlush", questAchieveCurrent);

        if (questAchieveCurrent >= questAchieveMax)
        {
            UtilManager.CallFunctionFromTarget(GETUIGamePanel.gameObject, "GlobalQuestComplete");
            // Only the seven listed reward types grant anything; any other type falls through and
            // grants nothing.
            switch (questRewardInfo.itemType)
            {
                case LANVAREX.RewardItemType.Coin:
                    manager.AddIntData(LANVAREX.DataKey.Money, questRewardInfo.ItemCount);
                    break;
                case LANVAREX.RewardItemType.Jewel:
                    manager.AddIntData(LANVAREX.DataKey.Jewel, questRewardInfo.ItemCount);
                    break;
                case LANVAREX.RewardItemType.StageMandu:
                    manager.AddIntData(LANVAREX.DataKey.Mandu, questRewardInfo.ItemCount);
                    break;
                case LANVAREX.RewardItemType.A_Ticket_N:
                    manager.AddIntData(LANVAREX.DataKey.ArmorTicketN, questRewardInfo.ItemCount);
                    break;
                case LANVAREX.RewardItemType.A_Ticket_S:
                    manager.AddIntData(LANVAREX.DataKey.ArmorTicketS, questRewardInfo.ItemCount);
                    break;
                case LANVAREX.RewardItemType.C_Ticket_N:
                    manager.AddIntData(LANVAREX.DataKey.CardTicketN, questRewardInfo.ItemCount);
                    break;
                case LANVAREX.RewardItemType.C_Ticket_S:
                    manager.AddIntData(LANVAREX.DataKey.CardTicketS, questRewardInfo.ItemCount);
                    break;
            }

            // The current-quest key is cleared before the search below, so it only exists again if
            // a waiting quest is found.
            manager.DeleteRegistKey(LANVAREX.DataKey.QuestCurrentID);
            manager.SetIntData(string.Format(LANVAREX.DataKey.QuestCompleteID, currentQuestID), currentQuestID);
            // The saved completed progress is the table's maximum, not the running total, which
            // may have overshot it.
            manager.SetIntData(string.Format(LANVAREX.DataKey.QuestCompleteAchieveCurrent, currentQuestID), Singleton<DataManager>.instance.GETQuestTable[currentQuestID].questAchieveMax);
            manager.SetIntData(string.Format(LANVAREX.DataKey.QuestCompleteAchieveMax, currentQuestID), Singleton<DataManager>.instance.GETQuestTable[currentQuestID].questAchieveMax);
            // Scans up to the table's count of IDs after the current one. For example, from quest
            // 3 it checks 4, 5 and so on. If 5's wait key holds 5 and 4's does not, quest 5
            // becomes current with progress 0.
            for (int i = 0; i < Singleton<DataManager>.instance.GETQuestTable.Count; ++i)
            {
                int questID = currentQuestID + i + 1;

                // A waiting quest is recognised when its wait key stores its own ID.
                if (manager.GetIntData(string.Format(LANVAREX.DataKey.QuestWaitID, questID)) == questID)
                {
                    manager.DeleteRegistKey(string.Format(LANVAREX.DataKey.QuestWaitID, questID));

                    manager.SetIntData(LANVAREX.DataKey.QuestCurrentID, questID);
                    manager.SetIntData(LANVAREX.DataKey.QuestCurrentAchieveCurrent, 0);
                    manager.SetIntData(LANVAREX.DataKey.QuestCurrentAchieveMax, Singleton<DataManager>.instance.GETQuestTable[questID].questAchieveMax);
                    break;
                }
            }
            isCurrentQuestComplete = true;
            return true;
        }

        // Progress is only saved here while the quest is unfinished. On completion, the current
        // keys are cleared or replaced instead.
        manager.SetIntData(LANVAREX.DataKey.QuestCurrentAchieveCurrent, questAchieveCurrent);
        return false;
    }
}
