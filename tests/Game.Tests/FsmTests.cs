using UnityEngine;
using Xunit;

/// <summary>The UI flow's state machine (UIStateManager's own table) and the Immortal managers it leans on.</summary>
public class FsmTests : GameTest
{
	[Fact]
	public void ActionWithoutEntryInTheTableDoesNothing()
	{
		UIStateManager manager = Boot();

		// The title has no BACK entry, so the state stays at the title.
		manager.ActionEvent(UIStateManager.UI_ACTION.ACTION_BACK);
		Simulation.Run(1f);

		Assert.Equal(UIStateManager.UI_STATE.STATE_TITLE, manager.FSM.Current_State);
	}

	[Fact]
	public void NextStateIsEnteredOnlyAfterTheLeavingStateCallsBack()
	{
		UIStateManager manager = Boot();

		// The title leaves at the end of a coroutine that clears its panel.
		manager.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT);
		// Nothing changes on the same frame: the cartoon panel is not made until the title calls
		// back.
		Assert.Equal(UIStateManager.UI_STATE.STATE_TITLE, manager.FSM.Current_State);
		Assert.Null(Immortal<UIManager>.instance.GetPanel(UI_PANEL.CARTOON_PANEL));

		// Three seconds let the title's coroutine finish.
		Simulation.Run(3f);

		Assert.Equal(UIStateManager.UI_STATE.STATE_CARTOON, manager.FSM.Current_State);
		Assert.NotNull(Immortal<UIManager>.instance.GetPanel(UI_PANEL.CARTOON_PANEL));
	}

	[Fact]
	public void ImmortalMakesItsOwnObjectAndKeepsOne()
	{
		UtilManager util = Immortal<UtilManager>.instance;

		Assert.NotNull(util);
		// The object is created under the type's name.
		Assert.Same(util.gameObject, GameObject.Find("UtilManager"));
		Assert.Same(util, Immortal<UtilManager>.instance);
	}
}
