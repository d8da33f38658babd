/*
 * Asks the player to confirm a stage purchase. Awake_Init binds the three buttons, and SetData
 * fills the texts and keeps one callback per button. A click runs that button's callback, if set,
 * then AnimationEndSuccess, so a click before SetData only runs AnimationEndSuccess.
 */
using UnityEngine;

public class UIPopUpPanel_UnlockStage : UIPanelBase
{
	public enum PopUpType
	{
		Money = 0,	// paid in RMB (by SMS)
		Coin = 1,	// paid in coins
	}

	public UIButton Right_Button;
	public UIButton Left_Button;
	public UIButton Close_Button;
	public UILabel Money_Label;
	public UILabel Stage_Label;
	public GameObject MoneyObject;
	public GameObject CoinObject;

	private UIEventListener.VoidDelegate RightEvent;
	private UIEventListener.VoidDelegate LeftEvent;
	private UIEventListener.VoidDelegate CloseEvent;

	public bool hide_color = true;

	public override void Awake_Init()
	{
		base.Awake_Init();
		// hide_color takes Platform.show_price and chooses which of the two colours the price
		// label gets below.
		hide_color = Singleton<Platform>.instance.show_price;
		if (Money_Label)
		{
			Money_Label.color = hide_color ? new Color32(76, 67, 55, 255) : new Color32(201, 0, 0, 255);
		}
		if (Right_Button)
		{
			// Assigning onClick replaces any handler already set on that button.
			UIEventListener.Get(Right_Button.gameObject).onClick = RightClickEvent;
		}
		if (Left_Button)
		{
			UIEventListener.Get(Left_Button.gameObject).onClick = LeftClickEvent;
		}
		if (Close_Button)
		{
			UIEventListener.Get(Close_Button.gameObject).onClick = CloseClickEvent;
		}
	}

	/// <param name="cost">RMB (Money) or coins (Coin) the unlock costs.</param>
	/// <param name="unlockStage">Number of the stage the purchase opens.</param>
	public void SetData(PopUpType type, UIEventListener.VoidDelegate _RightEvent, UIEventListener.VoidDelegate _LeftEvent, UIEventListener.VoidDelegate _CloseEvent, int cost, int unlockStage)
	{
		RightEvent = _RightEvent;
		LeftEvent = _LeftEvent;
		CloseEvent = _CloseEvent;

		if (MoneyObject)
		{
			// For each of the two pop-up types exactly one of the money and coin objects is shown.
			MoneyObject.SetActive(type == PopUpType.Money);
		}
		if (CoinObject)
		{
			CoinObject.SetActive(type == PopUpType.Coin);
		}
		if (Money_Label)
		{
			// For Money with cost 6 the text is the prefix, then "6", then the money suffix; any
			// other type takes the coin suffix instead.
			Money_Label.text = "是否花费" + cost + (type == PopUpType.Money ? "元人民币，进行购买？" : "金币，进行购买？");
		}
		if (Stage_Label)
		{
			Stage_Label.text = unlockStage.ToString();
		}
	}

	void RightClickEvent(GameObject go)
	{
		if (RightEvent != null)
		{
			RightEvent(go);
		}
		// Runs whether or not a callback was set.
		AnimationEndSuccess();
	}

	void LeftClickEvent(GameObject go)
	{
		if (LeftEvent != null)
		{
			LeftEvent(go);
		}
		AnimationEndSuccess();
	}

	void CloseClickEvent(GameObject go)
	{
		if (CloseEvent != null)
		{
			CloseEvent(go);
		}
		AnimationEndSuccess();
	}
}
