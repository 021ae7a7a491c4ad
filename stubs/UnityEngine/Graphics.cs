// Stand-in for the Unity 3 engine: drawing (GUI, Graphics, GUIStyle, GUISkin, GUIContent), textures, fonts, materials, renderers, TextMesh, GUIText and Camera; drawing is recorded in Engine.Drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextureFormat
	{
		RGB24 = 3,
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
	}

	public class Font : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset = Vector2.zero;
		public Vector2 mainTextureScale = Vector2.one;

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
					Material own = (Material)Instantiate(m_sharedMaterial);
					own.name = m_sharedMaterial.name + " (Instance)";
					m_sharedMaterial = own;
					m_ownsMaterial = true;
				}
				return m_sharedMaterial;
			}
		}

		internal override void CloneExtra(Object source) { m_ownsMaterial = false; }
	}

	public class MeshRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text;
	}

	public class GUIText : Behaviour
	{
		public string text;
	}

	public class GUIContent
	{
		public string text;

		public GUIContent(string text) { this.text = text; }
	}

	/// <summary>A word-wrapping text style; sizes come from a fixed grid of 8x16-pixel characters (font metrics are not known).</summary>
	public class GUIStyle
	{
		public Font font;

		const float LineHeight = 16f, CharWidth = 8f;

		public float CalcHeight(GUIContent content, float width)
		{
			string text = content.text ?? "";
			int perLine = Math.Max(1, (int)(width / CharWidth));
			int lines = 0;
			foreach (string line in text.Split('\n'))
			{
				int used = 0;
				lines++;
				foreach (string word in line.Split(' '))
				{
					int len = word.Length;
					if (used > 0 && used + 1 + len > perLine) { lines++; used = len; }
					else used += (used > 0 ? 1 : 0) + len;
					while (used > perLine) { lines++; used -= perLine; }
				}
			}
			return lines * LineHeight;
		}

		public void CalcMinMaxWidth(GUIContent content, out float minWidth, out float maxWidth)
		{
			string text = content.text ?? "";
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
		public GUIStyle[] customStyles;

		/// <summary>The named style (label, textarea, textfield, ...); one instance per name.</summary>
		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle style;
			if (!styles.TryGetValue(styleName, out style))
			{
				style = new GUIStyle();
				styles[styleName] = style;
			}
			return style;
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
		public float orthographicSize = 5f;

		/// <summary>The first active camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.Objects)
					if (go.m_active && !go.m_destroyed && go.tag == "MainCamera")
					{
						Camera c = go.camera;
						if (c != null) return c;
					}
				return null;
			}
		}

		/// <summary>Width over height: the screen's.</summary>
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>A ray from a screen point (pixels, bottom-left origin) into the scene.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float nx = position.x / Screen.width * 2 - 1, ny = position.y / Screen.height * 2 - 1;
			Transform t = transform;
			Quaternion rot = t.rotation;
			Vector3 origin = t.position + rot * new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, 0);
			return new Ray(origin, rot * Vector3.forward);
		}

		/// <summary>A world point to screen pixels (bottom-left origin); z is the distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
			return new Vector3((local.x / (orthographicSize * aspect) + 1) / 2 * Screen.width, (local.y / orthographicSize + 1) / 2 * Screen.height, local.z);
		}
	}
}
