using System;

/// <summary>
/// Type IDs of buffs and debuffs, as returned by BuffDebuff.GetTypeID; a character holds at most
/// one buff of each type.
/// </summary>
[Serializable]
public enum BuffType {
	SPEED_UP = 1,
	POWER_UP = 2,
	ARMOR_UP = 3,
	ICE_DEBUFF = 4,
	FIRE_DEBUFF = 5,
	BERSERK = 6,
	BLOODSUCKING = 7,
	FEARED = 8,
}
