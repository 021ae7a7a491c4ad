/*
 * Stage-by-stage mode: a new game grants 300 money and 5 lives, saves, and opens the shop. Each
 * stage start loads the stage set for the current stage number. A stage ends when the player
 * stands on the ground at the right edge with a key, or while GameManager is in state 5.
 * OnStageClear then opens the door, and Update walks the player out, advances the stage number,
 * saves and opens the shop again.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;


[System.Serializable]
public class StageMode : GameMode
{
	protected StageSet curStageSet;

	public StageMode()
	{
	}

	public virtual StageSet GetCurStageSet()
	{
		return curStageSet;
	}

	public override int GetGameModeID()
	{
		return 0;
	}

	public override void OnStartNewGame()
	{
		GameManager instance = GameManager.instance;
		instance.CreatePlayer();
		instance.ShowTexts(true);
		instance.SetMoney(300);
		instance.SetLife(5);
		instance.SetKillsCount(0);
		instance.SetCurStage(1);
		instance.OnAttackWeaponChanged();
		instance.OnMaxHPChanged();
		instance.OnHPChanged();
		instance.RefreshKeyIcon();
		PremiumItemManager.instance.RefreshItems();
		instance.SaveGame();
		instance.StartShop();
		FlurryLogHelper.BeginStageMode();
		FlurryLogHelper.Event_SelectDifficulty(instance.GetDifficulty());
	}

	public override void OnStageStart()
	{
		GameManager instance = GameManager.instance;
		int curStage = instance.GetCurStage();
		instance.StartTextEffect(RuntimeServices.op_Addition("Stage ", curStage));
		instance.ShowBlitzModeObjects(false);
		StageData stageData = instance.GetStageData();
		StageSet stageSet = curStageSet;
		curStageSet = stageData.GetStageSetByStageNum(curStage);
		// The previous set is unloaded only when the stage number maps to a different set, so
		// consecutive stages that share a set keep its data loaded.
		if (!RuntimeServices.EqualityOperator(curStageSet, stageSet) && !RuntimeServices.EqualityOperator(stageSet, null)) {
			stageSet.UnloadData();
		}
		instance.SetBackgroundFromStageSet(curStageSet);
		instance.doorClass.SetMainTexture(curStageSet.GetDoorTexture());
		EnemyManager.instance.OnStageStart(curStageSet);
	}

	public override void OnStageClear()
	{
		GameManager instance = GameManager.instance;
		instance.CalcTime(true);
		instance.inputManager.ActivateInput(false);
		EnemyManager enemyManager = EnemyManager.instance;
		enemyManager.SetSpawnEnable(false);
		instance.doorClass.OpenDoor();
		PlayerChar playerChar = PlayerChar.instance;
		// The player is deactivated, set to the looping Move animation and turned by
		// SetCharDir(false); Update then moves it.
		playerChar.Activate(false);
		((Character)playerChar).SetAnim("Move", WrapMode.Loop);
		((Character)playerChar).SetCharDir(false);
		instance.StartTextEffect(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Stage ", instance.GetCurStage()), " Clear!!"));
		instance.bgmManager.PlayStageClearBGM();
	}

	public override void OnFinishMode()
	{
		if (!RuntimeServices.EqualityOperator(curStageSet, null)) {
			curStageSet.UnloadData();
		}
		EnemyManager.instance.SetSpawnEnable(false);
		GameManager instance = GameManager.instance;
		FlurryLogHelper.EndStageMode(instance.GetCurStage(), instance.GetMoney(), instance.GetTotalKills());
	}

	public override int GetBalancingValue()
	{
		GameManager instance = GameManager.instance;
		int num = instance.GetCurStage();
		int difficulty = instance.GetDifficulty();
		// Difficulty 0 lowers the balancing value by 4 and difficulty 1 by 1, while other values
		// use the stage number as is; for example, stage 3 on difficulty 0 gives -1.
		if (difficulty == 0) {
			num = checked(num - 4);
		}
		else if (difficulty == 1) {
			num = checked(num - 1);
		}
		return num;
	}

	public override void Update()
	{
		GameManager instance = GameManager.instance;
		int curState = instance.GetCurState();
		// In GameManager state 2 the exit walk runs for 5.5 s, and after that the stage advances.
		if (2 == curState) {
			float moveDuration = 5.5f;
			float elapsed = UnityEngine.Time.time - instance.GetStateBeginTime();
			if (elapsed <= moveDuration) {
				// This holds only on the frame that crosses the 2 s mark, so the door closes once,
				// and that frame skips the move step.
				if (elapsed >= 2f && elapsed - UnityEngine.Time.deltaTime < 2f) {
					instance.doorClass.CloseDoor();
					return;
				}
				// The per-frame step is sized so the full 5.5 s covers the distance from
				// GetCharMaxX to GetEndPosX; for example, a distance of 11 moves 2 units per
				// second.
				float x = ((Character)PlayerChar.instance).GetTransform().position.x + UnityEngine.Time.deltaTime * (instance.GetEndPosX() - instance.GetCharMaxX()) / moveDuration;
				Vector3 position = ((Character)PlayerChar.instance).GetTransform().position;
				position.x = x;
				((Character)PlayerChar.instance).GetTransform().position = position;
			}
			else {
				EnemyManager.instance.Clear();
				ItemManager.instance.Clear();
				// The stage number is incremented before SaveGame, so the save holds the next
				// stage.
				instance.SetCurStage(checked(instance.GetCurStage() + 1));
				instance.SaveGame();
				instance.StartShop();
			}
			return;
		}
		PlayerChar playerChar = PlayerChar.instance;
		UnityEngine.Transform transform = ((Character)playerChar).GetTransform();
		float charMaxX = instance.GetCharMaxX();
		// Finishing needs the player at or beyond GetCharMaxX and exactly at y 0, plus either a
		// key or GameManager state 5.
		if (!(transform.position.x < charMaxX)) {
			if (transform.position.y == 0) {
				if (instance.GetCurState() == 5 || playerChar.GetKeyCount() >= 1) {
					playerChar.OnFinishStage();
					instance.RefreshKeyIcon();
					instance.FinishStage();
				}
			}
		}
	}

	public override void OnKilled(EnemyChar mob)
	{
	}

	public override void OnDied()
	{
		GameManager.instance.StageModeDied();
	}

	public override void OnInventoryOpen()
	{
	}

	public override bool IsGuideNeeded()
	{
		return GameManager.instance.GetCurStage() == 1;
	}

	public override string GetKillCountText()
	{
		GameManager instance = GameManager.instance;
		string text = RuntimeServices.op_Addition("KILLS ", instance.GetCurStageKills());
		// With the life option on, the text reads like "KILLS 12 Life : 3".
		if (Option.lifeCountON) {
			text = RuntimeServices.op_Addition(text, RuntimeServices.op_Addition(" Life : ", instance.GetLife()));
		}
		return text;
	}

	public override void Main()
	{
	}
}
