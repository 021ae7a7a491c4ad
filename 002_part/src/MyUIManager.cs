/*
 * Central UI controller that keeps one object per screen and routes input and game messages
 * between them. Start initialises the screens and shows the main menu. ChangeGUI swaps the current
 * screen, recording the previous screen and overlay state so that ChangeToPrevGUI can return one
 * step. StartGame destroys and nulls the menu screens, so each ChangeTo method rebuilds its screen
 * when the field is null. Input and touch events go to the current screen only while _bActive is
 * true. Gameplay state leaves through SendMessage on the same GameObject, and incoming Msg methods
 * update the in-game screen. The AddButton and AddElement helpers turn Rects into _SpriteUI calls.
 */
using UnityEngine;

public class MyUIManager : MonoBehaviour, _UIManager {

	#region SyncWithJsFromCppPlugin

    public enum Market
    {
        APP_STORE,
        KT,
        SKT,
        LGT,
        AND_MARKET
    }

    public string _version;
    public bool _isKoreaVersion;
    public Market _marketType;

    public GameObject _blitzTimeObj;
    public GameObject _blitzGemboardObj;

    #endregion

    public _SpriteUI _spriteUI;

    public AudioSource _audioObj;
    public AudioClip _buttonSound;
    public GameObject _overlayDisplayObj;
    public GameObject _guiBackgroundObj;

    public Camera _mainCamera;

    /// <summary>
    /// A value above 0 is a pending frame number at which Update turns input back on; 0 means
    /// nothing is pending.
    /// </summary>
    protected float _activateFrame = 0;

    protected GUIScene _curGUIScene;
    /// <summary>
    /// Only one step of history is kept. StartGame clears it so back cannot return to destroyed
    /// menu screens.
    /// </summary>
    protected GUIScene _prevGUIScene;

    public GUIScene CurrentGUIScene { get { return _curGUIScene; } }

    protected GameObject _gameObj;
    protected GameObject _playerCharObj;
    /// <summary>
    /// Gates all input and touch forwarding to the current screen.
    /// </summary>
    protected bool _bActive = true;

    protected bool _playButtonSound = true;

    public GameObject PlayerCharObj { get { return _playerCharObj; } }
    public bool IsPlayButtonSound { set { _playButtonSound = value; } }
    protected bool _isNewGame = false;
    public bool IsNewGame
    {
        get { return _isNewGame; }
        set { _isNewGame = value; }
    }

    protected int _charClassID = 0;
    public int CharClassID 
    { 
        get { return _charClassID; }
        set { _charClassID = value; }
    }

	/// <summary>
	/// Mode 1 always starts a new game in StartGame and skips the review popup in LoadingGUI. The
	/// ranking challenge button sets it.
	/// </summary>
	protected int _gameModeID = 0;
    public int GameModeID 
    { 
        get { return _gameModeID; }
        set { _gameModeID = value; }
    }
    protected int _selectedSaveSlot = 0;
    public int SelectedSaveSlot
    { 
        get { return _selectedSaveSlot; }
        set { _selectedSaveSlot = value; }
    }

    protected InGameGUI _ingameGUI = new InGameGUI();
    protected MainMenuGUI _mainMenuGUI = new MainMenuGUI();
    protected InGameMenuGUI _ingameMenuGUI = new InGameMenuGUI();
    protected OptionGUI _optionGUI = new OptionGUI();
    protected DifficultyGUI _difficultyGUI = new DifficultyGUI();
    protected SaveSlotGUI _saveSlotGUI = new SaveSlotGUI();
    protected SelectCharGUI _selectCharGUI = new SelectCharGUI();
    protected LoadingGUI _loadingGUI = new LoadingGUI();
    /// <summary>
    /// A bare GUIScene that Start never initialises, so it holds no sprites and its Show and Update
    /// do nothing. The ranking view comes from RankingData.
    /// </summary>
    protected GUIScene _rankingGUI = new GUIScene();
    protected CreditGUI _creditGUI = new CreditGUI();
    protected RatingGUI _ratingGUI = new RatingGUI();
    protected SupportGUI _supportGUI = new SupportGUI();

