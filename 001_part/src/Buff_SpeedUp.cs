/*
 * Adds speedUpValue to the owner's speed for duration seconds. With no animation to wait for,
 * Destroy both takes the speed back and queues the buff for removal.
 */
using UnityEngine;

[System.Serializable]
public class Buff_SpeedUp : BuffDebuff
{
	protected float timeRemain = 0;
	protected float speedUpValue = 0;

	public Buff_SpeedUp () {}

	public virtual void Init (
		Character ownerChar1,
		float duration,
		float speedUpValue1
	)
	{
		ownerChar = ownerChar1;
		speedUpValue = speedUpValue1;

		ownerChar.SetSpeedUp(ownerChar.GetSpeedUp() + speedUpValue);

		timeRemain = duration;
	}

	// Update is called once per frame
	public override void Update ()
	{
		if (timeRemain > 0)
		{
			timeRemain -= Time.deltaTime;
			if (timeRemain <= 0)
			{
				Destroy();
			}
		}
	}

	public override void Destroy ()
	{
		// The result is clamped at 0 so the speed can't go negative; for example, 0.3 minus 0.5
		// gives 0.
		float curSpeedUp = Mathf.Max(ownerChar.GetSpeedUp() - speedUpValue, 0);
		ownerChar.SetSpeedUp(curSpeedUp);

		timeRemain = 0;
		ownerChar.AddBuffToRemove(this);
	}

	public override int GetTypeID()
	{
		return TYPE_SPEED_UP;
	}
}
