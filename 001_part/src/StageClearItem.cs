/*
 * Item whose effect clears the stage; Awake sets destroyTime to 0 after the base setup.
 */
using System;
using UnityEngine;

[Serializable]
public class StageClearItem : Item
{
	public override void Awake() {
		base.Awake();
		destroyTime = 0;
	}
	
	public override void DoItemEffect()
	{
		GameManager.instance.StageClear();
	}
	
	public override int GetItemType() {return 9;}
}
