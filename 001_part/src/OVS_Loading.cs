/*
 * Draws the loading texture into a fixed rect that the constructor passes once through
 * AdjustRect1.
 */
using System;

[System.Serializable]
public class OVS_Loading : OverlayState
{
	protected UnityEngine.Rect textRect = new UnityEngine.Rect(155.6f, 140.48f, 168.8f, 39.04f);
	public OVS_Loading() : base()
	{
		textRect = AdjustRect1(textRect);
	}
	public override void On_GUI()
	{
		UnityEngine.Graphics.DrawTexture(textRect, _overlayDisplay.loadingTexture);
	}
}
