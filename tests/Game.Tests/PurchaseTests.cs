/*
 * Tests the premium shop by seeding CP in prefs, tapping through the shop, and reading the CP,
 * money and purchase flags afterwards. CP pack purchases run against a local `BillingServer` or a
 * `ScriptedServer` on fixed ports for the carrier markets. The store markets instead record the
 * product they were asked for on the platform store stubs. Network replies arrive outside the
 * game's own clock, so the tests wait in wall time with `TestUtil.WaitReal` until the connecting
 * label has gone. Only after that do they dump the screen.
 */
using System.Linq;
using Host;
using Servers;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class PurchaseTests
	{
		// New game (slot 1, warrior, easy) into the stage 1 shop, no tutorial, then the premium shop.
		const string ToPremiumShop = "tap 240 154\ntap 80 118\ntap 150 180\ntap 240 135\nwait 4\ntap 332 236\nwait 1\ntap 345 32\nwait 0.5\n";
		// Scrolled to the last column: the 10000 gold pack (3000 CP) above the 50000 one (10000 CP).
		const string ToGoldPacks = "drag 460 200 10 200\ndrag 460 200 10 200\n";
		/// <summary>
		/// The refusal text the carrier markets put on screen, matched exactly.
		/// </summary>
		const string Refused = "결제가 승인되지 않았습니다. (미결제)";

		/// <summary>
		/// Reads a fresh screen dump on each call, so it can be polled while a request is in
		/// flight.
		/// </summary>
		static bool Connecting() { return ScriptRunner.Screen().Contains("Connecting to Server..."); }

		[Fact]
		public void Job14_PremiumShopBuysWithCPAndShortCPLeadsToPacks()
		{
			// The first pack costs 3000 of the seeded 5000 CP, leaving 2000 and raising the
			// starting 300 gold to 10300. The second pack costs 10000 CP, more than the 2000 left,
			// so the short-CP question appears, and Yes leads to the pack page.
			string output = ScriptRunner.Run(ToPremiumShop + ToGoldPacks + "tap 360 110\nscreen\ntap 197 256\nwait 0.5\nscreen\nstate\n" +
				"tap 360 220\nscreen\ntap 197 236\nscreen", new Settings { Prefs = TestUtil.Prefs("CPoint", 5000) });
			Assert.Contains("\"Do you want to buy?\\nYou have 5000 CP\"", output);
			Assert.Contains("Label [340,5 120x40] \"2000 CP\"", output);
			Assert.Contains("money: 10300", output);
			Assert.Contains("\"10300 G\"", output);
			Assert.Contains("\"Not enough CP\\nDo you want to buy CP?\"", output);
			Assert.Contains("\"10,000 CP = 10% OFF\"", output);
			Assert.Equal(2000, SaveData.GetCPoint());
		}

		[Fact]
		public void OneTimeBoostShowsPurchasedAndCannotBeBoughtTwice()
		{
			// "Increase drop rate of gold" (22000 CP), second row of the second column.
			string output = ScriptRunner.Run(ToPremiumShop + "tap 345 220\ntap 197 256\nwait 0.5\nscreen\ntap 345 220\nwait 0.5\nstate",
				new Settings { Prefs = TestUtil.Prefs("CPoint", 30000) });
			// Tapping the bought boost again shows only its purchased label and keeps the shop
			// open; 30000 minus 22000 leaves 8000 CP.
			Assert.Contains("Label [281,194 172x100] \"[Purchased]\"", output);
			Assert.Contains("overlay: OVS_PremiumShop shown", output);
			Assert.Contains("cp: 8000 ", output);
			Assert.True(SaveData.GetPremiumItem(0, SaveData.PREMIUM_GOLDPOUCH));
		}

		[Fact]
		public void ItemsTheBlitzShopHidesCannotBeTappedWhereTheyWouldStand()
		{
			// Every premium item belongs to the stage game, so the blitz shop draws none.
			string output = ScriptRunner.Run(Play.Blitz + Play.Slot0 + Play.Warrior + "wait 4\ntap 345 32\nwait 0.5\ntap 345 220\nwait 0.5\nscreen\nstate",
				new Settings { Prefs = TestUtil.Prefs("CPoint", 30000) });
			// The tap lands where the boost would stand in the stage shop, yet no buy question
			// opens.
			Assert.DoesNotContain("Do you want to buy?", output);
			Assert.Contains("overlay: OVS_PremiumShop shown", output);
		}

		/// <summary>
		/// Store-market rows expect the chosen product id and, for one of them, no message but the
		/// pack label. Carrier rows expect the refusal text and the name and item number of the
		/// first buy request the billing server logged.
		/// </summary>
		[Theory]
		[InlineData("APP_STORE", "English", "tap 120 50", null, "CH_3000CP")]
		[InlineData("AND_MARKET", "English", "tap 120 50", "Purchase is cancelled.", "chf2p_cp_3000")]
		[InlineData("KT", "Korean", "tap 120 50\ntap 197 256\ntap 197 226", Refused, "CSBuyItem 2210005")]
		[InlineData("SKT", "Korean", "tap 120 50\ntap 197 256", Refused, "CSBuyItemTStoreRequest 2110005")]
		[InlineData("LGT", "Korean", "tap 120 50\ntap 197 256", Refused, "CSBuyItem 2310005")]
		public void Job15_CPPackOnEachMarketIsRefusedOnScreenWithNoCP(string market, string language, string choose, string message, string asked)
		{
			// The server is started before the scene so the purchase flow finds it listening on
			// all three ports.
			BillingServer billing = new BillingServer();
			billing.Start(28022, 28024, 28026);
			try
			{
				// `tap 400 25` opens the CP packs; `choose` picks the first pack and confirms it
				// as the market's dialogs require.
				string output = ScriptRunner.Run(ToPremiumShop + "tap 400 25\n" + choose + "\nscreen",
					new Settings { Market = market, Language = language, Prefs = TestUtil.Prefs("ReviewPopup1", 1) });
				Assert.Contains("\"Connecting to Server...\"", output);
				// The connecting label must appear in the dump above and then disappear within the
				// wall-time wait.
				Assert.True(TestUtil.WaitReal(() => !Connecting()));
				output = ScriptRunner.Run("screen\nstate");
				if (message != null) Assert.Contains("Label [40,100 400x100] \"" + message + "\"", output);
				else Assert.Contains("\"3,000 CP\"", output);
				// CP stays 0 in every row.
				Assert.Contains("cp: 0 ", output);
				string request;
				// The server's threads add to `Requests`, so it is read under its lock. The result
				// is null when no buy request came, which is what the store-market rows ignore.
				lock (billing.Requests) request = billing.Requests.Where(r => r.Name.StartsWith("CSBuyItem")).Select(r => r.Name + " " + r.ItemSeq).FirstOrDefault();
				Assert.Equal(asked, market == "APP_STORE" ? iOSStoreKit.LastProductId : market == "AND_MARKET" ? IABAndroid.LastProductId : request);
			}
			finally { billing.Stop(); }
		}

		[Theory]
		[InlineData(false, "", "네트워크 에러")]
		[InlineData(true, "wait 46", "Connection timeout.")]
		public void CarrierPurchaseWithServerDownOrSilentEndsOnScreen(bool silentServer, string wait, string message)
		{
			// With `silentServer`, a server that accepts on the billing port but sends nothing
			// stands there. Otherwise nothing listens on that port and the connection fails at
			// once.
			ScriptedServer silent = silentServer ? new ScriptedServer(28022) : null;
			try
			{
				ScriptRunner.Run(ToPremiumShop + "tap 400 25\ntap 120 50\ntap 197 256\ntap 197 226",
					new Settings { Market = "KT", Language = "Korean", Prefs = TestUtil.Prefs("ReviewPopup1", 1) });
				// Only the refused connection is waited out in wall time; the silent case needs 46
				// seconds of game time for the timeout message instead.
				if (!silentServer) TestUtil.WaitReal(() => !Connecting());
				// For the down server `wait` is empty, so the script starts with a blank line.
				string output = ScriptRunner.Run(wait + "\nscreen\nstate");
				Assert.Contains("Label [40,100 400x100] \"" + message + "\"", output);
				Assert.Contains("cp: 0 ", output);
			}
			finally { if (silent != null) silent.Dispose(); }
		}

		[Fact]
		public void SktStoreRefusalAfterServerApprovalGrantsNothingAndReportsResult()
		{
			// `Paid` makes the server approve the purchase, so the refusal has to come from the
			// store step that follows.
			BillingServer billing = new BillingServer { Paid = true };
			billing.Start(28024);
			try
			{
				ScriptRunner.Run(ToPremiumShop + "tap 400 25\ntap 120 50\ntap 197 256",
					new Settings { Market = "SKT", Language = "Korean", Prefs = TestUtil.Prefs("ReviewPopup1", 1) });
				// Waits until the client has reported the store result back to the server.
				Assert.True(TestUtil.WaitReal(() => billing.Requests.Any(r => r.Name == "CSBuyItemTStoreResult")));
				Assert.Contains("구매 실패 (TStore:1,0): The payment was not made.", UnityPlayerActivity.Alerts);
				// The result report is the last request logged: result 0, error 1, for buy number
				// 1.
				BillingRequest result = billing.Requests.Last();
				Assert.Equal(0, result.Result);
				Assert.Equal(1, result.ErrCode);
				Assert.Equal(1, result.BuySeq);
				// Neither the `RBS` pref nor the CP balance changes after the refused payment.
				Assert.Equal(0, PlayerPrefs.GetInt("RBS", 0));
				Assert.Equal(0, SaveData.GetCPoint());
			}
			finally { billing.Stop(); }
		}

		[Fact]
		public void PaidCPPackResumesTheItemThatWasShort()
		{
			// The scene is loaded first so the paid-answer switch is set before the purchase runs
			// in that scene.
			Scene.Load(new Settings { Prefs = TestUtil.Prefs("CPoint", 1000) });
			iOSStoreKit.AnswerPaidForTest = true;
			// With 1000 CP the 3000 CP gold pack is short; Yes opens the packs, and the paid 3000
			// CP pack raises the balance to 4000. The flow then returns to the question for the
			// gold pack.
			string output = ScriptRunner.Run(ToPremiumShop + ToGoldPacks + "tap 360 110\ntap 197 236\ntap 120 50\nwait 0.5\nscreen");
			Assert.Contains("\"Do you want to buy?\\nYou have 4000 CP\"", output);
			Assert.Contains("\"10000 Gold\"", output);
			// The recorded analytics events include the pack bought, at index 0.
			Assert.Contains("event BuyCP {index=0}", FlurryAndroid.Events);
		}
	}
}
