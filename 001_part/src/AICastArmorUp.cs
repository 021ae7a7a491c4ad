/*
 * Drives an armor-up cast frame by frame. Once the caster is below the damage state, it stops
 * moving, loops the cast animation and stamps the start time. After affectTime it grants one buff,
 * and after duration, or on being hit, it hands off through RandomSelectAIStrategy. StartAI clears
 * both flags so that each selection casts anew.
 */
using UnityEngine;

[System.Serializable]
public class AICastArmorUp : AIStrategy
{
	public float armorUp = 0;
	public float affectTime = 0;

	public string anim;
	public float animSpeed = 0;
	public float duration = 1.5f;

	protected bool castStarted = false;
	protected float castStartTime = 0;
	protected bool affected = false;

	protected Color destColor = new Color(1, 0.5f, 0);

	public AICastArmorUp ()
	{
		duration = 1.5f;
		destColor = new Color(1, 0.5f, 0);
	}

	public override void StartAI ()
	{
		base.StartAI();

		castStarted = false;
		affected = false;
	}

	public override void UpdateAI ()
	{
		if (castStarted)
		{
			if (targetChar.GetCurState() >= Character.STATE_DAMAGE)		//경직, 다운 상태등에 걸리면 턴 넘김
			{
				targetChar.RandomSelectAIStrategy();
			}
			else
			{
				if (!affected)
				{
					if (Time.time - castStartTime > affectTime)
					{
						foreach (EnemyChar enemyChar in EnemyManager.instance.GetEnemyArray())
						{
							if (enemyChar.GetBuffOfType(BuffDebuff.TYPE_ARMOR_UP) == null)
							{
								enemyChar.AddArmorUpBuff(10, armorUp, destColor);
								// Only the first enemy in the array without an armor-up buff gets
								// one, lasting 10. If every enemy already has one, nobody is
								// buffed, but affected still turns true.
								break;
							}
						}

						affected = true;
					}
				}

				if (Time.time - castStartTime > duration)
				{
					targetChar.RandomSelectAIStrategy();
				}
			}
		}
		else
		{
			if (targetChar.GetCurState() < Character.STATE_DAMAGE)
			{
				if (targetChar.GetCurState() == Character.STATE_MOVE)
				{
					targetChar.StopMove();
				}

				castStarted = true;
				targetChar.SetAnim(anim, WrapMode.Loop, animSpeed);
				castStartTime = Time.time;
			}
		}
	}
}
