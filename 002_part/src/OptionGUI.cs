/*
 * Settings screen with toggle buttons for music, sound and blood, plus a back button. Init reads
 * the saved flags from PlayerPrefs, where a missing key means on except LifeCount_ON, which
 * defaults to off. RefreshButtonOnOff then points each toggle's texture at its on or off atlas
 * region. Each toggle press flips the local flag, tells the manager and refreshes the art; the
 * code shown here never writes PlayerPrefs itself.
 */
using UnityEngine;

public class OptionGUI : GUIScene
{
	protected _Sprite	_background;
	protected _Sprite	_bgmButton;
	protected _Sprite	_soundButton;
	
	protected _Sprite	_bloodButton;

	protected _Sprite	_backButton;
	
	protected bool _bgmOn = true;
	protected bool _soundOn = true;
	protected bool _lifeCountOn = false;			
	protected bool _bloodOn = true;	
	
	protected Rect bgmOnButtonSrcRect			= new Rect(167f		,867f	,167f	,56f	);
	protected Rect bgmOffButtonSrcRect			= new Rect(167f		,923f	,167f	,56f	);
	protected Rect soundOnButtonSrcRect			= new Rect(0f		,925f	,167f	,58f	);
	protected Rect soundOffButtonSrcRect		= new Rect(0f		,867f	,167f	,58f	);
	
	protected Rect lifeCountOnButtonSrcRect		= new Rect(512		,987	,180	,36		);
	protected Rect lifeCountOffButtonSrcRect	= new Rect(512		,1024	,180	,36		);
	
	protected Rect bloodOnButtonSrcRect			= new Rect(702f		,987f	,162f	,36f	);
	protected Rect bloodOffButtonSrcRect		= new Rect(702f		,1023f	,162f	,36f	);
	
	protected Rect backButtonSrcRect			= new Rect(0f		,1024f	,150f	,91f	);
	protected Rect backButtonDownSrcRect		= new Rect(150f		,1024f	,150f	,91f	);
		
	protected Rect bgmButtonRect			= new Rect(160f		,50f	,167f	,60f	);
	protected Rect soundButtonRect			= new Rect(152f		,110f	,167f	,60f	);
	
	protected Rect lifeCountButtonRect		= new Rect(152		,150	,180	,36		);
	protected Rect bloodButtonRect			= new Rect(159f		,180f	,162f	,36f	);	
		
	protected Rect backButtonRect			= new Rect(190		,270	,100	,57		);	
	
    public OptionGUI() : base() {
    }

    public override void Init()
    {
		// Toggles get only one source rect; their on or off look is set afterwards by
		// RefreshButtonOnOff.
		_bgmButton			= AddButton0( bgmOnButtonSrcRect					, bgmButtonRect			, 9f);
		_soundButton		= AddButton0( soundOnButtonSrcRect					, soundButtonRect		, 9f);

		_bloodButton		= AddButton0( bloodOnButtonSrcRect					, bloodButtonRect		, 9f);

		_backButton			= AddButton( backButtonSrcRect		, backButtonDownSrcRect	, backButtonRect		, 9f);
		
		// The flags load after the buttons exist, because RefreshButtonOnOff looks the buttons up
		// by sprite.
		_bgmOn				= PlayerPrefs.GetInt("BGM_ON",1) == 1;
		_soundOn			= PlayerPrefs.GetInt("Sound_ON",1) == 1;
		_lifeCountOn		= PlayerPrefs.GetInt("LifeCount_ON",0) == 1;
		_bloodOn			= PlayerPrefs.GetInt("Blood_ON",1) == 1;
		
		RefreshButtonOnOff();
		
		Show(false);
    }
	
	/// <summary>
	/// Converts only the x,y pixel corner of the on or off rect to UV and assigns it as the
	/// lower-left UV. The on and off regions must therefore share the button's size; for example,
	/// sound on at (0,925) and sound off at (0,867) are both 167x58.
	/// </summary>
	protected void RefreshButtonOnOff()
	{
		_SpriteButton spriteButton;
		
		spriteButton = _spriteUI.GetSpriteButton(_bgmButton);
		if(_bgmOn)
			spriteButton.standardLowerLeftUV = _spriteUI.PixelCoordToUVCoord((int)bgmOnButtonSrcRect.x	, (int)bgmOnButtonSrcRect.y);
		else
			spriteButton.standardLowerLeftUV = _spriteUI.PixelCoordToUVCoord((int)bgmOffButtonSrcRect.x	, (int)bgmOffButtonSrcRect.y);
		
		spriteButton = _spriteUI.GetSpriteButton(_soundButton);
		if(_soundOn)
			spriteButton.standardLowerLeftUV = _spriteUI.PixelCoordToUVCoord((int)soundOnButtonSrcRect.x	, (int)soundOnButtonSrcRect.y);
		else
			spriteButton.standardLowerLeftUV = _spriteUI.PixelCoordToUVCoord((int)soundOffButtonSrcRect.x	, (int)soundOffButtonSrcRect.y);
		
		spriteButton = _spriteUI.GetSpriteButton(_bloodButton);
		if(_bloodOn)
			spriteButton.standardLowerLeftUV = _spriteUI.PixelCoordToUVCoord((int)bloodOnButtonSrcRect.x	, (int)bloodOnButtonSrcRect.y);
		else
			spriteButton.standardLowerLeftUV = _spriteUI.PixelCoordToUVCoord((int)bloodOffButtonSrcRect.x	, (int)bloodOffButtonSrcRect.y);
		
		
		// Copies the sound flag into the manager's IsPlayButtonSound on every refresh, including
		// the first one during Init.
		_myUIManager.IsPlayButtonSound = _soundOn;
	}

	public override void OnMouseUp(_Sprite sprite, Vector2 pos)
	{

		// This runs before any flag changes, so it sees the IsPlayButtonSound value set by the
		// previous refresh.
		_myUIManager.PlayButtonSound();
		
		if(sprite == _bgmButton)
		{
			_bgmOn = !_bgmOn;
			_myUIManager.SendMsg_TurnBGM(_bgmOn);
			RefreshButtonOnOff();
		}
		else if(sprite == _soundButton)
		{
			_soundOn = !_soundOn;
			_myUIManager.SendMsg_TurnSound(_soundOn);
			RefreshButtonOnOff();
		}
		else if(sprite == _bloodButton)
		{
			_bloodOn = !_bloodOn;
			_myUIManager.SendMsg_TurnBlood(_bloodOn);
			RefreshButtonOnOff();
		}
		else if(sprite == _backButton)
		{
			_myUIManager.ChangeToMainMenuGUI();			
		}
	}

}
