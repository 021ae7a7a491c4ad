/*
 * Credits screen with a single back button: Init builds it hidden, and releasing the pointer on
 * that button asks the UI manager to switch back to the main menu.
 */
using UnityEngine;

public class CreditGUI : GUIScene
{
	protected _Sprite		_backButton;
	
	protected Rect backButtonSrcRect		= new Rect(0f		,1024f	,150f	,91f	);
	protected Rect backButtonDownSrcRect	= new Rect(150f		,1024f	,150f	,91f	);
	protected Rect backButtonRect			= new Rect(190f		,270f	,100f	,57f	);
	
    public CreditGUI() : base() {
    }
    public override void Init()
    {
		_backButton	= AddButton( backButtonSrcRect	, backButtonDownSrcRect	, backButtonRect	, 9f);
		
		Show(false);
    }
	public override void OnMouseUp(_Sprite sprite, Vector2 pos)
	{
		if(sprite == _backButton)
		{
			_myUIManager.ChangeToMainMenuGUI();
		}
	}
}
