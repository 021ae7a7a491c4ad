/*
 * Draws a centered message box holding either text or an image, opens it by growing its width from
 * the left, and reports taps through two replaceable callbacks. A caller sets content with SetText
 * or SetImage and then calls Show(true). OnGUI animates the reveal through showStartTimeCounter
 * and, once that reaches 1, draws the yes/no buttons and a bobbing arrow when they are enabled.
 * Update turns an ended touch into GUI coordinates, and UpdateInput chooses between
 * callback_onYesNo and callback_onTouched. Fixed positions are written for a 480×320 layout and
 * scaled to the screen with AdjustRect1.
 */
using UnityEngine;

[System.Serializable]
public class TextBox : MonoBehaviour
{
    // public
    public GUISkin guiSkin;
    public Texture arrowUpTexture;
    public Texture arrowDownTexture;

    public Texture yesButtonTexture;
    public Texture noButtonTexture;

    public AudioSource audioObj;
    public AudioClip buttonSound;
    public AudioClip soundOnShow;

    // protected
    protected GameObject gameObj;

    protected GUIStyle labelGUIStyle;
    protected string textContent;
    protected Texture imageContent;
    protected Rect drawRect;
    protected bool show;
    protected float showStartTimeCounter;
    protected bool showYesNoButton;
    /// <summary>
    /// A value of 0 hides the arrow, 1 draws the up arrow and 2 draws the down arrow. ShowArrow
    /// picks 1 or 2, and Show(false) resets it to 0.
    /// </summary>
    protected int showArrow;
    protected Rect arrowRect;
    protected float arrowAnimCounter;

    /// <summary>
    /// Holds the real time when the box was last shown, as read by GetTimeOnShow; it is not
    /// affected by Time.timeScale.
    /// </summary>
    protected float timeOnShow;

    /// <summary>
    /// These rects are given in 480×320 layout units and are rescaled once in Awake.
    /// </summary>
    protected Rect yesButtonRect = new Rect(116, 220, 64, 32);
    protected Rect noButtonRect = new Rect(300, 220, 64, 32);

    protected Rect closeRect = new Rect(0, 90, 480, 230);

    public System.Action callback_onTouched;
    public System.Action<bool> callback_onYesNo;

    public TextBox()
    {
        // Empty handlers keep both callbacks callable before an owner such as ToolTip installs its
        // own.
        callback_onTouched = EventFunc_OnTouched;
        callback_onYesNo   = EventFunc_OnYesNo;
    }

    // callback 初期化用ダミー
    public virtual void EventFunc_OnTouched(){}
    public virtual void EventFunc_OnYesNo(bool bYesNo){}

    public virtual bool IsShow()
    {
        return show;
    }

    public virtual float GetTimeOnShow()
    {
        return timeOnShow;
    }

    public virtual void Show(bool isShow)
    {
        show = isShow;
        // gameObj is assigned in Awake, so Show must not be called before Awake has run.
        gameObj.active = isShow;

        if (show) {
            if (Option.soundON) {
                audioObj.clip = soundOnShow;
                audioObj.Play();
            }

            timeOnShow = Time.realtimeSinceStartup;
        } else {
            // Hiding clears the text, the image, the yes/no buttons and the arrow, so the next
            // Show displays only content set after this point.
            textContent = null;
            if (imageContent != null) {
                imageContent = null;
            }

            ShowYesNoButton(false);

            // 矢印非表示
            showArrow = 0;
        }
        // Resetting the counter in both branches makes the opening animation restart on the next
        // Show.
        showStartTimeCounter = 0;
    }

    public virtual void ShowArrow(Vector2 pos)
    {
        // 160 is half of the 320-unit layout height. A point in the upper half gets an up arrow
        // below it, and a lower point gets a down arrow above it. Before scaling, pos (240, 100)
        // gives (224, 100, 32, 64), and pos (240, 200) gives (224, 136, 32, 64).
        if (pos.y < 160) {
            showArrow = 1;
            arrowRect = new Rect(pos.x -16, pos.y, 32, 64);
        } else {
            showArrow = 2;
            arrowRect = new Rect(pos.x -16, pos.y-64, 32, 64);
        }

        arrowRect = AdjustRect1(arrowRect);

        arrowAnimCounter = 0;
    }

    public virtual void PlayButtonSound()
    {
        if (Option.soundON) {
            audioObj.clip = buttonSound;
            audioObj.Play();
        }
    }

    public virtual void ShowYesNoButton(bool isShow)
    {
        showYesNoButton = isShow;
    }

    public virtual void SetText(string text1)
    {
        if (imageContent != null) {
            imageContent = null;
        }
        textContent = text1;

        GUIContent content = new GUIContent(text1);

        // 横幅は固定で高さを変えますかね
        float width = Screen.width * 0.8f;
        float height = labelGUIStyle.CalcHeight(content, width);

        // Text under 30 pixels tall is narrowed to its natural width so a short message is not
        // stretched across 80% of the screen; taller text keeps the fixed width.
        if (height < 30) {
            // MinMaxWidthの方が戻りタイプ別
            float minWidth;
            float maxWidth;

            labelGUIStyle.CalcMinMaxWidth(content, out minWidth, out maxWidth);
            width = maxWidth;
        }

        // 位置指定
        drawRect = new Rect(Screen.width * 0.5f - width * 0.5f, Screen.height * 0.5f - height * 0.5f, width, height);
    }

