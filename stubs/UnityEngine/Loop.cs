// Stands in for Unity's engine (UnityEngine): the frame loop, Time, coroutines, invokes, end-of-frame destroys.
// UnityHost is the one entry Unity itself lacks: the player and the tests drive frames through it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Time
	{
		// one fixed step per frame
		internal const float Step = 1f / 30f;

		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		internal static int frameCount { get; set; }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string m_Level;
		internal bool m_Done;
		internal float m_Progress;
		public bool allowSceneActivation = true;
		public bool isDone { get { return m_Done; } }
		public float progress { get { return m_Progress; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal object m_Wait;
		internal float m_WaitUntil;
		internal int m_WaitFrame;
		internal bool m_Done;

		// Runs the routine up to its next yield.
		internal void Step()
		{
			while (!m_Done && m_Stack.Count > 0)
			{
				IEnumerator top = m_Stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					m_Done = true;
					return;
				}
				if (m_Done) return;
				if (!moved) { m_Stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { m_Stack.Push((IEnumerator)y); continue; }
				m_Wait = y;
				m_WaitFrame = Time.frameCount;
				WaitForSeconds ws = y as WaitForSeconds;
				if (ws != null) m_WaitUntil = Time.time + ws.m_Seconds;
				return;
			}
			m_Done = true;
		}

		internal bool Ready(bool endOfFrame)
		{
			if (m_Wait is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || Time.frameCount <= m_WaitFrame) return false;
			if (m_Wait == null) return true;
			if (m_Wait is WaitForSeconds) return Time.time >= m_WaitUntil;
			if (m_Wait is WWW) return ((WWW)m_Wait).isDone;
			if (m_Wait is AsyncOperation) return ((AsyncOperation)m_Wait).isDone;
			if (m_Wait is Coroutine) return ((Coroutine)m_Wait).m_Done;
			return true;
		}
	}

	// The host's entry: runs frames of the engine loop.
	public static class UnityHost
	{
		/// <summary>When true, Debug.Log and Debug.LogError print nothing (exceptions in scripts still go to stderr).</summary>
		public static bool Quiet;

		/// <summary>Set once the code called Application.Quit; the host stops running frames.</summary>
		public static bool QuitRequested;

		static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();
		static readonly HashSet<Behaviour> s_Registered = new HashSet<Behaviour>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
		static readonly List<AsyncOperation> s_Loads = new List<AsyncOperation>();
		static string s_PendingLevel;

		class InvokeEntry
		{
			public MonoBehaviour target;
			public string method;
			public float due;
		}

		/// <summary>Runs one frame: Time advances, Start for new scripts, Update, coroutines and invokes,
		/// LateUpdate, WaitForEndOfFrame, then the end-of-frame destroys and level loads.</summary>
		public static void Tick()
		{
			Time.frameCount++;
			Time.deltaTime = Time.Step * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += Time.Step;
			Input.BeginFrame();

			foreach (Behaviour b in Snapshot())
			{
				if (b.m_Started || !Runs(b)) continue;
				b.m_Started = true;
				object r = Messages.Call(b, "Start");
				if (r is IEnumerator && b is MonoBehaviour) ((MonoBehaviour)b).StartCoroutine((IEnumerator)r);
			}
			foreach (Behaviour b in Snapshot())
				if (b.m_Started && Runs(b)) Messages.Call(b, "Update");

			RunCoroutines(false);
			RunInvokes();

			foreach (Behaviour b in Snapshot())
				if (b.m_Started && Runs(b)) Messages.Call(b, "LateUpdate");

			RunCoroutines(true);
			RunDestroys();
			RunLoads();
			s_Behaviours.RemoveAll(b => b.m_Destroyed && s_Registered.Remove(b));
		}

		/// <summary>Runs n frames.</summary>
		public static void RunFrames(int n)
		{
			for (int i = 0; i < n; i++) Tick();
		}

		/// <summary>Clears the scene, the prefabs kept by Resources.Load, pending work, Time and Input, and reads
		/// PlayerPrefs again from their file (for tests).</summary>
		public static void Reset()
		{
			foreach (GameObject go in Scene.Roots.ToArray()) if (Object.IsAlive(go)) go.DestroyNow();
			Scene.Roots.Clear();
			Resources.ClearKept();
			s_Behaviours.Clear();
			s_Registered.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_Destroys.Clear();
			s_Loads.Clear();
			s_PendingLevel = null;
			QuitRequested = false;
			Time.frameCount = 0;
			Time.time = 0f;
			Time.deltaTime = 0f;
			Time.realtimeSinceStartup = 0f;
			Time.timeScale = 1f;
			Application.s_LoadedLevelName = "";
			Input.ResetState();
			PlayerPrefs.Forget();
		}

		/// <summary>The app sent to the background (true) or back (false): OnApplicationPause to every active script, as Unity sends it.</summary>
		public static void Pause(bool paused)
		{
			foreach (Behaviour b in Snapshot())
				if (Runs(b)) Messages.Call(b, "OnApplicationPause", paused);
		}

		/// <summary>The app quits: OnApplicationQuit to every active script, as Unity sends it.</summary>
		public static void Quit()
		{
			foreach (Behaviour b in Snapshot())
				if (Runs(b)) Messages.Call(b, "OnApplicationQuit");
		}

		/// <summary>Presses a key for the next frame: GetKeyDown is true during that frame only.</summary>
		public static void PressKey(KeyCode key) { Input.Press(key); }

		/// <summary>Sets the mouse position and a touch at it for the next frame.</summary>
		public static void SetTouch(Vector3 screenPosition) { Input.Click(screenPosition); }

		/// <summary>Root object names a host knows to stand in one level only (name: level; null: in none, the code makes it); elsewhere Find does not make them.</summary>
		public static readonly Dictionary<string, string> LevelOf = new Dictionary<string, string>();

		/// <summary>Scripts a host knows no scene or prefab object holds (the code adds them itself): GetComponent finds them only once added.</summary>
		public static readonly HashSet<string> AddedByCode = new HashSet<string>();

		/// <summary>The root objects of the scene (for a host that lists what is shown).</summary>
		public static GameObject[] SceneRoots()
		{
			return Scene.Roots.FindAll(go => Object.IsAlive(go) && go.m_InScene).ToArray();
		}

		// ---- internals ----
		static bool Runs(Behaviour b)
		{
			return !b.m_Destroyed && b.m_Enabled && b.m_Awoken && (object)b.m_GameObject != null
				&& !b.m_GameObject.m_Destroyed && b.m_GameObject.inScene && b.m_GameObject.activeInHierarchy;
		}

		static Behaviour[] Snapshot() { return s_Behaviours.ToArray(); }

		internal static void Register(Behaviour b)
		{
			if (s_Registered.Add(b)) s_Behaviours.Add(b);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine();
			c.m_Owner = owner;
			if (routine == null) { c.m_Done = true; return c; }
			c.m_Stack.Push(routine);
			c.Step();
			if (!c.m_Done) s_Coroutines.Add(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in s_Coroutines)
				if (c.m_Owner == (object)owner) c.m_Done = true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (c.m_Done || !c.Ready(endOfFrame)) continue;
				if (c.m_Owner.m_Destroyed) { c.m_Done = true; continue; }
				c.Step();
			}
			s_Coroutines.RemoveAll(c => c.m_Done);
		}

		internal static void AddInvoke(MonoBehaviour target, string method, float delay)
		{
			s_Invokes.Add(new InvokeEntry { target = target, method = method, due = Time.time + delay });
		}

		internal static void CancelInvokes(MonoBehaviour target)
		{
			s_Invokes.RemoveAll(e => e.target == (object)target);
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in s_Invokes.ToArray())
			{
				if (!s_Invokes.Contains(e) || Time.time < e.due) continue;
				if (e.target.m_Destroyed) { s_Invokes.Remove(e); continue; }
				s_Invokes.Remove(e);
				Messages.Call(e.target, e.method);
			}
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		static void RunDestroys()
		{
			KeyValuePair<Object, float>[] all = s_Destroys.ToArray();
			foreach (KeyValuePair<Object, float> d in all)
			{
				if (d.Value > Time.time) continue;
				s_Destroys.Remove(d);
				if (Object.IsAlive(d.Key)) d.Key.DestroyNow();
			}
		}

		internal static void LoadLevel(string name) { s_PendingLevel = name; }

		internal static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			op.m_Level = name;
			s_Loads.Add(op);
			return op;
		}

		static void RunLoads()
		{
			foreach (AsyncOperation op in s_Loads.ToArray())
			{
				op.m_Progress = Math.Min(0.9f, op.m_Progress + 0.3f);
				if (op.m_Progress >= 0.9f && op.allowSceneActivation)
				{
					s_Loads.Remove(op);
					DoLoad(op.m_Level);
					op.m_Progress = 1f;
					op.m_Done = true;
				}
			}
			if (s_PendingLevel != null)
			{
				string level = s_PendingLevel;
				s_PendingLevel = null;
				DoLoad(level);
			}
		}

		// A new level: the scene's objects go, those kept by DontDestroyOnLoad stay.
		static void DoLoad(string level)
		{
			foreach (GameObject go in Scene.Roots.ToArray())
				if (Object.IsAlive(go) && !go.m_KeepOnLoad) go.DestroyNow();
			Application.s_LoadedLevelName = level;
		}
	}
}