    public GameObject gameObj { get { return _gameObj; }}

	/// <summary>
	/// Overlay state saved by the last ChangeGUI, restored when ChangeToPrevGUI goes back.
	/// </summary>
	protected bool _prevOverlayActive = true;


	/// <summary>
	/// Requires width over 900 and height other than 540. For example, 1024x768 counts as a tablet,
	/// while 960x540 does not.
	/// </summary>
	public bool IsTablet { get{ return (Screen.width > 900 && Screen.height != 540) ? true: false; } }

	// Use this for initialization
	public void Awake () {

        // reset everything
        base.enabled = true;
        _gameObj = gameObject;

		// The two layouts differ only in the x positions of the blitz objects.
		if( IsTablet == true )
		{
			_blitzTimeObj.transform.localPosition = new Vector3( 3.207106f, 1.621258f, 1f );
			_blitzGemboardObj.transform.localPosition = new Vector3( 1.407745f, 2.18712f, 1f );
		}
		else
		{
			_blitzTimeObj.transform.localPosition = new Vector3( 3.664152f, 1.621258f, 1f );
			_blitzGemboardObj.transform.localPosition = new Vector3( 1.837711f, 2.18712f, 1f );
		}
	}

    public void Activate(bool b)
    {
        _bActive = b;
    }

    public void SetActivateFrame(int f)
    {
        _activateFrame = f;
    }

    // Use this for initialization
    void Start()
    {
        _spriteUI.uiManager = this;

        _mainMenuGUI.Init(this, _gameObj, _spriteUI);
        _ingameMenuGUI.Init(this, _gameObj, _spriteUI);
        _optionGUI.Init(this, _gameObj, _spriteUI);
        _difficultyGUI.Init(this, _gameObj, _spriteUI);
        _ingameGUI.Init(this, _gameObj, _spriteUI);
        _saveSlotGUI.Init(this, _gameObj, _spriteUI);
        _selectCharGUI.Init(this, _gameObj, _spriteUI);
        _loadingGUI.Init(this, _gameObj, _spriteUI);
        _creditGUI.Init(this, _gameObj, _spriteUI);
        _ratingGUI.Init(this, _gameObj, _spriteUI);
        _supportGUI.Init(this, _gameObj, _spriteUI);

        _curGUIScene = _mainMenuGUI;
        // ChangeGUI reads _curGUIScene, so calling it before this assignment throws a
        // NullReferenceException.
        _curGUIScene.Show(true);
    }

    public void StartGame(bool bNewGame, int difficulty)
    {
        // The character is sent first, then the in-game screen is shown with the overlay off.
        SendMsg_SelectChar(_charClassID);

        ChangeGUI(_ingameGUI, false);
        // Cleared so ChangeToPrevGUI cannot return to the loading screen or the menus destroyed
        // below.
        _prevGUIScene = null;

        // Each destroyed screen is nulled, and its ChangeTo method builds a new one when needed.
        // The loading and ranking screens are kept.
        if (_mainMenuGUI != null) { _mainMenuGUI.Destroy(); _mainMenuGUI = null; }
        if (_optionGUI != null) { _optionGUI.Destroy(); _optionGUI = null; }
        if (_difficultyGUI != null) { _difficultyGUI.Destroy(); _difficultyGUI = null; }
        if (_saveSlotGUI != null) { _saveSlotGUI.Destroy(); _saveSlotGUI = null; }
        if (_selectCharGUI != null) { _selectCharGUI.Destroy(); _selectCharGUI = null; }
        if (_ingameMenuGUI != null) { _ingameMenuGUI.Destroy(); _ingameMenuGUI = null; }
        if (_creditGUI != null) { _creditGUI.Destroy(); _creditGUI = null; }
        if (_ratingGUI != null) { _ratingGUI.Destroy(); _ratingGUI = null; }
        if (_supportGUI != null) { _supportGUI.Destroy(); _supportGUI = null; }

        // The save slot and mode are sent before the start or continue message that depends on
        // them.
        _gameObj.SendMessage("MsgSetSaveSlot", _selectedSaveSlot);
        _gameObj.SendMessage("MsgSetGameMode", _gameModeID);

        // A new game is started for a new-game request or for mode 1, whatever bNewGame says.
        if (bNewGame || _gameModeID == 1)
            _gameObj.SendMessage("MsgStartNewGame", difficulty);
        else
            _gameObj.SendMessage("MsgContinueGame");
    }

