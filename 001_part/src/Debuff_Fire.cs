/*
 * Burns its owner, dealing half of damagePerSec every 0.5 seconds while a fire effect stays
 * parented to it. When time runs out, it destroys the effect and queues itself for removal. A dead
 * owner gets only 0.5 seconds, and Destroy also cuts what remains to 0.5.
 */
using UnityEngine;

[System.Serializable]
public class Debuff_Fire : BuffDebuff
{
	protected float timeRemain = 0;
	protected GameObject fireEffect = null;
	protected float damagePerSec = 0;
	protected float damageTimeRemain = 0;

	public Debuff_Fire () {
		damageTimeRemain = 0.5f;
	}

	public virtual void Init (
		Character ownerChar1,
		GameObject fireEffectPrefab,
		float duration,
		float damagePerSec1
	)
	{
		ownerChar = ownerChar1;

		if (ownerChar.GetCurState() == Character.STATE_DEAD)
		{
			timeRemain = 0.5f;
		}
		else
		{
			timeRemain = duration;
		}

		damagePerSec = damagePerSec1;

		//이펙트 생성하여 자식 설정
		Transform origTM = ownerChar.GetTransform();
		fireEffect = (GameObject)Object.Instantiate(fireEffectPrefab);
		Transform fireTM = fireEffect.transform;

		// Local transform values are copied from the prefab after parenting, so they apply
		// relative to the owner.
		fireTM.parent = origTM;
		fireTM.localPosition = fireEffectPrefab.transform.localPosition;
		fireTM.localRotation = fireEffectPrefab.transform.localRotation;
		fireTM.localScale = fireEffectPrefab.transform.localScale;
	}

	public virtual void Reset (
		float duration,
		float damagePerSec1
	)
	{
		timeRemain = duration;
		damagePerSec = damagePerSec1;
		damageTimeRemain = 0.5f;
	}

	// Update is called once per frame
	public override void Update ()
	{
		//먼저 데미지 수행
		damageTimeRemain -= Time.deltaTime;
		if (damageTimeRemain <= 0)
		{
			ownerChar.Damage(damagePerSec * 0.5f, null, 0, 0);
			// Adding 0.5 instead of setting it carries any overshoot into the next tick; for
			// example, -0.02 becomes 0.48.
			damageTimeRemain += 0.5f;
		}

		//버프 남은 시간 감소 및 0보다 작으면 파괴
		timeRemain -= Time.deltaTime;
		if (timeRemain <= 0) {
			fireEffect.transform.parent = null;
			Object.Destroy(fireEffect);
			fireEffect = null;

			ownerChar.AddBuffToRemove(this);
		}
	}

	public override void Destroy ()
	{
		timeRemain = 0.5f;
	}

	public override int GetTypeID()
	{
		return TYPE_FIRE;
	}
}
