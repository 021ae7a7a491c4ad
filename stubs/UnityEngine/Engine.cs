// Stand-in for the Unity 3 engine: the player loop (lifecycle calls, fixed steps, destroy queue, drawing record) with Time and Debug.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>One thing drawn in a frame: Kind is Label, Texture, Text (TextMesh/GUIText) or Sprite.</summary>
	public class DrawnItem
	{
		public string Kind;
		public Rect Rect;
		public string Text;
		public string Texture;
	}

	/// <summary>The host's handle on the engine: runs frames and shows what was drawn.</summary>
	public static class Engine
	{
		/// <summary>Length of one frame in seconds of real time.</summary>
		public static float FrameTime = 1f / 30f;

		/// <summary>What was drawn in the last frame.</summary>
		public static List<DrawnItem> Drawn = new List<DrawnItem>();

		internal static readonly List<GameObject> Objects = new List<GameObject>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static double gameTime, fixedTime;
		static bool resumeOnNextFrame;

		/// <summary>Every live object of the scene, in creation order.</summary>
		public static IEnumerable<GameObject> AllObjects
		{
			get
			{
				foreach (GameObject go in Objects.ToArray())
					if (!go.m_destroyed) yield return go;
			}
		}

		/// <summary>Destroys every object and clears time, input, drawing, resources and in-memory prefs.</summary>
		public static void Reset()
		{
			foreach (GameObject go in Objects)
			{
				go.m_destroyed = true;
				foreach (Component c in go.components) c.m_destroyed = true;
			}
			Objects.Clear();
			destroyQueue.Clear();
			Drawn.Clear();
			gameTime = fixedTime = 0;
			resumeOnNextFrame = false;
			Time.Reset();
			Input.Reset();
			Resources.Clear();
			PlayerPrefs.Reset();
			Physics.Reset();
			Application.OpenedURLs.Clear();
		}

		/// <summary>
		/// Takes an object tree out of the scene to serve as a prefab: it is never woken or updated
		/// and is not found by GameObject.Find; Instantiate makes live copies of it.
		/// </summary>
		public static GameObject MakePrefab(GameObject go)
		{
			foreach (GameObject g in go.SelfAndDescendants())
			{
				g.m_inScene = false;
				Objects.Remove(g);
			}
			return go;
		}

		/// <summary>
		/// The app goes to the background (another app covers it): OnApplicationPause(true) to the
		/// scripts of the active objects now, OnApplicationPause(false) when the next frame begins.
		/// </summary>
		public static void PauseUntilNextFrame()
		{
			SendAll("OnApplicationPause", true);
			resumeOnNextFrame = true;
		}

		static void SendAll(string message, object value)
		{
			foreach (GameObject go in AllObjects) Messages.Send(go, message, value);
		}

		/// <summary>Reports a sprite drawn this frame (for sprite stand-ins; call during the frame).</summary>
		public static void ReportSprite(Rect rect, string texture, string text)
		{
			Drawn.Add(new DrawnItem { Kind = "Sprite", Rect = rect, Texture = texture, Text = text });
		}

		internal static void Draw(string kind, Rect rect, string text, Texture texture)
		{
			Drawn.Add(new DrawnItem { Kind = kind, Rect = rect, Text = text, Texture = Object.IsNull(texture) ? null : texture.name });
		}

		internal static void Register(GameObject go)
		{
			go.m_inScene = true;
			Objects.Add(go);
		}

		/// <summary>A copy made by Instantiate joins the scene and is woken at once.</summary>
		internal static void AddClone(GameObject root)
		{
			List<GameObject> tree = root.SelfAndDescendants();
			foreach (GameObject go in tree) Register(go);
			foreach (GameObject go in tree) if (go.m_active) Wake(go);
		}

		/// <summary>Awake (once) and OnEnable for the scripts of an active object.</summary>
		internal static void Wake(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_destroyed || !go.m_active || go.m_destroyed) continue;
				if (!mb.m_awoken)
				{
					mb.m_awoken = true;
					Messages.Call(mb, "Awake");
				}
				if (mb.enabled && !mb.m_destroyed) Messages.Call(mb, "OnEnable");
			}
		}

		static bool Live(MonoBehaviour mb)
		{
			GameObject go = mb.m_gameObject;
			return !mb.m_destroyed && mb.m_awoken && mb.enabled && go != null && go.m_active && go.m_inScene && !go.m_destroyed;
		}

		static List<MonoBehaviour> Scripts()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in Objects.ToArray())
				foreach (Component c in go.components)
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null) list.Add(mb);
				}
			return list;
		}

		static void AwakeNew()
		{
			foreach (GameObject go in Objects.ToArray())
			{
				if (!go.m_active || go.m_destroyed) continue;
				foreach (Component c in go.components)
					if (c is MonoBehaviour && !c.m_awoken) { Wake(go); break; }
			}
		}

		static void StartNew()
		{
			foreach (MonoBehaviour mb in Scripts())
			{
				if (mb.m_started || !Live(mb)) continue;
				mb.m_started = true;
				Messages.Call(mb, "Start");
			}
		}

		static void CallAll(string method)
		{
			foreach (MonoBehaviour mb in Scripts())
				if (mb.m_started && Live(mb)) Messages.Call(mb, method);
		}

		/// <summary>One frame of FrameTime seconds.</summary>
		public static void Step()
		{
			Drawn.Clear();
			Time.frameCount++;
			Time.realtimeSinceStartup += FrameTime;
			AwakeNew();
			if (resumeOnNextFrame)
			{
				resumeOnNextFrame = false;
				SendAll("OnApplicationPause", false);
			}

			float scaled = FrameTime * Time.timeScale;
			double target = gameTime + scaled;
			while (Time.timeScale > 0 && fixedTime + Time.fixedDeltaTime <= target + 1e-6)
			{
				fixedTime += Time.fixedDeltaTime;
				Time.time = (float)fixedTime;
				Time.deltaTime = Time.fixedDeltaTime;
				StartNew();
				CallAll("FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
			}
			gameTime = target;
			Time.time = (float)gameTime;
			Time.deltaTime = scaled;

			StartNew();
			CallAll("Update");
			foreach (GameObject go in Objects.ToArray())
			{
				if (!go.m_active || go.m_destroyed) continue;
				foreach (Component c in go.components.ToArray())
				{
					Animation anim = c as Animation;
					if (anim != null) anim.Advance(scaled);
					AudioSource source = c as AudioSource;
					if (source != null) source.Advance(FrameTime);
				}
			}
			CallAll("LateUpdate");
			GUI.inOnGUI = true;
			try { CallAll("OnGUI"); }
			finally { GUI.inOnGUI = false; }
			RunDestroyQueue();
			RecordTexts();
			Input.EndFrame();
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		static void RunDestroyQueue()
		{
			for (int guard = 0; guard < 100; guard++)
			{
				List<Object> due = new List<Object>();
				for (int i = destroyQueue.Count - 1; i >= 0; i--)
					if (destroyQueue[i].Value <= Time.time + 1e-5f)
					{
						due.Insert(0, destroyQueue[i].Key);
						destroyQueue.RemoveAt(i);
					}
				if (due.Count == 0) return;
				foreach (Object o in due) DestroyNow(o);
			}
		}

		static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj)) return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (go != null)
			{
				List<GameObject> tree = go.SelfAndDescendants();
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour && c.m_awoken && !c.m_destroyed) Messages.Call(c, "OnDestroy");
				foreach (GameObject g in tree)
				{
					g.m_destroyed = true;
					foreach (Component c in g.components) c.m_destroyed = true;
					Objects.Remove(g);
				}
				Transform parent = go.transform.m_parent;
				if (parent != null) parent.children.Remove(go.transform);
			}
			else if (comp != null)
			{
				if (comp is Transform) return;
				if (comp is MonoBehaviour && comp.m_awoken) Messages.Call(comp, "OnDestroy");
				comp.m_destroyed = true;
				if (comp.m_gameObject != null) comp.m_gameObject.components.Remove(comp);
			}
			else obj.m_destroyed = true;
		}

		/// <summary>Active texts at the end of the frame: TextMesh at its world position, GUIText in GUI pixels.</summary>
		static void RecordTexts()
		{
			foreach (GameObject go in Objects)
			{
				if (!go.m_active || go.m_destroyed) continue;
				foreach (Component c in go.components)
				{
					TextMesh tm = c as TextMesh;
					if (tm != null && !string.IsNullOrEmpty(tm.text))
					{
						Renderer r = go.renderer;
						if (r != null && !r.enabled) continue;
						Vector3 p = go.transform.position;
						Drawn.Add(new DrawnItem { Kind = "Text", Rect = new Rect(p.x, p.y, 0, 0), Text = tm.text });
					}
					GUIText gt = c as GUIText;
					if (gt != null && gt.enabled && !string.IsNullOrEmpty(gt.text))
					{
						Vector3 p = go.transform.position;
						Drawn.Add(new DrawnItem
						{
							Kind = "Text",
							Rect = new Rect(p.x * Screen.width, (1 - p.y) * Screen.height, 0, 0),
							Text = gt.text,
						});
					}
				}
			}
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale = 1f;
		internal const float fixedDeltaTime = 0.02f;

		internal static void Reset()
		{
			time = deltaTime = realtimeSinceStartup = 0;
			frameCount = 0;
			timeScale = 1f;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
	}
}