    public void MsgActiveInvenButton()
    {
        _ingameGUI.ActiveInvenButton(true);
    }

    public void MsgDeactiveInvenButton()
    {
        _ingameGUI.ActiveInvenButton(false);
    }

    public void MsgShowInGameMenu()
    {
        // This bypasses ChangeGUI, so no history or overlay change is recorded. The in-game screen
        // stays visible under the menu.
        if (_ingameMenuGUI == null)
        { _ingameMenuGUI = new InGameMenuGUI(); _ingameMenuGUI.Init(this, _gameObj, _spriteUI); }
        _curGUIScene = _ingameMenuGUI;
        _ingameMenuGUI.Show(true);
    }

    public void MsgBackToMainMenu()
    {
        if (_mainMenuGUI == null)
        { _mainMenuGUI = new MainMenuGUI(); _mainMenuGUI.Init(this, _gameObj, _spriteUI); }
        ChangeGUI(_mainMenuGUI);
    }

    public void ChangeGUI(GUIScene destScene)
    {
        ChangeGUI(destScene, true);
    }

    public void ChangeGUI(GUIScene destScene, bool overlayActive)
    {
		// The overlay state is saved before it is overwritten, so going back restores the state
		// seen before this switch.
		_prevOverlayActive = _overlayDisplayObj.active;
		_overlayDisplayObj.active = overlayActive;

        // Leaving the in-game menu also hides the in-game screen beneath it, unless the target is
        // ranking. Ranking keeps the in-game screen in place for a return to the menu.
        if (_curGUIScene == _ingameMenuGUI && _ingameGUI != null && _rankingGUI != destScene)
            _ingameGUI.Show(false);

        _prevGUIScene = _curGUIScene;
        _curGUIScene.Show(false);
        _curGUIScene = destScene;
        _curGUIScene.Show(true);
		// Every switch also brings in the EZGUI panel named EmptyPanel.
		UIPanelManager.instance.BringIn("EmptyPanel");
    }

    public void ChangeToPrevGUI()
    {
        // Does nothing when there is no history or the history equals the current screen. Calling
        // it twice swaps between the same two screens, because ChangeGUI records the screen it
        // leaves.
        if ((_prevGUIScene == null) || _prevGUIScene == _curGUIScene)
            return;

        ChangeGUI(_prevGUIScene, _prevOverlayActive);

        // 혹시나 비활성화 되어있을까봐
        if (!gameObject.active)
            gameObject.active = true;
    }

    public void ChangeToOptionGUI()
    {
        if (_optionGUI == null)
        { _optionGUI = new OptionGUI(); _optionGUI.Init(this, _gameObj, _spriteUI); }
        ChangeGUI(_optionGUI, false);
    }

    public void ChangeToInGameGUI()
    {
        ChangeGUI(_ingameGUI, false);
    }

    public void ChangeToMainMenuGUI()
    {
        if (_mainMenuGUI == null)
        { _mainMenuGUI = new MainMenuGUI(); _mainMenuGUI.Init(this, _gameObj, _spriteUI); }
        ChangeGUI(_mainMenuGUI);
        _overlayDisplayObj.active = true;
        _overlayDisplayObj.SendMessage("StartMainMenu");
    }

    public void ChangeToDifficultyGUI()
    {
        if (_difficultyGUI == null)
        { _difficultyGUI = new DifficultyGUI(); _difficultyGUI.Init(this, _gameObj, _spriteUI); }
        ChangeGUI(_difficultyGUI, false);
        _overlayDisplayObj.active = true;
        _overlayDisplayObj.SendMessage("StartDifficulty");
    }

