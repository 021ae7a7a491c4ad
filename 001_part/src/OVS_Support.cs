/*
 * Support page whose content depends on build and market. Start loads an info texture for the
 * Korea build, choosing the SKT image or the shared KT/LGT image, and loads a button texture for
 * SKT only. On the SKT market, Update opens a lite or full review page when the button is tapped.
 * On_GUI draws the info texture, plus the button for SKT, only in the Korea build.
 */
using System;

[System.Serializable]
public class OVS_Support : OverlayState
{
	protected UnityEngine.Texture infoTexture;
	protected UnityEngine.Rect infoRect = new UnityEngine.Rect(112, 24, 256, 256);
	protected UnityEngine.Texture buttonTexture;
	protected UnityEngine.Rect buttonRect = new UnityEngine.Rect(195, 230, 91, 20);
	public OVS_Support() : base()
	{
		infoRect = AdjustRect1(infoRect);
		buttonRect = AdjustRect1(buttonRect);
	}
	public override void Start()
	{
		if(Constants.instance.isKoreaVersion)
		{
			if(Constants.instance.marketType == Market.SKT)
			{
				infoTexture = (UnityEngine.Texture)UnityEngine.Resources.Load("Texture/GameSupport_SKT");
				buttonTexture = (UnityEngine.Texture)UnityEngine.Resources.Load("Texture/question");
			}
			else
			{
				if((Constants.instance.marketType == Market.KT) || (Constants.instance.marketType == Market.LGT))
				{
					infoTexture = (UnityEngine.Texture)UnityEngine.Resources.Load("Texture/GameSupport_KT");
				}
			}
		}
	}
	public override void Update()
	{
		if(Constants.instance.marketType == Market.SKT)
		{
			if(UnityEngine.Input.GetMouseButtonUp(0))
			{
				// y is flipped because Input.mousePosition starts at the bottom left, while
				// buttonRect is measured from the top.
				UnityEngine.Vector2 touchPoint = new UnityEngine.Vector2(UnityEngine.Input.mousePosition.x, UnityEngine.Screen.height - UnityEngine.Input.mousePosition.y);
				if(buttonRect.Contains(touchPoint))
				{
					// Lite and full builds open different pages.
					if(Constants.instance.isLiteVersion)
					{
						UnityEngine.Application.OpenURL("http://m.publisher.example/event/AD/review/colosseum/s_free.php");
					}
					else
					{
						UnityEngine.Application.OpenURL("http://m.publisher.example/event/AD/review/colosseum/s_plus.php");
					}
				}
			}
		}
	}
	public override void On_GUI()
	{
		if(Constants.instance.isKoreaVersion)
		{
			UnityEngine.Graphics.DrawTexture(infoRect, infoTexture);
			if(Constants.instance.marketType == Market.SKT)
			{
				UnityEngine.Rect btnRect = GetButtonRect(buttonRect);
				UnityEngine.Graphics.DrawTexture(btnRect, buttonTexture);
			}
		}
	}
}
