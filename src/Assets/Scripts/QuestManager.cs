/*
 * Builds and tracks the quests for the current stage and one saved global quest, using DataManager
 * for texts, saved progress and star flags. Initialization must run first: it refills
 * QuestDictionary with stage quests and, if a global quest is in progress, rebuilds
 * globalQuestBase from saved data. During play, QuestSuccessCheck forwards progress to a stage
 * quest by type, and GlobalQueckCheck forwards it to the global quest by ID. At stage end,
 * ExactCalculation turns cleared stage quests into saved stars and experience. On quit, unfinished
 * global progress is reset to zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestManager : Singleton<QuestManager>
{
    /// <summary> Global quest IDs (Quest_Table) reported by the boss; see QuestIndex for the others. </summary>
    public enum QUEST_TYPE
    {
        COUNTER_ATTACK_SUCCESS_30 = 24000012,
        COUNTER_ATTACK_ING_30 = 24000025,
    }

    public bool AllQuestSuccess = false;

    /// <summary>
    /// Created on first access through QuestDictionary, so callers never see null.
    /// </summary>
    private Dictionary<LANVAREX.Quest_Type, LocalQuestBase> m_QuestDictionary;

    public Dictionary<LANVAREX.Quest_Type, LocalQuestBase> QuestDictionary
    {
        get
        {
            if (m_QuestDictionary == null)
            {
                m_QuestDictionary = new Dictionary<LANVAREX.Quest_Type, LocalQuestBase>();
            }

            return m_QuestDictionary;
        }
    }

    public GlobalQuestBase GETGlobalQuestBase
    {
        get { return globalQuestBase; }
    }

    /// <summary>
    /// Stores the saved global quest's text, reward and progress that are read back in
    /// GlobalQuestInit.
    /// </summary>
    private struct GlobalCurrentQuestInfo
    {
        public string questTextInfo;
        public LANVAREX.RewardItemInfo questRewardInfo;
        public int questAchieveCurrent;
        public int questAchieveMax;
    }

    private GlobalQuestBase globalQuestBase = null;
    private GlobalCurrentQuestInfo currentQuestInfo = new GlobalCurrentQuestInfo();

    public void Initialization()
    {
        DataManager manager = Singleton<DataManager>.instance;
        LocalStartQuestInit(manager);
        GlobalQuestInit(manager);
    }

    /// <summary>
    /// 스테이지별 퀘스트 초기화
    /// </summary>
    private void LocalStartQuestInit(DataManager manager)
    {
        QuestDictionary.Clear();
        // Text IDs are used in sequence from here: the combo, kill and HP quests take 13000051,
        // 13000052 and 13000053.
        int locationID = 13000051;
        int achieveMax;
        string questInstanceText;

        switch (Singleton<DataManager>.instance.GETGameMode)
        {
            case LANVAREX.GameMode.Infinity:              
                QuestDictionary.Add(LANVAREX.Quest_Type.MonsterKill, new LocalQuestBase(manager.GetText(13000079), LANVAREX.Quest_Type.MonsterKill, 0));
                break;
            default:
                
                achieveMax = 50;
                questInstanceText = manager.GetText(locationID++);

                // Chapters 0 and 1 lower the combo target to 30 and also patch "50" to "30" in the
                // displayed text.
                if (Singleton<DataManager>.instance.Chapter == 1 || Singleton<DataManager>.instance.Chapter == 0)
                {
                    questInstanceText = questInstanceText.Replace("50", "30");
                    achieveMax = 30;
                }
                else
                {
                    achieveMax = 50;
                }

                QuestDictionary.Add(LANVAREX.Quest_Type.MAXCombo, new LocalQuestBase(questInstanceText, LANVAREX.Quest_Type.MAXCombo, achieveMax));
                // The kill target is 90% of PosPoolCount, truncated; for example, a pool of 25
                // gives (int)22.5 = 22.
                QuestDictionary.Add(LANVAREX.Quest_Type.MonsterKill, new LocalQuestBase(manager.GetText(locationID++), LANVAREX.Quest_Type.MonsterKill, (int)(Immortal<MonsterMananger>.instance.PosPoolCount * 0.9f)));
                QuestDictionary.Add(LANVAREX.Quest_Type.RemainderHP, new LocalQuestBase(manager.GetText(locationID++), LANVAREX.Quest_Type.RemainderHP, (int)(Immortal<InGamePlayManager>.instance.GetPlayerInfo.GetHealth * 0.8f)));
                break;
        }
        
        int starCount = 0;

        // Adds the integer values of the quest types that are already clear; AllQuestSuccess is
        // true only when that sum is exactly 7.
        foreach (LANVAREX.Quest_Type type in QuestDictionary.Keys)
        {
            if (QuestDictionary[type].QuestClear)
            {
                starCount += (int) type;
            }
        }
        
        AllQuestSuccess = starCount == 7;
    }

    /// <summary>
    /// Global Quest 초기화
    /// </summary>
    private void GlobalQuestInit(DataManager manager)
    {
        // With no global quest in progress, globalQuestBase is left unchanged, so GlobalQueckCheck
        // ignores every ID.
        if (manager.QuestCurrentPlaying())
        {
            int confirmQuestID = manager.GetIntData(LANVAREX.DataKey.QuestCurrentID);

            currentQuestInfo.questTextInfo = manager.QuestText(confirmQuestID);
            currentQuestInfo.questRewardInfo = manager.GetRewardItemInfo(manager.QuestReward(confirmQuestID));
            currentQuestInfo.questAchieveCurrent = manager.GetIntData(LANVAREX.DataKey.QuestCurrentAchieveCurrent);
            currentQuestInfo.questAchieveMax = manager.GetIntData(LANVAREX.DataKey.QuestCurrentAchieveMax);
            
            globalQuestBase = new GlobalQuestBase(confirmQuestID, currentQuestInfo.questAchieveCurrent, currentQuestInfo.questAchieveMax, currentQuestInfo.questRewardInfo);
        }
    }

    /// <summary>
    /// Progress is ignored in Infinity mode and in the tutorial, and is applied only when
    /// confirmQuestID matches the active global quest; each call adds 1 by default.
    /// </summary>
    public void GlobalQueckCheck(int confirmQuestID, int achieveCurrent = 1)
    {
        if(Singleton<DataManager>.instance.GETGameMode == LANVAREX.GameMode.Infinity)
            return;

        if (Immortal<InGamePlayManager>.instance.GETIsTutorial == true)
        {
            return;
        }

        if (globalQuestBase != null && globalQuestBase.currentQuestID == confirmQuestID)
        {
            globalQuestBase.Check(achieveCurrent);
        }
    }

    public void QuestSuccessCheck(LANVAREX.Quest_Type type, int iValue = 0)
    {
        // Types not created for this mode are skipped; for example, MAXCombo reports in Infinity
        // mode are dropped.
        if (!QuestDictionary.ContainsKey(type))
        {    
            return;
        }

        QuestDictionary[type].Check(iValue);
    }

    /// <summary>
    /// Returns the sum of the integer values of stage-cleared quest types, whether or not the stage
    /// was won. Only on a victory with a star not yet saved does it store the star flag and add
    /// StarExp[i] to UserExp.
    /// </summary>
    public int ExactCalculation(bool isVictory, LANVAREX.StageInfo info)
    {
        int allExp = 0;
        int i = 0;

        DataManager manager = Singleton<DataManager>.instance;
        // The result is used again as a format string with the quest type, so GetStarStage must
        // keep a placeholder after this first formatting.
        string star = string.Format(LANVAREX.DataKey.GetStarStage, manager.Chapter, manager.Stage);

        foreach (LANVAREX.Quest_Type type in QuestDictionary.Keys)
        {
            if (QuestDictionary[type].StageQuestClear)
            {
                string starkey = string.Format(star, type);
                bool isEarned = manager.GetBoolData(starkey);

                if (!isEarned)
                {
                    if (isVictory)
                    {
                        manager.SaveData(starkey, true);
                        manager.AddIntData(LANVAREX.DataKey.UserExp, info.StarExp[i]);

                        allExp += (int)type;
                    }
                    else
                    {
                        allExp += (int)type;
                    }
                }
                else
                {
                    allExp += (int)type;
                }
            }

            // i advances for every quest, cleared or not, so StarExp is indexed by the quest's
            // place in the dictionary's enumeration order.
            ++i;
        }

        return allExp;
    }

    private void OnApplicationQuit()
    {
        // Saved progress for an unfinished global quest is zeroed, so GlobalQuestInit restores it
        // from 0 on the next launch.
        if (globalQuestBase != null && !globalQuestBase.GETCurrentQuestComplete)
        {
            Singleton<DataManager>.instance.SetIntData(LANVAREX.DataKey.QuestCurrentAchieveCurrent, 0);
        }
    }
}
