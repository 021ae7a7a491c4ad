/*
 * Shows shop tooltips for weapons and equipment, either as text from a 25-entry table or, in the
 * Korea version, as images loaded from "ShopText/ShopText" plus the index. Touching a product
 * opens its description, queues a yes/no purchase question and remembers the product, and a yes
 * answer buys it. While a box is shown, the game is paused and gameplay input is off. The last
 * touch or the yes/no answer turns input back on and unpauses, unless the inventory is open.
 * Queued contents in contentsArray are shown one at a time, one per touch.
 */
using System;
using UnityEngine;

[Serializable]
public class GameToolTip : ToolTip
{
    protected ProductIcon selectedProductIcon;
    protected string[] textList;
    
    public GameToolTip(TextBox textBox)
    {
        // The table holds indices 0 to 24. The constructor fills it through InitTexts before any
        // number-based call can read it.
        textList = new string[25];
        InitTexts();
        Init(textBox);
    }
    
    public virtual void InitTexts()
    {
        // Indices 0 to 10 describe products for class 0 and indices 14 to 24 describe them for
        // class 1, matching the offset of 14 in OnProductTouched. Indices 11 to 13 are shop
        // messages, and 12 is the purchase question.
        textList[0] = "Sword is a well-balanced melee weapon.\nDamage: Medium\nRange: Medium\nAttack Speed: Medium";
        textList[1] = "Axe has greater chance of making critical hits.\nDamage: Medium\nRange: Short\nAttack Speed: Medium";
        textList[2] = "Mace knocks the enemy back the furthest.\nDamage: Medium\nRange: Short\nAttack Speed: Medium";
        textList[3] = "Katana is the fastest of all melee weapons.\nDamage: Weak\nRange: Short\nAttack Speed: Fast";
        textList[4] = "Dragon Slayer is the most powerful weapon, but cannot be used with a shield.\nDamage: Strongest\nRange: Long\nAttack Speed: Medium";
        textList[5] = "Javelin can pierce through a shield.\nDamage: Strong\nRange: Longest\nAttack Speed: Fastest";
        textList[6] = "Hand axe is a ranged weapon that deals heavy damage.\nDamage: Stronger\nRange: Longest\nAttack Speed: Fastest\nHigher level hand axes can freeze enemies";
        textList[7] = "Dagger is a basic ranged weapon.\nDamage: Weak\nRange: Longest\nAttack Speed: Fastest\nHigher level daggers also deal fire damage.\nFire will continue to damage over time.";
        textList[8] = "Bomb can damage monsters with shield.\nDamage: Stronger\nRange: Longest\nAttack Speed: Fastest";
        textList[9] = "The Shield can block ranged attacks\nbut cannot block melee attacks.\nHigher level shields increase maximum HP";
        textList[10] = "Suit of armor reduces damage.";
        textList[11] = "You can only buy level 1 weapons";
        textList[12] = "Do you want to buy it?";
        textList[13] = "You can only buy sword, mace and hand ax in the lite version";
        textList[14] = "Damascus is the fastest melee weapon.\nDamage: Weak\nRange: Short\nAttack Speed: Fast";
        textList[15] = "Whip has greater chance of making critical hits.\nDamage: Medium\nRange: Medium\nAttack Speed: Medium";
        textList[16] = "Musket deals heavy damage\nbut cannot pierce through shields.\nDamage: Stronger\nRange: Longest\nAttack Speed: Fastest";
        textList[17] = "Crossbow can pierce through a shield.\nDamage: Strong\nRange: Longest\nAttack Speed: Fastest";
        textList[18] = "Berserker magic temporarily increases power and speed.";
        textList[19] = "Summon bats to attack automatically.";
        textList[20] = "Blood is absorbed when you kill a monster.";
        textList[21] = "Fear magic makes monsters run away with fear.";
        textList[22] = "Meteo Magic can damage monsters with shield.\nDamage: Stronger\nRange: Longest\nAttack Speed: Fastest";
        textList[23] = "Shield can block ranged attacks\nbut cannot block melee attacks.\nHigher level shield increases the maximum HP.";
        textList[24] = "Higher level costume will greatly reduce damage.";
    }
    
    public override void StartTextBox(int number)
    {
        // The same number serves both as the table index and as the image file suffix, so text and
        // image must agree on numbering.
        if(Constants.instance.isKoreaVersion) StartImage("ShopText/ShopText" + number);
        else StartTextBox(textList[number]);
    }
    
    public override void AddContent(int number)
    {
        if(Constants.instance.isKoreaVersion) AddImageContent("ShopText/ShopText" + number);
        else AddContent(textList[number]);
    }
    
    public override void AddContent(int number, bool showYesNo)
    {
        if(Constants.instance.isKoreaVersion) AddImageContent("ShopText/ShopText" + number, showYesNo);
        else AddContent(textList[number], showYesNo);
    }

    /// <summary>
    /// In the non-Korea case the number-based calls reach this override, which pauses the game and
    /// disables gameplay input after the box opens.
    /// </summary>
    public override void StartTextBox(string text1)
    {
        base.StartTextBox(text1);
        
        GameManager.instance.Pause(true);
        GameManager.instance.inputManager.ActivateInput(false);
    }
    
    public override void OnTextBoxTouched()
    {
        // Touches within 0.5 seconds of the box appearing are ignored, so the tap that opened it
        // cannot close it at once.
        if(Time.realtimeSinceStartup - textBox.GetTimeOnShow() < 0.5f) return;
        textBox.Show(false);
        
        // Shift takes the oldest queued content, so contents play in the order they were added.
        // The game resumes only once the queue is empty.
        if(contentsArray.length > 0) ExecuteContent((ToolTipContent)contentsArray.Shift());
        else
        {
            if(!GameManager.instance.inputManager.IsShowInventory()) GameManager.instance.Pause(false);
            GameManager.instance.inputManager.ActivateInput(true);
        }
    }
    
    public override void OnTextBoxYesNoButtonSelected(bool YesNo)
    {
        textBox.Show(false);
        
        // The yes answer buys the icon stored by OnProductTouched. A no answer only closes the
        // box.
        if(YesNo && selectedProductIcon) selectedProductIcon.Buy();
        
        if(!GameManager.instance.inputManager.IsShowInventory()) GameManager.instance.Pause(false);
        GameManager.instance.inputManager.ActivateInput(true);
    }
    
    public override void OnProductTouched(ProductIcon productIcon)
    {
        // Touches are ignored while a box is open, so the remembered product cannot change under
        // an open question.
        if(textBox.IsShow()) return;
        
        int productType = productIcon.GetProductType();
        // Product types outside 0 to 10 have no description and are bought at once without a
        // question.
        if(productType < 0 || productType > 10)
        {
            productIcon.Buy();
            return;
        }
        
        // Products without a prefab get no description or question, but they still become the
        // selected product.
        if(productIcon.GetProductPrefab())
        {
            if(productType >= 0 && productType <= 10)
            {
                // Example: product type 3 shows textList[3] for class 0 and textList[17] for class
                // 1. Any other class ID gets no description and only has the purchase question
                // queued.
                if(PlayerChar.instance.classID == 0) StartTextBox(productType);
                else if(PlayerChar.instance.classID == 1) StartTextBox(productType + 14);
            }
            AddContent(12, true);
        }
        selectedProductIcon = productIcon;
    }
}
