// Stands in for NGUI (the widgets: UIWidget, UILabel, UISprite, UISlicedSprite, UITexture, UIPanel, UIAtlas,
// UIFont, BMFont, BMGlyph, UIRoot, UIAnchor, AnimatedAlpha, UISpriteAnimation, UITextList).
// Written from the callers in src/: the widgets keep their state; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;
	/// <summary>Keeps the panel it was given instead of taking the one above it in the hierarchy.</summary>
	public bool avoidLayerPanel;

	UIPanel mPanel;
	bool mChanged = true;

	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	/// <summary>The panel that holds this widget: the one set, else the nearest UIPanel up the hierarchy.</summary>
	public UIPanel panel
	{
		get
		{
			if (mPanel == null)
			{
				mPanel = NGUITools.FindExistingInParents<UIPanel>(gameObject);
				if (mPanel != null) mPanel.AddWidget(this);
			}
			return mPanel;
		}
		set { mPanel = value; }
	}

	/// <summary>Marks the widget for a new draw (there is no drawing here, only the flag).</summary>
	public void MarkAsChangedLite() { mChanged = true; }

	/// <summary>After a move in the hierarchy, joins the panel now above it; true when that is another panel.</summary>
	public bool ParentHasChanged()
	{
		if (avoidLayerPanel) return false;
		UIPanel p = NGUITools.FindExistingInParents<UIPanel>(gameObject);
		if (p == mPanel) return false;
		mPanel = p;
		if (p != null) p.AddWidget(this);
		mChanged = true;
		return true;
	}

	/// <summary>Takes the pending change: true when the widget had changed since the last call.</summary>
	public bool OnUpdate()
	{
		bool changed = mChanged;
		mChanged = false;
		return changed;
	}
}

public class UILabel : UIWidget
{
	public string text = "";
	public Color effectColor = Color.black;
	public UIFont font;
	public int lineWidth;
	public bool password;
	public bool supportEncoding = true;

	/// <summary>
	/// Size of the text in units of the font size: x is the longest line in characters, y the number
	/// of lines, lines wrapped at lineWidth (pixels, one character being as wide as the label's scale).
	/// </summary>
	public Vector2 relativeSize
	{
		get
		{
			string s = text ?? "";
			if (s.Length == 0) return new Vector2(0f, 0f);
			float size = transform.localScale.x;
			int perLine = (lineWidth > 0 && size > 0f) ? Mathf.Max(1, (int)(lineWidth / size)) : int.MaxValue;
			int longest = 0, lines = 0;
			foreach (string line in s.Split('\n'))
			{
				int n = line.Length;
				int count = n == 0 ? 1 : (n + perLine - 1) / perLine;
				lines += count;
				longest = Mathf.Max(longest, Mathf.Min(n, perLine));
			}
			return new Vector2(longest, lines);
		}
	}
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName = "";
}

public class UISlicedSprite : UISprite
{
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
	/// <summary>Clip centre (x, y) and size (z, w).</summary>
	public Vector4 clipRange;
	public BetterList<UIWidget> widgets = new BetterList<UIWidget>();

	public void AddWidget(UIWidget w)
	{
		if (!widgets.Contains(w)) widgets.Add(w);
	}
}

/// <summary>An atlas: its material and its list of sprites by name. Its texture is a blank placeholder.</summary>
public class UIAtlas : MonoBehaviour
{
	public class Sprite
	{
		public string name = "Unity Bug";
		public Rect outer = new Rect(0f, 0f, 1f, 1f);
		public Rect inner = new Rect(0f, 0f, 1f, 1f);
		public bool rotated;
		public float paddingLeft;
		public float paddingRight;
		public float paddingTop;
		public float paddingBottom;
	}

	// The atlas's material: a blank placeholder, as the atlas's art is.
	public Material spriteMaterial = new Material(Shader.Find("Unlit/Transparent Colored"));
	public List<Sprite> spriteList = new List<Sprite>();

	public Texture texture
	{
		get { return spriteMaterial != null ? spriteMaterial.mainTexture : null; }
	}

	public Sprite GetSprite(string name)
	{
		for (int i = 0; i < spriteList.Count; i++)
		{
			if (spriteList[i].name == name) return spriteList[i];
		}
		return null;
	}

	/// <summary>Marks every sprite of this atlas in the scene as changed.</summary>
	public void MarkAsDirty()
	{
		foreach (Object o in Object.FindObjectsOfType(typeof(UISprite)))
		{
			UISprite sp = o as UISprite;
			if (sp != null && sp.atlas == this) sp.MarkAsChangedLite();
		}
	}
}

public class UIFont : MonoBehaviour
{
	public BMFont bmFont = new BMFont();
}

/// <summary>A bitmap font's glyphs by character code. The font is a blank placeholder with no glyph
/// table: every character has a blank glyph.</summary>
public class BMFont
{
	public BMGlyph GetGlyph(int index)
	{
		BMGlyph glyph = new BMGlyph();
		glyph.index = index;
		return glyph;
	}
}

public class BMGlyph
{
	public int index;
}

public class UIRoot : MonoBehaviour
{
	public int activeHeight = 640;
}

public class UIAnchor : MonoBehaviour
{
	public enum Side
	{
		BottomLeft,
		Left,
		TopLeft,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		Center,
	}

	public Camera uiCamera;
}

/// <summary>Applies its alpha to the widget or panel on the same object, each frame.</summary>
public class AnimatedAlpha : MonoBehaviour
{
	public float alpha = 1f;

	UIWidget mWidget;
	UIPanel mPanel;

	void Awake()
	{
		mWidget = NGUITools.GetExisting<UIWidget>(gameObject);
		mPanel = NGUITools.GetExisting<UIPanel>(gameObject);
		Update();
	}

	void Update()
	{
		if (mWidget != null) mWidget.alpha = alpha;
		if (mPanel != null) mPanel.alpha = alpha;
	}
}

public class UISpriteAnimation : MonoBehaviour
{
	public bool animActive = true;
}

/// <summary>A list of text lines shown by a label; keeps the last maxEntries lines.</summary>
public class UITextList : MonoBehaviour
{
	public UILabel textLabel;

	const int maxEntries = 50;
	List<string> mLines = new List<string>();

	public void Add(string text)
	{
		mLines.Add(text);
		if (mLines.Count > maxEntries) mLines.RemoveAt(0);
		if (textLabel != null) textLabel.text = string.Join("\n", mLines.ToArray());
	}
}
