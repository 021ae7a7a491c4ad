/*
 * Stores game progress in numbered save slots as PlayerPrefsX entries, each keyed by a field name
 * plus the slot number, so slot 2's money is "Money2". Save reads from the GameManager and
 * PlayerChar singletons, sets the slot's "Saved" flag to 1, writes every field and then updates
 * the shared best record. Load writes the same fields back into those singletons and returns the
 * stored game state. LoadCommonData restores only the equipment, the weapon slots and the HP.
 * CheckAndConvertOldSaveData copies unsuffixed legacy keys into the first empty slot, and the
 * remaining accessors handle premium, currency and popup flags.
 */
using System;
using UnityEngine;


[Serializable]
public class SaveData : MonoBehaviour {	

	//saved best records, this does not save on load and not related it is shared with every save slots
	public static int bestStage = 0;
	public static int bestKills = 0;
	public static int bestDifficulty = 0;
	public const int PREMIUM_GOLDPOUCH = 3, PREMIUM_RPOWDER = 4, PREMIUM_CRITICAL = 5, PREMIUM_BUFF_DROP = 6, PREMIUM_BUFF_UP = 7;
	
    /// <summary>
    /// Builds a four-line summary. Example: ClassID 1, Stage 7, 120 kills and difficulty 2 give
    /// "Vampire\n7 Stage\nTotal 120 Kills\nHard". A ClassID of 0 gives "Warrior" and any other
    /// value "Vampire"; a difficulty other than 1 or 2 shows "Easy".
    /// </summary>
    public static string GetSaveSlotInfo(int slotNum)
    {
        string info;
        if (IsSaveExist(slotNum))
        {
            int stageNum = PlayerPrefsX.GetInt("Stage" + slotNum, 0);
            string className="Warrior";
            if (PlayerPrefsX.GetInt("ClassID" + slotNum, 0)!=0)
                className="Vampire";
            int difficulty = PlayerPrefsX.GetInt("Difficulty" + slotNum, 0);
            int totalKills = PlayerPrefsX.GetInt("TotalKills" + slotNum,0);
            
            string diffString="Easy";
            if (difficulty==1)
                 diffString="Normal";
            else if (difficulty==2)
                 diffString="Hard";
            info=className+"\n"+stageNum+" Stage\nTotal "+totalKills+" Kills\n"+diffString;
        }
        else
        {
            info="Empty";
        }
        return info;
    }
	

    /// <summary>
    /// Does not check the Saved flag, so an empty slot reads as class 0.
    /// </summary>
    public static int GetSavedClass( int slotNum )
    {
        return PlayerPrefsX.GetInt("ClassID" + slotNum, 0);
    }

    /// <summary>
    /// Returns false and changes nothing when the slot is empty. Stage, money, kills, keys and
    /// timers are left untouched.
    /// </summary>
    public static bool LoadCommonData(int slotNum)
    {
		if( !IsSaveExist( slotNum ) )
		{
			return false;
		}

		GameManager gameMg = GameManager.instance;
        PlayerChar playerChar = PlayerChar.instance;

		string txtHeader = "Equip"+slotNum + "_";
		// Indices 0–8 are weapon types, 9 is the shield and 10 is the armor suit. An absent level
		// key reads as 0.
		for( var index = 0; index <= 10; index++ )
		{
			int level = PlayerPrefsX.GetInt(txtHeader+index, 0);
			// Existence is tested with GetShopItemPrefabOf, while the object handed over comes
			// from the weapon, shield or armor getter for that level.
			if (!Shop.instance.GetShopItemPrefabOf(index, level))
				continue;
			if (index<=8)
				playerChar.TakeWeapon(Shop.instance.GetWeaponPrefabOfTypeLevel(index, level), index);
			else if (index==9)
				playerChar.TakeShield(Shop.instance.GetShieldPrefabOf(level));
			else if (index==10)
				playerChar.TakeArmorSuit(Shop.instance.GetArmorSuitPrefabOf(level));
		}
		

		int weapon1Index = PlayerPrefsX.GetInt("Weapon1Index"+slotNum,0);
		// A negative stored index leaves that slot as it is, but a missing key reads as 0 and is
		// applied.
		if (weapon1Index>=0)
			playerChar.SetWeaponSlot(0,weapon1Index);
		
		int weapon2Index = PlayerPrefsX.GetInt("Weapon2Index"+slotNum,0);
		if (weapon2Index>=0)
			playerChar.SetWeaponSlot(1,weapon2Index);

		int weapon3Index = PlayerPrefsX.GetInt("Weapon3Index"+slotNum,0);
		if (weapon3Index>=0)
			playerChar.SetWeaponSlot(2,weapon3Index);

		int weapon4Index = PlayerPrefsX.GetInt("Weapon4Index"+slotNum,0);
		if (weapon4Index>=0)
			playerChar.SetWeaponSlot(3,weapon4Index);
			
		int curWeaponIndex = PlayerPrefsX.GetInt("CurWeaponIndex"+slotNum,0);
		// Runs after all four slots are set, so the index refers to the restored slots.
		playerChar.ChangeCurWeapon(curWeaponIndex);

		float hp = PlayerPrefsX.GetFloat("HP"+slotNum,0);
		float maxHp = PlayerPrefsX.GetFloat("MaxHP"+slotNum,0);
		// maxHP is assigned before SetHP so that SetHP runs with the restored maximum already in
		// place.
		playerChar.maxHP = maxHp;
		playerChar.SetHP(hp);
		
		
		return true;
		
	}
    
