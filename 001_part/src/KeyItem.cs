/*
 * Pickup that adds one key to the player; GetItemType reports 5.
 */
using System;

[Serializable]
public class KeyItem : Item
{
	public KeyItem()
	{
	}

	public override void DoItemEffect()
	{
		PlayerChar.instance.AddKey(1);
	}

	public override int GetItemType()
	{
		return 5;
	}

	public override void Main()
	{
	}
}
