/*
 * Plain data on a shop prefab: price, type, level, icon cell, stage gate.
 */
using System;

using UnityEngine;

[Serializable]
public class ShopItem : MonoBehaviour
{
	public int		price;
	public int		productType;
	public int		productLevel;
	public Vector2	iconIndex;
	public int minStageToBuy;
	
}