    public void ChangeToSaveSlotGUI()
    {
        if (_saveSlotGUI == null)
        { _saveSlotGUI = new SaveSlotGUI(); _saveSlotGUI.Init(this, _gameObj, _spriteUI); }
        // Reactivated first, because the ranking challenge path reaches here while this GameObject
        // was deactivated by ChangeToRankingGUI.
        gameObject.active = true;
        ChangeGUI(_saveSlotGUI);

		_overlayDisplayObj.active = true;
        _overlayDisplayObj.SendMessage("StartSaveSlotSelection");
    }

    public void ChangeToRatingGUI()
    {
        if (_ratingGUI == null)
        { _ratingGUI = new RatingGUI(); _ratingGUI.Init(this, _gameObj, _spriteUI); }
        ChangeGUI(_ratingGUI);
        _overlayDisplayObj.active = true;
        _overlayDisplayObj.SendMessage("StartRatingUI");
    }

    public void ChangeToSupportGUI()
    {
        if (_supportGUI == null)
        { _supportGUI = new SupportGUI(); _supportGUI.Init(this, _gameObj, _spriteUI); }
        ChangeGUI(_supportGUI);
        _overlayDisplayObj.active = true;
        _overlayDisplayObj.SendMessage("StartSupportUI");
    }

    public void ChangeToSelectCharGUI()
    {
        if (_selectCharGUI == null)
        { _selectCharGUI = new SelectCharGUI(); _selectCharGUI.Init(this, _gameObj, _spriteUI); }
        ChangeGUI(_selectCharGUI);
        _overlayDisplayObj.SendMessage("StartSelectChar");
    }

    public void ChangeToRankingGUI()
    {
        ChangeGUI(_rankingGUI, false);
        // Deactivating the GameObject stops this component's Update. The EZGUIEventHandler back
        // buttons return through ChangeToPrevGUI, and challenge returns through
        // ChangeToSaveSlotGUI.
        gameObject.active = false;
        RankingData._instance.Begin();
    }

    public void ChangeToLoadingGUI(bool bNewGame, int difficulty)
    {
        // These statics must be set before ChangeGUI, because LoadingGUI.Show reads _newGame when
        // it is shown.
        LoadingGUI._newGame = bNewGame;
        LoadingGUI._difficulty = difficulty;
        ChangeGUI(_loadingGUI);
        _overlayDisplayObj.SendMessage("StartLoading");
    }

    public void ChangeToCreditGUI()
    {
        if (_creditGUI == null)
        { _creditGUI = new CreditGUI(); _creditGUI.Init(this, _gameObj, _spriteUI); }
        ChangeGUI(_creditGUI);
        _overlayDisplayObj.SendMessage("StartCredit");
    }

    public void OnInputDown(Vector2 pos)
    {
        // Each forwarder drops the event while _bActive is false.
        if (_bActive) _curGUIScene.OnInputDown(pos);
    }
    public void OnInputUp(Vector2 pos)
    {
        if (_bActive) _curGUIScene.OnInputUp(pos);
    }
    public void OnInputMoved(Vector2 pos)
    {
        if (_bActive) _curGUIScene.OnInputMoved(pos);
    }

    public void OnMouseDown(_Sprite sprite, Vector2 pos)
    {
        if (_bActive) _curGUIScene.OnMouseDown(sprite, pos);
    }

    public void OnMouseUp(_Sprite sprite, Vector2 pos)
    {
        if (_bActive) _curGUIScene.OnMouseUp(sprite, pos);
    }

    public void OnMouseMoved(_Sprite sprite, Vector2 pos)
    {
        if (_bActive) _curGUIScene.OnMouseMoved(sprite, pos);
    }

    public void OnMouseExit(_Sprite sprite)
    { }

