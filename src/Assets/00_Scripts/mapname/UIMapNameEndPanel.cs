/*
 * Slides the first child position tween horizontally, either from center off to the left or from
 * the right into center. When the tween finishes, it runs a stored callback and then calls
 * AnimationEndSuccess.
 */
using UnityEngine;
using System;

public class UIMapNameEndPanel : UIPanelBase
{
	private TweenPosition m_tweenPosition;
	
	private TweenPosition childTweenPosition
	{
		get
		{
			if(m_tweenPosition == null)
			{
				m_tweenPosition = GetComponentInChildren<TweenPosition>();
			}
			
			return m_tweenPosition;
		}
	}
	
	public enum TweenDirection
	{
		FromCenterToLeft,
		
		FromRightToCenter
	}
	
	public void TweenEvent(TweenDirection tweenDir, System.Action callBack = null)
	{
		if(callBack != null)
		{
			// A null callback keeps the previously stored one, so that one runs again at the end
			// of this tween.
			mapTweenEndCallBack = callBack;
		}
		
		if(childTweenPosition)
		{
			switch(tweenDir)
			{
			case TweenDirection.FromCenterToLeft:
				childTweenPosition.from = Vector3.zero;
				childTweenPosition.to = Vector3.left * 2000;
				break;
				
			case TweenDirection.FromRightToCenter:
				childTweenPosition.from = Vector3.right * 1500;
				childTweenPosition.to = Vector3.zero;
				break;
			}
		}
		
		childTweenPosition.eventReceiver = gameObject;
		// The tween calls TweenEventEnd by name on this object when it finishes.
		childTweenPosition.callWhenFinished = "TweenEventEnd";
		
		NGUIHelper.ResetUITween(childTweenPosition, true, false, isReset:true);
	}
	
	private System.Action mapTweenEndCallBack;
	
	private void TweenEventEnd()
	{
		if(mapTweenEndCallBack != null)
		{
			mapTweenEndCallBack();
		}
		
		AnimationEndSuccess();
	}
}
