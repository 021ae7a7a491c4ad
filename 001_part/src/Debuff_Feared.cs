/*
 * A fear debuff: Init adds a speed bonus and turns off the owner's AI. Update walks the owner in a
 * random direction, chosen again about once a second. Destroy removes the bonus and turns the AI
 * back on.
 */
using UnityEngine;

[System.Serializable]
public class Debuff_Feared : BuffHasEffect
{
	protected float _lastDirTime;
	protected float _curDir = 1f;
	protected float _speedUpValue;

	public Debuff_Feared()
	{
	}

	public virtual void  Init(Character ownerChar1, float duration, GameObject effectPrefab, string effectAttachPos, float speedUpValue1)
	{
		base.Init(ownerChar1, duration, effectPrefab, effectAttachPos);
		
		_speedUpValue = speedUpValue1;
		ownerChar.SetSpeedUp(ownerChar.GetSpeedUp() + _speedUpValue);
		ownerChar.EnableAI(false);
	}

	public virtual void  Reset(float duration)
	{
		timeRemain = duration;
	}

	public override void  Update()
	{
		if (Time.time - _lastDirTime > 1)
		{
			// Random.Range with int arguments excludes the maximum, so 0 gives -1 (left) and 1
			// gives 1 (right).
			_curDir = (float)(Random.Range(0, 2)==0 ? -1 : 1);
			_lastDirTime = Time.time;
		}
		
		ownerChar.Move(_curDir);
		base.Update();
	}

	public override void  Destroy()
	{
		// The new speed is clamped so it never goes below zero.
		float newSpeedUp = Mathf.Max(ownerChar.GetSpeedUp() - _speedUpValue, 0);
		ownerChar.SetSpeedUp(newSpeedUp);
		ownerChar.EnableAI(true);

		base.Destroy();
	}

	public override int GetTypeID() { return 8; }
}
