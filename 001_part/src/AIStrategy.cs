using UnityEngine;

[System.Serializable]
public class AIStrategy : MonoBehaviour
{
	/// <summary>
	/// Weight is read by the selection code outside this class.
	/// </summary>
	public float weight = 0;
	protected EnemyChar targetChar;
	protected Transform TM;

	public AIStrategy ()
	{
	}

	public virtual void SetTargetChar (EnemyChar char1)
	{
		targetChar = char1;
	}

	public virtual void Awake () {
		TM = transform;
	}

	public virtual void StartAI () {
	}

	public virtual void EndAI () {
	}

	public virtual void UpdateAI () {
	}

	/// <summary>
	/// In range means between minDist and attackRange; closer than minDist only counts when the
	/// enemy is pinned at its movement limit.
	/// </summary>
	protected virtual bool CanAttackPlayer (float offset, float dist)	//플레이어가 공격 가능 범위 내에 있으면 true 반환
	{
		if (dist <= targetChar.attackRange)
		{
			if (dist >= targetChar.minDist)
			{
				return true;
			}

			//너무 가까워도 더 물러날 수 없는 위치면 공격 가능
			if (offset >= 0)
			{
				if (TM.position.x <= targetChar.GetMinX())
				{
					return true;
				}
			}
			else
			{
				if (TM.position.x >= targetChar.GetMaxX())
				{
					return true;
				}
			}
		}

		return false;
	}
}
