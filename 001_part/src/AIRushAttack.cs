/*
 * Closes in on the player and ends after a single attack. Out of attack range, it walks toward the
 * player with rushAnim, at rushSpeedUp within rushableDist and at speedUp 1 farther out. Nearer
 * than minDist, it backs off at speedUp 1, and EndAI resets speedUp to 1.
 */
using UnityEngine;

[System.Serializable]
public class AIRushAttack : AITimedStrategy
{
	public float rushableDist = 0;
	public float rushSpeedUp = 0;
	public string rushAnim;
	public float rushAnimSpeed = 0;

	public AIRushAttack ()
	{
	}

	public override void EndAI ()
	{
		targetChar.speedUp = 1;

		base.EndAI();
	}

	public override void UpdateAI ()
	{
		Vector3 playerPos = PlayerChar.instance.GetTransform().position;
		float destX = TM.position.x;
		float offset = playerPos.x - destX;
		float dist = Mathf.Abs(offset);
		int state = targetChar.GetCurState();

		//공격 가능하면
		if (CanAttackPlayer(offset, dist))
		{
			if (state == Character.STATE_MOVE)	//상태가 이동이면 이동 정지
			{
				targetChar.StopMove();
			}
			else if (state == Character.STATE_IDLE)	//상태가 기본이면 공격
			{
				targetChar.SetCharDir(offset < 0);
				targetChar.Attack();
				targetChar.RandomSelectAIStrategy(); //다음 전략 랜덤으로 생성, 공격했으면 이 스트레티지는 종료
			}
		}
		else
		{
			//공격 불가능이면 플레이어 향해서 이동
			if (offset > 0)
			{
				if (dist < targetChar.minDist)
				{
					targetChar.speedUp = 1;
					targetChar.Move(-1);
				}
				else
				{
					if (dist <= rushableDist)
					{
						// speedUp is set every frame before Move, so crossing rushableDist
						// switches the speed at once. For example, with rushableDist 4, a player 3
						// away gives rushSpeedUp and one 5 away gives 1.
						targetChar.speedUp = rushSpeedUp;
					}
					else
					{
						targetChar.speedUp = 1;
					}

					targetChar.Move(1, rushAnim, rushAnimSpeed);
				}
			}
			else
			{
				if (dist < targetChar.minDist)
				{
					targetChar.speedUp = 1;
					targetChar.Move(1);
				}
				else
				{
					if (dist <= rushableDist)
					{
						targetChar.speedUp = rushSpeedUp;
					}
					else
					{
						targetChar.speedUp = 1;
					}

					targetChar.Move(-1, rushAnim, rushAnimSpeed);
				}
			}
		}

		CheckDuration();
	}
}
