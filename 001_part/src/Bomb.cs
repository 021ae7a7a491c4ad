/*
 * Timed bomb projectile. It bounces off the ground with reduced speed. Once its fuse time passes,
 * it spawns an explosion effect, damages every enemy within range in the XY plane, shakes the
 * camera and destroys itself.
 */
using System;
using UnityEngine;

[Serializable]
public class Bomb : Projectile //extends Projectile
{
	public float explosionTime;
	public float explosionRange;
	public GameObject explosionEffectPrefab;
	public float effectScale;
	public float camShakeDist;
	
	/// <summary>
	/// Set in Awake; the fuse is counted from this Time.time value.
	/// </summary>
	protected float creationTime;
	
	public Bomb() {
		explosionTime = 5;
		explosionRange = 3;
		effectScale = 1;
	}
	
	public override void Awake() {
		creationTime = Time.time;
		base.Awake();
	}
	
	public override void FixedUpdate()
	{
		base.FixedUpdate();
		// This is checked every physics step, so the blast comes on the first step after
		// explosionTime seconds, which is 5 with the constructor's value.
		if(Time.time - creationTime > explosionTime)
			Explode();
	}
	
	public virtual void OnTriggerEnter(Collider other) {
		var otherObj = other.gameObject;
		if(otherObj == Ground.instance.gameObject) {
			var vertSpeed = rigidBodyObj.velocity.y;
			// Only a downward contact bounces. The bomb is lifted to y 0.25, its vertical speed is
			// reversed at 30% and its horizontal speed is kept at 80%, so (5, -10) becomes (4, 3).
			if(vertSpeed < -0.1f) {
				var newPos = transformObj.position;
				var posY = 0.25f;
				newPos.y = posY;
				transformObj.position = newPos;
				
				var newVec = rigidBodyObj.velocity;
				var vecY = -rigidBodyObj.velocity.y * 0.3f;
				newVec.y = vecY;
				rigidBodyObj.velocity = newVec;
				
				var newVecX = rigidBodyObj.velocity;
				var vecX = rigidBodyObj.velocity.x * 0.8f;
				newVecX.x = vecX;
				rigidBodyObj.velocity = newVecX;
			}
		}
	}
	
	public virtual void Explode() {
		var pos = transform.position;
		var rot = explosionEffectPrefab.transform.localRotation;
		var effectObj = (GameObject)Instantiate(explosionEffectPrefab, new Vector3(pos.x, pos.y, -1), rot);
		effectObj.transform.localScale = new Vector3(effectScale, effectScale, effectScale);
		
		// Squared distances are compared. With range 3, an enemy offset by (2, 2) gives 8 < 9 and
		// is hit; z is ignored.
		var sqrRange = explosionRange * explosionRange;
		
		//Foreach for arrays
		foreach(EnemyChar enemyChar in EnemyManager.instance.GetEnemyArray()) {
			var charPos = enemyChar.GetTransform().position;
			var diff = new Vector2(pos.x - charPos.x, pos.y - charPos.y);
			if(diff.sqrMagnitude < sqrRange) {
				enemyChar.Damage(owner.GetAttackDamage(), attacker, owner.blowPower, owner.damageStateTime);
			}
		}
		
		GameCamera.instance.StartShake(camShakeDist, 0.7f);
		
		Destroy(gameObject);
		// The destroy waits for the frame's end; no later physics step of this frame explodes again.
		enabled = false;
	}
}
