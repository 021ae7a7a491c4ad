/*
 * Empty Weapon subtype that the magic spells here derive from.
 */
using System;

using UnityEngine;

[Serializable]
public class MagicWeapon : Weapon
{
}
