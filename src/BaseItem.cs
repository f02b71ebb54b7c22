using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Marks the methods another BaseItem may call by name through SendRFC2.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class RFCAttribute : Attribute
{
}

/// <summary>
/// Base of the panels that talk to each other by class name: SendRFC hands a typed message to the
/// target's OnRFCHandler, SendRFC2 calls one of the target's [RFC] methods. Clicks and presses on
/// objects given to AddEventListener and on its buttons arrive in OnItemClick and OnItemPress, and the end of every
/// tween under the panel in TweenFinish.
/// </summary>
public class BaseItem : MonoBehaviour
{
	static Dictionary<string, BaseItem> dic_items = new Dictionary<string, BaseItem>();

	Dictionary<string, MethodInfo> dic_rfc = new Dictionary<string, MethodInfo>();

	/// <summary>
	/// Whether the panel is shown; the subclasses flip it when their show/hide tween ends.
	/// </summary>
	protected bool mInScreen = false;

	/// <summary>
	/// The name other items reach this one by: its class name.
	/// </summary>
	public string Name
	{
		get { return GetType().Name; }
	}

	/// <summary>
	/// Whether the panel's object is switched on.
	/// </summary>
	public bool IsActive
	{
		get { return gameObject.activeSelf; }
	}

	public BaseItem this[string name]
	{
		get
		{
			BaseItem item = null;
			dic_items.TryGetValue(name, out item);
			return item;
		}
	}

	protected virtual void Start()
	{
		Register();
		RebuildMethodList();

		UITweener[] tweens = GetComponentsInChildren<UITweener>(true);
		for (int i = 0; i < tweens.Length; i++)
		{
			tweens[i].onFinished += TweenFinish;
		}

		// The panel's buttons (the objects under it that take clicks, with a collider: its own too) report
		// to OnItemClick, as the panels compare the clicked object with their button fields.
		Collider[] buttons = GetComponentsInChildren<Collider>(true);
		for (int i = 0; i < buttons.Length; i++)
		{
			AddEventListener(buttons[i].gameObject);
		}
	}

	protected virtual void OnDestroy()
	{
		BaseItem item = null;
		if (dic_items.TryGetValue(Name, out item) && item == this)
		{
			dic_items.Remove(Name);
		}
	}

	/// <summary>
	/// Makes this panel the target of SendRFC/SendRFC2 calls naming its class.
	/// </summary>
	protected void Register()
	{
		dic_items[Name] = this;
	}

	/// <summary>
	/// Collects this panel's [RFC] methods by name.
	/// </summary>
	protected void RebuildMethodList()
	{
		dic_rfc.Clear();
		MethodInfo[] methods = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		for (int i = 0; i < methods.Length; i++)
		{
			if (methods[i].IsDefined(typeof(RFCAttribute), true))
			{
				dic_rfc[methods[i].Name] = methods[i];
			}
		}
	}

	protected void SendRFC(string itemName, string type, object parameters)
	{
		BaseItem target = this[itemName];
		if (target == null)
		{
			Debug.LogError("SendRFC: no item " + itemName);
			return;
		}
		target.OnRFCHandler(this, type, parameters);
	}

	protected void SendRFC2(string itemName, string methodName, params object[] parameters)
	{
		BaseItem target = this[itemName];
		if (target == null)
		{
			Debug.LogError("SendRFC2: no item " + itemName);
			return;
		}
		MethodInfo method = null;
		if (!target.dic_rfc.TryGetValue(methodName, out method))
		{
			Debug.LogError("SendRFC2: no RFC " + itemName + "." + methodName);
			return;
		}
		method.Invoke(target, parameters);
	}

	protected virtual void OnRFCHandler(BaseItem fromItem, string type, object parameters)
	{
	}

	protected virtual void TweenFinish(UITweener tweener)
	{
	}

	/// <summary>
	/// Clicks and presses on go reach OnItemClick (with go's path below this panel) and OnItemPress.
	/// </summary>
	protected void AddEventListener(GameObject go)
	{
		UIEventListener listener = UIEventListener.Get(go);
		listener.onClick = delegate(GameObject g) { OnItemClick(g, PathInHierarchy(g)); };
		listener.onPress = delegate(GameObject g, bool state) { OnItemPress(g, state); };
	}

	string PathInHierarchy(GameObject go)
	{
		string path = go.name;
		Transform t = go.transform.parent;
		while (t != null && t != transform)
		{
			path = t.name + "/" + path;
			t = t.parent;
		}
		return path;
	}

	public virtual void OnItemClick(GameObject go, string pathInHierarchy)
	{
	}

	public virtual void OnItemPress(GameObject go, bool state)
	{
	}
}
