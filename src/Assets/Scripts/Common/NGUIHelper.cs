/*
 * Static helpers for NGUI widgets: number and time formatting, random list picks, a fill effect
 * driven by a coroutine, tween setup, button lookup, text formatting from templates, and digit
 * sprites. The Set* tween methods assign from and to values and then pass through ResetUITween,
 * which restarts the tweener forward. The text helpers fetch their templates from the DataManager
 * singleton by id before filling in values. The class keeps no fields, so calls share no state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

/// <summary>
/// NGUI 도와주는 함수 모음
/// </summary>
public class NGUIHelper
{
	#region comma
	/// <summary>
	/// 숫자 3자리 콤마
	/// </summary>
	/// <param name="iNumber">숫자.</param>
	public static string ReturnNumberAddComma(int iNumber)
	{
		// Values under 1000 skip the grouping pattern, which would otherwise pad to two digits.
		// For example, 1234567 becomes "1,234,567" using the current culture's group separator.
		return string.Format(iNumber < 1000 ? "{0}" : "{0:0,0}", iNumber);
	}

	/// <summary>
	/// 시간 00:00 으로 처리
	/// </summary>
	/// <param name="iTime">초 단위 시간.</param>
	public static string ReturnTimeAddComma(int iTime)
	{
		// Under a minute the result is always "00:SS", so 7 gives "00:07".
		if (iTime < 60)
			return iTime < 10 ? "00:0" + iTime : "00:" + iTime;

		// Minutes are not capped at 59 and there is no hours field, so 3725 gives 62 minutes and 5
		// seconds, shown as "62:05".
		string tTmpMin = iTime / 60 < 10 ? "0" + iTime / 60 : string.Empty + iTime / 60;
		string tTmpSec = iTime - (iTime / 60 * 60) < 10 ? "0" + (iTime - (iTime / 60 * 60)) : string.Empty + (iTime - (iTime / 60 * 60));
		return tTmpMin + ":" + tTmpSec;
	}
	#endregion comma

	#region random
	/// <summary>
	/// 널 체크 포함해서 리스트에서 임의의 요소를 반환하는 도우미 함수
	/// </summary>
	/// <returns>The object.</returns>
	/// <param name="list">List.</param>
	public static T RandomListObject<T>(List<T> list)
	{
		// A null or empty list returns default(T), which is null for reference types, instead of
		// throwing.
		if (null == list || 0 == list.Count) return default(T);

		int tCount = list.Count;
		// The int overload of Random.Range excludes its upper bound, so the index stays within 0
		// to Count-1.
		return list[Random.Range(0, tCount)];
	}
	#endregion random

	#region sprite effect
	/// <summary>
	/// 프레임마다 fillAmount를 채우는 blot 효과
	/// </summary>
	/// <param name="sprite">Target Sprite.</param>
	/// <param name="frame">Frame.</param>
	/// <param name="interval">Interval.</param>
	public static void blotEffect(UISprite sprite, int frame, float interval)
	{
		// The coroutine runs on the sprite's own MonoBehaviour, so it stops if that sprite's
		// object is deactivated or destroyed.
		sprite.StartCoroutine(EnumeratorBlotEffect(sprite, frame, interval));
	}
	
	private static IEnumerator EnumeratorBlotEffect(UISprite sprite, int frame, float interval)
	{
		for (int i = 0; i < frame; ++i)
		{
			// Fill rises in equal steps up to exactly 1. With frame 4 it goes 0.25, 0.5, 0.75,
			// 1.0, with a wait of interval seconds after each step. If frame is 0 or less, nothing
			// changes.
			sprite.fillAmount = (float)(i + 1) / (float)frame;
			yield return new WaitForSeconds(interval);
		}
	}
	#endregion sprite effect

	#region tween
	/// <summary>
	/// UITweener 초기화
	/// </summary>
	/// <param name="tweener">Tweener.</param>
	/// <param name="forward">If set to <c>true</c> forward.</param>
	/// <param name="isFinishedClear">If set to <c>true</c> is finished delegate clear.</param>
	/// <param name="duration">Time.</param>
	/// <param name="isReset">If set to <c>true</c> reset to beginning.</param>
	public static void ResetUITween(UITweener tweener, bool forward = true, bool isFinishedClear = false, float duration = 0f, bool isReset = true)
	{
		if (tweener == null) return;
		
		// Rewinding happens only for forward play, so a reverse play continues from the tweener's
		// current state.
		if (forward && isReset)
		{
			tweener.ResetToBeginning();
		}

		// A duration of 0 keeps the duration the tweener already has.
		if (duration != 0)
		{
			tweener.duration = duration;
		}

		tweener.Play(forward);
		
		if (isFinishedClear)
		{
			tweener.onFinished.Clear();
		}
	}
	
	public static void SetTweenColor(TweenColor tweenColor, Color beginColor, Color endColor, float setTime =0)
	{
		if (null == tweenColor) return;
		tweenColor.from = beginColor;
		tweenColor.to = endColor;
		
		ResetUITween(tweenColor, true, false, setTime);
	}
	
	/// <summary>
	/// Unlike the other setters, setTime has no default and must be passed.
	/// </summary>
	public static void SetTweenAlpha(TweenAlpha tweenAlpha, float begin, float end, float setTime)
	{
		if (null == tweenAlpha) return;
		tweenAlpha.from = begin;
		tweenAlpha.to = end;
		
		ResetUITween(tweenAlpha, true, false, setTime);
	}
	
	public static void SetTweenPosition(TweenPosition tweenPosition, Vector3 beginPos, Vector3 endPos, float setTime =0)
	{
		if (null == tweenPosition) return;
		
		tweenPosition.from = beginPos;
		tweenPosition.to = endPos;
		
		ResetUITween(tweenPosition, true, false, setTime);
	}
	
	public static void SetTweenScale(TweenScale tweenScale, Vector3 beginScale, Vector3 endScale, float setTime =0)
	{
		if (null == tweenScale ) return;
		tweenScale.from = beginScale;
		tweenScale.to = endScale;
		
		ResetUITween(tweenScale, true, false, setTime);
	}

	public static void SetTweenRotate(TweenRotation tweenRotation, float beginAngle, float endAngle, float setTime = 0)
	{
		if (null == tweenRotation ) return;
		// Both angles go on the Z axis only, which is the axis a flat UI element turns on.
		tweenRotation.from = Vector3.forward * beginAngle;
		tweenRotation.to = Vector3.forward * endAngle;
		
		ResetUITween(tweenRotation, true, false, setTime);
	}
	#endregion tween

	#region tk2d original

	/// <summary>
	/// 이름으로 버튼을 찾는다.
	/// UIToggle 이면 나머지 버튼의 UIImageButton을 활성화한다.
	/// </summary>
	/// <param name="Buttons">Buttons.</param>
	/// <param name="name">Button name.</param>
	public static T FindButton<T>(T[] Buttons, string name) where T : UnityEngine.Component
	{
		// If several buttons share the name, the last match is returned, and null is returned when
		// none match. For UIToggle arrays, each non-matching button that has a UIImageButton is
		// re-enabled, while the matching one is left as it is.
		int tLoop = Buttons.Length;
		
		T tTargetBtn = null;
		for (int i = 0; i < tLoop; ++i)
		{
			if (Buttons[i].name.CompareTo(name) == 0) 
			{
				tTargetBtn = Buttons[i];
			}		
			else if (typeof(T) == typeof(UIToggle))
			{
				UIImageButton imgbtnTmp = Buttons[i].GetComponent<UIImageButton>();
				
				if (imgbtnTmp)
				{
					imgbtnTmp.isEnabled = true;
				}
			}
		}
		
		return tTargetBtn;
	}
	#endregion //tk2d original

	#region String
	/// <summary>
	/// 텍스트 ID의 문자열을 인자로 포맷한다.
	/// </summary>
	/// <returns>The format.</returns>
	/// <param name="id">Identifier.</param>
	/// <param name="args">Arguments.</param>
	public static string StringFormat(int id, params System.Object[] args)
	{
		// Returns an empty string when UtilManager.StringNullCheck reports the template text as
		// missing, so string.Format is never reached with it.
		string baseString = Singleton<DataManager>.instance.GetText(id);
		if (UtilManager.StringNullCheck(baseString)) 
			return string.Empty;

		return string.Format(baseString, args);
	}

	public static string StringListFormat<T>(int id, List<T> list)
	{
		string baseString = Singleton<DataManager>.instance.GetText(id);
		if (UtilManager.StringNullCheck(baseString)) 
			return string.Empty;
		
		return StringListFormat<T>(baseString, list);
	}

	/// <summary>
	/// Each "{i}" is replaced with the ToString of list item i. Unlike string.Format, placeholders
	/// with no matching item stay in the text. For example, "{0} of {1}" with [3, 5] gives "3 of
	/// 5".
	/// </summary>
	public static string StringListFormat<T>(string baseString, List<T> list)
	{
		for (int i = 0, listCount = list.Count; i < listCount; ++i)
			baseString = baseString.Replace(string.Format("{{{0}}}", i), list[i].ToString());

		return baseString;
	}

	public static void TransToTypeList<T>(Transform parent, List<T> list) where T : UnityEngine.Component
	{
		// GetComponentsInChildren also includes the parent itself and, by default, skips inactive
		// children. Results are appended, so existing list entries are kept.
		T[] labelTmps = parent.gameObject.GetComponentsInChildren<T>();
		
		for (int i = 0, tLoopCount = labelTmps.Length; i < tLoopCount; ++i)
			list.Add(labelTmps[i]);
	}

	/// <summary>
	/// The digits fill the list from the ones place upward: list[0] holds the ones digit, list[1]
	/// the tens, and so on. Each sprite is named baseString plus the digit. Once the digits run
	/// out, slot 0 gets "0" and later slots get "-1". For example, 42 with three sprites and base
	/// "n" gives "n2", "n4", "n-1". Any digits beyond the list length are dropped.
	/// </summary>
	public static void SpriteToNumber(List<UISprite> list, int number, string baseString = "")
	{
		int tLoop = list.Count;
		int cursurNumber = number;
		
		for (int i = 0; i < tLoop; ++i)
		{
			if (cursurNumber == 0)
			{
				list[i].spriteName = string.Format("{0}{1}", baseString, i == 0 ? 0 : -1);
				continue;
			}

			int numTmp = cursurNumber % 10;
			cursurNumber = cursurNumber / 10;

			list[i].spriteName = string.Format("{0}{1}", baseString, numTmp);
		}
	}

	#endregion //string

	#region item
	/// <summary>
	/// 아이템 아이콘 처리 도우미 함수
	/// </summary>
	/// <param name="id">Identifier.</param>
	/// <param name="rewardIcon">Item icon.</param>
	/// <param name="rewardText">Item text.</param>
	public static void GetRewardItemIcon(int id, ref UISprite rewardIcon, ref UILabel rewardText)
	{
		// Sets the icon sprite and the count text from the reward info for this id, then activates
		// both objects.
		DataManager tDataManager = Singleton<DataManager>.instance;
		
		LANVAREX.RewardItemInfo tRewardMiscinfo = tDataManager.GetRewardItemInfo(id);
		rewardIcon.spriteName = tRewardMiscinfo.IconName;
		rewardIcon.gameObject.SetActive(true);
		
		rewardText.text = tRewardMiscinfo.ItemCount.ToString();
		rewardText.gameObject.SetActive(true);
	}
	#endregion item
}
