/*
 * Draws the difficulty title texture into a fixed rect that the constructor passes once through
 * AdjustRect1.
 */
using System;

[System.Serializable]
public class OVS_Difficulty : OverlayState
{
	protected UnityEngine.Rect textRect = new UnityEngine.Rect(144, 30, 192, 48);
	public OVS_Difficulty() : base()
	{
		textRect = AdjustRect1(textRect);
	}
	public override void On_GUI()
	{
		UnityEngine.Graphics.DrawTexture(textRect, _overlayDisplay.difficultyTitleTexture);
	}
}
