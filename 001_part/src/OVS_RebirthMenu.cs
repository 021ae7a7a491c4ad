/*
 * Paused overlay for reviving. The first button spends a rebirth item from the current save slot,
 * or starts a purchase when none remain; the second button revives with a penalty. Start pauses
 * the game and caches the item count for drawing. Both revive paths clear the overlay and unpause
 * before calling the GameManager revive method. The Korea version draws prepared text images
 * instead of English labels.
 */
using UnityEngine;

[System.Serializable]
public class OVS_RebirthMenu : OverlayState
{
	protected Rect rebirthMenuRect1;
	protected Rect rebirthMenuRect2;
	
	protected int rebirthItemCount;
	
	// Korea
	protected Texture[] koreaTextTextures;
	protected Rect koreaTextRect1;
	protected Rect koreaTextRect2;
	
	public OVS_RebirthMenu()
	{
		rebirthMenuRect1 = new Rect( 140, 60, 200, 100 );
		rebirthMenuRect2 = new Rect( 140, 180, 200, 100 );
		koreaTextTextures = new Texture[3];
		koreaTextRect1 = new Rect( 160, 90, 160, 40 );
		koreaTextRect2 = new Rect( 160, 210, 160, 40 );
		
		rebirthMenuRect1 = AdjustRect1( rebirthMenuRect1 );
		rebirthMenuRect2 = AdjustRect1( rebirthMenuRect2 );
		koreaTextRect1 = AdjustRect1( koreaTextRect1 );
		koreaTextRect2 = AdjustRect1( koreaTextRect2 );
	}
	
	public override void Start()
	{
		GameManager.instance.PauseWithInput( true );
		
		int saveSlot = GameManager.instance.GetSaveSlot();
		 // Cached only for On_GUI; Update reads the count from SaveData again before spending one.
		 rebirthItemCount = SaveData.GetRebirthItemCount( saveSlot );
		 
		 // korea
		 if( Constants.instance.isKoreaVersion )
		 {
		 	// Text images Rebirth1 to Rebirth3 fill indices 0 to 2: use item, buy item and penalty
		 	// revive, in the order On_GUI draws them.
		 	for( int i = 0 ; i < 3 ; i++ )
		 		koreaTextTextures[i] = (Texture)Resources.Load("Text/Rebirth" + (i+1));
		 }
	}
	
	public override void Update()
	{
		if( Input.GetMouseButtonUp(0) )
		{
			Vector2 mousePos = new Vector2( Input.mousePosition.x, Screen.height - Input.mousePosition.y );
			
			if( rebirthMenuRect1.Contains( mousePos ) )
			{
				int saveSlot = GameManager.instance.GetSaveSlot();
				// Spending needs at least one item: 3 items leave 2 after this revive.
				if( SaveData.GetRebirthItemCount( saveSlot ) > 0 )
				{
					_overlayDisplay.SetNoneState();
					GameManager.instance.PauseWithInput( false );
					SaveData.SetRebirthItemCount( saveSlot, SaveData.GetRebirthItemCount( saveSlot ) - 1 );
					GameManager.instance.Rebirth();
				}
				else
				{
					// With no items, the overlay stays open and the game stays paused.
					_overlayDisplay.PurchasePremiumItem( 8 );
				}
				
				_overlayDisplay.PlayButtonSound();
			}
			else if( rebirthMenuRect2.Contains( mousePos ) )
			{
				_overlayDisplay.SetNoneState();
				GameManager.instance.PauseWithInput( false );
				GameManager.instance.PenaltyRebirth();
				
				_overlayDisplay.PlayButtonSound();
			}
		}
	}
	
	public override void On_GUI()
	{
		Rect adjRect = GetButtonRect( rebirthMenuRect1 );
		
		// The save slot texture serves as the button background, and GetButtonRect shrinks it
		// while it is pressed.
		Graphics.DrawTexture( adjRect, _overlayDisplay.saveSlotTexture );
		
		if( rebirthItemCount > 0 )
		{
			if( Constants.instance.isKoreaVersion)
			{
				Graphics.DrawTexture( koreaTextRect1, koreaTextTextures[0] );
				
				// Places the remaining count beside the text image, 18% of screen width to the
				// right and 3.2% of screen height down.
				Rect rc = new Rect( koreaTextRect1.x + Screen.width*0.18f, koreaTextRect1.y + Screen.height * 0.032f, Screen.width * 0.1f, Screen.height*0.1f );
				GUI.Label( rc, "" + rebirthItemCount, _overlayDisplay.GetLabelGUIStyle(1) );
			}
			else GUI.Label( rebirthMenuRect1, "Use rebirth item\nRemains : " + rebirthItemCount, _overlayDisplay.GetLabelGUIStyle(1) );
		}
		else
		{
			if( Constants.instance.isKoreaVersion)
			{
				Graphics.DrawTexture( koreaTextRect1, koreaTextTextures[1] );
			}
			else
			{
				GUI.Label( rebirthMenuRect1, "Buy rebirth item\nYou can revive\nwithout penalty.", _overlayDisplay.GetLabelGUIStyle(1) );
			}
		}
		
		adjRect = GetButtonRect( rebirthMenuRect2 );
		Graphics.DrawTexture( adjRect, _overlayDisplay.saveSlotTexture );
		if( Constants.instance.isKoreaVersion)
		{
			Graphics.DrawTexture( koreaTextRect2, koreaTextTextures[2] );
		}
		else GUI.Label( rebirthMenuRect2, "Revive with penalty\nYou will lose money\nyou earned!", _overlayDisplay.GetLabelGUIStyle(1) );
	}
}
