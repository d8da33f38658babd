using UnityEngine;
using LANVAREX;

public class LocalQuestBase
{
    /// <summary> 퀘스트 관련 변수들 </summary>
    /// <summary> 퀘스트 이름 </summary>
    public string QuestName;
    /// <summary> 퀘스트 타입 </summary>
    Quest_Type m_QuestType;
    /// <summary> 퀘스트 실행횟수  몬스터 50마리잡으면 50 </summary>
    protected int count;
    /// <summary> 퀘스트 성공 횟수 </summary>
    protected int SuccessCount;
    /// <summary> 퀘스트 클리어 여부 </summary>
    public bool QuestClear;
    /// <summary> 이전에 이미 클리어를 했는지에 대한 체크 ( 별을 또 드리지 않기 위해) </summary>
    public bool isOldClear;
    /// <summary> 스테이지의 퀘스트 완료여부 </summary>
    public bool StageQuestClear;

    public LocalQuestBase(string name, Quest_Type _Type, int successCount)
    {
        m_QuestType = _Type;
        QuestName = name;
        SuccessCount = successCount;
        DataManager data = Singleton<DataManager>.instance;
        string formal = string.Format(LANVAREX.DataKey.GetStarStage , data.Chapter , data.Stage);
        isOldClear = QuestClear = data.GetBoolData(string.Format(formal, m_QuestType));

        StageQuestClear = false;
    }
    /// <summary> 퀘스트 조건별로 달라지는 함수 override를 이용하여 퀘스트 체크함수를 사용 </summary>
    public virtual bool Check(int iValue)
    {
        switch (m_QuestType)
        {
            case Quest_Type.MonsterKill: 
                count = count + 1;

               break;

            default: 
                count = iValue;

                break;
        }

        if(count >= SuccessCount)
        {
            QuestClear = true;
            StageQuestClear = true;
            return true;
        }

        return false;
    }

}
