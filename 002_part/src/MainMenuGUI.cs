/*
 * Main menu that routes each button to a manager screen change, recording the chosen mode first
 * where needed. Init registers the shared buttons, then either support and rating buttons or a
 * credits button, depending on the manager's _isKoreaVersion flag. OnMouseUp sets GameModeID and
 * IsNewGame before every save-slot switch, so the save-slot and character screens can read them
 * later. Show and SetSaveExist together keep the continue button hidden while _bSaveExist is
 * false, whether the flag changes before the menu is shown or while it is showing.
 */
using UnityEngine;

public class MainMenuGUI : GUIScene
{
    protected _Sprite		_background;
	protected _Sprite		_newGameButton;
	protected _Sprite		_continueButton;
	protected _Sprite		_fullversionButton;
	protected _Sprite		_optionButton;
	protected _Sprite		_blitzButton;
	protected _Sprite		_rankingButton;
	protected _Sprite		_creditButton;
	protected _Sprite		_ratingButton;
	protected _Sprite		_supportButton;
	
	protected Rect newGameButtonSrcRect		= new Rect(0f		,582f	,174f	,72f	);
	protected Rect newGameButtonDownSrcRect	= new Rect(174f		,582f	,174f	,72f	);
	protected Rect continueButtonSrcRect	= new Rect(0f		,654f	,174f	,72f	);
	protected Rect continueButtonDownSrcRect= new Rect(174f	,654f	,174f	,72f	);
	protected Rect fullversionButtonSrcRect	= new Rect(750f		,920f	,273f	,70f	);
	
	protected Rect optionButtonSrcRect		= new Rect(0f		,726f	,174f	,72f	);
	protected Rect optionButtonDownSrcRect	= new Rect(174f		,726f	,174f	,72f	);	
		
	protected Rect blitzModeButtonSrcRect	= new Rect(0	,232	,163	,68		);
	protected Rect blitzModeButtonDownSrcRect=new Rect(0	,304	,163	,68		);	
	protected Rect rankingButtonSrcRect		= new Rect(166f		,229f	,141f	,61f	);
	protected Rect rankingButtonDownSrcRect	= new Rect(166f		,301f	,141f	,61f	);	

	protected Rect creditButtonSrcRect		= new Rect(598f		,947f	,141f	,61f	);
	protected Rect creditButtonDownSrcRect	= new Rect(514f		,1022f	,141f	,61f	);
	
	protected Rect ratingButtonSrcRect		= new Rect(169f		,42f	,112f	,32f	);
	protected Rect ratingButtonDownSrcRect	= new Rect(167f		,46f	,116f	,36f	);
	protected Rect supportButtonSrcRect		= new Rect(169f		,76f	,112f	,32f	);
	protected Rect supportButtonDownSrcRect	= new Rect(167f		,80f	,116f	,36f	);
	
	protected Rect newGameButtonRect		= new Rect(157f		,120f	,165f	,68f	);
	protected Rect continueButtonRect		= new Rect(157f		,185f	,165f	,68f	);	
	protected Rect fullversionButtonRect	= new Rect(130f		,162f	,220f	,57f	);	
	
	protected Rect optionButtonRect			= new Rect(325f		,150f	,118f	,48f	);	
	
	protected Rect blitzModeButtonRect		= new Rect(157		,250	,156	,64		);
	protected Rect rankingButtonRect		= new Rect(330f		,200f	,96f	,41f	);
	protected Rect creditButtonRect			= new Rect(330f		,250f	,96f	,41f	);	
	
	protected Rect ratingButtonRect			= new Rect(0f		,288f	,112f	,32f	);	
	protected Rect supportButtonRect		= new Rect(0f		,255f	,112f	,32f	);	