    /// <summary>
    /// Calls LoadBestRecord first, so the best-record fields are current even when the slot is
    /// empty. Returns 0 for an empty slot and otherwise the stored GameState, which is also 0 when
    /// that state was 0.
    /// </summary>
    public static int Load(int slotNum)
    {
		LoadBestRecord();

		if( !IsSaveExist( slotNum ) )
		{
			return 0;
		}

        GameManager gameMg = GameManager.instance;
        PlayerChar playerChar = PlayerChar.instance;
        
        int stageNum = PlayerPrefsX.GetInt("Stage" + slotNum, 0);
        gameMg.SetCurStage(stageNum);
        
        int difficulty = PlayerPrefsX.GetInt("Difficulty"+slotNum,0);
		gameMg.SetDifficulty(difficulty);
		
        // Read here but only returned at the end; it is not passed to the GameManager.
        int gameState = PlayerPrefsX.GetInt("GameState" + slotNum, 0);

        int money = PlayerPrefsX.GetInt("Money" + slotNum, 0);
        gameMg.SetMoney(money);
        
        int life = PlayerPrefsX.GetInt("Life"+slotNum,0);
        gameMg.SetLife(life);
        
		int totalKills = PlayerPrefsX.GetInt("TotalKills"+slotNum,0);
		gameMg.SetTotalKills(totalKills);
		
		int stageKills = PlayerPrefsX.GetInt("StageKill"+slotNum,0);
		gameMg.SetKillsCount(stageKills);
    
        string txtHeader = "Equip"+slotNum + "_";
		for( var index = 0; index <= 10; index++ )
		{
			int level = PlayerPrefsX.GetInt(txtHeader+index, 0);

			GameObject item = Shop.instance.GetShopItemPrefabOf(index, level);
			// As in LoadCommonData, an equip level with no matching shop prefab is skipped
			// instead of being handed to the player.
			if (item)
			{
				if (index<=8)
					playerChar.TakeWeapon(item, index);
				else if (index==9)
					playerChar.TakeShield(item);
				else if (index==10)
					playerChar.TakeArmorSuit(item);
			}
		}
		

		int weapon1Index = PlayerPrefsX.GetInt("Weapon1Index"+slotNum,0);
		if (weapon1Index>=0)
			playerChar.SetWeaponSlot(0,weapon1Index);
		
		int weapon2Index = PlayerPrefsX.GetInt("Weapon2Index"+slotNum,0);
		if (weapon2Index>=0)
			playerChar.SetWeaponSlot(1,weapon2Index);

		int weapon3Index = PlayerPrefsX.GetInt("Weapon3Index"+slotNum,0);
		if (weapon3Index>=0)
			playerChar.SetWeaponSlot(2,weapon3Index);

		int weapon4Index = PlayerPrefsX.GetInt("Weapon4Index"+slotNum,0);
		if (weapon4Index>=0)
			playerChar.SetWeaponSlot(3,weapon4Index);
			
		int curWeaponIndex = PlayerPrefsX.GetInt("CurWeaponIndex"+slotNum,0);
		playerChar.ChangeCurWeapon(curWeaponIndex);

		float hp = PlayerPrefsX.GetFloat("HP"+slotNum,0);
		float maxHp = PlayerPrefsX.GetFloat("MaxHP"+slotNum,0);
		playerChar.maxHP = maxHp;
		playerChar.SetHP(hp);
		
		int keyCount = PlayerPrefsX.GetInt("KeyCount"+slotNum,0);
		playerChar.SetKeyCount(keyCount);
    
		float totalGameTime = PlayerPrefsX.GetFloat("TotalGameTime"+slotNum,0);
		gameMg.SetTotalGameTime(totalGameTime);
		
		float totalGameplayTime = PlayerPrefsX.GetFloat("TotalGameplayTime"+slotNum,0);
		gameMg.SetTotalGameplayTime(totalGameplayTime);

		float stagePlayTime = PlayerPrefsX.GetFloat("StagePlayTime"+slotNum,0);
		gameMg.SetStagePlayTime(stagePlayTime);
		
		return gameState;
	}
	
