/*
 * Fades the material alpha linearly from visibilityStart to visibilityEnd between
 * visibleAnimStartTime and visibleAnimEndTime, counted from Start; outside that window the alpha
 * keeps its last value.
 */
using System;
using UnityEngine;

[System.Serializable]
public class IceEffect : MonoBehaviour
{
	public float visibleAnimStartTime;
	
	public float visibleAnimEndTime;

	public float visibilityStart;
	
	public float visibilityEnd;
	
// ------------------------------------------------------------------
	
	protected Material targetMaterial;
	
	protected float creationTime;
	
	public virtual void Start()
	{
		Renderer trRenderer = renderer;
		if(trRenderer)
		{
			targetMaterial = trRenderer.material;
		}
		
		creationTime = Time.time;
	}

	public virtual void Update()
	{
		float time = Time.time-creationTime;
		
		if( ( time >= visibleAnimStartTime )	// 시간 체크
		&&  ( time <= visibleAnimEndTime   )
		&&  targetMaterial						// null 체크
		)
		{
				// 보간 
				float tweenVar = (time-visibleAnimStartTime)/(visibleAnimEndTime-visibleAnimStartTime);
				
				float visibility = visibilityStart + tweenVar*(visibilityEnd - visibilityStart);
				
				// alpha 계산
				Color color = targetMaterial.color;
				color.a = visibility;
				targetMaterial.color = color;
		}
	}
}
