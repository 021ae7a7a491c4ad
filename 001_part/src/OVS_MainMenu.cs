/*
 * Main menu overlay. Start loads the best record into a label, tells the input manager whether any
 * of the six save slots holds data, and loads the free-CP button image. On_GUI draws the title,
 * version, record and button. Update opens the offer wall when a click is released over the
 * button.
 */
using UnityEngine;

[System.Serializable]
public class OVS_MainMenu : OverlayState
{
	protected Rect titleRect;
	protected Rect titleSrcRect;

	protected Rect bestRecordRect;
	protected string bestRecordText;
	
	protected Rect versionRect;
	
	protected Rect freeCPButtonRect;
	protected Texture freeCPTexture;
	

	public OVS_MainMenu()
	{
		titleRect = new Rect( 40, 7, 400, 132 );
		// Normalized source rect that selects the top third of the title texture, because texture
		// coordinates start at the bottom.
		titleSrcRect = new Rect( 0, 0.67f, 1.0f, 0.33f );
		bestRecordRect = new Rect( 330, 220, 130, 90 );
		versionRect = new Rect( 430, 290, 50, 30 );
		freeCPButtonRect = new Rect(30, 200, 114, 45);

		titleRect = AdjustRect1( titleRect );
		// AdjustRect scales only the position, so these label rects keep their design width and
		// height.
		bestRecordRect = AdjustRect( bestRecordRect );
		versionRect = AdjustRect( versionRect );

		freeCPButtonRect = AdjustRect1( freeCPButtonRect );
	}
	
	
	public override void Start()
	{
		SaveData.LoadBestRecord();
		
		bestRecordText = "-Best Record-\nStage : " + SaveData.bestStage + "\nKills : " + SaveData.bestKills + "\nDifficulty : ";
		if( SaveData.bestDifficulty == 0 ) bestRecordText += "Easy";
		else if( SaveData.bestDifficulty == 1 ) bestRecordText += "Normal";
		else bestRecordText += "Hard";
		
		bool saveExist = false;
		for( int i = 0 ; i < 6 ; i++ ) saveExist |= SaveData.IsSaveExist( i );
		GameManager.instance.inputManager.SendMessage( "MsgSaveExist", saveExist );
		
		freeCPTexture = (Texture)Resources.Load("Texture/Button_GetFreeCP01");
	}
	

	public override void Update()
	{
		if( Input.GetMouseButtonUp(0) )
		{
			// Mouse y is flipped because Input.mousePosition starts at the bottom, while GUI rects
			// start at the top.
			Vector2 mousePos = new Vector2( Input.mousePosition.x, Screen.height - Input.mousePosition.y );
			
			if( freeCPButtonRect.Contains( mousePos ) )
			{
				_overlayDisplay.SetTapjoyActive(true);
				TapjoyAndroid.showOffers();
			}
		}

	}
	
	
	
	public override void On_GUI()
	{
		Graphics.DrawTexture( titleRect, _overlayDisplay.titleTexture, titleSrcRect, 0,0,0,0 );

		GUI.Label( versionRect, Constants.instance.version, _overlayDisplay.GetLabelGUIStyle(3) );
		GUI.Label( bestRecordRect, bestRecordText, _overlayDisplay.GetLabelGUIStyle(1) );

		
		// 무료 CP 받기
		Rect rect;

		rect = GetButtonRect( freeCPButtonRect );
		Graphics.DrawTexture( rect, freeCPTexture );
	}
}