    public void Update()
    {
        // For example, Activate(false) then SetActivateFrame(120) blocks input until frame 120.
        // Then input turns on and the pending frame clears.
        if (_activateFrame > 0 && Time.frameCount >= _activateFrame)
        { _bActive = true; _activateFrame = 0; }

        // Runs only the current screen's Update, so a hidden LoadingGUI does not count frames.
        _curGUIScene.Update();
    }

    #region _UIManager Members

    public virtual void OnTouchDown(_Sprite sprite, Vector2 pos, int touch)
    {
        // Events with touch 0 or below are ignored; higher values go to the mouse handlers.
        if (touch > 0)
        {
            OnMouseDown(sprite, pos);
        }
    }

    public virtual void OnTouchUp(_Sprite sprite, Vector2 pos, int touch)
    {
        if (touch > 0)
        {
            OnMouseUp(sprite, pos);
        }
    }

    public virtual void OnTouchMoved(_Sprite sprite, Vector2 pos, int touch)
    {
        if (touch > 0)
        {
            OnMouseMoved(sprite, pos);
        }
    }

    public virtual void OnTouchExit(_Sprite sprite, int touch)
    {
        if (touch > 0)
        {
            OnMouseExit(sprite);
        }
    }

    #endregion

    public void SendMsg_TurnBGM(bool bON)
    {
        _gameObj.SendMessage("MsgTurnBGM", bON); 
    }

    public void SendMsg_TurnSound(bool bON)
    {
        _gameObj.SendMessage("MsgTurnSound", bON); 
    }

    public void SendMsg_TurnLifeCount(bool bON)
    {
        _gameObj.SendMessage("MsgTurnLifeCount", bON); 
    }

    public void SendMsg_TurnBlood(bool bON)
    {
        _gameObj.SendMessage("MsgTurnBlood", bON); 
    }

    public void SendMsg_SelectChar(int charNum) 
    { 
        _gameObj.SendMessage("MsgSelectChar", charNum);
    }

    public void SendMsg_GotoMenu()
    {
        _gameObj.SendMessage("MsgGotoMenu");
    }

    public void ShowPremiumShop()
    {
        // Acts only when the overlay is inactive, so repeated calls do not restart an open shop.
        if (!_overlayDisplayObj.active)
        {
            _overlayDisplayObj.active = true;
            _overlayDisplayObj.SendMessage("StartPremiumShop");
        }
    }

    // Ingame Message Process
    public void MsgSetMaxHP(float maxHP)
    {
        _ingameGUI.SetMaxHP(maxHP);
    }

    public void MsgSetHP(float HP)
    {
        _ingameGUI.SetHP(HP);
    }

    /// <summary>
    /// Expects at least 8 ints as type/grade pairs. Slot i reads indices 2i and 2i+1, so slot 3
    /// uses 6 and 7. A shorter array throws IndexOutOfRangeException.
    /// </summary>
    public void MsgRefreshAtkIcons(int[] iconIndexArray)
    {
        for (int i = 0; i < 4; i++)
        {
            int wtype = iconIndexArray[(i * 2)];
            int wGrade = iconIndexArray[(i * 2) + 1];
 
            _ingameGUI.SetWeaponIcon(i, wtype, wGrade);
        }
    }

    public void MsgPlayerAttack(float[] info)
    {
        // info[0] is truncated to an int index, and info[1] is passed through as a float.
        _ingameGUI.RestartCooltime((int)info[0], info[1]);
    }

    public void MsgShowInven(bool isShow)
    {
        _ingameGUI.inventory.Show(isShow);
    }

    public void MsgSetInvenIcons(int[] info)
    {
        // Needs 18 ints: nine type/grade pairs laid out the same way as the attack icons.
        for (int i = 0; i < 9; i++)
            _ingameGUI.inventory.SetWeaponIcon(i, info[i * 2], info[i * 2 + 1]);
    }

    public void MsgShowKeyIcon(bool bShow)
    {
        _ingameGUI.ShowKeyIcon(bShow);
    }

    public void MsgSaveExist(bool bExist)
    {
        // Ignored once StartGame has destroyed the main menu.
        if (_mainMenuGUI != null)
            _mainMenuGUI.SetSaveExist(bExist);
    }

