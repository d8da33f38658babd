/*
 * Wraps two UIGamePanel calls as Command objects. Each holds the panel it was given, and Excute
 * calls IncreaseRushCount or ResetRush on it; when the panel is null, Excute returns false without
 * acting.
 */
using UnityEngine;
using LANVAREX;

public class IncreaseRushCommand : Command
{
    private UIGamePanel mPanel;

    public IncreaseRushCommand(UIGamePanel panel)
    {
        mPanel = panel;
    }

    public override bool Excute()
    {
        if(mPanel == null)
        {
            return false;
        }

        mPanel.IncreaseRushCount();

        return true;
    }
}

public class ResetRushCommand : Command
{
    private UIGamePanel mPanel;

    public ResetRushCommand(UIGamePanel panel)
    {
        mPanel = panel;
    }

    public override bool Excute()
    {
        if (mPanel == null)
        {
            return false;
        }

        mPanel.ResetRush();

        return true;
    }
}
