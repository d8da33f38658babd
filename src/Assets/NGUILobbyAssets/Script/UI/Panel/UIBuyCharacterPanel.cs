/*
 * Builds the character selection panel and drives buying and levelling characters. Init creates
 * one button per character name, marks each as bought if its saved Level is above 0, selects the
 * account's current character, centres a short row and registers LevelUpCommand. A click maps the
 * button's sprite name back to a character, and UpdateInfo then refreshes the stats, the price and
 * which buy or level-up controls show. Buying goes through a confirmation popup, then SMS payment
 * or a debug shortcut; PayResult saves the new character's level and default gear. Closing stores
 * the selected character and asks the lobby to update.
 */
using LANVAREX;
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 캐릭터 역대무장 선택 판넬 관리하는 스크립트 입니다.
/// </summary>

public class UIBuyCharacterPanel : UIPanelBase
{
    public UILabel needMoney;
    public UILabel Explanation;
    public UILabel[] stateLabels;
    public UISprite nameSprite;
    public UISprite charIllustration;
    public UITable Table;
    public UIButton BuyButton;
    public UIButton LevelUpButton;
    public UIButton MoreButton;
    public UIButton CloseButton;



    public UISprite CharRmb;

    private PlayerCharacterType SelectCharacterType;

    /// <summary>
    /// Registered in Init and removed in OnDestroy; running it calls UpdateInfo to refresh the
    /// panel for the current selection.
    /// </summary>
    public static readonly string LevelUpCommand = "UIBuyCharacterPanel_LevelUpCommand";

    /// <summary>
    /// Filled in enum order; charBtnList is later indexed by (int)PlayerCharacterType, which relies
    /// on the buttons being added in that same order.
    /// </summary>
    private string[] strCharNames;
    //어떤 캐릭터들이 어떤 버튼을 누를 것인지 이름이랑 버튼 넣어줌
    private List<UICharacterBtn> charBtnList = new List<UICharacterBtn>();

    //선택된 캐릭터의 sprite
    private string m_spriteName;
    /// <summary>
    /// Price for the selected character: LevelUpCoin once it is bought, BuyJewel before; UpdateInfo
    /// overwrites this starting value, and it is passed to the level-up panel.
    /// </summary>
    private int m_iNeedCount = 1000;

    //해당 캐릭터를 샀는지 체크
    private bool isBuy
    {
        get
        {

            // A saved Level of 0 means not bought; any other value counts as bought.
            int Temp_Level = Singleton<DataManager>.instance.GetIntData(string.Format(DataKey.Level, UtilManager.EnumToString(SelectCharacterType)));

            if (Temp_Level == 0)
            { return false; }
            return true;
        }
    }

