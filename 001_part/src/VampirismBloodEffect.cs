/*
 * Moves a blood drop from a randomly jittered start point to its target character over
 * _movingDuration with a steep ease-out, then heals the target by _healHP and destroys itself.
 * Until SetTarget is called, Update does nothing and the drop stays where it is.
 */
using System;
using UnityEngine;

[System.Serializable]
public class VampirismBloodEffect : MonoBehaviour
{
	
	public float _movingDuration;
	public float _spawnRange;
	
	protected Character _targetChar;
	protected Vector3 _startPos;
	protected float _spawnedTime = 0.0f;
	protected Transform _TM;
	protected float _healHP = 0.0f;

	public virtual void Awake ()
	{
		_spawnedTime = Time.time;
		
		_TM = transform;
		
		_startPos = _TM.position;
		
		// The jitter uses _spawnRange as it stands in Awake, so values set after instantiation do
		// not affect it.
		_startPos.x += UnityEngine.Random.Range(-_spawnRange, _spawnRange);
		_startPos.y += UnityEngine.Random.Range(-_spawnRange, _spawnRange);
	}
	
	public virtual void SetTarget(Character targetChar)
	{
		_targetChar = targetChar;
	}
	
	public virtual void SetHealHP(float healHP)
	{
		_healHP = healHP;	
	}
	
	public virtual void Update ()
	{
		if(_targetChar != null)
		{
			float tweenVar = (Time.time-_spawnedTime)/_movingDuration;
			
			if(tweenVar < 1.0f)
			{
				Vector3 targetPos = _targetChar.GetTransform().position;
				targetPos.y += _targetChar.boundOffsetY;
				
				Vector3 movePos;

				movePos.x = MotionTweener.TweenMotion(MotionTweener.EASE_OUT_STEEP, tweenVar, _startPos.x, (targetPos.x-_startPos.x), _movingDuration);
				movePos.y = MotionTweener.TweenMotion(MotionTweener.EASE_OUT_STEEP, tweenVar, _startPos.y, (targetPos.y-_startPos.y), _movingDuration);
				// z is pinned at -0.2 whatever the start or target depth.
				movePos.z = -0.2f;

				_TM.position = movePos;
			}
			else
			{
				// The heal is applied only once, because the object is destroyed right after.
				_targetChar.Heal(_healHP);
				
				UnityEngine.Object.Destroy(gameObject);
			}			
		}
	}
}
