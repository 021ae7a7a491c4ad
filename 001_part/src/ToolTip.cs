/*
 * Drives the shared TextBox for one tooltip at a time and routes its tap events to handlers that
 * subclasses can override. Init must supply the TextBox first. StartTextBox and StartImage set the
 * content, show the box and install OnTextBoxTouched and OnTextBoxYesNoButtonSelected as its
 * callbacks. ToolTipContent bundles one entry, and ExecuteContent applies it in order: image or
 * text, then the optional arrow, then the yes/no setting. The Add methods collect such entries in
 * contentsArray.
 */
using UnityEngine;
using UnityScript.Lang;

// 表示内容と位置のデータ
// これをGameCharCommandにもたすのである。
[System.Serializable]
public class ToolTipContent
{
    /// <summary>
    /// The Add methods fill either imageFilename or textContent and leave the other null.
    /// ExecuteContent prefers the image when imageFilename is set.
    /// </summary>
    public string imageFilename;
    public string textContent;
    public bool showArrow;
    public Vector2 arrowPos;
    public bool showYesNo;

    public ToolTipContent(string imageFilename1, string text1, bool showArrow1, Vector2 arrowPos1, bool showYesNo1)
    {
        imageFilename = imageFilename1;
        textContent   = text1;
        showArrow     = showArrow1;
        arrowPos      = arrowPos1;
        showYesNo     = showYesNo1;
    }
}

[System.Serializable]
public class ToolTip : GameEventHandler {
    protected TextBox textBox;
    protected Array contentsArray;

    public ToolTip() {
        contentsArray = new Array();
    }

    public virtual void Init(TextBox textBox1)
    {
        textBox = textBox1;
    }

    // TextBoxが終了したらイベント発行するんだけどほしいのはこっち
    public virtual void StartTextBox(string text1)
    {
        textBox.SetText(text1);
        textBox.Show(true);

        // The callbacks are installed here so the box's taps reach this object's handlers, which
        // subclasses override.
        textBox.callback_onTouched = OnTextBoxTouched;
        textBox.callback_onYesNo   = OnTextBoxYesNoButtonSelected;
    }

    public virtual void StartTextBox(int number) {}
    public virtual void StartImage(string filename)
    {
        // Resources.Load returns null for a missing path; this line only logs that case.
        Object obj = Resources.Load(filename);
        if (obj == null) Debug.Log("null!!");

        textBox.SetImage(obj as Texture);
        textBox.Show(true);

        textBox.callback_onTouched = OnTextBoxTouched;
        textBox.callback_onYesNo   = OnTextBoxYesNoButtonSelected;
    }

    // MessageBoxのイベントのサンプルに使われるのでvirtualでもしておきますかね
    public virtual void OnTextBoxTouched()
    {

    }

    public virtual void OnTextBoxYesNoButtonSelected(bool YesNo)
    {

    }

    // 表示コンテンツ相当を追加する。
    // 配列とおもいきやGameCharCommandに配列は他の配列でくるんで持たせるらしい。
    // なのでここでわざわざ配列を持たなくてもよさげ
    public virtual void AddImageContent(string filename)
    {
        // This is a plain image entry with no arrow and no yes/no buttons.
        ToolTipContent content = new ToolTipContent(filename, null, false, Vector2.zero, false);
        contentsArray.Add(content);
    }
    public virtual void AddImageContent(string filename, Vector2 arrowPos)
    {
        ToolTipContent content = new ToolTipContent(filename, null, true, arrowPos, false);
        contentsArray.Add(content);
    }
    public virtual void AddImageContent(string filename, bool showYesNo)
    {
        ToolTipContent content = new ToolTipContent(filename, null, false, Vector2.zero, showYesNo);
        contentsArray.Add(content);
    }

    public virtual void AddContent(string text1)
    {
        ToolTipContent content = new ToolTipContent(null, text1, false, Vector2.zero, false);
        contentsArray.Add(content);
    }
    public virtual void AddContent(string text1, Vector2 arrowPos)
    {
        ToolTipContent content = new ToolTipContent(null, text1, true, arrowPos, false);
        contentsArray.Add(content);
    }
    public virtual void AddContent(string text1, bool showYesNo)
    {
        ToolTipContent content = new ToolTipContent(null, text1, false, Vector2.zero, showYesNo);
        contentsArray.Add(content);
    }

    public virtual void AddContent(int number) {}
    public virtual void AddContent(int number, Vector2 arrowPos) {}
    public virtual void AddContent(int number, bool showYesNo) {}
    public virtual void ExecuteContent(ToolTipContent content)
    {
        // Show(true) leaves the yes/no flag and the arrow untouched, so both are set after
        // showing. The yes/no flag is always written, while the arrow is set only when the entry
        // requests one; otherwise it keeps its earlier state, which only Show(false) clears.
        if (content.imageFilename != null) StartImage(content.imageFilename); else StartTextBox(content.textContent);
        if (content.showArrow) textBox.ShowArrow(content.arrowPos);
        textBox.ShowYesNoButton(content.showYesNo);
    }

    public override void Main () {

    }
}
