/*
 * Controls a door built from child renderers and animations. Awake caches every child material and
 * Animation, SetMainTexture retextures all cached materials, and SetAnim crossfades every
 * animation to the named clip, played once. Stage start activates the door and plays Open, and
 * shop start deactivates the whole hierarchy.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Door : MonoBehaviour
{
	protected UnityScript.Lang.Array materialList = new UnityScript.Lang.Array();
	
	protected UnityScript.Lang.Array animList = new UnityScript.Lang.Array();
	
	protected GameObject gameObj;
	
	protected Transform TM;

	public virtual void OnStageStart(int stageNum)
	{
		gameObj.SetActiveRecursively(true);
		OpenDoor();
	}
		
	public virtual void OnShopStart()
	{
		gameObj.SetActiveRecursively(false);
	}

	public virtual void OpenDoor()
	{
		SetAnim("Open");
	}

	public virtual void CloseDoor()
	{
		SetAnim("Close");		
	}	
	
	public virtual void Awake()
	{
		gameObj = gameObject;
		TM = transform;
		
		// Caching happens only in Awake, so children added later are not retextured or animated.
		Component[] renderers = TM.GetComponentsInChildren(typeof(Renderer));
		
		foreach(UnityEngine.Renderer r in renderers)
		{
			if(r.material)
			{
				materialList.Add(r.material);
			}
		}
		
		Component[] anims = TM.GetComponentsInChildren(typeof(Animation));
		foreach(UnityEngine.Animation a in anims)
		{
			animList.Add(a);
		}
	}
	
	public virtual void SetMainTexture(Texture tex)
	{
		foreach(Material m1 in materialList)
		{
			m1.mainTexture = tex;
		}
	}
	
	public virtual void SetAnim(String animName)
	{
		foreach(Animation m1 in animList)
		{
			m1.CrossFade(animName, 0.01f);
			m1.wrapMode = WrapMode.Once;
		}
	}
}
