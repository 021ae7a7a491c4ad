/*
 * Feints at the player. It first moves toward the player until its horizontal distance is within
 * 0.5 of rushDist, then moves away until within 0.5 of fleeDist, and then picks a new strategy.
 * speedUp is raised in StartAI and reset to 1 in EndAI, and CheckDuration still cuts the feint off
 * once duration passes.
 */
using UnityEngine;

[System.Serializable]
public class AIFakeAttack : AITimedStrategy
{
	public float rushDist = 0;
	public float fleeDist = 0;
	public float speedUp = 0;
	public string moveAnim;
	public float moveAnimSpeed = 0;

	protected bool rushState = false;

	public AIFakeAttack ()
	{
	}

	public override void StartAI ()
	{
		rushState = true;
		targetChar.speedUp = speedUp;

		base.StartAI();
	}

	public override void EndAI ()
	{
		targetChar.speedUp = 1;
	}

	public override void UpdateAI ()
	{
		Vector3 playerPos = PlayerChar.instance.GetTransform().position;
		float destX = TM.position.x;
		float offset = playerPos.x - destX;
		float dist = Mathf.Abs(offset);

		if (rushState)
		{
			if (Mathf.Abs(dist - rushDist) < 0.5f)
			{
				rushState = false;
			}
			else
			{
				if (offset > 0)
				{
					targetChar.Move(1, moveAnim, moveAnimSpeed);
				}
				else
				{
					targetChar.Move(-1, moveAnim, moveAnimSpeed);
				}
			}
		}
		else
		{
			if (Mathf.Abs(dist - fleeDist) < 0.5f)
			{
				targetChar.RandomSelectAIStrategy();
			}
			else
			{
				if (offset > 0)
				{
					targetChar.Move(-1, moveAnim, moveAnimSpeed);
				}
				else
				{
					targetChar.Move(1, moveAnim, moveAnimSpeed);
				}
			}
		}

		CheckDuration();
	}
}
