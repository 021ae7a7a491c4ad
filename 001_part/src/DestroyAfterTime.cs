/*
 * Counts destroyTime down by frame time and destroys its GameObject once it reaches zero or below.
 */
using System;
using UnityEngine;

[System.Serializable]
public class DestroyAfterTime : MonoBehaviour
{
	
	public float destroyTime;
	
	public DestroyAfterTime() {
		// The huge default keeps the object alive until SetDestroyTime sets a real duration.
		destroyTime = 100000000000000000L;
	}
	
	public virtual void SetDestroyTime(float time1)
	{
		destroyTime = time1;	
	}
	
	public virtual void Update()
	{
		destroyTime -= Time.deltaTime;
		
		if(destroyTime <= 0)
		{
			UnityEngine.Object.Destroy(gameObject);
		}
	}
}
