/*
 * Controls the single player character, whose instance is published in a static field on Awake.
 * Owned weapons live in two parallel arrays indexed by product type: 0 to 4 for melee and 5 to 8
 * for thrown. Four slots hold such indices, or -1 when empty. ChangeCurWeapon detaches the old
 * weapon, attaches the new one to the melee or throw bone, and hides the shield while weapon 4 is
 * held. Damage is ignored while the player is inactive, dodging or within invincibleTime of the
 * last hit, and FixedUpdate flashes the body during that window.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class PlayerChar : Character
{
	public static PlayerChar instance;
	
	public GameObject[] weaponPrefabs;
	
	public int armorLevel;
	public int classID;				// Ritter, Barbar, Ninja usw.
	
	public float invincibleTime;
	
	protected Array weaponObjs = new Array();
	protected Array weaponClasses = new Array();
	
	public static int weaponSlotCount = 4;
	/// <summary>
	/// Each entry is a weapon index into weaponObjs, or -1 for an empty slot.
	/// </summary>
	protected int[] weaponSlot = new int[weaponSlotCount];
	/// <summary>
	/// -1 means no weapon is equipped yet.
	/// </summary>
	protected int curWeaponIndex = -1;
	
	protected int keyCount;
	
	protected bool isActive = true;
	
	protected float lastDamageTime;
	protected float prevAttackNotAvailTime;
	
	protected int meleeWeaponCount = 5;	// sum of attack, defense and extra weapon types
	protected int throwWeaponCount = 4;
	/// <summary>
	/// Equals meleeWeaponCount plus throwWeaponCount and sets the array lengths in InitWeapons.
	/// </summary>
	protected int totalWeaponCount = 9;
	
	public PlayerChar() {
		invincibleTime = 2;
	}
	
	public override float GetWeaponCoolTimeBySlot(int slotNum)
	{
		// Expects the slot to hold a weapon index; GetWeaponClassObjBySlot is the variant that
		// returns null for an empty slot.
		int weaponIndex = weaponSlot[slotNum];
		Weapon weapon = (Weapon) weaponClasses[weaponIndex];
		return weapon.GetCoolTimeRate();
	}
	
	public override int GetWeaponSlot(int slotNum)
	{
		return weaponSlot[slotNum];
	}
	
	public override int GetCurWeaponIndex()
	{
		return curWeaponIndex;
	}
	
	public override Weapon GetWeaponClassObjBySlot(int slotNum)
	{
		int weaponIndex = weaponSlot[slotNum];
		return (weaponIndex >= 0 ? (Weapon) weaponClasses[weaponIndex] : null);
	}
	
	public override Weapon GetWeaponClassObj(int typeID)
	{
		return (Weapon) weaponClasses[typeID];
	}
	
	public override void SetWeaponSlot(int slotNum, int weaponIndex)
	{
		// Only owned weapons can be slotted, and a slotted weapon also becomes the current one.
		if (weaponObjs[weaponIndex] == null) return;
		
		weaponSlot[slotNum] = weaponIndex;
		ChangeCurWeapon(weaponIndex);
	}
	
	public override void Activate(bool bActive)
	{
		isActive = bActive;
	}
	
	public override void AddKey(int count)
	{
		keyCount += count;
		GameManager.instance.RefreshKeyIcon();
	}
	
	public override int GetKeyCount()
	{
		return keyCount;
	}
	
	public override void SetKeyCount(int count)
	{
		keyCount = count;
		GameManager.instance.RefreshKeyIcon();
	}
	
	/// <summary>
	/// Steps forward from baseIndex at most count times, wrapping from maxIndex to minIndex, and
	/// returns the first owned index, or baseIndex if none is found. Example: base 4, count 4 and
	/// range 5 to 8 checks 5, 6, 7 and 8.
	/// </summary>
	public override int FindNextWeapon(int baseIndex, int count, int minIndex, int maxIndex)
	{
		int foundIndex = baseIndex;
		for (int i=0; i<count; i++) {
			foundIndex ++;
			if (foundIndex > maxIndex) foundIndex = minIndex;
			if (weaponObjs[foundIndex] != null) {
				return foundIndex;
			}
		}
		return baseIndex;
	}
	
	public override void Attack(int slotNum)
	{
		if (curState != State_Die && weaponSlot[slotNum] >= 0) {
			ChangeCurWeapon(weaponSlot[slotNum]);
			
			// On a successful attack, the slot and the weapon cooldown are passed to GameManager
			// for that slot.
			if (Attack()) GameManager.instance.OnPlayerAttack(slotNum, curWeapon.GetCoolTime());
		}
	}
	
	public override void Heal(float amount)
	{
		base.Heal(amount);
		GameManager.instance.OnHPChanged();
	}
	
	public override void Rebirth(bool invincible)
	{
		HP = maxHP;
		// Puts the player back on the ground at y 0, stopped, with full HP.
		transformObj.position = new Vector3(transformObj.position.x, 0, transformObj.position.z);
		curVelocity = new Vector3(0, 0, 0);
		StateToIdle();
		GameManager.instance.OnHPChanged();
		
		if (invincible) {
			// Setting the last damage time to now starts an invincibility window, with its
			// flashing, as if the player had just been hit.
			lastDamageTime = Time.time;
		}
	}
	
	public override void Awake()
	{
		// Assigned before base.Awake runs.
		instance = this;
		
		base.Awake();
		
		// Set after base.Awake, so this value replaces any minDamage that base.Awake assigns.
		minDamage = 1;
		
		// Init Weapon-Prefabs
		InitWeapons();
		
		// Init Loadout
		weaponSlot[0] = FindNextWeapon(meleeWeaponCount-1, throwWeaponCount, meleeWeaponCount, totalWeaponCount-1);
		// With no thrown weapon the search hands back its melee base index; the slot stays empty.
		if (weaponSlot[0] < meleeWeaponCount) weaponSlot[0] = -1;
		// Slot 1 gets the first owned melee weapon, searching 0 to 4. With none it stays -1, the
		// base index.
		weaponSlot[1] = FindNextWeapon(-1, meleeWeaponCount, 0, meleeWeaponCount-1);
		weaponSlot[2] = weaponSlot[3] = -1;
		
		// If slot 1 is -1, this call returns early and no weapon is attached.
		ChangeCurWeapon(weaponSlot[1]);
		
		Shop.instance.SetShopItemSetIndex(classID);
	}
	
	public override void Start()
	{
		base.Start();
	}
	
	public override void OnStageStart()
	{
		transformObj.position = new Vector3(transformObj.position.x, 0, transformObj.position.z);
		curVelocity = new Vector3(0, 0, 0);
		
		GameManager.instance.RefreshKeyIcon();
	}
	
	public override void InitWeapons()
	{
		// Both arrays are sized to all weapon types, so productType values 0 to 8 index them
		// directly.
		weaponObjs.length = totalWeaponCount;
		weaponClasses.length = totalWeaponCount;
		
		for (int i=0; i<weaponPrefabs.Length; i++) {
			GameObject obj = (GameObject) Instantiate(weaponPrefabs[i]);
			// Owned weapons start hidden; ChangeCurWeapon attaches the one in use.
			obj.SetActiveRecursively(false);
			Weapon wpn = (Weapon) obj.GetComponent(typeof(Weapon));
			wpn.SetOwnerChar (this);
			wpn.SetPrefabOfSelf (weaponPrefabs[i]);
			
			// A later prefab with the same productType takes over that entry.
			weaponObjs [wpn.productType] = obj;
			weaponClasses [wpn.productType] = wpn;
		}
	}
	
	public override int GetProductLevelOfType(int typeID)
	{
		// Type 10 is armor and type 9 is the shield. Lower values are weapon indices, and unowned
		// or unknown types give level 0.
		if (typeID == 10) return armorLevel;
		
		if (typeID == 9) return (curShield == null ? 0 : curShield.productLevel);
		
		if (typeID >= 0 && typeID < weaponObjs.length) {
			GameObject weaponObj = (GameObject) weaponObjs[typeID];
			if (weaponObj) {
				Weapon weapon = (Weapon) weaponObj.GetComponent(typeof(Weapon));
				return weapon.productLevel;
			}
		}
		
		return 0;
	}
	
	public override void TakeWeapon(GameObject prefabToTake, int typeID)
	{
		// Types outside the weapon array are ignored.
		if (typeID < 0 || typeID >= weaponObjs.length) return;
		
		GameObject obj = (GameObject) Instantiate(prefabToTake);
		
		Weapon weapon = (Weapon) obj.GetComponent(typeof(Weapon));
		weapon.SetOwnerChar (this);
		weapon.SetPrefabOfSelf (prefabToTake);
		
		// A weapon of the same type replaces the old one in place. If it is equipped, it is
		// re-attached on the right bone before the old object is destroyed; if not, it is hidden.
		if (weaponObjs[typeID] != null) {
			GameObject oldObj = (GameObject) weaponObjs[typeID];
			Weapon oldWeapon = (Weapon) oldObj.GetComponent(typeof(Weapon));
			
			weaponObjs[typeID] = obj;
			weaponClasses[typeID] = weapon;
			
			if (typeID == curWeaponIndex) {
				curWeapon.DetachFromChar();
				curWeapon = weapon;
				
				if (curWeaponIndex < meleeWeaponCount) curWeapon.AttachToChar (this, weaponBone);
				else curWeapon.AttachToChar (this, throwWeaponBone);
			} else obj.SetActiveRecursively(false);
			
			Destroy(oldObj);
		} else {
			weaponObjs[typeID] = obj;
			weaponClasses[typeID] = weapon;
			obj.SetActiveRecursively(false);
			
			// Equip
			for (int i=0; i<weaponSlotCount; i++) {
				// A new weapon goes into the first empty slot. With all four slots full, it is
				// owned but not slotted.
				if (weaponSlot[i] < 0) {
					weaponSlot[i] = typeID;
					break;
				}
			}
		}
		
		GameManager.instance.OnAttackWeaponChanged();
	}
	
	public override void TakeShield(GameObject prefabToTake)
	{
		DestroyShield();
		
		CreateShield(prefabToTake);
		
		if (curShield) {
			// The shield raises max HP by its heart count and heals by the same amount, so the
			// added hearts start full.
			maxHP += curShield.heartAddCount;
			Heal(curShield.heartAddCount);
		}
		
		// While weapon 4 is held, the shield stays disabled; ChangeCurWeapon enables it again when
		// switching away.
		if (curWeaponIndex == 4) EnableShield(false);	// Dual Use
		GameManager.instance.OnMaxHPChanged();
	}
	
	public override void TakeArmorSuit(GameObject prefabToTake)
	{
		// The suit is read from the prefab's component without instantiating it.
		ArmorSuit suit = (ArmorSuit) prefabToTake.GetComponent(typeof(ArmorSuit));
		
		armorLevel = suit.productLevel;
		
		armor = suit.armor;
		
		// Change Skin
		mainMaterial.mainTexture = suit.suitTexture;
	}
	
	public override bool Damage (float damage, Character attacker, float blowPower, float damageTime)
	{
		if (isActive) {
			// Hits are ignored while dodging or within invincibleTime of the last accepted hit.
			// Example: with invincibleTime 2 and a hit at 10 s, further hits count only after 12
			// s.
			if (curState != State_Dodge && (Time.time - lastDamageTime > invincibleTime)) {
				bool bDamaged = base.Damage(damage, attacker, blowPower, damageTime);
				if (bDamaged) {
					lastDamageTime = Time.time;
					GameManager.instance.OnHPChanged();
					// Only Damage resets the combo; RangeDamage does not.
					GameManager.instance.ResetComboHit();
				}
				
				return bDamaged;
			}
		}
		
		return false;
	}
	
	public override bool RangeDamage (float damage, Character attacker, float blowPower, float damageTime)
	{
		if (isActive) {
			if (curState != State_Dodge && (Time.time - lastDamageTime > invincibleTime)) {
				bool bDamaged = base.RangeDamage(damage, attacker, blowPower, damageTime);
				if (bDamaged) {
					lastDamageTime = Time.time;
					GameManager.instance.OnHPChanged();
				}
				
				return bDamaged;
			}
		}
		return false;
	}
	
	
	public override void FixedUpdate ()
	{
		if (!isActive) return;
		
		base.FixedUpdate();
		
		// Invincible-Twinkle
		if (lastDamageTime != 0) {
			float diffTime = (Time.time - lastDamageTime);
			if (diffTime < invincibleTime && curState != 3) {
				if (twinkleStartTime == 0) {
					// n counts 0.2 s steps since the hit, so the color alternates every 0.2 s:
					// grey from 0 to 0.2 s, white from 0.2 to 0.4 s.
					int n = (int) (diffTime / 0.2f);
					if (n % 2 == 0) {
						mainMaterial.color = new Color(0.5f, 0.5f, 0.5f, 1);
					} else {
						mainMaterial.color = new Color(1, 1, 1, 1);
					}
				}
			} else {
				mainMaterial.color = new Color(1, 1, 1);
				// Resetting to 0 stops the flashing until the next hit.
				lastDamageTime = 0;
			}
		}
	}
	
	
	
	// Event-Funcs
	public override void OnAttackNotAvailable()
	{
		// The warning sound plays at most once per second.
		if (Time.time - prevAttackNotAvailTime > 1.0f) {
			PlayAudioClip(1, Constants.instance.attackNotAvailSound);
			prevAttackNotAvailTime = Time.time;
		}
	}
	
	public override void OnDestroy1() {
		GameManager.instance.OnDied();
	}
	
	
	
	public override void OnFinishStage()
	{
		keyCount = 0;
		
		curVelocity = new Vector3(0, 0, 0);
		StateToIdle();
	}
	
	public override void ChangeCurWeapon(int newWeaponIndex)
	{
		// Re-selecting the current weapon or passing an out-of-range index does nothing, so the -1
		// of an empty slot is ignored.
		if (newWeaponIndex == curWeaponIndex) return;
		if (newWeaponIndex < 0 || newWeaponIndex >= weaponObjs.length) return;
		
		// Dual Use
		if (curWeapon != null) curWeapon.DetachFromChar();
		if (curWeaponIndex == 4) EnableShield(true);
		
		curWeaponIndex = newWeaponIndex;
		
		GameObject curWeaponObj = (GameObject) weaponObjs[curWeaponIndex];
		if (curWeaponObj != null) {
			curWeapon = (Weapon) curWeaponObj.GetComponent(typeof(Weapon));
			// Indices below meleeWeaponCount go to the weapon bone, and thrown weapons go to the
			// throw bone.
			if (curWeaponIndex < meleeWeaponCount) curWeapon.AttachToChar (this, weaponBone);
			else curWeapon.AttachToChar (this, throwWeaponBone);
			
			// Dual Use
			if (curWeaponIndex == 4) EnableShield(false);
		}
	}
	
	public override void OnArrowHit(Projectile projectile)
	{
		Character attacker = projectile.GetAttacker();
		// Any attacker except the player itself can hit, and the spawn states are immune.
		if (attacker && attacker != this && curState != State_SpawnInit && curState != State_SpawnLeap) {
			Weapon ownerWeapon = projectile.GetOwner();
			
			PlayAudioClip(0, ownerWeapon.hitSound);
			
			if (RangeDamage(ownerWeapon.GetAttackDamage(), projectile.GetAttacker(), ownerWeapon.blowPower, ownerWeapon.damageStateTime)) {
				projectile.OnDamage(this);
				if (!projectile.pierce) Destroy(projectile.gameObject);
			} else {
				projectile.OnBlocked(this);
				if (!projectile.pierceOnBlock) Destroy(projectile.gameObject);
			}
		}
	}
}
