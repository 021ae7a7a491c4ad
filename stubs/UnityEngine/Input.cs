// Stand-in for the Unity 3 engine: Input (touches, mouse and keys fed by the host), Screen, Application, SystemInfo and iPhoneKeyboard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4,
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum KeyCode
	{
		Escape = 27,
		Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52,
		RightArrow = 275,
		LeftArrow = 276,
	}

	/// <summary>
	/// Input as the scripts read it, fed by the host in screen pixels with the origin at the bottom
	/// left. As on a phone, a pointer is both a touch and the mouse (button 0). Down/up flags and
	/// the Began/Ended phases last exactly one frame.
	/// </summary>
	public static class Input
	{
		public static bool multiTouchEnabled;

		static Vector3 mouse;
		static bool held, down, up, pendingUp;
		static Vector2 pendingUpPos;
		static readonly List<Touch> touchList = new List<Touch>();
		static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get { return mouse; } }

		public static Touch[] touches { get { return touchList.ToArray(); } }
		public static int touchCount { get { return touchList.Count; } }

		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

		public static bool GetKey(KeyCode key) { return keysHeld.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

		// Host side

		public static void HostPointerDown(Vector2 pos)
		{
			mouse = new Vector3(pos.x, pos.y, 0);
			held = true;
			down = true;
			pendingUp = false;
			touchList.Clear();
			touchList.Add(new Touch { position = pos, phase = TouchPhase.Began });
		}

		public static void HostPointerMove(Vector2 pos)
		{
			mouse = new Vector3(pos.x, pos.y, 0);
			if (touchList.Count == 0) return;
			Touch t = touchList[0];
			t.position = pos;
			if (t.phase != TouchPhase.Began) t.phase = TouchPhase.Moved;
			touchList[0] = t;
		}

		public static void HostPointerUp(Vector2 pos)
		{
			if (down)
			{
				// Pressed in this same frame: the release is seen in the next frame.
				pendingUp = true;
				pendingUpPos = pos;
				return;
			}
			Release(pos);
		}

		static void Release(Vector2 pos)
		{
			mouse = new Vector3(pos.x, pos.y, 0);
			held = false;
			up = true;
			if (touchList.Count == 0) return;
			Touch t = touchList[0];
			t.position = pos;
			t.phase = TouchPhase.Ended;
			touchList[0] = t;
		}

		public static void HostKeyDown(KeyCode key)
		{
			if (keysHeld.Add(key)) keysDown.Add(key);
		}

		public static void HostKeyUp(KeyCode key)
		{
			keysHeld.Remove(key);
		}

		/// <summary>Ends the one-frame flags (called by the engine after each frame).</summary>
		internal static void EndFrame()
		{
			down = false;
			up = false;
			keysDown.Clear();
			for (int i = touchList.Count - 1; i >= 0; i--)
			{
				Touch t = touchList[i];
				if (t.phase == TouchPhase.Ended)
				{
					touchList.RemoveAt(i);
					continue;
				}
				t.phase = TouchPhase.Stationary;
				touchList[i] = t;
			}
			if (pendingUp)
			{
				pendingUp = false;
				Release(pendingUpPos);
			}
		}

		internal static void Reset()
		{
			mouse = Vector3.zero;
			held = down = up = pendingUp = false;
			touchList.Clear();
			keysHeld.Clear();
			keysDown.Clear();
		}
	}

	public static class Screen
	{
		public static int width = 480;
		public static int height = 320;
		public static int sleepTimeout;
	}

	public enum RuntimePlatform
	{
		WindowsPlayer = 2,
		IPhonePlayer = 8,
		Android = 11,
	}

	public enum SystemLanguage
	{
		English = 10,
		Korean = 23,
	}

	public static class Application
	{
		/// <summary>Set by the host from its settings.</summary>
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static SystemLanguage systemLanguage = SystemLanguage.English;

		/// <summary>Every URL the game asked to open (none is opened).</summary>
		public static readonly List<string> OpenedURLs = new List<string>();

		public static void OpenURL(string url)
		{
			OpenedURLs.Add(url);
			Debug.Log("OpenURL: " + url);
		}
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier = "stand-in-device-0001";
		public static string deviceModel = "Stand-in Phone";
	}

	public static class iPhoneKeyboard
	{
		public static bool autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft, autorotateToLandscapeRight;
	}
}
