/*
 * Arrow projectile that sends OnArrowHit, with itself, to every non-ground object it touches, and
 * destroys itself once it falls below height -1.
 */
using System;
using UnityEngine;

[Serializable]
public class Arrow : Projectile //extends Projectile
{
	public override void Awake() {
		base.Awake();
	}
	
	public override void FixedUpdate()
	{
		base.FixedUpdate();
		if(transformObj.position.y < -1)
			Destroy(gameObject);
	}
	
	public virtual void OnTriggerEnter(Collider other) {
		var otherObj = other.gameObject;
		if(otherObj != Ground.instance.gameObject)
			otherObj.SendMessage("OnArrowHit", this, SendMessageOptions.DontRequireReceiver);
	}
}
