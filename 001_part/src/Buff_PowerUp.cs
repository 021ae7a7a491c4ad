/*
 * Raises the owner's powerUp for a time and eases its scale toward the original scale times
 * scaleUp. When time runs out, Destroy removes the power and starts a one-second ease back to the
 * original scale. The buff is queued for removal only after that ease finishes.
 */
using UnityEngine;

[System.Serializable]
public class Buff_PowerUp : BuffDebuff
{
	protected float timeRemain = 0;

	protected Transform ownerTM;
	protected Vector3 scaleAnimDest = new Vector3();
	protected float scaleAnimTimeRemain = 0;

	protected float powerUpValue = 0;

	public Buff_PowerUp () {}

	public virtual void Init (
		Character ownerChar1,
		float duration,
		float powerUpValue1,
		float scaleUp
	)
	{
		ownerChar = ownerChar1;

		ownerTM = ownerChar.GetTransform();

		timeRemain = duration;
		powerUpValue = powerUpValue1;

		ownerChar.powerUp += powerUpValue;

		Vector3 originalScale = ownerChar.GetOriginalScale();
		ownerTM.localScale = originalScale;
		// Only x and y grow; z stays at the original.
		scaleAnimDest.Set(originalScale.x * scaleUp, originalScale.y * scaleUp, originalScale.z);
		scaleAnimTimeRemain = 1f;
	}

	// Update is called once per frame
	public override void Update ()
	{
		//	먼저 스케일 애니메이션 수행
		if (scaleAnimTimeRemain > 0)
		{
			scaleAnimTimeRemain -= Time.deltaTime;
			if (scaleAnimTimeRemain <= 0)
			{
				ownerTM.localScale = scaleAnimDest;
				scaleAnimTimeRemain = 0;
			}
			else
			{
				// Each frame closes 4 × deltaTime of the remaining gap, so the scale approaches
				// the target and is snapped onto it when the one-second timer ends.
				ownerTM.localScale = Vector3.Lerp(ownerTM.localScale, scaleAnimDest, 4f * Time.deltaTime);
			}
		}

		//	남은 시간이 있을 경우
		if (timeRemain > 0)
		{
			timeRemain -= Time.deltaTime;
			if (timeRemain <= 0)
			{
				Destroy();
			}
		}
		else
		{
			//	남은 시간이 없는 경우에도 아직 스케일 애니메이션 수행중일 경우라면 아직 지우면 안됨
			if (scaleAnimTimeRemain <= 0)
			{
				ownerChar.AddBuffToRemove(this);
			}
		}
	}

	public override void Destroy ()
	{
		ownerChar.powerUp -= powerUpValue;	//	버프로 증가시킨 파워 감소
		ownerChar.powerUp = Mathf.Max(ownerChar.powerUp, 1);

		timeRemain = 0;

		//	스케일 애니메이션
		scaleAnimDest = ownerChar.GetOriginalScale();
		scaleAnimTimeRemain = 1f;
	}

	public override int GetTypeID()
	{
		return TYPE_POWER_UP;
	}
}
