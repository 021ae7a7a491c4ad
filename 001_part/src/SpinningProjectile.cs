/*
 * Projectile that spins around Z, reports non-ground trigger contacts the way an arrow does, and
 * is removed below height -1.
 */
using System;
using UnityEngine;

[Serializable]
public class SpinningProjectile : Projectile //extends Projectile
{
	public float rotSpeed;
	protected float rotZ;
	
	public SpinningProjectile() {
		rotSpeed = 180;
	}
	
	public virtual void Start()
	{
		if(throwToLeft) {
			var newRot = transformObj.eulerAngles;
			var rotX = 180;
			newRot.x = rotX;
			transformObj.eulerAngles = newRot;
		}
	}
	
	/// <summary>
	/// Does not call the base, so rotation by velocity never runs here. Each step adds rotSpeed
	/// times the fixed step, for example 180 × 0.02 = 3.6 degrees.
	/// </summary>
	public override void FixedUpdate()
	{
		rotZ += Time.deltaTime * rotSpeed;
		if(rotZ > 360) rotZ -= 360;
		
		var newRot = transformObj.eulerAngles;
		newRot.z = rotZ;
		transformObj.eulerAngles = newRot;
		
		if(transformObj.position.y < -1)
			Destroy(gameObject);
	}
	
	public virtual void OnTriggerEnter(Collider other) {
		var otherObj = other.gameObject;
		if(otherObj != Ground.instance.gameObject)
			otherObj.SendMessage("OnArrowHit", this, SendMessageOptions.DontRequireReceiver);
	}
}
