/*
 * Draws the credit texture from the overlay display into a fixed rect that the constructor passes
 * once through AdjustRect1.
 */
using System;

[System.Serializable]
public class OVS_Credit : OverlayState
{
	protected UnityEngine.Rect drawRect = new UnityEngine.Rect(112, 10, 256, 256);
	public OVS_Credit() : base()
	{
		drawRect = AdjustRect1(drawRect);
	}
	public override void On_GUI()
	{
		UnityEngine.Graphics.DrawTexture(drawRect, _overlayDisplay.creditTexture);
	}
}
