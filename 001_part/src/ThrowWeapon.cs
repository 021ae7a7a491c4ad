/*
 * A ranged weapon that launches one or two projectiles per attack, mirroring their direction and x
 * offset when the attacker faces left. Its cooldown is attackCoolTime scaled by a global
 * range-weapon multiplier, applied alike by the rate, the cooldown getter and the availability
 * check. Each projectile gets this weapon as owner, the attacker and the facing before its
 * rigidbody velocity is set and StartThrow is called.
 */
using System;

using UnityEngine;

[Serializable]
public class ThrowWeapon : Weapon
{	
	public GameObject projectilePrefab;
	public GameObject projectilePrefab1;
	public float throwScale;
	public float throwScale1;
	
	public Vector3 throwDir;
	public Vector3 throwDir1;
	public float throwPower;		
	public Vector2 throwOffset;
	public Vector2 throwOffset1;
	
	/////////////////////////////////////
	
	public override void Awake(){
		// Only throwDir is normalized; throwDir1 is used at the length it was given.
		throwDir.Normalize();
		base.Awake();
	}
	
	public override float GetCoolTimeRate () {
		// Example: a 2 s cooldown with multiplier 0.5 gives a 1 s window, so 0.5 s after the last
		// attack the rate is 0.5, and it passes 1 once ready.
		return (Time.time - lastAttackTime)/(attackCoolTime * Constants.instance.GetRangeWeaponCooltimeMultiplier());
	}
	
	public override float GetCoolTime () {
		return attackCoolTime * Constants.instance.GetRangeWeaponCooltimeMultiplier();	
	}

	public override bool IsAttackAvailable () {
		if ( Time.time - lastAttackTime < attackCoolTime * Constants.instance.GetRangeWeaponCooltimeMultiplier() )
			return false;
		return true;
	}
	
	public override void DoAttack( Character attacker ){
		ThrowProjectile( attacker, projectilePrefab, throwOffset, throwDir, throwScale );
		
		if ( projectilePrefab1 )
			ThrowProjectile( attacker, projectilePrefab1, throwOffset1, throwDir1, throwScale1 );			
	}

	/// <summary>
	/// dir arrives as a Vector2, so any z in the direction is dropped; velocity is dir times
	/// throwPower, e.g. dir (1, 0.5) with power 10 gives (10, 5), flipped to (-10, 5) when facing
	/// left.
	/// </summary>
	public virtual void ThrowProjectile ( Character attacker, GameObject prefab, Vector2 offset, Vector2 dir, float scale ){
		bool isLeftDir = attacker.IsLeftDir();
		Vector2 throwDir = dir;
		Vector3 startLoc = attacker.GetTransform().position;

		if ( isLeftDir ) {
			throwDir.x = -throwDir.x;
			startLoc.x -= offset.x;
		}else {
			startLoc.x += offset.x;
		}
		
		startLoc.y += attacker.boundOffsetY + offset.y;
		startLoc.z = -0.5f;
		
		GameObject projectileObj = (GameObject)Instantiate( prefab, startLoc, Quaternion.identity );

		// A zero scale keeps the prefab's own size; otherwise x and y are set to scale and z keeps
		// the prefab value.
		if ( scale != 0 ) {
			Vector3 scaledSize = projectileObj.transform.localScale;
			scaledSize.x = scaledSize.y = scale;
			projectileObj.transform.localScale = scaledSize;
		}
		
		Projectile projectile = (Projectile)projectileObj.GetComponent(typeof(Projectile));
		projectile.SetOwner( this );
		projectile.SetAttacker( attacker );
		projectile.SetThrowToLeft( isLeftDir );

		Rigidbody rigidbody = (Rigidbody)projectileObj.GetComponent( typeof(Rigidbody) );
		rigidbody.velocity = throwDir * throwPower;
		
		projectile.StartThrow();
	}

}
