using UnityEngine;


public class UIInfinityState : UIStateBase
{

    public UIInfinityState()
	{
	}

     public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);

        Singleton<DataManager>.instance.SetIntData(LANVAREX.TutorialKey.InfinityTutorialClear, 1);

        // BG 움직임 시작
        Immortal<UtilManager>.instance.GameBackGroundFlowStart(false, 1f);

        // 플레이어 움직임 시작
        Immortal<InGamePlayManager>.instance.GetPlayer.Action(LANVAREX.CharacterAction.ACTION_RUN, null, null);

        // 카툰을 전혀 보지 않을 수도 있으므로... 맵 네임 이벤트 호출
        Singleton<CommandManager>.instance.Excute(UIMapNamePanel.mapNamePanelSpecialEvent);

        // 뱌로 넘어간다.
        Immortal<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT);                
    }
	
	public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}
