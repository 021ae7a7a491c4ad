using UnityEngine;

[System.Serializable]
public class AIKeepDistance : AITimedStrategy
{
	public float minDist = 0;
	public float maxDist = 0;

	public override void UpdateAI ()
	{
		Vector3 playerPos = PlayerChar.instance.GetTransform().position;
		float destX = TM.position.x;
		float offset = playerPos.x - destX;
		float dist = Mathf.Abs(offset);
		int state = targetChar.GetCurState();

		// Facing is set only when inside the band, so while moving the character keeps whatever
		// facing Move gives.
		if (offset > 0)		//우측에 있으면
		{
			// With minDist above maxDist the band is empty and the character keeps moving back and
			// forth.
			if (dist < minDist)	//민 디스턴스보다 짧으면 왼쪽으로 이동
			{
				targetChar.Move(-1);
			}
			else if (dist > maxDist)	//맥스 디스턴스보다 길면 오른쪽으로 이동
			{
				targetChar.Move(1);
			}
			else	//적당한 위치면 서서 오른쪽 바라보게 하기
			{
				targetChar.StopMove();
				targetChar.SetCharDir(false);
			}
		}
		else	//좌측, 정면에 있으면
		{
			if (dist < minDist)	//민 디스턴스보다 짧으면 오른쪽으로 이동
			{
				targetChar.Move(1);
			}
			else if (dist > maxDist)	//맥스 디스턴스보다 길면 왼쪽으로 이동
			{
				targetChar.Move(-1);
			}
			else	//적당한 위치면 서서 왼쪽 바라보게 하기
			{
				targetChar.StopMove();
				targetChar.SetCharDir(true);
			}

		}

		CheckDuration();
	}
}
