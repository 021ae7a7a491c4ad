/*
 * Drives an enemy character: on Awake it scales speed, HP and power by stage level and game mode,
 * and on Start it instantiates and attaches its weapon and picks an AI strategy. In each physics
 * step the chosen strategy acts before the base character update. The AIStrategy components on the
 * same object share one set of weights, normalized to sum to one and used for a weighted random
 * pick. On death it spawns a bonus item, reports the kill and may spawn a death scene textured
 * like the enemy. Only the player's projectiles can hurt it.
 */
using UnityEngine;

[System.Serializable]
public class EnemyChar : Character
{
	public float minDist;
	public float attackRange;
	
	public GameObject weaponPrefab;
	protected GameObject weaponInstance;
	
	public GameObject spawnScene;
	public GameObject deathScene;
	
	public float spawnDist;				// distance to player for spawn
	public float spawnDistVariation;
	public float jumpSpawnRate;			// higher? jump out! | whole char leaps from spawn scene
	
	public float maxSpeedIncrement;
	public float maxSpeedLogBase;
	public float maxHPIncrement;
	
	public float armorIncrement;
	public float powerIncrement;
	
	// AI
	[HideInInspector] public AIStrategy [] aiArray;
	protected AIStrategy curAIStrategy;
	
	// Bat
	protected BatEffect batEffect;
	
	/// <summary>
	/// Defaults for spawn spacing and the log base used in speed scaling; Unity's serialized
	/// inspector values replace them when the object loads.
	/// </summary>
	public EnemyChar() {
		spawnDist = 3;
		spawnDistVariation = 3;
		maxSpeedLogBase = 10;
	}
	
	public override BatEffect GetBatEffect()
	{
		return batEffect;
	}
	
	public override void SetBatEffect(BatEffect batEff)
	{
		batEffect = batEff;
	}
	
	public override AIStrategy GetCurAI()
	{
		return curAIStrategy;
	}
	
	public override void ApplyStageBalancing()
	{
		int gameMode = GameManager.instance.GetGameMode().GetBalancingValue();
		int stageLevel = GameManager.instance.stageLevel;
		// Clamping to 1 makes every log term zero at the first stage instead of negative or
		// undefined.
		if (stageLevel < 1) stageLevel = 1;
		
		// Speed
		float oldMaxSpeed = maxSpeed;
		// Example with base 10: stage 10 adds 1/3 to maxSpeed, and stage 100 adds 2/3.
		maxSpeed += Mathf.Log(stageLevel, maxSpeedLogBase) * 1 / 3;
		
		// Acceleration and walk animation are scaled by the same ratio as maxSpeed, so the enemy
		// reaches top speed in the same time and its steps match its pace.
		moveAccel *= maxSpeed / oldMaxSpeed;
		moveAnimSpeed *= maxSpeed / oldMaxSpeed;
		
		// MaxHP
		maxHP += Mathf.Log(stageLevel, 10) * 10 + gameMode * maxHPIncrement;
		// Example: stage 100 adds 20 HP plus gameMode times maxHPIncrement. The floor keeps a
		// negative increment from leaving the enemy with less than 1 HP.
		if (maxHP < 1) maxHP = 1;
		HP = maxHP;
		
		// Power
		powerUp += Mathf.Log(stageLevel, 10) * 10 + gameMode * powerIncrement;
		if (powerUp < 1) powerUp = 1;
	}
	
	public override void Awake ()
	{
		base.Awake();
		
		// Runs once when the enemy is created, so balancing uses the stage level current at that
		// moment.
		ApplyStageBalancing();
	}
	
	public override void Start ()
	{
		base.Start();
		
		// Weapon
		weaponInstance = (GameObject) Instantiate(weaponPrefab);
		curWeapon = (Weapon) weaponInstance.GetComponent(typeof(Weapon));
		curWeapon.SetOwnerChar (this);
		curWeapon.SetPrefabOfSelf (weaponPrefab);
		curWeapon.AttachToChar (this, weaponBone);
		
		// AI
		InitAI();
	}
	
	public override void FixedUpdate ()
	{
		// The AI acts before the base update in each physics step.
		UpdateAI();
		
		base.FixedUpdate();
	}
	
