/*
 * Routes the outcome of a payment to the UI or game component that asked for it, and shows a
 * waiting shade with a timeout while the payment runs. The caller sets payType and target and
 * calls Control_PayShade(true). PaySucceed parses a "status|price" message, hides the shade, casts
 * target to the component type tied to payType, and calls PayResult with whether the status was
 * "Succeed". A few pay types skip the target and add currency to saved data directly. If no result
 * arrives before the countdown ends, WaitAndFail feeds "fail|0" through the same path, so the
 * requester always gets a failure.
 */
using UnityEngine;

public class PluyginNotify : MonoBehaviour {

    //---------------------------PC点击支付状态机-------------------------
    //继续闯关
    //通关
    //解锁GUANYU
    //购买常用道具
    //强化道具
    //找GUANYU
    //选GUANYU
    //找ZHANGFEI
    //选ZHANGFEI
    //等级升级
    //购钱右边1
    //购钱左边1
    //购钱右边2
    //购钱左边2
    //购钱右边3
    //购钱左边3
    //购曼右边1
    //购曼左边1
    //购曼右边2
    //购曼左边2
    //购曼右边3
    //购曼左边3
    //道具满级
    //---------------------------------------------------------------------
    public enum PAY_TYPE { NONE, BACK_TO_GAME, LEVEL_MAX, UNLOCK_STAGE, BUY_EQUIP, STRENGTHEN_EQUIP, BUY_CHAR_GUANYU_BUY, BUY_CHAR_GUANYU_SELECT, BUY_CHAR_ZHANGFEI_BUY, BUY_CHAR_ZHANGFEI_SELECT,
        BUY_CHARLEVEL,
        BUY_COINS_RIGHT_1, BUY_COINS_LEFT_1,
        BUY_COINS_RIGHT_2, BUY_COINS_LEFT_2,
        BUY_COINS_RIGHT_3, BUY_COINS_LEFT_3,
        BUY_MANDUS_RIGHT_1, BUY_MANDUS_LEFT_1,
        BUY_MANDUS_RIGHT_2, BUY_MANDUS_LEFT_2,
        BUY_MANDUS_RIGHT_3, BUY_MANDUS_LEFT_3,
        Buy_EQUIP_MAX
    };
    public PAY_TYPE payType;
    public MonoBehaviour target;
    public string defaultid = "YOUR_DEFAULT_PAY_ID";
    /// <summary>
    /// The one registered instance. It is shared by the static getter, Awake and the currency
    /// branches, which read instance.payType.
    /// </summary>
    protected static PluyginNotify _instance = null;
    /// <summary>
    /// Creates a holder GameObject when none is registered. AddComponent runs Awake right away, so
    /// the new component also registers itself and is marked to survive scene loads.
    /// </summary>
    public static PluyginNotify instance {
        get {
            if (_instance == null) {
                GameObject go = new GameObject("PluyginNotify");
                _instance = go.AddComponent<PluyginNotify>();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Only the first instance to wake becomes _instance, but every instance is kept across scene
    /// loads.
    /// </summary>
    void Awake() {
        if (_instance == null) {
            _instance = this;
        }
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Status and price from the last message handled, such as "Succeed" and "6" from "Succeed|6".
    /// </summary>
    public string ifPayok = string.Empty;
    public string realPrice = string.Empty;

    /// <summary>
    /// The message is split on '|': field 0 is the status and field 1 is the price. "Succeed|6"
    /// counts as success; any other status, including "fail" from the timeout, counts as failure.
    /// </summary>
    private void PaySucceed(string message) {
        Debug.LogError("message :" + message);
        // Hiding the shade also cancels the timeout countdown, so WaitAndFail cannot report a
        // second result after a real one.
        Control_PayShade(false); 
        // A null or empty message only hides the shade. Target and payType are left as they were.
        if (!string.IsNullOrEmpty(message)) {
            string[] result = message.Split('|');
            ifPayok = result[0];
            realPrice = result[1];
            Debug.LogError("pay_type:" + payType + "ifPayok :" + ifPayok + "  " + "realPrice :" + realPrice);
            // With no requester there is nothing to notify. Returning here also skips the currency
            // grants below.
            if (target == null) return;
            // Each branch casts target with 'as' to the type tied to that pay type, so the caller
            // must set a target of that exact component type.
            if (payType == PAY_TYPE.BACK_TO_GAME || payType == PAY_TYPE.LEVEL_MAX) {
                PCBehavior pc_Behavior = target as PCBehavior;
                if (ifPayok == "Succeed") {
                    pc_Behavior.PayResult(true);
                }
                else {
                    pc_Behavior.PayResult(false);
                }
            }
            else if (payType == PAY_TYPE.UNLOCK_STAGE) {
                UIStageButton uiStageButton = target as UIStageButton;
                if (ifPayok == "Succeed") {
                    uiStageButton.PayResult(true);
                }
                else {
                    uiStageButton.PayResult(false);
                }
            }
            else if (payType == PAY_TYPE.BUY_EQUIP) {
                UIEquipListBar uiEquipListBar = target as UIEquipListBar;
                if (ifPayok == "Succeed") {
                    uiEquipListBar.PayResult(true);
                }
                else {
                    uiEquipListBar.PayResult(false);
                }
            }
            else if (payType == PAY_TYPE.STRENGTHEN_EQUIP) {
                UIEquipItemInfoPanel uiEquipItemInfoPanel = target as UIEquipItemInfoPanel;
                if (ifPayok == "Succeed") {
                    uiEquipItemInfoPanel.PayResult(true);
                }
                else {
                    uiEquipItemInfoPanel.PayResult(false);
                } 
            }
            else if (payType == PAY_TYPE.BUY_CHAR_ZHANGFEI_BUY 
                || payType == PAY_TYPE.BUY_CHAR_GUANYU_BUY) {
                UIBuyCharacterPanel uiBuyCharPanel = target as UIBuyCharacterPanel;
                if (ifPayok == "Succeed") {
                    uiBuyCharPanel.PayResult(true);
                }
                else {
                    uiBuyCharPanel.PayResult(false);
                }
            }
            else if (payType == PAY_TYPE.BUY_CHAR_ZHANGFEI_SELECT 
                || payType == PAY_TYPE.BUY_CHAR_GUANYU_SELECT) {
                UICharacterSelectPanel uiCharSelectPanel = target as UICharacterSelectPanel;
                if (ifPayok == "Succeed") {
                    uiCharSelectPanel.PayResult(true);
                }
                else {
                    uiCharSelectPanel.PayResult(false);
                }
            }
            else if (payType == PAY_TYPE.BUY_CHARLEVEL) {
                UICharacterLevelUpPanel uiCharLevelUpPanel = target as UICharacterLevelUpPanel;
                if (ifPayok == "Succeed") {
                    uiCharLevelUpPanel.PayResult(true);
                }
                else {
                    uiCharLevelUpPanel.PayResult(false);
                }
            }
            //强化满级 ///////////////////////////
            else if (payType == PAY_TYPE.Buy_EQUIP_MAX) {
                UIStageSelectPanel uiStageSelectPanel = target as UIStageSelectPanel;
                if (ifPayok == "Succeed") {
                    uiStageSelectPanel.PayResult(true);
                }
                else {
                    uiStageSelectPanel.PayResult(false);
                }
            }
            //Purchase gold /////////////////////////
            else if (payType == PAY_TYPE.BUY_COINS_RIGHT_1 || payType == PAY_TYPE.BUY_COINS_LEFT_1) {
                UILobbyInfo uiLobbyInfo = target as UILobbyInfo;
                if (ifPayok == "Succeed") {
                    uiLobbyInfo.PayResult(true);
                }
                else {
                    uiLobbyInfo.PayResult(false);
                }
            } else if (payType == PAY_TYPE.BUY_COINS_RIGHT_2 || payType == PAY_TYPE.BUY_COINS_LEFT_2) {
                UIStageSelectPanel uiStageSelectPanel = target as UIStageSelectPanel;
                if (ifPayok == "Succeed") {
                    uiStageSelectPanel.PayResult(true);
                }
                else {
                    uiStageSelectPanel.PayResult(false);
                }
            } else if (payType == PAY_TYPE.BUY_COINS_RIGHT_3 || payType == PAY_TYPE.BUY_COINS_LEFT_3) {
                // Tier 3 does not use target. It adds to the saved coin total itself: RIGHT_3 adds
                // 150000 and LEFT_3 adds 50000, so 1000 saved coins become 151000 after RIGHT_3.
                // It then runs the lobby refresh command.
                UIStageSelectPanel uiStageSelectPanel = target as UIStageSelectPanel;
                if (ifPayok == "Succeed") {
                    int coinValue = Singleton<DataManager>.instance.GetIntData("Save_Coin");
                    if (instance.payType == PAY_TYPE.BUY_COINS_RIGHT_3)
                    {
                        coinValue += 150000;
                    }
                    if (instance.payType == PAY_TYPE.BUY_COINS_LEFT_3)
                    {
                        coinValue += 50000;
                    }
                    Singleton<DataManager>.instance.SetIntData("Save_Coin", coinValue);
                    Singleton<CommandManager>.instance.Excute(UILobbyPanel.LobbyPanelUpdate);
                }
                else
                {
                    Debug.Log("pay fail");
                }
            } else if (payType == PAY_TYPE.BUY_MANDUS_RIGHT_1 || payType == PAY_TYPE.BUY_MANDUS_LEFT_1) {
                UILobbyInfo uiLobbyInfo = target as UILobbyInfo;
                if (ifPayok == "Succeed") {
                    uiLobbyInfo.PayResult(true);
                }
                else {
                    uiLobbyInfo.PayResult(false);
                }
            } else if (payType == PAY_TYPE.BUY_MANDUS_RIGHT_2 || payType == PAY_TYPE.BUY_MANDUS_LEFT_2) {
                UIStageSelectPanel uiLobbyInfo = target as UIStageSelectPanel;
                if (ifPayok == "Succeed") {
                    uiLobbyInfo.PayResult(true);
                }
                else {
                    uiLobbyInfo.PayResult(false);
                }
            } else if (payType == PAY_TYPE.BUY_MANDUS_RIGHT_3 || payType == PAY_TYPE.BUY_MANDUS_LEFT_3) {
                // Tier 3 Mandu purchases add directly to the saved count: RIGHT_3 adds 100 and
                // LEFT_3 adds 50. They refresh a StageSelectPanel found by tag when one exists,
                // then run the lobby refresh command.
                UIStageSelectPanel uiLobbyInfo = target as UIStageSelectPanel;
                if (ifPayok == "Succeed") {
                    int coinValue = Singleton<DataManager>.instance.GetIntData("Save_Mandu");
                    if (instance.payType == PAY_TYPE.BUY_MANDUS_RIGHT_3)
                    {
                        coinValue += 100;
                    }
                    if (instance.payType == PAY_TYPE.BUY_MANDUS_LEFT_3)
                    {
                        coinValue += 50;
                    }
                    Singleton<DataManager>.instance.SetIntData("Save_Mandu", coinValue);
                    GameObject _uiStageSelectPanelObj = GameObject.FindWithTag("StageSelectPanel");
                    if (_uiStageSelectPanelObj)
                    {
                        _uiStageSelectPanelObj.gameObject.GetComponent<UIStageSelectPanel>().UpdateCountInfo();
                    }
                    Singleton<CommandManager>.instance.Excute(UILobbyPanel.LobbyPanelUpdate);
                }
                else
                {
                    Debug.Log("pay fail");
                }
            }
            // Clearing target after any handled message stops a later message from reaching the
            // same requester again. Pay type NONE falls through to here with no other effect.
            target = null;
        }       
    }

    /// <summary>
    /// Seconds left before the payment counts as failed. Control_PayShade resets it from wait_time,
    /// and WaitAndFail lowers it by one each tick.
    /// </summary>
    float _wait_time;
    UIPanelBase pay_shade;
    public float wait_time = 60f;

    /// <summary>
    /// Every call cancels the running countdown and resets it. Showing first destroys any existing
    /// shade, so at most one stays open. The countdown ticks every second, starting one second
    /// after it is shown.
    /// </summary>
    public void Control_PayShade(bool show) {
        this.CancelInvoke("WaitAndFail");
        _wait_time = wait_time;
        if (show) {
            if (pay_shade) {
                Destroy(pay_shade.gameObject);
            }
            pay_shade = Immortal<UIManager>.instance.ShowPanel(UI_PANEL.PAY_SHADE, false, false);
            InvokeRepeating("WaitAndFail", 1, 1);
        } else if (!show) {
            if (pay_shade) {
                Destroy(pay_shade.gameObject);
            }
        }
    }

    //超时算失败
    private void WaitAndFail() {
        // With wait_time 60, the 60th tick reaches 0 and reports "fail|0". PaySucceed then hides
        // the shade and cancels the repeating call.
        _wait_time--;
        // Updates the countdown shown on the shade. pay_shade stays set while ticks run, because
        // hiding it cancels the ticks first.
        pay_shade.gameObject.GetComponent<UIPanel_PayShade>().time_counter(_wait_time);
        if (_wait_time <= 0) {
            PaySucceed("fail|0");
            target = null;
        }
    }
}
