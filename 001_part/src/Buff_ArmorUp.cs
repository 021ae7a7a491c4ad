using UnityEngine;

[System.Serializable]
public class Buff_ArmorUp : BuffDebuff
{
	protected float timeRemain = 0;

	protected Material charMaterial = null;
	protected Color colorAnimDest = new Color();
	protected float colorAnimTimeRemain = 0;

	protected float armorUpValue = 0;

	public Buff_ArmorUp () {}

	public virtual void Init (
		Character ownerChar1,
		float duration,
		float armorUp,
		Color destColor
	)
	{
		ownerChar = ownerChar1;

		charMaterial = ownerChar.GetMaterial();
		armorUpValue = armorUp;

		// Armour is added, so overlapping armour buffs stack with no floor on removal.
		ownerChar.armorUp += armorUpValue;

		timeRemain = duration;

		// The colour animation always starts from the original colour so reapplying does not
		// compound tints.
		charMaterial.color = ownerChar.GetOriginalColor();
		colorAnimDest = destColor;
		colorAnimTimeRemain = 1f;
	}

	// Update is called once per frame
	public override void Update ()
	{
		//	먼저 컬러 애니메이션을 수행시켜줌
		if (colorAnimTimeRemain > 0)
		{
			colorAnimTimeRemain -= Time.deltaTime;
			if (colorAnimTimeRemain <= 0)
			{
				charMaterial.color = colorAnimDest;
				colorAnimTimeRemain = 0;
			}
			else
			{
				charMaterial.color = Color.Lerp(charMaterial.color, colorAnimDest, 4f * Time.deltaTime);
			}
		}

		//	이하는 지속 시간에 대한 처리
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
			//	남은 시간이 없는 경우에도 아직 컬러 애니메이션 수행중일 경우라면 아직 지우면 안됨
			if (colorAnimTimeRemain <= 0)
			{
				ownerChar.AddBuffToRemove(this);
			}
		}
	}

	public override void Destroy ()
	{
		ownerChar.armorUp -= armorUpValue;	//	버프로 증가시킨 방어력 감소

		timeRemain = 0;

		colorAnimDest = ownerChar.GetOriginalColor();
		colorAnimTimeRemain = 1f;
	}

	public override int GetTypeID()
	{
		return TYPE_ARMOR_UP;
	}
}
