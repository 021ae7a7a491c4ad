/*
 * Drives combat through scripted touch input and direct engine calls, then checks player and enemy
 * values alongside the text dumps that ScriptRunner returns. Each test passes a new Settings to
 * its first Run, and later Runs without one carry on from where the previous script stopped, as
 * the enemies spawned in one Run and moved in the next show. Drop puts an item at the player's
 * position so pick-up effects can be timed without a kill. Durations are checked by waiting past
 * them: a buff's 10 s, a debuff's own duration, or a jump's frames at 30 a second.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
	public class FightTests
	{
		/// <summary>
		/// Read from PlayerChar.instance on each use rather than stored, so it refers to the player
		/// of the scene currently running.
		/// </summary>
		static PlayerChar Player { get { return PlayerChar.instance; } }

		/// <summary>
		/// Cast throws if the enemy array holds anything that is not an EnemyChar, so an unexpected
		/// entry fails the test at once.
		/// </summary>
		static EnemyChar[] Enemies() { return EnemyManager.instance.GetEnemyArray().Cast<EnemyChar>().ToArray(); }

		/// <summary>Drops an item at the player's feet, as a killed enemy drops one where it falls; it lands on the player.</summary>
		static string Drop(GameObject prefab, string then = "wait 1\nscreen\nstate")
		{
			// Spawned exactly where the player stands, so it is picked up without the player
			// moving; the default script then waits 1 s and dumps screen and state for the caller
			// to search.
			ItemManager.instance.SpawnItemPrefab(prefab, Player.GetTransform().position);
			return ScriptRunner.Run(then);
		}

		[Fact]
		public void Job03_FightWithDaggerAndSwordKillsStageMobsWhoHitBackAndDropItems()
		{
			ScriptRunner.Run(NewWarriorInShop + LeaveShop + "wait 1", new Settings());
			// Taken one second after leaving the shop, once the stage has spawned its first mobs.
			EnemyChar[] spawned = Enemies();
			Assert.NotEmpty(spawned);
			Assert.All(spawned, e => Assert.StartsWith("Goblin_", e.name));   // stage 1's mob table
			// Start positions are kept in the same order as spawned, so the next check can pair
			// each enemy with its own start through IndexOf.
			float[] startX = spawned.Select(e => e.transform.position.x).ToArray();
			ScriptRunner.Run("wait 1");
			Assert.Contains(spawned, e => e.transform.position.x != startX[System.Array.IndexOf(spawned, e)]);   // their AI moves them

			// Dagger (slot 0) and sword (slot 1) until a kill has dropped an item and a goblin has hit back.
			System.Func<bool> fought = () => GameManager.instance.GetCurStageKills() > 0 && Player.GetHP() < Player.maxHP
				&& Engine.AllObjects.Any(o => o.active && o.GetComponent<Item>() != null);
			// Alternates two-second holds at 445,270, inside slot 0's [415,260 60x60] button, with
			// one-second holds at 375,270, and gives Until the condition and a limit of 30.
			Assert.True(Until(fought, "hold 445 270 2\nhold 375 270 1", 30));
			string fight = ScriptRunner.Run("state\nscreen");
			// The HUD must print the same kill count the GameManager holds, quoted as the screen
			// dump shows text.
			Assert.Contains("\"KILLS " + GameManager.instance.GetCurStageKills() + "\"", fight);
			// An enemy counts if it is below full health or its entry now compares equal to null,
			// so a killed one also passes.
			Assert.Contains(spawned, e => e == null || e.GetHP() < e.maxHP);
			// The state dump lists items on the ground by a name ending in Item.
			Assert.Matches("items: \\w+Item", fight);
		}

		[Fact]
		public void Job04_ItemsGiveMoneyHealthBuffsAndTheKeyAndBuffsTimeOut()
		{
			ScriptRunner.Run(NewWarriorInShop + LeaveShop, new Settings());
			ItemManager items = ItemManager.instance;

			// From the starting 300, one coin of 6.25 plus or minus 30% adds between 4.375 and
			// 8.125, which the range 304 to 308 covers.
			Drop(items.coinPrefab);
			Assert.InRange(GameManager.instance.GetMoney(), 304, 308);   // 6.25 a coin on stage 1, +-30%

			// At 20 HP the heal of 20 reaches 40; the floor of 34 leaves room for 6 HP of damage
			// taken during the wait.
			Player.SetHP(20);
			Drop(items.healingItemPrefab);
			Assert.True(Player.GetHP() >= 34);   // +20, less at most one hit meanwhile

			// Each buff is picked up half a second after the one before, so all three are running
			// when their values are read.
			string speed = Drop(items.speedupItemPrefab, "wait 0.5\nscreen");
			Assert.Contains("\"atlas 512,832 128x32\"", speed);   // the "speed up" text
			Drop(items.powerupItemPrefab, "wait 0.5");
			Drop(items.armorupItemPrefab, "wait 0.5");
			Assert.Equal(2.5f, Player.GetSpeedUp());
			Assert.Equal(3f, Player.GetPowerUp());
			Assert.Equal(5f, Player.GetArmorUp());
			// The armor-up was taken about a second after the speed-up, so 11 s more outlasts the
			// 10 s of all three; armor falls to 0 while speed and power return to 1.
			ScriptRunner.Run("wait 11");
			Assert.Equal(new[] { 1f, 1f, 0f }, new[] { Player.GetSpeedUp(), Player.GetPowerUp(), Player.GetArmorUp() });

			// Drop's default script dumps state, which reports the held key count.
			Assert.Contains("keys=1", Drop(items.keyItemPrefab));
			// The stage-clear item alone moves the game to the clear state within a second.
			Drop(items.stageClearItemPrefab, "wait 1");
			Assert.Equal(Constants.STATE_STAGE_CLEAR, GameManager.instance.GetCurState());
		}

		[Fact]
		public void Job06_InventoryPausesAndADraggedWeaponTakesTheAttackSlot()
		{
			string before = ScriptRunner.Run(NewWarriorInShop + "screen", new Settings());
			Assert.Contains("Sprite [415,260 60x60] Scripts \"atlas 960,64 64x64\"", before);   // slot 0: the dagger

			// Tapping 100,40 opens the inventory and the game reports itself paused.
			string open = ScriptRunner.Run("tap 100 40\nwait 0.5\nstate\nscreen");
			Assert.Contains("paused=True", open);
			// Nine sprites draw the 80x80 cell at atlas 80,80 once the two at x 415 and x 345 are
			// left out of the count.
			Assert.Equal(9, open.Split('\n').Count(l => l.Contains("80x80] Scripts \"atlas 80,80 80x80\"") && !l.Contains("Sprite [415") && !l.Contains("Sprite [345")));
			Assert.Contains("Sprite [40,80 80x80] Scripts \"atlas 512,64 64x64\"", open);   // the sword in its inventory place

			// The drag starts at 80,120, the centre of the sword's [40,80 80x80] place, and ends
			// at 445,290, the centre of slot 0's [415,260 60x60] button.
			string dropped = ScriptRunner.Run("drag 80 120 445 290\nwait 0.2\nscreen");
			// Slot 0 now holds product 0, the sword, and its button draws the sword's atlas cell.
			Assert.Equal(0, Player.GetWeaponSlot(0));
			Assert.Contains("Sprite [415,260 60x60] Scripts \"atlas 512,64 64x64\"", dropped);

			// Tapping 66,224 closes the inventory; play resumes with input on and no 80x80
			// inventory cells remain on screen.
			string closed = ScriptRunner.Run("tap 66 224\nwait 0.5\nstate\nscreen");
			Assert.Contains("paused=False input=True", closed);
			Assert.DoesNotContain("\"atlas 80,80 80x80\"", closed);
		}

		// ---- rules the jobs rest on ----

		[Fact]
		public void AClassWithNoThrownWeaponLeavesSlot0EmptyAndItsButtonDoesNothing()
		{
			// This first Run only builds the scene, so the class prefab can be edited before a new
			// game creates the player from it.
			ScriptRunner.Run("wait 0.1", new Settings());
			// Resources.Load returns the registered object itself, so changing its weapon list
			// here changes what the new warrior is given.
			PlayerChar warrior = ((GameObject)Resources.Load("Character/Class_Warrior")).GetComponent<PlayerChar>();
			warrior.weaponPrefabs = new[] { warrior.weaponPrefabs[0] };   // the sword alone
			string attacked = ScriptRunner.Run(NewWarriorInShop + LeaveShop + "hold 445 270 1\nstate");
			// With no thrown weapon slot 0 stays at -1, and holding its button leaves the current
			// weapon index at 0.
			Assert.Equal(-1, Player.GetWeaponSlot(0));
			Assert.Contains(" weapon=0", attacked);
		}

		[Fact]
		public void ABuffOfATypeReplacesTheOneHeldInsteadOfStacking()
		{
			ScriptRunner.Run(NewWarriorInShop, new Settings());
			// The first speed-up is taken at about 0 s and the second at about 5 s, with the check
			// at 6 s.
			Drop(ItemManager.instance.speedupItemPrefab, "wait 5");
			Drop(ItemManager.instance.speedupItemPrefab, "wait 1");
			// Two buffs of the same type give 2.5, the single value, not a combined one.
			Assert.Equal(2.5f, Player.GetSpeedUp());
			// At 12 s the first buff's 10 s would be over, yet speed holds, so the second replaced
			// it and runs until about 15 s.
			ScriptRunner.Run("wait 6");
			Assert.Equal(2.5f, Player.GetSpeedUp());   // the second one's 10 s run from its pick-up
			ScriptRunner.Run("wait 4");
			// At 16 s the second buff has ended too and speed is back to 1.
			Assert.Equal(1f, Player.GetSpeedUp());
		}

		[Theory]
		[InlineData("ice")]
		[InlineData("fire")]
		public void DebuffsOnAnEnemyWearOffAfterTheirTime(string kind)
		{
			ScriptRunner.Run(NewWarriorInShop + LeaveShop + "wait 2", new Settings());
			EnemyChar enemy = Enemies().First();
			// Health is read before the debuff so the fire case can compute the burn from it.
			float hp = enemy.GetHP();
			if (kind == "ice")
			{
				// The effect prefab and its duration come from the shop item's projectile, so the
				// test follows whatever that item carries.
				IceAxe axe = Shop.instance.GetShopItemPrefabOf(6, 2).GetComponent<ThrowWeapon>().projectilePrefab.GetComponent<IceAxe>();
				enemy.AddIceDebuff(axe.iceEffectPrefab, axe.iceEffectDuration);
				ScriptRunner.Run("wait 1");
				// One second after the debuff the enemy is frozen; waiting its full duration more
				// ends the freeze and removes the ICE_DEBUFF buff.
				Assert.Equal(Character.STATE_FREEZE, enemy.GetCurState());
				ScriptRunner.Run("wait " + axe.iceEffectDuration);
				Assert.NotEqual(Character.STATE_FREEZE, enemy.GetCurState());
				Assert.Null(enemy.GetBuffOfType((int)BuffType.ICE_DEBUFF));
			}
			else
			{
				FireKnife knife = Shop.instance.GetShopItemPrefabOf(7, 2).GetComponent<ThrowWeapon>().projectilePrefab.GetComponent<FireKnife>();
				enemy.AddFireDebuff(knife.fireEffectPrefab, knife.fireEffectDuration, knife.damagePerSec);
				// The extra 0.2 s lets the burn run its whole duration before health is read.
				ScriptRunner.Run("wait " + (knife.fireEffectDuration + 0.2f));
				float burnt = enemy.GetHP();
				// The loss must equal damagePerSec times the duration to two decimals; for example
				// 5 a second over 3 s takes 15.
				Assert.Equal(hp - knife.damagePerSec * knife.fireEffectDuration, burnt, 2);
				Assert.Null(enemy.GetBuffOfType((int)BuffType.FIRE_DEBUFF));
				ScriptRunner.Run("wait 2");
				// Two more seconds without change show the burning stopped along with the buff.
				Assert.Equal(burnt, enemy.GetHP());
			}
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void PremiumItemsOfTheSlotSetTheMultipliersWhenAStageStarts(bool bought)
		{
			// Builds the scene first, so the premium flags for slot 1 can be set before that
			// slot's new game starts a stage.
			ScriptRunner.Run("wait 0.1", new Settings());
			foreach (int id in new[] { SaveData.PREMIUM_GOLDPOUCH, SaveData.PREMIUM_RPOWDER, SaveData.PREMIUM_CRITICAL, SaveData.PREMIUM_BUFF_DROP, SaveData.PREMIUM_BUFF_UP })
				SaveData.SetPremiumItem(1, id, bought);
			ScriptRunner.Run(NewGame + "tap 240 118\n" + Warrior + Easy + "wait 4\n" + No + LeaveShop);   // slot 1
			Constants c = Constants.instance;
			// Every multiplier is 2 when bought and 1 when not, except the ranged cool-down, which
			// becomes 1/2 when bought.
			float x = bought ? 2f : 1f;
			Assert.Equal(new[] { x, 1f / x, x, x, x },
				new[] { c.GetGoldCoinMultiplier(), c.GetRangeWeaponCooltimeMultiplier(), c.GetCriticalMultiplier(), c.GetBuffItemDropRateMultiplier(), c.GetBuffItemDurationMultiplier() });
			// The buff booster doubles a power-up's 10 s.
			Drop(ItemManager.instance.powerupItemPrefab, "wait 15");
			// Fifteen seconds outlasts the plain 10 s but not the doubled 20 s, so only the bought
			// case still shows power 3.
			Assert.Equal(bought ? 3f : 1f, Player.GetPowerUp());
		}

		[Fact]
		public void JumpAttackRisesThenFallsEachForHalfItsTimeAndLandsOnThePlayer()
		{
			ScriptRunner.Run(NewWarriorInShop + LeaveShop, new Settings());
			Vector3 p = Player.GetTransform().position;
			// Placed 2 units to the player's right at the player's height, so the wolf's y can be
			// read relative to the player.
			GameObject wolf = (GameObject)Object.Instantiate(Resources.Load("Character/Wolf2"), p + new Vector3(2, 0, 0), Quaternion.identity);
			wolf.GetComponent<AIPursueAttack>().weight = 0;   // the jump (0.8 s, 1.5 high) is its only strategy
			System.Collections.Generic.List<float> y = new System.Collections.Generic.List<float>();
			// One Engine.Step per frame for 30 frames, recording the height above the player after
			// each.
			for (int i = 0; i < 30; i++) { Engine.Step(); y.Add(wolf.transform.position.y - p.y); }
			// landed is the first frame from the peak onward where the height is back to exactly
			// 0.
			int peak = y.IndexOf(y.Max()), landed = y.FindIndex(peak, h => h == 0);
			Assert.Equal(1.5f, y[peak], 2);                       // the rise reaches the full height,
			Assert.InRange(y[peak - 1], 1.45f, 1.5f);             // without a jump into the fall
			Assert.True(y[1] - y[0] > y[peak - 1] - y[peak - 2]); // the rise slows down
			Assert.True(y[peak] - y[peak + 1] < y[peak + 9] - y[peak + 10]);   // the fall speeds up
			Assert.InRange(landed - peak, 11, 13);                // 0.4 s each way at 30 frames a second
			Assert.Equal(p.x, wolf.transform.position.x, 2);      // the landing, and its hit box, on the player's x
		}
	}
}
