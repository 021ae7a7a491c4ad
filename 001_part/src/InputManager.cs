/*
 * Turns touch, mouse and keyboard input into player moves and attacks, and relays game state to UI
 * scripts on the same GameObject through SendMessage. While input is active, each frame maps
 * touches into a 480x320 layout and tests them against on-screen button rectangles. The player
 * stops on any frame in which no move button is held. The inventory-open flag kept here is read by
 * other classes before they unpause, and text boxes switch the input-active flag off. It also
 * opens the exit prompt on Escape, packs weapon icon indices into arrays for the UI and saves
 * option toggles as soon as they change.
 */
using System;
using UnityEngine;

[Serializable]
public class InputManager : MonoBehaviour
{
    public AudioSource audioObj;
    public AudioClip criticalHitSound;
    public TextBox textBox;
    
    /// <summary>
    /// This flag gates only touch handling in Update. Escape is still checked while it is off.
    /// </summary>
    protected bool inputActive = true;
    protected Rect pauseButtonRect = new Rect(180, 0, 120, 80);
    protected Rect cheatButtonRect = new Rect(400, 0, 80, 80);
    /// <summary>
    /// Button rectangles use the 480x320 layout with a top-left origin, the coordinates produced by
    /// the conversion in UpdateTouchInput.
    /// </summary>
    protected Rect leftButtonRect = new Rect(0, 220, 80, 100);
    protected Rect rightButtonRect = new Rect(80, 220, 100, 100);
    protected Rect[] attackButtonRects = new Rect[4];
    protected Rect keyItemImageRect = new Rect(250, 0, 30, 58);
    protected int selectedSaveSlot;
    protected bool showInventory;
    
    protected Texture exitToMainTexture;
    
    protected GameObject gameObj;
    protected float xFactor;
    protected float yFactor;
    
    /// <summary>
    /// intArray holds icon index pairs: the 4 attack slots use entries 0 to 7, and the 9 inventory
    /// weapons use 0 to 17. Only the first two entries of floatArray are written.
    /// </summary>
    protected int[] intArray = new int[20];
    protected float[] floatArray = new float[10];
    
    public virtual void ActivateInput(bool bActive) {inputActive = bActive;}
    public virtual bool IsInputActive()  { return inputActive; }
    /// <summary>
    /// SendMessage without options expects a receiver on this GameObject for Activate.
    /// </summary>
    public virtual void ActivateUIInput(bool bActive) {gameObj.SendMessage("Activate", bActive);}
    
    public virtual bool IsShowInventory() {return showInventory;}
    public virtual void ActiveInventoryButton(bool active)
    {
        if(active) gameObj.SendMessage("MsgActiveInvenButton");
        else gameObj.SendMessage("MsgDeactiveInvenButton");
    }
    
    public virtual void Awake()
    {
        gameObj = this.gameObject;
        
        Input.multiTouchEnabled = true;
        Screen.sleepTimeout = 0;
        
        iPhoneKeyboard.autorotateToPortrait = false;
        iPhoneKeyboard.autorotateToPortraitUpsideDown = false;
        iPhoneKeyboard.autorotateToLandscapeLeft = false;
        iPhoneKeyboard.autorotateToLandscapeRight = false;
        
        xFactor = 480.0f / Screen.width;
        yFactor = 320.0f / Screen.height;
    }
    
    public virtual void Start()
    {
        attackButtonRects[0] = new Rect(410, 220, 70, 100);
        attackButtonRects[1] = new Rect(340, 220, 70, 100);
        attackButtonRects[2] = new Rect(270, 220, 70, 100);
        attackButtonRects[3] = new Rect(200, 220, 70, 100);
        
        // Screens wider than 900 pixels, except those exactly 540 tall, get smaller move buttons
        // and a compact two-row attack cluster. For example, 960x640 switches to this layout and
        // 960x540 keeps the default one.
        if(Screen.width > 900 && Screen.height != 540)
        {
        leftButtonRect = new Rect(-20, 230, 70, 70);
        rightButtonRect = new Rect(50, 230, 70, 70);
        attackButtonRects[0] = new Rect(440, 230, 40, 40);
        attackButtonRects[1] = new Rect(420, 270, 40, 40);
        attackButtonRects[2] = new Rect(400, 230, 40, 40);
        attackButtonRects[3] = new Rect(380, 270, 40, 40);
        }
    }
    
    public virtual void Update() {
        if(inputActive) UpdateTouchInput();
        UpdateSpecialKeyInput();
    }
    
