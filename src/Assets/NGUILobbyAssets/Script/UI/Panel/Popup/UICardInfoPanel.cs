/*
 * Shows an equipped card's details on top of the equip-item info panel. SetInfo toggles the jewel
 * icon from the item's values, sets the card icon, then lets the base fill in the rest. Awake_Init
 * registers an unequip command under UnEquipCommand, and OnDestroy removes it; running that
 * command turns the equip button back on.
 */
using UnityEngine;
using LANVAREX;

/// <summary>
/// 획득하여 장착한 카드창 을 표시해 주는 스크립트 입니다.
/// </summary>
public class UICardInfoPanel : UIEquipItemInfoPanel
{
    /// <summary>
    /// Key under which the unequip command is stored in CommandManager; other code runs the command
    /// by this string.
    /// </summary>
    public const string UnEquipCommand = "UICardInfoPanel_UnEquipCommand";

    private UITweener[] m_CardTweens;

    private bool m_isForward = false;

    public GameObject m_CardBlackBG;
    public UISprite m_jewel_icon;
    public float m_CardMoveTime = 1f;

    protected override void PopupClose(GameObject go)
    {

    }

    public override void Awake_Init()
    {
        base.Awake_Init();

        // Paired with the Remove in OnDestroy, so the registered command never outlives this
        // panel.
        Singleton<CommandManager>.instance.Add(UnEquipCommand, new UnEquipCardCommand(this));
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        Singleton<CommandManager>.instance.Remove(UnEquipCommand);
    }

    public override void SetInfo(LANVAREX.equipitemType _type, EquipItemInfo info, bool isNotBuy, UIEquipListBar bar)
    {
        //개척자 유물이나 고독한 무학의 유물
        if (info.miValue[(int)EquipItemInfo.EquipItemDictionary.ID] > 0)
        {
            // A positive ID hides the icon, and otherwise a positive upgrade-stone value shows it;
            // when neither is positive the icon keeps the state an earlier SetInfo left.
            if (m_jewel_icon)
                m_jewel_icon.gameObject.SetActive(false);
        }
        else if (info.miValue[(int)EquipItemInfo.EquipItemDictionary.UpGradeStone] > 0)
        {
            if (m_jewel_icon)
                m_jewel_icon.gameObject.SetActive(true);
        }

        m_IconSprite.spriteName = info.iconName;
        base.SetInfo(_type, info, isNotBuy, bar);
    }

    private void CardClick(GameObject go)
    {
        // Each click flips the direction: an odd click plays every card tween forward and shows
        // the black background, and the next click reverses them and hides it.
        m_isForward = !m_isForward;

        m_CardBlackBG.SetActive(m_isForward);

        int tweenCount = m_CardTweens.Length;
        for (int i = 0; i < tweenCount; i++)
        {
            NGUIHelper.ResetUITween(m_CardTweens[i], m_isForward, false, m_CardMoveTime);
        }

    }
}
public class UnEquipCardCommand : Command
{
    private UICardInfoPanel mPanel;


    public UnEquipCardCommand(UICardInfoPanel panel)
    {
        mPanel = panel;

    }


    public override bool Excute()
    {
        // Without a panel the command reports failure and skips base.Excute.
        if (mPanel == null)
        {
            return false;
        }

        mPanel.m_EquipmentButton.GetComponent<UIImageButton>().isEnabled = true;//장착 버튼 활성화 해줌.

        return base.Excute();
    }
}
