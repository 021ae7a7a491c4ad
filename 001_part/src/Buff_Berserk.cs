/*
 * Adds speedUp and powerUp to the owner for a time, with an attached effect. It remembers the
 * exact amounts it added, and Reset and Destroy subtract those first, so the owner's totals stay
 * right when the buff is refreshed with different values.
 */
using UnityEngine;

[System.Serializable]
public class Buff_Berserk : BuffHasEffect
{
	protected float speedUpValue = 0;
	protected float powerUpValue = 0;

	public Buff_Berserk () {}

	public virtual void Init (
		Character ownerChar1,
		float duration,
		float speedUp,
		float powerUp,
		GameObject effectPrefab,
		string effectAttachPos
	)
	{
		//스피드업, 파워업 Init
		base.Init(ownerChar1, duration, effectPrefab, effectAttachPos);

		speedUpValue = speedUp;
		powerUpValue = powerUp;

		ownerChar.SetSpeedUp(ownerChar.GetSpeedUp() + speedUpValue);
		ownerChar.powerUp += powerUpValue;
	}

	public virtual void Reset (
		float duration,
		float speedUp,
		float powerUp
	)
	{
		//원래 올려줬던 건 빼 줌
		ownerChar.SetSpeedUp(ownerChar.GetSpeedUp() - speedUpValue);
		ownerChar.powerUp -= powerUpValue;

		timeRemain = duration;
		speedUpValue = speedUp;
		powerUpValue = powerUp;

		//새로 지정된 파워, 스피드 올려줌
		ownerChar.SetSpeedUp(ownerChar.GetSpeedUp() + speedUpValue);
		// Example: an old speed bonus of +0.5 replaced by +0.8 leaves a net +0.8 from this buff.
		ownerChar.powerUp += powerUpValue;
	}

	public override void Destroy ()
	{
		//원래 올려줬던 건 빼 줌
		ownerChar.SetSpeedUp(ownerChar.GetSpeedUp() - speedUpValue);
		ownerChar.powerUp -= powerUpValue;

		base.Destroy();
	}

	public override int GetTypeID()
	{
		return TYPE_BERSERK;
	}
}