	/// <summary>
	/// Only a stored value of exactly 1 counts; a missing key reads as 0.
	/// </summary>
	public static bool IsSaveExist(int slotNum)
	{
        int isSaveExist = PlayerPrefsX.GetInt("Saved" + slotNum, 0);
        return isSaveExist==1;
	}
	
	/// <summary>
	/// Only the flag is cleared. The other keys stay, so GetMoney and GetLife still return the old
	/// values until Save overwrites them.
	/// </summary>
	public static void RemoveSave( int slotNum )
	{
		PlayerPrefsX.SetInt("Saved" + slotNum, 0);
	}

    public static void Save(int slotNum)
    {
        GameManager gameMg = GameManager.instance;
        PlayerChar playerChar = PlayerChar.instance;
        
		// The flag is set before any field is written.
		PlayerPrefsX.SetInt("Saved" + slotNum, 1);
		
        int curStage = gameMg.GetCurStage();
        PlayerPrefsX.SetInt("Stage" + slotNum, curStage);

        int classID = playerChar.classID;
        PlayerPrefsX.SetInt("ClassID" + slotNum, classID);

        int difficulty = gameMg.GetDifficulty();	
		PlayerPrefsX.SetInt("Difficulty"+slotNum, difficulty);
        
        int curState = gameMg.GetCurState();
        PlayerPrefsX.SetInt("GameState" + slotNum, curState);
        
        int money = gameMg.GetMoney();		
		PlayerPrefsX.SetInt("Money"+slotNum, money);
        
        int life = gameMg.GetLife();		
		PlayerPrefsX.SetInt("Life"+slotNum, life);
		
		int totalKills = gameMg.GetTotalKills();		
		PlayerPrefsX.SetInt("TotalKills"+slotNum, totalKills);

		int stageKills = gameMg.GetCurStageKills();		
		PlayerPrefsX.SetInt("StageKill"+slotNum, stageKills);

		string txtHeader = "Equip"+slotNum + "_";
		for( var index = 0; index <= 10; index++ )
		{
			// Writes indices 0–10 under "Equip{slot}_{index}", for example "Equip1_9" for slot 1's
			// shield, matching the keys Load reads.
			int level = playerChar.GetProductLevelOfType(index);
			PlayerPrefsX.SetInt(txtHeader+index, level);
		}
		
		int weapon1Index = playerChar.GetWeaponSlot(0);
		PlayerPrefsX.SetInt("Weapon1Index"+slotNum, weapon1Index);

		int weapon2Index = playerChar.GetWeaponSlot(1);
		PlayerPrefsX.SetInt("Weapon2Index"+slotNum, weapon2Index);

		int weapon3Index = playerChar.GetWeaponSlot(2);
		PlayerPrefsX.SetInt("Weapon3Index"+slotNum, weapon3Index);

		int weapon4Index = playerChar.GetWeaponSlot(3);
		PlayerPrefsX.SetInt("Weapon4Index"+slotNum, weapon4Index);

		int curWeaponIndex = playerChar.GetCurWeaponIndex();
		PlayerPrefsX.SetInt("CurWeaponIndex"+slotNum, curWeaponIndex);
		
		float hp = playerChar.GetHP();
		float maxHp = playerChar.maxHP;
		PlayerPrefsX.SetFloat("HP"+slotNum, hp);
		PlayerPrefsX.SetFloat("MaxHP"+slotNum, maxHp);
		
		int keyCount = playerChar.GetKeyCount();
		PlayerPrefsX.SetInt("KeyCount"+slotNum, keyCount);

		float totalGameTime = gameMg.GetTotalGameTime();
		PlayerPrefsX.SetFloat("TotalGameTime"+slotNum, totalGameTime);

		float totalGameplayTime = gameMg.GetTotalGameplayTime();
		PlayerPrefsX.SetFloat("TotalGameplayTime"+slotNum, totalGameplayTime);

		float stagePlayTime = gameMg.GetStagePlayTime();
		PlayerPrefsX.SetFloat("StagePlayTime"+slotNum, stagePlayTime);
		
		// Runs after every slot field is written, using the GameManager's current values.
		UpdateBestRecord();
	}
	
	
	/// <summary>
	/// Unsuffixed keys, so one record is shared by all slots.
	/// </summary>
	public static void LoadBestRecord()
	{
		bestStage = PlayerPrefsX.GetInt("BestStage", 0);
		bestKills = PlayerPrefsX.GetInt("BestKills", 0);
		bestDifficulty = PlayerPrefsX.GetInt("BestDifficulty", 0);
	}

