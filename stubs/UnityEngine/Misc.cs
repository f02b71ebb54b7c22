// Stands in for Unity's engine (UnityEngine): cameras, rendering, physics, particles, animation, audio, terrain,
// GUI text, Android bridge and attributes. They keep their state and draw, sound or simulate nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	// ---- camera ----
	public class Camera : Behaviour
	{
		// the lens of a default camera
		float fieldOfView = 60f;
		float nearClipPlane = 0.3f;
		float farClipPlane = 1000f;
		float orthographicSize = 5f;
		public bool isOrthoGraphic;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public float GetScreenWidth() { return Screen.width; }
		public float GetScreenHeight() { return Screen.height; }

		// The scene's main camera; the scene is not written, so it is made on first use.
		public static Camera main
		{
			get
			{
				// Unity gives null when no enabled camera is tagged MainCamera; this stub then
				// takes the object named Main Camera, which GameObject.Find makes on first use,
				// tags it and returns its Camera, added there if absent.
				foreach (GameObject go in GameObject.AllSceneObjects())
					if (go.activeInHierarchy && go.tag == "MainCamera")
						foreach (Component c in go.m_Components) if (c is Camera && ((Camera)c).enabled) return (Camera)c;
				GameObject cam = GameObject.Find("Main Camera");
				if ((object)cam == null) return null;
				cam.tag = "MainCamera";
				return cam.GetComponent<Camera>();
			}
		}
		public static Camera mainCamera { get { return main; } }

		/// <summary>
		/// Always Screen.width over Screen.height, ignoring rect, with no setter; Unity's aspect
		/// follows the camera's pixel rect and can be set.
		/// </summary>
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		Matrix4x4 Projection
		{
			get
			{
				Matrix4x4 p = new Matrix4x4();
				if (isOrthoGraphic)
				{
					p[0, 0] = 1f / (orthographicSize * aspect);
					p[1, 1] = 1f / orthographicSize;
					p[2, 2] = -2f / (farClipPlane - nearClipPlane);
					p[2, 3] = -(farClipPlane + nearClipPlane) / (farClipPlane - nearClipPlane);
					p[3, 3] = 1f;
				}
				else
				{
					float f = 1f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
					p[0, 0] = f / aspect;
					p[1, 1] = f;
					p[2, 2] = -(farClipPlane + nearClipPlane) / (farClipPlane - nearClipPlane);
					p[2, 3] = -2f * farClipPlane * nearClipPlane / (farClipPlane - nearClipPlane);
					p[3, 2] = -1f;
				}
				return p;
			}
		}

		// camera space looks down -z (world +z forward of the camera)
		Matrix4x4 View
		{
			get
			{
				Matrix4x4 flip = Matrix4x4.identity;
				flip[2, 2] = -1f;
				return flip * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse;
			}
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 v = View.MultiplyPoint3x4(position);
			Vector3 clip = Projection.MultiplyPoint(v);
			return new Vector3((clip.x + 1f) * 0.5f, (clip.y + 1f) * 0.5f, -v.z);
		}
		/// <summary>
		/// The viewport point is scaled by the whole screen, so rect plays no part; Unity maps it
		/// through the camera's pixel rect.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 vp = WorldToViewportPoint(position);
			return new Vector3(vp.x * Screen.width, vp.y * Screen.height, vp.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			Vector3 ndc = new Vector3(p.x * 2f - 1f, p.y * 2f - 1f, 0f);
			Vector3 camPoint;
			if (isOrthoGraphic)
				camPoint = new Vector3(ndc.x * orthographicSize * aspect, ndc.y * orthographicSize, -p.z);
			else
			{
				float t = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
				camPoint = new Vector3(ndc.x * t * aspect * p.z, ndc.y * t * p.z, -p.z);
			}
			return View.inverse.MultiplyPoint3x4(camPoint);
		}
		static Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
		public Ray ViewportPointToRay(Vector3 p)
		{
			Vector3 a = ViewportToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
			Vector3 b = ViewportToWorldPoint(new Vector3(p.x, p.y, nearClipPlane + 1f));
			return new Ray(a, b - a);
		}
		public Ray ScreenPointToRay(Vector3 p) { return ViewportPointToRay(ScreenToViewportPoint(p)); }
	}

	// ---- rendering ----
	public class Renderer : Component
	{
		Material m_Material;
		public bool enabled = true;

		public Material material
		{
			get { if ((object)m_Material == null) m_Material = new Material(); return m_Material; }
			set { m_Material = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	// ---- physics ----
	public class Collider : Component
	{
		public bool enabled = true;

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			float d;
			// The ray meets the axis-aligned bounds, not the collider's shape as in Unity, so a
			// rotated box is hit anywhere inside its enclosing box.
			if (!enabled || !bounds.IntersectRay(ray, out d) || d > distance) return false;
			hitInfo.point = ray.GetPoint(d);
			hitInfo.distance = d;
			hitInfo.collider = this;
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		public Vector3 extents { get { return size * 0.5f; } set { size = value * 2f; } }

		public override Bounds bounds
		{
			get
			{
				Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
				Vector3 e = size * 0.5f;
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
				return b;
			}
		}
	}

	/// <summary>
	/// No mesh is kept, so it has Collider's zero-size bounds at the object's position and a ray
	/// hits it only through that point; Unity tests the mesh.
	/// </summary>
	public class MeshCollider : Collider
	{
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return (object)collider == null ? null : collider.transform; } }
	}

	// Nothing moves by physics here, so no collision is ever reported.
	public class Collision
	{
		public GameObject gameObject { get; internal set; }
	}

	public static class Physics
	{
		// Hits the nearest enabled collider of the scene whose bounds the ray crosses.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			bool any = false;
			foreach (GameObject go in GameObject.AllSceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.m_Components)
				{
					Collider col = c as Collider;
					RaycastHit h;
					// Layers are not consulted, so colliders on Ignore Raycast are hit too, unlike
					// Unity's default mask.
					if ((object)col == null || !col.Raycast(ray, out h, float.PositiveInfinity)) continue;
					if (!any || h.distance < hitInfo.distance) { hitInfo = h; any = true; }
				}
			}
			return any;
		}
	}

	public struct LayerMask
	{
		static readonly List<string> s_Names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

		// Layers are named in the project settings, which are not written; a new name takes the next free layer.
		public static int NameToLayer(string layerName)
		{
			// Unity returns -1 for a name the project does not define; here an unknown name is
			// added, up to 32 layers.
			int i = s_Names.IndexOf(layerName);
			if (i >= 0) return i;
			if (s_Names.Count >= 32) return -1;
			s_Names.Add(layerName);
			return s_Names.Count - 1;
		}
	}

	// ---- particles ----
	public class ParticleSystem : Component
	{
		bool m_Playing;
		float m_StartTime;

		float duration = 5f;
		public bool loop = true;
		public float startSize = 1f;
		public float startSpeed = 5f;

		public bool isPlaying { get { return m_Playing && (loop || Time.time - m_StartTime < duration); } }
		public float gravityModifier;
		public float time { get { return m_Playing ? Time.time - m_StartTime : 0f; } set { m_StartTime = Time.time - value; } }
		/// <summary>
		/// One while playing, else none; Unity counts the live particles.
		/// </summary>
		public int particleCount { get { return isPlaying ? 1 : 0; } }
		public void Simulate(float t) { Simulate(t, true, true); }
		public void Simulate(float t, bool withChildren, bool restart) { if (restart) m_StartTime = Time.time - t; else m_StartTime -= t; }

		/// <summary>
		/// Starts only this system, whereas Unity's Play() also plays the children by default.
		/// </summary>
		public void Play() { m_Playing = true; m_StartTime = Time.time; }
		public void Play(bool withChildren) { Play(); if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.Play(); }
		public void Stop() { m_Playing = false; }
		public void Clear() { }
		public bool IsAlive() { return isPlaying; }
	}

	// ---- animation ----
	public enum WrapMode { Once = 1, Loop = 2, Default = 0, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
	}

	public class AnimationState
	{
		internal Animation m_Owner;
		internal bool m_Playing;
		public string name;
		public AnimationClip clip;
		public float speed = 1f;
		public float time;
		public float weight;
		public bool enabled;
		public int layer;
		public WrapMode wrapMode;

		public float length { get { return clip == null ? 0f : clip.length; } }
		public float normalizedSpeed { get { return length > 0f ? speed / length : speed; } set { speed = value * length; } }
		public static implicit operator bool(AnimationState s) { return s != null; }
	}

	// Keeps clips and states; time advances with the frames while a clip plays.
	public class Animation : Behaviour, IEnumerable
	{
		Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;

		internal override void ResetCopy(GameObject owner)
		{
			base.ResetCopy(owner);
			Dictionary<string, AnimationState> old = new Dictionary<string, AnimationState>(m_States);
			m_States = new Dictionary<string, AnimationState>();
			foreach (KeyValuePair<string, AnimationState> kv in old) State(kv.Key).clip = kv.Value.clip;
		}

		// The clips sit in the model, which is not written: a clip asked for by name is made on first use.
		AnimationState State(string name)
		{
			AnimationState s;
			if (!m_States.TryGetValue(name, out s))
			{
				s = new AnimationState();
				s.m_Owner = this;
				s.name = name;
				s.clip = new AnimationClip();
				s.clip.name = name;
				s.wrapMode = wrapMode;
				m_States[name] = s;
			}
			return s;
		}

		/// <summary>
		/// Unity gives null for a name with no state; here a state with a new one-second clip is
		/// made and kept.
		/// </summary>
		public AnimationState this[string name] { get { return State(name); } }
		public IEnumerator GetEnumerator() { return new List<AnimationState>(m_States.Values).GetEnumerator(); }

		public bool isPlaying { get { foreach (AnimationState s in m_States.Values) if (IsRunning(s)) return true; return false; } }
		public bool IsPlaying(string name) { AnimationState s; return m_States.TryGetValue(name, out s) && IsRunning(s); }

		bool IsRunning(AnimationState s)
		{
			if (!s.m_Playing) return false;
			WrapMode w = s.wrapMode != WrapMode.Default ? s.wrapMode : (wrapMode != WrapMode.Default ? wrapMode : s.clip.wrapMode);
			if (w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever) return true;
			return s.time < s.length;
		}

		void Update()
		{
			foreach (AnimationState s in m_States.Values)
				if (s.m_Playing) s.time += Time.deltaTime * s.speed;
		}

		public bool Play() { return clip == null ? false : Play(clip.name); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		public bool Play(string animation, PlayMode mode)
		{
			// Unity returns false for a clip it does not hold; here the state is made and true is
			// returned.
			AnimationState s = State(animation);
			foreach (AnimationState o in m_States.Values)
				if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) { o.m_Playing = false; o.enabled = false; o.time = 0f; }
			s.m_Playing = true;
			s.enabled = true;
			s.weight = 1f;
			s.time = 0f;
			return true;
		}
		/// <summary>
		/// Switches at once, with no fade as in Unity.
		/// </summary>
		public void CrossFade(string animation) { Play(animation); }
		public void Stop() { foreach (AnimationState s in m_States.Values) { s.m_Playing = false; s.enabled = false; s.time = 0f; } }
		/// <summary>
		/// Does nothing; Unity applies the current states to the object.
		/// </summary>
		public void Sample() { }
		public AnimationClip GetClip(string name) { AnimationState s; return m_States.TryGetValue(name, out s) ? s.clip : null; }
	}

	// A curve set in the editor; none is written here, so a curve has no keys and evaluates to 0.
	public class AnimationCurve
	{
		public float Evaluate(float t) { return 0f; }
	}

	// ---- audio ----
	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		bool m_Playing;
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;

		public bool isPlaying { get { return m_Playing; } }
		public void Play() { m_Playing = clip != null; }
		public void Stop() { m_Playing = false; }
		public void PlayOneShot(AudioClip c) { }
	}

	// ---- terrain ----
	public class TerrainData : Object
	{
		public Vector3 size = new Vector3(1000f, 600f, 1000f);
		public float GetInterpolatedHeight(float x, float y) { return 0f; }
	}

	public class Terrain : Component
	{
		public TerrainData terrainData = new TerrainData();
		public Vector3 GetPosition() { return transform.position; }
	}

	// The terrain's ground: its heights are all 0, so rays hit the flat rectangle the terrain spans.
	public class TerrainCollider : Collider
	{
		public override Bounds bounds
		{
			get
			{
				Terrain t = GetComponent<Terrain>();
				Vector3 size = (object)t == null ? Vector3.zero : t.terrainData.size;
				return new Bounds(transform.position + new Vector3(size.x * 0.5f, 0f, size.z * 0.5f), new Vector3(size.x, 0f, size.z));
			}
		}
	}

	// ---- GUI ----
	public class GUIText : Behaviour
	{
	}

	// The GUI event type; the code only declares a field of it.
	public sealed class Event
	{
	}

	// ---- Android bridge: there is no Java side here; UnityPlayer's currentActivity is the player itself,
	// whose handle (none) the native plug-ins get as their context ----
	public class AndroidJavaObject
	{
		internal AndroidJavaObject() { }
		public T GetStatic<T>(string fieldName) { return fieldName == "currentActivity" ? (T)(object)new AndroidJavaObject() : default(T); }
		public IntPtr GetRawObject() { return IntPtr.Zero; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }
	}

	// ---- attributes ----
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

}

namespace UnityEngine.SocialPlatforms
{
	// One file imports this namespace and uses none of its types.
	internal static class Namespace
	{
	}
}
