/*
 * Serves as the base for timed buffs that show an effect object attached to their owner. Init
 * stores the owner, the duration and the attached object. Update counts the time down and, at
 * zero, detaches the object through Destroy and queues the buff for removal on its owner.
 */
using UnityEngine;

[System.Serializable]
public class BuffHasEffect : BuffDebuff
{
	protected float timeRemain = 0;
	protected GameObject effectObj = null;

	public BuffHasEffect () {}

	public virtual void Init (
		Character ownerChar1,
		float duration,
		GameObject effectPrefab,
		string effectAttachPos
	)
	{
		ownerChar = ownerChar1;

		timeRemain = duration;

		if (effectPrefab != null)
		{
			effectObj = ownerChar.CreateAndAttachObj(effectPrefab, effectAttachPos);
		}
	}

	// Update is called once per frame
	public override void Update ()
	{
		//버프 남은 시간 감소 및 0보다 작으면 종료
		timeRemain -= Time.deltaTime;
		if (timeRemain <= 0) {
			Destroy();

			ownerChar.AddBuffToRemove(this);
		}
	}

	public override void Destroy ()
	{
		ownerChar.DetachAndDestroyObj(effectObj);
		effectObj = null;
	}

	public virtual void SetEffectObjScale(float xScale, float yScale)
	{
		Vector3 scale = effectObj.transform.localScale;
		scale.x = xScale;
		scale.y = yScale;
		effectObj.transform.localScale = scale;
	}
}
