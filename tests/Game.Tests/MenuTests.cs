/*
 * Drives the game through text scripts (taps, keys, waits, then `screen` and `state` dumps) and
 * checks the dumped text for the main menu, the Continue button and the exit prompt. Script
 * constants such as `Yes`, `No` and `NewWarriorInShop` come from `Play`. A `Run` given `Settings`
 * starts a scene from those settings. A `Run` without them goes on from the scene the previous run
 * left, so each test's scripts build on one another. For that reason parallel test runs are
 * switched off for the whole assembly.
 */
using System.Diagnostics;
using System.IO;
using Host;
using Xunit;
using static Game.Tests.Play;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public class MenuTests
	{
		/// <summary>
		/// The exact dump line of the Continue button, so it can be checked both for absence before
		/// a save and for presence after one.
		/// </summary>
		const string ContinueSprite = "Sprite [157,185 165x68] Scripts \"atlas 0,654 174x72\"";

		[Fact]
		public void Job01_MainMenuShowsTitleVersionRecordAndContinueOnlyWithASave()
		{
			// The path names a file that does not exist yet, so the first start has no save, and
			// both starts below share one prefs file.
			string prefs = PrefsFile();
			string first = ScriptRunner.Run("wait 1\nscreen\nstate", new Settings { Prefs = prefs });
			Assert.Contains("Texture/Title", first);
			Assert.Contains("\"1.0\"", first);
			// With an empty prefs file the record shows stage 0, 0 kills and Easy; labels are
			// dumped with their newlines escaped, hence the doubled backslashes.
			Assert.Contains("\"-Best Record-\\nStage : 0\\nKills : 0\\nDifficulty : Easy\"", first);
			Assert.Contains("\"atlas 0,582 174x72\"", first);   // New Game
			Assert.Contains("\"atlas 0,232 163x68\"", first);   // Blitz
			Assert.Contains("menu: MainMenuGUI", first);
			Assert.DoesNotContain(ContinueSprite, first);

			// A new game saves slot 0 at once; the next start offers Continue and the new best record.
			ScriptRunner.Run(NewWarriorInShop);
			string second = ScriptRunner.Run("wait 1\nscreen", new Settings { Prefs = prefs });
			Assert.Contains(ContinueSprite, second);
			// After the new game the record line reads stage 1 rather than the 0 seen at the first
			// start.
			Assert.Contains("Stage : 1\\n", second);
		}

		[Fact]
		public void Job10_EscapeAsksToExitAndYesGoesBackToTheMainMenu()
		{
			// A fresh `Settings` reloads the scene with empty prefs before reaching the shop.
			ScriptRunner.Run(NewWarriorInShop, new Settings());
			string asked = ScriptRunner.Run("key Escape\nwait 1\nscreen\nstate");
			Assert.Contains("Do you want to exit to main menu?", asked);
			Assert.Contains("Texture/Yes", asked);
			Assert.Contains("Texture/No", asked);
			// The prompt pauses the game and turns off play input until it is answered.
			Assert.Contains("paused=True input=False", asked);

			string after = ScriptRunner.Run(Yes + "wait 1\nscreen\nstate");
			Assert.Contains("menu: MainMenuGUI", after);
			// The state dump prints the game state's name with its number in brackets; the test
			// matches both as printed.
			Assert.Contains("game: MAIN_MENU (7)", after);
			Assert.Contains("Texture/Title", after);
			Assert.DoesNotContain("player:", after);
			Assert.DoesNotContain("exit to main menu", after);
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void ExitPromptNoClosesItAndCarriesOn(bool inGame)
		{
			// Starts the prompt either in the stage 1 shop or on the main menu after one second,
			// so `No` is checked in both places.
			ScriptRunner.Run(inGame ? NewWarriorInShop : "wait 1", new Settings());
			string output = ScriptRunner.Run("key Escape\nwait 1\n" + No + "wait 1\nscreen\nstate");
			Assert.DoesNotContain("Do you want to exit", output);
			if (inGame)
				Assert.Contains("game: SHOPPING (5) mode=StageMode paused=False input=True", output);
			else
				Assert.Contains("menu: MainMenuGUI", output);
		}

		[Fact]
		public void ExitPromptYesOnTheMainMenuEndsTheProgram()
		{
			// The game kills its own process, so this runs the host as a child process.
			ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(System.AppContext.BaseDirectory, "Host.dll") + "\"")
			{ RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
			using (Process host = Process.Start(start))
			{
				// The whole script is written at once and stdin is then closed, so the host
				// reaches the end of its input after `quit`.
				host.StandardInput.Write("wait 1\nkey Escape\nwait 1\nscreen\n" + Yes + "wait 1\nstate\nquit\n");
				host.StandardInput.Close();
				string output = host.StandardOutput.ReadToEnd();
				// Gives the child 30 seconds to exit before the test fails.
				Assert.True(host.WaitForExit(30000));
				Assert.Contains("Do you want to exit?", output);
				// No `-- state` header means the `state` command after Yes never ran, so the
				// process ended right after the answer.
				Assert.DoesNotContain("-- state", output);
				Assert.NotEqual(0, host.ExitCode);
			}
		}
	}
}
