// Stands in for NGUI (UIGrid, UIDraggablePanel, UIDragPanelContents, SpringPanel, UICenterOnChild).
// Written from the callers in src/: a grid lays out its children in cells; a draggable panel moves with
// the drags its contents get, shifting its clip the other way so the view stays put while the children
// move through it; a spring panel eases it to a target; UICenterOnChild springs it to the nearest child.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Lays its active children out in rows of maxPerLine (one row when 0), cellWidth apart, rows cellHeight down.</summary>
public class UIGrid : MonoBehaviour
{
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool sorted;
	public bool repositionNow;

	void Start()
	{
		Reposition();
	}

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		Transform myTrans = transform;
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < myTrans.childCount; i++)
		{
			Transform t = myTrans.GetChild(i);
			if (t.gameObject.activeSelf) list.Add(t);
		}
		if (sorted) list.Sort(delegate(Transform a, Transform b) { return string.Compare(a.name, b.name); });

		int x = 0, y = 0;
		foreach (Transform t in list)
		{
			t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, t.localPosition.z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}

/// <summary>A panel moved by drags along the axes of scale; its clip moves the other way.</summary>
public class UIDraggablePanel : MonoBehaviour
{
	public delegate void OnDragFinished();

	public bool disableDragIfFits;
	public Vector3 scale = new Vector3(1f, 0f, 0f);
	public OnDragFinished onDragFinished;

	UIPanel mPanel;
	Vector3 mStartPos;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			return mPanel;
		}
	}

	void Awake()
	{
		mStartPos = transform.localPosition;
	}

	/// <summary>Moves the panel by offset and its clip centre back by the same amount.</summary>
	public void MoveRelative(Vector3 offset)
	{
		transform.localPosition += offset;
		if (panel != null)
		{
			Vector4 cr = panel.clipRange;
			cr.x -= offset.x;
			cr.y -= offset.y;
			panel.clipRange = cr;
		}
	}

	/// <summary>Back to where the panel started, showing its first children again.</summary>
	public void ResetPosition()
	{
		SpringPanel sp = NGUITools.GetExisting<SpringPanel>(gameObject);
		if (sp != null) sp.enabled = false;
		MoveRelative(mStartPos - transform.localPosition);
	}

	public void Press(bool pressed)
	{
		if (!enabled) return;
		if (pressed)
		{
			SpringPanel sp = NGUITools.GetExisting<SpringPanel>(gameObject);
			if (sp != null) sp.enabled = false;
		}
		else if (onDragFinished != null)
		{
			onDragFinished();
		}
	}

	public void Drag(Vector2 delta)
	{
		if (!enabled) return;
		MoveRelative(new Vector3(delta.x * scale.x, delta.y * scale.y, 0f));
	}
}

/// <summary>Passes the presses and drags its object gets to the draggable panel above it.</summary>
public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;

	UIDraggablePanel Find()
	{
		if (draggablePanel == null) draggablePanel = NGUITools.FindExistingInParents<UIDraggablePanel>(gameObject);
		return draggablePanel;
	}

	void OnPress(bool pressed)
	{
		if (enabled && Find() != null) draggablePanel.Press(pressed);
	}

	void OnDrag(Vector2 delta)
	{
		if (enabled && Find() != null) draggablePanel.Drag(delta);
	}
}

/// <summary>Eases its panel's position to target (the clip following), then calls onFinished.</summary>
public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target;
	public float strength = 10f;
	public OnFinished onFinished;

	UIDraggablePanel mDrag;
	bool mStarted;
	float mLastTime;

	void Awake()
	{
		// Added to a panel, it stands at its place until Begin gives it a target.
		target = transform.localPosition;
	}

	void OnEnable()
	{
		mStarted = false;
	}

	void Update()
	{
		float now = Time.realtimeSinceStartup;
		if (!mStarted)
		{
			mStarted = true;
			mLastTime = now;
		}
		float delta = now - mLastTime;
		mLastTime = now;

		Vector3 before = transform.localPosition;
		Vector3 after = Vector3.Lerp(before, target, 1f - Mathf.Exp(-strength * delta));
		bool done = (after - target).sqrMagnitude < 0.0001f;
		if (done) after = target;

		if (mDrag == null) mDrag = NGUITools.GetExisting<UIDraggablePanel>(gameObject);
		if (mDrag != null) mDrag.MoveRelative(after - before);
		else transform.localPosition = after;

		if (done)
		{
			enabled = false;
			if (onFinished != null) onFinished();
		}
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}
}

/// <summary>
/// When the drag of the panel above ends (and when enabled), springs the panel so that the child of
/// this object nearest the clip centre comes to the centre; while the panel moves, onDragging gets its
/// position and the distance moved since the last frame.
/// </summary>
public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnDragging(Vector3 center, float tolMount);

	public float springStrength = 8f;
	public SpringPanel.OnFinished onFinished;
	public OnDragging onDragging;

	UIDraggablePanel mDrag;
	Vector3 mLastPos;

	void OnEnable()
	{
		Recenter();
	}

	void Update()
	{
		if (mDrag == null || onDragging == null) return;
		Vector3 pos = mDrag.transform.localPosition;
		if (pos != mLastPos)
		{
			float moved = (pos - mLastPos).magnitude;
			mLastPos = pos;
			onDragging(pos, moved);
		}
	}

	public void Recenter()
	{
		if (mDrag == null)
		{
			mDrag = NGUITools.FindExistingInParents<UIDraggablePanel>(gameObject);
			if (mDrag == null) return;
			mDrag.onDragFinished = Recenter;
			mLastPos = mDrag.transform.localPosition;
		}
		UIPanel panel = mDrag.panel;
		if (panel == null) return;

		Vector3 center = new Vector3(panel.clipRange.x, panel.clipRange.y, 0f);
		Transform panelTrans = mDrag.transform;
		Vector3 closest = Vector3.zero;
		float min = float.MaxValue;
		bool found = false;
		Transform myTrans = transform;
		for (int i = 0; i < myTrans.childCount; i++)
		{
			Transform t = myTrans.GetChild(i);
			if (!t.gameObject.activeSelf) continue;
			Vector3 p = InPanel(t, panelTrans);
			p.z = 0f;
			float d = (p - center).sqrMagnitude;
			if (d < min)
			{
				min = d;
				closest = p;
				found = true;
			}
		}
		if (!found) return;

		Vector3 offset = closest - center;
		offset = new Vector3(offset.x * mDrag.scale.x, offset.y * mDrag.scale.y, 0f);
		SpringPanel.Begin(panelTrans.gameObject, panelTrans.localPosition - offset, springStrength).onFinished = onFinished;
	}

	/// <summary>Position of t in the local space of panel (an ancestor of t).</summary>
	static Vector3 InPanel(Transform t, Transform panel)
	{
		Vector3 p = t.localPosition;
		for (Transform parent = t.parent; parent != null && parent != panel; parent = parent.parent)
		{
			p = parent.localRotation * Vector3.Scale(p, parent.localScale) + parent.localPosition;
		}
		return p;
	}
}
