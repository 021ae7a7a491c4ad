/*
 * Shop item that holds an armor value (default 10) and a suit texture.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ArmorSuit : ShopItem
{
	public int armor = 10;

	public Texture suitTexture;
}
