/*
 * Base thrown-object behaviour that holds the weapon and the character behind the throw. Awake
 * caches the rigidbody and transform, and StartThrow mirrors the object for a left throw. When
 * rotateOnVelocity is set, FixedUpdate turns the object to face its flight. OnDamage needs
 * SetOwner first. It spawns the hit effect and, if the owner's last attack was critical, shows the
 * critical effect and shakes the camera.
 */
using System;
using UnityEngine;

[Serializable]
public class Projectile : MonoBehaviour
{
	public bool pierce;
	public bool pierceOnBlock;
	public GameObject damageEffectPrefab;
	public Vector3 damageEffectOffsetPos;
	public bool rotateOnVelocity;
	public float baseDegree;
	
	public float camShakeDistOnCritical;
	
	protected Weapon owner;
	protected Character attacker;
	protected Rigidbody rigidBodyObj;
	protected Transform transformObj;
	protected bool throwToLeft;
	
	protected Vector3 baseVec;
	
	public Projectile() {
		baseVec = new Vector3(1, 0, 0);
	}
	
	public virtual void SetOwner(Weapon weapon) {owner = weapon;}
	public virtual Weapon GetOwner() {return owner;}
	
	public virtual Transform GetTransform() {return transformObj;}
	public virtual void SetAttacker(Character attackerChar) {attacker = attackerChar;}
	public virtual Character GetAttacker() {return attacker;}
	public virtual void SetThrowToLeft(bool throwLeft) {throwToLeft = throwLeft;}
	
	public virtual void Awake() {
		rigidBodyObj = rigidbody;
		transformObj = transform;
		baseVec.Normalize();
	}
	
	/// <summary>
	/// Uses the cached transform and throwToLeft, so Awake and SetThrowToLeft must run first. A
	/// left throw flips X by 180 and mirrors baseVec to (-1, 0, 0).
	/// </summary>
	public virtual void StartThrow() {
		if(rotateOnVelocity) {
			if(throwToLeft) {
				var newRot = transformObj.eulerAngles;
				var rotX = 180;
				newRot.x = rotX;
				transformObj.eulerAngles = newRot;
				baseVec.x = -baseVec.x;
			}
			
			RotateOnVelocity();
		}
	}
	
	public virtual void FixedUpdate()
	{
		if(rotateOnVelocity)
			RotateOnVelocity();
	}
	
	public virtual void RotateOnVelocity() {
		var speedVec = rigidBodyObj.velocity;
		// Vector3.Angle is unsigned, so falling motion gets a negative angle: velocity (1, -1, 0)
		// against (1, 0, 0) gives -45, plus baseDegree.
		var angle = Vector3.Angle(speedVec, baseVec);
		if(speedVec.y < 0)
			angle = -angle;
		
		var angle2 = angle + baseDegree;
		
		var newRot = transformObj.eulerAngles;
		var rotZ = angle2;
		newRot.z = rotZ;
		transformObj.eulerAngles = newRot;
	}
	
	public virtual void OnDamage(Character char1) {
		if(damageEffectPrefab) {
			var otherPos = char1.GetTransform().position;
			Instantiate(damageEffectPrefab, otherPos + damageEffectOffsetPos, damageEffectPrefab.transform.localRotation);
		}
		
		if(owner.IsLastAttackCritical()) {
			var posX = char1.GetTransform().position.x;
			GameManager.instance.inputManager.ShowCriticalEffect(posX);
			GameCamera.instance.StartShake(camShakeDistOnCritical, 0.7f);
		}
	}
	
	public virtual void OnBlocked(Character char1) {}
}
