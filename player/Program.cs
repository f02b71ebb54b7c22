// Plays the Unity player's part: starts the engine stand-in, makes the scene object MainGameLogic with
// the real clientTest, runs frames, and reads typed commands from standard input (EOF = quit):
//   click <path> [Component]  sends OnClick to the object (adding the named script as its prefab would)
//   type <path> <text>        types text into the input field there, as NGUI's UICamera passes keys on
//   key <KeyCode>             presses a key for one frame
//   frames <n>                runs n frames
//   dump [path]               prints the active objects with their label texts and sprite names
//   pause / resume            sends the app to the background (OnApplicationPause(true); no frames run
//                             there) and back (OnApplicationPause(false))
//   quit                      OnApplicationQuit to the scripts, then the end (as at the end of input)
// A path with spaces goes in double quotes: click "UI Root (2D)/UI_Panle_Login/BT_Login" btLoginEvent;
// click's "list/row#2" is the second active child named row ("list/row#2/button" a part of it).
// The client's log lines are printed by the engine stand-in as they come. --frame-ms N sets the real
// time a frame takes (33 by default, about Unity's 30 frames a second).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        // Unity plays about 30 frames a second; the network answers in real time meanwhile.
        static int frameMs = 33;

        public static int Main(string[] args)
        {
            for (int i = 0; i < args.Length; i++)
                if (args[i] == "--frame-ms" && i + 1 < args.Length) frameMs = int.Parse(args[++i]);

            StartScene();
            NativePlugins.Start();
            Frames(1);
            string line;
            while ((line = Console.ReadLine()) != null && !UnityHost.QuitRequested)
            {
                line = line.Trim();
                if (line == "" || line.StartsWith("#")) continue;
                Console.WriteLine("> " + line);
                if (!Run(line)) break;
            }
            UnityHost.Quit();
            return 0;
        }

        /// <summary>
        /// Loads the scene as the Unity player does: its objects with their scripts (MainGameLogic with
        /// clientTest first), references set before Awake; and the scripts on the prefabs the code
        /// instantiates (see Scene).
        /// </summary>
        public static void StartScene()
        {
            SceneData();
            Place(Scene.Objects);
        }

        // Scene objects with their scripts, references set before Awake.
        static void Place(List<Scene.Entry> objects)
        {
            foreach (Scene.Entry e in objects)
            {
                GameObject go = Find(e.Path);
                go.SetActive(false);
                foreach (string script in e.Scripts) Wire(go.AddComponent(Script(script)));
                go.SetActive(e.Active);
            }
            if (objects != Scene.Objects) return;
            foreach (KeyValuePair<string, string> a in Scene.Activates) Find(a.Key).AddComponent<UIButtonActivate>().target = Find(a.Value);
            foreach (KeyValuePair<string, string> m in Scene.Messages)
            {
                UIButtonMessage b = Find(m.Key).AddComponent<UIButtonMessage>();
                int at = m.Value.LastIndexOf(':');
                if (at > 0) b.target = Find(m.Value.Substring(0, at));
                b.functionName = m.Value.Substring(at + 1);
            }
        }

        // A scene object by its path, active or not.
        static GameObject Find(string path)
        {
            string[] parts = path.Split('/');
            GameObject go = GameObject.Find(parts[0]);
            return parts.Length > 1 ? go.transform.Find(path.Substring(parts[0].Length + 1)).gameObject : go;
        }

        static string level = "";

        /// <summary>
        /// A level the code loaded: its objects (see Scene.Levels; the terrain of a battle map), then
        /// OnLevelWasLoaded to the scripts of every active object, as Unity's player sends it.
        /// </summary>
        static void LevelLoaded(string name)
        {
            List<Scene.Entry> objects;
            if (Scene.Levels.TryGetValue(name, out objects)) Place(objects);
            if (name == Scene.Main) Place(Scene.Objects);
            string size;
            if (Scene.Terrains.TryGetValue(name, out size))
            {
                string[] v = size.Split(',');
                GameObject map = new GameObject("mainMap");
                Vector3 s = new Vector3(float.Parse(v[0]), float.Parse(v[1]), float.Parse(v[2]));
                map.AddComponent<Terrain>().terrainData.size = s;
                // its collider, which the roles' walk targets are cast on (footManLogic.screenToWorldOnMap)
                BoxCollider ground = map.AddComponent<BoxCollider>();
                ground.center = new Vector3(s.x / 2, 0f, s.z / 2);
                ground.size = new Vector3(s.x, 0.2f, s.z);
            }
            foreach (GameObject root in UnityHost.SceneRoots())
                foreach (Transform t in root.GetComponentsInChildren<Transform>())
                    t.gameObject.SendMessage("OnLevelWasLoaded", 0, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>
        /// What the scene's prefabs and the inspector hold before any object of the scene: the scripts on
        /// the prefabs the code instantiates, and for the scripts the engine wires itself the sizes of
        /// their arrays and the tweens of their UITweener fields (see Scene).
        /// </summary>
        public static void SceneData()
        {
            foreach (KeyValuePair<string, int> e in Scene.Sizes) Inspector.Sizes[e.Key] = e.Value;
            foreach (KeyValuePair<string, string> e in Scene.Tweens) Inspector.Kinds[e.Key] = e.Value;
            Inspector.Empty.UnionWith(Scene.Empty);     // (the battlefield's match window's models)
            foreach (KeyValuePair<string, List<Scene.Entry>> l in Scene.Levels)
                foreach (Scene.Entry e in l.Value) UnityHost.LevelOf[e.Path.Split('/')[0]] = l.Key;
            foreach (string l in Scene.Terrains.Keys) UnityHost.LevelOf["mainMap"] = l;
            foreach (string m in Scene.Made) UnityHost.LevelOf[m] = null;
            UnityHost.AddedByCode.UnionWith(Scene.AddedByCode);
            foreach (KeyValuePair<string, string> e in Scene.PrefabParts)
                foreach (string part in e.Value.Split(' '))
                {
                    string[] w = part.Split(':');
                    Transform t = ((GameObject)Resources.Load(e.Key, typeof(GameObject))).transform.Find(w[0]);
                    if (w.Length > 1) Wire(t.gameObject.AddComponent(Script(w[1])));
                }
            foreach (KeyValuePair<string, string> e in Scene.Models)
            {
                string[] w = e.Value.Split(':');
                ((GameObject)Resources.Load(e.Key, typeof(GameObject))).transform.Find(w[0]).gameObject.AddComponent(Script(w[1]));
            }
            foreach (KeyValuePair<string, string[]> e in Scene.Prefabs)
            {
                GameObject prefab = (GameObject)Resources.Load(e.Key, typeof(GameObject));
                foreach (string script in e.Value)
                {
                    Type t = Script(script);
                    if (Array.Find(prefab.GetComponents<Component>(), x => t.IsInstanceOfType(x)) == null) Wire(prefab.AddComponent(t));
                    // a field whose object stands deeper in the prefab (see PrefabParts) holds that one
                    string parts;
                    if (Scene.PrefabParts.TryGetValue(e.Key, out parts))
                        foreach (string part in parts.Split(' '))
                        {
                            FieldInfo f = t.GetField(part.Substring(part.LastIndexOf('/') + 1));
                            GameObject at = prefab.transform.Find(part.Split(':')[0]).gameObject;
                            if (f != null) f.SetValue(prefab.GetComponent(t), f.FieldType == typeof(GameObject) ? (object)at : at.GetComponent(f.FieldType));
                        }
                }
            }
            foreach (KeyValuePair<string, string> m in Scene.PrefabMessages)
            {
                GameObject prefab = (GameObject)Resources.Load(m.Key.Substring(0, m.Key.LastIndexOf('/')), typeof(GameObject));
                UIButtonMessage b = prefab.transform.Find(m.Key.Substring(m.Key.LastIndexOf('/') + 1)).gameObject.AddComponent<UIButtonMessage>();
                b.target = prefab;
                b.functionName = m.Value;
            }
        }

        /// <summary>A script of the game (Assembly-CSharp) by its class name, or an engine component by its full name; else null.</summary>
        public static Type Script(string name)
        {
            Type t = typeof(clientTest).Assembly.GetType(name) ?? typeof(GameObject).Assembly.GetType(name);
            return t != null && typeof(Component).IsAssignableFrom(t) ? t : null;
        }

        /// <summary>Runs one typed command; false on quit.</summary>
        public static bool Run(string line)
        {
            string[] w = line.Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
            string cmd = w[0].ToLowerInvariant();
            string rest = w.Length > 1 ? w[1].Trim() : "";
            switch (cmd)
            {
                case "quit":
                case "exit":
                    return false;
                case "frames":
                    {
                        int n;
                        if (!int.TryParse(rest, out n)) { Console.WriteLine("frames <n>"); return true; }
                        Frames(n);
                        return true;
                    }
                case "key":
                    {
                        KeyCode k;
                        if (!Enum.TryParse(rest, true, out k)) { Console.WriteLine("unknown key " + rest); return true; }
                        UnityHost.PressKey(k);
                        Frames(1);
                        return true;
                    }
                case "click":
                    {
                        List<string> a = Words(rest);
                        if (a.Count == 0) { Console.WriteLine("click <path> [Component]"); return true; }
                        GameObject go = Pick(a[0]);
                        if (go == null) { Console.WriteLine("no active object " + a[0]); return true; }
                        // NGUI's camera touches only an object whose collider is on (one the code switched off refuses the press);
                        // looked up without adding one, as an object with none stands for its prefab's, which is not written
                        if (Array.Find(go.GetComponents<Collider>(), x => !x.enabled) != null) { Console.WriteLine(a[0] + " takes no touch (its collider is off)"); return true; }
                        if (a.Count > 1)
                        {
                            Type t = Script(a[1]);
                            if (t == null) { Console.WriteLine("no script " + a[1]); return true; }
                            // as the prefab holds it: added with its references set, then woken
                            if (Array.Find(go.GetComponents<Component>(), x => t.IsInstanceOfType(x)) == null)
                            {
                                bool was = go.activeSelf;
                                go.SetActive(false);
                                Wire(go.AddComponent(t));
                                go.SetActive(was);
                            }
                        }
                        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                        Frames(1);
                        return true;
                    }
                case "type":
                    {
                        List<string> a = Words(rest);
                        if (a.Count == 0) { Console.WriteLine("type <path> <text>"); return true; }
                        string path = a[0];
                        string text = rest.TrimStart();
                        text = text.Substring(text.StartsWith("\"") ? text.IndexOf('"', 1) + 1 : Math.Min(text.Length, path.Length)).TrimStart();
                        GameObject go = GameObject.Find(path);
                        if (go == null) { Console.WriteLine("no active object " + path); return true; }
                        // the input field there, shown by its own label when the object has one
                        UIInput input = Array.Find(go.GetComponents<UIInput>(), x => x != null);
                        // a bare field is the label its script reads (account jobs: btClickBind's fields), then its input
                        if (input == null) { go.GetComponent<UILabel>(); input = go.AddComponent<UIInput>(); }
                        if (input.label == null)
                        {
                            UILabel own = Array.Find(go.GetComponents<UILabel>(), x => x != null);
                            if (own != null) input.label = own;
                            else Wire(input);
                        }
                        // the field is cleared, then the text typed in
                        go.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
                        go.SendMessage("OnInput", new string('\b', input.text.Length) + text, SendMessageOptions.DontRequireReceiver);
                        go.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
                        Frames(1);
                        return true;
                    }
                case "pause":
                    background = true;
                    UnityHost.Pause(true);
                    return true;
                case "resume":
                    background = false;
                    UnityHost.Pause(false);
                    Frames(1);
                    return true;
                case "dump":
                    {
                        List<string> a = Words(rest);
                        Console.Write(Dump(a.Count > 0 ? a[0] : ""));
                    }
                    return true;
            }
            Console.WriteLine("commands: click <path> [Component] | type <path> <text> | key <KeyCode> | frames <n> | dump [path] | pause | resume | quit");
            return true;
        }

        // in the background (pause), as on the phone: no frames run
        static bool background;

        static void Frames(int n)
        {
            for (int i = 0; i < n && !UnityHost.QuitRequested && !background; i++)
            {
                NativePlugins.Deliver();
                UnityHost.Tick();
                if (Application.loadedLevelName != level) LevelLoaded(level = Application.loadedLevelName);
                if (frameMs > 0) Thread.Sleep(frameMs);
            }
        }

        /// <summary>
        /// What the scene or prefab holds for a script's serialized fields (public or [SerializeField]):
        /// an object reference left empty is the child of that name (made on first use, its own
        /// script's fields set likewise); strings, arrays and lists are never null once deserialized.
        /// </summary>
        public static void Wire(Component c) { Wire(c, 0); }

        // An array the inspector holds, its items listed with commas (Scene.Values).
        static Array Items(string value, Type et)
        {
            string[] w = value.Split(',');
            Array a = Array.CreateInstance(et, w.Length);
            for (int i = 0; i < w.Length; i++) a.SetValue(Convert.ChangeType(w[i], et, System.Globalization.CultureInfo.InvariantCulture), i);
            return a;
        }

        static void Wire(Component c, int depth)
        {
            if (c == null) return;
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    if (Array.IndexOf(Scene.Empty, t.Name + "." + f.Name) >= 0) continue;
                    Type ft = f.FieldType;
                    object v = f.GetValue(c);
                    // a number the inspector holds on the script the field refers to ("Script.field.its field", Scene.Values)
                    foreach (KeyValuePair<string, string> e in Scene.Values)
                        if (v is Component && e.Key.StartsWith(t.Name + "." + f.Name + "."))
                        {
                            FieldInfo sub = v.GetType().GetField(e.Key.Substring(t.Name.Length + f.Name.Length + 2));
                            sub.SetValue(v, Convert.ChangeType(e.Value, sub.FieldType, System.Globalization.CultureInfo.InvariantCulture));
                        }
                    // an object the editor linked elsewhere in the scene (see Scene.Refs)
                    string linked;
                    if (Scene.Refs.TryGetValue(t.Name + "." + f.Name, out linked) && (v as UnityEngine.Object) == null)
                    {
                        f.SetValue(c, ft == typeof(GameObject) ? (object)Find(linked) : Find(linked).GetComponent(ft));
                        continue;
                    }
                    string value;
                    if (Scene.Values.TryGetValue(t.Name + "." + f.Name, out value) || Scene.Values.TryGetValue(Parent(c.transform) + c.name + ":" + t.Name + "." + f.Name, out value)) { f.SetValue(c, ft.IsArray ? Items(value, ft.GetElementType()) : Convert.ChangeType(value, ft, System.Globalization.CultureInfo.InvariantCulture)); continue; }
                    int size;
                    // (an array the script makes itself, "new T[5]", holds empty places until the scene's objects fill them)
                    if (ft.IsArray && Scene.Sizes.TryGetValue(t.Name + "." + f.Name, out size) && (v == null || ((Array)v).Length < size || Array.IndexOf((Array)v, null) >= 0))
                    {
                        Type et = ft.GetElementType();
                        Array a = Array.CreateInstance(et, size);
                        for (int i = 0; i < size; i++)
                        {
                            if (et == typeof(GameObject)) a.SetValue(c.transform.Find(f.Name + i).gameObject, i);
                            else if (typeof(Component).IsAssignableFrom(et) && !et.IsAbstract) a.SetValue(c.transform.Find(f.Name + i).gameObject.GetComponent(et), i);
                        }
                        f.SetValue(c, a);
                        continue;
                    }
                    // a list of objects the scene holds with its size: the children "<field><index>"
                    if (ft == typeof(List<GameObject>) && Scene.Sizes.TryGetValue(t.Name + "." + f.Name, out size))
                    {
                        List<GameObject> l = (List<GameObject>)v ?? new List<GameObject>();
                        for (int i = l.Count; i < size; i++) l.Add(c.transform.Find(f.Name + i).gameObject);
                        f.SetValue(c, l);
                        continue;
                    }
                    if (ft == typeof(GameObject) || (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract))
                    {
                        // a prefab the field holds (see Scene.Prefabs)
                        if (ft == typeof(GameObject) && Scene.Prefabs.ContainsKey(t.Name + "/" + f.Name)) { f.SetValue(c, Resources.Load(t.Name + "/" + f.Name, typeof(GameObject))); continue; }
                        if ((v as UnityEngine.Object) != null) continue;
                        // a script the scene holds (see Scene): the one under this object, else the one of
                        // its scene object; any other script a child of the field's name
                        if (Scene.Holds(ft))
                        {
                            Component[] held = c.gameObject.GetComponentsInChildren(ft, true);
                            if (held.Length > 0 && held[0] != c) { f.SetValue(c, held[0]); continue; }
                            Component placed = Held(ft);
                            if (placed != c) f.SetValue(c, placed);
                            // not added yet: the engine's wiring finds it before this script's Awake
                            continue;
                        }
                        Transform child = c.transform.Find(f.Name);
                        if (child == null) continue;
                        if (ft == typeof(GameObject)) { f.SetValue(c, child.gameObject); continue; }
                        // its references are set before its Awake, as a loaded scene has them
                        bool was = child.gameObject.activeSelf;
                        child.gameObject.SetActive(false);
                        Component made = child.gameObject.GetComponent(ft);
                        f.SetValue(c, made);
                        if (depth < 3) Wire(made, depth + 1);
                        child.gameObject.SetActive(was);
                    }
                    else if (v != null) continue;
                    else if (ft == typeof(string)) f.SetValue(c, "");
                    else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                }
            }
        }

        // The script of this type on its scene object (see Scene), once added there.
        static Component Held(Type t)
        {
            foreach (Scene.Entry e in Scene.Objects)
            {
                if (Array.IndexOf(e.Scripts, t.Name) < 0) continue;
                return Array.Find(Find(e.Path).GetComponents<Component>(), x => t.IsInstanceOfType(x));
            }
            return null;
        }

        // The active object at path; a part "name#n" is the n-th active child of that name (rows of a list),
        // the rest of the path a part of that row.
        static GameObject Pick(string path)
        {
            int at = path.LastIndexOf('#'), slash = at < 0 ? -1 : path.LastIndexOf('/', at), end = at < 0 ? -1 : path.IndexOf('/', at);
            int n;
            if (at < slash || !int.TryParse(end < 0 ? path.Substring(at + 1) : path.Substring(at + 1, end - at - 1), out n)) return GameObject.Find(path);
            GameObject parent = GameObject.Find(path.Substring(0, slash));
            if (parent == null) return null;
            foreach (Transform c in parent.transform)
                if (c.name == path.Substring(slash + 1, at - slash - 1) && c.gameObject.activeInHierarchy && --n == 0)
                {
                    if (end < 0) return c.gameObject;
                    Transform part = c.Find(path.Substring(end + 1));
                    return part != null && part.gameObject.activeInHierarchy ? part.gameObject : null;
                }
            return null;
        }

        // Words of a command; "double quotes" keep a path with spaces together.
        static List<string> Words(string s)
        {
            List<string> w = new List<string>();
            int i = 0;
            while (i < s.Length)
            {
                if (s[i] == ' ') { i++; continue; }
                int end;
                if (s[i] == '"') { end = s.IndexOf('"', i + 1); if (end < 0) end = s.Length; w.Add(s.Substring(i + 1, end - i - 1)); i = end + 1; }
                else { end = s.IndexOf(' ', i); if (end < 0) end = s.Length; w.Add(s.Substring(i, end - i)); i = end; }
            }
            return w;
        }

        /// <summary>The active objects under path (all roots when empty), with label texts and sprite names.</summary>
        public static string Dump(string path)
        {
            StringBuilder sb = new StringBuilder();
            if (path != "")
            {
                GameObject go = GameObject.Find(path);
                if (go == null) sb.AppendLine("no active object " + path);
                else DumpTree(go.transform, Parent(go.transform), sb);
                return sb.ToString();
            }
            foreach (GameObject root in UnityHost.SceneRoots())
                DumpTree(root.transform, "", sb);
            return sb.ToString();
        }

        static string Parent(Transform t)
        {
            string p = "";
            for (Transform x = t.parent; x != null; x = x.parent) p = x.name + "/" + p;
            return p;
        }

        static void DumpTree(Transform t, string prefix, StringBuilder sb)
        {
            if (!t.gameObject.activeInHierarchy) return;
            string path = prefix + t.name;
            StringBuilder what = new StringBuilder();
            foreach (UILabel l in t.GetComponents<UILabel>())
                if (l.enabled) what.Append(" label \"").Append(l.text).Append('"');
            foreach (UISprite s in t.GetComponents<UISprite>())
                if (s.enabled) what.Append(" sprite ").Append(s.spriteName);
            foreach (UIInput i in t.GetComponents<UIInput>())
                what.Append(" input \"").Append(i.text).Append('"');
            sb.Append(path).Append(what).AppendLine();
            foreach (Transform c in t)
                DumpTree(c, path + "/", sb);
        }
    }
}
