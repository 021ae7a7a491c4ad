/*
 * Builds a fixed table of twelve stage sets and picks one for a stage number according to the
 * player's class. The constructor fills _stageDataArray with four variants each of the Goblin,
 * Skeleton and Wolf families, so entries 0–3, 4–7 and 8–11 each hold one family. It then fills two
 * index tables that reorder those twelve entries. GetStageSetByStageNum maps a stage number to a
 * slot in the current class's table and returns the stage set that slot points to, while
 * GetStageSetByIndex reads the table directly.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class StageData
{
    /// <summary>
    /// Holds stage sets in creation order, so the position is family * 4 + (variant - 1); for
    /// example, Skeleton variant 3 sits at 1 * 4 + 2 = 6.
    /// </summary>
    protected Array _stageDataArray;

    // warrirorとvampireの出現順序が違うので
    // それ用の配列を作っておくのである。
    protected Array _warriorIndexArray;
    protected Array _vampireIndexArray;

    public StageData()
    {
        _stageDataArray = new Array();

        _warriorIndexArray = new Array();
        _vampireIndexArray = new Array();

        // Goblin
        for (int i = 1; i < 5; i++) {
            // i runs from 1 to 4, so this loop produces entries 0 to 3, and i picks the numbered
            // background, door and mob texture files for each entry.
            StageSet stage = new StageSet();
            _stageDataArray.Add(stage);
            // 背景・ドアの設定
            stage.SetBackground("Prefab/Background_Goblin", "Background/BG_Goblin_" + i);
            stage.SetDoorTextureFile("Background/Door_Goblin_" + i);
            // Mobの追加
            stage.AddMob(0, 4, 1f, 0f, 1f, "Character/Goblin_BalanceType_0", "MobTexture/Goblin_1_" + i);
            stage.AddMob(1, 4, 1f, 0f, 1f, "Character/Goblin_DefenseType_1", "MobTexture/Goblin_2_" + i);
            stage.AddMob(2, 4, 1f, 0f, 1f, "Character/Goblin_RangeType_0", "MobTexture/Goblin_3_" + i);
            stage.AddMob(3, 4, 1f, 0f, 1f, "Character/Goblin_SpeedType_0", "MobTexture/Goblin_4_" + i);
            stage.AddMob(4, 4, 1f, 0f, 1f, "Character/Goblin_GiantType_0", "MobTexture/Goblin_5_" + i);
        }

        // Skeleton
        for (int i = 1; i < 5; i++) {
            // This loop produces entries 4 to 7, in the same layout as the Goblin loop.
            StageSet stage = new StageSet();
            _stageDataArray.Add(stage);
            // 背景・ドアの設定
            stage.SetBackground("Prefab/Background_Skeleton", "Background/BG_Skeleton_" + i);
            stage.SetDoorTextureFile("Background/Door_Skeleton_" + i);
            // Mobの追加
            stage.AddMob(0, 4, 1f, 0f, 1f, "Character/Skeleton", "MobTexture/Skeleton_1_" + i);
            stage.AddMob(1, 4, 1f, 0f, 1f, "Character/Skeleton_Crazy", "MobTexture/Skeleton_2_" + i);
            stage.AddMob(2, 4, 1f, 0f, 1f, "Character/Skeleton_Warrior", "MobTexture/Skeleton_3_" + i);
            stage.AddMob(3, 4, 1f, 0f, 1f, "Character/Skeleton_Chieften", "MobTexture/Skeleton_4_" + i);
            stage.AddMob(4, 4, 0.5f, 0f, 1f, "Character/Skeleton_Pirate", "MobTexture/Skeleton_5_" + i);
        }

        // Wolf
        for (int i = 1; i < 5; i++) {
            // This loop produces entries 8 to 11. It reuses the Skeleton background prefab but
            // sets its own Wolf background texture.
            StageSet stage = new StageSet();
            _stageDataArray.Add(stage);
            // 背景・ドアの設定
            stage.SetBackground("Prefab/Background_Skeleton", "Background/BG_Wolf_" + i);
            stage.SetDoorTextureFile("Background/Door_Wolf_" + i);
            // Mobの追加
            stage.AddMob(0, 4, 1f, 0f, 1f, "Character/Wolf1", "MobTexture/Wolf_1_" + i);
            stage.AddMob(1, 4, 1f, 0f, 1f, "Character/Wolf2", "MobTexture/Wolf_2_" + i);
            stage.AddMob(2, 2, 0.2f, 0f, 1f, "Character/Wolf3", "MobTexture/Wolf_3_" + i);
            stage.AddMob(3, 4, 1f, 0f, 1f, "Character/Franken1", "MobTexture/Franken_1_" + i);
            stage.AddMob(4, 4, 0.2f, 0f, 1f, "Character/Franken2", "MobTexture/Franken_2_" + i);
        }

        // warriorとvampireの出現順序が違うのでそれぞれ別の配列を作っておく
        InitWarriorIndexArray();
        InitVampireIndexArray();
    }

    public virtual StageSet GetStageSetByIndex(int index)
    {
        // index is a raw position in the twelve-entry table built by the constructor, not a stage
        // number.
        return (StageSet)_stageDataArray[index];
    }

    // ステージ番号で近いステージセットを返す
    public virtual StageSet GetStageSetByStageNum(int stageNum)
    {
        // A classID of 1 selects the vampire order, and every other value falls back to the
        // warrior order.
        int classID = PlayerChar.instance.classID;

        Array playIndexArray = _warriorIndexArray;
        if (classID == 1) {
            playIndexArray = _vampireIndexArray;
        }

        // 今のところ5ステージごとに1パターンなのでこの計算しか
        int index = checked(stageNum - 1) / 5 % playIndexArray.Count;

        // The slot holds a position in _stageDataArray, not a stage set itself.
        int playDataIndex = (int)playIndexArray[index];

        StageSet stage = (StageSet)_stageDataArray[playDataIndex];
        return stage;
    }

    // Warrior用のステージ順次データ作成
    protected virtual void InitWarriorIndexArray()
    {
        // Warrior
        _warriorIndexArray[0] = 0;	// Goblin balance
        // The order cycles Goblin, Skeleton, Wolf and moves to the next variant of each family
        // every three slots, so slot 0 is entry 0, slot 3 is entry 1 and slot 9 is entry 3.
        _warriorIndexArray[1] = 4;	// Skeleton skeleton
        _warriorIndexArray[2] = 8;	// Wolf franken

        _warriorIndexArray[3] = 1;	// Goblin defense
        _warriorIndexArray[4] = 5;	// Skeleton crazy
        _warriorIndexArray[5] = 9;	// Wolf wolf

        _warriorIndexArray[6] = 2;	// Goblin range
        _warriorIndexArray[7] = 6;	// Skeleton warrior
        _warriorIndexArray[8] = 10;	// wolf franken

        _warriorIndexArray[9] = 3;	// Goblin speed
        _warriorIndexArray[10] = 7;	// Skeleton chieften
        _warriorIndexArray[11] = 11;	// wolf wolf
    }

    // Vampire用のステージ順次データ作成
    protected virtual void InitVampireIndexArray()
    {
        // Vampire
        _vampireIndexArray[0] = 8;	// Wolf franken
        // This table holds the same twelve entries as the warrior table, but each group of three
        // runs Wolf, Skeleton, Goblin, so early stages use entry 8 instead of entry 0.
        _vampireIndexArray[1] = 4;	// Skeleton skeleton
        _vampireIndexArray[2] = 0;	// Goblin balance

        _vampireIndexArray[3] = 9;	// Wolf wolf
        _vampireIndexArray[4] = 5;	// Skeleton crazy
        _vampireIndexArray[5] = 1;	// Goblin defense

        _vampireIndexArray[6] = 10;	// wolf franken
        _vampireIndexArray[7] = 6;	// Skeleton warrior
        _vampireIndexArray[8] = 2;	// Goblin range

        _vampireIndexArray[9] = 11;	// wolf wolf
        _vampireIndexArray[10] = 7;	// Skeleton chieften
        _vampireIndexArray[11] = 3;	// Goblin speed
    }

    public virtual void Main() {

    }
}
