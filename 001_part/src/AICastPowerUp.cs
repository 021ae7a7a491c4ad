/*
 * Runs the same cast sequence as the armor-up strategy, but grants a power-up buff whose reach is
 * chosen by affectType: the caster alone, or each enemy whose x lies within affectRange of the
 * caster. The buff is applied once, on the first update after affectTime has passed. The strategy
 * yields to RandomSelectAIStrategy after duration, or as soon as the caster reaches the damage
 * state or beyond.
 */
using UnityEngine;

[System.Serializable]
public class AICastPowerUp : AIStrategy
{
	public enum AffectType
	{
		SELF,
		FRIEND_IN_RANGE
	}

	public float powerUp = 0;
	public float affectTime = 0;
	public AffectType affectType = AffectType.SELF;
	public float affectRange = 0;
	public float affectDuration = 0;

	public string anim;
	public float animSpeed = 0;
	public float duration = 1.5f;
	public float scaleUp = 0;

	protected bool castStarted = false;
	protected float castStartTime = 0;
	protected bool affected = false;

	public AICastPowerUp ()
	{
		affectType = AffectType.SELF;
		duration = 1.5f;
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
						if (affectType == AffectType.SELF)
						{
							targetChar.AddPowerUpBuff(affectDuration, powerUp, scaleUp);
						}
						else if (affectType == AffectType.FRIEND_IN_RANGE)
						{
							Vector3 playerPos = targetChar.GetTransform().position;
							foreach (EnemyChar enemyChar in EnemyManager.instance.GetEnemyArray())
							{
								// Only horizontal distance counts. With affectRange 3 and the
								// caster at x 10, enemies from x 7 to x 13 are buffed, including
								// the caster whenever it is in the enemy array.
								if (Mathf.Abs(enemyChar.GetTransform().position.x - playerPos.x) <= affectRange)
								{
									enemyChar.AddPowerUpBuff(affectDuration, powerUp, scaleUp);
								}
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
