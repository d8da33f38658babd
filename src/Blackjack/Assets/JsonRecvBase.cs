/*
 * Base for JSON server response handlers: it stores the result code and session key, sends a type
 * flag to a success or failure callback, and can show a popup with localized text.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class JsonRecvBase {

#region public enum

    /// <summary>
    /// Members count up from 30001, so LOGIN_FAIL is 30002 and WEAPON_SEAL_OFF_INFO_TAKE_FAIL is
    /// 30016.
    /// </summary>
    public enum NetworkPacketResult
    {
        LOGIN_SUCCESS = 30001,
        LOGIN_FAIL,
        SIGN_SUCCESS,
        SIGN_FAIL,
        TAKE_INVENTORY_INFO_SUCCESS,
        TAKE_INVENTORY_INFO_FAIL,
        CHARACTER_SUCCESS,
        CHARACTER_FAIL,
        ACCOUNT_INFO_TAKE_SUCCESS,
        ACCOUNT_INFO_TAKE_FAIL,
        QUEST_INFO_TAKE_SUCCESS,
        QUEST_INFO_TAKE_FAIL,
        ACHIEVEMENT_INFO_TAKE_SUCCESS,
        ACHIEVEMENT_INFO_TAKE_FAIL,
        WEAPON_SEAL_OFF_INFO_TAKE_SUCCESS,
        WEAPON_SEAL_OFF_INFO_TAKE_FAIL,
    }

#endregion

    //json 객체에서 result_code 키값으로 반환되는 정수
    public NetworkPacketResult packetID;

    //json 객체에서 서버랑 통신중일 때 생성된 세션키값
    public int sessionKey = -1;

    /// <summary>
    /// Both arguments are text indices resolved through DataManager.GetText; no message is set if
    /// the panel is missing or is not a UIPopUpPanel.
    /// </summary>
    protected void NetworkPopupPanel(int headerIndex, int bodyIndex)
    {
        //팝업 호출
        UIPanelBase netwrokPopup = Immortal<UIManager>.instance.ShowPanel(UI_PANEL.POPUP_PANEL);

        if (netwrokPopup)
        {
            DataManager dataManager = Singleton<DataManager>.instance;
            UIPopUpPanel elseErrorMessagePanel = netwrokPopup as UIPopUpPanel;

            if (elseErrorMessagePanel)
            {
                elseErrorMessagePanel.SetData(UIPopUpPanel.PopUpType.Message, null, null, new object[]{
                    dataManager.GetText(headerIndex), dataManager.GetText(bodyIndex)});
            }
        }
    }

    //Json 파일을 새롭게 받았을 때 json객체, json형식, 로딩성공 이벤트, 로딩실패 이벤트.
    public virtual bool Excute(string jsonData, int type, Action successCallBack, Action failCallBack)
    {
        // Type 0 runs the success callback and type 1 the failure callback; any other value runs
        // neither, and the base returns true in every case.
        switch (type)
        {
            case 0:
                if (successCallBack != null)
                    successCallBack.Invoke();
                break;

            case 1:
                if (failCallBack != null)
                    failCallBack.Invoke();
                break;
        }

        successCallBack = null;
        failCallBack = null;

        return true;
    }
}
