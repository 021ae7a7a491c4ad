// Stand-in for the Unity 3 engine: Resources (a registry the host fills, else blank placeholders), PlayerPrefs (kept in a file) and WWW (loopback only).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();
		static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();

		/// <summary>What Load(path) returns; a GameObject becomes a prefab (kept out of the scene).</summary>
		public static void Register(string path, Object obj)
		{
			GameObject go = obj as GameObject;
			if (go != null) Engine.MakePrefab(go);
			registry[path] = obj;
		}

		internal static void Clear()
		{
			registry.Clear();
			placeholders.Clear();
		}

		/// <summary>
		/// The registered object, else a blank placeholder named after the path: a font under
		/// "Font/", nothing for prefabs under "Prefab/" or "Character/", else a texture.
		/// </summary>
		public static Object Load(string path)
		{
			Object obj;
			if (registry.TryGetValue(path, out obj)) return obj;
			if (path.StartsWith("Prefab/") || path.StartsWith("Character/"))
			{
				Debug.LogWarning("Resources.Load: nothing registered at " + path);
				return null;
			}
			return Placeholder(path, path.StartsWith("Font/") ? typeof(Font) : typeof(Texture2D));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object obj;
			if (registry.TryGetValue(path, out obj) && systemTypeInstance.IsInstanceOfType(obj)) return obj;
			return Placeholder(path, systemTypeInstance);
		}

		static Object Placeholder(string path, Type type)
		{
			string key = type.FullName + "|" + path;
			Object obj;
			if (placeholders.TryGetValue(key, out obj)) return obj;
			if (type == typeof(AudioClip)) obj = new AudioClip();
			else if (type == typeof(Font)) obj = new Font();
			else obj = new Texture2D(32, 32);
			obj.name = path;
			placeholders[key] = obj;
			return obj;
		}
	}

	/// <summary>
	/// Saved preferences, kept in the file named by FilePath: one "type key value" line each
	/// (I, F or S, tab separated, with \t \n \\ escaped). Loaded when the path is set; written on
	/// every change.
	/// </summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, KeyValuePair<char, string>> values = new Dictionary<string, KeyValuePair<char, string>>();
		static string filePath;

		public static string FilePath
		{
			get { return filePath; }
			set
			{
				filePath = value;
				values.Clear();
				if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath)) LoadFile();
			}
		}

		internal static void Reset()
		{
			filePath = null;
			values.Clear();
		}

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static int GetInt(string key, int defaultValue)
		{
			string v = Get(key, 'I');
			return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			string v = Get(key, 'F');
			return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
		}

		public static string GetString(string key) { return GetString(key, ""); }

		public static string GetString(string key, string defaultValue) { return Get(key, 'S') ?? defaultValue; }

		/// <summary>The value kept under the key if it has that type, else null.</summary>
		static string Get(string key, char type)
		{
			KeyValuePair<char, string> v;
			return values.TryGetValue(key, out v) && v.Key == type ? v.Value : null;
		}

		public static void SetInt(string key, int value) { Set(key, 'I', value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, 'F', value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, 'S', value ?? ""); }

		static void Set(string key, char type, string value)
		{
			values[key] = new KeyValuePair<char, string>(type, value);
			Save();
		}

		public static void Save()
		{
			if (string.IsNullOrEmpty(filePath)) return;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, KeyValuePair<char, string>> kv in values)
				sb.Append(kv.Value.Key).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value.Value)).Append('\n');
			File.WriteAllText(filePath, sb.ToString(), Encoding.UTF8);
		}

		static void LoadFile()
		{
			foreach (string line in File.ReadAllLines(filePath, Encoding.UTF8))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3 || parts[0].Length != 1) continue;
				values[Unescape(parts[1])] = new KeyValuePair<char, string>(parts[0][0], Unescape(parts[2]));
			}
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else sb.Append(c);
			}
			return sb.ToString();
		}
	}

	/// <summary>
	/// A web request: one to this machine (localhost, 127.x, ::1) is a real HTTP GET run in the
	/// background; any other host completes at once with no bytes, sending nothing.
	/// </summary>
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		readonly string m_url;
		byte[] m_bytes = new byte[0];
		volatile bool m_done;

		public WWW(string url)
		{
			m_url = url;
			if (!IsLoopback(url))
			{
				Debug.Log("WWW: " + url + " failed: not this machine");
				m_done = true;
				return;
			}
			Task.Run(() => Fetch());
		}

		void Fetch()
		{
			try
			{
				using (HttpResponseMessage response = client.GetAsync(m_url).GetAwaiter().GetResult())
				{
					m_bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				}
			}
			catch (Exception)
			{
			}
			m_done = true;
		}

		static bool IsLoopback(string url)
		{
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri)) return false;
			if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps) return false;
			if (string.Equals(uri.Host, "localhost", StringComparison.OrdinalIgnoreCase)) return true;
			IPAddress address;
			return IPAddress.TryParse(uri.Host.Trim('[', ']'), out address) && IPAddress.IsLoopback(address);
		}

		public bool isDone { get { return m_done; } }
		public byte[] bytes { get { return m_done ? m_bytes : new byte[0]; } }
		public string text { get { return m_done ? Encoding.UTF8.GetString(m_bytes) : ""; } }

		public void Dispose() { }

		/// <summary>URL-escapes text, spaces as '+', as the engine does.</summary>
		public static string EscapeURL(string s)
		{
			string e = WebUtility.UrlEncode(s);
			StringBuilder sb = new StringBuilder(e.Length);
			for (int i = 0; i < e.Length; i++)
			{
				if (e[i] == '%' && i + 2 < e.Length)
				{
					sb.Append('%').Append(char.ToLowerInvariant(e[i + 1])).Append(char.ToLowerInvariant(e[i + 2]));
					i += 2;
				}
				else sb.Append(e[i]);
			}
			return sb.ToString();
		}
	}
}
