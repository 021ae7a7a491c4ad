/*
 * Base for timed effects attached to a Character. Subclasses override Update, Destroy and
 * GetTypeID, and the base returns -1 as its type.
 */
using UnityEngine;

[System.Serializable]
public class BuffDebuff {
	
	protected Character ownerChar;
	/// <summary>
	/// Integer copies of BuffType values, usable where ints are needed.
	/// </summary>
	public const int TYPE_SPEED_UP = (int)BuffType.SPEED_UP, TYPE_POWER_UP = (int)BuffType.POWER_UP, TYPE_ARMOR_UP = (int)BuffType.ARMOR_UP, TYPE_ICE = (int)BuffType.ICE_DEBUFF, TYPE_FIRE = (int)BuffType.FIRE_DEBUFF, TYPE_BERSERK = (int)BuffType.BERSERK;
	
	public BuffDebuff()
	{
	}

	public virtual void  Update()
	{
	}

	public virtual void  Destroy()
	{
	}

	public virtual int GetTypeID() { return -1; }
	
	public virtual void Main(){}
}
