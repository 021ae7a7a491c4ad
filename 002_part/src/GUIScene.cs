/*
 * Defines a base screen that owns its sprites, plus a loading screen and an in-game menu built on
 * it. The public Init stores the manager, GameObject and _SpriteUI, then calls the virtual Init,
 * where subclasses create sprites. Each sprite made through the Add helpers is recorded in
 * _sprArray, so Show can hide or reveal the whole screen and Destroy can remove it. LoadingGUI
 * counts Update frames after being shown and then asks the manager to start the game. A review
 * popup on iPhone can hold the count until StartLoading resumes it.
 */
using UnityEngine;
using System.Collections;

public class GUIScene
{
    #region Main Menu UI Rect Data
    protected Rect backgroundSrc = new Rect(512, 832, 480, 320);
    protected Rect backgroundRect;
    #endregion

    protected MyUIManager _myUIManager;
    protected _SpriteUI _spriteUI;

    protected GameObject _gameObj;

    protected System.Collections.ArrayList _sprArray = new System.Collections.ArrayList();

    public void Init(MyUIManager myUIManager, GameObject gameObj, _SpriteUI spriteUI)
    {
        // Keeps a 321-unit height and widens to the screen's aspect, centring a 480-wide layout.
        // For 1136x640: 321*1136/640+1 = 570.775 wide, x = -(570.775-480)*0.5 ≈ -45.39.
        float iphone4_Width = (321.0f * Screen.width) / Screen.height + 1.0f;
        backgroundRect = new Rect(-(iphone4_Width - 480) * 0.5f, 0f, iphone4_Width, 321f);

        _myUIManager = myUIManager;
        _spriteUI = spriteUI;
        _gameObj = gameObj;
        // The fields must be set before the virtual Init runs, because overrides call the Add
        // helpers, which go through _myUIManager.
        Init();
    }

    // override this
    public virtual void Init() 
    {
    }

    public virtual void Update() 
    {
    }

    public virtual void OnInputDown(Vector2 pos)
    {
    }

    public virtual void OnInputUp(Vector2 pos)
    {
    }

    public virtual void OnInputMoved(Vector2 pos)
    {
    }

    public virtual void OnMouseDown(_Sprite sprite, Vector2 pos)
    { }

    public virtual void OnMouseUp(_Sprite sprite, Vector2 pos)
    {}

    public virtual void OnMouseMoved(_Sprite sprite, Vector2 pos)
    {}

    /// <summary>
    /// Only sprites recorded in _sprArray are toggled. A subclass that overrides Show without
    /// calling base affects none of them.
    /// </summary>
    public virtual void Show(bool bShow){
        bool bHidden = !bShow;
        foreach (_Sprite spr in _sprArray)
        {
            _spriteUI.SetHidden(spr, bHidden);
        }
	}

    /// <summary>
    /// After the list is cleared, a later Show has nothing to toggle until Init adds sprites again.
    /// </summary>
    public virtual void Destroy()
    {
        foreach (_Sprite spr in _sprArray)
        {
            _spriteUI.RemoveButton(spr);
        }
        _sprArray.Clear();
    }

    /// <summary>
    /// All three helpers delegate creation to the manager and record the sprite, so Show and
    /// Destroy cover it.
    /// </summary>
    protected _Sprite AddElement(Rect srcRect, Rect destRect, float depth1)
    {
        _Sprite ret = _myUIManager.AddElement(srcRect, destRect, depth1); 
        _sprArray.Add(ret);

        return ret;
    }

    protected _Sprite AddButton(Rect srcRect, Rect srcRect_Down, Rect destRect, float depth1)
    {
        _Sprite ret = _myUIManager.AddButton1(srcRect, srcRect_Down, destRect, depth1); 
        _sprArray.Add(ret);

        return ret;
    }

    protected _Sprite AddButton0(Rect srcRect, Rect destRect, float depth1)
    {
        _Sprite ret = _myUIManager.AddButton(srcRect, destRect, depth1); 
        _sprArray.Add(ret);

        return ret;
    }
}


public class LoadingGUI : GUIScene
{
    /// <summary>
    /// -1 means idle; a value of 0 or more is a running frame count toward starting the game.
    /// </summary>
    protected int _count = -1;
    public static bool _newGame = true;
    public static int _difficulty;

