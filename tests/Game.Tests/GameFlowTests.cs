/*
 * Plays whole runs of the game through scripted taps, holds and waits, and checks the state and
 * screen dumps ScriptRunner returns together with GameManager, PlayerChar, SaveData and
 * PlayerPrefs values. Tests that must outlive one session keep a file from PrefsFile and pass it
 * again in a later Settings, so the second session finds what the first saved. The state numbers
 * the dumps print, such as MAIN_MENU 7, SHOPPING 5, STAGE_STARTING 1, GAMEPLAY 0 and STAGE_DIED 3,
 * are the ones the state-flow test records in order. Count tallies how often a sprite or text
 * appears, so hearts and buttons are checked by number.
 */
using System.Collections.Generic;
using Host;
using UnityEngine;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
	public class GameFlowTests
	{
		/// <summary>
		/// Read on each use so it follows the GameManager of the scene currently running.
		/// </summary>
		static GameManager Game { get { return GameManager.instance; } }

		[Fact]
		public void Job02_NewGameVampireNormalWalksThroughTheShopIntoStage1WithHud()
		{
			// Each menu step is checked by the texture its screen draws before the next input is
			// sent.
			Assert.Contains("Texture/SelectSlot", ScriptRunner.Run(NewGame + "screen", new Settings()));
			Assert.Contains("Texture/CharVampire", ScriptRunner.Run(Slot0 + "screen"));
			Assert.Contains("Texture/DifficultyTitle", ScriptRunner.Run(Vampire + "screen"));
			Assert.Contains("Texture/Loading", ScriptRunner.Run(Normal + "screen"));
			// The 4 s loading wait ends in the shop of stage 1 on slot 0, with 300 money, 5 lives
			// and 50 HP.
			string shop = ScriptRunner.Run("wait 4\nscreen\nstate");
			Assert.Contains("Welcome!\\nWould you like a tutorial?", shop);
			Assert.Contains("game: SHOPPING (5) mode=StageMode", shop);
			Assert.Contains("stage: 1 difficulty=1 slot=0", shop);
			Assert.Contains("money: 300 kills: 0 total: 0 life: 5", shop);
			Assert.Contains("player: class=1 hp=50/50", shop);

			// Declining the tutorial, holding 130,270 for 8 s and then waiting 4 s reaches the
			// stage-start title.
			string door = ScriptRunner.Run(No + "hold 130 270 8\nwait 4\nstate\nscreen");
			Assert.Contains("game: STAGE_STARTING (1)", door);
			Assert.Contains("\"Stage 1\"", door);
			// Three more seconds reach play with input on and the HUD drawn.
			string stage = ScriptRunner.Run("wait 3\nstate\nscreen");
			Assert.Contains("game: GAMEPLAY (0) mode=StageMode paused=False input=True", stage);
			Assert.Equal(5, Count(stage, "\"atlas 432,416 56x56\""));   // five red hearts
			Assert.Equal(2, Count(stage, "\"atlas 0,80 80x80\""));      // two attack buttons (two weapons)
			Assert.Contains("Sprite [0,0 210x90] Scripts \"atlas 0,512 425x182\"", stage);   // inventory button
			Assert.Contains("\"300 G\"", stage);
			Assert.Contains("\"KILLS 0\"", stage);
		}

		[Fact]
		public void Job05_StageClearWithTheKeyThenShopBuyWithGoldSavesAndStartsTheNextStage()
		{
			// The prefs file lets the test read back through PlayerPrefs what the stage clear
			// saved.
			string prefs = PrefsFile();
			ScriptRunner.Run(NewWarriorInShop + LeaveShop, new Settings { Prefs = prefs });
			// A kill drops the key once enough enemies are down (ItemManager.SpawnItem); here it drops at the player's feet.
			ItemManager.instance.SpawnItemPrefab(ItemManager.instance.keyItemPrefab, PlayerChar.instance.GetTransform().position);
			string key = ScriptRunner.Run("wait 1\nstate\nscreen");
			Assert.Contains("keys=1", key);
			Assert.Contains("\"atlas 322,256 62x116\"", key);   // key icon

			// Repeats half-second holds at 130,270, at most 20 times, until the state becomes
			// stage clear.
			Assert.True(Until(() => Game.GetCurState() == Constants.STATE_STAGE_CLEAR, "hold 130 270 0.5", 20));
			Assert.Contains("\"Stage 1 Clear!!\"", ScriptRunner.Run("wait 0.5\nscreen"));
			// Nine seconds later the shop of stage 2 is open and the stage reached is saved as 2
			// under the key Stage0.
			string shop = ScriptRunner.Run("wait 9\nstate");
			Assert.Contains("game: SHOPPING (5)", shop);
			Assert.Contains("stage: 2 ", shop);
			Assert.Equal(2, PlayerPrefs.GetInt("Stage0"));

			int money = Game.GetMoney();
			// TapWorld picks the axe by its world position; its tip shows 0.6 s later.
			string tip = ScriptRunner.Run(TapWorld(3.2f, 2.2f) + "wait 0.6\nscreen");   // the axe, product 1
			Assert.Contains("Axe has greater chance of making critical hits.", tip);
			// Tapping 240,160 asks to buy, and Yes spends 200: from m money the HUD then reads m -
			// 200 G.
			Assert.Contains("Do you want to buy it?", ScriptRunner.Run("tap 240 160\nwait 1\nscreen"));
			string bought = ScriptRunner.Run(Yes + "wait 0.5\nscreen");
			Assert.Equal(money - 200, Game.GetMoney());
			Assert.Contains("\"" + (money - 200) + " G\"", bought);
			// The axe is product 1; at level 1 it takes weapon slot 2.
			Assert.Equal(1, PlayerChar.instance.GetProductLevelOfType(1));
			Assert.Equal(1, PlayerChar.instance.GetWeaponSlot(2));   // it fills the first free attack slot

			// Leaving the shop saves the slot: SaveData's money and the Equip0_1 key both show the
			// purchase.
			string next = ScriptRunner.Run(LeaveShop + "state\nscreen");
			Assert.Contains("game: GAMEPLAY (0)", next);
			Assert.Contains("\"Stage 2\"", next);
			Assert.Equal(money - 200, SaveData.GetMoney(0));
			Assert.Equal(1, PlayerPrefs.GetInt("Equip0_1"));
		}

		[Fact]
		public void AnUpgradeOfAnOwnedWeaponNotInHandStaysHiddenInItsSlot()
		{
			ScriptRunner.Run(NewWarriorInShop, new Settings());
			// The second argument of GetShopItemPrefabOf is the level, as the level 2 read back
			// shows; TakeWeapon is given product type 7.
			PlayerChar.instance.TakeWeapon(Shop.instance.GetShopItemPrefabOf(7, 2), 7);   // the dagger of slot 0; the sword is in hand
			Assert.Equal(2, PlayerChar.instance.GetProductLevelOfType(7));
			Assert.Equal(7, PlayerChar.instance.GetWeaponSlot(0));
			// The sword at index 0 stays in hand, and no active Weapon of product 7 exists in the
			// scene.
			Assert.Equal(0, PlayerChar.instance.GetCurWeaponIndex());
			Assert.DoesNotContain(Engine.AllObjects, o => o.active && o.GetComponent<Weapon>() != null && o.GetComponent<Weapon>().productType == 7);
		}

		[Fact]
		public void Job07_DeathShowsRebirthMenuAfterSixSecondsAndPenaltyRebirthReloadsTheSave()
		{
			ScriptRunner.Run(NewWarriorInShop + LeaveShop, new Settings());
			Game.AddMoney(500);   // money earned in the stage, lost by a penalty rebirth
			// With no input the test waits in 1 s steps, up to 180 of them, for the died state.
			Assert.True(Until(() => Game.GetCurState() == Constants.STATE_STAGE_DIED, "wait 1", 180));
			// One second after death the death music and five grey hearts show, but not yet the
			// rebirth choice.
			string died = ScriptRunner.Run("wait 1\nstate\nscreen");
			Assert.Contains("music: BGM/Death", died);
			Assert.Equal(5, Count(died, "\"atlas 432,345 56x56\""));   // five grey hearts
			Assert.DoesNotContain("Revive with penalty", died);

			// After 5.5 s more, about six and a half seconds after death, the rebirth menu is up
			// with both choices.
			string menu = ScriptRunner.Run("wait 5.5\nstate\nscreen");
			Assert.Contains("overlay: OVS_RebirthMenu shown", menu);
			Assert.Contains("Buy rebirth item\\nYou can revive\\nwithout penalty.", menu);
			Assert.Contains("Revive with penalty\\nYou will lose money\\nyou earned!", menu);

			// Tapping 240,230 takes the penalty: back to the shop at the saved 300 money and full
			// 50 HP, losing the 500 added.
			string reborn = ScriptRunner.Run("tap 240 230\nwait 0.5\nstate");
			Assert.Contains("game: SHOPPING (5) mode=StageMode paused=False input=True", reborn);
			Assert.Contains("money: 300 ", reborn);
			Assert.Contains("hp=50/50 x=23.00", reborn);
		}

		[Fact]
		public void Job08_ContinueResumesTheSavedSlotInTheShop()
		{
			string prefs = PrefsFile();
			// Slot 0 as a vampire on easy; declining the tutorial and holding 130,270 for 3.5 s
			// moves within the shop.
			ScriptRunner.Run(NewGame + Slot0 + Vampire + Easy + "wait 4\n" + No + "hold 130 270 3.5\n", new Settings { Prefs = prefs });
			// The shield tapped at world 14.4,2.2 costs 150 of the 300.
			ScriptRunner.Run(TapWorld(14.4f, 2.2f) + "wait 0.6\ntap 240 160\nwait 1\n" + Yes + "wait 0.5");   // buy the shield
			Assert.Equal(150, Game.GetMoney());
			// Slots are read before the second session so the resumed run can be compared with
			// them.
			int slot0 = PlayerChar.instance.GetWeaponSlot(0), slot1 = PlayerChar.instance.GetWeaponSlot(1);

			// A new Settings with the same prefs file starts again from the menu; Continue on slot
			// 0 must land in the saved shop.
			string resumed = ScriptRunner.Run(Continue + Slot0 + "wait 4\nstate\nscreen", new Settings { Prefs = prefs });
			Assert.Contains("game: SHOPPING (5) mode=StageMode", resumed);
			Assert.Contains("stage: 1 difficulty=0 slot=0", resumed);
			Assert.Contains("money: 150 ", resumed);
			// The shield's 10 HP on the vampire's 50 gives 60, and one heart more than Job02's
			// five.
			Assert.Contains("player: class=1 hp=60/60", resumed);
			Assert.Equal(6, Count(resumed, "\"atlas 432,416 56x56\""));   // the shield's extra heart
			Assert.Equal(1, PlayerChar.instance.GetProductLevelOfType(Constants.PTYPE_SHIELD));
			Assert.Equal(slot0, PlayerChar.instance.GetWeaponSlot(0));
			Assert.Equal(slot1, PlayerChar.instance.GetWeaponSlot(1));
		}

		[Fact]
		public void Job09_BlitzModeTimesOutToGemResultKeepsTheScoreAndOffersTheMenu()
		{
			ScriptRunner.Run("wait 0.1", new Settings());
			// Set after the first Run builds the scene and before Blitz is chosen, so the run uses
			// 30 s.
			Constants.instance.blitzmodeTimeLimit = 30;   // the scene's value, shortened
			string start = ScriptRunner.Run(Blitz + Slot0 + Warrior + "wait 4\nstate\nscreen");
			Assert.Contains("game: GAMEPLAY (0) mode=BlitzMode", start);
			// Four seconds in, the clock reads 0:2 followed by a digit, already below 0:30.
			Assert.Contains("\"0:2", start);   // the clock counting down from 0:30

			string combo = "";
			// Up to 25 one-second holds on slot 0's button, stopping at the first combo; that
			// moment's screen is kept with the count appended.
			for (int i = 0; i < 25 && combo == ""; i++)
			{
				string seen = ScriptRunner.Run("hold 445 270 1\nscreen");
				if (Game.GetComboHitCount() > 0) combo = seen + "combo " + Game.GetComboHitCount();
			}
			// The backreference makes the number before COMBO on screen equal the count appended
			// at the end.
			Assert.Matches("\"(\\d+) COMBO\"[\\s\\S]*combo \\1$", combo);   // the combo counter shows the hits in a row
			ScriptRunner.Run("hold 445 270 40");   // time runs out; the gems left on the ground are gathered
			// Eight seconds after time runs out, the result board and the in-game menu are on
			// screen.
			string result = ScriptRunner.Run("wait 8\nstate\nscreen");
			int score = SaveData.GetBlitzLastScore();
			Assert.True(score > 0);
			Assert.Contains("lastblitz: " + score, result);
			Assert.Contains("Text [4,0 0x0] \"" + score + "\"", result);   // the result board's score
			int counted = 0;
			// Each gem kind's shown count times its gemPoints must sum to the saved score; for
			// example 3 gems worth 10 and 2 worth 50 give 130.
			for (int i = 0; i < 4; i++) counted += int.Parse(Game.blitzResultGemCounts[i].text) * Constants.instance.gemPoints[i];
			Assert.Equal(score, counted);   // and its gem counts
			Assert.Contains("menu: InGameMenuGUI", result);
			Assert.Contains("\"atlas 512,928 80x32\"", result);    // menu
			Assert.Contains("\"atlas 325,1023 80x32\"", result);   // rank
			Assert.Contains("\"atlas 416,1024 80x32\"", result);   // retry

			// Tapping 360,236 restarts Blitz with every gem count at zero.
			string retry = ScriptRunner.Run("tap 360 236\nwait 4\nstate");
			Assert.Contains("game: GAMEPLAY (0) mode=BlitzMode", retry);
			Assert.Contains("gems: 0,0,0,0", retry);
		}

		// ---- rules the jobs rest on ----

		[Fact]
		public void BlitzFromASavedSlotKeepsTheSavedClassAndOwnedWeaponsWithOneLifeOnTheThreeMinuteClock()
		{
			string prefs = PrefsFile();
			// Slot 0 is saved with a vampire; TakeWeapon then raises product 3 to level 2 before
			// SaveData.Save(0) writes it.
			ScriptRunner.Run(NewGame + Slot0 + Vampire + Easy + "wait 4\n" + No, new Settings { Prefs = prefs });
			PlayerChar.instance.TakeWeapon(Shop.instance.GetShopItemPrefabOf(3, 2), 3);
			SaveData.Save(0);   // levels 0 of the other weapons, the shield and the armor: not owned

			// Blitz on slot 0 in a new session takes class and weapon levels from that save but
			// starts at stage 1 with one life.
			string blitz = ScriptRunner.Run(Blitz + Slot0 + "wait 4\nstate\nscreen", new Settings { Prefs = prefs });
			Assert.Contains("game: GAMEPLAY (0) mode=BlitzMode", blitz);
			Assert.Contains("stage: 1 ", blitz);
			Assert.Contains(" life: 1", blitz);
			Assert.Contains("player: class=1 ", blitz);
			Assert.Equal(2, PlayerChar.instance.GetProductLevelOfType(3));
			Assert.Equal(0, PlayerChar.instance.GetProductLevelOfType(Constants.PTYPE_SHIELD));
			// A clock reading 2:5 followed by a digit shows it started at 3:00.
			Assert.Contains("\"2:5", blitz);   // counting down from 3:00
		}

		[Fact]
		public void StateFlowFromMenuThroughShopStageDeathRebirthAndExit()
		{
			List<int> seen = new List<int>();
			// Runs a script one line at a time and records the state after a line only when it
			// differs from the last one recorded, so each stay in a state appears once.
			System.Action<string> run = script =>
			{
				foreach (string line in script.Split('\n'))
				{
					ScriptRunner.Run(line);
					if (seen.Count == 0 || seen[seen.Count - 1] != Game.GetCurState()) seen.Add(Game.GetCurState());
				}
			};
			ScriptRunner.Run("wait 0.1", new Settings());
			// A one-second wait split in four, so a state lasting less than a second is still
			// seen.
			string quarter = "wait 0.25\nwait 0.25\nwait 0.25\nwait 0.25\n";   // one second, looked at four times
			run(NewGame + Slot0 + Warrior + Easy + quarter + quarter + quarter + quarter + No + "hold 130 270 8\n"
				+ quarter + quarter + quarter + quarter + quarter + quarter + quarter);
			// Waits in 1 s steps, up to 180, recording states until the player dies.
			for (int i = 0; i < 180 && Game.GetCurState() != Constants.STATE_STAGE_DIED; i++) run("wait 1");
			// Seven seconds for the rebirth menu, the penalty tap, then Escape and Yes return to
			// the main menu.
			run("wait 7\ntap 240 230\nwait 0.5\nkey Escape\nwait 1\n" + Yes + "wait 0.5");
			// Rebirth goes straight to shopping, skipping the door walk.
			Assert.Equal(new[] { 7, 4, 5, 6, 1, 0, 3, 5, 7 }, seen.ToArray());
		}

		[Fact]
		public void SaveAndLoadOfASlotRestoresTheRunAndLeavesOtherSlotsAlone()
		{
			// Tapping 240,118 picks slot 1.
			ScriptRunner.Run(NewGame + "tap 240 118\n" + Warrior + Normal + "wait 4\n" + No, new Settings());   // slot 1
			PlayerChar p = PlayerChar.instance;
			// Values to save; they are overwritten right after, so only Load can bring them back.
			Game.SetMoney(777); Game.AddKillsCount(12); Game.SetCurStage(4);
			p.TakeWeapon(Shop.instance.GetShopItemPrefabOf(3, 2), 3);
			p.SetHP(33); p.SetKeyCount(1);
			SaveData.Save(1);

			Game.SetMoney(1); Game.SetCurStage(9); p.SetHP(5); p.SetKeyCount(0);
			// Load of a saved slot returns NA_SHOP as the next action.
			Assert.Equal(Constants.NA_SHOP, SaveData.Load(1));
			Assert.Equal(777, Game.GetMoney());
			Assert.Equal(4, Game.GetCurStage());
			Assert.Equal(1, Game.GetDifficulty());
			Assert.Equal(12, Game.GetTotalKills());
			Assert.Equal(33f, p.GetHP());
			Assert.Equal(1, p.GetKeyCount());
			Assert.Equal(2, p.GetProductLevelOfType(3));
			// Product 3 takes weapon slot 2, the first free one.
			Assert.Equal(3, p.GetWeaponSlot(2));
			// The slot info lists class, stage, total kills and difficulty on four lines.
			Assert.Equal("Warrior\n4 Stage\nTotal 12 Kills\nNormal", SaveData.GetSaveSlotInfo(1));

			// Slot 0 was never saved: loading it changes nothing and reports no next action.
			Assert.Equal(0, SaveData.Load(0));
			// Money stays at the 777 just loaded.
			Assert.Equal(777, Game.GetMoney());
			Assert.False(SaveData.IsSaveExist(0));
		}

		[Fact]
		public void ContinueOnAnEmptySlotAsksForACharacter()
		{
			// A saved slot loads (Job08); slot 0 is empty here, slot 1 saved.
			string prefs = PrefsFile();
			ScriptRunner.Run(NewGame + "tap 240 118\n" + Warrior + Easy + "wait 4", new Settings { Prefs = prefs });
			// Continue on the empty slot 0 opens the character choice and stays in the main-menu
			// state.
			string output = ScriptRunner.Run(Continue + Slot0 + "wait 4\nstate", new Settings { Prefs = prefs });
			Assert.Contains("menu: SelectCharGUI", output);
			Assert.Contains("game: MAIN_MENU (7)", output);
		}

		[Theory]
		[InlineData(1)]
		[InlineData(0)]
		public void RebirthMenuUsesARebirthItemOrOffersToBuyOne(int items)
		{
			ScriptRunner.Run(NewWarriorInShop + LeaveShop, new Settings());
			// Set after the stage starts, so the rebirth menu at death reads this count for slot
			// 0.
			SaveData.SetRebirthItemCount(0, items);
			Until(() => Game.GetCurState() == Constants.STATE_STAGE_DIED, "wait 1", 180);
			string menu = ScriptRunner.Run("wait 7\nscreen");
			// Tapping 240,110 takes the upper choice: using the item when one is held, else buying
			// one.
			string after = ScriptRunner.Run("tap 240 110\nwait 0.5\nstate");
			if (items > 0)
			{
				Assert.Contains("Use rebirth item\\nRemains : 1", menu);
				Assert.Contains("game: SHOPPING (5)", after);
				// Using the item spends it, taking the count from 1 to 0.
				Assert.Equal(0, SaveData.GetRebirthItemCount(0));
			}
			else
			{
				Assert.Contains("Buy rebirth item", menu);
				// With no item and no CP the purchase fails and the game stays in the died state.
				Assert.Contains("overlay: OVS_NotEnoughCPoint shown", after);   // no CP for the item
				Assert.Contains("game: STAGE_DIED (3)", after);
			}
		}

		[Theory]
		[InlineData(false, 1)]
		[InlineData(true, 2)]
		[InlineData(true, 1)]
		public void ADeathCostsALifeOnlyWithTheLifeCountAndTheLastLifeRemovesTheSave(bool lifeCount, int lives)
		{
			ScriptRunner.Run(NewWarriorInShop + LeaveShop, new Settings());
			// Option.lifeCountON is static, so it is set for this run only and cleared right after
			// the death, before any assertion can fail.
			Option.lifeCountON = lifeCount;
			Game.SetLife(lives);
			Until(() => Game.GetCurState() == Constants.STATE_STAGE_DIED, "wait 1", 180);
			Option.lifeCountON = false;
			// With the count on, 2 lives become 1 and the save stays; 1 becomes 0 and the save of
			// slot 0 is removed.
			Assert.Equal(lifeCount ? lives - 1 : lives, Game.GetLife());
			Assert.Equal(!(lifeCount && lives == 1), SaveData.IsSaveExist(0));
		}

		/// <summary>
		/// Counts matches of part in text, restarting the search one character after each match's
		/// start, so overlapping matches count: "aaa" holds two "aa".
		/// </summary>
		static int Count(string text, string part)
		{
			int n = 0;
			for (int i = text.IndexOf(part); i >= 0; i = text.IndexOf(part, i + 1)) n++;
			return n;
		}
	}
}
