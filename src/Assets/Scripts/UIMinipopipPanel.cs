/*
 * A one-label popup: Awake_Init registers Exit, which ends the panel animation, as the click
 * handler of the object SetBG(0.6f, -1) returns, and the private setters change the label's text
 * or font size.
 */
using UnityEngine;

public class UIMinipopupPanel : UIPanelBase
{
	public UILabel m_Label;

	public override void Awake_Init()
	{
		base.Awake_Init();
		
		UIEventListener.SetOnClickEvent(SetBG(0.6f, -1), Exit);
	}
	
	private void SetText(int id)
	{
		m_Label.text = Singleton<DataManager>.instance.GetText(id);
	}
	
	private void SetText(string text)
	{
		m_Label.text = text;
	}
	
	private void SetSize(int size)
	{
		m_Label.fontSize = size;
	}
	
	private void Exit(GameObject go)
	{
		AnimationEndSuccess();
	}
}