    public override void Init()
    {

    }

    public override void Show(bool bShow)
    {
        // The popup is tried only when continuing a saved game in mode 0. If it is shown, the
        // count stays at -1 until StartLoading sets it to 0. Every other case, including hiding,
        // sets the count to 0 at once.
        if (bShow && !_newGame && _myUIManager.GameModeID == 0)
        {
            if (ShowReviewPopup() == false)
                _count = 0;
            else
                _count = -1;
        }
        else
            _count = 0;
    }

    public override void Update()
    {
        if (_count >= 0)
        {
            // Starting from 0, the second Update makes the count 2, so StartGame runs once and the
            // count returns to -1.
            if (++_count >= 2)
            {
                _count = -1;
                _myUIManager.StartGame(_newGame, _difficulty);
				_myUIManager._guiBackgroundObj.active = false;
            }
        }
    }

    public void StartLoading()
    {
        _count = 0;
    }

    protected bool ShowReviewPopup()
    {
        // Returns false off iPhone, so other platforms begin loading without waiting.
        if (Application.platform != RuntimePlatform.IPhonePlayer)
            return false;

        // A stored version that differs from _myUIManager._version resets the shown count to 0.
        if (PlayerPrefs.GetString("LastReviewShowVer") != _myUIManager._version)
        {
            PlayerPrefs.SetInt("ReviewShowed", 0);
        }

        // GetInt defaults to 0 when the key is absent. The popup appears whenever the stored count
        // is below 5.
        if ( PlayerPrefs.GetInt("ReviewShowed", 0) < 5)
        {
            PlayerPrefs.SetString("LastReviewShowVer", _myUIManager._version);
            iOSReviewPopup.SetReviewPopupParam1("Colosseum Heroes",0,5);
            iOSReviewPopup.SetReviewPopupParam2(string.Empty, "Thank you for playing\nColosseum Heroes.\nReceive 2,000 CPs for\nleaving your rating!\nYour 5 star review brings along\nfree updates.","Write Review","Later");
            iOSReviewPopup.SetReviewPopupURL("http://");
            iOSReviewPopup.ShowReviewPopup();
            return true;
        }

        return false;
    }
}

public class InGameMenuGUI : GUIScene
{
    protected _Sprite _menuButton;
    protected _Sprite _rankButton;
    protected _Sprite _retryButton;

    protected Rect menuBtnPos = new Rect(80, 220, 80, 32);
    protected Rect menuBtnNormal = new Rect(512, 928, 80, 32);
    /// <summary>
    /// Each pressed-state source rect has the same origin as the normal one, 2 pixels wider and
    /// taller.
    /// </summary>
    protected Rect menuBtnDown = new Rect(512, 928, 82, 34);

	protected Rect rankBtnPos = new Rect(200, 220, 80, 32);
    protected Rect rankBtnNormal = new Rect(325, 1023, 80, 32);
    protected Rect rankBtnDown = new Rect(325, 1023, 82, 34);

	protected Rect retryBtnPos = new Rect(320, 220, 80, 32);
    protected Rect retryBtnNormal = new Rect(416, 1024, 80, 32);
    protected Rect retryBtnDown = new Rect(416, 1024, 82, 34);

    public override void Init()
    {
		_menuButton = AddButton(menuBtnNormal, menuBtnDown, menuBtnPos, 9f);
		_rankButton = AddButton(rankBtnNormal, rankBtnDown, rankBtnPos, 9f);
		_retryButton = AddButton(retryBtnNormal, retryBtnDown, retryBtnPos, 9f);
        // Starts hidden; the manager reveals the menu through Show(true) when it is asked for.
        Show(false);
    }

    public override void OnMouseUp(_Sprite sprite, Vector2 pos)
    {
        // A release with no sprite under it is ignored and plays no sound.
        if (sprite == null)
            return;

        _myUIManager.PlayButtonSound();
        if (sprite == _menuButton)
            _myUIManager.gameObject.SendMessage("OnMenuButtonDown");
        else if (sprite == _rankButton)
            _myUIManager.ChangeToRankingGUI();
        else if (sprite == _retryButton)
        {
            // The scene switches back to the in-game screen before the retry message is sent.
            _myUIManager.ChangeToInGameGUI();
            _myUIManager.gameObject.SendMessage("MsgRetryGame");
        }

    }
}
