using UnityEngine;
using System;

[Serializable]
public enum ItemType {
None		= 0,
ArmorUp,	// damage by receive is reduced to the amount of less than equal.
Healing,	// recover physical strength.
PowerUp,	// invalid percentage of damage.
SpeedUp,
Key,
Coin,
Gem,
Pocket,		// own item.
StageClear,
}	// enum ItemType
