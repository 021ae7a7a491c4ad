/*
 * Adds nothing, so it is a one-time PremiumItem purchase saved as a flag under its ID.
 */
using System;
using UnityEngine;

[Serializable]
public class ReduceCooltime : PremiumItem //extends PremiumItem
{
}
