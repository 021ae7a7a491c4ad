/*
 * Sets a goal moveDist along x from the enemy's start, in the player's direction, and reselects
 * once within 0.5 of it. The goal is stored as an offset from the player, so it shifts as the
 * player moves.
 */
using UnityEngine;

[System.Serializable]
public class AIMoveToOpposite : AITimedStrategy
{
	public float moveDist = 0;
	public float speedUp = 0;
	public string moveAnim;
	public float moveAnimSpeed = 0;

	protected float destOffsetPosX = 0;

	public AIMoveToOpposite ()
	{
	}

	public override void StartAI ()
	{
		Vector3 playerPos = PlayerChar.instance.GetTransform().position;
		float destX = TM.position.x;
		float offset = playerPos.x - destX;

		if (offset >= 0)
		{
			// Example: enemy at x 0, player at x 3 and moveDist 5 give an offset of 2, so the goal
			// is x 5, which is 2 past the player.
			destOffsetPosX = moveDist - offset;
		}
		else
		{
			destOffsetPosX = -moveDist - offset;
		}

		targetChar.speedUp = speedUp;

		base.StartAI();
	}

	public override void EndAI ()
	{
		targetChar.speedUp = 1;

		base.EndAI();
	}

	public override void UpdateAI ()
	{
		Vector3 playerPos = PlayerChar.instance.GetTransform().position;
		float destX = playerPos.x + destOffsetPosX;
		float destOffset = destX - TM.position.x;

		if (Mathf.Abs(destOffset) < 0.5f)
		{
			targetChar.RandomSelectAIStrategy();
		}
		else
		{
			if (destOffset > 0)
			{
				targetChar.Move(1, moveAnim, moveAnimSpeed);
			}
			else
			{
				targetChar.Move(-1, moveAnim, moveAnimSpeed);
			}
		}

		CheckDuration();
	}
}
