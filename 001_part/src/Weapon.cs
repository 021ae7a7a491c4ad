using UnityEngine;
using System;

[Serializable]
public class Weapon : ShopItem {

public string				attackAnim			= "Attack";			// animation arm or hold.
public string				weaponAnim			= string.Empty;		// animation of weapon or sword.
public float				attackAnimSpeed		= 1.0f;				// process time of attack-animation.

public float				attackFireTime		= 0.07f;
public float				attackDamage		= 10.0f;
public float				attackCoolTime		= 2.0f;	// unit : second.
public float				attackDuration		= 0.5f;	// unit : second. when attacked. ( below attackCoolTime )
public float				criticalPercentage	= 0.1f;
public float				blowPower			= 8;	// flick power.
public float				damageStateTime		= 0.5f;	// state time of be hit.
public float				attackSoundPlayTime	= 0.0f;

public AudioClip		attackSound;
public AudioClip		hitSound;

public GameObject		attackEffectPrefab;
public string			attackEffectAttachPos;	// '/' is separate delimiter.(hierarchy)
public float			attackEffectScale	= 0.0f;

// is not serialized data.
protected Character		ownerChar;
protected bool			isAttacked;
protected Transform		transformObj;
protected Animation		animObj;
protected bool			lastAttackIsCritical;
protected float			animStopUntilTime;

protected Vector3		originalLocalPos;
protected Quaternion	originalLocalRot;
protected Vector3		originalLocalScale;

/// <summary>
/// Starts 10 seconds in the past so a cooldown up to 10 seconds is already over at startup.
/// </summary>
protected float			lastAttackTime	= -10;

public Weapon() {
}	// Constructor

public virtual float GetLastAttackTime() {
	return lastAttackTime;
}

public virtual void SetLastAttackTime(float atkTime) {
	lastAttackTime = atkTime;
}

public virtual float GetCoolTimeRate() {
	// Result is 1 or more once the cooldown is over; a zero attackCoolTime divides by zero.
	return (Time.time - lastAttackTime) / attackCoolTime;
}

public virtual float GetCoolTime() {
	return attackCoolTime;
}

public virtual void SetOwnerChar(Character char0) {
	ownerChar = char0;
}

// it must call first of once in startup.
public virtual void SetPrefabOfSelf(GameObject prefab) {
	originalLocalPos		= prefab.transform.localPosition;
	originalLocalRot		= prefab.transform.localRotation;
	originalLocalScale		= prefab.transform.localScale;
}

public virtual bool IsAttackAvailable() {
	return Time.time - lastAttackTime < attackCoolTime ? false : true;
}

public virtual float GetAttackDamage() {
	// ownerChar must be set by SetOwnerChar before damage is asked for.
	float	damage		= attackDamage * ownerChar.powerUp;
	float	resultDamage;
	// The chance is criticalPercentage times the global multiplier; 0.1 with multiplier 1 gives a
	// 10% chance. A product of 1 or more always crits.
	if ( UnityEngine.Random.value < criticalPercentage * Constants.instance.GetCriticalMultiplier() ) {
		lastAttackIsCritical	= true;	// to FormulaCritical.
		resultDamage			= damage * 2;	// critical 200%.
	} else {
		lastAttackIsCritical	= false;	// no critical.
		resultDamage			= damage;
	}
	return resultDamage;
}

public virtual bool IsLastAttackCritical() {
	return lastAttackIsCritical;
}

public virtual void Awake () {
	transformObj			= transform;
	animObj					= animation;
}

public virtual void StartAttack(Character baseChar) {
	isAttacked				= false;
	lastAttackTime			= Time.time;

	// rewind arm.
	if ( animObj != null && weaponAnim != string.Empty ) {	// maybe use always weaponAnim.
		animObj.Rewind(weaponAnim);
		animObj.CrossFade(weaponAnim, 0.1f);
	}
}

public virtual void AttackUpdate(Character baseChar) {
	float	stateTime		= baseChar.GetStateBeginTime();

	baseChar.DecelMoving();

	// fireTime and attack.
	float	animTakesTime	= Time.time - stateTime;
	// isAttacked keeps the hit and effect to one per attack, however many frames pass
	// attackFireTime.
	if ( !isAttacked && animTakesTime > attackFireTime ) {
		DoAttack(baseChar);
		// fire effect.
		if ( attackEffectPrefab != null ) {
			GameObject	effObj		= baseChar.CreateAndAttachObj(attackEffectPrefab, attackEffectAttachPos);
			// change scale.
			if ( attackEffectScale != 0 ) {
				Vector3	effScale		= effObj.transform.localScale;
				effScale.x = effScale.y	= attackEffectScale;
				effObj.transform.localScale	= effScale;
			} // changeScale
		} // if
		isAttacked			= true;
	} // if

	// restore animation speed when stop time has passed.
	if ( animStopUntilTime != 0 && animTakesTime >= animStopUntilTime ) {
		baseChar.animation[attackAnim].speed	= attackAnimSpeed;
		animStopUntilTime	= 0;
	}

	// attack sound plays when attackSoundPlayTime.
	if ( animTakesTime >= attackSoundPlayTime && animTakesTime - Time.deltaTime < attackSoundPlayTime ) {
		baseChar.PlayAudioClip(0, attackSound);	// fire sound.
	} // if

	// finish of attacking.
	if ( animTakesTime > attackDuration ) {
		baseChar.StateToIdle();
	} // if
}

public virtual void DoAttack(Character attacker) {
	// empty implement.
	// is called by AttackUpdate.
}

// when detach from target.
public virtual void DetachFromChar() {
	transformObj.parent = null;
	gameObject.SetActiveRecursively(false);
}

public virtual void Hide() {
	gameObject.SetActiveRecursively(false);
}

public virtual void AttachToChar(Character target, string parentPath) {
	// When the path is not found the weapon stays where it is and is not shown.
	Transform	parentObj		= target.GetTransform().Find(parentPath);
	if ( parentObj != null ) {
		transformObj.parent			= parentObj;
		Vector3		orgLocalPos		= originalLocalPos;
		Quaternion	orgLocalRot		= originalLocalRot;
		// Axes are remapped on attach: local Y becomes -Z and Z becomes Y, so a saved pos (1,2,3)
		// is placed at (1,-3,2).
		transformObj.localPosition	= new Vector3(orgLocalPos.x, -orgLocalPos.z, orgLocalPos.y);
		// Rotation gets +90 on X with Y and Z Euler angles swapped, the same axis change as the
		// position.
		transformObj.localRotation	= Quaternion.Euler(orgLocalRot.eulerAngles.x + 90, orgLocalRot.eulerAngles.z, orgLocalRot.eulerAngles.y);
		transformObj.localScale		= originalLocalScale;
		gameObject.SetActiveRecursively(true);
	}
}

public virtual void Main() {
}

}	// Weapon
// THIS file encoded by UTF-8.
