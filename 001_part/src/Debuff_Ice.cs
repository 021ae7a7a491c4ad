/*
 * Freezes its owner for duration and shows a semi-transparent ice effect attached to it. In the
 * last 0.5 seconds the effect fades from alpha 0.7 to 0. If the owner leaves the freeze state
 * early, the remainder is cut to 0.5 so the fade starts at once. On expiry the effect is
 * destroyed, the buff is queued for removal, and the owner goes back to idle only if still frozen.
 */
using UnityEngine;

[System.Serializable]
public class Debuff_Ice : BuffDebuff
{
	protected float timeRemain = 0;
	protected GameObject iceEffect = null;
	protected Material effectMaterial = null;

	public Debuff_Ice () {
	}

	public virtual void Init (
		Character ownerChar1,
		GameObject iceEffectPrefab,
		float duration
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

			//버프 남은동안, 캐릭터를 빙결 상태로 만들어줌 (모든 동작 중지)
			ownerChar.StateToFreeze();
		}

		//이펙트 생성하여 자식 설정
		Transform origTM = ownerChar.GetTransform();
		iceEffect = (GameObject)Object.Instantiate(iceEffectPrefab);
		Transform iceTM = iceEffect.transform;

		iceTM.parent = origTM;
		iceTM.localRotation = Quaternion.identity;
		iceTM.localScale = new Vector3(1, 1, 1);

		// The quaternion's y component is 0 when the owner has no turn about y. In that case the
		// effect's z offset is -1; otherwise it is 1.
		if (origTM.localRotation.y == 0)
		{
			iceTM.localPosition = new Vector3(0, 0.35f, -1);
		}
		else
		{
			iceTM.localPosition = new Vector3(0, 0.35f, 1);
		}

		Renderer rdr = iceEffect.GetComponent<Renderer>();
		if (rdr)
		{
			effectMaterial = rdr.material;

			Color color = effectMaterial.color;
			float destA = 0.7f;
			color.a = destA;
			effectMaterial.color = color;
		}
	}

	public virtual void Reset (float duration)
	{
		timeRemain = duration;

		if (effectMaterial)
		{
			Color color = effectMaterial.color;
			float destA = 0.7f;
			color.a = destA;
			effectMaterial.color = color;
		}
	}

	// Update is called once per frame
	public override void Update ()
	{
		//버프 남은 시간 감소 및 0보다 작으면 파괴
		timeRemain -= Time.deltaTime;
		if (timeRemain <= 0) {
			iceEffect.transform.parent = null;
			Object.Destroy(iceEffect);
			iceEffect = null;

			ownerChar.AddBuffToRemove(this);
			//빙결 상태만 풀어줌, 다른 상태는 놔둠
			if (ownerChar.GetCurState() == Character.STATE_FREEZE)
			{
				ownerChar.StateToIdle();
			}
		}
		else if (timeRemain <= 0.5f)
		{
			// Example: 0.25 seconds left gives alpha 0.7 × 0.25 / 0.5 = 0.35.
			float destA = 0.7f * timeRemain / 0.5f;

			Color color = effectMaterial.color;
			color.a = destA;
			effectMaterial.color = color;
		}
		else
		{
			if (ownerChar.GetCurState() != Character.STATE_FREEZE)
			{
				timeRemain = 0.5f;
			}
		}

	}

	public override void Destroy ()
	{
		timeRemain = 0.5f;
	}

	public override int GetTypeID()
	{
		return TYPE_ICE;
	}
}
