/*
 * Grid of six save slots plus a back button. OnMouseUp stores the chosen slot index in the
 * manager. It then sends a new game or an unsaved slot to character selection, and a saved slot to
 * the loading screen.
 */
using UnityEngine;

public class SaveSlotGUI : GUIScene
{
    protected _Sprite _background;
	protected _Sprite[] _slotButton = new _Sprite[6];
    protected _Sprite _backButton;
    
	protected Rect slotSrcRect		= new Rect(0f		,300f	,2f		,2f		);
	protected Rect backButtonSrcRect= new Rect(0f		,1024f	,150f	,91f	);
	protected Rect backButtonDownSrcRect
									= new Rect(150f		,1024f	,150f	,91f	);
	protected Rect slotButtonRect	= new Rect(0f		,70f	,160	,96		);
	protected Rect backButtonRect	= new Rect(190f		,270f	,100f	,57f	);
	
    public SaveSlotGUI() : base() {
    }
    public override void Init()
    {
		Rect tempRect = new Rect(slotButtonRect);
		// Lays out two rows of three 160x96 cells. X steps by 160 (0, 160, 320); after the third
		// slot, x resets to 0 and y moves from 70 to 174.
		for(int i=0;i<6;++i)
		{
			_slotButton[i]	= AddButton0( slotSrcRect , tempRect	, 9f);
			if(i==2)
			{
				tempRect.x = slotButtonRect.x;
				tempRect.y += 104;
			}
			else
			{
				tempRect.x += 160;
			}
		}
		
		_backButton	= AddButton( backButtonSrcRect	, backButtonDownSrcRect	, backButtonRect	, 9f);
		
		Show(false);
    }

	public override void OnMouseUp(_Sprite sprite, Vector2 pos)
	{
		_myUIManager.PlayButtonSound();
		
		if(sprite == _backButton)
		{
			_myUIManager.ChangeToMainMenuGUI();
			return;
		}
		else
		{
			int slotIndex = -1;
			for(int i=0;i<6;++i)
			{
				if(sprite == _slotButton[i])
				{
					slotIndex = i;
					break;
				}
			}
			if(slotIndex != -1)
			{
				_myUIManager.SelectedSaveSlot = slotIndex;
				
				// A slot counts as saved only when the key "Saved" plus its index holds 1; a
				// missing key reads as 0.
				bool savedSlot = (PlayerPrefsX.GetInt("Saved" + slotIndex , 0) == 1);
				
				if(_myUIManager.IsNewGame || !savedSlot)
				{
					Show(false);
					_myUIManager.ChangeToSelectCharGUI();
				}
				else
				{
					Show(false);
					_myUIManager.ChangeToLoadingGUI(false, 0);
				}				
			}			
		}
	}
}
