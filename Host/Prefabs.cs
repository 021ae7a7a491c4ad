// The prefabs the scene binds and the code loads by path, in their plainest working form: only the
// children, components and fields the code reads. Art and sound are the engine's blank placeholders.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	public static class Prefabs
	{
		public const float StageMinX = 0, StageMaxX = 16, ShopMinX = 0, ShopMaxX = 26;
		public const int GemTypes = 4;
		/// <summary>
		/// Levels is also the stride of each ShopItems list: an item sits at type * Levels + level
		/// - 1, so type 7 at level 1 is index 21 and the armor at level 3 is index 32.
		/// </summary>
		public const int Levels = 3;

		/// <summary>The shop's products per class (0 warrior, 1 vampire): weapons 0-8, shield 9, armor 10.</summary>
		public static List<GameObject>[] ShopItems;

		/// <summary>
		/// Every character's Animation gets exactly these clip names; the AI setups below play
		/// "Move", "Cast", "JumpLoop" and "JumpEnd" by name, so those names must stay in this list.
		/// </summary>
		static readonly string[] CharClips = { "Idle", "Move", "Attack", "Damage", "Death", "Spawn", "PreSpawn", "Cast", "JumpLoop", "JumpEnd" };

		/// <summary>Builds every prefab of the scene and registers the ones loaded by path.</summary>
		public static void Build()
		{
			// The root list is emptied first, so roots from an earlier Build that were never
			// sealed are no longer handed to Seal.
			_roots.Clear();
			// The shop items must be built before the players, since Player takes its starting
			// weapons out of these lists through Find; each class gets 11 types times 3 levels, 33
			// items.
			ShopItems = new List<GameObject>[] { new List<GameObject>(), new List<GameObject>() };
			for (int c = 0; c < 2; c++)
				for (int type = 0; type <= 10; type++)
					for (int level = 1; level <= Levels; level++)
						ShopItems[c].Add(ShopItem(c, type, level));

			// Find(0, 0, 1) is Sword1 and Find(0, 7, 1) is Dagger1 (index 21); for the vampire,
			// Find(1, 0, 1) is Damascus1 and Find(1, 5, 1) is Bats1 (index 15).
			Resources.Register("Character/Class_Warrior", Player("Class_Warrior", 0, Find(0, 0, 1), Find(0, 7, 1)));
			Resources.Register("Character/Class_Vampire", Player("Class_Vampire", 1, Find(1, 0, 1), Find(1, 5, 1)));

			// One spawn scene object is shared by every skeleton, while each skeleton gets a death
			// scene of its own from a separate SpawnDeath call.
			GameObject spawnScene = SpawnDeath("SkeletonSpawnScene");
			{ GameObject e = Enemy("Goblin_BalanceType_0", 20, 1f, Melee("GoblinSword", 6, 1.2f, 1f), null, null, 0.3f); Pursue(e, 2); Keep(e, 1, 1.5f, 3f); Register(e); }
			{ GameObject e = Enemy("Goblin_DefenseType_1", 25, 1f, Melee("GoblinMace", 6, 1.4f, 1f), null, null, 0.3f, true); Pursue(e, 1); Register(e); }
			{ GameObject e = Enemy("Goblin_RangeType_0", 15, 1f, Thrower("GoblinBow", 5, 2f, Projectile<Arrow>("GoblinArrow")), null, null, 0.3f, false, 2f, 4f); Pursue(e, 1); Keep(e, 1, 2.5f, 4f); Register(e); }
			{ GameObject e = Enemy("Goblin_SpeedType_0", 15, 1f, Melee("GoblinDagger", 4, 0.8f, 0.8f), null, null, 0.3f); Rush(e, 2); Pursue(e, 1); Register(e); }
			{ GameObject e = Enemy("Goblin_GiantType_0", 40, 1.5f, Melee("GoblinClub", 10, 2f, 1.4f), null, null, 0f); Pursue(e, 2); CastPower(e, 1); Register(e); }
			{ GameObject e = Enemy("Skeleton", 20, 1f, Melee("SkeletonSword", 6, 1.2f, 1f), spawnScene, SpawnDeath("SkeletonDeathScene"), 0f); Pursue(e, 1); Register(e); }
			{ GameObject e = Enemy("Skeleton_Crazy", 20, 1f, Melee("SkeletonAxe", 7, 1.2f, 1f), spawnScene, SpawnDeath("SkeletonDeathScene"), 0f); Fake(e, 1); Pursue(e, 1); Register(e); }
			{ GameObject e = Enemy("Skeleton_Warrior", 25, 1f, Melee("SkeletonBlade", 7, 1.2f, 1f), spawnScene, SpawnDeath("SkeletonDeathScene"), 0f, true); Pursue(e, 1); Register(e); }
			{ GameObject e = Enemy("Skeleton_Chieften", 30, 1.2f, Melee("SkeletonMace", 8, 1.5f, 1.2f), spawnScene, SpawnDeath("SkeletonDeathScene"), 0f); Pursue(e, 2); CastArmor(e, 1); Register(e); }
			{ GameObject e = Enemy("Skeleton_Pirate", 20, 1f, Thrower("PirateBomb", 8, 3f, Projectile<Bomb>("PirateBombBall")), spawnScene, SpawnDeath("SkeletonDeathScene"), 0f, false, 2f, 4f); Pursue(e, 1); Keep(e, 1, 2.5f, 4f); Register(e); }
			{ GameObject e = Enemy("Wolf1", 15, 1f, Melee("WolfBite", 5, 0.8f, 0.8f), null, null, 0.5f); Rush(e, 2); Pursue(e, 1); Register(e); }
			{ GameObject e = Enemy("Wolf2", 18, 1f, Melee("WolfClaw", 6, 1f, 0.9f), null, null, 0.5f); Jump(e, 1); Pursue(e, 1); Register(e); }
			{ GameObject e = Enemy("Wolf3", 25, 1.2f, Melee("WolfFang", 8, 1f, 1f), null, null, 0.5f); Opposite(e, 1); Rush(e, 1); Register(e); }
			{ GameObject e = Enemy("Franken1", 40, 1.3f, Melee("FrankenFist", 10, 1.8f, 1.2f), null, null, 0f); Pursue(e, 1); Register(e); }
			{ GameObject e = Enemy("Franken2", 50, 1.5f, Melee("FrankenHammer", 12, 2f, 1.4f), null, null, 0f); Pursue(e, 2); CastPower(e, 1); Register(e); }

			// Backgrounds are registered under "Prefab/" paths, not "Character/" ones.
			Resources.Register("Prefab/Background_Goblin", Background("Background_Goblin"));
			Resources.Register("Prefab/Background_Skeleton", Background("Background_Skeleton"));
			Resources.Register("Prefab/Background_Shop", Background("Background_Shop"));
		}

		// ---- building blocks ----

		/// <summary>A prefab object (not live in the scene; Instantiate gives live copies).</summary>
		public static GameObject New(string name, GameObject parent = null)
		{
			// With no parent, the object is a root and goes into _roots for Seal; a child is only
			// reached through its root.
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.parent = parent.transform;
			else _roots.Add(go);
			return go;
		}

		static List<GameObject> _roots = new List<GameObject>();

		/// <summary>Takes every prefab built so far out of the scene (before the next frame wakes it).</summary>
		public static void Seal()
		{
			// The list is emptied afterwards, so a later Seal touches only objects built since
			// this one.
			foreach (GameObject go in _roots) Engine.MakePrefab(go);
			_roots.Clear();
		}

		public static AudioClip Clip(string path) { return (AudioClip)Resources.Load(path, typeof(AudioClip)); }

		public static Texture Tex(string path) { return (Texture)Resources.Load(path, typeof(Texture2D)); }

		public static Animation Clips(GameObject go, params string[] names)
		{
			// An Animation already on the object is reused, so calling Clips twice adds clips to
			// one component instead of adding a second one.
			Animation anim = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
			foreach (string n in names) anim.AddClip(new AnimationClip(n, 1f), n);
			return anim;
		}

		static GameObject Renderer(string name, GameObject parent)
		{
			GameObject go = New(name, parent);
			AddRenderer(go);
			return go;
		}

		/// <summary>A mesh renderer with its own blank material.</summary>
		public static MeshRenderer AddRenderer(GameObject go)
		{
			MeshRenderer r = go.AddComponent<MeshRenderer>();
			// Each renderer gets a new Material named after its object, so no two objects built
			// here share a material.
			r.sharedMaterial = new Material();
			r.sharedMaterial.name = go.name;
			return r;
		}

		static TextMesh Text(string name, GameObject parent, string text)
		{
			TextMesh tm = New(name, parent).AddComponent<TextMesh>();
			tm.text = text;
			return tm;
		}

		/// <summary>A short-lived effect that removes itself.</summary>
		public static GameObject Effect(string name, float life)
		{
			GameObject go = New(name);
			AddRenderer(go);
			EffectDestroy d = go.AddComponent<EffectDestroy>();
			// Both times take the same life, so the effect stays visible until it is removed.
			d.visibleTime = life;
			d.destroyTime = life;
			return go;
		}

		// ---- characters ----

		static T Character<T>(string name, float hp, float scale, out GameObject go) where T : Character
		{
			// The returned component is typed, while the out parameter gives the caller the object
			// itself for registering or returning.
			go = New(name);
			go.transform.localScale = new Vector3(scale, scale, scale);
			BoxCollider box = go.AddComponent<BoxCollider>();
			// With center 0.6 and height 1.2 the box spans 0 to 1.2 in local height, so its bottom
			// sits at the object's origin; localScale then scales it with the character.
			box.center = new Vector3(0, 0.6f, 0);
			box.size = new Vector3(0.6f, 1.2f, 0.6f);
			Clips(go, CharClips);
			Renderer("Body", go);
			New("WeaponBone", go);
			New("ThrowBone", go);
			New("ShieldBone", go);
			New("EffectPos", go);
			T c = go.AddComponent<T>();
			c.maxHP = hp;
			// These fields hold child names, not references, so renaming a child made just above
			// also means changing the matching string here.
			c.weaponBone = "WeaponBone";
			c.throwWeaponBone = "ThrowBone";
			c.shieldBone = "ShieldBone";
			c.materialObject = "Body";
			// Three separate AudioSources are added, each its own component on the same object.
			c.audioObjs = new AudioSource[] { go.AddComponent<AudioSource>(), go.AddComponent<AudioSource>(), go.AddComponent<AudioSource>() };
			c.deathSound = Clip("Sound/Death");
			return c;
		}

		static GameObject Player(string name, int classID, params GameObject[] weapons)
		{
			GameObject go;
			// Every player starts at 50 HP and scale 1; only the class ID and the two weapons
			// differ.
			PlayerChar p = Character<PlayerChar>(name, 50, 1f, out go);
			p.classID = classID;
			p.weaponPrefabs = weapons;
			p.moveAccel = 20;
			p.maxSpeed = 3;
			p.invincibleTime = 2;
			return go;
		}

		/// <summary>
		/// Ranged enemies pass minDist 2 and attackRange 4 instead of the 0.6 and 1 defaults, so
		/// they stop farther off than melee ones.
		/// </summary>
		static GameObject Enemy(string name, float hp, float scale, GameObject weapon, GameObject spawn, GameObject death, float jumpSpawnRate,
			bool shield = false, float minDist = 0.6f, float attackRange = 1f)
		{
			GameObject go;
			EnemyChar e = Character<EnemyChar>(name, hp, scale, out go);
			e.moveAccel = 8;
			e.maxSpeed = 1.5f;
			e.minDist = minDist;
			e.attackRange = attackRange;
			e.weaponPrefab = weapon;
			e.spawnScene = spawn;
			e.deathScene = death;
			e.jumpSpawnRate = jumpSpawnRate;
			e.maxHPIncrement = 2;
			e.powerIncrement = 0.05f;
			// Each shielded enemy gets its own EnemyShield object, a separate root, not one shared
			// shield.
			if (shield) e.shieldPrefab = ShieldOf("EnemyShield");
			return go;
		}

		static void Register(GameObject enemy)
		{
			// The object's name becomes its load path, so the name given to Enemy is what a load
			// of "Character/<name>" must use.
			Resources.Register("Character/" + enemy.name, enemy);
		}

		static T AI<T>(GameObject enemy, float weight) where T : AIStrategy
		{
			// Strategies pile up as separate components on one enemy, each with its weight;
			// Goblin_BalanceType_0 gets pursue at 2 and keep-distance at 1.
			T s = enemy.AddComponent<T>();
			s.weight = weight;
			return s;
		}

		static void Pursue(GameObject e, float w) { AIPursueAttack a = AI<AIPursueAttack>(e, w); a.duration = 2f; }
		static void Keep(GameObject e, float w, float min, float max) { AIKeepDistance a = AI<AIKeepDistance>(e, w); a.minDist = min; a.maxDist = max; a.duration = 2f; }
		static void Rush(GameObject e, float w) { AIRushAttack a = AI<AIRushAttack>(e, w); a.rushableDist = 3; a.rushSpeedUp = 2; a.rushAnim = "Move"; a.rushAnimSpeed = 2; }
		static void Fake(GameObject e, float w) { AIFakeAttack a = AI<AIFakeAttack>(e, w); a.rushDist = 1.5f; a.fleeDist = 3; a.speedUp = 1.5f; a.moveAnim = "Move"; a.moveAnimSpeed = 1.5f; }
		static void Opposite(GameObject e, float w) { AIMoveToOpposite a = AI<AIMoveToOpposite>(e, w); a.moveDist = 4; a.speedUp = 1.5f; a.moveAnim = "Move"; a.moveAnimSpeed = 1.5f; }
		static void CastPower(GameObject e, float w) { AICastPowerUp a = AI<AICastPowerUp>(e, w); a.powerUp = 1.5f; a.affectTime = 5; a.affectDuration = 5; a.anim = "Cast"; a.animSpeed = 1; a.scaleUp = 1.2f; }
		static void CastArmor(GameObject e, float w) { AICastArmorUp a = AI<AICastArmorUp>(e, w); a.armorUp = 3; a.affectTime = 5; a.anim = "Cast"; a.animSpeed = 1; }
		static void Jump(GameObject e, float w)
		{
			AIJumpAttack a = AI<AIJumpAttack>(e, w);
			a.jumpableDist = 3; a.jumpRiseDist = 1.5f; a.jumpDuration = 0.8f;
			a.jumpAnimLoop = "JumpLoop"; a.jumpAnimEnd = "JumpEnd";
			a.damageMultiplier = 1.5f; a.attackBound = new Vector2(1, 1); a.blowPower = 8; a.damageStateTime = 0.5f;
		}

		static GameObject SpawnDeath(string name)
		{
			// The spawn and death clips sit next to one renderer child named "Bones".
			GameObject go = New(name);
			Clips(go, "Spawn", "Death");
			Renderer("Bones", go);
			SpawnDeathScene s = go.AddComponent<SpawnDeathScene>();
			s.spawnTime = 1f;
			s.deathTime = 1f;
			s.audioObj = go.AddComponent<AudioSource>();
			s.spawnSound = Clip("Sound/Spawn");
			s.deathSound = Clip("Sound/BoneDeath");
			return go;
		}

		// ---- weapons and shop items ----

		static void Stats(Weapon w, float damage, float cool)
		{
			w.attackDamage = damage;
			w.attackCoolTime = cool;
			// An attack never lasts longer than its cooldown or 0.5 s: a cooldown of 0.3 gives
			// 0.3, one of 2 gives 0.5.
			w.attackDuration = Mathf.Min(0.5f, cool);
			w.attackSound = Clip("Sound/Attack");
			w.hitSound = Clip("Sound/Hit");
		}

		static GameObject Melee(string name, float damage, float cool, float width)
		{
			// With a null parent the weapon is a root of its own, sealed on its own, not a child
			// of whoever wields it.
			GameObject go = Renderer(name, null);
			MeleeWeapon w = go.AddComponent<MeleeWeapon>();
			Stats(w, damage, cool);
			w.attackRangeWidth = width;
			return go;
		}

		static GameObject Thrower(string name, float damage, float cool, GameObject projectile)
		{
			GameObject go = Renderer(name, null);
			ThrowWeapon w = go.AddComponent<ThrowWeapon>();
			Stats(w, damage, cool);
			w.projectilePrefab = projectile;
			// Throws go forward along X with a slight upward share, at power 8.
			w.throwDir = new Vector3(1, 0.2f, 0);
			w.throwPower = 8;
			w.throwOffset = new Vector2(0.3f, 0.3f);
			return go;
		}

		static GameObject Projectile<T>(string name) where T : Projectile
		{
			GameObject go = Renderer(name, null);
			go.AddComponent<Rigidbody>();
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = new Vector3(0.4f, 0.2f, 1f);
			T p = go.AddComponent<T>();
			// Only bombs skip turning with their velocity; each as-cast below is null for other
			// types, so only the matching block runs.
			p.rotateOnVelocity = typeof(T) != typeof(Bomb);
			Bomb b = p as Bomb;
			// Every bomb projectile gets its own Explosion effect, a new root each time.
			if (b != null) { b.explosionTime = 1.5f; b.explosionRange = 1.5f; b.explosionEffectPrefab = Effect("Explosion", 0.5f); }
			IceAxe ice = p as IceAxe;
			if (ice != null) { ice.iceEffectPrefab = IceEffectPrefab(); ice.iceEffectDuration = 2; }
			FireKnife fire = p as FireKnife;
			if (fire != null) { fire.fireEffectPrefab = Renderer("FireEffect", null); fire.fireEffectDuration = 3; fire.damagePerSec = 2; }
			return go;
		}

		static GameObject IceEffectPrefab()
		{
			GameObject go = Renderer("IceEffect", null);
			IceEffect e = go.AddComponent<IceEffect>();
			e.visibleAnimEndTime = 0.3f; e.visibilityEnd = 1;
			return go;
		}

		static GameObject ShieldOf(string name)
		{
			GameObject go = Renderer(name, null);
			Shield s = go.AddComponent<Shield>();
			s.knockBackForce = 2;
			s.heartAddCount = 10;
			s.blockSound = Clip("Sound/Block");
			return go;
		}

		static readonly string[][] ItemNames = {
			new[] { "Sword", "Axe", "Mace", "Katana", "DragonSlayer", "Javelin", "HandAxe", "Dagger", "Bomb", "Shield", "Armor" },
			new[] { "Damascus", "Whip", "Musket", "Crossbow", "Berserk", "Bats", "BloodSucking", "Fear", "Meteo", "Shield", "Costume" } };

		static GameObject ShopItem(int c, int type, int level)
		{
			// For example "Sword" and level 2 give "Sword2"; k grows by half per level: 1 at level
			// 1, 1.5 at level 2, 2 at level 3.
			string name = ItemNames[c][type] + level;
			float k = 1 + 0.5f * (level - 1);
			GameObject go;
			if (type == 9) go = ShieldOf(name);
			else if (type == 10)
			{
				go = Renderer(name, null);
				ArmorSuit a = go.AddComponent<ArmorSuit>();
				a.armor = level;
				a.suitTexture = Tex("Texture/" + name);
			}
			else go = Weapon(c, type, name, k, level);
			ShopItem item = go.GetComponent<ShopItem>();
			item.productType = type;
			item.productLevel = level;
			// Price per level: types 0 to 4 cost 200, 5 to 8 cost 250, the shield 150 and the
			// armor 200; type 6 at level 3 costs 250 * 3 = 750.
			item.price = (type < 5 ? 200 : type < 9 ? 250 : type == 9 ? 150 : 200) * level;
			// X is the type, Y the row of class and level: the vampire at level 2 gives row 1 * 3
			// + 1 = 4.
			item.iconIndex = new Vector2(type, c * Levels + level - 1);
			return go;
		}

		static GameObject Weapon(int c, int type, string name, float k, int level)
		{
			if (c == 0)
			{
				// Warrior damage is the base times k, so Sword at level 3 deals 10 * 2 = 20;
				// HandAxe and Dagger change projectile kind above level 1.
				switch (type)
				{
					case 0: return Melee(name, 10 * k, 0.5f, 1.2f);
					case 1: { GameObject g = Melee(name, 12 * k, 0.6f, 1f); g.GetComponent<Weapon>().criticalPercentage = 0.3f; return g; }
					case 2: { GameObject g = Melee(name, 12 * k, 0.6f, 1f); g.GetComponent<Weapon>().blowPower = 14; return g; }
					case 3: return Melee(name, 7 * k, 0.3f, 1f);
					case 4: return Melee(name, 25 * k, 0.8f, 1.8f);
					// Piercing is set on the Projectile component of the projectile object this
					// weapon throws, not on the weapon.
					case 5: { GameObject g = Thrower(name, 12 * k, 1f, Projectile<Arrow>(name + "Projectile")); g.GetComponent<ThrowWeapon>().projectilePrefab.GetComponent<Projectile>().pierce = true; return g; }
					case 6: return Thrower(name, 14 * k, 1.2f, level > 1 ? Projectile<IceAxe>(name + "Projectile") : Projectile<SpinningProjectile>(name + "Projectile"));
					case 7: return Thrower(name, 6 * k, 0.6f, level > 1 ? Projectile<FireKnife>(name + "Projectile") : Projectile<Arrow>(name + "Projectile"));
					// The default also covers type 8, the bomb thrower.
					default: return Thrower(name, 20 * k, 2f, Projectile<Bomb>(name + "Projectile"));
				}
			}
			// Vampire items: types 4 to 7 are spells built on Stats with damage 0, so their second
			// number acts only as the cooldown.
			switch (type)
			{
				case 0: return Melee(name, 7 * k, 0.3f, 1f);
				case 1: { GameObject g = Melee(name, 10 * k, 0.6f, 1.6f); g.GetComponent<Weapon>().criticalPercentage = 0.3f; return g; }
				case 2: return Thrower(name, 16 * k, 1.5f, Projectile<Arrow>(name + "Projectile"));
				case 3: { GameObject g = Thrower(name, 12 * k, 1f, Projectile<Arrow>(name + "Projectile")); g.GetComponent<ThrowWeapon>().projectilePrefab.GetComponent<Projectile>().pierce = true; return g; }
				case 4:
				{
					GameObject g = Renderer(name, null);
					BerserkMagic m = g.AddComponent<BerserkMagic>();
					Stats(m, 0, 15);
					m.buffEffectPrefab = Renderer("BerserkEffect", null); m.effectAttachPos = "EffectPos";
					// powerUp is 1 + k: 2 at level 1, 2.5 at level 2, 3 at level 3.
					m.speedUp = 1.5f; m.powerUp = 1 + k; m.duration = 8;
					return g;
				}
				case 5:
				{
					GameObject g = Renderer(name, null);
					SpawnBatsMagic m = g.AddComponent<SpawnBatsMagic>();
					Stats(m, 0, 6);
					// batCount is 1 + level, 2 to 4 bats; each spell builds its own Bat object.
					m.batCount = 1 + level; m.batPrefab = Bat(); m.spawnOffsetY = 1; m.spawnRange = 0.5f;
					return g;
				}
				case 6:
				{
					GameObject g = Renderer(name, null);
					BloodSuckingMagic m = g.AddComponent<BloodSuckingMagic>();
					Stats(m, 0, 15);
					m.buffEffectPrefab = Renderer("BloodSuckingEffect", null); m.effectAttachPos1 = "WeaponBone"; m.effectAttachPos2 = "ShieldBone";
					// hpRecover is 2k: 2, 3 and 4 for levels 1 to 3.
					m.hpRecover = 2 * k; m.duration = 10;
					return g;
				}
				case 7:
				{
					GameObject g = Renderer(name, null);
					FearMagic m = g.AddComponent<FearMagic>();
					Stats(m, 0, 10);
					// Fear reaches 2 + level targets within range 4, so 3 at level 1 and 5 at
					// level 3.
					m._affectRange = 4; m._affectCount = 2 + level; m._effectPrefab = Renderer("FearEffect", null); m._effectPos = "EffectPos";
					m._speedUpValue = 1.5f; m._duration = 4;
					return g;
				}
				default: return Thrower(name, 20 * k, 2f, Projectile<Bomb>(name + "Projectile"));
			}
		}

		static GameObject Bat()
		{
			GameObject go = Renderer("Bat", null);
			BatEffect b = go.AddComponent<BatEffect>();
			b.damage = 5; b.blowPower = 2; b.damageTime = 0.2f;
			b.duration = 5; b.damageDuration = 5; b.damagePeriod = 0.5f; b.movingDuration = 0.5f; b.searchRange = 5;
			b.batOffset = new Vector3(0, 1, -0.5f);
			b.hitSound = Clip("Sound/BatHit");
			return go;
		}

		static GameObject Find(int c, int type, int level)
		{
			// Level is 1-based, so level 1 maps to the first slot of its type: Find(1, 5, 1) reads
			// index 15.
			return ShopItems[c][type * Levels + level - 1];
		}

		// ---- items, shop, scenes ----

		public static GameObject Item<T>(string name) where T : Item
		{
			GameObject go = Renderer(name, null);
			T item = go.AddComponent<T>();
			item.boundWidth = 0.4f;
			item.boundHeight = 0.4f;
			// The sound path follows the item's name, so each item type looks up "Sound/" plus its
			// own name.
			item.itemEffectSound = Clip("Sound/" + name);
			return go;
		}

		public static GameObject ProductIcon(string name, string emptyText)
		{
			GameObject go = New(name);
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.size = new Vector3(1f, 1f, 0.2f);
			Renderer("Icon", go);
			Text("Price", go, "");
			Text("Text", go, emptyText);
			Text("Level", go, "");
			// The node-name fields below must match the child names made above; the text children
			// start empty except Text, which shows emptyText.
			ProductIcon p = go.AddComponent<ProductIcon>();
			p.iconSize = new Vector2(0.0625f, 0.0625f);
			p.iconNodeName = "Icon";
			p.priceNodeName = "Price";
			p.textNodeName = "Text";
			p.levelNodeName = "Level";
			return go;
		}

		public static GameObject VampirismBlood()
		{
			GameObject go = Renderer("VampirismBlood", null);
			VampirismBloodEffect v = go.AddComponent<VampirismBloodEffect>();
			v._movingDuration = 0.5f;
			v._spawnRange = 0.5f;
			return go;
		}

		static GameObject Background(string name)
		{
			GameObject go = New(name);
			Renderer("Plane", go);
			return go;
		}

		/// <summary>The died scene: the effect with its plane, life numbers, game-over text and character.</summary>
		public static GameObject DiedScene()
		{
			GameObject go = New("DiedScene");
			GameObject effect = New("DiedEffect", go);
			Renderer("Plane01", effect);
			Text("game over", effect, "GAME OVER");
			// Children named "1" to "4" each carry their own life text, for example "3 LIFE LEFT";
			// the whole scene is destroyed after 6.
			for (int i = 1; i <= 4; i++) Text(i.ToString(), effect, i + " LIFE LEFT");
			Renderer("cha", effect);
			go.AddComponent<DestroyAfterTime>().destroyTime = 6;
			return go;
		}

		/// <summary>The stage text effect, whose text GameManager sets through its path.</summary>
		public static GameObject TextEffect()
		{
			GameObject go = New("StageScene");
			GameObject anim = New("TextEffect", go);
			Clips(anim, "Play");
			// The text sits at TextEffect/Dummy01/Dummy04/text/Text; any change to this chain of
			// names breaks the path GameManager uses.
			Text("Text", New("text", New("Dummy04", New("Dummy01", anim))), "");
			DestroyAfterTime d = go.AddComponent<DestroyAfterTime>();
			d.destroyTime = 3;
			return go;
		}

		public static GameObject RankingItem()
		{
			GameObject go = New("RankingItem");
			// Each TextMesh and renderer field points at a child made here, so the item needs no
			// lookup by name.
			RankingItem r = go.AddComponent<RankingItem>();
			go.AddComponent<UIListItemContainer>();
			r._rankTextMesh = Text("Rank", go, "");
			r._nameTextMesh = Text("Name", go, "");
			r._lastestScoreTextMesh = Text("Score", go, "");
			r._pictureMeshRenderer = Renderer("Picture", go).GetComponent<MeshRenderer>();
			r._mePackedSprite = New("Me", go).AddComponent<PackedSprite>();
			return go;
		}
	}
}
