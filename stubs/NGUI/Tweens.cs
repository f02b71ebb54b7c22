// Stands in for NGUI (UITweener and its tweens TweenAlpha, TweenPosition, TweenScale).
// Written from the callers in src/: a tween runs while enabled, moving its factor by real time over
// duration towards the end of its direction, and when it gets there it stops and calls onFinished and
// eventReceiver.callWhenFinished.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public delegate void OnFinished(UITweener tween);

	public OnFinished onFinished;
	public GameObject eventReceiver;
	public string callWhenFinished;
	public float duration = 1f;
	public int tweenGroup;

	float mFactor;
	float mDirection = 1f;
	bool mStarted;
	float mLastTime;

	/// <summary>How far the tween is, from 0 (from) to 1 (to).</summary>
	public float tweenFactor { get { return mFactor; } }

	protected void OnEnable()
	{
		mStarted = false;
	}

	protected void Update()
	{
		// Real time, so that tweens go on while the game is paused (Time.timeScale 0).
		float now = Time.realtimeSinceStartup;
		if (!mStarted)
		{
			mStarted = true;
			mLastTime = now;
		}
		float delta = now - mLastTime;
		mLastTime = now;

		mFactor += (duration > 0f ? delta / duration : 1f) * mDirection;
		bool done = false;
		if (mFactor >= 1f) { mFactor = 1f; done = mDirection > 0f; }
		else if (mFactor <= 0f) { mFactor = 0f; done = mDirection < 0f; }
		Sample(mFactor, done);

		if (done)
		{
			// Disabled first, so that a callback may play the tween again.
			enabled = false;
			if (onFinished != null) onFinished(this);
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
	}

	void Sample(float factor, bool isFinished)
	{
		OnUpdate(Mathf.Clamp01(factor), isFinished);
	}

	/// <summary>Plays towards to (forward) or back towards from, from where the tween is now.</summary>
	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	/// <summary>Plays in the other direction than the one it stands at.</summary>
	public void Toggle()
	{
		mDirection = mFactor > 0f ? -1f : 1f;
		enabled = true;
	}

	/// <summary>Goes back to the start of the current direction: from when forward, to when back.</summary>
	public void Reset()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	/// <summary>Gets or adds a T on go and starts it from its current value over duration.</summary>
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.mStarted = false;
		comp.enabled = true;
		return comp;
	}

	protected static void EndAtOnce(UITweener comp)
	{
		if (comp.duration <= 0f)
		{
			comp.mFactor = 1f;
			comp.Sample(1f, true);
			comp.enabled = false;
		}
	}
}

/// <summary>Fades the alpha of the widget or panel on its object.</summary>
public class TweenAlpha : UITweener
{
	float mFrom, mTo;
	bool mSet;
	UIWidget mWidget;
	UIPanel mPanel;

	public float from { get { return mFrom; } set { mFrom = value; mSet = true; } }
	public float to { get { return mTo; } set { mTo = value; mSet = true; } }

	public float alpha
	{
		get
		{
			Find();
			if (mWidget != null) return mWidget.alpha;
			if (mPanel != null) return mPanel.alpha;
			return 0f;
		}
		set
		{
			Find();
			if (mWidget != null) mWidget.alpha = value;
			else if (mPanel != null) mPanel.alpha = value;
		}
	}

	void Awake()
	{
		// A tween nobody has set up yet runs from where the object stands to there, changing nothing.
		if (!mSet) mFrom = mTo = alpha;
	}

	void Find()
	{
		if (mWidget == null) mWidget = NGUITools.GetExisting<UIWidget>(gameObject);
		if (mPanel == null) mPanel = NGUITools.GetExisting<UIPanel>(gameObject);
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		alpha = Mathf.Lerp(mFrom, mTo, factor);
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.alpha;
		comp.to = alpha;
		EndAtOnce(comp);
		return comp;
	}
}

/// <summary>Moves its object's local position.</summary>
public class TweenPosition : UITweener
{
	Vector3 mFrom, mTo;
	bool mSet;

	public Vector3 from { get { return mFrom; } set { mFrom = value; mSet = true; } }
	public Vector3 to { get { return mTo; } set { mTo = value; mSet = true; } }

	void Awake()
	{
		if (!mSet) mFrom = mTo = transform.localPosition;
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localPosition = mFrom * (1f - factor) + mTo * factor;
	}
}

/// <summary>Scales its object's local scale.</summary>
public class TweenScale : UITweener
{
	Vector3 mFrom, mTo;
	bool mSet;

	public Vector3 from { get { return mFrom; } set { mFrom = value; mSet = true; } }
	public Vector3 to { get { return mTo; } set { mTo = value; mSet = true; } }

	void Awake()
	{
		if (!mSet) mFrom = mTo = transform.localScale;
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localScale = mFrom * (1f - factor) + mTo * factor;
	}
}

/// <summary>
/// Plays the tweens of tweenGroup on tweenTarget (its own object when none) on its trigger, or when
/// Play is called; once they have all stopped it calls onFinished and hides the target if
/// disableWhenFinished asks for it in the direction played.
/// </summary>
public class UIButtonTween : MonoBehaviour
{
	public GameObject tweenTarget;
	public int tweenGroup;
	public AnimationOrTween.Trigger trigger = AnimationOrTween.Trigger.OnClick;
	public AnimationOrTween.Direction playDirection = AnimationOrTween.Direction.Forward;
	public AnimationOrTween.EnableCondition ifDisabledOnPlay = AnimationOrTween.EnableCondition.DoNothing;
	public AnimationOrTween.DisableCondition disableWhenFinished = AnimationOrTween.DisableCondition.DoNotDisable;
	public UITweener.OnFinished onFinished;

	UITweener[] mTweens;
	bool mPlaying;
	int mDir;

	void OnClick()
	{
		if (enabled && trigger == AnimationOrTween.Trigger.OnClick) Play(true);
	}

	void OnPress(bool isPressed)
	{
		if (!enabled) return;
		if (trigger == AnimationOrTween.Trigger.OnPress ||
			trigger == (isPressed ? AnimationOrTween.Trigger.OnPressTrue : AnimationOrTween.Trigger.OnPressFalse))
			Play(isPressed);
	}

	public void Play(bool forward)
	{
		GameObject go = tweenTarget != null ? tweenTarget : gameObject;
		if (!go.activeInHierarchy)
		{
			if (ifDisabledOnPlay != AnimationOrTween.EnableCondition.EnableThenPlay) return;
			go.SetActive(true);
		}

		mDir = (int)playDirection * (forward ? 1 : -1);
		mTweens = go.GetComponents<UITweener>();
		mPlaying = false;
		foreach (UITweener tw in mTweens)
		{
			if (tw.tweenGroup != tweenGroup) continue;
			if (mDir == 0) tw.Toggle();
			else tw.Play(mDir > 0);
			mPlaying = true;
		}
	}

	void Update()
	{
		if (!mPlaying) return;
		UITweener last = null;
		foreach (UITweener tw in mTweens)
		{
			if (tw == null || tw.tweenGroup != tweenGroup) continue;
			if (tw.enabled) return;
			last = tw;
		}
		mPlaying = false;
		if (mDir != 0 && (int)disableWhenFinished == mDir)
		{
			GameObject go = tweenTarget != null ? tweenTarget : gameObject;
			go.SetActive(false);
		}
		if (onFinished != null) onFinished(last);
	}
}
