/*
 * Hides the renderer once visibleTime has passed since Awake and destroys the object after
 * destroyTime. With the defaults (10 and 1), destruction comes first, so hiding only matters when
 * visibleTime is set lower.
 */
using System;
using UnityEngine;

[System.Serializable]
public class EffectDestroy : MonoBehaviour
{
	public float visibleTime = 10.0f;
	
	public float destroyTime = 1.0f;
	
	protected float creationTime;
	
	protected bool visible = true;
	
	public virtual void Awake()
	{
		creationTime = Time.time;
	}
	
	public virtual void Update()
	{
		if((Time.time-creationTime) > visibleTime)
		{		
			
			if( visible == true )
			{
				Renderer trRenderer = renderer;
				if(trRenderer)
				{
					trRenderer.enabled = false;
				}
				visible=false;
			}
		}
		
		if((Time.time-creationTime) > destroyTime)
		{
			UnityEngine.Object.Destroy(gameObject);
		}
	}
}