    /// <summary>
    /// 액티브 처리.
    /// </summary>
    public override void Init()
    {
        base.Init();

        // Hidden here and shown again by UpdateInfo when a price is displayed.
        CharRmb.gameObject.SetActive(false);

        ResourceManager Temp_resourceManager = Immortal<ResourceManager>.instance;
        Object Temp_Obj = Resources.Load(NGUIResourcesPath.NGUILobbyItemPath + "CharButton");

        //캐릭터 이름 버튼 에 스프라이트 교체
        strCharNames = UtilManager.EnumToStringArray<PlayerCharacterType>();

        // The last two enum names get no button.
        for (int i = 0; i < strCharNames.Length - 2; i++)
        {
            //버튼 생성
            GameObject Temp_CharBtnObject = Temp_resourceManager.LoadPrefap(Temp_Obj, Table.gameObject, Vector3.zero, Vector3.zero);
            UICharacterBtn Temp_CharacterButton = Temp_CharBtnObject.GetComponent<UICharacterBtn>();

            if (Temp_CharacterButton)
            {
                //해당캐릭터를 샀는지 체크
                bool isBuy = Singleton<DataManager>.instance.GetIntData(string.Format(DataKey.Level, strCharNames[i])) > 0;
                // Checked per name here, because the isBuy property reads SelectCharacterType,
                // which is not set yet.
                Temp_CharacterButton.Init(strCharNames[i], clickEvent, isBuy);

                charBtnList.Add(Temp_CharacterButton);

                // The first button's collider is turned off so it cannot be clicked.
                Temp_CharacterButton.collider.enabled = (i != 0);
            }

        }

        // Lays out the buttons first, because the centring step below reads their local positions.
        Table.Reposition();

        //기본 셋팅
        charBtnList[(int)Singleton<PlayerAccountManager>.instance.selectChar].Invoke("FirstSelect", 0);

        //캐릭터 버튼이 5개 이하일 경우, 중앙 정렬을 위한 처리
        int ItemCount = charBtnList.Count;
        // With fewer than five buttons, each y is flattened to 0 and the table is moved by half
        // the sum of the first and last positions; for example, first at x=0 and last at x=300
        // moves the table to x=-150, which centres the row.
        if (ItemCount < 5)
        {
            Vector3 Temp_TablePos = Vector3.zero;
            for (int i = 0; i < ItemCount; i++)
            {

                //간격을 없애줌
                Transform Temp_ItemTransform = charBtnList[i].transform;

                // Subtracting the current y from itself leaves the button at y=0.
                Temp_ItemTransform.localPosition += (Vector3.down * Temp_ItemTransform.localPosition.y);

                if (i == 0 || i == ItemCount - 1)
                {
                    Temp_TablePos += Temp_ItemTransform.localPosition;
                }
            }

            Table.transform.localPosition = Temp_TablePos * -0.5f;
        }

        UIEventListener.SetOnClickEvent(BuyButton.gameObject, BuyEvent);
        UIEventListener.SetOnClickEvent(LevelUpButton.gameObject, LevelUpEvent);
        UIEventListener.SetOnClickEvent(MoreButton.gameObject, CharacterInfo);
        UIEventListener.SetOnClickEvent(MoreButton.gameObject, CharacterInfo);
        UIEventListener.SetOnClickEvent(CloseButton.gameObject, CloseEvent);

        // Registration is paired with the Remove in OnDestroy.
        Singleton<CommandManager>.instance.Add(LevelUpCommand, new UIBuyCharacterPanelLevelUpCommand(this));
    }

    protected override void PopupClose(GameObject go)
    {

    }

    public override void OnDestroy()
    {
        Singleton<CommandManager>.instance.Remove(LevelUpCommand);

        base.OnDestroy();
    }

    /// <summary>
    /// 캐릭터 버튼 클릭 이벤트.
    /// </summary>
    private void clickEvent(GameObject go)
    {


        //캐릭터 변경 처리
        int count = strCharNames.Length;
        for (int i = 0; i < count; i++)
        {
            // Contains matches by substring, so the first enum name found inside the clicked
            // button's sprite name wins; a click on an object without UICharacterBtn does nothing.
            UICharacterBtn btn = go.GetComponent<UICharacterBtn>();
            if (btn != null)
            {
                if (btn.ButtonSprite.spriteName.Contains(strCharNames[i]))
                {
                    UpdateInfo(strCharNames[i]);
                    return;
                }
            }
        }
    }

    private void UpdateInfo(string name)
    {
        PlayerCharacterType newType = UtilManager.StringToEnum<PlayerCharacterType>(name);

        // Clicking the already selected character returns early without any refresh.
        if (SelectCharacterType == newType)
            return;

        SelectCharacterType = newType;

        // isBuy now reads the new selection, so only bought characters become the account's
        // selected character.
        if (isBuy)
            Singleton<PlayerAccountManager>.instance.selectChar = SelectCharacterType;

        // This name string is what UpdateInfo uses for its data keys and sprite names.
        m_spriteName = name;

        UpdateInfo();
    }