    public virtual void SetImage(Texture image1)
    {
        textContent = null;
        imageContent = image1;

        // 位置指定
        drawRect = new Rect(240 - image1.width * 0.5f , 160 - image1.height * 0.5f, image1.width, image1.height);

        drawRect = AdjustRect1(drawRect);
    }

	public virtual void Awake ()
	{
	    labelGUIStyle = guiSkin.GetStyle("Label");

	    gameObj = gameObject;

		// Scaling happens here once; running it again would scale the already scaled rects a
		// second time.
		yesButtonRect = AdjustRect1(yesButtonRect);
		noButtonRect = AdjustRect1(noButtonRect);
	}

	public virtual void Start ()
	{
		if (Constants.instance.isKoreaVersion == true) {
			yesButtonTexture = Resources.Load("Text/Yes") as Texture;
			noButtonTexture = Resources.Load("Text/No") as Texture;
		}
	}

	public virtual void Update ()
	{
	    if (!show) return;

		// Only the first touch counts, and only in the frame where it ends.
		if (Input.touchCount > 0) {
			if (Input.touches[0].phase == TouchPhase.Ended) {
				Vector2 pos = Input.touches[0].position;
				// Touch y counts up from the bottom while GUI rects count down from the top, so y
				// is flipped before the hit tests.
				pos.y = Screen.height - pos.y;

				UpdateInput(pos);
			}
		}
	}

    public virtual void UpdateInput(Vector2 pos)
    {
        // While the buttons are shown, a tap outside both of them does nothing; without buttons, a
        // tap anywhere fires callback_onTouched.
        if (showYesNoButton) {
            if (yesButtonRect.Contains(pos)) {
                PlayButtonSound();
                callback_onYesNo(true);
            }
            if (noButtonRect.Contains(pos)) {
                PlayButtonSound();
                callback_onYesNo(false);
            }
        } else {
            PlayButtonSound();
            callback_onTouched();
        }
    }


    public virtual Rect GetButtonRect(Rect orgRect)
    {
        // Mouse y is flipped the same way Update flips touch positions.
        Vector2 pos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);

        bool touched = Input.GetMouseButton(0);
        if (touched) {
            if (orgRect.Contains(pos)) {
                // For a pressed look, the rect keeps its center and shrinks to 90%, moving 5% in
                // from each side; a 64×32 rect at (116, 220) becomes (119.2, 221.6, 57.6, 28.8).
                return(new Rect(orgRect.x + orgRect.width * 0.05f, orgRect.y + orgRect.height * 0.05f, orgRect.width * 0.9f, orgRect.height * 0.9f));
            } else {
                return( orgRect );
            }
        } else {
            return( orgRect );
        }
    }


    public virtual void OnGUI()
	{
	    if (show) {
	        // The counter advances once per OnGUI call rather than by elapsed time, so the box
	        // reaches full width after 20 calls. Unity can call OnGUI several times per frame, so
	        // the pace does not follow the frame rate.
	        showStartTimeCounter += 0.05f;
	        if (showStartTimeCounter > 1.0f) showStartTimeCounter = 1.0f;

	        Rect rc = drawRect;
	        rc.width = rc.width * showStartTimeCounter;

	        if (imageContent != null) {
                GUI.DrawTexture(rc, imageContent);
            }

            if (textContent != null) {
                GUI.Label(rc, textContent, labelGUIStyle);
            }

            // The buttons and the arrow appear only after the reveal has finished.
            if (showStartTimeCounter >= 1.0f) {
                if (showYesNoButton) {
                    Rect rect = GetButtonRect(yesButtonRect);
                    GUI.DrawTexture(rect, yesButtonTexture);

                    rect = GetButtonRect(noButtonRect);
                    GUI.DrawTexture(rect, noButtonTexture);
                }

                if (showArrow != 0) {
                    arrowAnimCounter += 0.05f;
                    // Taking the sine of an ever-growing counter bobs the arrow up and down by up
                    // to 10 pixels.
                    float y = Mathf.Sin(arrowAnimCounter);

                    rc = arrowRect;
                    rc.y = rc.y + y * 10;
                    if (showArrow == 1) {
                        GUI.DrawTexture(rc, arrowUpTexture);
                    } else if (showArrow == 2) {
                        GUI.DrawTexture(rc, arrowDownTexture);
                    }
                }
            }
        }
	}

	/// <summary>
	/// Scales only the position from 480×320 layout units and keeps the size unchanged.
	/// </summary>
	public virtual Rect AdjustRect(Rect rc)
	{
	  	rc.x = rc.x / 480 * Screen.width;  //座標を画面サイズに合わせて調整する
	  	rc.y = rc.y / 320 * Screen.height; //座標を画面サイズに合わせて調整する
	  	return( rc );
	}

	public virtual Rect AdjustRect1(Rect rc)
	{
	  	// On a 960×640 screen, the rect (116, 220, 64, 32) becomes (232, 440, 128, 64).
	  	rc.x = rc.x / 480 * Screen.width;  //座標を画面サイズに合わせて調整する
	  	rc.y = rc.y / 320 * Screen.height; //座標を画面サイズに合わせて調整する
	  	rc.width = rc.width / 480 * Screen.width;
	  	rc.height = rc.height / 320 * Screen.height;

	  	return( rc );
	}


    public virtual void Main () {

    }
}
