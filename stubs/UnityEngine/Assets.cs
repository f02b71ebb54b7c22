// Stands in for Unity's engine (UnityEngine): Resources, text assets, textures, materials, shaders, asset bundles.
// Text files under Assets/Resources are served as TextAssets; prefabs are kept stand-in objects; other assets are blank.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

		internal static void ClearKept() { s_Prefabs.Clear(); s_Assets.Clear(); s_Placeholders.Clear(); }

		static string ResourcesDir { get { return Path.Combine(Application.AssetsDir, "Resources"); } }

		static string FindFile(string path)
		{
			string full = Path.Combine(ResourcesDir, path.Replace('\\', '/'));
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			string stem = Path.GetFileName(full);
			foreach (string f in Directory.GetFiles(dir))
				if (Path.GetFileNameWithoutExtension(f) == stem) return f;
			return null;
		}

		static TextAsset LoadText(string file)
		{
			TextAsset t = new TextAsset();
			t.m_Bytes = File.ReadAllBytes(file);
			t.name = Path.GetFileNameWithoutExtension(file);
			return t;
		}

		// The prefab of that path: made on first use, then kept; its root is not in the scene.
		static GameObject Prefab(string path)
		{
			GameObject go;
			if (s_Prefabs.TryGetValue(path, out go) && Object.IsAlive(go)) return go;
			go = new GameObject(Path.GetFileName(path), false);
			go.m_StandIn = true;
			s_Prefabs[path] = go;
			return go;
		}

		// An asset's type comes from its file's kind; a file under Assets/Resources may be an empty
		// marker that only says what the path holds.
		static Type TypeOfFile(string file)
		{
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".png": case ".jpg": case ".tga": case ".psd": return typeof(Texture2D);
				case ".wav": case ".mp3": case ".ogg": return typeof(AudioClip);
				case ".mat": return typeof(Material);
				case ".prefab": return typeof(GameObject);
				default: return typeof(TextAsset);
			}
		}

		static Object LoadFile(string path, string file)
		{
			Type t = TypeOfFile(file);
			if (t == typeof(TextAsset)) return LoadText(file);
			return Load(path, t);
		}

		public static Object Load(string path)
		{
			string file = FindFile(path);
			if (file != null) return LoadFile(path, file);
			// without a file: the textures live under the "tex" folder, the maps' small pictures end in
			// "_mini"; the rest are prefabs
			if (path.StartsWith("tex/") || path.EndsWith("_mini")) return Load(path, typeof(Texture2D));
			// A path with no file gives a kept blank prefab in this stub, while Unity gives null
			// for a resource that is not there.
			return Prefab(path);
		}

		static readonly Dictionary<Type, Component> s_Placeholders = new Dictionary<Type, Component>();

		// A blank asset that is a component (an atlas, a font): kept on a prefab of its own.
		internal static Component Placeholder(Type type)
		{
			Component c;
			if (s_Placeholders.TryGetValue(type, out c) && Object.IsAlive(c)) return c;
			GameObject go = new GameObject(type.Name, false);
			go.m_StandIn = true;
			c = go.GetOrAdd(type);
			s_Placeholders[type] = c;
			return c;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (systemTypeInstance == typeof(GameObject)) return Prefab(path);
			if (typeof(Component).IsAssignableFrom(systemTypeInstance)) return Prefab(path).GetOrAdd(systemTypeInstance);
			string file = FindFile(path);
			if (file != null && TypeOfFile(file) == typeof(TextAsset) && systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return LoadText(file);
			if (systemTypeInstance == typeof(Object)) return Load(path);
			if (systemTypeInstance == typeof(TextAsset)) return null;
			string key = systemTypeInstance.FullName + ":" + path;
			Object asset;
			if (s_Assets.TryGetValue(key, out asset)) return asset;
			// Where Unity gives null for a missing asset, this stub makes a blank one of the asked
			// type and keeps it under type and path.
			if (systemTypeInstance.IsAbstract) return null;
			asset = typeof(ScriptableObject).IsAssignableFrom(systemTypeInstance)
				? ScriptableObject.CreateInstance(systemTypeInstance)
				: (Object)Activator.CreateInstance(systemTypeInstance, true);
			asset.name = Path.GetFileName(path);
			s_Assets[key] = asset;
			return asset;
		}

		public static Object[] LoadAll(string path)
		{
			List<Object> list = new List<Object>();
			string dir = Path.Combine(ResourcesDir, path);
			if (Directory.Exists(dir))
				foreach (string f in Directory.GetFiles(dir)) list.Add(LoadFile(path.TrimEnd('/') + "/" + Path.GetFileNameWithoutExtension(f), f));
			string prefix = path.TrimEnd('/') + "/";
			foreach (KeyValuePair<string, GameObject> kv in s_Prefabs)
				if (kv.Key.StartsWith(prefix) && Object.IsAlive(kv.Value) && !list.Contains(kv.Value)) list.Add(kv.Value);
			return list.ToArray();
		}

		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			List<Object> list = new List<Object>();
			foreach (GameObject go in GameObject.AllSceneObjects())
			{
				if (type.IsInstanceOfType(go)) list.Add(go);
				else foreach (Component c in go.m_Components) if (type.IsInstanceOfType(c)) list.Add(c);
			}
			// Prefab roots are searched here but not their components, while Unity also lists the
			// components of loaded assets.
			foreach (GameObject go in s_Prefabs.Values)
				if (Object.IsAlive(go) && type.IsInstanceOfType(go)) list.Add(go);
			return list.ToArray();
		}

		/// <summary>
		/// Does nothing in this stub, while Unity unloads the asset from memory.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload) { }

		/// <summary>
		/// The operation comes back already done in this stub, while in Unity it runs over later
		/// frames.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.m_Done = true;
			op.m_Progress = 1f;
			return op;
		}
	}

	public class TextAsset : Object
	{
		internal byte[] m_Bytes = new byte[0];

		public string text { get { return Encoding.UTF8.GetString(StripBom(m_Bytes)); } }
		public byte[] bytes { get { return m_Bytes; } }
		public override string ToString() { return text; }

		static byte[] StripBom(byte[] b)
		{
			if (b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF)
			{
				byte[] r = new byte[b.Length - 3];
				Array.Copy(b, 3, r, 0, r.Length);
				return r;
			}
			return b;
		}
	}

	public class ScriptableObject : Object
	{
		internal static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode;
		public TextureWrapMode wrapMode;
		public int anisoLevel;
		public float mipMapBias;
	}

	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }

	// A texture keeps its pixels in memory; nothing is drawn.
	public class Texture2D : Texture
	{
		Color[] m_Pixels;

		internal override void OwnCopies() { m_Pixels = (Color[])m_Pixels.Clone(); }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		/// <summary>
		/// The format and mipmap arguments are ignored here and pixels are always kept as Color
		/// values, unlike Unity, which makes the texture in that format.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			m_Pixels = new Color[width * height];
		}
		internal Texture2D() : this(0, 0) { }

		Color GetPixel(int x, int y)
		{
			if (width == 0 || height == 0) return new Color(0f, 0f, 0f, 0f);
			x = Math.Clamp(x, 0, width - 1); y = Math.Clamp(y, 0, height - 1);
			return m_Pixels[y * width + x];
		}
		void SetPixel(int x, int y, Color c)
		{
			if (x < 0 || y < 0 || x >= width || y >= height) return;
			m_Pixels[y * width + x] = c;
		}
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] r = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++) r[j * blockWidth + i] = GetPixel(x + i, y + j);
			return r;
		}
		public Color32[] GetPixels32()
		{
			Color32[] r = new Color32[m_Pixels.Length];
			for (int i = 0; i < r.Length; i++) r[i] = m_Pixels[i];
			return r;
		}
		public void SetPixels32(Color32[] colors)
		{
			if (colors.Length != m_Pixels.Length) return;
			for (int i = 0; i < colors.Length; i++) m_Pixels[i] = colors[i];
		}
		// Nothing is drawn, so the screen reads back as black.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, Color.black);
		}
		public byte[] EncodeToPNG() { return Png.Encode(width, height, GetPixels32()); }
		/// <summary>
		/// Apply does nothing here, while Unity uploads the changed pixels to the graphics card.
		/// </summary>
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void SetPixels(Color[] colors) { if (colors.Length == m_Pixels.Length) m_Pixels = (Color[])colors.Clone(); }
	}

	// Writes RGBA pixels (rows bottom-up, as textures hold them) as a PNG file image.
	static class Png
	{
		internal static byte[] Encode(int w, int h, Color32[] px)
		{
			MemoryStream raw = new MemoryStream();
			for (int y = h - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < w; x++) { Color32 c = px[y * w + x]; raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a); }
			}
			MemoryStream z = new MemoryStream();
			using (System.IO.Compression.ZLibStream zs = new System.IO.Compression.ZLibStream(z, System.IO.Compression.CompressionLevel.Optimal, true))
				raw.WriteTo(zs);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			BE(ihdr, 0, w); BE(ihdr, 4, h);
			ihdr[8] = 8; ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static void BE(byte[] b, int o, int v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			BE(head, 0, data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8; i++) crc = Crc(crc, head[i]);
			foreach (byte b in data) crc = Crc(crc, b);
			crc ^= 0xFFFFFFFF;
			byte[] c = new byte[4];
			BE(c, 0, (int)crc);
			s.Write(c, 0, 4);
		}
		static uint Crc(uint crc, byte b)
		{
			crc ^= b;
			for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			return crc;
		}
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader in this stub, while Unity gives null for a shader it cannot
		/// find.
		/// </summary>
		public static Shader Find(string name)
		{
			Shader s = new Shader();
			s.name = name;
			return s;
		}
	}

	public class Material : Object
	{
		Dictionary<string, object> m_Props = new Dictionary<string, object>();

		internal override void OwnCopies() { m_Props = new Dictionary<string, object>(m_Props); }

		internal Material() { }
		public Material(Shader shader) { this.shader = shader; }

		public Shader shader;
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureScale = new Vector2(1f, 1f);
		public Vector2 mainTextureOffset = Vector2.zero;
		public void SetVector(string prop, Vector4 v) { m_Props[prop] = v; }

		public Color GetColor(string prop) { object v; return m_Props.TryGetValue(prop, out v) ? (Color)v : Color.white; }
		public void SetColor(string prop, Color c) { m_Props[prop] = c; }
		public Texture GetTexture(string prop) { object v; return m_Props.TryGetValue(prop, out v) ? (Texture)v : null; }
		public void SetTexture(string prop, Texture t) { m_Props[prop] = t; }
		public void SetFloat(string prop, float f) { m_Props[prop] = f; }
	}

	// Bundles cannot be read here: a bundle file opens to an empty bundle.
	public class AssetBundle : Object
	{
		public Object mainAsset { get { return null; } }

		public static AssetBundle CreateFromFile(string path) { return File.Exists(path) ? new AssetBundle() : null; }
		/// <summary>
		/// The request is complete when returned, unlike Unity's, which loads over later frames,
		/// and any non-null bytes give an empty bundle.
		/// </summary>
		public static AssetBundleCreateRequest CreateFromMemory(byte[] binary)
		{
			AssetBundleCreateRequest r = new AssetBundleCreateRequest();
			r.assetBundle = binary == null ? null : new AssetBundle();
			r.m_Done = true;
			r.m_Progress = 1f;
			return r;
		}
		public Object[] LoadAll(Type type) { return new Object[0]; }
		public Object Load(string name) { return null; }
		public Object Load(string name, Type type) { return null; }
		public void Unload(bool unloadAllLoadedObjects) { m_Destroyed = true; }
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		public AssetBundle assetBundle { get; internal set; }
	}
}
