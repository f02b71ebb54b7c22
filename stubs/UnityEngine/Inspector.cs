// Stands in for Unity's editor-set references (the scene and prefab files that are not written): a script on
// a scene/prefab stand-in object gets the references its code reads but never sets itself, before its Awake.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;

namespace UnityEngine
{
	public static class Inspector
	{
		/// <summary>
		/// What the host's scene data says of scripts' fields ("Script.field"): the size of an array (an
		/// element is the child "&lt;field&gt;&lt;index&gt;", a string element that name), and the script an
		/// abstract field (a UITweener) holds, found as a reference of that type.
		/// </summary>
		public static readonly Dictionary<string, int> Sizes = new Dictionary<string, int>();
		public static readonly Dictionary<string, string> Kinds = new Dictionary<string, string>();
		// fields the editor left empty, as the code sets them itself (an array's elements too)
		public static readonly HashSet<string> Empty = new HashSet<string>();

		// NGUI's atlases and fonts are components of prefab assets, not children of the scene object.
		static readonly string[] s_AssetScripts = { "UIAtlas", "UIFont" };

		/// <summary>
		/// A serialized field (public or [SerializeField], shown in the inspector) still null gets what the
		/// loaded scene or prefab holds: a string is empty, an array or list has no elements; a GameObject,
		/// Transform or script reference is the child named after the field (its component added as
		/// GetComponent adds it), or for a script the object or a parent holds, that one (where it is the
		/// script's one field of its type); an atlas or font is a blank placeholder asset. References the
		/// scripts' own code sets are run-time ones: they stay null.
		/// </summary>
		internal static void Wire(MonoBehaviour c)
		{
			for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsDefined(typeof(HideInInspector), false)) continue;
					if (Empty.Contains(t.Name + "." + f.Name)) continue;
					Type ft = f.FieldType;
					int size;
					string kind;
					if (ft.IsArray && Sizes.TryGetValue(t.Name + "." + f.Name, out size) && (f.GetValue(c) == null || ((Array)f.GetValue(c)).Length < size))
					{
						f.SetValue(c, Elements(c, f.Name, ft.GetElementType(), size));
						continue;
					}
					// an array the script declares with its size: the editor holds its elements
					if (ft == typeof(GameObject[]) || (ft.IsArray && typeof(Component).IsAssignableFrom(ft.GetElementType()) && !ft.GetElementType().IsAbstract))
					{
						Array a = (Array)f.GetValue(c);
						if (a != null && a.Length > 0 && Array.IndexOf(a, null) >= 0) f.SetValue(c, Elements(c, f.Name, ft.GetElementType(), a.Length));
					}
					if (f.GetValue(c) != null) continue;
					if (ft.IsAbstract && Kinds.TryGetValue(t.Name + "." + f.Name, out kind))
						ft = GameObject.FindType(kind) ?? ft;
					if (ft == typeof(string)) f.SetValue(c, "");
					else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
					else if (ft != typeof(GameObject) && (!typeof(Component).IsAssignableFrom(ft) || ft.IsAbstract)) continue;
					// a widget's atlas or font is set in the editor even where the code swaps it later
					else if (Array.IndexOf(s_AssetScripts, ft.Name) >= 0) f.SetValue(c, Resources.Placeholder(ft));
					else if (SetByCode(f)) continue;
					else if (ft == typeof(GameObject)) f.SetValue(c, c.transform.Find(f.Name).gameObject);
					else f.SetValue(c, Reference(c, f.Name, ft));
				}
			}
		}

		static Array Elements(Component c, string name, Type et, int size)
		{
			Array a = Array.CreateInstance(et, size);
			for (int i = 0; i < size; i++)
			{
				if (et == typeof(string)) a.SetValue(name + i, i);
				else if (et == typeof(GameObject)) a.SetValue(c.transform.Find(name + i).gameObject, i);
				else if (typeof(Component).IsAssignableFrom(et) && !et.IsAbstract) a.SetValue(c.transform.Find(name + i).gameObject.GetOrAdd(et), i);
			}
			return a;
		}

		static Component Reference(Component c, string name, Type type)
		{
			// several fields of one type in a script are several objects, none of them the script's own
			int sameType = 0;
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (f.FieldType == type) sameType++;
			if ((object)c.transform.FindExisting(name) == null && (sameType == 1 || type.IsInstanceOfType(c)))
				for (Transform t = c.transform; (object)t != null; t = t.m_Parent)
				{
					Component held = t.m_GameObject.Find(type);
					if ((object)held != null) return held;
				}
			return c.transform.Find(name).gameObject.GetOrAdd(type);
		}

		// ---- the fields the code stores to ----
		static readonly Dictionary<Module, HashSet<int>> s_Stored = new Dictionary<Module, HashSet<int>>();
		static OpCode[] s_OneByte, s_TwoByte;

		// True when a method of the field's module (other than a constructor) stores to it a value other
		// than null, or takes its address.
		static bool SetByCode(FieldInfo f)
		{
			HashSet<int> stored;
			if (!s_Stored.TryGetValue(f.Module, out stored))
			{
				stored = ScanStores(f.Module);
				s_Stored[f.Module] = stored;
			}
			return stored.Contains(f.MetadataToken);
		}

		static HashSet<int> ScanStores(Module module)
		{
			HashSet<int> stored = new HashSet<int>();
			Type[] types;
			try { types = module.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
			foreach (Type t in types)
			{
				if (t == null) continue;
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					MethodBody body = m.GetMethodBody();
					if (body != null) ScanMethod(module, m, body.GetILAsByteArray(), stored);
				}
			}
			return stored;
		}

		static void ScanMethod(Module module, MethodInfo m, byte[] il, HashSet<int> stored)
		{
			if (s_OneByte == null)
			{
				s_OneByte = new OpCode[256];
				s_TwoByte = new OpCode[256];
				foreach (FieldInfo fi in typeof(OpCodes).GetFields(BindingFlags.Public | BindingFlags.Static))
				{
					OpCode o = (OpCode)fi.GetValue(null);
					if (o.Size == 1) s_OneByte[(byte)o.Value] = o; else s_TwoByte[(byte)o.Value] = o;
				}
			}
			OpCode prev = OpCodes.Nop;
			int i = 0;
			while (i < il.Length)
			{
				OpCode op = il[i] == 0xFE && i + 1 < il.Length ? s_TwoByte[il[++i]] : s_OneByte[il[i]];
				i++;
				if ((op == OpCodes.Stfld && prev != OpCodes.Ldnull) || op == OpCodes.Ldflda)
				{
					try
					{
						FieldInfo f = m.Module.ResolveField(BitConverter.ToInt32(il, i),
							m.DeclaringType.IsGenericType ? m.DeclaringType.GetGenericArguments() : null,
							m.IsGenericMethod ? m.GetGenericArguments() : null);
						if (f.Module == module) stored.Add(f.MetadataToken);
					}
					catch (ArgumentException) { }
				}
				switch (op.OperandType)
				{
					case OperandType.InlineNone: break;
					case OperandType.ShortInlineBrTarget: case OperandType.ShortInlineI: case OperandType.ShortInlineVar: i += 1; break;
					case OperandType.InlineVar: i += 2; break;
					case OperandType.InlineI8: case OperandType.InlineR: i += 8; break;
					case OperandType.InlineSwitch: i += 4 + 4 * BitConverter.ToInt32(il, i); break;
					default: i += 4; break;
				}
				prev = op;
			}
		}
	}
}