    public void UpdateInfo()
    {

        int charLevel = Singleton<DataManager>.instance.GetIntData(string.Format(DataKey.Level, m_spriteName));

        bool isBuy = (charLevel != 0);

        LevelUpButton.gameObject.SetActive(isBuy);

        // An unbought character shows its level 1 stats.
        if (!isBuy) charLevel = 1;

        PCStat mCharInfo = Singleton<DrariTecStatTable>.instance.GETPCInfo(UtilManager.StringToEnum<PlayerCharacterType>(m_spriteName), charLevel);

        stateLabels[0].text = string.Format("Lv. {0}", charLevel);
        stateLabels[0].MakePixelPerfect();

        // Labels 1 to 3 take stat values 0 to 2, so stateLabels needs at least four entries.
        for (int i = 0; i < 3; i++)
        {
            stateLabels[i + 1].text = mCharInfo.GetValue(i).ToString();
        }

        nameSprite.spriteName = string.Format("name_{0}", m_spriteName);
        charIllustration.spriteName = string.Format("illust_{0}", m_spriteName);

        if (isBuy)
            m_iNeedCount = mCharInfo.LevelUpCoin;
        else
            m_iNeedCount = mCharInfo.BuyJewel;

        if (!isBuy)
        {
            // kuwan shows the guanyu price, and every other unbought character shows the zhangfei
            // price.
            if (UtilManager.StringToEnum<PlayerCharacterType>(m_spriteName) == UtilManager.StringToEnum<PlayerCharacterType>("kuwan"))
            {
                needMoney.text = Singleton<Platform>.instance.price_guanyu + " 元";
            }
            else
            {
                needMoney.text = Singleton<Platform>.instance.price_zhangfei + " 元";
            }

            BuyButton.gameObject.SetActive(true);
            needMoney.gameObject.SetActive(true);
            CharRmb.gameObject.SetActive(true);
        }
        else
        {

            needMoney.text = NGUIHelper.ReturnNumberAddComma(m_iNeedCount);

            // At level 30 or higher all purchase controls are hidden, including the level-up
            // button that was turned on above.
            if (charLevel >= 30)
            {
                needMoney.gameObject.SetActive(false);
                CharRmb.gameObject.SetActive(false);
                BuyButton.gameObject.SetActive(false);
                LevelUpButton.gameObject.SetActive(false);
            }
            else if (charLevel >= LANVAREX.Common.RMB_LEVEL)
            {
                // At or above RMB_LEVEL the price is shown with the currency icon; below it the
                // icon stays hidden.
                needMoney.gameObject.SetActive(true);
                CharRmb.gameObject.SetActive(true);
            }
            else
            {
                needMoney.gameObject.SetActive(true);
                CharRmb.gameObject.SetActive(false);
            }
        }
        // The text key is "130", then the enum's int, then "0001"; for example, type 2 gives
        // "13020001".
        Explanation.text = Singleton<DataManager>.instance.GetText(string.Format("130{0}0001", (int)SelectCharacterType));

    }

    /// <summary>
    /// 해당 캐릭터 구입 이벤트.
    /// </summary>
    private void BuyEvent(GameObject go)
    {

        // If no popup panel comes back, nothing happens.
        UIPanelBase panel = Immortal<UIManager>.instance.ShowPanel(UI_PANEL.POPUP_PANEL);
        DataManager data = Singleton<DataManager>.instance;

        if (panel)
        {
            string charName = string.Empty;
            string charType = UtilManager.EnumToString(SelectCharacterType);

            // Only three types get a display name; any other leaves charName empty in the message.
            if (charType == "jangbi")
                charName = "张飞";
            else if (charType == "joun")
                charName = "赵云";
            else if (charType == "kuwan")
                charName = "关羽";

            (panel as UIPopUpPanel).SetData(UIPopUpPanel.PopUpType.None, AcceptBuy, null, data.GetText(13000076), string.Format(data.GetText(13000077), charName));
        }
    }

