using UnityEngine;
using Xunit;

/// <summary>The start: the first scene's UIStateManager runs the UI flow from the intro to the title.</summary>
public class StartTests : GameTest
{
	[Fact]
	public void BootReachesTitleWithItsPanelUp()
	{
		UIStateManager manager = Boot();

		// The title panel must be built and active, not only the state reached.
		Assert.Equal(UIStateManager.UI_STATE.STATE_TITLE, manager.FSM.Current_State);
		UIPanelBase title = Immortal<UIManager>.instance.GetPanel(UI_PANEL.TITLE_PANEL);
		Assert.NotNull(title);
		Assert.IsType<UITitlePanel>(title);
		Assert.True(title.gameObject.activeInHierarchy);
	}
}
