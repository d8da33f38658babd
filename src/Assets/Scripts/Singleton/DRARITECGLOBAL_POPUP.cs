using UnityEngine;

/// <summary>
/// Commands PlayerAccountManager registers under the currency keys: run when a purchase or stage start lacks
/// mandu, coins or jewels, they tell the player so in the mini pop-up (as the other "not possible" notices do).
/// </summary>
public static class DRARITECGLOBAL_POPUP
{
	public class ManduLackPopUpCommand : Command
	{
		public override bool Excute()
		{
			return ShowLackPopUp("包子不足！");
		}
	}

	public class MoneyLackPopUpCommand : Command
	{
		public override bool Excute()
		{
			return ShowLackPopUp("金币不足！");
		}
	}

	public class JewelLackPopUpCommand : Command
	{
		public override bool Excute()
		{
			return ShowLackPopUp("宝石不足！");
		}
	}

	private static bool ShowLackPopUp(string message)
	{
		UIPanelBase panel = Immortal<UIManager>.instance.ShowPanel(UI_PANEL.MINIPOPUP_PANEL, false, false);
		if (panel)
		{
			panel.SendMessage("SetText", message, SendMessageOptions.DontRequireReceiver);
		}
		return panel != null;
	}
}
