/*
 * Leaps onto the player's x position and strikes on landing. StartAI reselects when the player is
 * farther than jumpableDist; otherwise it fixes the target x and the start position. Each update
 * then tweens x over the whole jumpDuration and y through a rising half and a falling half. On
 * reaching LANDING it plays the end animation and runs one hit check at the landing spot.
 */
using UnityEngine;

[System.Serializable]
public class AIJumpAttack : AITimedStrategy
{
	public enum State
	{
		RISING,
		FALLING,
		LANDING
	}

	public float jumpableDist = 0;
	public float jumpRiseDist = 0;
	public float jumpDuration = 0;
	public string jumpAnimStart;
	public string jumpAnimLoop;
	public string jumpAnimEnd;

	public float damageMultiplier = 0;
	public Vector2 attackBound = new Vector2();
	public float blowPower = 0;
	public float damageStateTime = 0;

	protected float destX = 0;
	protected State state = State.RISING;

	protected float stateStartTime = 0;
	protected Vector3 startPos = new Vector3();

	public AIJumpAttack () {
		state = State.RISING;
	}

	public override void StartAI ()
	{
		base.StartAI();

		Vector3 playerPos = PlayerChar.instance.GetTransform().position;
		// This local shadows the field destX, and the field is only set below, once the range
		// check passes.
		float destX = TM.position.x;
		float offset = playerPos.x - destX;
		float dist = Mathf.Abs(offset);

		if (dist > jumpableDist)
		{
			targetChar.RandomSelectAIStrategy();
			return;
		}

		this.destX = playerPos.x;
		targetChar.StateToIdle();
		targetChar.SetAnim(jumpAnimLoop, WrapMode.Loop);

		state = State.RISING;
		stateStartTime = Time.time;
		startPos = TM.position;
	}

	public override void EndAI ()
	{
		base.EndAI();
	}

	public override void UpdateAI ()
	{
		if (state == State.LANDING)
		{
			CheckDuration();
			return;
		}

		//점프를 일정시간동안 수행
		Vector3 pos = TM.position;
		// startTime comes from AITimedStrategy.StartAI, so x follows the time since the whole
		// strategy began, while y below uses each half's own stateStartTime.
		float alpha = (Time.time - startTime) / jumpDuration;
		pos.x = MotionTweener.TweenMotion(
			0,
			alpha, startPos.x, destX - startPos.x, jumpDuration
		);

		if (state == State.RISING)
		{
			// Alpha is scaled by half of jumpDuration, so rising lasts the first half of the jump
			// and falling the second, landing as the horizontal travel ends.
			alpha = (Time.time - stateStartTime) / (jumpDuration * 0.5f);
			pos.y = MotionTweener.TweenMotion(
				14,
				alpha, startPos.y, jumpRiseDist, jumpDuration * 0.5f
			);
			// Falling begins at this point, from startPos.y plus jumpRiseDist, the height the
			// rise has reached.
			if (alpha >= 1)
			{
				state = State.FALLING;
				stateStartTime = Time.time;
			}
		}
		else if (state == State.FALLING)
		{
			alpha = (Time.time - stateStartTime) / (jumpDuration * 0.5f);
			pos.y = MotionTweener.TweenMotion(
				4,
				alpha, startPos.y + jumpRiseDist, -jumpRiseDist, jumpDuration * 0.5f
			);
			if (alpha >= 1)
			{
				state = State.LANDING;
				targetChar.SetAnim(jumpAnimEnd, WrapMode.Once);

				// Runs on the single frame when FALLING reaches alpha 1. After that, every update
				// returns early at the LANDING check, so the hit is tried once per jump.
				DoAttack();
			}
		}

		TM.position = pos;
		CheckDuration();
	}

	public virtual void DoAttack ()
	{
		if ((PlayerChar.instance.GetCurState() != Character.STATE_DEAD)	//주인공이 죽지 않았고
			&& (CheckCollision(PlayerChar.instance)))		//주인공과 충돌했으면
		{
			// The weapon's attack damage is scaled by damageMultiplier; for example, 20 with a
			// multiplier of 1.5 deals 30. A false return is treated as the player having died.
			if (!PlayerChar.instance.Damage(
				targetChar.GetCurWeapon().GetAttackDamage() * damageMultiplier,
				targetChar,
				blowPower,
				damageStateTime))
			{
				//주인공 죽었으니 주인공 효과음 종료
				PlayerChar.instance.StopAudio(0);
			}
		}
	}

	public virtual bool CheckCollision (Character targetChar)
	{
		// The attack box is centred on the landing x, attackBound.x wide, and spans world y from 0
		// to attackBound.y whatever the attacker's own height.
		float left1 = destX - attackBound.x * 0.5f;
		float right1 = destX + attackBound.x * 0.5f;
		float top1 = attackBound.y;
		float bottom1 = 0;

		Vector3 pos2 = targetChar.GetTransform().position;
		float left2 = pos2.x - targetChar.boundWidth * 0.5f;
		float right2 = pos2.x + targetChar.boundWidth * 0.5f;
		float top2 = pos2.y + targetChar.boundOffsetY + targetChar.boundHeight * 0.5f;
		float bottom2 = pos2.y + targetChar.boundOffsetY - targetChar.boundHeight * 0.5f;

		// The inequalities are strict, so boxes that only touch at an edge don't count as a hit.
		if ((left1 < right2) && (right1 > left2) && (bottom1 < top2) && (top1 > bottom2))
		{
			return true;
		}
		else
		{
			return false;
		}
	}
}
