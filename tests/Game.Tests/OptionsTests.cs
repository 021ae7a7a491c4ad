/*
 * Checks the options screen and the pages reached from the main menu by driving scripted taps and
 * reading `screen` and `state` dumps. Music, sound and blood settings are toggled through the
 * options buttons or seeded in prefs, and must survive a scene reload with the same prefs file.
 * Credit, rating and support pages depend on the language and market passed in `Settings`. The
 * music tests walk into the shop and stage, wait for the player to die and split the output into
 * its state dumps to follow the track in each phase. Runs without `Settings` go on from the scene
 * the previous run left.
 */
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class OptionsTests
	{
		/// <summary>
		/// Tap positions on the main menu and the options screen; `Back` is the same spot on the
		/// options, credit, rating and support pages.
		/// </summary>
		const string Options = "tap 384 174\n", MusicButton = "tap 243 80\n", SoundButton = "tap 235 140\n", BloodButton = "tap 240 198\n", Back = "tap 240 298\n";
		// New game (slot 1, warrior, easy) into the stage 1 shop with no tutorial; then through the door into stage 1.
		const string ToShop = "tap 240 154\ntap 80 118\ntap 150 180\ntap 240 135\nwait 4\ntap 332 236\n";
		/// <summary>
		/// Walks through the shop door, then a centre tap and a 3-second wait reach gameplay in
		/// stage 1, which the music tests check as the second state dump.
		/// </summary>
		const string ToStage = "hold 130 270 8\nwait 7\ntap 240 160\nwait 3\n";

		[Fact]
		public void Job11_MusicSoundAndBloodOffAreKeptAcrossRestarts()
		{
			// One empty prefs file shared by both starts, so the second start reads what the first
			// wrote.
			string prefs = TestUtil.Prefs();
			// Each toggle starts on and one tap turns it off; `Back` returns to the main menu
			// before the state dump.
			string output = ScriptRunner.Run(Options + MusicButton + SoundButton + BloodButton + Back + "state", new Settings { Prefs = prefs });
			Assert.Contains("menu: MainMenuGUI", output);
			Assert.Contains("options: bgm=False sound=False blood=False", output);

			// Passing the same prefs again reloads the scene, so the settings shown here come only
			// from what was saved.
			output = ScriptRunner.Run("wait 1\n" + Options + "screen\nstate", new Settings { Prefs = prefs });
			Assert.Contains("Sprite [160,50 167x60] Scripts \"atlas 167,923 167x56\"", output);   // music off
			Assert.Contains("Sprite [152,110 167x60] Scripts \"atlas 0,867 167x58\"", output);    // sound off
			Assert.Contains("Sprite [159,180 162x36] Scripts \"atlas 702,1023 162x36\"", output); // blood off
			// With music saved off, no track starts after the reload.
			Assert.Contains("music: none options: bgm=False sound=False blood=False", output);
		}

		/// <summary>
		/// Each row gives language, market, the button tap, the expected menu, the page texture,
		/// and an extra texture that only the support page of one market shows, or null.
		/// </summary>
		[Theory]
		[InlineData("English", "SKT", "tap 378 270", "CreditGUI", "Texture/Credit", null)]
		[InlineData("Korean", "SKT", "tap 56 304", "RatingGUI", "Texture/RatingInfo", null)]
		[InlineData("Korean", "SKT", "tap 56 271", "SupportGUI", "Texture/GameSupport_SKT", "Texture/question")]
		[InlineData("Korean", "KT", "tap 56 271", "SupportGUI", "Texture/GameSupport_KT", null)]
		public void Job12_CreditsOrRatingAndSupportShowAndBackReturns(string language, string market, string button, string scene, string page, string extra)
		{
			// The button scripts have no trailing newline, so one is added before `screen`.
			string shown = ScriptRunner.Run(button + "\nscreen\nstate", new Settings { Language = language, Market = market });
			Assert.Contains("menu: " + scene, shown);
			Assert.Contains(page, shown);
			Assert.DoesNotContain("Texture/Title", shown);
			// Rows without an extra texture assert that the question button is not drawn.
			if (extra != null) Assert.Contains(extra, shown);
			else Assert.DoesNotContain("Texture/question", shown);
			// Runs on the page just opened; `Back` must bring back the title.
			string back = ScriptRunner.Run(Back + "screen\nstate");
			Assert.Contains("menu: MainMenuGUI", back);
			Assert.Contains("Texture/Title", back);
		}

		[Theory]
		[InlineData("SKT", "http://m.publisher.example/event/AD/review/colosseum/s_plus.php")]
		[InlineData("KT", null)]
		public void SupportQuestionButtonOpensTheReviewPageOnSktOnly(string market, string url)
		{
			// Opens the support page, then taps where the question button stands; with no button
			// there the tap opens nothing.
			ScriptRunner.Run("tap 56 271\ntap 240 240", new Settings { Language = "Korean", Market = market });
			// Comparing whole arrays checks that exactly one URL, or none, was opened.
			Assert.Equal(url == null ? new string[0] : new[] { url }, Application.OpenedURLs.ToArray());
		}

		[Fact]
		public void Job20_MusicPlaysInShopAndStageThenTheDeathTrack()
		{
			string output = ScriptRunner.Run(ToShop + "state\n" + ToStage + "state\nwait 30\nstate", new Settings());
			// Splitting on the dump header with empty parts removed leaves one part per `state`
			// command, in order; this needs the taps and waits before the first dump to print
			// nothing.
			string[] states = output.Split(new[] { "-- state" }, System.StringSplitOptions.RemoveEmptyEntries);
			Assert.Contains("game: SHOPPING", states[0]);
			Assert.Contains("music: BGM/Track", states[0]);
			Assert.Contains("game: GAMEPLAY", states[1]);
			Assert.Contains("music: BGM/Track", states[1]);
			// Standing still for 30 seconds in stage 1 gets the player killed, which the died
			// state confirms.
			Assert.Contains("game: STAGE_DIED", states[2]);
			Assert.Contains("music: BGM/Death", states[2]);
		}

		[Theory]
		[InlineData(0, 1, "none", "BGM/Death")]   // the death track follows the sound option, not music
		[InlineData(1, 0, "BGM/Track", "BGM/Track")]  // with sound off the death track does not start
		public void MusicOffSilencesTracksButDeathTrackFollowsSound(int bgm, int sound, string inStage, string afterDeath)
		{
			// Music and sound are seeded straight into prefs instead of through the options
			// screen.
			string output = ScriptRunner.Run(ToShop + ToStage + "state\nwait 30\nstate", new Settings { Prefs = TestUtil.Prefs("BGM_ON", bgm, "Sound_ON", sound) });
			string[] states = output.Split(new[] { "-- state" }, System.StringSplitOptions.RemoveEmptyEntries);
			Assert.Contains("music: " + inStage, states[0]);
			Assert.Contains("game: STAGE_DIED", states[1]);
			Assert.Contains("music: " + afterDeath, states[1]);
		}

		[Fact]
		public void BlitzGameOverPlaysTheClearTrackAfterTheDeathTrack()
		{
			// Blitz skips the difficulty choice, so slot and class taps go straight into play.
			string output = ScriptRunner.Run("tap 235 282\ntap 80 118\ntap 150 180\nwait 1\nstate", new Settings());
			Assert.Contains("mode=BlitzMode", output);
			// Polls in half-second steps, at most 120 times (60 seconds of game time), until the
			// death track has started.
			for (int i = 0; i < 120 && !output.Contains("music: BGM/Death"); i++)
				output = ScriptRunner.Run("wait 0.5\nstate");
			Assert.Contains("music: BGM/Death", output);
			// About 2.5 seconds after the death track, the clear track has replaced it.
			Assert.Contains("music: BGM/StageClear", ScriptRunner.Run("wait 2.5\nstate"));
		}

		[Fact]
		public void MusicToggleStopsTheTrackAndStartsOneAgain()
		{
			// Turns music off and back on within one visit to the options screen, dumping state
			// before, between and after.
			string output = ScriptRunner.Run("state\n" + Options + MusicButton + "state\n" + MusicButton + "state", new Settings());
			string[] states = output.Split(new[] { "-- state" }, System.StringSplitOptions.RemoveEmptyEntries);
			Assert.Contains("music: BGM/Track", states[0]);
			Assert.Contains("music: none", states[1]);
			Assert.Contains("music: BGM/Track", states[2]);
		}
	}
}