    /// <summary>
    /// 캐릭터 구입 구매확인 창에서 확인 누르면 실행..
    /// </summary>
    private void AcceptBuy(GameObject go)
    {
        PluyginNotify.instance.target = this;

        // Only jangbi and kuwan set a pay type; any other character keeps whatever payType was set
        // before.
        if (UtilManager.EnumToString(SelectCharacterType) == "jangbi")
        {
            PluyginNotify.instance.payType = PluyginNotify.PAY_TYPE.BUY_CHAR_ZHANGFEI_BUY;
        }
        else if (UtilManager.EnumToString(SelectCharacterType) == "kuwan")
        {
            PluyginNotify.instance.payType = PluyginNotify.PAY_TYPE.BUY_CHAR_GUANYU_BUY;
        }

        // With the debug flag set, SMS payment is skipped and PayResult(true) runs at once.
        if (Singleton<Platform>.instance.pay_debug)
            PayResult(true);
        else
            Singleton<Platform>.instance.smsPay("购买角色", "购买角色", string.Empty, string.Empty);
    }
    public void PayResult(bool result)
    {
        if (result)
        {
            Debug.Log("购买角色成功");
            Debug.Log("pay succes");
            //아이템 구입!!
            string CharType = UtilManager.EnumToString(SelectCharacterType);

            // Saving a nonzero level is what marks the character as bought everywhere isBuy-style
            // checks read this key.
            Singleton<DataManager>.instance.SaveData(string.Format(DataKey.Level, CharType), 2);
            // Re-initialises the matching button as bought, indexed by the enum value.
            charBtnList[(int)SelectCharacterType].Init(CharType, clickEvent, true, false);
            Singleton<EquipItemManager>.instance.SetDefaltEquipItem(equipitemType.Weapon, string.Format(DataKey.EquipWeaponID, CharType), SelectCharacterType);

            // jangbi gets its own keys; every other character gets the kuwan keys.
            if (CharType == "jangbi")
            {
                Singleton<DataManager>.instance.SaveData("Equip_Armorjangbi_ID", 5000006); //아머
                Singleton<DataManager>.instance.SaveData("Equip_Treasurejangbi_ID", 6000012);//트레져
                Singleton<DataManager>.instance.SaveData("Cavalry_Shield_Level", 1);// 쉴드
                Singleton<DataManager>.instance.SaveData("LifeJade_Level", 1);
                Singleton<DataManager>.instance.SaveData("jangbiSkill_Select", 1);

            }
            else
            {
                Singleton<DataManager>.instance.SaveData("Equip_Armorkuwan_ID", 5000006); //아머
                Singleton<DataManager>.instance.SaveData("Equip_Treasurekuwan_ID", 6000012);//트레져
                Singleton<DataManager>.instance.SaveData("Cavalry_Shield_Level", 1);// 쉴드
                Singleton<DataManager>.instance.SaveData("LifeJade_Level", 1);
                Singleton<DataManager>.instance.SaveData("kuwanSkill_Select", 1);
            }

            Singleton<PlayerAccountManager>.instance.selectChar = SelectCharacterType;

            // SelectCharacterType is unchanged, so the argument-less UpdateInfo is called directly
            // and it now takes the bought branch.
            UpdateInfo();//새로운 캐릭 창 업데이트
        }
        else
        {
            Debug.Log("购买装备失败");
            Debug.Log("pay fail");
        }
    }
    /// <summary>
    /// 캐릭터 레벨 업 이벤트 실행.
    /// </summary>
    private void LevelUpEvent(GameObject go)
    {

        //캐릭터 구입 후 버튼 클릭이여야만 처리 
        if (!isBuy) return;

        UIPanelBase panel = Immortal<UIManager>.instance.ShowPanel(UI_PANEL.CHARACTERLEVELUP_PANEL);

        if (panel)
            (panel as UICharacterLevelUpPanel).SetInfo(SelectCharacterType, m_iNeedCount);
    }

    /// <summary>
    /// 상세 정보 이벤트.
    /// </summary>
    private void CharacterInfo(GameObject go)
    {
        //캐릭터 구입 후 버튼 클릭이여야만 처리 
        if (!isBuy) return;

        // Stores the selection before opening the info panel.
        Singleton<PlayerAccountManager>.instance.selectChar = SelectCharacterType;

        UIPanelBase panel = Immortal<UIManager>.instance.ShowPanel(UI_PANEL.CHARACTERINFO_PANEL);

        if (panel)
            (panel as UICharacterInfoPanel).SetInfo(SelectCharacterType);
    }

    /// <summary>
    /// 역대 무장 선택창 닫는 이벤트.
    /// </summary>
    private void CloseEvent(GameObject go)
    {
        int charLevel = Singleton<DataManager>.instance.GetIntData(string.Format(DataKey.Level, UtilManager.EnumToString(SelectCharacterType)));

        // Only a bought character is stored as the account's selection on close.
        if (charLevel > 0 && isBuy) Singleton<PlayerAccountManager>.instance.selectChar = SelectCharacterType;

        Singleton<CommandManager>.instance.Excute(UILobbyPanel.LobbyPanelUpdate);
        Destroy(gameObject);
        Resources.UnloadUnusedAssets();
    }
}

/// <summary>
/// UIBuyCharacterPanelLevelUpCommand.
/// </summary>
public class UIBuyCharacterPanelLevelUpCommand : Command
{
    private UIBuyCharacterPanel mPanel;

    public UIBuyCharacterPanelLevelUpCommand(UIBuyCharacterPanel panel)
    {
        mPanel = panel;
    }

    public override bool Excute()
    {
        // Reports false once the panel is gone, so the refresh is skipped.
        if (mPanel)
        {
            mPanel.UpdateInfo();
            return true;
        }

        return false;
    }
}