	/// <summary>
	/// Starts true, so the continue button stays visible until SetSaveExist(false) is called.
	/// </summary>
	protected bool _bSaveExist = true;
    public MainMenuGUI() : base() {
    }
    public override void Init()
    {
		_newGameButton		= AddButton( newGameButtonSrcRect		, newGameButtonDownSrcRect	, newGameButtonRect		, 9f);
		_continueButton		= AddButton( continueButtonSrcRect		, continueButtonDownSrcRect	, continueButtonRect	, 9f);
				
		_optionButton		= AddButton( optionButtonSrcRect		, optionButtonDownSrcRect	, optionButtonRect		, 9f);
			
		_blitzButton		= AddButton( blitzModeButtonSrcRect		, blitzModeButtonDownSrcRect, blitzModeButtonRect	, 9f);
		_rankingButton		= AddButton( rankingButtonSrcRect		, rankingButtonDownSrcRect	, rankingButtonRect		, 9f);
		
		// Only one branch runs, so either _creditButton or both _supportButton and _ratingButton
		// stay null. OnMouseUp still compares against them, but a null field never matches because
		// null releases return early.
		if(_myUIManager._isKoreaVersion == true)
		{
			_supportButton		= AddButton( supportButtonSrcRect		, supportButtonDownSrcRect	, supportButtonRect		, 9f);
			_ratingButton		= AddButton( ratingButtonSrcRect		, ratingButtonDownSrcRect	, ratingButtonRect		, 9f);
		}
		else
		{
			_creditButton		= AddButton( creditButtonSrcRect		, creditButtonDownSrcRect	, creditButtonRect		, 9f);
		}
		
		Show(false);
    }

	public override void OnMouseUp(_Sprite sprite, Vector2 pos)
	{
		// Releases that hit no sprite end here, before the click sound.
		if(sprite == null) return;
		
		_myUIManager.PlayButtonSound();

		if(sprite == _newGameButton)
		{		
			// New game uses mode 0 with IsNewGame true, so the save-slot screen sends any slot on
			// to character selection.
			_myUIManager.GameModeID = 0;	
			_myUIManager.IsNewGame = true;	
			_myUIManager.ChangeToSaveSlotGUI();
			
		}
		else if(sprite == _blitzButton)
		{
			// Blitz uses mode 1 without the new-game flag. An occupied slot then loads, and an
			// empty one goes to character selection, which skips the difficulty screen in mode 1.
			_myUIManager.GameModeID = 1;	
			_myUIManager.IsNewGame = false;
			_myUIManager.ChangeToSaveSlotGUI(); 
		}
		else if(sprite == _rankingButton)
		{
			FlurryLogHelper.Event_FacebookRanking();
			_myUIManager.ChangeToRankingGUI(); 
		}
		else if(sprite == _continueButton)
		{
			// Continue uses mode 0 like a new game but clears IsNewGame, which lets saved slots
			// load directly.
			_myUIManager.GameModeID = 0;	
			_myUIManager.IsNewGame = false; 
			_myUIManager.ChangeToSaveSlotGUI();
		}
		else if(sprite==_optionButton)
		{
			_myUIManager.ChangeToOptionGUI();
		}
		else if(sprite==_creditButton)
		{
			_myUIManager.ChangeToCreditGUI();
		}
		else if(sprite==_ratingButton)
		{
			_myUIManager.ChangeToRatingGUI();
		}
		else if(sprite==_supportButton)
		{
			_myUIManager.ChangeToSupportGUI();
		}


	}
	
	public override void Show(bool bShow)
	{
		base.Show(bShow);
		
		// The Android news banner follows the menu's visibility both on show and on hide.
		if( Application.platform==RuntimePlatform.Android )
			RalratiaADBinding.showNewsBanner(bShow);
		
		if(bShow)
		{
			// Showing the menu also turns on the shared GUI background object; hiding leaves that
			// object as it is.
			_myUIManager._guiBackgroundObj.active = true;
			// This only hides: when _bSaveExist is true, nothing here changes the continue button.
			if(!_bSaveExist && _continueButton != null)
				_spriteUI.SetHidden(_continueButton,true);
		}
	}
	
	public void SetSaveExist(bool bExist)
	{
		_bSaveExist = bExist;
		// While the menu is the current scene the button updates at once in both directions;
		// otherwise the flag waits for the next Show(true).
		if(_myUIManager.CurrentGUIScene == this && _continueButton!=null)
			_spriteUI.SetHidden(_continueButton,!_bSaveExist);
	}
}
