// Stands in for NGUI (UIButtonMessage, UIButtonActivate, UIEventListener, UICamera, UIInput, UISlider, UIScrollBar, UICheckbox).
// Written from the callers in src/. Input reaches these as the engine's messages (OnClick, OnPress(bool),
// OnSelect(bool), OnInput(string)) sent with SendMessage; they pass it on as the callers expect.
using UnityEngine;

/// <summary>Sends functionName to target (its own object when none) on its trigger, with its object as the argument.</summary>
public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnPress,
		OnRelease,
	}

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	/// <summary>True while the object is held down.</summary>
	public bool pressed;

	void OnClick()
	{
		if (enabled && trigger == Trigger.OnClick) Send();
	}

	void OnPress(bool isPressed)
	{
		// OnPress sends on the press and on the release (the handler reads pressed); OnRelease on the release only.
		pressed = isPressed;
		if (enabled && (trigger == Trigger.OnPress || (!isPressed && trigger == Trigger.OnRelease))) Send();
	}

	void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		GameObject go = target != null ? target : gameObject;
		go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>Shows (or hides) its target on a click: a button the scene set to open a window (the login screen's server list).</summary>
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	void OnClick()
	{
		if (target != null) target.SetActive(state);
	}
}

/// <summary>Calls its delegates with its object when the object gets the matching message.</summary>
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	public VoidDelegate onClick;
	public BoolDelegate onPress;

	void OnClick()
	{
		if (onClick != null) onClick(gameObject);
	}

	void OnPress(bool isPressed)
	{
		if (onPress != null) onPress(gameObject, isPressed);
	}

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}

public class UICamera : MonoBehaviour
{
	public enum ClickNotification
	{
		None,
		Always,
		BasedOnDelta,
	}

	/// <summary>The touch being handled: whether its release still counts as a click.</summary>
	public class MouseOrTouch
	{
		public ClickNotification clickNotification = ClickNotification.Always;
	}

	public static MouseOrTouch currentTouch = new MouseOrTouch();
}

/// <summary>
/// A text field shown by its label. While selected (OnSelect), typed text (OnInput) goes into text,
/// up to maxChars; unselected and empty, the label shows defaultText.
/// </summary>
public class UIInput : MonoBehaviour
{
	public UILabel label;
	public int maxChars;
	public string defaultText = "";

	string mText = "";
	bool mSelected;

	public string text
	{
		get { return mText; }
		set
		{
			mText = value;
			if (label != null) label.text = value;
		}
	}

	public bool selected
	{
		get { return mSelected; }
		set { if (value != mSelected) OnSelect(value); }
	}

	void OnSelect(bool isSelected)
	{
		mSelected = isSelected;
		if (label == null) return;
		if (isSelected)
		{
			mText = label.text == defaultText ? "" : label.text;
			label.text = mText;
		}
		else
		{
			label.text = string.IsNullOrEmpty(mText) ? defaultText : mText;
		}
	}

	void OnInput(string input)
	{
		if (!mSelected) return;
		foreach (char c in input)
		{
			if (c == '\b')
			{
				if (mText.Length > 0) mText = mText.Substring(0, mText.Length - 1);
			}
			else if (c >= ' ' && (maxChars <= 0 || mText.Length < maxChars))
			{
				mText += c;
			}
		}
		if (label != null) label.text = mText;
	}
}

/// <summary>A value from 0 to 1; a change calls onValueChange with the new value.</summary>
public class UISlider : MonoBehaviour
{
	public delegate void OnValueChange(float val);

	public OnValueChange onValueChange;

	float mValue = 1f;

	public float sliderValue
	{
		get { return mValue; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (val == mValue) return;
			mValue = val;
			if (onValueChange != null) onValueChange(mValue);
		}
	}
}

/// <summary>A scroll position and a bar size, both from 0 to 1; a change calls onChange.</summary>
public class UIScrollBar : MonoBehaviour
{
	public delegate void OnScrollBarChange(UIScrollBar sb);

	public OnScrollBarChange onChange;

	float mScroll;
	float mSize = 1f;

	public float scrollValue
	{
		get { return mScroll; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (val == mScroll) return;
			mScroll = val;
			if (onChange != null) onChange(this);
		}
	}

	public float barSize
	{
		get { return mSize; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (val == mSize) return;
			mSize = val;
			if (onChange != null) onChange(this);
		}
	}
}

/// <summary>A check box: a click flips it; a change sends functionName(state) to eventReceiver.</summary>
public class UICheckbox : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName;

	bool mChecked;

	void OnClick()
	{
		if (enabled) Set(!mChecked);
	}

	void Set(bool state)
	{
		if (state == mChecked) return;
		mChecked = state;
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
	}
}
