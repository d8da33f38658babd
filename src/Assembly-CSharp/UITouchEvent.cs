/*
 * Tutorial touch hook: AddDelegateEvent attaches TouchEventCall as a click handler. A click fades
 * out the current tutorial text and fires the current tutorial state's custom event.
 */
using UnityEngine;

public class UITouchEvent : MonoBehaviour {
	void Awake ( ) {
	}
	public void AddDelegateEvent ( GameObject go ) {
		// No handler is attached at tutorial steps 44 and 47, and clicks already attached do
		// nothing at step 47.
		if ( Singleton<DataManager>.instance.GetNewTutorialCurrentIndex() != 44 && Singleton<DataManager>.instance.GetNewTutorialCurrentIndex() != 47 )
			UITouchEventListener.Get ( go ).onClick = TouchEventCall;
	}
	public void TouchEventCall ( GameObject go ) {
		if ( Singleton<DataManager>.instance.GetNewTutorialCurrentIndex() != 47 ){
			if ( UITutorialStates.lobbyTutorialPanel != null ){
				UITutorialStates.lobbyTutorialPanel.isHelpTextPlaying = false;
				UITutorialStates.lobbyTutorialPanel.PlayTweenAlphaText ( 
	                UITutorialStates.lobbyTutorialPanel.currentText,
	                1f,
	                0f,
	                Singleton<DataManager>.instance.GetNewTutorialInfo().fadeOutTime,
	                "TweenAlphaTextFadeOutComplete" );
			}
			Immortal<UITutorialStateManager>.instance.CustomEventFromCurrentState ( );
		}
	}
}
