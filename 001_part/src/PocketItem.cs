/*
 * Item whose effect does nothing; only its type number sets it apart.
 */
using System;
using UnityEngine;

[Serializable]
public class PocketItem : Item
{
	public override void DoItemEffect() {}
	public override int GetItemType() {return 8;}
}
