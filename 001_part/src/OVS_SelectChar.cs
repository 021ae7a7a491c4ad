/*
 * Draws the character-select title and two character portraits side by side, the second offset by
 * 35.83% of screen width.
 */
using UnityEngine;

[System.Serializable]
public class OVS_SelectChar : OverlayState
{
	protected Rect selectCharTextRect;
	protected Rect charSlot1stRect;
	
	public OVS_SelectChar()
	{
		selectCharTextRect = new Rect( 140, 30, 200, 50 );
		charSlot1stRect = new Rect(90,120,128,128);
		
		selectCharTextRect = AdjustRect1( selectCharTextRect );
		charSlot1stRect = AdjustRect1( charSlot1stRect );

		// Squares the slot on its smaller side so portraits are not stretched: on 1280x720 the
		// scaled 341x288 becomes 288x288.
		float size = Mathf.Min(charSlot1stRect.width, charSlot1stRect.height);
		charSlot1stRect.width = size;
		charSlot1stRect.height = size;
	}
	
	public override void Start()
	{}
	
	public override void Update()
	{}
	
	public override void On_GUI()
	{
		Graphics.DrawTexture( selectCharTextRect, _overlayDisplay.selectCharTexture );
		
		Rect rect = charSlot1stRect;
		
		// Each portrait shrinks while it is held under the mouse.
		Rect adjRect = GetButtonRect( rect );
		
		Graphics.DrawTexture( adjRect, _overlayDisplay.charWarriorTexture );
		
		rect.x += 0.3583f * Screen.width;
		
		adjRect = GetButtonRect( rect );
		
		Graphics.DrawTexture( adjRect, _overlayDisplay.charVampireTexture );
	}
}
