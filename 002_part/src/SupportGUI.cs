/*
 * Support screen with a back button and a second button registered from a 2x2 source rect. Init
 * creates both and leaves the scene hidden. Only the back button triggers a screen change, back to
 * the main menu.
 */
using UnityEngine;

public class SupportGUI : GUIScene
{
	protected _Sprite		_backButton;
	protected _Sprite		_supportButton;
	
	protected Rect backButtonSrcRect		= new Rect(0f		,1024f	,150f	,91f	);
	protected Rect backButtonDownSrcRect	= new Rect(150f		,1024f	,150f	,91f	);
	
	protected Rect supportButtonSrcRect	= new Rect(0f		,300f	,2f		,2f		);
	
	protected Rect backButtonRect			= new Rect(190f		,270f	,100f	,57f	);
	protected Rect supportButtonRect		= new Rect(176f		,200f	,128	,48		);
	
    public SupportGUI() : base() {
    }
    public override void Init()
    {
		_supportButton	= AddButton0( supportButtonSrcRect	, supportButtonRect	  , 9f) ;
		_backButton		= AddButton(  backButtonSrcRect	, backButtonDownSrcRect	, backButtonRect	, 9f);
		
		Show(false);
    }
	public override void OnMouseUp(_Sprite sprite, Vector2 pos)
	{
		if(sprite == _backButton)
		{
			_myUIManager.ChangeToMainMenuGUI();
		}
		else if(sprite==_supportButton)
		{
		}
	}
}