    public virtual void UpdateSpecialKeyInput()
    {
        if(Input.GetKeyDown(KeyCode.Escape)) ShowExitMenu();
    }

    public virtual void ShowExitMenu()
    {
        // In state 7 a yes answer quits the app, and in any other state it returns to the main
        // menu, so the prompt text differs.
        if(GameManager.instance.GetCurState() == 7)
        {
            if(Constants.instance.isKoreaVersion) textBox.SetImage((Texture)Resources.Load("Text/ExitText"));
            else textBox.SetText("\n\n     Do you want to exit?\n\n\n");
        }
        else
        {
            if(Constants.instance.isKoreaVersion)
            {
            // The main-menu image is loaded once and cached, while the state-7 image is loaded on
            // every call.
            if(exitToMainTexture == null) exitToMainTexture = (Texture)Resources.Load("Text/ExitToMainText");
            textBox.SetImage(exitToMainTexture);
            }
            else textBox.SetText("\n\n     Do you want to exit to main menu?\n\n\n");
        }
        
        textBox.Show(true);
        textBox.ShowYesNoButton(true);
        // OnYesNoSelected handles the answer and undoes the pause, overlay and input changes made
        // here.
        textBox.callback_onYesNo = this.OnYesNoSelected;
        GameManager.instance.Pause(true);
        GameManager.instance.overlayDisplay.SetActive(false);
        ActivateInput(false);
        gameObj.SendMessage("Activate", false);
    }
    
    public virtual void UpdateMouseInput() {
        bool handled = false;
        Vector2 orgPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        // The mouse y is flipped to a top-left origin so the button rectangles apply.
        Vector2 pos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
        
        float inverseYFactor = 320.0f / Screen.height;
        // This is the same mapping as in UpdateTouchInput. Both axes are scaled by the height
        // factor, so the layout keeps its aspect and is centred horizontally.
        pos.x = (pos.x - Screen.width * 0.5f) * inverseYFactor + 240;
        pos.y = pos.y / Screen.height * 320;
        
        if(Input.GetMouseButtonDown( 0 )) HandleDownInput(pos, orgPos);
        else if(Input.GetMouseButtonUp( 0 )) HandleUpInput(pos);
        else if(Input.GetMouseButton( 0 )) 
        {
            if(HandlePressingInput(pos)) handled = true;
        }
        else if(HandleKeyInput()) handled = true;
        
        // Only move buttons or arrow keys set handled, so the player stops on press and release
        // frames and whenever only attacks are held.
        if(!handled) PlayerChar.instance.StopMove();
    }
    
    public virtual void UpdateTouchInput() {
        bool handled = false;
        float inverseYFactor = 320.0f / Screen.height;
        
        // Each touch is handled separately, so a move button and an attack button can be held at
        // the same time.
        foreach(Touch touch in Input.touches)
        {
            Vector2 pos = touch.position;
            Vector2 orgPos = touch.position;
            pos.y = Screen.height - pos.y;
            // Example on a 1136x640 screen: the factor is 0.5, and a touch at x=1136 maps to
            // (1136-568)*0.5+240 = 524. On wide screens, points near the edges therefore fall
            // outside 0 to 480.
            pos.x = (pos.x - Screen.width * 0.5f) * inverseYFactor + 240;
            pos.y = pos.y / Screen.height * 320;
            
            if(touch.phase == TouchPhase.Began) HandleDownInput(pos, orgPos);
            else if(touch.phase == TouchPhase.Ended) HandleUpInput(pos);
            else if(touch.phase == TouchPhase.Canceled) continue;
            else
            {
                if(HandlePressingInput(pos)) handled = true;
            }
        }
        
        if(!handled) PlayerChar.instance.StopMove();
    }
    
    public virtual void HandleDownInput(Vector2 pos, Vector2 orgPos) {
        // The UI receivers get y flipped back to a bottom-up range of 0 to 320.
        gameObj.SendMessage("OnInputDown", new Vector2(pos.x, 320 - pos.y));
        // In the shop with the inventory closed, a ray cast from the raw pixel position sends
        // OnTouchBegan to the hit object. orgPos is used because ScreenPointToRay expects screen
        // pixels, not layout units.
        if(!showInventory && Shop.instance.isCurrentShopping())
        {
            Ray ray = Camera.main.ScreenPointToRay(new Vector3(orgPos.x, orgPos.y, 0));
            RaycastHit hit;
            if(Physics.Raycast(ray, out hit)) hit.collider.gameObject.SendMessage("OnTouchBegan", SendMessageOptions.DontRequireReceiver);
        }
    }
    
