/*
 * A timed buff that makes every successful attack by its owner spawn a blood effect at the target,
 * which is told to heal the owner. Init hooks the owner's attack callback and can place two visual
 * effects at attach points on the owner. Update keeps those effects following the points. Destroy
 * removes the effects and restores the owner's empty callback.
 */
using UnityEngine;

[System.Serializable]
public class Buff_Bloodsucking : BuffHasEffect
{
	protected float _hpRecover;
	protected GameObject _effectObj1, _effectObj2;
	protected Transform _effectObjTM1, _effectObjTM2;
	protected Transform _attachTM1, _attachTM2;
	protected float _z1, _z2;

	public Buff_Bloodsucking()
	{
	}

	public virtual void  Init(Character ownerChar1, float duration, float hpRecover, GameObject effectPrefab, string effectAttachPos1, string effectAttachPos2)
	{
		// The base gets a null prefab and an empty attach name; this class creates its own two
		// effects below instead.
		base.Init(ownerChar1, duration, null, string.Empty);
		
		_hpRecover = hpRecover;
		// Overwrites whatever callback the owner had; Destroy sets it back to
		// CBEmpty_OnAttackSucceed.
		ownerChar.CB_OnAttackSucceed = OnAttackSucceed;
		
		if (effectPrefab != null)
		{
			_attachTM1 = ownerChar.GetTransform().Find(effectAttachPos1);
			_attachTM2 = ownerChar.GetTransform().Find(effectAttachPos2);
			
			if (_attachTM1 != null)
			{
				_effectObj1 = (GameObject)MonoBehaviour.Instantiate(effectPrefab);
				_effectObjTM1 = _effectObj1.transform;
				// Saves the spawn depth so Update moves the effect only in x and y.
				_z1 = _effectObjTM1.position.z;
			}
			
			if (_attachTM2 != null)
			{
				_effectObj2 = (GameObject)MonoBehaviour.Instantiate(effectPrefab);
				_effectObjTM2 = _effectObj2.transform;
				_z2 = _effectObjTM2.position.z;
			}
		}
	}

	public virtual void  OnAttackSucceed(Character target, float damage)
	{
		float hpRecover = _hpRecover;
		Vector3 instPos = target.GetTransform().position;
		// Lifts the spawn point by the target's boundOffsetY above its transform origin.
		instPos.y += target.boundOffsetY;
		
		GameObject effectObj = (GameObject)MonoBehaviour.Instantiate(Constants.instance.vampirismBloodPrefab, instPos, Quaternion.identity);
		VampirismBloodEffect eff = (VampirismBloodEffect)effectObj.GetComponent(typeof(VampirismBloodEffect));
		
		if (eff != null)
		{
			// No HP changes here: the owner and the amount are handed to the blood effect.
			eff.SetTarget(ownerChar);
			eff.SetHealHP(hpRecover);
		}
	}

	public virtual void  Reset(float duration, float hpRecover)
	{
		// Refreshes the timer and heal amount but keeps the existing callback and effects.
		timeRemain = duration;
		_hpRecover = hpRecover;
	}

	public override void  Update()
	{
		// update position
		if (_effectObjTM1 != null)
			_effectObjTM1.position = new Vector3(_attachTM1.position.x, _attachTM1.position.y, _z1);
		
		if (_effectObjTM2 != null)
			_effectObjTM2.position = new Vector3(_attachTM2.position.x, _attachTM2.position.y, _z2);
		
		base.Update();
	}

	public override void  Destroy()
	{
		if (_effectObj1 != null)
		{
			// Lets scripts on the effect hierarchy run their OnDestroy handler before the object
			// is removed.
			_effectObj1.BroadcastMessage("OnDestroy", null, SendMessageOptions.DontRequireReceiver);
			MonoBehaviour.Destroy(_effectObj1);
		}
		_effectObj1 = null;
		if (_effectObj2 != null)
		{
			_effectObj2.BroadcastMessage("OnDestroy", null, SendMessageOptions.DontRequireReceiver);
			MonoBehaviour.Destroy(_effectObj2);
		}
		_effectObj2 = null;
		ownerChar.CB_OnAttackSucceed = ownerChar.CBEmpty_OnAttackSucceed;

		base.Destroy();
	}

	public override int GetTypeID() { return 7; }
}
