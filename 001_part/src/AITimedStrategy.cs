using UnityEngine;

[System.Serializable]
public class AITimedStrategy : AIStrategy
{
	public float duration = 1.5f;

	protected float startTime = 0;

	public AITimedStrategy () {
		duration = 1.5f;
	}

	public override void StartAI (){
		// StartAI on this class sets only the start time; subclasses must call base so duration is
		// measured from their start.
		startTime = Time.time;
	}

	public virtual void CheckDuration () //스트레티지가 주어진 시간 넘겼는지 조사, 넘겼으면 랜덤 설정
	{
		// Strictly greater, so a duration of 0 ends after the first frame with time elapsed.
		if (Time.time - startTime > duration)
		{
			targetChar.RandomSelectAIStrategy();
		}
	}
}
