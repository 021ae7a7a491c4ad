/*
 * Timed challenge mode that plays through three randomly chosen stage sets against a clock, raises
 * a difficulty level with kills and combos, and ends with an animated tally of collected gems.
 * OnStageStart resets all run state and loads the sets, OnStageStarted sets the deadline and
 * spawns enemies, and Update drives a state machine. GAMEPLAYING checks the clock and combo
 * timeout, STAGECLEARING advances to the next set, DIED leads to GAMEOVER, and GAMEOVER or
 * REWARDING lead to RESULT after 3 s. RESULT counts gems into the score before GameMenu shows the
 * in-game menu. Each state change records _stateBeginTime, and every delay is measured from it.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;


[System.Serializable]
public class BlitzMode : GameMode
{
	[System.Serializable]
	public enum State
	{
		GAMEPLAYING = 0,
		GAMEOVER = 1,
		DIED = 2,
		STAGECLEARING = 3,
		REWARDING = 4,
		RESULT = 5,
		MENU = 6,
	}

	protected float _beginTime;

	/// <summary>
	/// An absolute Time.time deadline; float.MaxValue means the clock has not started yet.
	/// </summary>
	protected float _timeLimit;

	protected float _timeLeft;

	protected StageSet _curStageSet;

	protected int _curStageSetIndex;

	/// <summary>
	/// Holds the run's three StageSet objects in order of play; elements are coerced back to
	/// StageSet when read.
	/// </summary>
	protected UnityScript.Lang.Array _stageSets;

	/// <summary>
	/// Difficulty level, passed to EnemyManager and reported as the balancing value.
	/// </summary>
	protected int _level;

	protected int _score;

	protected int _killCount;

	protected State _curState;

	protected float _stateBeginTime;

	protected float _lastTimeCheckTime;

	/// <summary>
	/// Inventory uses allowed per run, shown through SetInvenUseLimitCount.
	/// </summary>
	protected int _invenUseCount;

	/// <summary>
	/// Stage kill count that must be exceeded before the stage-clear item can drop.
	/// </summary>
	protected int _clearItemDropCond;

	/// <summary>
	/// Percent chance, 0 to 100, of dropping the stage-clear item on a spawn; zero means no chance
	/// yet.
	/// </summary>
	protected int _clearItemDropRate;

	protected bool _clearItemDropped;

	protected float[] _gemDropCountRate;

	protected bool _died;

	/// <summary>
	/// Index of the gem type being tallied on the result screen; -1 before the first one.
	/// </summary>
	protected int _curGemType;

	protected float _resultTime;

	protected float _gameResultBeginTime;

	protected float _gameResultEndTime;

	/// <summary>
	/// Pause before the next tally step; while it is above zero the tally is frozen.
	/// </summary>
	protected float _gameResultTermTimeLeft;

	/// <summary>
	/// Gem count and score animate from these begin values to the end values during one gem type's
	/// tally.
	/// </summary>
	protected int _gemCountBegin;

	protected int _gemCountEnd;

	protected int _resultScoreBegin;

	protected int _resultScoreEnd;

	public BlitzMode() {
		_stageSets = new UnityScript.Lang.Array();
		_curState = State.GAMEPLAYING;
		_invenUseCount = 3;
		_clearItemDropCond = 40;
		_curGemType = -1;
	}

	public override bool IsComboAvailable() {
		return true;
	}

	public override int GetGameModeID() {
		return 1;
	}

	public override void OnStartNewGame() {
		GameManager instance = GameManager.instance;
		int saveSlot = instance.GetSaveSlot();
		// A saved class, if there is one, is restored before the player object is created.
		if (SaveData.IsSaveExist(saveSlot)) {
			instance.SelectClass(SaveData.GetSavedClass(saveSlot));
		}
		instance.CreatePlayer();
		bool value = SaveData.LoadCommonData(saveSlot);
		PlayerChar dao = PlayerChar.instance;
		// A blitz run gives a single life.
		instance.SetLife(1);
		instance.SetKillsCount(0);
		instance.SetCurStage(1);
		instance.ResetGems();
		((Character)dao).SetHP(PlayerChar.instance.maxHP);
		instance.OnAttackWeaponChanged();
		instance.OnMaxHPChanged();
		instance.OnHPChanged();
		instance.RefreshKeyIcon();
		PremiumItemManager.instance.RefreshItems();
		instance.StartStage();
	}

	public override void OnStageStarted() {
		float blitzmodeTimeLimit = Constants.instance.blitzmodeTimeLimit;
		_beginTime = UnityEngine.Time.time;
		_timeLimit = _beginTime + blitzmodeTimeLimit;

		UpdateTimeText(blitzmodeTimeLimit);

		EnemyManager.instance.Spawn();
	}

	public override void OnStageStart() {
		GameManager instance = GameManager.instance;
		StageData stageData = instance.GetStageData();
		_beginTime = 0;
		_timeLimit = float.MaxValue;
		_stageSets.Clear();
		_curStageSet = null;
		_curStageSetIndex = 0;
		_invenUseCount = 3;
		_level = 0;
		_score = 0;
		_killCount = 0;
		_curState = State.GAMEPLAYING;
		_stateBeginTime = UnityEngine.Time.time;
		_clearItemDropRate = 0;
		_clearItemDropped = false;
		_died = false;
		instance.ResetGems();
		instance.inputManager.ActiveInventoryButton(true);
		instance.ShowBlitzModeObjects(true);
		instance.StartTextEffect("Challenge Start\nTime : 3 min");
		instance.ShowTimeText(true);
		instance.SetTimeText(string.Empty);
		instance.ShowTexts(false);
		instance.SetInvenUseLimitCount(_invenUseCount);
		// Integer Random.Range excludes the upper bound, so one set is picked from each band of
		// indexes 0–3, 4–7 and 8–11, and the sets are played in that order.
		int stageSetIndex = UnityEngine.Random.Range(0, 4);
		int stageSetIndex2 = UnityEngine.Random.Range(4, 8);
		int stageSetIndex3 = UnityEngine.Random.Range(8, 12);
		StageSet stage = stageData.GetStageSetByIndex(stageSetIndex);
		StageSet stage2 = stageData.GetStageSetByIndex(stageSetIndex2);
		StageSet stage3 = stageData.GetStageSetByIndex(stageSetIndex3);
		_stageSets.Add(stage);
		_stageSets.Add(stage2);
		_stageSets.Add(stage3);
		StageSet stageSet;
		// All three sets are loaded up front; OnFinishMode unloads them.
		System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(_stageSets);
		while (enumerator.MoveNext()) {
			object current = enumerator.Current;
			if (!(current is StageSet)) {
				current = RuntimeServices.Coerce(current, typeof(StageSet));
			}
			stageSet = (StageSet)current;
			stageSet.LoadData();
			UnityRuntimeServices.Update(enumerator, stageSet);
		}
		// Because _curStageSet was cleared above, OnStageChanged sees a change and applies the
		// first set's background, door and enemies.
		OnStageChanged();
		OnLevelChanged();
		FlurryLogHelper.BeginChallengeMode();
	}

	public virtual void KillEnemyAll() {
		Constants instance = Constants.instance;
		EnemyManager enemyManager = EnemyManager.instance;
		GameObject prefab = instance.lightningEffectPrefab;
		Vector3 vector = instance.lightningEffectOffset;
		float value = instance.lightningEffectScale;
		// The lightning effect is optional; enemies are killed even when no prefab is set.
		if (null != prefab) {
			UnityScript.Lang.Array enemyArray = enemyManager.GetEnemyArray();
			EnemyChar enemyChar;
			System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(enemyArray);
			while (enumerator.MoveNext()) {
				object current = enumerator.Current;
				if (!(current is EnemyChar)) {
					current = RuntimeServices.Coerce(current, typeof(EnemyChar));
				}
				enemyChar = (EnemyChar)current;
				CommonAction.CreateGameObject(prefab, ((Component)enemyChar).gameObject.transform.position + vector, value);
				UnityRuntimeServices.Update(enumerator, enemyChar);
			}
		}
		enemyManager.KillThemAll();
		// Spawning stays off until NextStage turns it back on.
		enemyManager.SetSpawnEnable(false);
	}

	public override void OnStageClear() {
		Constants instance = Constants.instance;
		_curState = State.STAGECLEARING;
		_stateBeginTime = UnityEngine.Time.time;
		CommonAction.CreateGameObjectToCamera(instance.sceneChangeEffectPrefab);
		KillEnemyAll();
	}

	public virtual void NextStage() {
		// On the final set this returns without changing state, and Update keeps calling it every
		// frame.
		if (checked(_curStageSetIndex + 1) >= _stageSets.length) {
			return;
		}
		_curState = State.GAMEPLAYING;
		_stateBeginTime = UnityEngine.Time.time;
		GameManager.instance.SetStateToContinueGamePlay();
		EnemyManager.instance.SetSpawnEnable(true);
		EnemyManager.instance.Spawn();
		// OnStageChanged reads the index, so it must be advanced first.
		_curStageSetIndex = checked(_curStageSetIndex + 1);
		OnStageChanged();
	}

	public virtual void OnStageChanged() {
		StageSet stage = default(StageSet);
		// stage holds the previous set only when the index is valid; the swap-in work below runs
		// only when the set actually changed.
		if (_curStageSetIndex >= 0 && _curStageSetIndex < _stageSets.length) {
			stage = _curStageSet;
			object obj = _stageSets[_curStageSetIndex];
			if (!(obj is StageSet)) {
				obj = RuntimeServices.Coerce(obj, typeof(StageSet));
			}
			_curStageSet = (StageSet)obj;
		}
		GameManager instance = GameManager.instance;
		if (!RuntimeServices.EqualityOperator(_curStageSet, stage)) {
			instance.SetBackgroundFromStageSet(_curStageSet);
			instance.doorClass.SetMainTexture(_curStageSet.GetDoorTexture());
			EnemyManager.instance.OnStageSetChanged(_level, _curStageSet);
			EnemyManager.instance.OnLevelChanged(_level, _curStageSet);
		}
		// The kill count and clear-item drop state reset for every set except the last.
		if (!IsFinalStage()) {
			instance.SetKillsCount(0);
			_clearItemDropRate = 0;
			_clearItemDropped = false;
		}
	}

	public virtual bool IsFinalStage() {
		return _curStageSetIndex == checked(_stageSets.length - 1);
	}

	public virtual void OnLevelChanged() {
		GameManager instance = GameManager.instance;
		instance.SetCurLevel(_level);
		EnemyManager.instance.OnLevelChanged(_level, _curStageSet);
	}

	public override void OnFinishMode() {
		GameManager instance = GameManager.instance;
		StageSet stageSet;
		System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(_stageSets);
		while (enumerator.MoveNext()) {
			object current = enumerator.Current;
			if (!(current is StageSet)) {
				current = RuntimeServices.Coerce(current, typeof(StageSet));
			}
			stageSet = (StageSet)current;
			stageSet.UnloadData();
			UnityRuntimeServices.Update(enumerator, stageSet);
		}
		instance.ShowTimeText(false);
		instance.ShowBlitzModeObjects(false);
		EnemyManager.instance.SetSpawnEnable(false);
	}

	public override int GetBalancingValue() {
		return _level;
	}

	public override void OnKilled(EnemyChar mob) {
		GameManager instance = GameManager.instance;
		_killCount = checked(_killCount + 1);
		int level = _level;
		// Every fourth kill raises the level, and so does a kill at combo 10, 15, 20 and so on;
		// for example, the 8th kill at combo 15 raises it by 2.
		if (_killCount % 4 == 0) {
			_level = checked(_level + 1);
		}
		int comboHitCount = GameManager.instance.GetComboHitCount();
		if (comboHitCount >= 10 && checked(comboHitCount - 10) % 5 == 0) {
			_level = checked(_level + 1);
		}
		// Listeners are told only when the level actually moved.
		if (level != _level) {
			OnLevelChanged();
		}
		// Once stage kills exceed _clearItemDropCond (40 by default), the drop rate is taken from
		// ItemManager and clamped to 0–100.
		if (instance.GetCurStageKills() > _clearItemDropCond) {
			_clearItemDropRate = UnityEngine.Mathf.Clamp(ItemManager.instance.stageClearItemDropRate, 0, 100);
		}
	}

	public override void OnDied() {
		// A second death, or a death outside normal play, is ignored.
		if (true == _died || _curState != State.GAMEPLAYING) {
			return;
		}
		GameManager instance = GameManager.instance;
		instance.bgmManager.PlayDeathBGM();
		instance.ResetComboHit();
		instance.StartDiedScene(false);
		_curState = State.DIED;
		_stateBeginTime = UnityEngine.Time.time;
		_died = true;
	}

	public virtual void UpdateTimeText(float remains) {
		GameManager instance = GameManager.instance;
		// Values are truncated, and seconds under 10 get a leading zero; for example, 125.4 s
		// shows "2:05".
		int minutes = checked((int)(remains / 60));
		int seconds = checked((int)(remains - minutes * 60));
		string text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, minutes), ":");
		if (seconds < 10) {
			text = RuntimeServices.op_Addition(text, "0");
		}
		text = RuntimeServices.op_Addition(text, seconds);
		instance.SetTimeText(text);
	}

	public override void Update() {
		GameManager instance = GameManager.instance;
		float timeLeft;
		// The clock text and time-out check run at most once per second, not every frame, and
		// only once OnStageStarted has set the deadline.
		if (_curState == State.GAMEPLAYING && _timeLimit != float.MaxValue && !(UnityEngine.Time.time - _lastTimeCheckTime < 1f)) {
			timeLeft = _timeLimit - UnityEngine.Time.time;
			UpdateTimeText(timeLeft);
			// When the time left reaches zero or below, the run ends through GameOver.
			if (!(timeLeft > 0)) {
				GameOver();
			}
			_lastTimeCheckTime = UnityEngine.Time.time;
		}
		float elapsed = UnityEngine.Time.time - _stateBeginTime;
		if (_curState == State.GAMEPLAYING) {
			// The combo resets once more than comboHitTime has passed since the last combo hit.
			if (!(UnityEngine.Time.time - instance.GetLastComboTime() <= Constants.instance.comboHitTime)) {
				instance.ResetComboHit();
			}
			return;
		}
		if (State.STAGECLEARING == _curState) {
			// Half a second after the clear effect, play moves on to the next set.
			float clearDelay = 0.5f;
			if (!(elapsed <= clearDelay)) {
				NextStage();
			}
			return;
		}
		if (State.GAMEOVER == _curState) {
			if (!(elapsed <= 3f)) {
				GameResult();
			}
			return;
		}
		if (State.RESULT == _curState) {
			UpdateResultScoreText();
			return;
		}
		if (State.DIED == _curState) {
			if (!(elapsed <= 2f)) {
				GameOver();
			}
			return;
		}
		if (State.REWARDING == _curState && !(elapsed <= 3f)) {
			GameResult();
		}
	}

	public virtual void UpdateResultScoreText() {
		float deltaTime;
		// In phase one, while the pause counter is above zero it counts down by frame time. When
		// it reaches zero, the tally moves to the next gem type, or goes straight to the menu if
		// the run scored nothing.
		if (!(_gameResultTermTimeLeft <= 0)) {
			_gameResultTermTimeLeft = UnityEngine.Mathf.Max((float)0, _gameResultTermTimeLeft - UnityEngine.Time.deltaTime);
			if (!(_gameResultTermTimeLeft <= 0)) {
				return;
			}
			if (_score > 0) {
				ResultNextGem();
			}
			else {
				GameMenu();
			}
			return;
		}
		GameManager instance = GameManager.instance;
		int score = 0;
		int gemCount = 0;
		// In phase two, count and score are interpolated over _resultTime. This branch runs only
		// while Time.time is before the end time, so _resultTime is above zero whenever it is used
		// as a divisor.
		if (!(UnityEngine.Time.time >= _gameResultEndTime)) {
			deltaTime = (UnityEngine.Time.time - _gameResultBeginTime) / _resultTime;
			score = checked((int)UnityEngine.Mathf.Lerp((float)_resultScoreBegin, (float)_resultScoreEnd, deltaTime));
			gemCount = checked((int)UnityEngine.Mathf.Lerp((float)_gemCountBegin, (float)_gemCountEnd, deltaTime));
		}
		else {
			score = _resultScoreEnd;
			gemCount = _gemCountEnd;
			instance.PlayCountingSound(false);
			// A pause follows a gem type that had gems; a type with none moves on at once.
			if (_gemCountBegin != 0) {
				_gameResultTermTimeLeft = Constants.instance.blitzResultTermTime;
			}
			else {
				ResultNextGem();
			}
		}
		instance.SetResultScoreText(score);
		instance.SetGemCount(_curGemType, gemCount);
		// The second figure is how many gems have been counted off so far; for example, 12 at the
		// start with 4 left shows 8.
		instance.SetResultGemCount(_curGemType, checked(_gemCountBegin - gemCount));
	}

	public virtual void ResultNextGem() {
		GameManager instance = GameManager.instance;
		Constants constants = Constants.instance;
		int gemTypeCount = instance.GetGemTypeCount();
		_curGemType = checked(_curGemType + 1);
		// After the last gem type the tally is finished and the menu opens.
		if (_curGemType >= gemTypeCount) {
			instance.PlayCountingSound(false);
			GameMenu();
			return;
		}
		_gemCountBegin = instance.GetGemCount(_curGemType);
		_gemCountEnd = 0;
		float gemScore = instance.GetGemScore(_curGemType);
		// Tally time grows with each gem but is capped; for example, 12 gems at 0.1 s each with a
		// 1 s cap give 1 s.
		_resultTime = UnityEngine.Mathf.Min((float)_gemCountBegin * constants.blitzResultTimePerGem, constants.blitzResultTimeMax);
		_gameResultBeginTime = UnityEngine.Time.time;
		_gameResultEndTime = UnityEngine.Time.time + _resultTime;
		if (_gemCountBegin > 0) {
			instance.PlayCountingSound(true);
		}
		// Scores chain, so each type's tally starts where the previous one ended.
		_resultScoreBegin = _resultScoreEnd;
		_resultScoreEnd = checked((int)((float)_resultScoreBegin + gemScore));
	}

	public virtual void Reward() {
		if (State.REWARDING == _curState) {
			return;
		}
		_curState = State.REWARDING;
		_stateBeginTime = UnityEngine.Time.time;
		KillEnemyAll();
		// Entering REWARDING clears the field and collects every item of type 7, the type GemItem
		// reports; 3 s later Update moves to GameResult.
		ItemManager.instance.GetItemAll(7);
	}

	public virtual void GameResult() {
		if (State.RESULT == _curState) {
			return;
		}
		GameManager instance = GameManager.instance;
		Constants constants = Constants.instance;
		_curState = State.RESULT;
		_stateBeginTime = UnityEngine.Time.time;
		// The tally is reset here. The blitzResultDelayTime pause comes first, and then
		// ResultNextGem moves _curGemType from -1 to the first type.
		_curGemType = -1;
		_gemCountBegin = 0;
		_gemCountEnd = 0;
		_resultScoreBegin = 0;
		_resultScoreEnd = 0;
		_gameResultBeginTime = 0;
		_gameResultEndTime = 0;
		_gameResultTermTimeLeft = constants.blitzResultDelayTime;
		_score = instance.GetGemScore();
		// The final score is saved before the result scene starts.
		SaveData.SetBlitzLastScore(_score);
		instance.StartBlitzResultScene();
		int[] gemCount = instance.GetGemCount();
		// Reads the first four entries of the gem count array for logging.
		FlurryLogHelper.EndChallengeMode(_score, _level, gemCount[0], gemCount[1], gemCount[2], gemCount[3]);
	}

	public virtual void GameMenu() {
		if (State.MENU == _curState) {
			return;
		}
		_curState = State.MENU;
		_stateBeginTime = UnityEngine.Time.time;
		GameManager instance = GameManager.instance;
		instance.inputManager.ShowInGameMenu();
	}

	protected virtual void GameOver() {
		_curState = State.GAMEOVER;
		_stateBeginTime = UnityEngine.Time.time;
		GameManager instance = GameManager.instance;
		EnemyManager enemyManager = EnemyManager.instance;
		instance.inputManager.ActivateInput(false);
		instance.bgmManager.PlayStageClearBGM();
		instance.comboObjects.SetActiveRecursively(false);
		instance.ShowTimeText(false);
		// "Time Over" appears only when the deadline has passed, not after a death.
		float remains = _timeLimit - UnityEngine.Time.time;
		if (!(remains > 0)) {
			instance.StartTextEffect("Time Over");
		}
		// After a death there is no reward: enemies are cleared, and GAMEOVER leads to the result
		// after 3 s. Otherwise the player idles and Reward switches the state to REWARDING at
		// once.
		if (_died) {
			enemyManager.SetSpawnEnable(false);
			enemyManager.Reset();
		}
		else {
			((Character)PlayerChar.instance).StateToIdle();
			Reward();
		}
	}

	public override void OnInventoryOpen() {
	}

	public override void SpawnItem(UnityEngine.Vector3 pos) {
		ItemManager instance = ItemManager.instance;
		// Outside REWARDING, a drop tries the stage-clear item first (at most once per set), then
		// a buff item; if neither spawns, a gem drops.
		if (State.REWARDING != _curState) {
			if (!_clearItemDropped && _clearItemDropRate != 0) {
				int rand = 0;
				rand = CommonAction.RandomValue(0, 100);
				// A roll from CommonAction.RandomValue(0, 100) at or below the rate gives the
				// stage-clear item.
				if (rand <= _clearItemDropRate) {
					instance.SpawnStageClearItem(pos);
					_clearItemDropped = true;
					return;
				}
			}
			if (null != instance.SpawnBuffItem(pos)) {
				return;
			}
		}
		int comboHitCount = GameManager.instance.GetComboHitCount();
		// Gem tier is the combo count divided by 10; for example, combo 25 gives tier 2.
		instance.SpawnGemItem(comboHitCount / 10, pos);
	}

	public override string GetKillCountText() {
		// Shows total kills for the whole run rather than kills for the current stage.
		return RuntimeServices.op_Addition("KILLS ", GameManager.instance.GetTotalKills());
	}

	public override void OnInventory(bool show) {
	}

	public override void Main() {
	}
}