    public virtual void OnYesNoSelected(bool bYesNo)
    {
        textBox.Show(false);
        GameManager.instance.overlayDisplay.SetActive(true);
        gameObj.SendMessage("SetActivateFrame", Time.frameCount + 1);
        
        if(GameManager.instance.GetCurState() != 7)
        {
            // While the overlay is in state IDs 5 to 8, answering the prompt leaves the game
            // paused and input off.
            int curStateID = GameManager.instance.overlayDisplay.GetCurStateID();
            if(!IsShowInventory()) if(curStateID < 5 || curStateID > 8) GameManager.instance.Pause(false);
            if(curStateID < 5 || curStateID > 8) ActivateInput(true);
        }
        
        if(bYesNo) 
        {
            // The inventory flag is cleared before leaving, so it does not block unpausing later.
            showInventory = false;
            if(GameManager.instance.GetCurState() == 7)
            {
                FlurryLogHelper.EndSession();
                // In state 7, yes ends the Flurry logging session and then kills the process.
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
            else
            {
                Shop.instance.EndShop();
                GameManager.instance.BackToMainMenu();
            }
        }
    }
    
    public virtual void OnMenuButtonDown() {GameManager.instance.BackToMainMenu();}
    
    public virtual void HandleUpInput(Vector2 pos) {
        gameObj.SendMessage("OnInputUp", new Vector2(pos.x, 320 - pos.y));
    }
    
    public virtual bool HandlePressingInput(Vector2 pos)
    {
        bool handled = false;
        PlayerChar playerChar = PlayerChar.instance;
        // Move events reach the UI even while the inventory is open. Only the gameplay buttons are
        // skipped.
        gameObj.SendMessage("OnInputMoved", new Vector2(pos.x, 320 - pos.y));
        
        if(!showInventory) 
        {
            if(leftButtonRect.Contains(pos))
            {
                handled = true;
                playerChar.Move(-1);
            }
            if(rightButtonRect.Contains(pos))
            {
                handled = true;
                playerChar.Move(1);
            }
            
            for(int i = 0; i < 4; i++)
            {
                // Attack hits do not set handled, so holding only an attack button still stops
                // movement.
                if(attackButtonRects[i].Contains(pos)) playerChar.Attack(i);
            }
        }
        
        return handled;
    }
    
    public virtual bool HandleKeyInput()
    {
        bool handled = false;
        PlayerChar playerChar = PlayerChar.instance;
        
        // The keyboard is ignored while the inventory is open, matching the touch buttons.
        if(showInventory) return false;
        
        if(Input.GetKey(KeyCode.LeftArrow))
        {
            handled = true;
            playerChar.Move(-1);
        }
        
        if(Input.GetKey(KeyCode.RightArrow))
        {
            handled = true;
            playerChar.Move(1);
        }
        
        // Keys 1 to 4 map to attack slots 0 to 3.
        if(Input.GetKey(KeyCode.Alpha1)) playerChar.Attack(0);
        if(Input.GetKey(KeyCode.Alpha2)) playerChar.Attack(1);
        if(Input.GetKey(KeyCode.Alpha3)) playerChar.Attack(2);
        if(Input.GetKey(KeyCode.Alpha4)) playerChar.Attack(3);
        
        return handled;
    }
    
    public virtual void OnAttackWeaponChanged()
    {
        int i;
        for(i = 0; i < 4; i++)
        {
            // Example: if slot 2 holds a weapon with icon index (3, 1), intArray[4] becomes 3 and
            // intArray[5] becomes 1. An empty slot writes -1 to both entries.
            Weapon eq = PlayerChar.instance.GetWeaponClassObjBySlot(i);
            if(eq == null) 
            {
                intArray[i * 2] = -1;
                intArray[i * 2 + 1] = -1;
            }
            else
            {
                Vector2 temp = eq.iconIndex;
                intArray[i * 2] = (int)temp.x;
                intArray[i * 2 + 1] = (int)temp.y;
            }
        }
        
        gameObj.SendMessage("MsgRefreshAtkIcons", intArray);
    }
    
    public virtual void OnMaxHPChanged()
    {
        gameObj.SendMessage("MsgSetMaxHP", PlayerChar.instance.maxHP);
        gameObj.SendMessage("MsgSetHP", PlayerChar.instance.GetHP());
    }
    
    public virtual void OnHPChanged() {gameObj.SendMessage("MsgSetHP", PlayerChar.instance.GetHP());}
    
    public virtual void OnPlayerAttack(int slotIndex, float cooltime)
    {
        floatArray[0] = slotIndex;
        floatArray[1] = cooltime;
        
        // The same array instance is reused on every call, so the receiver gets this shared
        // buffer.
        gameObj.SendMessage("MsgPlayerAttack", floatArray);
    }

    public virtual void OnInvenButtonDown()
    {
        // The toggle is ignored while input is off, for example under a text box.
        if(!inputActive) return;
        showInventory = !showInventory;
        if(showInventory)
        {
            int i;
            // Nine weapons fill entries 0 to 17. Entries 18 and 19 are not written here.
            for(i = 0; i < 9; i++)
            {
                Weapon weapon = PlayerChar.instance.GetWeaponClassObj(i);
                if(weapon)
                {
                    Vector2 temp = weapon.iconIndex;
                    intArray[i * 2] = (int)temp.x;
                    intArray[i * 2 + 1] = (int)temp.y;
                }
                else
                {
                    intArray[i * 2] = -1;
                    intArray[i * 2 + 1] = -1;
                }
            }
            
            gameObj.SendMessage("MsgSetInvenIcons", intArray);    
        }
        
        // The pause state follows the inventory flag, so closing the inventory unpauses. Both the
        // UI and the game manager are then told about the change.
        GameManager.instance.Pause(showInventory);
        gameObj.SendMessage("MsgShowInven", showInventory);
        GameManager.instance.OnInventory(showInventory);
    }
    
    public virtual void SetWeaponOfSlot(Vector2 info)
    {
        PlayerChar.instance.SetWeaponSlot((int)info.x, (int)info.y);
        // The attack icons are refreshed right after the slot changes, so the UI matches the new
        // weapon.
        OnAttackWeaponChanged();
    }
    
    /// <summary>
    /// The key icon is shown only while the player holds at least one key.
    /// </summary>
    public virtual void RefreshKeyIcon() {gameObj.SendMessage("MsgShowKeyIcon", (PlayerChar.instance.GetKeyCount() > 0));}
    
    public virtual void MsgSetSaveSlot(int slotNum) {selectedSaveSlot = slotNum;}
    /// <summary>
    /// This uses the slot chosen earlier through MsgSetSaveSlot, or 0 if none was set.
    /// </summary>
    public virtual void MsgStartNewGame(int difficulty) {GameManager.instance.StartNewGame(difficulty, selectedSaveSlot);}
    public virtual void MsgContinueGame() {GameManager.instance.ContinueSavedGame(selectedSaveSlot);}
    public virtual void MsgRetryGame() {GameManager temp = GameManager.instance; temp.RetryGame();}
    
    public virtual void BackToMainMenu() {gameObj.SendMessage("MsgBackToMainMenu");}
    public virtual void ShowInGameMenu() {gameObj.SendMessage("MsgShowInGameMenu");}
    
    public virtual void SetBasicObj() {}
    public virtual void ShowItemEffectText(int itemEffectIndex)
    {
        gameObj.SendMessage("MsgSetPlayerCharObj", PlayerChar.instance.GetGameObj());
        gameObj.SendMessage("MsgShowItemEffect", itemEffectIndex);
    }

    public virtual void ShowCriticalEffect(float posX)
    {
        gameObj.SendMessage("MsgShowCriticalEffect", posX);
        // The critical effect is always shown, but the sound plays only when the sound option is
        // on.
        if(Option.soundON)
        {
            audioObj.clip = criticalHitSound;
            audioObj.Play();
        }
    }
    
    public virtual void MsgTurnBGM(bool bON)
    {
        // Each option toggle is saved right away.
        Option.bgmON = bON;
        Option.Save();
        // Turning music on starts the next track rather than resuming the previous one.
        if(bON) GameManager.instance.bgmManager.PlayNext();
        else GameManager.instance.bgmManager.Stop();
    }
    
    public virtual void MsgTurnSound(bool bON)
    {
        Option.soundON = bON;
        Option.Save();
    }
    
    public virtual void MsgTurnLifeCount(bool bON)
    {
        Option.lifeCountON = bON;
        Option.Save();
    }
    
    public virtual void MsgTurnBlood(bool bON)
    {
        Option.bloodON = bON;
        Option.Save();
    }
    
    public virtual void MsgSelectChar(int charNum) {GameManager.instance.SelectClass(charNum);}
    public virtual void MsgSetGameMode(int modeIndex) {GameManager.instance.SetGameMode(modeIndex);}
    
    public virtual void MsgGotoMenu() {ShowExitMenu();}
}
