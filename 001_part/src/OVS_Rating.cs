/*
 * Draws a rating info texture in a fixed adjusted rect. Start loads that texture only in the Korea
 * build, so elsewhere infoTexture stays unset.
 */
using System;

[System.Serializable]
public class OVS_Rating : OverlayState
{
	protected UnityEngine.Texture infoTexture;
	protected UnityEngine.Rect infoRect = new UnityEngine.Rect(112, 24, 256, 256);
	public OVS_Rating() : base()
	{
		infoRect = AdjustRect1(infoRect);
	}
	public override void Start()
	{
		if(Constants.instance.isKoreaVersion)
		{
			infoTexture = (UnityEngine.Texture)UnityEngine.Resources.Load("Texture/RatingInfo");
		}
	}
	public override void On_GUI()
	{
		UnityEngine.Graphics.DrawTexture(infoRect, infoTexture);
	}
}
