/*
 * Runs the tutorial through the tooltip text box, showing text from a 16-entry table or, in the
 * Korea version, images from "Guide/Guide" plus the index. Game events drive it: starting a stage,
 * picking up items, opening the shop on stage 1 and opening the inventory each show an
 * explanation. Flags make sure each explanation is shown once. Every box pauses the game and
 * disables both gameplay and UI input, and touches step through the queued contents before
 * restoring input. When the guide is not needed or the tutorial is declined, the game event
 * handler is replaced with an empty one, which detaches the guide.
 */
using System;
using UnityEngine;

[Serializable]
public class Guide : ToolTip
{
    protected bool[] itemGuideExplained;
    protected bool inventoryExplained;
    protected bool showGuideAsked;
    protected string[] textList;
    
    public Guide(TextBox textBox)
    {
        // One flag per item type 0 to 6, so each item is explained only once.
        itemGuideExplained = new bool[7];
        // Indices 0 to 15. Index 0 is the tutorial question asked in OnShopStarted, 1 to 4
        // describe on-screen controls and HUD, and 6 to 11 explain item types 1 to 6.
        textList = new string[16];
        Init(textBox);
        InitTexts();
        
        for(int i = 0; i < 7; i++) itemGuideExplained[i] = false;
    }
    
    public virtual void InitTexts()
    {
        textList[0] = "Welcome!\nWould you like a tutorial?";
        textList[1] = "Touch these buttons to move your character.";
        textList[2] = "Touch these buttons to use weapons to attack enemies.";
        textList[3] = "This is the HP of your character.";
        textList[4] = "This is how much money you have.\nYou can buy weapons and equipment\n with money.";
        textList[5] = "Clear the stage by killing monsters\n and securing the key.";
        textList[6] = "This is the armor power up.\nThis item will power up armor and reduce damage for 10 seconds.";
        textList[7] = "This is the healing potion.\nThis item will restore your health.";
        textList[8] = "This is the attack power up.\nThis item will increase the attacking power for 10 seconds.";
        textList[9] = "This is the speed power up.\nThis item will increase the moving speed for 10 seconds.";
        textList[10] = "Use the key to clear the stage\nby unlocking the door located\non the right side of the screen.";
        textList[11] = "This is money.\nEarn more money by clearing higher stages.";
        textList[12] = "This is the item shop.\nYou can buy more weapons and equipment with money.\nTap the relevant icon to make your purchase.";
        textList[13] = "Melee weapons have short attacking range and usage time.\nRanged weapons have further attacking range and longer usage time.";
        textList[14] = "Your purchased item is located in the inventory.";
        textList[15] = "This is the weapon inventory.\nTo use the weapon, drag it to the attack button.";
    }
    
    public override void StartTextBox(int number)
    {
        if(Constants.instance.isKoreaVersion) StartImage("Guide/Guide" + number);
        else StartTextBox(textList[number]);
    }
    
    public override void AddContent(int number)
    {
        if(Constants.instance.isKoreaVersion) AddImageContent("Guide/Guide" + number);
        else AddContent(textList[number]);
    }
    /// <summary>
    /// This overload passes an arrow position to point at a screen element, for both text and image
    /// contents.
    /// </summary>
    public override void AddContent(int number, Vector2 arrowPos)
    {
        if(Constants.instance.isKoreaVersion) AddImageContent("Guide/Guide" + number, arrowPos);
        else AddContent(textList[number], arrowPos);
    }
    
    public override void AddContent(int number, bool showYesNo)
    {
        if(Constants.instance.isKoreaVersion) AddImageContent("Guide/Guide" + number, showYesNo);
        else AddContent(textList[number], showYesNo);
    }
    
    /// <summary>
    /// Both the text and the image start pause the game and disable input, so number-based calls
    /// behave the same in either version.
    /// </summary>
    public override void StartTextBox(string text1)
    {
        base.StartTextBox(text1);
        
        GameManager.instance.Pause(true);
        GameManager.instance.inputManager.ActivateInput(false);
        // UI input is also disabled here, unlike the shop tooltip, so menu buttons cannot be used
        // under a guide box.
        GameManager.instance.inputManager.ActivateUIInput(false);
    }
    
