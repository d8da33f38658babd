/*
 * Runs a two-price coin purchase popup. Awake_Init colors every label by the platform's show_price
 * flag and wires only the buttons that are assigned; SetData stores the three callbacks and writes
 * the right price to Labels[1] and the left to Labels[0], so Labels needs at least two entries.
 * Each click runs its callback, if set, then AnimationEndSuccess.
 */
using UnityEngine;

public class UIPopUpPanel_BuyCoins : UIPanelBase
{
	public UIButton Left_Button;
	public UIButton Right_Button;
	public UIButton Close_Button;
	public UILabel[] Labels;
	
	private UIEventListener.VoidDelegate RightEvent;
	private UIEventListener.VoidDelegate LeftEvent;
	private UIEventListener.VoidDelegate CloseEvent;	
	
	public bool hide_color = true;
	
	public override void Awake_Init()
	{
		 base.Awake_Init();
		 hide_color = Singleton<Platform>.instance.show_price;
		 SetLablesColor(hide_color);
		 
		 var inGameManager = Immortal<InGamePlayManager>.instance;
	
		 if(Right_Button)
		 {
		 	UIEventListener.Get(Right_Button.gameObject).onClick = RightClickEvent;
		 }
		 if(Left_Button)
		 {
		 	UIEventListener.Get(Left_Button.gameObject).onClick = LeftClickEvent;
		 }
		 if(Close_Button)
		 {
		 	UIEventListener.Get(Close_Button.gameObject).onClick = CloseClickEvent;
		 }
	}
	
	public void SetData(UIEventListener.VoidDelegate _RightEvent, UIEventListener.VoidDelegate _LeftEvnet, UIEventListener.VoidDelegate _CloseEvnet, int right_money, int left_money)
	{
		RightEvent = _RightEvent;
		LeftEvent = _LeftEvnet;
		CloseEvent = _CloseEvnet;
		
		Labels[1].text = "人民币" + right_money + "元";
		Labels[0].text = "人民币" + left_money + "元";
	}
	
	void RightClickEvent(GameObject go)
	{
		if(RightEvent != null)
		{
			RightEvent(go);
		}
		AnimationEndSuccess();
	}
	
	void LeftClickEvent(GameObject go)
	{
		if(LeftEvent != null)
		{
			LeftEvent(go);
		}
		AnimationEndSuccess();
	}
	
	void CloseClickEvent(GameObject go)
	{
		if(CloseEvent != null)
		{
			CloseEvent(go);
		}
		AnimationEndSuccess();
	}
	
   void SetLablesColor(bool show)
   {
   		    // show true gives the first color, false the red one, applied to all of Labels.
   		    Color32 color;
			if(show)
			{
				color = new Color32(76, 67, 55, 255);				
			}
			else
			{
				color = new Color32(201, 0, 0, 255);
			}
			
			for(int i =0; i < Labels.Length; i++)
			{
				Labels[i].color = color;
			}
  }	
}
