/*
 * Difficulty picker reached from character selection. Init registers easy, normal and back buttons
 * and leaves the scene hidden. OnMouseUp plays the click sound and then turns the released button
 * into a manager call. Easy and normal open the loading screen with true and an index of 0 or 1,
 * and back returns to character selection.
 */
using UnityEngine;

public class DifficultyGUI : GUIScene
{
	protected _Sprite _background;
	protected _Sprite _easyButton;
	protected _Sprite _normalButton;
	protected _Sprite _hardButton;
	protected _Sprite _backButton;
	
	protected Rect easyButtonSrcRect		= new Rect(350f		,592f	,150f	,71f	);
	protected Rect easyButtonDownSrcRect	= new Rect(350f		,828f	,150f	,71f	);
	
	protected Rect normalButtonSrcRect		= new Rect(350f		,665f	,150f	,71f	);
	protected Rect normalButtonDownSrcRect	= new Rect(350f		,901f	,150f	,71f	);
	
	protected Rect hardButtonSrcRect		= new Rect(360f		,732f	,132f	,71f	);
	protected Rect hardButtonDownSrcRect	= new Rect(360f		,968f	,132f	,71f	);
	
	protected Rect backButtonSrcRect		= new Rect(0f		,1024f	,150f	,91f	);
	protected Rect backButtonDownSrcRect	= new Rect(150f		,1024f	,150f	,91f	);

	protected Rect easyButtonRect			= new Rect(174f		,100f	,132f	,71f	);
	protected Rect normalButtonRect			= new Rect(174f		,180f	,132f	,71f	);
	protected Rect hardButtonRect			= new Rect(174f		,180f	,132f	,71f	);
	protected Rect backButtonRect			= new Rect(190f		,270f	,100f	,57f	);
	
    public DifficultyGUI() : base() {
    }
    public override void Init()
    {
		_easyButton	= AddButton( easyButtonSrcRect		, easyButtonDownSrcRect		,	easyButtonRect	, 9f);
		_normalButton	= AddButton( normalButtonSrcRect	, normalButtonDownSrcRect	,	normalButtonRect, 9f);
		_backButton	= AddButton( backButtonSrcRect		, backButtonDownSrcRect		,	backButtonRect	, 9f);
		
		Show(false);
    }

	public override void OnMouseUp(_Sprite sprite, Vector2 pos)
	{
		// The sound plays for every release, including one that hit no button, because it runs
		// before the sprite is matched.
		_myUIManager.PlayButtonSound();
		
		if(sprite == _easyButton)
		{
			_myUIManager.ChangeToLoadingGUI(true, 0);
		}
		else if(sprite == _normalButton)
		{
			_myUIManager.ChangeToLoadingGUI(true, 1);
		}
		else if(sprite == _backButton)
		{
			_myUIManager.ChangeToSelectCharGUI();
		}
	}
}
