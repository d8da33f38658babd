using UnityEngine;

public class TutorialDTankEvent : MonoBehaviour {
	
	
	// Use this for initialization
	void Start ()
    {
	}
 
    //튜토리얼 중간에 나오는 디탱크 대쉬 이벤트 

    //디탱크 대쉬 텍스트 진행 콜백
    private void DTankDashBeginTextCallBack() {
        
        //튜토리얼 카운트 증가
        Singleton<DataManager>.instance.TutorialCounterAdd();

        UITutorialStates.lobbyTutorialPanel.isHelpTextPlaying = false;
        UITutorialStates.lobbyTutorialPanel.PlayTweenAlphaText(Singleton<DataManager>.instance.GetText(Singleton<DataManager>.instance.GetNewTutorialTextInfo()), 0f, 1f, 0.3f, "DTankDashEndTextCallBack");
    }

    //디탱크 대쉬 텍스트 종료 콜백
    private void DTankDashEndTextCallBack() {

        //이벤트 리시버의 경로를 제거
        UITutorialStates.lobbyTutorialPanel.eventReceiverGo = null;

        //수동 터치를 종료
        UITutorialStates.lobbyTutorialPanel.ManualTouchSealOff();

        //튜토리얼 대쉬 이벤트 게임오브젝트 파괴
        gameObject.SetActive(false);
    }
}
