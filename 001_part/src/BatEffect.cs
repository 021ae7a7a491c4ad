/*
 * Drives a bat that hovers near the player, then latches onto a nearby enemy and damages it
 * periodically. Without a target, Update springs the bat toward its spawn offset from the player
 * and calls SearchTarget every half second. SearchTarget picks a random enemy that is within
 * searchRange on x and has no bat yet, and registers this bat on it. With a target, the bat eases
 * toward the enemy over movingDuration, then attaches and deals damage every damagePeriod. The bat
 * is destroyed when duration (no target) or damageDuration (with a target) has passed since spawn,
 * or when the target dies.
 */
using System;
using UnityEngine;

[System.Serializable]
public class BatEffect : MonoBehaviour
{
	public float damage = 0;
	public float blowPower = 0;
	public float damageTime = 0;
	
	public float duration;
	public float damageDuration;
	public float damagePeriod;
	public float movingDuration;
	
	public float searchRange;
	
	public Vector3 batOffset;

	public AudioClip hitSound;

// ------------------------------------------------------------------
	
	protected float spawnedTime = 0;
	protected float lastSearchTargetTime = 0;
	
	protected Transform TM;

	protected Character targetChar = null;
	protected bool isAttached = false;
	protected Vector3 offsetPosFromOwner;
	
	protected Vector3 moveStartPos;
	protected float moveStartTime;
	
	protected float lastDamageTime = 0;
	
	protected float springness;
	
	public virtual void Awake()
	{
		TM = transform;
		
		spawnedTime = Time.time;
		// The offset is taken at spawn, so the idle bat keeps its starting position relative to
		// the player.
		offsetPosFromOwner = TM.position - PlayerChar.instance.GetTransform().position;
		
		// A random follow speed between 1 and 3 per bat makes several bats trail the player at
		// different rates.
		springness = UnityEngine.Random.Range(1.0f, 3.0f);
	}
	
	public virtual void Update()
	{
		if(targetChar != null)
		{
			// damageDuration counts from spawn, not from the moment of attaching.
			if(targetChar.GetCurState() == Character.DEAD || (Time.time-spawnedTime) > damageDuration)
			{
				UnityEngine.Object.Destroy(gameObject);
			}
			else if(isAttached)
			{
				if((Time.time-lastDamageTime) > damagePeriod)
				{
					targetChar.PlayAudioClip(0, hitSound);
					targetChar.Damage(damage, PlayerChar.instance, blowPower, damageTime);
					
					lastDamageTime = Time.time;
				}
				
				Transform targetTrsf = targetChar.GetTransform();
				
				Vector3 destPos = targetTrsf.position + batOffset;
				// Only x is smoothed, while y and z snap straight to the target plus batOffset.
				destPos.x = Mathf.Lerp(TM.position.x, destPos.x, 4.0f*Time.deltaTime);
				TM.position = destPos;
				
				float destRotY = targetTrsf.localEulerAngles.y;
				
				Vector3 moveEuler = TM.localEulerAngles;
				moveEuler.y = destRotY;
				TM.localEulerAngles = moveEuler;
			}
			else
			{
				// Example: with movingDuration 0.5, a time of 0.25 s after targeting gives
				// tweenVar 0.5; at 1.0 or more the bat attaches.
				float tweenVar = (Time.time-moveStartTime)/movingDuration;
				
				if(tweenVar < 1.0f)
				{
					Vector3 targetPos = targetChar.GetTransform().position;
					targetPos += batOffset;
					
					Vector3 movePos = TM.position;

					movePos.x = MotionTweener.TweenMotion(MotionTweener.EASE_OUT_STEEP, tweenVar, moveStartPos.x, (targetPos.x-moveStartPos.x), movingDuration);
					movePos.y = MotionTweener.TweenMotion(MotionTweener.EASE_OUT_STEEP, tweenVar, moveStartPos.y, (targetPos.y-moveStartPos.y), movingDuration);
								
					TM.position = movePos;							
				}
				else
				{
					isAttached = true;	
				}
			}
		}
		else
		{	
			if((Time.time-spawnedTime) > duration || PlayerChar.instance == null)
			{
				UnityEngine.Object.Destroy(gameObject);
			}
			else
			{
				Transform ownerTrsf = PlayerChar.instance.GetTransform();
				
				Vector3 destPos = ownerTrsf.position + offsetPosFromOwner;
				destPos.x = Mathf.Lerp(TM.position.x, destPos.x, springness*Time.deltaTime);
				TM.position = destPos;
				
				float destRotY = ownerTrsf.localEulerAngles.y;
				
				Vector3 moveEuler = TM.localEulerAngles;
				moveEuler.y = destRotY;
				TM.localEulerAngles = moveEuler;
	
				if((Time.time-lastSearchTargetTime) > 0.5f)
				{
					SearchTarget();
					lastSearchTargetTime = Time.time;	
				}
			}
		}
	}
	
	public virtual void SearchTarget()
	{
		UnityScript.Lang.Array destEnemyList = EnemyManager.instance.GetEnemyArray();
		
		Vector3 ownerPos = TM.position;
		
		UnityScript.Lang.Array enemyList = Constants.instance.GetTempArray();	
		foreach( EnemyChar enemy in destEnemyList)
		{
			Vector3 enemyPos = enemy.GetTransform().position;
			if(Mathf.Abs(ownerPos.x-enemyPos.x) < searchRange)
			{
				// Enemies that already hold a bat are skipped.
				if(enemy.GetBatEffect()==null)
				{
					enemyList.Add(enemy);
				}
			}
		}
		
		if(enemyList.length > 0)
		{	
			int randNum = UnityEngine.Random.Range(0, enemyList.length);
			 
			EnemyChar targetEnemy = enemyList[randNum] as EnemyChar;
			targetEnemy.SetBatEffect(this);
			
			targetChar = targetEnemy;
			
			Transform enemyTrsf = targetChar.GetTransform();
			
			// Faces the bat toward its enemy: y is 180 when the enemy lies to the right and 0
			// otherwise.
			if((enemyTrsf.position.x-TM.position.x) > 0)
			{
				Vector3 estSetEuler = TM.localEulerAngles;
				estSetEuler.y = 180;
				TM.localEulerAngles = estSetEuler;
			}
			else
			{
				Vector3 estSetEuler = TM.localEulerAngles;
				estSetEuler.y = 0;
				TM.localEulerAngles = estSetEuler;
			}
			
			moveStartPos = TM.position;
			moveStartTime = Time.time;
		}
		
		// The temp array is shared through Constants, so it is emptied here for the next caller.
		enemyList.Clear();
	}
}
