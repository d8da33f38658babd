// Stand-in for NGUI's animation side: RealTime, UITweener and TweenPosition/TweenScale/TweenRotation/TweenAlpha/
// TweenColor (advancing with time in Update, with the eventReceiver/callWhenFinished message the project uses),
// UISpriteAnimation (stepping the atlas frames named namePrefix*, with the project's Sprite, Reset, isRealTIme and
// style) and SpringPanel. Tweens use scaled time unless ignoreTimeScale, then unscaled time.
using System.Collections.Generic;
using UnityEngine;

public static class RealTime
{
	public static float time { get { return Time.realtimeSinceStartup; } }
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
	public enum Style { Once, Loop, PingPong }

	public static UITweener current;

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public bool ignoreTimeScale = true;
	public float delay = 0f;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	/// The project's finish message: callWhenFinished is sent by name to eventReceiver.
	public GameObject eventReceiver;
	public string callWhenFinished;

	bool mStarted = false;
	float mStartTime = 0f;
	float mDuration = 0f;
	float mAmountPerDelta = 1000f;
	float mFactor = 0f;

	/// Change of the factor per second, signed by the direction of play.
	public float amountPerDelta
	{
		get
		{
			if (mDuration != duration)
			{
				mDuration = duration;
				mAmountPerDelta = Mathf.Abs(duration > 0f ? 1f / duration : 1000f) * Mathf.Sign(mAmountPerDelta);
			}
			return mAmountPerDelta;
		}
	}

	protected void Update ()
	{
		float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
		float time = ignoreTimeScale ? RealTime.time : Time.time;

		if (!mStarted)
		{
			mStarted = true;
			mStartTime = time + delay;
		}
		if (time < mStartTime) return;

		mFactor += amountPerDelta * delta;

		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
				mAmountPerDelta = -mAmountPerDelta;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mFactor -= Mathf.Floor(mFactor);
				mAmountPerDelta = -mAmountPerDelta;
			}
		}

		if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;

			if (current != this)
			{
				UITweener before = current;
				current = this;
				try
				{
					EventDelegate.Execute(onFinished);
					if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
						eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
				}
				finally { current = before; }
			}
		}
		else Sample(mFactor, false);
	}

	public void Sample (float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		switch (method)
		{
			case Method.EaseIn: val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val)); break;
			case Method.EaseOut: val = Mathf.Sin(0.5f * Mathf.PI * val); break;
			case Method.EaseInOut: val = val - Mathf.Sin(2f * Mathf.PI * val) / (2f * Mathf.PI); break;
			case Method.BounceIn: val = Bounce(val); break;
			case Method.BounceOut: val = 1f - Bounce(1f - val); break;
		}
		OnUpdate(val, isFinished);
	}

	// Penner's bounce curve.
	static float Bounce (float val)
	{
		if (val < 0.363636f) return 7.5625f * val * val;
		if (val < 0.727272f) { val -= 0.545454f; return 7.5625f * val * val + 0.75f; }
		if (val < 0.909090f) { val -= 0.818181f; return 7.5625f * val * val + 0.9375f; }
		val -= 0.9545454f;
		return 7.5625f * val * val + 0.984375f;
	}

	public void PlayForward () { Play(true); }
	public void PlayReverse () { Play(false); }

	/// Runs the tween towards 'to' (forward) or towards 'from', from where it is now.
	public void Play (bool forward)
	{
		mAmountPerDelta = Mathf.Abs(amountPerDelta);
		if (!forward) mAmountPerDelta = -mAmountPerDelta;
		enabled = true;
	}

	/// Back to the start of the current direction, shown at once; the delay counts again.
	public void ResetToBeginning ()
	{
		mStarted = false;
		mFactor = amountPerDelta < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	protected abstract void OnUpdate (float factor, bool isFinished);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 value
	{
		get { return transform.localPosition; }
		set { transform.localPosition = value; }
	}

	protected override void OnUpdate (float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 value
	{
		get { return transform.localScale; }
		set { transform.localScale = value; }
	}

	protected override void OnUpdate (float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }
}

/// Rotates through the Euler angles from 'from' to 'to'.
public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Quaternion value
	{
		get { return transform.localRotation; }
		set { transform.localRotation = value; }
	}

	protected override void OnUpdate (float factor, bool isFinished)
	{
		value = Quaternion.Euler(new Vector3(
			from.x + (to.x - from.x) * factor,
			from.y + (to.y - from.y) * factor,
			from.z + (to.z - from.z) * factor));
	}
}