	public override bool Damage (float damage, Character attacker, float blowPower, float damageTime)
	{
		// Hits on a dying enemy are ignored, and each accepted hit is reported for the combo
		// count.
		if (curState != State_Die) {
			bool bDamaged = base.Damage(damage, attacker, blowPower, damageTime);
			if (bDamaged) GameManager.instance.CheckComboHit();
			
			return bDamaged;
		}
		
		return false;
	}
	
	// AI
	public override void InitAI()
	{
		aiArray = GetComponents<AIStrategy>();
		for (int i=0; i<aiArray.Length; i++) aiArray[i].SetTargetChar (this);
		
		// Weights must be normalized before the pick, because RandomSelectAIStrategy compares them
		// against a random value in [0,1].
		ReCalcAIWeights();
		RandomSelectAIStrategy();
	}
	
	public override void ReCalcAIWeights()
	{
		// EnemyChar-AI
		float totalWeight = 0;
		for (int i=0; i<aiArray.Length; i++) totalWeight += aiArray[i].weight;
		// Example: weights 2, 1, 1 become 0.5, 0.25, 0.25. Calling this again leaves normalized
		// weights unchanged.
		for (int i=0; i<aiArray.Length; i++) aiArray[i].weight = aiArray[i].weight / totalWeight;
	}
	
	public override void RandomSelectAIStrategy()
	{
		// Roulette pick: with weights 0.2, 0.5, 0.3 and select 0.6, the first check fails and
		// leaves 0.4, which fits within 0.5, so the second strategy is chosen. Picking the running
		// strategy again ends it and restarts it.
		float select = Random.value;
		for (int i=0; i<aiArray.Length; i++) {
			if (select <= aiArray[i].weight) {
				if (curAIStrategy) curAIStrategy.EndAI();
				curAIStrategy = aiArray[i];
				curAIStrategy.StartAI();
				
				break;
			}
			
			select -= aiArray[i].weight;
		}
	}
	
	public override void UpdateAI()
	{
		// Strategies run only while the state value is at or below State_AttackStand.
		if (curAIStrategy && curState <= State_AttackStand) curAIStrategy.UpdateAI();
	}
	
	public override void EnableAI(bool bEnable)
	{
		if (bEnable) RandomSelectAIStrategy();
		else curAIStrategy = null;
	}
	
	// OnDeath
	public override void StateToDeath()
	{
		base.StateToDeath();
		
		// Spawn Bonus Item
		Vector3 itemPos = transformObj.position;
		// The item appears at half the enemy's height, with a fixed z of -0.5.
		itemPos.y += boundHeight * 0.5f;
		itemPos.z = -0.5f;
		
		GameManager.instance.SpawnItem(itemPos);
		GameManager.instance.OnMobIsKilled(this);
		
		if (deathScene != null) {
			GameObject deathInstance = (GameObject) Instantiate(deathScene, transformObj.position, transformObj.rotation);
			deathInstance.transform.localScale = transformObj.localScale;
			// Each direct child renderer of the death scene gets the enemy's texture, so its
			// pieces match this enemy's skin.
			foreach (Transform t in deathInstance.transform) {
				Renderer r = t.renderer;
				if (r != null) r.material.mainTexture = texture;
			}
			
			SpawnDeathScene dsc = (SpawnDeathScene) deathInstance.GetComponent(typeof(SpawnDeathScene));
			if (dsc) dsc.StartDeath(this);
		}
	}
	
	public override void OnDestroy1()
	{
		// Unregisters from EnemyManager before the object is destroyed.
		EnemyManager.instance.RemoveEnemy(this);
		Destroy(gameObject);
	}
	
	
	public override void OnArrowHit(Projectile projectile)
	{
		Character attacker = projectile.GetAttacker();
		// Only the player's projectiles count, and the enemy cannot be hit during either spawn
		// state.
		if (attacker == PlayerChar.instance && curState != State_SpawnInit && curState != State_SpawnLeap) {
			Weapon ownerWeapon = projectile.GetOwner();
			
			PlayAudioClip(0, ownerWeapon.hitSound);
			
			// A projectile that deals damage is destroyed unless it pierces. A blocked projectile
			// is destroyed unless pierceOnBlock is set.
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
