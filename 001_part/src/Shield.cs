/*
 * Shop item that is shown or hidden by toggling its GameObject's active flag, and that holds
 * knockback, block sound and heart count values.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Shield : ShopItem
{	
	public float knockBackForce;

	public AudioClip blockSound;
	
	public int heartAddCount;
	
	protected GameObject gameObj;
	
	public virtual void Awake()
	{
		gameObj = gameObject;
	}
	
	public virtual void Enable(bool bEnable)
	{
		gameObj.active = bEnable;
	}
	
	public virtual bool IsEnabled()
	{
		return gameObj.active;
	}
}
