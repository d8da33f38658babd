/*
 * Character selection button: Init sets the icon and new badge and stores a callback that
 * ClickEvent forwards on click. Awake caches the toggle that FirstSelect needs, so FirstSelect
 * only works after Awake has run.
 */
using UnityEngine;

public class UICharacterBtn : MonoBehaviour
{
	public UISprite ButtonSprite;
	
	public GameObject newSprite;
	
	[HideInInspector]
	public UIToggle ToggleButton;
	
	UIEventListener.VoidDelegate mEvent;
	
	void Awake ( )
	{
		ToggleButton = ButtonSprite.GetComponent<UIToggle> ( );
	}

	public void Init ( string charName, UIEventListener.VoidDelegate buttonEvnet, bool isBuy = false, bool isNew = false )
	{
		// A bought character named x shows icon_x_on; otherwise it shows icon_x_off.
		ButtonSprite.spriteName = string.Format ("icon_{0}_{1}", charName, isBuy ? "on" : "off" );
		
		newSprite.SetActive ( isNew );
		
		mEvent = buttonEvnet;
		UIEventListener.Get ( ButtonSprite.gameObject ).onClick = ClickEvent;
	}
	
	void FirstSelect ( )
	{
		ToggleButton.SendMessage ( "OnClick" );
		ClickEvent ( gameObject );
	}
	
	void ClickEvent ( GameObject go )
	{
		if ( mEvent != null )
			mEvent ( go );
	}
}
