using System;
using UnityEngine;


/// <summary>
/// Short-lived effect object that plays a spawn or death animation, creates or removes an enemy at
/// the right moment, then destroys itself.
/// </summary>
[Serializable]
public class SpawnDeathScene : MonoBehaviour {

	//editor
	public float spawnTime;     //spawn after this time
	public float deathTime;
	public AudioClip spawnSound;
	public AudioClip deathSound;
	public AudioSource audioObj;
	
	//local
	protected float startTime;
	protected bool  isSpawnState = false;
	protected bool  isDeathState = false;
	protected EnemyChar enemyCharToSpawn;
	protected EnemyChar enemyCharToRemove;
	protected GameObject gameObj;
	protected Transform  tm;
	
	public virtual void StartSpawn( EnemyChar enemyChar )
	{
		startTime = Time.time;
		isSpawnState = true;
		
		enemyCharToSpawn = enemyChar;
		animation.CrossFade("Spawn", 0.01f);
		
		//play spawn sound
		if (spawnSound && Option.soundON)
		{
			audioObj.clip = spawnSound;
			audioObj.Play();
		}
	}

	public virtual void StartDeath( EnemyChar enemyChar )
	{
		startTime = Time.time;
		
		isDeathState = true;
		enemyCharToRemove = enemyChar;
		animation.CrossFade("Death", 0.01f);
		
		if (deathSound && Option.soundON)
		{
			audioObj.clip = deathSound;
			audioObj.Play();
		}
	}
		
	
	public virtual void Awake()
	{
		gameObj = gameObject;
		tm = transform;
	}

	public virtual void Update()
	{
		// After spawnTime the enemy is created and this effect destroyed at once; Destroy takes
		// effect at frame end, so Spawn runs only once.
		if (isSpawnState && Time.time - startTime >= spawnTime)
		{
			Spawn();
			Destroy(gameObj);
		}
		
		//this state's original purpose is to delay the "destroy" of enemy character 
		//to synchronize with destroy animation 
		if (isDeathState)		
		{
			// The enemy's removal runs on the first frame of the death state and only once; the
			// effect itself lingers until deathTime has passed.
			if (enemyCharToRemove != null)
			{
				enemyCharToRemove.OnDestroy1();   //fix bug to pickable items not spawned in DeathScene
				enemyCharToRemove = null;
			}
			
			if (Time.time - startTime >= deathTime)
				Destroy(gameObj);
		}	
	}

	/// <summary>
	/// The new enemy is built from the template's object and texture at this effect's position,
	/// registered with the manager, and this scene is taken off the manager's spawn list.
	/// </summary>
	public virtual void Spawn()
	{
		//create a new instance of the enemy character
		GameObject obj = (GameObject)Instantiate(enemyCharToSpawn.GetGameObj(), tm.position, tm.rotation);
		EnemyChar enemyChar = (EnemyChar)obj.GetComponent(typeof(EnemyChar));		
		enemyChar.SetTexture(enemyCharToSpawn.GetTexture());
		
		EnemyManager.instance.AddEnemy(enemyChar);
		EnemyManager.instance.RemoveSpawnScene(gameObj);
	}														   
}
