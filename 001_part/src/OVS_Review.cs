/*
 * Shows a popup image with yes and no buttons and pauses the game with input while it is open. The
 * constructor fixes the three rectangles once, Start loads the textures and pauses, Update
 * hit-tests mouse releases against the stored rectangles, and On_GUI draws them. Either button
 * ends the overlay through the owning display and resumes play. Yes also opens a web page chosen
 * by market type and the lite flag.
 */
using System;

[Serializable]
public class OVS_Review : OverlayState
{
	protected UnityEngine.Texture infoTexture;
	protected UnityEngine.Texture yesTexture;
	protected UnityEngine.Texture noTexture;
	protected UnityEngine.Rect infoRect;
	protected UnityEngine.Rect yesRect;
	protected UnityEngine.Rect noRect;

	public OVS_Review()
	{
		// Coordinates are written for a 480 by 320 layout and passed through AdjustRect1; Update
		// tests clicks against these stored results.
		infoRect = new UnityEngine.Rect(0, 0, 480, 320);
		yesRect = new UnityEngine.Rect(56, 270, 127, 25);
		noRect = new UnityEngine.Rect(290, 270, 140, 25);
		infoRect = AdjustRect1(infoRect);
		yesRect = AdjustRect1(yesRect);
		noRect = AdjustRect1(noRect);
	}

	public override void  Start()
	{
		// Textures are loaded only when isKoreaVersion is set; otherwise the fields keep whatever
		// value they already held.
		if (Constants.instance.isKoreaVersion)
		{
			infoTexture = (UnityEngine.Texture) UnityEngine.Resources.Load("Texture/CH_event01");
			yesTexture = (UnityEngine.Texture) UnityEngine.Resources.Load("Texture/CH_event01_yes");
			noTexture = (UnityEngine.Texture) UnityEngine.Resources.Load("Texture/CH_event01_no");
		}
		GameManager.instance.PauseWithInput(true);
	}

	public override void  Update()
	{
		if (UnityEngine.Input.GetMouseButtonUp(0))
		{
			// Input reports y from the bottom of the screen, while these rectangles use GUI
			// coordinates measured from the top, so y is flipped: on a 320-pixel-high screen a
			// release at y 50 becomes 270, the row of the buttons.
			UnityEngine.Vector2 mousePos = new UnityEngine.Vector2(UnityEngine.Input.mousePosition.x, UnityEngine.Screen.height - UnityEngine.Input.mousePosition.y);
			if (yesRect.Contains(mousePos))
			{
				_overlayDisplay.SetNoneState();
				GameManager.instance.PauseWithInput(false);
				// Only these two market types open a page; for any other market, yes just closes
				// the overlay like no.
				if (Constants.instance.marketType == Market.KT)
				{
					if (Constants.instance.isLiteVersion)
						UnityEngine.Application.OpenURL("http://m.studio.example/event/AD/review/colosseum/k_free.php");
					else
						UnityEngine.Application.OpenURL("http://m.studio.example/event/AD/review/colosseum/k_plus.php");
				}
				else if (Constants.instance.marketType == Market.SKT)
				{
					if (Constants.instance.isLiteVersion)
						UnityEngine.Application.OpenURL("http://m.studio.example/event/AD/review/colosseum/s_free.php");
					else
						UnityEngine.Application.OpenURL("http://m.studio.example/event/AD/review/colosseum/s_plus.php");
				}
			}
			else if (noRect.Contains(mousePos))
			{
				_overlayDisplay.SetNoneState();
				GameManager.instance.PauseWithInput(false);
			}
		}
	}

	public override void  On_GUI()
	{
		UnityEngine.Graphics.DrawTexture(infoRect, infoTexture);
		UnityEngine.Rect yesButtonRect = GetButtonRect(yesRect);
		UnityEngine.Rect noButtonRect = GetButtonRect(noRect);
		UnityEngine.Graphics.DrawTexture(yesButtonRect, yesTexture);
		UnityEngine.Graphics.DrawTexture(noButtonRect, noTexture);
	}
}
