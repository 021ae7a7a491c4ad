/*
 * Draws six save slots in two rows of three, each showing the summary text SaveData gives for that
 * slot, fetched once in Start.
 */
using UnityEngine;

[System.Serializable]
public class OVS_SaveSlot : OverlayState
{
	protected Rect selectSlotTextRect;
	protected Rect saveSlot1stRect;
	
	protected string[] saveSlotInfoText;
	
	public OVS_SaveSlot()
	{
		selectSlotTextRect = new Rect( 165, 15, 140, 45 );
		saveSlot1stRect = new Rect( 8, 70, 148, 96 );
		saveSlotInfoText = new string[6];
		
		selectSlotTextRect = AdjustRect1( selectSlotTextRect );
		saveSlot1stRect = AdjustRect1( saveSlot1stRect );
	}
	
	public override void Start()
	{
		for( int i = 0 ; i < 6 ; i++ )
		{
			saveSlotInfoText[i] = SaveData.GetSaveSlotInfo( i );
		}
	}
	
	public override void Update(){}
	
	public override void On_GUI()
	{
		Graphics.DrawTexture( selectSlotTextRect, _overlayDisplay.selectSlotTexture );
		
		Rect rect = saveSlot1stRect;
		
		for( int i = 0 ; i < 6 ; i++ )
		{
			Rect adjRect = GetButtonRect( rect );
			
			Graphics.DrawTexture( adjRect, _overlayDisplay.saveSlotTexture );
			// The label uses the unshrunk rect, so only the background reacts to a press.
			GUI.Label( rect, saveSlotInfoText[i], _overlayDisplay.GetLabelGUIStyle(1) );
			
			// After the third slot, the rect wraps to the left edge of the second row; otherwise
			// it steps a third of the screen to the right.
			if( i == 2 )
			{
				rect.x = 0.017f * Screen.width;
				rect.y += 0.325f * Screen.height;
			}
			else
			{
				rect.x += 0.333f * Screen.width;
			}
		}
	}
}
