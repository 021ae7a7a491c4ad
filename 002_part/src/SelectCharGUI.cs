/*
 * Character picker with two slot buttons and a back button; the released slot's index becomes the
 * manager's CharClassID, and back returns to the save-slot screen.
 */
using UnityEngine;

public class SelectCharGUI : GUIScene
{
    protected _Sprite _backButton;
	protected _Sprite[] _slotButton = new _Sprite[2];
    
	protected Rect slotSrcRect		= new Rect(0f		,300f	,2f		,2f		);
	protected Rect backButtonSrcRect= new Rect(0f		,1024f	,150f	,91f	);
	protected Rect backButtonDownSrcRect
									= new Rect(150f		,1024f	,150f	,91f	);
	protected Rect slotButtonRect	= new Rect(100f		,130f	,100	,100	);
	protected Rect backButtonRect	= new Rect(190f		,270f	,100f	,57f	);
	
    public SelectCharGUI() : base() {
    }
    public override void Init()
    {
		Rect tempRect = new Rect(slotButtonRect);
		for(int i=0;i<2;++i)
		{
			_slotButton[i]	= AddButton0( slotSrcRect , tempRect	, 9f);
			// Places the two slots at x 100 and 280, each 100 wide, leaving an 80-pixel gap
			// between them.
			tempRect.x += 180;
		}
		
		_backButton	= AddButton( backButtonSrcRect	, backButtonDownSrcRect	, backButtonRect	, 9f);
		
		Show(false);
    }

	public override void OnMouseUp(_Sprite sprite, Vector2 pos)
	{
		_myUIManager.PlayButtonSound();
		
		if(sprite == _backButton)
		{
			_myUIManager.ChangeToSaveSlotGUI();
		}
		else
		{
			for(int i=0;i<2;++i)
			{
				if(sprite == _slotButton[i])
				{
					OnSelected(i);
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Mode 0 continues to difficulty selection; any other mode opens loading with true and index
	/// 0, skipping the difficulty screen.
	/// </summary>
	protected void OnSelected(int charIndex)
	{
		_myUIManager.CharClassID = charIndex;
		if(_myUIManager.GameModeID == 0)
			_myUIManager.ChangeToDifficultyGUI();
		else
			_myUIManager.ChangeToLoadingGUI(true, 0);
	}
}
