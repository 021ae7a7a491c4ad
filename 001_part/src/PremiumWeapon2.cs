/*
 * Same weapon offer, but chosen from weapon slots 5 to 8.
 */
using System;
using UnityEngine;

[Serializable]
public class PremiumWeapon2 : PremiumWeapon1 //extends PremiumWeapon1
{
	public PremiumWeapon2() {
	}
	
	public override void Refresh() {
		SelectWeapon(5, 9, 2);
	}
}
