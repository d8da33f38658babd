/*
 * Wraps a UICharacterInfoPanel in a command that, when run, refreshes it with the account's
 * selected character and reports false once the panel is gone.
 */
using UnityEngine;
using LANVAREX;

/// <summary>
/// CharacterInfoPanelCommand.
/// </summary>

public class UICharacterInfoPanelCommand : Command
{
    private UICharacterInfoPanel mPanel;

    public UICharacterInfoPanelCommand(UICharacterInfoPanel panel)
    {
        mPanel = panel;
    }

    public override bool Excute()
    {
        if (mPanel)
        {
            mPanel.SetInfo(Singleton<PlayerAccountManager>.instance.selectChar);
            return true;
        }

        return false;
    }
}
