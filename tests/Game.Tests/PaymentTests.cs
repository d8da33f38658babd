using Billing;
using LANVAREX;
using UnityEngine;
using Xunit;

/// <summary>
/// Paid buttons: the buyer hands the order to Platform.smsPay, the pay shade waits, the carrier's answer comes
/// back through PluyginNotify.PaySucceed to the buyer's PayResult. The billing stand-in answers unpaid; only a test makes it
/// answer paid.
/// </summary>
public class PaymentTests : GameTest
{
	UIStateManager manager;
	/// <summary>
	/// This is read on each use. A field initializer runs before the GameTest constructor replaces
	/// the DataManager, so it would hold the old one.
	/// </summary>
	DataManager data { get { return Singleton<DataManager>.instance; } }

	/// <summary>Title start (first install seeds 100 coins), then a screen of the UI flow (for a run: the stage's map name first).</summary>
	void StartAt(UIStateManager.UI_STATE state, int chapter = 1, int stage = 1)
	{
		manager = Boot();
		Click(GameObject.Find("StartButton"));
		Simulation.Run(1f);
		data.Chapter = chapter;
		data.Stage = stage;
		manager.FSM.Enable(state);
		// The map-name screen needs 8 s to hand over to the run.
		Simulation.Run(state == UIStateManager.UI_STATE.STATE_MAPNAME ? 8f : 2f);
	}

	/// <summary>Clicks a paid button: the pay shade is up while the carrier answers, its count going down, and gone after
	/// its answer.</summary>
	void Pay(string button)
	{
		Click(GameObject.Find(button));
		// Assert.True on a UnityEngine.Object uses its bool conversion, which is true only while
		// the panel exists.
		Assert.True(Immortal<UIManager>.instance.GetPanel(UI_PANEL.PAY_SHADE));
		Simulation.Run(2.5f);
		Assert.Equal("58", GameObject.Find("PayShade/Counter").GetComponent<UILabel>().text);
		// The total wait is 2.5 + (AnswerDelay - 2) = AnswerDelay + 0.5, half a second past the
		// answer.
		Simulation.Run(CarrierBilling.AnswerDelay - 2f);
		Assert.False(Immortal<UIManager>.instance.GetPanel(UI_PANEL.PAY_SHADE));
		// No buyer is left registered to receive an answer.
		Assert.Null(PluyginNotify.instance.target);
	}

	[Fact]
	public void UnpaidAnswerGrantsNothing()
	{
		StartAt(UIStateManager.UI_STATE.STATE_LOBBY);
		Click(GameObject.Find("CoinAdd"));

		Pay("RechargeCoins/RightButton");

		Assert.Equal("fail", PluyginNotify.instance.ifPayok);
		Assert.Equal(100, data.GetIntData(DataKey.Money));
		Assert.False(Singleton<Platform>.instance.pay_debug);
	}

	[Fact]
	public void PaidAnswerGrantsWhatTheBuyerSells()
	{
		StartAt(UIStateManager.UI_STATE.STATE_LOBBY);
		// The paid answer is reset in finally, so a failed assertion cannot leave later tests
		// answered paid.
		CarrierBilling.AnswerPaidForTests(true);
		try
		{
			Click(GameObject.Find("CoinAdd"));
			Pay("RechargeCoins/RightButton");
			// This is the 100 coins from the first install plus the 150000 from the purchase.
			Assert.Equal(100 + 150000, data.GetIntData(DataKey.Money));

			// a hero from the character shop: level 2, his equipment and skill
			Click(GameObject.Find("CharShopButton"));
			Click(GameObject.Find("UIBuyCharacterPanel/Table").transform.GetChild(2).gameObject);   // None, joun, kuwan, jangbi
			Click(GameObject.Find("UIBuyCharacterPanel/BuyButton"));
			Pay("UIPopUpPanel/OKButton");
			Assert.Equal(2, data.GetIntData("kuwan_Level"));
			Assert.Equal(5000006, data.GetIntData("Equip_Armorkuwan_ID"));
		}
		finally
		{
			CarrierBilling.AnswerPaidForTests(false);
		}
	}

	/// <summary>
	/// Dying in a run (chapters 6-10 charge the continue in money): unpaid, the run ends in the result screen;
	/// one-click max level paid makes the hero level 30 and the run goes on.
	/// </summary>
	[Theory]
	[InlineData(false, "DieStopPanel/Normal/ContinueButton")]
	[InlineData(true, "DieStopPanel/Normal/LevelMaxButton")]
	public void DieStopUnpaidEndsTheRunMaxLevelPaidRaisesTheHero(bool paid, string button)
	{
		StartAt(UIStateManager.UI_STATE.STATE_MAPNAME, 6, 1);
		Assert.Equal(UIStateManager.UI_STATE.STATE_MAINGAME, manager.FSM.Current_State);
		PCBehavior hero = Immortal<InGamePlayManager>.instance.GetPlayer;
		// Ten times the maximum health kills the hero whatever the defence.
		hero.SendMessage("TakeDamaged", hero.GETStatInfo.GetMaxHealth * 10);
		// Six seconds let the death play out and the popup appear.
		Simulation.Run(6f);
		Assert.Equal("继续1元", GameObject.Find("DieStopPanel/Normal/ContinueButton/Label").GetComponent<UILabel>().text);

		CarrierBilling.AnswerPaidForTests(paid);
		try
		{
			Pay(button);
		}
		finally
		{
			CarrierBilling.AnswerPaidForTests(false);
		}

		Assert.Equal(paid ? 30 : 2, data.GetIntData("joun_Level"));
		// The cast to bool tests whether the result panel exists.
		Assert.Equal(!paid, (bool)Immortal<UIManager>.instance.GetPanel(UI_PANEL.RESULT_PANEL));
	}
}
