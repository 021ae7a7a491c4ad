/*
 * Full-screen overlay that cycles five banner images from Resources, with a text image drawn over
 * them, until a tap or left click returns to the main menu.
 */
using UnityEngine;

[System.Serializable]
public class OVS_BannerMode : OverlayState
{
	protected Rect bannerRect;
	protected Rect bannerTextRect;
	
	protected Texture[] bannerTextures;
	protected Texture bannerTextTexture;
	
	protected float bannerStartTime;

	public OVS_BannerMode()
	{
		bannerRect = new Rect( 0, 0, 480, 320 );
		bannerTextRect = new Rect( 0, 0, 391, 175 );
		bannerTextures = new Texture[5];
		bannerRect = AdjustRect1( bannerRect );
		bannerTextRect = AdjustRect1( bannerTextRect );
	}
	
	public override void Start()
	{
		bannerStartTime = Time.time;
		
		LoadBanners();
	}
	
	public override void Update()
	{
		if( Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Ended
			|| Input.GetMouseButtonUp(0) )
		{
			// The texture references are dropped before the state is cleared, so this state no
			// longer holds the banners.
			UnLoadBanners();
			_overlayDisplay.SetNoneState();
			GameManager.instance.BackToMainMenu();
		}
	}
	
	public override void On_GUI()
	{
		int frameTime = (int)(Time.time - bannerStartTime);
		// Each banner stays three seconds: at 7.4 s the elapsed 7 gives index 2, and at 16 s the
		// index wraps back to 0.
		int frameCount = (frameTime / 3) % bannerTextures.Length;
		
		// The grey tint darkens the banner behind the text image.
		Graphics.DrawTexture( bannerRect, bannerTextures[frameCount], new Rect(0,0,1,1), 0, 0, 0, 0, new Color(0.25f,0.25f,0.25f));
		GUI.DrawTexture( bannerTextRect, bannerTextTexture );
	}
	
	public virtual void LoadBanners()
	{
		for( int i = 0 ; i < 5 ; i++ )
		{
			Object obj = Resources.Load("Banner/Banner" + i );
			
			if( obj == null ) Debug.Log( "null!!" );
			
			bannerTextures[i] = (Texture)obj;
		}
		if( Constants.instance.isKoreaVersion )
		{
			bannerTextTexture = (Texture)Resources.Load("Banner/BannerTextKor");
		}
		else
		{
			bannerTextTexture = (Texture)Resources.Load("Banner/BannerText");
		}
	}
	
	public virtual void UnLoadBanners()
	{
		for( int i = 0 ; i < 5 ; i++ )
		{
			bannerTextures[i] = null;
		}
		bannerTextTexture = null;
	}
}
