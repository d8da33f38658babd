// Stand-in for NGUI's input side: EventDelegate, UIEventListener (with the project's SetOnClickEvent and
// setButtonFunction), UIButtonColor, UIButton (with the project's UpdateColor), UIImageButton and UIToggle.
// They react to the messages NGUI's camera sends to the touched object (OnPress, OnClick); here the host sends them
// with SendMessage.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
	public delegate void Callback();

	/// Set from a prefab: the method named methodName (no arguments) on target.
	public MonoBehaviour target;
	public string methodName;

	Callback mCallback;

	public EventDelegate () { }
	public EventDelegate (Callback call) { mCallback = call; }
	public EventDelegate (MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

	public bool Execute ()
	{
		if (mCallback != null)
		{
			mCallback();
			return true;
		}
		if (target == null || string.IsNullOrEmpty(methodName)) return false;

		for (System.Type t = target.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo mi = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
			if (mi != null)
			{
				mi.Invoke(target, null);
				return true;
			}
		}
		// Not on that component: let the object's other components answer, as a message.
		target.gameObject.SendMessage(methodName, SendMessageOptions.RequireReceiver);
		return true;
	}

	/// Runs every delegate of the list (a copy, so callbacks may change the list).
	public static void Execute (List<EventDelegate> list)
	{
		if (list == null) return;
		List<EventDelegate> copy = new List<EventDelegate>(list);
		for (int i = 0; i < copy.Count; ++i)
			if (copy[i] != null) copy[i].Execute();
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	public VoidDelegate onClick;
	public BoolDelegate onPress;

	void OnClick () { if (onClick != null) onClick(gameObject); }
	void OnPress (bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }

	/// The object's listener, added if it has none.
	public static UIEventListener Get (GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}

	/// The project's shortcut: the object's click handler becomes the given one.
	public static void SetOnClickEvent (GameObject go, VoidDelegate clickEvent)
	{
		if (go == null) return;
		Get(go).onClick = clickEvent;
	}

	/// The project's shortcut for a row of buttons: each one calls the same handler, which tells them apart by the object passed.
	public static void setButtonFunction (GameObject[] buttons, VoidDelegate clickEvent)
	{
		if (buttons == null) return;
		for (int i = 0; i < buttons.Length; ++i)
			SetOnClickEvent(buttons[i], clickEvent);
	}

	public static void setButtonFunction (Component[] buttons, VoidDelegate clickEvent)
	{
		if (buttons == null) return;
		for (int i = 0; i < buttons.Length; ++i)
			if (buttons[i] != null) SetOnClickEvent(buttons[i].gameObject, clickEvent);
	}
}

/// Tints the target widget by state: normal, pressed, disabled.
public class UIButtonColor : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = Color.grey;

	bool mInitDone = false;
	Color mDefaultColor = Color.white;
	UIWidget mWidget;

	public Color defaultColor
	{
		get { Init(); return mDefaultColor; }
		set { Init(); mDefaultColor = value; }
	}

	protected void Init ()
	{
		if (mInitDone) return;
		mInitDone = true;
		if (tweenTarget == null) tweenTarget = gameObject;
		mWidget = tweenTarget.GetComponent<UIWidget>();
		if (mWidget != null) mDefaultColor = mWidget.color;
	}

	/// Enabled: the behaviour is on and the collider (if any) takes touches.
	public virtual bool isEnabled
	{
		get { return Touchable(this); }
		set { SetTouchable(this, value); UpdateColor(value, false); }
	}

	internal static bool Touchable (MonoBehaviour b)
	{
		if (!b.enabled) return false;
		Collider col = b.GetComponent<Collider>();
		return col == null || col.enabled;
	}

	internal static void SetTouchable (MonoBehaviour b, bool value)
	{
		Collider col = b.GetComponent<Collider>();
		if (col != null) col.enabled = value;
		else b.enabled = value;
	}

	protected void SetColor (Color c)
	{
		Init();
		if (mWidget != null) mWidget.color = c;
	}

	// Protected, not private: UIButton receives these messages too.
	protected void OnPress (bool isPressed)
	{
		if (!isEnabled) return;
		SetColor(isPressed ? pressed : defaultColor);
	}

	/// Shows the enabled or disabled colour (the project's addition); the change is immediate either way.
	public void UpdateColor (bool shouldBeEnabled, bool immediate)
	{
		SetColor(shouldBeEnabled ? defaultColor : disabledColor);
	}
}

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	public static UIButton current;

	void OnClick ()
	{
		if (current != null || !isEnabled) return;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = null; }
	}
}

/// Swaps the target sprite's name by state: normal, pressed, disabled.
public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite = "";
	public string pressedSprite = "";
	public string disabledSprite = "";

	public bool isEnabled
	{
		get { return UIButtonColor.Touchable(this); }
		set { UIButtonColor.SetTouchable(this, value); UpdateImage(); }
	}

	void OnEnable () { UpdateImage(); }

	void UpdateImage ()
	{
		if (target == null) target = GetComponentInChildren<UISprite>();
		if (target == null) return;
		SetSprite(isEnabled ? normalSprite : disabledSprite);
	}

	void SetSprite (string name)
	{
		if (target != null && !string.IsNullOrEmpty(name)) target.spriteName = name;
	}

	void OnPress (bool isPressed)
	{
		if (!isEnabled) return;
		if (target == null) target = GetComponentInChildren<UISprite>();
		SetSprite(isPressed ? pressedSprite : normalSprite);
	}
}

/// A check box or, with a group number, one of a set of radio buttons. A click flips it; the active sprite shows the state.
public class UIToggle : MonoBehaviour
{
	static List<UIToggle> list = new List<UIToggle>();

	public static UIToggle current;

	public int group = 0;
	public UIWidget activeSprite;
	public bool startsActive = false;
	public bool optionCanBeNone = false;
	public bool instantTween = false;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mIsActive = true;
	bool mStarted = false;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted) startsActive = value;
			else if (group == 0 || value || optionCanBeNone || !mIsActive) Set(value);
		}
	}

	void OnEnable () { if (!list.Contains(this)) list.Add(this); }
	void OnDisable () { list.Remove(this); }

	void Start ()
	{
		if (mStarted) return;
		mIsActive = !startsActive;
		mStarted = true;
		// the first state shows at once: NGUI fades only later changes
		bool instant = instantTween;
		instantTween = true;
		Set(startsActive, false);
		instantTween = instant;
	}

	void OnClick ()
	{
		if (enabled) value = !value;
	}

	void Set (bool state, bool notify = true)
	{
		if (!mStarted)
		{
			startsActive = state;
			return;
		}
		if (mIsActive == state) return;

		if (group != 0 && state)
		{
			List<UIToggle> others = new List<UIToggle>(list);
			for (int i = 0; i < others.Count; ++i)
			{
				UIToggle t = others[i];
				if (t != this && t != null && t.group == group) t.Set(false);
			}
		}

		mIsActive = state;
		if (activeSprite != null)
		{
			// NGUI fades the active sprite in and out over 0.15 s unless the change is instant.
			if (instantTween) activeSprite.alpha = state ? 1f : 0f;
			else
			{
				TweenAlpha fade = activeSprite.GetComponent<TweenAlpha>();
				if (fade == null) fade = activeSprite.gameObject.AddComponent<TweenAlpha>();
				fade.from = activeSprite.alpha;
				fade.to = state ? 1f : 0f;
				fade.duration = 0.15f;
				fade.ResetToBeginning();
				fade.PlayForward();
			}
		}

		if (notify && current == null)
		{
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = null; }
		}
	}
}
