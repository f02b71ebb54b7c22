// Stands in for Unity's engine (UnityEngine): Object, GameObject, Component, Transform, Behaviour, MonoBehaviour.
// Scenes and prefabs are not written: objects found by path on scene/prefab objects are made on first use and kept.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId = 1;
		internal int m_InstanceId = s_NextId++;
		internal bool m_Destroyed;
		string m_Name = "";

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		internal static bool IsAlive(Object o) { return (object)o != null && !o.m_Destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = !IsAlive(a), bn = !IsAlive(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return IsAlive(o); }
		public override bool Equals(object o)
		{
			if (o == null) return !IsAlive(this);
			return ReferenceEquals(this, o);
		}
		public override int GetHashCode() { return m_InstanceId; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// ---- lifetime ----
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (!IsAlive(obj)) return;
			UnityHost.ScheduleDestroy(obj, t);
		}
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
		public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (IsAlive(obj)) obj.DestroyNow(); }
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyImmediate(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if ((object)go == null && target is Component) go = ((Component)target).gameObject;
			if ((object)go != null) go.transform.root.gameObject.m_KeepOnLoad = true;
		}

		internal virtual void DestroyNow() { m_Destroyed = true; }

		// After a member-wise copy: take own copies of the state a copy must not share.
		internal virtual void OwnCopies() { }

		// ---- copies ----
		public static Object Instantiate(Object original) { return InstantiateCore(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return InstantiateCore(original, position, rotation); }

		static Object InstantiateCore(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject;
			Component srcComp = original as Component;
			if ((object)srcComp != null) srcGo = srcComp.gameObject;
			if ((object)srcGo == null)
			{
				Object copy = (Object)original.MemberwiseClone();
				copy.m_InstanceId = s_NextId++;
				copy.m_Destroyed = false;
				copy.name = original.name + "(Clone)";
				copy.OwnCopies();
				return copy;
			}
			GameObject result = GameObject.CloneTree(srcGo, position, rotation);
			if ((object)srcComp == null) return result;
			int index = srcGo.m_Components.IndexOf(srcComp);
			return result.m_Components[index];
		}

		internal Object CloneShallow()
		{
			Object copy = (Object)MemberwiseClone();
			copy.m_InstanceId = s_NextId++;
			return copy;
		}

		// ---- search ----
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in GameObject.AllSceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type == typeof(GameObject) || type == typeof(Object)) found.Add(go);
				foreach (Component c in go.m_Components)
					if (type.IsInstanceOfType(c) && IsAlive(c)) found.Add(c);
			}
			// the array is of the asked type, as callers cast it
			Object[] result = (Object[])Array.CreateInstance(type, found.Count);
			found.CopyTo(result);
			return result;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool m_KeepOnLoad;
		internal bool m_StandIn;   // a scene/prefab object the stand-in made on first use (or a copy of one)
		internal bool m_InScene = true;   // false for prefab assets kept by Resources.Load

		string m_Tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			m_InScene = inScene;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (inScene) Scene.Roots.Add(this);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }

		/// <summary>
		/// Any string is taken; Unity throws when a tag the project does not define is set.
		/// </summary>
		internal string tag { get { return m_Tag; } set { m_Tag = value; } }

		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
					if (!t.m_GameObject.m_ActiveSelf) return false;
				return true;
			}
		}
		internal bool inScene { get { return m_Transform.root.gameObject.m_InScene; } }

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			bool parentActive = (object)m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy;
			m_ActiveSelf = value;
			if (!parentActive) return;
			if (value) ActivationChanged(true); else ActivationChanged(false);
		}

		// Sends Awake/OnEnable or OnDisable to the behaviours of this subtree that changed state.
		internal void ActivationChanged(bool nowActive)
		{
			if (!inScene) return;
			List<Behaviour> list = new List<Behaviour>();
			CollectBehaviours(this, list, nowActive);
			foreach (Behaviour b in list)
			{
				if (!IsAlive(b)) continue;
				if (nowActive) b.OnBecameActive(); else b.OnBecameInactive();
			}
		}

		static void CollectBehaviours(GameObject go, List<Behaviour> list, bool activating)
		{
			if (activating && !go.m_ActiveSelf) return;
			foreach (Component c in go.m_Components.ToArray())
				if (c is Behaviour) list.Add((Behaviour)c);
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
			{
				if (!child.m_GameObject.m_ActiveSelf) continue;
				CollectBehaviours(child.m_GameObject, list, activating);
			}
		}

		// ---- components ----
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className)
		{
			Type t = FindType(className);
			return t == null ? null : AddComponent(t);
		}
		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return m_Transform;
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			// a prefab asset's scripts never wake: they hold what the editor set from the start
			if (m_StandIn && !inScene && c is MonoBehaviour) Inspector.Wire((MonoBehaviour)c);
			Behaviour b = c as Behaviour;
			if ((object)b != null && inScene && activeInHierarchy) b.OnBecameActive();
			return c;
		}

		internal static Type FindType(string className)
		{
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = asm.GetType(className, false);
				if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
			}
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
					if (t != null && t.Name == className && typeof(Component).IsAssignableFrom(t)) return t;
			}
			return null;
		}

		public T GetComponent<T>() where T : Component { return GetOrAdd(typeof(T)) as T; }
		public Component GetComponent(Type type) { return GetOrAdd(type); }

		// The component of that type; on a scene/prefab object the editor would have attached
		// the script the code expects, so a missing one is added (a collider as a box, or as the
		// terrain's collider where a terrain stands), unless the host says only the code adds it.
		internal Component GetOrAdd(Type type)
		{
			Component c = Find(type);
			if ((object)c != null || !m_StandIn || type.IsAbstract || type.IsInterface || UnityHost.AddedByCode.Contains(type.Name)) return c;
			if (type == typeof(Collider)) type = (object)Find(typeof(Terrain)) != null ? typeof(TerrainCollider) : typeof(BoxCollider);
			Component added = AddComponent(type);
			// the editor's references are there whether or not the object is active (woken or not)
			if (inScene && !activeInHierarchy && added is MonoBehaviour) Inspector.Wire((MonoBehaviour)added);
			return added;
		}
		internal Component Find(Type type)
		{
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c) && IsAlive(c)) return c;
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in m_Components)
				if (c.GetType().Name == type && IsAlive(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (Component c in m_Components)
				if (c is T && IsAlive(c)) list.Add((T)c);
			return list.ToArray();
		}
		public T GetComponentInChildren<T>() where T : Component
		{
			if (!activeInHierarchy) return null;
			Component c = FirstInChildren(this, typeof(T));
			// a scene/prefab object holds what the code looks for
			if ((object)c == null && m_StandIn) c = GetOrAdd(typeof(T));
			return c as T;
		}
		static Component FirstInChildren(GameObject go, Type type)
		{
			if (!go.m_ActiveSelf) return null;
			Component c = go.Find(type);
			if ((object)c != null) return c;
			foreach (Transform child in go.m_Transform.m_Children)
			{
				c = FirstInChildren(child.m_GameObject, type);
				if ((object)c != null) return c;
			}
			return null;
		}
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<T> list = new List<T>();
			CollectInChildren(this, includeInactive, list);
			return list.ToArray();
		}
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			CollectInChildren(this, includeInactive, list);
			return list.FindAll(c => type.IsInstanceOfType(c)).ToArray();
		}
		static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> list) where T : Component
		{
			if (!includeInactive && !go.m_ActiveSelf) return;
			foreach (Component c in go.m_Components)
				if (c is T && IsAlive(c)) list.Add((T)c);
			foreach (Transform child in go.m_Transform.m_Children)
				CollectInChildren(child.m_GameObject, includeInactive, list);
		}

		// ---- old shortcuts ----
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		// ---- messages ----
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = Messages.Send(this, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// ---- scene search ----
		// Finds an object of the scene by name or path; a scene object the code looks for is made on first use and kept.
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			string path = name.TrimStart('/');
			string[] parts = path.Split('/');
			foreach (GameObject root in Scene.Roots.ToArray())
			{
				if (!IsAlive(root) || !root.m_InScene) continue;
				if (parts.Length == 1 && !name.StartsWith("/"))
				{
					GameObject hit = FindActiveByName(root, parts[0]);
					if ((object)hit != null) return hit;
				}
				else if (root.name == parts[0] && root.activeInHierarchy)
				{
					Transform t = root.m_Transform.FindExisting(string.Join("/", parts, 1, parts.Length - 1));
					if ((object)t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
			}
			// present but inactive: not found
			foreach (GameObject go in AllSceneObjects())
				if (go.name == parts[parts.Length - 1] && (parts.Length == 1 || PathOf(go).EndsWith(path))) return null;
			// not in the scene: the scene would have held it, unless the host says another level holds it
			string level;
			if (UnityHost.LevelOf.TryGetValue(parts[0], out level) && level != Application.loadedLevelName) return null;
			// Unity gives null for a name absent from the scene; this stub makes the missing
			// object and keeps it.
			GameObject top = null;
			foreach (GameObject root in Scene.Roots)
				if (IsAlive(root) && root.m_InScene && root.m_StandIn && root.name == parts[0]) { top = root; break; }
			if ((object)top == null)
			{
				top = new GameObject(parts[0]);
				top.m_StandIn = true;
			}
			if (parts.Length == 1) return top.activeInHierarchy ? top : null;
			Transform found = top.m_Transform.Find(string.Join("/", parts, 1, parts.Length - 1));
			return (object)found != null && found.gameObject.activeInHierarchy ? found.gameObject : null;
		}

		static string PathOf(GameObject go)
		{
			string p = go.name;
			for (Transform t = go.m_Transform.m_Parent; (object)t != null; t = t.m_Parent) p = t.m_GameObject.name + "/" + p;
			return p;
		}

		static GameObject FindActiveByName(GameObject go, string name)
		{
			if (!go.m_ActiveSelf) return null;
			if (go.name == name) return go;
			foreach (Transform child in go.m_Transform.m_Children)
			{
				GameObject hit = FindActiveByName(child.m_GameObject, name);
				if ((object)hit != null) return hit;
			}
			return null;
		}

		internal static List<GameObject> AllSceneObjects()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject root in Scene.Roots.ToArray())
				if (IsAlive(root) && root.m_InScene) Collect(root, list);
			return list;
		}
		static void Collect(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.m_Transform.m_Children) Collect(child.m_GameObject, list);
		}

		// ---- destroy ----
		internal override void DestroyNow()
		{
			if (m_Destroyed) return;
			bool wasActive = inScene && activeInHierarchy;
			foreach (Transform child in m_Transform.m_Children.ToArray()) child.m_GameObject.DestroyNow();
			foreach (Component c in m_Components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if ((object)b != null && !b.m_Destroyed) b.DestroyBehaviour(wasActive);
				c.m_Destroyed = true;
			}
			if ((object)m_Transform.m_Parent != null) m_Transform.m_Parent.m_Children.Remove(m_Transform);
			m_Transform.m_Parent = null;
			Scene.Roots.Remove(this);
			m_Destroyed = true;
		}

		// ---- instantiate ----
		internal static GameObject CloneTree(GameObject src, Vector3? position, Quaternion? rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CloneObjects(src, null, map);
			copy.name = src.name + "(Clone)";
			copy.m_InScene = true;
			copy.m_KeepOnLoad = false;
			Scene.Roots.Add(copy);
			Transform t = copy.m_Transform;
			t.m_LocalPosition = position ?? src.m_Transform.position;
			t.m_LocalRotation = rotation ?? src.m_Transform.rotation;
			t.m_LocalScale = src.m_Transform.m_LocalScale;
			foreach (Object o in map.Values)
			{
				Component c = o as Component;
				if ((object)c != null && !(c is Transform)) RemapFields(c, map);
			}
			if (copy.activeInHierarchy) copy.ActivationChanged(true);
			return copy;
		}

		static GameObject CloneObjects(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name, false);
			go.m_InScene = false;
			go.m_ActiveSelf = src.m_ActiveSelf;
			go.m_Tag = src.m_Tag;
			go.layer = src.layer;
			go.m_StandIn = src.m_StandIn;
			map[src] = go;
			Transform st = src.m_Transform, dt = go.m_Transform;
			map[st] = dt;
			dt.m_LocalPosition = st.m_LocalPosition;
			dt.m_LocalRotation = st.m_LocalRotation;
			dt.m_LocalScale = st.m_LocalScale;
			if ((object)parent != null) { dt.m_Parent = parent; parent.m_Children.Add(dt); }
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || !IsAlive(c)) continue;
				Component cc = (Component)c.CloneShallow();
				cc.ResetCopy(go);
				go.m_Components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in st.m_Children.ToArray())
				if (IsAlive(child.m_GameObject)) CloneObjects(child.m_GameObject, dt, map);
			return go;
		}

		// After the member-wise copy: references inside the copied tree point at the copies; the copy
		// gets its own arrays, lists, dictionaries and sets; handlers bound to the original are not kept;
		// an object of a class the copy does not serialize (not [Serializable], or a field not shown in the
		// inspector) is the one the script's own initializer makes, not the original's.
		static void RemapFields(Component c, Dictionary<Object, Object> map)
		{
			object fresh = null;
			for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Readonly fields are skipped and so share the original's object, and
					// value-type fields keep the original's values even when private and not
					// SerializeField; Unity's copy gives such unserialized fields what the
					// script's initializers set.
					if (f.IsInitOnly) continue;
					object v = f.GetValue(c);
					if (v == null) continue;
					Type ft = f.FieldType;
					if (v is Object) f.SetValue(c, Remap((Object)v, map));
					else if (v is Delegate) f.SetValue(c, null);
					else if (v is Array)
					{
						Array a = (Array)((Array)v).Clone();
						if (typeof(Object).IsAssignableFrom(ft.GetElementType()) && a.Rank == 1)
							for (int i = 0; i < a.Length; i++) a.SetValue(Remap((Object)a.GetValue(i), map), i);
						f.SetValue(c, a);
					}
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
					{
						IList list = (IList)Activator.CreateInstance(ft, v);
						if (typeof(Object).IsAssignableFrom(ft.GetGenericArguments()[0]))
							for (int i = 0; i < list.Count; i++) list[i] = Remap((Object)list[i], map);
						f.SetValue(c, list);
					}
					else if (ft.IsGenericType && (ft.GetGenericTypeDefinition() == typeof(Dictionary<,>) || ft.GetGenericTypeDefinition() == typeof(HashSet<>)))
						f.SetValue(c, Activator.CreateInstance(ft, v));
					else if (v.GetType().IsClass && !(v is string)
						&& !((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && v.GetType().IsDefined(typeof(SerializableAttribute), false)))
						f.SetValue(c, f.GetValue(fresh ?? (fresh = Activator.CreateInstance(c.GetType(), true))));
				}
			}
		}

		static Object Remap(Object o, Dictionary<Object, Object> map)
		{
			Object mapped;
			return (object)o != null && map.TryGetValue(o, out mapped) ? mapped : o;
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject == null ? null : m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }

		internal virtual void ResetCopy(GameObject owner)
		{
			m_GameObject = owner;
			m_Destroyed = false;
		}

		public T GetComponent<T>() where T : Component { return m_GameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return m_GameObject.GetComponent(type); }
		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public T[] GetComponents<T>() where T : Component { return m_GameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return m_GameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return m_GameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

		public Renderer renderer { get { return m_GameObject.renderer; } }
		public Animation animation { get { return m_GameObject.animation; } }
		public Collider collider { get { return m_GameObject.collider; } }
		public Camera camera { get { return m_GameObject.camera; } }
		public ParticleSystem particleSystem { get { return m_GameObject.particleSystem; } }

		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }

		internal override void DestroyNow()
		{
			if (m_Destroyed) return;
			if (this is Transform) { m_GameObject.DestroyNow(); return; }
			Behaviour b = this as Behaviour;
			if ((object)b != null) b.DestroyBehaviour(m_GameObject.inScene && m_GameObject.activeInHierarchy);
			m_GameObject.m_Components.Remove(this);
			m_Destroyed = true;
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();
		internal Vector3 m_LocalPosition = Vector3.zero;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;

		// ---- hierarchy ----
		public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
		internal void SetParent(Transform p, bool worldPositionStays)
		{
			if ((object)p == (object)m_Parent) return;
			for (Transform t = p; (object)t != null; t = t.m_Parent) if ((object)t == this) return;
			Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
			bool wasActive = m_GameObject.activeInHierarchy && m_GameObject.inScene;
			if ((object)m_Parent != null) m_Parent.m_Children.Remove(this);
			else Scene.Roots.Remove(m_GameObject);
			m_Parent = p;
			if ((object)p != null) p.m_Children.Add(this);
			else { Scene.Roots.Add(m_GameObject); m_GameObject.m_InScene = true; }
			if (worldPositionStays)
			{
				position = pos; rotation = rot;
				Vector3 ps = (object)m_Parent != null ? m_Parent.lossyScale : Vector3.one;
				m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			bool nowActive = m_GameObject.activeInHierarchy && m_GameObject.inScene;
			if (wasActive != nowActive) m_GameObject.ActivationChanged(nowActive);
		}
		static float Div(float a, float b) { return b == 0f ? a : a / b; }

		public Transform root { get { Transform t = this; while ((object)t.m_Parent != null) t = t.m_Parent; return t; } }
		public int childCount { get { return m_Children.Count; } }
		public int GetChildCount() { return m_Children.Count; }
		// On a scene/prefab object the children the code counts on are made on first use.
		public Transform GetChild(int index)
		{
			while (m_GameObject.m_StandIn && index >= m_Children.Count) MakeChild("GameObject");
			return m_Children[index];
		}
		public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }

		// Finds a child by path "a/b"; on a scene/prefab object a missing child is made on first use and kept.
		public Transform Find(string name)
		{
			Transform t = FindExisting(name);
			if ((object)t != null || !m_GameObject.m_StandIn || string.IsNullOrEmpty(name)) return t;
			Transform cur = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in cur.m_Children) if (c.m_GameObject.name == part && !c.m_Destroyed) { next = c; break; }
				cur = (object)next != null ? next : cur.MakeChild(part);
			}
			return cur;
		}

		Transform MakeChild(string name)
		{
			GameObject go = new GameObject(name, false);
			go.m_StandIn = true;
			go.layer = m_GameObject.layer;
			Transform child = go.m_Transform;
			child.m_Parent = this;
			m_Children.Add(child);
			if (go.inScene && go.activeInHierarchy) go.ActivationChanged(true);
			return child;
		}
		public Transform FindChild(string name) { return Find(name); }

		internal Transform FindExisting(string name)
		{
			if (name == null) return null;
			if (name.Length == 0) return this;
			Transform cur = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in cur.m_Children)
					if (c.m_GameObject.name == part && !c.m_Destroyed) { next = c; break; }
				if ((object)next == null) return null;
				cur = next;
			}
			return cur;
		}

		// ---- space ----
		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

		internal Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 m = Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale);
				return (object)m_Parent == null ? m : m_Parent.localToWorldMatrix * m;
			}
		}
		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		public Vector3 position
		{
			get { return (object)m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = (object)m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return (object)m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = (object)m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}
		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = m_LocalScale;
				for (Transform t = m_Parent; (object)t != null; t = t.m_Parent) s = Vector3.Scale(s, t.m_LocalScale);
				return s;
			}
		}
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		internal Vector3 TransformPoint(Vector3 p) { return localToWorldMatrix.MultiplyPoint3x4(p); }
		internal Vector3 InverseTransformPoint(Vector3 p) { return worldToLocalMatrix.MultiplyPoint3x4(p); }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

		public void Rotate(Vector3 eulers) { m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z); }

		// the old form: the angle in radians, around an axis through the object's own position
		public void RotateAround(Vector3 axis, float angle) { rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis) * rotation; }
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;
		internal bool m_Awoken;
		internal bool m_Started;
		internal bool m_OnEnableSent;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if ((object)m_GameObject == null || !m_GameObject.inScene || !m_GameObject.activeInHierarchy || !m_Awoken) return;
				if (value) SendOnEnable(); else SendOnDisable();
			}
		}

		internal override void ResetCopy(GameObject owner)
		{
			base.ResetCopy(owner);
			m_Awoken = false;
			m_Started = false;
			m_OnEnableSent = false;
		}

		internal void OnBecameActive()
		{
			if (!m_Awoken)
			{
				m_Awoken = true;
				if (m_GameObject.m_StandIn && this is MonoBehaviour) Inspector.Wire((MonoBehaviour)this);
				Messages.Call(this, "Awake");
				if (!IsAlive(this)) return;
			}
			if (m_Enabled) SendOnEnable();
		}
		internal void OnBecameInactive()
		{
			if (m_Enabled) SendOnDisable();
			MonoBehaviour mb = this as MonoBehaviour;
			if ((object)mb != null) mb.StopAllCoroutines();
		}
		void SendOnEnable()
		{
			if (m_OnEnableSent) return;
			m_OnEnableSent = true;
			UnityHost.Register(this);
			Messages.Call(this, "OnEnable");
		}
		void SendOnDisable()
		{
			if (!m_OnEnableSent) return;
			m_OnEnableSent = false;
			Messages.Call(this, "OnDisable");
		}
		internal void DestroyBehaviour(bool wasActive)
		{
			if (wasActive && m_Enabled) SendOnDisable();
			MonoBehaviour mb = this as MonoBehaviour;
			if ((object)mb != null) { mb.StopAllCoroutines(); UnityHost.CancelInvokes(mb); }
			if (m_Awoken) Messages.Call(this, "OnDestroy");
			m_Destroyed = true;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) { Debug.Log(message); }

		// ---- invokes ----
		public void Invoke(string methodName, float time) { UnityHost.AddInvoke(this, methodName, time); }

		// ---- coroutines ----
		public Coroutine StartCoroutine(IEnumerator routine) { return UnityHost.StartCoroutine(this, routine); }
		// Only coroutines started by name stop by name; none is started so here.
		public void StopCoroutine(string methodName) { }
		internal void StopAllCoroutines() { UnityHost.StopCoroutines(this); }
	}

	// Calls the engine messages and SendMessage handlers by reflection (private methods too).
	internal static class Messages
	{
		static readonly Dictionary<string, MethodInfo> s_Cache = new Dictionary<string, MethodInfo>();

		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			string key = type.AssemblyQualifiedName + ":" + name + ":" + argCount;
			MethodInfo found;
			if (s_Cache.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name) continue;
					int n = m.GetParameters().Length;
					if (n == argCount || (argCount == 1 && n == 0)) { if (found == null || n == argCount) found = m; }
				}
				if (found != null) break;
			}
			s_Cache[key] = found;
			return found;
		}

		// For a message with a value: the one-parameter overload that takes the value's type, else the
		// parameterless one (as Unity calls it), else as FindMethod picks for one argument.
		internal static MethodInfo FindReceiver(Type type, string name, Type valueType)
		{
			string key = type.AssemblyQualifiedName + ":" + name + ":" + valueType.AssemblyQualifiedName;
			MethodInfo found;
			if (s_Cache.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					ParameterInfo[] ps = m.GetParameters();
					if (m.Name == name && ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(valueType)) { found = m; break; }
				}
			if (found == null) found = FindMethod(type, name, 0) ?? FindMethod(type, name, 1);
			s_Cache[key] = found;
			return found;
		}

		internal static object Call(Component target, string name)
		{
			MethodInfo m = FindMethod(target.GetType(), name, 0);
			if (m == null) return null;
			return Invoke(m, target, null);
		}

		// A message with a value to one script (e.g. OnApplicationPause(bool)).
		internal static object Call(Component target, string name, object value)
		{
			MethodInfo m = FindReceiver(target.GetType(), name, value.GetType());
			if (m == null) return null;
			return Invoke(m, target, m.GetParameters().Length == 0 ? null : new object[] { value });
		}

		static object Invoke(MethodInfo m, object target, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
			catch (ArgumentException e)
			{
				Debug.LogException(e);
				return null;
			}
		}

		// One message to every script of the object; true when one took it.
		internal static bool Send(GameObject go, string methodName, object value)
		{
			bool any = false;
			if (!go.activeInHierarchy) return false;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (!(c is MonoBehaviour) || !Object.IsAlive(c)) continue;
				MethodInfo m = value == null ? FindMethod(c.GetType(), methodName, 0) : FindReceiver(c.GetType(), methodName, value.GetType());
				if (m == null && value == null) m = FindMethod(c.GetType(), methodName, 1);
				if (m == null) continue;
				ParameterInfo[] ps = m.GetParameters();
				object arg = value;
				if (ps.Length == 1 && arg == null && ps[0].ParameterType.IsValueType) arg = Activator.CreateInstance(ps[0].ParameterType);
				object[] args = ps.Length == 0 ? null : new object[] { arg };
				object r = Invoke(m, c, args);
				if (r is IEnumerator) ((MonoBehaviour)c).StartCoroutine((IEnumerator)r);
				any = true;
			}
			return any;
		}
	}

	internal static class Scene
	{
		internal static readonly List<GameObject> Roots = new List<GameObject>();
	}
}