	public static void UpdateBestRecord()
	{
		GameManager gameMg = GameManager.instance;
        
        int curStage = gameMg.GetCurStage();
		int totalKills = gameMg.GetTotalKills();		
		int difficulty = gameMg.GetDifficulty();
		
		// A record counts only when both difficulty and stage are at least the best. Example: with
		// a best of difficulty 2 at stage 10, saving difficulty 1 at stage 15 changes nothing.
		// Saving difficulty 2 at stage 10 with more kills raises bestKills.
		if (difficulty >= bestDifficulty && curStage >= bestStage)
		{
			bestDifficulty = difficulty;
			bestStage = curStage;
			
			if (totalKills > bestKills)
				bestKills = totalKills;		

			PlayerPrefsX.SetInt("BestStage", bestStage);
			PlayerPrefsX.SetInt("BestKills", bestKills);
			PlayerPrefsX.SetInt("BestDifficulty",bestDifficulty);
		}
	}
	

	/// <summary>
	/// Reads legacy keys that have no slot suffix. It returns at once when the legacy "Saved" is 0,
	/// and every path returns 0.
	/// </summary>
	public static int CheckAndConvertOldSaveData()
	{
		//convert old data to new data
		int oldSaved = PlayerPrefsX.GetInt("Saved", 0);
		if( oldSaved == 0 )
			return 0;

		int targetSlot = -1;
		// Picks the lowest slot from 0 to 5 whose Saved flag is not 1.
		for( int i = 0; i < 6; i ++ )
		{
			if( !IsSaveExist( i ) )
			{
				targetSlot = i;
				break;
			}
		}

		if( targetSlot == -1 )
		{
			Debug.Log( "CheckAndConvertOldSaveData - No Empty Slot" );
			// With no free slot the legacy flag is cleared anyway, so the conversion is not tried
			// again and the legacy data is not copied.
			PlayerPrefsX.SetInt("Saved", 0);
			return 0;
		}

		Debug.Log( "CheckAndConvertOldSaveData - Convert to slot #" + targetSlot );
		
		PlayerPrefsX.SetInt("Saved" + targetSlot, 1 );
		
		int oldStage = PlayerPrefsX.GetInt("Stage", 0);
        PlayerPrefsX.SetInt("Stage" + targetSlot, oldStage);
        
        int oldDiff = PlayerPrefsX.GetInt("Difficulty", 0);
        PlayerPrefsX.SetInt("Difficulty" + targetSlot, oldDiff);
        
        int gameState = PlayerPrefsX.GetInt("GameState", 0);
        PlayerPrefsX.SetInt("GameState" + targetSlot, gameState);

        int money = PlayerPrefsX.GetInt("Money", 0);
        PlayerPrefsX.SetInt("Money" + targetSlot, money);
        
        int life = PlayerPrefsX.GetInt("Life", 0);
        PlayerPrefsX.SetInt("Life" + targetSlot, life);
        
       	int totalKills = PlayerPrefsX.GetInt("TotalKills", 0);
        PlayerPrefsX.SetInt("TotalKills" + targetSlot, totalKills);
        
		int stageKills = PlayerPrefsX.GetInt("StageKill", 0);
        PlayerPrefsX.SetInt("StageKill" + targetSlot, stageKills);
        
		string txtHeader = "Equip" + targetSlot + "_";
		for( var index = 0; index <= 10; index ++ )
		{
			// Legacy equipment keys have no slot or underscore, so "Equip3" is copied to
			// "Equip{targetSlot}_3".
			int level = PlayerPrefsX.GetInt("Equip"+index, 0);
			PlayerPrefsX.SetInt(txtHeader+index, level);
		}
		
		int weapon1Index = PlayerPrefsX.GetInt("Weapon1Index", 0);
		PlayerPrefsX.SetInt("Weapon1Index" + targetSlot, weapon1Index);

		int weapon2Index = PlayerPrefsX.GetInt("Weapon2Index", 0);
		PlayerPrefsX.SetInt("Weapon2Index" + targetSlot, weapon2Index);

		int weapon3Index = PlayerPrefsX.GetInt("Weapon3Index", 0);
		PlayerPrefsX.SetInt("Weapon3Index" + targetSlot, weapon3Index);

		int weapon4Index = PlayerPrefsX.GetInt("Weapon4Index", 0);
		PlayerPrefsX.SetInt("Weapon4Index" + targetSlot, weapon4Index);

		int curWeaponIndex = PlayerPrefsX.GetInt("CurWeaponIndex", 0);
		PlayerPrefsX.SetInt("CurWeaponIndex" + targetSlot, curWeaponIndex);
		
		float hp = PlayerPrefsX.GetFloat("HP",0);
		PlayerPrefsX.SetFloat("HP" + targetSlot, hp);
		
		float maxHp = PlayerPrefsX.GetFloat("MaxHP",0);
		PlayerPrefsX.SetFloat("MaxHP" + targetSlot, maxHp);
		
		int keyCount = PlayerPrefsX.GetInt("KeyCount",0);
		PlayerPrefsX.SetInt("KeyCount" + targetSlot, keyCount);

		float totalGameTime = PlayerPrefsX.GetFloat("TotalGameTime",0);
		PlayerPrefsX.SetFloat("TotalGameTime" + targetSlot, totalGameTime);
		
		float totalGameplayTime = PlayerPrefsX.GetFloat("TotalGameplayTime",0);
		PlayerPrefsX.SetFloat("TotalGameplayTime" + targetSlot, totalGameplayTime);

		float stagePlayTime = PlayerPrefsX.GetFloat("StagePlayTime",0);
		PlayerPrefsX.SetFloat("StagePlayTime" + targetSlot, stagePlayTime);
	
		// The legacy flag is cleared last, and the legacy keys themselves are left in place.
		PlayerPrefsX.SetInt("Saved", 0);

		return 0;
	}


