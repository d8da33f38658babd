/*
 * A two-button confirm popup. SetData fills the title and text from its first two values and
 * stores the OK and cancel callbacks; each button runs its callback, if one was given, then ends
 * the panel animation. PopupClose destroys the panel only outside the character-select and
 * main-game states.
 */
using UnityEngine;
using LANVAREX;

public class UIPopUpPanel : UIPanelBase
{
	public	enum PopUpType
	{
		None,
		Message,
	}
	public UIButton OKButton;
	public UIButton CancelButton;
	public UILabel TitleLabel;
	public UILabel ExplanationLabel;
	
	private UIEventListener.VoidDelegate mEvent;
	private UIEventListener.VoidDelegate mCancelEvent;

	public override void Awake_Init()
	{
		base.Awake_Init();
		
		UIEventListener.Get(OKButton.gameObject).onClick = ClickEvent;
		UIEventListener.Get(CancelButton.gameObject).onClick = CancelClickEvent;
	}

	protected override void PopupClose(GameObject go)
	{
		//팝업창을 닫아도 플레이어블에 닫히면 안되게 된다.
		if (Immortal<UIStateManager>.instance.FSM.Current_State != UIStateManager.UI_STATE.STATE_CHARACTERSELECT
    	    && Immortal<UIStateManager>.instance.FSM.Current_State != UIStateManager.UI_STATE.STATE_MAINGAME)
		{
			Destroy(gameObject);
		}
	}

	public void SetData(UIPopUpPanel.PopUpType _type, UIEventListener.VoidDelegate _event, UIEventListener.VoidDelegate _cancelEvnet, params object [] _values)
	{
		// With fewer than two values, the labels, layout and stored callbacks all stay unchanged.
		if (_values.Length < 2)
		{
			return;
		}
		
		TitleLabel.text = string.Format("{0}", _values[0]);

		ExplanationLabel.text = string.Format("{0}", _values[1]);
		
		switch (_type)
		{
			case UIPopUpPanel.PopUpType.None:
			{
				//do nothing
			}
			break;
	
			case UIPopUpPanel.PopUpType.Message:
			{
				// 연출로 인해 뒤로 숨어버리는 무언가를 처리하기 위함
				CancelButton.gameObject.SetActive(false);
				Vector3 centerPos = OKButton.transform.position;

				// Moves OK to the midpoint between both buttons: OK at x -100 and cancel at x 100
				// puts OK at 0.
				OKButton.transform.position = (centerPos + CancelButton.transform.position) * 0.5f;
			}
			break;
		}
		
		mEvent = _event;
		mCancelEvent = _cancelEvnet;
	}
	
	public void SetFontSize(int size)
	{
		ExplanationLabel.fontSize = size;
	}
	
	#region EventFuncion

	private void ClickEvent(GameObject go)
	{
		if (mEvent != null)
		{
			mEvent(go);
		}

		AnimationEndSuccess();
	}

	private void CancelClickEvent(GameObject go)
	{
		if (mCancelEvent != null)
		{
			mCancelEvent(go);
		}
		AnimationEndSuccess();
	}
	#endregion
}
