// Stand-in for the Unity 3 engine: drawing (GUI, Graphics, GUIStyle, GUISkin, GUIContent), textures, fonts, materials, renderers, TextMesh, GUIText and Camera; drawing is recorded in Engine.Drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextureFormat
	{
		Alpha8 = 1,
		ARGB4444 = 2,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5,
	}

	public class Texture : Object
	{
		public virtual int width { get { return 0; } }
		public virtual int height { get { return 0; } }
	}

	/// <summary>A texture with a real pixel buffer (blank, i.e. clear, until written).</summary>
	public class Texture2D : Texture
	{
		Color[] pixels;
		int w, h;

		public Texture2D(int width, int height)
		{
			Resize(width, height);
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		Texture2D() : this(32, 32) { }

		void Resize(int width, int height)
		{
			w = Math.Max(width, 1);
			h = Math.Max(height, 1);
			pixels = new Color[w * h];
		}

		public override int width { get { return w; } }
		public override int height { get { return h; } }

		int Index(int x, int y)
		{
			x = x < 0 ? 0 : x >= w ? w - 1 : x;
			y = y < 0 ? 0 : y >= h ? h - 1 : y;
			return y * w + x;
		}

		public Color GetPixel(int x, int y) { return pixels[Index(x, y)]; }

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= w || y >= h) return;
			pixels[y * w + x] = color;
		}

		public Color[] GetPixels() { return (Color[])pixels.Clone(); }

		public void Apply() { }

		/// <summary>Takes the size of a PNG image (its pixels stay blank); false for anything else.</summary>
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != (byte)'P' || data[2] != (byte)'N' || data[3] != (byte)'G')
				return false;
			int width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			int height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			Resize(width, height);
			return true;
		}

		internal override void CloneExtra(Object source)
		{
			pixels = (Color[])((Texture2D)source).pixels.Clone();
		}
	}

	public class Font : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset = Vector2.zero;
		public Vector2 mainTextureScale = Vector2.one;

		public Material() { }

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
			if (propertyName == "_MainTex") mainTextureOffset = offset;
		}

		public void SetTextureScale(string propertyName, Vector2 scale)
		{
			if (propertyName == "_MainTex") mainTextureScale = scale;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material m_sharedMaterial;
		bool m_ownsMaterial;

		public Material sharedMaterial
		{
			get { return m_sharedMaterial; }
			set { m_sharedMaterial = value; m_ownsMaterial = false; }
		}

		/// <summary>This renderer's own material: the shared one is copied on first use.</summary>
		public Material material
		{
			get
			{
				if (!m_ownsMaterial && !IsNull(m_sharedMaterial))
				{
					Material own = new Material(m_sharedMaterial);
					own.name = m_sharedMaterial.name + " (Instance)";
					m_sharedMaterial = own;
					m_ownsMaterial = true;
				}
				return m_sharedMaterial;
			}
			set { m_sharedMaterial = value; m_ownsMaterial = true; }
		}

		internal override void CloneExtra(Object source) { m_ownsMaterial = false; }
	}

	public class MeshRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text;
		public Font font;
		public float characterSize = 1f;
	}

	public class GUIText : Behaviour
	{
		public string text;
		public Font font;
		public Material material;
		public Vector2 pixelOffset;
	}

	public class GUIContent
	{
		public string text;
		public Texture image;

		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
	}

	/// <summary>A text style; sizes come from a fixed character grid (font metrics are not known).</summary>
	public class GUIStyle
	{
		public string name = "";
		public Font font;
		public int fontSize;
		public bool wordWrap = true;

		public GUIStyle() { }

		public GUIStyle(GUIStyle other)
		{
			name = other.name;
			font = other.font;
			fontSize = other.fontSize;
			wordWrap = other.wordWrap;
		}

		float LineHeight { get { return fontSize > 0 ? fontSize + 4 : 16f; } }
		float CharWidth { get { return fontSize > 0 ? fontSize * 0.5f : 8f; } }

		public float CalcHeight(GUIContent content, float width)
		{
			string text = content == null || content.text == null ? "" : content.text;
			int perLine = Math.Max(1, (int)(width / CharWidth));
			int lines = 0;
			foreach (string line in text.Split('\n'))
			{
				if (!wordWrap) { lines++; continue; }
				int used = 0, count = 1;
				foreach (string word in line.Split(' '))
				{
					int len = word.Length;
					if (used > 0 && used + 1 + len > perLine) { count++; used = len; }
					else used += (used > 0 ? 1 : 0) + len;
					while (used > perLine) { count++; used -= perLine; }
				}
				lines += count;
			}
			return lines * LineHeight;
		}

		public void CalcMinMaxWidth(GUIContent content, out float minWidth, out float maxWidth)
		{
			string text = content == null || content.text == null ? "" : content.text;
			int longestLine = 0, longestWord = 0;
			foreach (string line in text.Split('\n'))
			{
				longestLine = Math.Max(longestLine, line.Length);
				foreach (string word in line.Split(' ')) longestWord = Math.Max(longestWord, word.Length);
			}
			minWidth = longestWord * CharWidth;
			maxWidth = longestLine * CharWidth;
		}
	}

	public class GUISkin : Object
	{
		readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>(StringComparer.OrdinalIgnoreCase);
		public Font font;
		public GUIStyle label = new GUIStyle { name = "label" };
		public GUIStyle[] customStyles = { new GUIStyle(), new GUIStyle(), new GUIStyle(), new GUIStyle() };

		/// <summary>The named style (label, textarea, textfield, ...); one instance per name.</summary>
		public GUIStyle GetStyle(string styleName)
		{
			if (string.Equals(styleName, "label", StringComparison.OrdinalIgnoreCase)) return label;
			GUIStyle style;
			if (!styles.TryGetValue(styleName, out style))
			{
				style = new GUIStyle { name = styleName };
				styles[styleName] = style;
			}
			return style;
		}

		internal override void CloneExtra(Object source)
		{
			GUISkin src = (GUISkin)source;
			label = new GUIStyle(src.label);
			customStyles = new GUIStyle[src.customStyles.Length];
			for (int i = 0; i < customStyles.Length; i++) customStyles[i] = new GUIStyle(src.customStyles[i]);
			foreach (KeyValuePair<string, GUIStyle> kv in src.styles) styles[kv.Key] = new GUIStyle(kv.Value);
		}
	}

	/// <summary>Immediate-mode GUI: only inside OnGUI, as in the engine; each call is recorded.</summary>
	public static class GUI
	{
		internal static bool inOnGUI;

		static void Check()
		{
			if (!inOnGUI) throw new ArgumentException("You can only call GUI functions from inside OnGUI.");
		}

		public static void Label(Rect position, string text)
		{
			Check();
			Engine.Draw("Label", position, text, null);
		}

		public static void Label(Rect position, string text, GUIStyle style) { Label(position, text); }

		public static void Label(Rect position, GUIContent content, GUIStyle style)
		{
			Check();
			Engine.Draw("Label", position, content == null ? null : content.text, content == null ? null : content.image);
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			Check();
			Engine.Draw("Texture", position, null, image);
		}
	}

	public static class Graphics
	{
		public static void DrawTexture(Rect screenRect, Texture texture)
		{
			Engine.Draw("Texture", screenRect, null, texture);
		}

		public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder)
		{
			Engine.Draw("Texture", screenRect, null, texture);
		}

		public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder, Color color)
		{
			Engine.Draw("Texture", screenRect, null, texture);
		}
	}

	public class Camera : Behaviour
	{
		static Camera s_main;

		public bool orthographic = true;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		float m_aspect = -1;

		/// <summary>The camera set by the host, else the first active one tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				if (!IsNull(s_main)) return s_main;
				foreach (GameObject go in Engine.Objects)
					if (go.m_active && !go.m_destroyed && go.tag == "MainCamera")
					{
						Camera c = go.camera;
						if (c != null) return c;
					}
				return null;
			}
			set { s_main = value; }
		}

		/// <summary>Width over height; the screen's unless set.</summary>
		public float aspect
		{
			get { return m_aspect > 0 ? m_aspect : (float)Screen.width / Screen.height; }
			set { m_aspect = value; }
		}

		/// <summary>A ray from a screen point (pixels, bottom-left origin) into the scene.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float nx = position.x / Screen.width * 2 - 1, ny = position.y / Screen.height * 2 - 1;
			Transform t = transform;
			Quaternion rot = t.rotation;
			if (orthographic)
			{
				Vector3 origin = t.position + rot * new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, 0);
				return new Ray(origin, rot * Vector3.forward);
			}
			float tan = (float)Math.Tan(fieldOfView * Math.PI / 360.0);
			return new Ray(t.position, rot * new Vector3(nx * tan * aspect, ny * tan, 1));
		}

		/// <summary>A world point to screen pixels (bottom-left origin); z is the distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
			float nx, ny;
			if (orthographic)
			{
				nx = local.x / (orthographicSize * aspect);
				ny = local.y / orthographicSize;
			}
			else
			{
				float tan = (float)Math.Tan(fieldOfView * Math.PI / 360.0);
				nx = local.x / (local.z * tan * aspect);
				ny = local.y / (local.z * tan);
			}
			return new Vector3((nx + 1) / 2 * Screen.width, (ny + 1) / 2 * Screen.height, local.z);
		}

		/// <summary>Screen pixels (bottom-left origin) plus a distance z in front of the camera to a world point.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Ray ray = ScreenPointToRay(position);
			if (orthographic) return ray.origin + ray.direction * position.z;
			Vector3 forward = transform.rotation * Vector3.forward;
			float along = Vector3.Dot(ray.direction, forward);
			return ray.origin + ray.direction * (position.z / along);
		}
	}
}