	//PremiumShop

	public static void SetRebirthItemCount(int saveSlot, int count)
	{
		// The count is stored per save slot.
		PlayerPrefsX.SetInt("RebirthItem"+saveSlot, count);
	}

	public static int GetRebirthItemCount(int saveSlot)	
	{
		return PlayerPrefsX.GetInt("RebirthItem"+saveSlot, 0);
	}

	/// <summary>
	/// A single global value, not tied to any slot.
	/// </summary>
	public static void SetCPoint(int CPoint)
	{
		PlayerPrefsX.SetInt("CPoint", CPoint);
	}

	public static int GetCPoint()
	{
		return PlayerPrefsX.GetInt("CPoint", 0);
	}

	public static void SetInitialCPGived(bool gived)
	{
		PlayerPrefsX.SetInt("InitialCPGived", gived ? 1 : 0);
	}

	public static bool InitialCPGived()
	{
		// Any nonzero value reads as true, while GetPremiumItem requires exactly 1.
		return PlayerPrefsX.GetInt("InitialCPGived", 0) != 0;
	}

	//GetMoney
	public static int GetMoney( int slotNum )
	{
		// Reads the slot's stored value directly, without checking the Saved flag or loading the
		// slot.
		return PlayerPrefsX.GetInt("Money" + slotNum, 0);
	}
	public static void SetMoney( int slotNum, int money )
	{
		PlayerPrefsX.SetInt("Money"+slotNum, money);
	}
	public static int GetLife( int slotNum )
	{
		return PlayerPrefsX.GetInt("Life" + slotNum, 0);
	}


	public static void SetPremiumItem(int saveSlot, int ID, bool purchased)
	{
		// The key joins slot and ID with an underscore, so slot 2 and ID 5 give "PremiumItem2_5".
		PlayerPrefsX.SetInt("PremiumItem"+saveSlot+"_"+ID, purchased ? 1 : 0);
	}
	
	public static bool GetPremiumItem(int saveSlot, int ID)	
	{
		return PlayerPrefsX.GetInt("PremiumItem"+saveSlot+"_"+ID, 0) == 1;	
	}
	
	public static void SetBlitzLastScore(int score)
	{
		// One global value, shared by all slots.
		PlayerPrefsX.SetInt("BlitzMode/LastScore", score);
	}
	
	public static int GetBlitzLastScore()
	{
		return PlayerPrefsX.GetInt("BlitzMode/LastScore", 0);	
	}
	
	public static bool GetReviewPopupShowed(int type)
	{
		// One flag per type value, shared by all slots.
		return PlayerPrefsX.GetInt("ReviewPopup" + type, 0) != 0;
	}

	public static void SetReviewPopupShowed(int type, bool showed)	
	{
		PlayerPrefsX.SetInt("ReviewPopup" + type, showed ? 1 : 0);	
	}


}