    public override void StartImage(string filename)
    {
        base.StartImage(filename);
        
        GameManager.instance.Pause(true);
        GameManager.instance.inputManager.ActivateInput(false);
        GameManager.instance.inputManager.ActivateUIInput(false);
    }

    public override void OnStageStarted()
    {
        // When no guide is needed, installing the empty event handler stops later events from
        // reaching this object.
        if(!GameManager.instance.IsGuideNeeded())
        {
            GameManager.instance.SetEmptyGameEventHandler();
            return;
        }
        
        // Text 5 explains the goal of the stage.
        StartTextBox(5);
    }
    
    public override void OnGotItem(Item item)
    {
        int itemType = item.GetItemType();
        // Types outside 0 to 6 or already explained are skipped. Type 0 shows nothing but is still
        // marked as explained.
        if(itemType < 0 || itemType >= 7 || itemGuideExplained[itemType]) return;
        
        // Example: picking up item type 2 shows textList[7], the healing potion text. Later type-2
        // pickups are skipped by the flag set below.
        if(itemType == 1)  StartTextBox(6);
        else if(itemType == 2)  StartTextBox(7);
        else if(itemType == 3)  StartTextBox(8);
        else if(itemType == 4)  StartTextBox(9);
        else if(itemType == 5)  StartTextBox(10);
        else if(itemType == 6)  StartTextBox(11);
        
        itemGuideExplained[itemType] = true;
    }
    
    public override void OnShopStarted()
    {
        // The tutorial runs only in the stage 1 shop. On any other stage the guide detaches
        // itself.
        if(GameManager.instance.GetCurStage() != 1)
        {
            GameManager.instance.SetEmptyGameEventHandler();
            return;
        }
        // This stops the question from being asked again if the stage 1 shop is reopened.
        if(showGuideAsked) return;
        
        StartTextBox(0);
        // The question needs yes/no buttons. The contents queued below are reached only through
        // the yes answer, which acts as a touch.
        textBox.ShowYesNoButton(true);
        
        showGuideAsked = true;
        AddContent(12);
        AddContent(13);
        AddContent(14, new Vector2(40, 80));
        
        // Aspect ratios below 1.5, such as 4:3 (1.33), use the first set of arrow positions, and
        // wider screens such as 16:9 (1.78) use the second. Text 4 points to the same place in
        // both.
        if(Camera.main.aspect < 1.5f)
        {
        AddContent(1, new Vector2(50, 240));
        AddContent(2, new Vector2(440, 230));
        AddContent(3, new Vector2(120, 60));
        AddContent(4, new Vector2(440, 60));
        }
        else
        {
        AddContent(1, new Vector2(80, 260));
        AddContent(2, new Vector2(410, 260));
        AddContent(3, new Vector2(140, 60));
        AddContent(4, new Vector2(440, 60));
        }
    }
    
    public override void OnTextBoxTouched()
    {
        // This uses the same 0.5-second guard and queue stepping as the shop tooltip. The
        // difference is that finishing the queue also restores the UI input disabled by
        // StartTextBox.
        if(Time.realtimeSinceStartup - textBox.GetTimeOnShow() < 0.5f) return;
        textBox.Show(false);
        
        if(contentsArray.length > 0) ExecuteContent((ToolTipContent)contentsArray.Shift());
        else
        {
            if(!GameManager.instance.inputManager.IsShowInventory()) GameManager.instance.Pause(false);
            GameManager.instance.inputManager.ActivateInput(true);
            GameManager.instance.inputManager.ActivateUIInput(true);
        }
    }
    
    public override void OnTextBoxYesNoButtonSelected(bool YesNo)
    {
        // Yes behaves like a touch: it closes the question and shows the first queued content.
        if(YesNo)
        {
            OnTextBoxTouched();
            return;
        }
        
        // No discards the queued tutorial, detaches the guide and unpauses without checking the
        // inventory flag.
        textBox.Show(false);
        GameManager.instance.SetEmptyGameEventHandler();
        GameManager.instance.Pause(false);
        GameManager.instance.inputManager.ActivateInput(true);
        GameManager.instance.inputManager.ActivateUIInput(true);
    }
    
    public override void OnInventory(bool isShow)
    {
        // The first inventory toggle, opening or closing, shows text 15 once. isShow is not
        // checked.
        if(!inventoryExplained)
        {
            StartTextBox(15);
            inventoryExplained = true;
        }
    }
}