/// Fades the widget or panel on the object (else the first one below it).
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIRect mRect;
	float mValue = 1f;

	UIRect rect
	{
		get
		{
			if (mRect == null)
			{
				mRect = GetComponent<UIRect>();
				if (mRect == null) mRect = GetComponentInChildren<UIRect>();
			}
			return mRect;
		}
	}

	public float value
	{
		get { return rect != null ? rect.alpha : mValue; }
		set { mValue = value; if (rect != null) rect.alpha = value; }
	}

	protected override void OnUpdate (float factor, bool isFinished) { value = from + (to - from) * factor; }
}

/// Tints the widget on the object.
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	UIWidget mWidget;
	Color mValue = Color.white;

	public Color value
	{
		get
		{
			if (mWidget == null) mWidget = GetComponent<UIWidget>();
			return mWidget != null ? mWidget.color : mValue;
		}
		set
		{
			if (mWidget == null) mWidget = GetComponent<UIWidget>();
			mValue = value;
			if (mWidget != null) mWidget.color = value;
		}
	}

	protected override void OnUpdate (float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }
}

/// Plays the sprites of the atlas whose names start with namePrefix, in name order, framesPerSecond of them a second.
public class UISpriteAnimation : MonoBehaviour
{
	/// The project's play styles: Basic runs the frames in order, PingPong runs them forth and back.
	public enum Style { Basic, PingPong }

	public int framesPerSecond = 30;
	public string namePrefix = "";
	public bool loop = true;
	public Style style = Style.Basic;
	/// The project's addition: step with unscaled time (plays on while the game is paused).
	public bool isRealTIme = false;

	UISprite mSprite;
	List<string> mSpriteNames = new List<string>();
	float mDelta = 0f;
	int mIndex = 0;
	int mStep = 1;
	bool mActive = true;

	/// The project's addition: the sprite being animated.
	public UISprite Sprite
	{
		get { if (mSprite == null) mSprite = GetComponent<UISprite>(); return mSprite; }
	}

	void Start () { RebuildSpriteList(); }

	void Update ()
	{
		if (!mActive || mSpriteNames.Count < 2 || framesPerSecond <= 0) return;

		mDelta += isRealTIme ? RealTime.deltaTime : Time.deltaTime;
		float rate = 1f / framesPerSecond;

		while (mActive && rate <= mDelta)
		{
			mDelta -= rate;
			int next = mIndex + mStep;

			if (next >= mSpriteNames.Count || next < 0)
			{
				if (style == Style.PingPong)
				{
					mStep = -mStep;
					next = mIndex + mStep;
					if (!loop && mStep > 0) { mActive = false; break; }
				}
				else if (loop) next = 0;
				else { mActive = false; break; }
			}
			mIndex = next;
			Sprite.spriteName = mSpriteNames[mIndex];
		}
	}

	/// Frames from the atlas's sprite list.
	void RebuildSpriteList ()
	{
		mSpriteNames.Clear();
		if (Sprite != null && Sprite.atlas != null)
			mSpriteNames.AddRange(Sprite.atlas.GetListOfSprites(namePrefix));
	}

	/// The project's addition: reread the frames (after namePrefix or the atlas changed) and start again from the first.
	public void Reset ()
	{
		RebuildSpriteList();
		mActive = true;
		mIndex = 0;
		mStep = 1;
		mDelta = 0f;
		if (Sprite != null && mSpriteNames.Count > 0) Sprite.spriteName = mSpriteNames[0];
	}
}

/// Springs the object's local position towards target, then turns itself off.
public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	void Update ()
	{
		Vector3 before = transform.localPosition;
		float k = 1f - Mathf.Exp(-strength * RealTime.deltaTime);
		Vector3 after = before + (target - before) * k;

		if ((after - target).sqrMagnitude < 0.0001f)
		{
			after = target;
			enabled = false;
		}
		transform.localPosition = after;
	}
}
