// Runs a script of input against the loaded scene, one command a line, at the engine's fixed frame
// time. Coordinates are pixels of a 480x320 screen from the top left.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Input commands feed host input calls and advance the game with Engine.Step; screen and state
	/// only print, without running a frame.
	/// </summary>
	public static class ScriptRunner
	{
		/// <summary>Loads the scene with these settings, then runs the script; returns what it printed.</summary>
		public static string Run(string script, Settings settings)
		{
			// Loads first, so each call starts from a newly built scene with these settings.
			Scene.Load(settings);
			return Run(script);
		}

		/// <summary>Runs the script on the scene already loaded; returns what it printed.</summary>
		public static string Run(string script)
		{
			StringWriter output = new StringWriter();
			// Splits on newline only; a carriage return left at a line end is removed by the trim
			// in Execute.
			foreach (string line in script.Split('\n'))
				if (!Execute(line, output)) break;
			return output.ToString();
		}

		/// <summary>Runs one command line; false on quit.</summary>
		public static bool Execute(string line, TextWriter output)
		{
			// A null separator splits on any whitespace and empty entries are dropped, so "  tap
			// 10 20 " gives tap, 10 and 20.
			string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			// Blank lines and lines starting with # do nothing and run no frame.
			if (w.Length == 0 || w[0].StartsWith("#")) return true;
			switch (w[0].ToLowerInvariant())
			{
				// Down and up each get their own frame, so the game sees the press in one frame
				// and the release in the next.
				case "tap": Input.HostPointerDown(P(w, 1)); Engine.Step(); Input.HostPointerUp(P(w, 1)); Engine.Step(); break;
				case "down": Input.HostPointerDown(P(w, 1)); Engine.Step(); break;
				case "up": Input.HostPointerUp(P(w, 1)); Engine.Step(); break;
				case "move": Input.HostPointerMove(P(w, 1)); Engine.Step(); break;
				// hold x y seconds: the pointer stays down while Run plays that many seconds of
				// frames, then one more frame follows the release.
				case "hold": Input.HostPointerDown(P(w, 1)); Run(F(w[3])); Input.HostPointerUp(P(w, 1)); Engine.Step(); break;
				case "drag":
					Vector2 a = P(w, 1), b = P(w, 3);
					Input.HostPointerDown(a); Engine.Step();
					// Ten moves along the straight line in screen pixels: from 0,0 to 100,50 the
					// fifth lands at 50,25; with the press and release frames a drag takes 12
					// frames.
					for (int i = 1; i <= 10; i++) { Input.HostPointerMove(a + (b - a) * (i / 10f)); Engine.Step(); }
					Input.HostPointerUp(b); Engine.Step();
					break;
				case "key":
					// Key names match KeyCode ignoring case, so space gives KeyCode.Space; an
					// unknown name throws.
					KeyCode k = (KeyCode)Enum.Parse(typeof(KeyCode), w[1], true);
					Input.HostKeyDown(k); Engine.Step(); Input.HostKeyUp(k); Engine.Step();
					break;
				case "wait": Run(F(w[1])); break;
				case "press":
					// A frame runs whether or not the button was found.
					if (!UIPanelManager.PressButton(w[1])) output.WriteLine("no button " + w[1]);
					Engine.Step();
					break;
				case "screen": output.Write(Screen()); break;
				case "state": output.Write(State()); break;
				// Returning false ends both the console loop in Program and Run(string).
				case "quit": return false;
				default: output.WriteLine("unknown command: " + line.Trim()); break;
			}
			return true;
		}

		/// <summary>
		/// Runs frames for the given game seconds, letting a millisecond of real time pass each frame so
		/// that answers from the loopback servers (sockets, real time) come in while the game runs.
		/// </summary>
		static void Run(float seconds)
		{
			// Seconds are rounded to whole frames: at a 0.02 s frame time 1 second is 50 frames,
			// and a wait under half a frame runs none.
			int frames = (int)Math.Round(seconds / Engine.FrameTime);
			for (int i = 0; i < frames; i++) { Engine.Step(); System.Threading.Thread.Sleep(1); }
		}

		/// <summary>
		/// Invariant culture keeps 1.5 a decimal whatever the machine's locale.
		/// </summary>
		static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		/// <summary>Top-left pixels of the 480x320 layout to the engine's screen (origin bottom-left).</summary>
		static Vector2 P(string[] w, int i)
		{
			// Scales to the real screen and flips y: on a 960x640 screen the layout point 240,80
			// becomes 480,480.
			return new Vector2(F(w[i]) * UnityEngine.Screen.width / 480f, (320f - F(w[i + 1])) * UnityEngine.Screen.height / 320f);
		}

		/// <summary>What was drawn in the last frame.</summary>
		public static string Screen()
		{
			StringBuilder sb = new StringBuilder("-- screen\n");
			foreach (DrawnItem d in Engine.Drawn)
			{
				// Rect values are rounded to whole pixels with invariant formatting.
				sb.AppendFormat(CultureInfo.InvariantCulture, "{0} [{1:0},{2:0} {3:0}x{4:0}]", d.Kind, d.Rect.x, d.Rect.y, d.Rect.width, d.Rect.height);
				if (!string.IsNullOrEmpty(d.Texture)) sb.Append(" " + d.Texture);
				// Line breaks in text are escaped so each drawn item stays on one output line.
				if (!string.IsNullOrEmpty(d.Text)) sb.Append(" \"" + d.Text.Replace("\n", "\\n") + "\"");
				sb.Append('\n');
			}
			foreach (string b in UIPanelManager.CurrentButtons())
				sb.Append("Button " + UIPanelManager.instance.CurrentPanel.name + "/" + b + "\n");
			return sb.ToString();
		}

		/// <summary>What the game holds.</summary>
		public static string State()
		{
			StringBuilder sb = new StringBuilder("-- state\n");
			GameManager gm = GameManager.instance;
			MyUIManager ui = Scene.UIManager;
			// Needs a loaded scene: GameManager.instance and the tagged main camera are read
			// directly.
			OverlayDisplay ov = gm.overlayDisplay;
			int ovId = ov.GetCurStateID();
			sb.AppendFormat("menu: {0}\n", ui.CurrentGUIScene == null ? "none" : ui.CurrentGUIScene.GetType().Name);
			// A negative state id means the overlay has no state.
			sb.AppendFormat("overlay: {0} {1}\n", ovId < 0 ? "none" : ov.GetState(ovId).GetType().Name, ov.gameObject.active ? "shown" : "hidden");
			if (UIPanelManager.instance != null && UIPanelManager.instance.CurrentPanel != null)
				sb.AppendFormat("panel: {0}\n", UIPanelManager.instance.CurrentPanel.name);
			sb.AppendFormat("game: {0} mode={1} paused={2} input={3}\n", GameStateName(gm.GetCurState()),
				gm.GetGameMode() == null ? "none" : gm.GetGameMode().GetType().Name, gm.IsPaused(), gm.inputManager.IsInputActive());
			sb.AppendFormat("stage: {0} difficulty={1} slot={2}\n", gm.GetCurStage(), gm.GetDifficulty(), gm.GetSaveSlot());
			sb.AppendFormat("money: {0} kills: {1} total: {2} life: {3}\n", gm.GetMoney(), gm.GetCurStageKills(), gm.GetTotalKills(), gm.GetLife());
			PlayerChar pc = PlayerChar.instance;
			// Load clears PlayerChar.instance, so this line appears only once a player exists.
			if (pc != null)
				sb.AppendFormat(CultureInfo.InvariantCulture, "player: class={0} hp={1:0.#}/{2:0.#} x={3:0.00} dir={4} state={5} keys={6} weapon={7}\n",
					pc.classID, pc.GetHP(), pc.maxHP, pc.GetTransform().position.x, pc.IsLeftDir() ? "L" : "R", pc.GetCurState(), pc.GetKeyCount(), pc.GetCurWeaponIndex());
			Vector3 cam = Camera.main.transform.position;
			sb.AppendFormat(CultureInfo.InvariantCulture, "camera: x={0:0.00} y={1:0.00}\n", cam.x, cam.y);
			int[] gems = gm.GetGemCount();
			sb.AppendFormat("cp: {0} gems: {1} gemscore: {2} lastblitz: {3} combo: {4}\n", SaveData.GetCPoint(),
				gems == null ? "-" : string.Join(",", gems), gems == null ? 0 : gm.GetGemScore(), SaveData.GetBlitzLastScore(), gm.GetComboHitCount());
			sb.Append("enemies:");
			foreach (EnemyChar e in EnemyManager.instance.GetEnemyArray())
				sb.AppendFormat(CultureInfo.InvariantCulture, " {0}(hp={1:0.#},x={2:0.0},{3},state={4})", e.name.Replace("(Clone)", ""), e.GetHP(), e.transform.position.x, e.IsLeftDir() ? "L" : "R", e.GetCurState());
			sb.Append("\nitems:");
			foreach (GameObject go in Engine.AllObjects)
				if (go.active && go.GetComponent<Item>() != null) sb.Append(" " + go.name.Replace("(Clone)", ""));
			sb.AppendFormat("\nmusic: {0} options: bgm={1} sound={2} blood={3} lifecount={4}\n", Scene.MusicPlaying(), Option.bgmON, Option.soundON, Option.bloodON, Option.lifeCountON);
			return sb.ToString();
		}

		/// <summary>Constants.STATE_* names, by value.</summary>
		static readonly string[] GameStates = { "GAMEPLAY", "STAGE_STARTING", "STAGE_CLEAR", "STAGE_DIED",
			"SHOP_STARTING", "SHOPPING", "SHOP_ENDING", "MAIN_MENU", "BANNER" };

		static string GameStateName(int state)
		{
			// Values outside the table print as bare numbers: 7 gives MAIN_MENU (7), 9 gives 9.
			return state >= 0 && state < GameStates.Length ? GameStates[state] + " (" + state + ")" : state.ToString();
		}
	}
}
