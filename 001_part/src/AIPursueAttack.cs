/*
 * Chases the player and attacks whenever CanAttackPlayer allows, until duration ends. In range, it
 * first stops a moving enemy and attacks only on a later idle frame. Out of range, it closes in,
 * or backs off when nearer than minDist.
 */
using UnityEngine;

[System.Serializable]
public class AIPursueAttack : AITimedStrategy
{
	public int ignoreCooltimeAttackCount = 0;
	protected int ignoreCooltimeAttackRemains = 0;

	public AIPursueAttack ()
	{
	}

	public override void StartAI ()
	{
		base.StartAI();

		ignoreCooltimeAttackRemains = ignoreCooltimeAttackCount;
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

				//무기가 쿨타임 중이어도 무경직 공격을 몇회 수행해줌
				if (ignoreCooltimeAttackRemains > 0)
				{
					Weapon weapon = targetChar.GetCurWeapon();
					// Sets the last attack time one full cooldown back from now. The counter drops
					// with each such attack and is refilled from ignoreCooltimeAttackCount in
					// StartAI.
					weapon.SetLastAttackTime(Time.time - weapon.GetCoolTime());
					--ignoreCooltimeAttackRemains;
				}

				targetChar.Attack();
			}
		}
		else
		{
			//공격 불가능이면 플레이어 향해서 이동
			if (offset > 0)
			{
				if (dist < targetChar.minDist)
				{
					targetChar.Move(-1);
				}
				else
				{
					targetChar.Move(1);
				}
			}
			else
			{
				if (dist < targetChar.minDist)
				{
					targetChar.Move(1);
				}
				else
				{
					targetChar.Move(-1);
				}
			}
		}

		CheckDuration();
	}
}
