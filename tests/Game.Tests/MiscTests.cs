using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MiscTests
	{
		// New game (slot 1, warrior, easy) into the stage 1 shop, where the guide asks first.
		const string NewGameToShop = "tap 240 154\ntap 80 118\ntap 150 180\ntap 240 135\nwait 4\n";
		const string GuideNo = "tap 332 236\nwait 1\n", GuideYes = "tap 148 236\nwait 1\n";
		// Continue, slot 1.
		const string ContinueSlot1 = "tap 240 219\ntap 80 118\nwait 2\n";

		[Theory]
		[InlineData("free CP")]
		[InlineData("KT review")]
		[InlineData("iPhone review")]
		public void Job17_FreeCPOffersAndReviewPrompts(string prompt)
		{
			if (prompt == "free CP")
			{
				// The offer wall pauses the game; back in it the analytics session restarts and the award check
				// goes to a host that is not this machine: no CP.
				ScriptRunner.Run("wait 0.1", new Settings());
				StringWriter log = new StringWriter();
				TextWriter console = Console.Out;
				Console.SetOut(log);
				try { ScriptRunner.Run("tap 87 222\nwait 1"); }
				finally { Console.SetOut(console); }
				Assert.Equal(1, TapjoyAndroid.OffersShown);
				Assert.Equal(new[] { "session start", "session end", "session start" }, FlurryAndroid.Events.Where(e => e.StartsWith("session")).ToArray());
				Assert.Matches("award_currency4gv\\.php\\?snuid=\\S+ failed", log.ToString());
				Assert.Equal(0, SaveData.GetCPoint());
			}
			else if (prompt == "KT review")
			{
				// The first premium shop visit on KT shows the review event page; yes opens the review page once.
				string output = ScriptRunner.Run(NewGameToShop + GuideNo + "tap 345 32\nwait 0.5\nscreen\ntap 120 282\nwait 0.5\ntap 345 32\nwait 0.5\nstate",
					new Settings { Market = "KT", Language = "Korean" });
				Assert.Contains("Texture [0,0 480x320] Texture/CH_event01", output);
				Assert.Contains("overlay: OVS_PremiumShop shown", output);
				Assert.Equal(new[] { "http://m.studio.example/event/AD/review/colosseum/k_plus.php" }, Application.OpenedURLs.ToArray());
			}
			else
			{
				// Continuing a saved game on an iPhone asks for a review; OK gives 2000 CP and the game goes on.
				string prefs = TestUtil.Prefs();
				ScriptRunner.Run(NewGameToShop, new Settings { Prefs = prefs });
				Settings iPhone = new Settings { Prefs = prefs, Platform = "IPhonePlayer", ReviewAnswer = "OK" };
				string output = ScriptRunner.Run(ContinueSlot1 + "state", iPhone);
				Assert.Equal(1, iOSReviewPopup.ShownCount);
				Assert.Contains("Receive 2,000 CPs", iOSReviewPopup.LastMessage);
				Assert.Contains("cp: 2000 ", output);
				Assert.Contains("menu: InGameGUI", output);
				Assert.Contains("viewContentsUserReviews", Application.OpenedURLs.Single());
				output = ScriptRunner.Run(ContinueSlot1 + "state", iPhone);   // the next start: no prompt, no more CP
				Assert.Equal(0, iOSReviewPopup.ShownCount);
				Assert.Contains("cp: 2000 ", output);
			}
		}

		[Fact]
		public void Job18_GuideOnTheFirstGameThenShopTooltips()
		{
			string output = ScriptRunner.Run(NewGameToShop + "screen\n" + GuideYes + "screen", new Settings());
			Assert.Contains("\"Welcome!\\nWould you like a tutorial?\"", output);
			Assert.Contains("\"This is the item shop.\\nYou can buy more weapons and equipment with money.\\nTap the relevant icon to make your purchase.\"", output);
			// Six more pages (weapons, inventory, move, attack, HP, money) and the close, one tap each.
			output = ScriptRunner.Run(string.Concat(Enumerable.Repeat("tap 240 160\nwait 0.6\nscreen\n", 7)) + "state");
			Assert.Contains("\"This is how much money you have.\\nYou can buy weapons and equipment\\n with money.\"", output);
			Assert.Contains("paused=False input=True", output);
			// Touching the sword in the shop explains it, then asks; no keeps the gold.
			output = ScriptRunner.Run("tap 111 147\nwait 1\nscreen\ntap 240 160\nwait 0.6\nscreen\ntap 332 236\nwait 0.5\nstate");
			Assert.Contains("\"Sword is a well-balanced melee weapon.\\nDamage: Medium\\nRange: Medium\\nAttack Speed: Medium\"", output);
			Assert.Contains("\"Do you want to buy it?\"", output);
			Assert.Contains("money: 300 ", output);
		}

		[Fact]
		public void ShopTooltipTextFollowsTheClass()
		{
			// The warrior's sword is Job18's; the vampire's shop holds other products in the same place.
			string output = ScriptRunner.Run("tap 240 154\ntap 80 118\ntap 330 180\ntap 240 135\nwait 4\n" + GuideNo + "tap 111 147\nwait 1\nscreen", new Settings());
			Assert.Contains("\"Damascus is the fastest melee weapon.", output);
		}

		[Fact]
		public void Job19_SaveSlotScreenShowsEachSlotsSummary()
		{
			// Slot 1 was removed (its other keys stay), slots 0 and 2 are saved.
			string prefs = TestUtil.Prefs("Saved0", 1, "Stage0", 3, "ClassID0", 1, "Difficulty0", 2, "TotalKills0", 42,
				"Saved1", 0, "Stage1", 9, "Saved2", 1, "Stage2", 7, "Difficulty2", 1, "TotalKills2", 5);
			string output = ScriptRunner.Run("tap 240 219\nscreen\nstate", new Settings { Prefs = prefs });
			Assert.Contains("overlay: OVS_SaveSlot shown", output);
			Assert.Contains("Label [8,70 148x96] \"Vampire\\n3 Stage\\nTotal 42 Kills\\nHard\"", output);
			Assert.Contains("Label [168,70 148x96] \"Empty\"", output);
			Assert.Contains("\"Warrior\\n7 Stage\\nTotal 5 Kills\\nNormal\"", output);
			Assert.Equal(4, output.Split("\"Empty\"").Length - 1);
		}

		[Fact]
		public void Job21_StartBannerShowsBannersUntilATapReturnsToTheMenu()
		{
			ScriptRunner.Run(NewGameToShop + GuideNo, new Settings());
			GameManager.instance.StartBanner();
			string output = ScriptRunner.Run("wait 0.5\nscreen\nstate\nwait 3\nscreen");
			Assert.Contains("Texture [0,0 480x320] Banner/Banner0", output);
			Assert.Contains("Texture [0,0 480x320] Banner/Banner1", output);
			Assert.Contains("Banner/BannerText", output);
			Assert.Contains("overlay: OVS_BannerMode shown", output);
			Assert.Contains("game: BANNER", output);
			output = ScriptRunner.Run("tap 450 20\nwait 1\nscreen\nstate");
			Assert.Contains("menu: MainMenuGUI", output);
			Assert.Contains("Texture/Title", output);
		}

		[Theory]
		[InlineData(1, "Saved0", 1)]
		[InlineData(6, "Saved0", 1, "Saved1", 1, "Saved2", 1, "Saved3", 1, "Saved4", 1, "Saved5", 1)]
		public void Job21_OldSaveMovesIntoTheFirstEmptySlotOrIsDropped(int savedSlots, params object[] slots)
		{
			string prefs = TestUtil.Prefs(slots.Concat(new object[] { "Saved", 1, "Stage", 4, "Difficulty", 1, "TotalKills", 30, "Money", 900 }).ToArray());
			Scene.Load(new Settings { Prefs = prefs });
			Assert.Equal(0, SaveData.CheckAndConvertOldSaveData());
			Assert.Equal(0, PlayerPrefs.GetInt("Saved"));
			string output = ScriptRunner.Run("tap 240 219\nscreen");
			if (savedSlots == 1)
			{
				Assert.Contains("Label [168,70 148x96] \"Warrior\\n4 Stage\\nTotal 30 Kills\\nNormal\"", output);
				Assert.Equal(900, SaveData.GetMoney(1));
			}
			else Assert.DoesNotContain("4 Stage", output);
		}

		[Fact]
		public void Job21_AnalyticsEventsReportBucketedValues()
		{
			FlurryAndroid.Events.Clear();
			FlurryLogHelper.StartSession(false);
			FlurryLogHelper.EndChallengeMode(23456, 7, 0, 9, 10, 25);
			FlurryLogHelper.EndStageMode(12, 5000, 33);
			FlurryLogHelper.Event_Rebirth(true);
			FlurryLogHelper.EndSession();
			Assert.Equal(new[] { "session start",
				"event ChallengeMode {score=20000~29999, level=5~9, gems1=0~9, gems2=0~9, gems3=10~19, gems4=20~29}",
				"event StageMode {stage=10~14, golds=0~9999, killCount=30~39}",
				"event Rebirth {ID=panelty}", "session end" }, FlurryAndroid.Events.ToArray());
		}
	}
}
