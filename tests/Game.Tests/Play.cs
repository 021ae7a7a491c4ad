using System;
using System.Globalization;
using Host;
using UnityEngine;

namespace Game.Tests
{
	/// <summary>Scripted play shared by the game-flow tests (480x320 screen pixels from the top left).</summary>
	static class Play
	{
		// Main menu: New Game, Continue, Blitz; save slot 0 (slot i: x 80+160*(i%3), y 118+104*(i/3));
		// warrior / vampire; easy / normal; the text box's yes / no buttons.
		public const string NewGame = "tap 240 154\n", Continue = "tap 240 219\n", Blitz = "tap 235 282\n", Slot0 = "tap 80 118\n";
		public const string Warrior = "tap 150 180\n", Vampire = "tap 330 180\n", Easy = "tap 240 135\n", Normal = "tap 240 215\n";
		public const string Yes = "tap 148 236\n", No = "tap 332 236\n";
		/// <summary>New game in slot 0, loading, the door walk into the stage 1 shop; the guide's question answered no.</summary>
		public const string NewWarriorInShop = NewGame + Slot0 + Warrior + Easy + "wait 4\n" + No;
		/// <summary>Walk right out of the shop; the door opens onto the stage.</summary>
		public const string LeaveShop = "hold 130 270 8\nwait 7\n";

		/// <summary>A fresh prefs file so a saved game survives a new scene load.</summary>
		public static string PrefsFile()
		{
			string path = System.IO.Path.GetTempFileName();
			System.IO.File.Delete(path);
			return path;
		}

		/// <summary>A tap on a world point (e.g. a shop product), through the main camera (7.5 units span the width).</summary>
		public static string TapWorld(float x, float y)
		{
			Vector3 cam = Camera.main.transform.position;
			return string.Format(CultureInfo.InvariantCulture, "tap {0:0} {1:0}\n", 240 + (x - cam.x) * 64, 160 - (y - cam.y) * 64);
		}

		/// <summary>Runs the step script until done() holds, at most maxSteps times; returns done().</summary>
		public static bool Until(Func<bool> done, string step, int maxSteps)
		{
			for (int i = 0; i < maxSteps && !done(); i++) ScriptRunner.Run(step);
			return done();
		}
	}
}
