// Stands in for NGUI (NGUITools, NGUIMath, BetterList): the helpers src/ calls, written from its callers.
using UnityEngine;

public static class NGUITools
{
	/// <summary>Makes a copy of prefab under parent, at the parent's origin, with unit scale and the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>The first T on go or on one of its parents, or null.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		T comp = FindExistingInParents<T>(go);
		// None above go: on a scene object made by the engine stand-in, GetComponent attaches one as
		// the editor would have; on other objects it gives null.
		return comp != null ? comp : go.GetComponent<T>();
	}

	/// <summary>A T that go already has (GetComponent would attach one to a scene object made by the engine stand-in).</summary>
	internal static T GetExisting<T>(GameObject go) where T : Component
	{
		T[] all = go.GetComponents<T>();
		return all.Length > 0 ? all[0] : null;
	}

	internal static T FindExistingInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = GetExisting<T>(t.gameObject);
			if (comp != null) return comp;
		}
		return null;
	}

	/// <summary>Puts go and everything under it on the layer.</summary>
	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; i++)
		{
			SetLayer(t.GetChild(i).gameObject, layer);
		}
	}

	/// <summary>The topmost object above go (go itself when it has no parent).</summary>
	public static GameObject GetRoot(GameObject go)
	{
		Transform t = go.transform;
		while (t.parent != null) t = t.parent;
		return t.gameObject;
	}

	/// <summary>A random integer from min to max, both included.</summary>
	public static int RandomRange(int min, int max)
	{
		if (min == max) return min;
		return Random.Range(min, max + 1);
	}
}

public static class NGUIMath
{
	/// <summary>
	/// Snaps a position to the half-pixel grid of a Direct3D 9 rasteriser. Nothing is rasterised here,
	/// so the position is already where the pixels are and comes back unchanged.
	/// </summary>
	public static Vector3 ApplyHalfPixelOffset(Vector3 pos, Vector3 scale)
	{
		return pos;
	}
}

/// <summary>A growable list that exposes its buffer and size.</summary>
public class BetterList<T>
{
	public T[] buffer = new T[0];
	public int size;

	public T this[int i]
	{
		get { return buffer[i]; }
		set { buffer[i] = value; }
	}

	public void Add(T item)
	{
		if (size == buffer.Length) System.Array.Resize(ref buffer, size == 0 ? 8 : size * 2);
		buffer[size++] = item;
	}

	public bool Contains(T item)
	{
		return System.Array.IndexOf(buffer, item, 0, size) >= 0;
	}
}