    public void MsgSetPlayerCharObj(GameObject obj)
    {
        _playerCharObj = obj;
    }

    public void MsgShowItemEffect(int itemEffectIndex)
    {
        // Effects arriving while another screen is current are dropped.
        if (_curGUIScene == _ingameGUI)
            _ingameGUI.ShowItemEffectText(itemEffectIndex);
    }

    public void MsgShowCriticalEffect(float posX)
    {
        if (_curGUIScene == _ingameGUI)
            _ingameGUI.ShowCriticalEffect(posX);
    }

    // Menu Message Process
    public void StartLoading()
    {
        // Resumes loading after the review popup, but only while the loading screen is current.
        if (_curGUIScene == _loadingGUI)
            _loadingGUI.StartLoading();
    }

    // Sprite
    public _Sprite AddButton(Rect srcRect, Rect destRect, float depth1)
    {
        // The destination keeps float position and size, while source pixel coordinates are
        // truncated to int.
        _Sprite ret = _spriteUI.AddButton(new Vector2(destRect.x, destRect.y), destRect.width, destRect.height, depth1, (int)srcRect.x, (int)srcRect.y, (int)srcRect.width, (int)srcRect.height, this); 
        return ret;
    }

    public _Sprite AddButton1(Rect srcRect, Rect srcRect_Down, Rect destRect, float depth1)
    {
        _Sprite ret = _spriteUI.AddButton(new Vector2(destRect.x, destRect.y), destRect.width, destRect.height, depth1, (int)srcRect.x, (int)srcRect.y, (int)srcRect.width, (int)srcRect.height, this);
        _SpriteButton _btn = _spriteUI.GetSpriteButton(ret);
        // The pressed image is stored as the button's mouse-over UVs, converted from pixel space.
        _btn.mouseOverUV = _spriteUI.PixelCoordToUVCoord((int)srcRect_Down.x, (int)srcRect_Down.y);
        _btn.mouseOverUVDimensions = _spriteUI.PixelSpaceToUVSpace((int)srcRect_Down.width, (int)srcRect_Down.height);
        return ret;
    }

    public _Sprite AddButton2(Rect srcRect, Rect srcRect_Down, Rect srcRect_Deactive, Rect destRect, float depth1)
    {
        _Sprite ret = _spriteUI.AddButton(new Vector2(destRect.x, destRect.y), destRect.width, destRect.height, depth1, (int)srcRect.x, (int)srcRect.y, (int)srcRect.width, (int)srcRect.height, this);
        _SpriteButton _btn = _spriteUI.GetSpriteButton(ret);
        _btn.mouseOverUV = _spriteUI.PixelCoordToUVCoord((int)srcRect_Down.x, (int)srcRect_Down.y);
        _btn.mouseOverUVDimensions = _spriteUI.PixelSpaceToUVSpace((int)srcRect_Down.width, (int)srcRect_Down.height);

        // Adds a third, deactivated image in the same way as the pressed one.
        _btn.deactivateUV = _spriteUI.PixelCoordToUVCoord((int)srcRect_Deactive.x, (int)srcRect_Deactive.y);
        _btn.deactivateUVDimensions = _spriteUI.PixelSpaceToUVSpace((int)srcRect_Deactive.width, (int)srcRect_Deactive.height);
        return ret;
    }

    public _Sprite AddElement(Rect srcRect, Rect destRect, float depth1)
    {
        _Sprite ret = _spriteUI.AddElement(new Vector2(destRect.x, destRect.y), destRect.width, destRect.height, depth1, (int)srcRect.x, (int)srcRect.y, (int)srcRect.width, (int)srcRect.height);
        return ret;
    }

    public void PlayButtonSound()
    {
        // IsPlayButtonSound turns this off. Each call reassigns the clip before playing.
        if (_playButtonSound)
        {
            _audioObj.clip = _buttonSound;
            _audioObj.Play();
        }
    }
}
