/*
 * Base class for overlay screens. Subclasses override Start, Update and On_GUI, and reach the
 * owning display stored by Init. The helpers map rects from a 480x320 design layout onto the
 * current screen and give buttons a pressed look.
 */
using UnityEngine;

[System.Serializable]
public class OverlayState
{
	protected int _ID;
	protected OverlayDisplay _overlayDisplay;
	
	protected Rect fullScreenRect;
	
	public virtual int GetID()
	{
		return _ID;
	}
	
	public virtual void Init( int id, OverlayDisplay overlayDisplay )
	{
		_ID = id;
		_overlayDisplay = overlayDisplay;
		
	    fullScreenRect = new Rect( 0, 0, Screen.width, Screen.height );
	}
	
	public virtual void Init(){}
	public virtual void Start(){}
	
	public virtual void Update(){}
	
	// This framework is for USE FIXED IN-GAME RESOLUTION!!!
	// manually adjust position when screen resolution is changed
	
	public virtual void On_GUI(){}
	
	public virtual Rect AdjustRect( Rect rc )
	{
	    // Scales position only: x 240 on a 960-wide screen becomes 480.
	    rc.x = rc.x / 480 * Screen.width;
        rc.y = rc.y / 320 * Screen.height;
		
		return rc;
	}
	
	public virtual Rect AdjustRect1( Rect rc )
	{
	    rc.x = rc.x / 480 * Screen.width;
        rc.y = rc.y / 320 * Screen.height;
        rc.width = rc.width / 480 * Screen.width;
        rc.height = rc.height / 320 * Screen.height;
		
		return rc;
	}
	
	public virtual Rect GetButtonRect( Rect orgRect )
	{
		Vector2 mousePos = new Vector2( Input.mousePosition.x, Screen.height - Input.mousePosition.y );
		bool mousePressed = Input.GetMouseButton(0);
		// While the left button is held inside the rect, returns a copy inset 5% on each side at
		// 90% of the size, so the button looks pressed.
		return ( mousePressed && orgRect.Contains( mousePos ) ) ? new Rect( orgRect.x + 0.05f * orgRect.width, orgRect.y + 0.05f * orgRect.height, orgRect.width * 0.9f, orgRect.height * 0.9f) : orgRect;
	}
	
	public virtual bool GetButtonDown( Rect btnRect )
	{
		Vector2 mousePos = new Vector2( Input.mousePosition.x, Screen.height - Input.mousePosition.y );
		bool mousePressed = Input.GetMouseButton(0);
		return ( mousePressed && btnRect.Contains( mousePos ) ) ? true : false;
	}
}
