/*
 * Runs the game's top-level flow as a single scene-wide instance: it holds score, money, lives,
 * kills, gems, combo and timing state, and steps through a state machine from the main menu
 * through stage start, gameplay, death, stage clear and the shop. The Start/Shop methods set the
 * current state and its begin time. FixedUpdate then drives the timed door walk-ins and walk-outs
 * and hands gameplay ticks to the active GameMode. Methods such as StartNewGame, ContinueSavedGame
 * and Rebirth chain these transitions together. Most setters also refresh the matching HUD text
 * right away, so callers never redraw the UI themselves.
 */
using System;
using UnityEngine;

[Serializable]
public class GameManager : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake, so other scripts can reach it from their own Start but not from an
	/// earlier Awake.
	/// </summary>
	public static GameManager instance;
	
	public InputManager inputManager;
	public BGMManager bgmManager;
	public OverlayDisplay overlayDisplay;
	
	public Texture2D uiTexture;
	public Door doorClass;
	
	// public
	public GUIText moneyTextObj;

	public GameObject stageScenePrefab;
	public GameObject diedScenePrefab;
	public GUIText killCountText;
	public GUIText stageNumText;
	public TextMesh[] timeTexts;
	public GameObject textBoxGameObj;
	public ScoreText[] scoreTexts;

	public TextMesh[] invenLimitTexts;

	public GameObject blitzObjects;
	public GameObjAnimator1[] blitzGemIcons;
	public TextMesh[] blitzGemCounts;

	public GameObject blitzResultObjects;
	public GameObjAnimator1[] blitzResultAnim;
	public TextMesh[] blitzResultGemCounts;
    public TextMesh[] blitzResultScore;

	public GameObject comboObjects;
	public GameObjAnimator1	comboAnimator;
	public PackedSprite comboReward;
	public TextMesh[] comboTexts;
	
	public AudioSource audioObj;
	public AudioClip countingSound;
	
	// protected
	protected PlayerChar playerCharPrefab;
	/// <summary>
	/// Shared object handed out through GetStageData.
	/// </summary>
	protected StageData stageData = new StageData();
	
	// Background
	protected GameObject backgroundObj;
	
	protected GameMode	gameMode;
	/// <summary>
	/// Two slots, filled in Start at the GM_STAGE_MODE and GM_BLITZ_MODE indices; SetGameMode picks
	/// one of them as gameMode.
	/// </summary>
	protected GameMode[]	gameModes = new GameMode[2];
	
	protected GameEventHandler gameEventHandler;
	
	protected bool paused = false;
	
	/// <summary>
	/// Walkable world and character limits, copied from Constants in StartStage or StartShop and
	/// read by the camera, the player and the FixedUpdate walk animations.
	/// </summary>
	protected float worldMinX, worldMaxX;
	protected float charMinX, charMaxX;
	/// <summary>
	/// spawnPosX is where the player is placed, startPosX is three units further in, and endPosX is
	/// just past worldMaxX; FixedUpdate walks the player between these points during transitions.
	/// </summary>
	protected float	spawnPosX, startPosX, endPosX;
	
	/// <summary>
	/// Holds one of the Constants.STATE_* values; stateBeginTime is reset on every change so
	/// FixedUpdate can time each phase.
	/// </summary>
	protected int	curState = 0;
	protected float	stateBeginTime = 0;
	protected int	curStage = 0;
	public int	stageLevel { get { return curStage; } }
	protected int	difficulty;

	protected float	coinDrop = 0;
	protected int	money = 0;
	protected int	life = 0;
	protected int	totalKills = 0;
	protected int	curStageKills = 0;
	protected float	totalGameTime = 0;
	protected float	totalGameplayTime = 0;
	protected float stagePlayTime = 0;
	protected float stageStartTime = 0;
	/// <summary>
	/// Time.time of the last CalcTime; StartNewGame and ContinueSavedGame set it so totalGameTime
	/// counts only from session start.
	/// </summary>
	protected float	totalTimeCounter = 0;
	
	protected int	saveSlot = 0;

	// Combo Hit management
	protected int comboHit = -1;
	/// <summary>
	/// Time of the last counted hit; a hit that comes after more than comboHitTime from this starts
	/// a new chain.
	/// </summary>
	protected float lastComboTime = 0;
	
	// Gem management
	protected int[] gems;



	/// <summary>
	/// Plain accessors used by other game systems.
	/// </summary>
	public virtual StageData GetStageData() { return stageData; }
	public virtual GameMode GetGameMode() { return gameMode; }
	public virtual GameEventHandler GetGameEventHandler() { return gameEventHandler; }
	public virtual int GetSaveSlot() { return saveSlot; }
	
	public virtual int GetGemTypeCount() { return gems.Length; }
	/// <summary>
	/// Replaces the Guide handler with a bare GameEventHandler and hides its text box.
	/// </summary>
	public virtual void SetEmptyGameEventHandler() {
		gameEventHandler = new GameEventHandler();
		textBoxGameObj.active = false;
	}
	
	public virtual float GetTotalGameTime() { return totalGameTime; }
	public virtual void SetTotalGameTime(float t) { totalGameTime = t; }
	
	public virtual float GetTotalGameplayTime() { return totalGameplayTime; }
	public virtual void SetTotalGameplayTime(float t) { totalGameplayTime = t; }
	
	public virtual float GetStagePlayTime() { return stagePlayTime; }
	public virtual void SetStagePlayTime(float t) { stagePlayTime = t; }
	
	public virtual bool IsPaused() { return paused; }
	
	/// <summary>
	/// A time scale of 0 freezes Time.time-based timing and physics steps, so the FixedUpdate state
	/// timers also stop while paused.
	/// </summary>
	public virtual void Pause(bool bPause) {
		paused = bPause;
		if(bPause) Time.timeScale = 0;
		else Time.timeScale = 1;
	}
	
	/// <summary>
	/// Also turns player input off while paused and back on when resumed.
	/// </summary>
	public virtual void PauseWithInput(bool bPause) {
		Pause(bPause);
		inputManager.ActivateInput(!bPause);
	}
	
	public virtual int GetCurState() { return curState; }
	public virtual float GetStateBeginTime() { return stateBeginTime; }
	
	public virtual int GetCurStage() { return curStage; }
	
	public virtual float GetLastComboTime() { return lastComboTime; }
	
	/// <summary>
	/// Coin drop grows by 5 per stage up to a cap of 100, then Normal scales it by 1.25 while Hard
	/// and Hell keep 1.0; e.g. stage 8 on Normal gives min(40,100)*1.25 = 50, and stage 30 gives
	/// 100*1.25 = 125.
	/// </summary>
	public virtual void SetCurStage(int stageNum) {
		curStage = stageNum;
		stageNumText.text = "Stage " + curStage;
		
		// 스테이지 진행에 따라 코인 드롭율 증가
		float f = 1.25f;
		if (difficulty == Constants.DIFFICULTY_HARD) { f = 1.0f; }
		else if (difficulty == Constants.DIFFICULTY_HELL) { f = 1.0f; }

		coinDrop = Mathf.Min(curStage*5, 100)*f;
	}
	public virtual void SetCurLevel(int level) { stageNumText.text = "Level " + level; }
	
	public virtual int GetDifficulty() { return difficulty; }
	public virtual void SetDifficulty( int difficulty1 ) { difficulty = difficulty1; }
	
	public virtual bool IsGameplayState() { return curState == 0; }
	
	public virtual float GetWorldMinX() { return worldMinX; }
	public virtual float GetWorldMaxX() { return worldMaxX; }
	public virtual float GetCharMinX() { return charMinX; }
	public virtual float GetCharMaxX() { return charMaxX; }
	
	public virtual float GetEndPosX() { return endPosX; }
	
	public virtual float GetCoinDrop() { return coinDrop; }
	public virtual int GetLife() { return life; }
	public virtual void SetLife(int count) { life = count; }
	/// <summary>
	/// Life shares its HUD text with the kill count, so that text is redrawn.
	/// </summary>
	public virtual void AddLifeCount(int count) {
		life += count;
		RefreshKillCountText();
	}
	
	/// <summary>
	/// Adds to both the run total and the current stage count.
	/// </summary>
	public virtual void AddKillsCount(int count) {
		totalKills += count;
		curStageKills += count;
		
		RefreshKillCountText();
	}
	/// <summary>
	/// Only the stage count is overwritten; totalKills keeps its value.
	/// </summary>
	public virtual void SetKillsCount(int count) {
		curStageKills = count;
		
		RefreshKillCountText();
	}
	/// <summary>
	/// Skips the update while the text is hidden; the wording comes from the active GameMode.
	/// </summary>
	public virtual void RefreshKillCountText() {
		if (false == killCountText.gameObject.active) {
			return;
		}
		else {
			killCountText.text = gameMode.GetKillCountText();
		}
	}
	
	/// <summary>
	/// The combo HUD shows only when comboHit is above 0, so the first hit of a chain (count 0)
	/// stays hidden. The reward animation index is comboHit/10 capped at the last animation; e.g.
	/// 25 hits picks index 2 if at least three animations exist.
	/// </summary>
	public virtual void RefreshComboCountObjects() {
		bool showObjs = (comboHit > 0);
		
		if (null != comboObjects) {
			comboObjects.SetActiveRecursively(showObjs);
		}
		
		if (!showObjs) return;
		
		if (null != comboAnimator) {
			comboAnimator.SetCurAnimator(0);
		}
		
		if (null != comboReward) {
			int idx = Mathf.Min(comboReward.animations.Length-1, comboHit/10);
			comboReward.PlayAnim(idx);
		}
		
		if (null != comboTexts) {
			string text = (comboHit + " COMBO");
			for (int i=0,ie=comboTexts.Length ; i<ie ; i++) {
				comboTexts[i].text = text;
			}
		}
	}

	public virtual void ShowTimeText(bool bShow) {
		foreach (TextMesh text in timeTexts) {
			text.gameObject.active = bShow;
		}
	}
	public virtual void SetTimeText(string strTime) {
		foreach (TextMesh text in timeTexts) {
			text.text = strTime;
		}
	}
	
	// 블리츠 모드 on/off 0909
	public virtual void ShowBlitzModeObjects(bool show) {
		blitzObjects.SetActiveRecursively(show);
		comboObjects.SetActiveRecursively(false);
		blitzResultObjects.SetActiveRecursively(false);
		
		// 보석 아이콘 꺼놓기
		if (null != blitzGemIcons) {
			for (int i=0 ; i<blitzGemIcons.Length ; i++)
				blitzGemIcons[i].SetCurAnimator(-1);
		}
	}

	public virtual int GetTotalKills() { return totalKills; }
	public virtual void SetTotalKills(int kills) { totalKills = kills; }
	public virtual int GetCurStageKills() { return curStageKills; }
	
	public virtual int GetMoney() { return money; }
	public virtual int[] GetGemCount() { return gems; }
	public virtual int GetGemCount(int type) { return gems[type]; }

	/// <summary>
	/// Returns null for a missing icon array, an out-of-range type or an empty slot, so callers
	/// must check the result.
	/// </summary>
	public virtual GameObject GetGemIconObject(int type) {
		if (
			null == blitzGemIcons ||
			type < 0 ||
			type >= blitzGemIcons.Length ||
			null == blitzGemIcons[type]
		) {
			return null;
		}
		return blitzGemIcons[type].gameObject;
	}
	
	public virtual void SaveGame() {
		SaveData.Save(saveSlot);
	}

	/// <summary>
	/// comboHit is -1 after a reset, so this clamps the result to 0.
	/// </summary>
	public virtual int GetComboHitCount() {
		return Mathf.Max(0, comboHit);
	}


	/// <summary>
	/// Gives coinDrop*(40+stage)*0.8 gold, cut to int; e.g. stage 8 on Normal gives 50*48*0.8 =
	/// 1920.
	/// </summary>
	public virtual void AddStageCheatMoney() {
		float incomeMoney = coinDrop * (40+curStage) * 0.8f;
		
		AddMoney((int)incomeMoney);
	}
	
	public virtual void SetMoney(int amount) {
		money = amount;
		moneyTextObj.text = string.Empty + money + " G";
	}
	
	/// <summary>
	/// No bound check, so a negative amount can take money below zero; UseMoney is the checked
	/// path.
	/// </summary>
	public virtual void AddMoney(int amount) {
		money += amount;
		moneyTextObj.text = string.Empty + money + " G";
	}
	
	/// <summary>
	/// Each part checks its own array bounds, so a type beyond one array still updates the others;
	/// the count text shows the new gem total.
	/// </summary>
	public virtual void AddGem(int type) {
		if (type < gems.Length && type >= 0)
			gems[type]++;
		
		if (null != blitzGemIcons && type < blitzGemIcons.Length && type >= 0) {
			if (null != blitzGemIcons[type])
				blitzGemIcons[type].SetCurAnimator(0);
		}
		if (null != blitzGemCounts && type < blitzGemCounts.Length && type >= 0) {
			if (null != blitzGemCounts[type]) {
				blitzGemCounts[type].text = gems[type].ToString();
			}
		}
	}

	public virtual void SetGemCount(int type, int count) {
		if (type < gems.Length && type >= 0)
			gems[type] = count;
		
		if (null != blitzGemCounts && type < blitzGemCounts.Length && type >= 0) {
			if (null != blitzGemCounts[type]) {
				blitzGemCounts[type].text = count.ToString();
			}
		}
	}

	/// <summary>
	/// Changes only the result-screen text; the gems array is left as it is.
	/// </summary>
	public virtual void SetResultGemCount(int type, int count) {
		if (type < 0 || type >= blitzResultGemCounts.Length)
			return;
		
		TextMesh tm = blitzResultGemCounts[type];
		if (null == tm)
			return;
		
		tm.text = count.ToString();
	}
	
	/// <summary>
	/// Assumes every blitzGemCounts entry is set, unlike AddGem, which checks each one for null.
	/// </summary>
	public virtual void ResetGems() {
		int i = 0;
		for (i=0 ; i<gems.Length ; i++) {
			gems[i] = 0;
		}
		if (null != blitzGemCounts) {
			for (i=0 ; i<blitzGemCounts.Length ; i++) {
				blitzGemCounts[i].text = "0";
			}
		}
	}
	
	/// <summary>
	/// Deducts only when the full amount is available; returns false and leaves money untouched
	/// otherwise.
	/// </summary>
	public virtual bool UseMoney(int amount) {
		if (amount <= money) {
			money -= amount;
			moneyTextObj.text = string.Empty + money + " G";
			return true;
		} else {
			return false;
		}
	}
	
	public virtual bool IsGuideNeeded() {
		return gameMode.IsGuideNeeded();
	}

	public virtual void DestroyBackground() {
		if(backgroundObj != null) { // 이전 배경이 있으면 제거.
			GameObject.Destroy(backgroundObj);
			backgroundObj = null;
		}
	}
	/// <summary>
	/// The old background is destroyed first so that only one exists at a time.
	/// </summary>
	public virtual void SetBackgroundFromStageSet(StageSet stageSet) {
		DestroyBackground();
		backgroundObj = stageSet.GetBackgroundObj();
	}
	public virtual void SetBackgroundAsShop() {
		DestroyBackground();
		// Loads the shop background prefab from Resources and creates a fresh copy each time.
		backgroundObj = (GameObject)Instantiate(Resources.Load("Prefab/Background_Shop"));
	}
	
	/// <summary>
	/// State 0 counts as gameplay and clears the stage; any other state ends the shop.
	/// </summary>
	public virtual void FinishStage() {
		if (curState == 0) StageClear();
		else EndShop();
	}
	
	
	// gameplay start with door open animation
	public virtual void StartStage() {
		curState = Constants.STATE_STAGE_STARTING;
		stateBeginTime = Time.time;
		
		Constants.instance.RefreshPremiumItemEffects();
		
		inputManager.ActivateInput(false);
		
		worldMinX = Constants.instance.stageMinX;
		worldMaxX = Constants.instance.stageMaxX;
		charMinX = Constants.instance.stageCharMinX;
		charMaxX = Constants.instance.stageCharMaxX;
		
		spawnPosX = worldMinX;
		startPosX = worldMinX + 3;
		// The exit point lies three units past the world edge, so the character walks off screen.
		endPosX = worldMaxX + 3;
		
		// 카메라의 min-max 값을 강제하여 시야 고정
		GameCamera.instance.SetMinMax(worldMinX, worldMaxX);
		
		// 스테이지 처음에 킬 횟수 리셋
		SetKillsCount(0);
		
		// 플레이어를 맨 왼쪽 위치로 이동
		PlayerChar.instance.GetTransform().position
			= new Vector3(spawnPosX, PlayerChar.instance.GetTransform().position.y, PlayerChar.instance.GetTransform().position.z);
		PlayerChar.instance.RefreshMinMax();
		PlayerChar.instance.Activate(false);
		
		// 보스 방에서 스크롤되었던 상태를 리셋
		EnemyManager.instance.Reset();
		
		// 캐릭터를 이동상태로 하고, 뒤돌아보도록 해 둠 (Door에서 보이도록)
		PlayerChar.instance.SetAnim("Move", WrapMode.Loop);
		PlayerChar.instance.SetCharDir(false);
		
		// Stage Num UI Display 갱신
		stageNumText.text = "Stage " + curStage;
		
		// GameModes
		gameMode.OnStageStart();
		
		// GameObjs
		PlayerChar.instance.OnStageStart();
		ItemManager.instance.OnStageStart();
		doorClass.OnStageStart(curStage);
		
		// 스테이지 시작하기 직전 시점을 시작시간으로.
		stageStartTime = Time.time;
		
		// BGM 재생
		bgmManager.PlayNext();
	}
	
	/// <summary>
	/// Called from FixedUpdate once the door walk-in ends; it enables input and enemy spawning,
	/// then notifies the mode and the event handler.
	/// </summary>
	public virtual void StateToGameplay() {
		curState = Constants.STATE_GAMEPLAY;
		stateBeginTime = Time.time;
		inputManager.ActivateInput(true);
		EnemyManager.instance.SetSpawnEnable(true);
		
		// GameMode 처리
		gameMode.OnStageStarted();
		
		gameEventHandler.OnStageStarted();
	}
	
	public virtual void OnDied() {
		gameMode.OnDied();
	}
	
	/// <summary>
	/// The state guard makes this run once per death. The died scene is built before life is
	/// reduced, so it sees the life count from before the death. The save slot is removed once life
	/// reaches 0 or lower, for example when the last life is used with life counting on.
	/// </summary>
	public virtual void StageModeDied() {
		if(curState != Constants.STATE_GAMEPLAY) return;
		
		curState = Constants.STATE_STAGE_DIED;
		stateBeginTime = Time.time;
		
		// 죽었을 때는 SFX가 겹치는 것을 방지하기 위해 다른 SFX는 무음처리.
		bgmManager.PlayDeathBGM();
		
		StartDiedScene(Option.lifeCountON);
		EnemyManager.instance.SetSpawnEnable(false);
		
		CalcTime(true);
		
		// Dec life
		if(Option.lifeCountON) AddLifeCount(-1);
		
		if(life <= 0) SaveData.RemoveSave(saveSlot);
	}
	
	// gameplay time record
	public virtual void CalcTime(bool calcStageTime) {
		totalGameTime += Time.time - totalTimeCounter;
		totalTimeCounter = Time.time;
		
		if(calcStageTime) {
			totalGameplayTime += Time.time - stageStartTime;
			stagePlayTime += Time.time - stageStartTime;
			stageStartTime = 0;
		}
	}
	
	// only for bonus stage
	public virtual void SetStateToStageClear() {
		curState = Constants.STATE_STAGE_CLEAR;
		stateBeginTime = Time.time;
	}
	public virtual void SetStateToContinueGamePlay() {
		curState = Constants.STATE_GAMEPLAY;
		stateBeginTime = Time.time;
	}
	/// <summary>
	/// Guarded so the mode's clear handling runs only once per stage.
	/// </summary>
	public virtual void StageClear() {
		if(curState == Constants.STATE_STAGE_CLEAR) return;
		
		curState = Constants.STATE_STAGE_CLEAR;
		stateBeginTime = Time.time;
		
		// GameMode 처리
		gameMode.OnStageClear();
	}
	
	// shop start with door opening animation
	public virtual void StartShop() {
		curState = Constants.STATE_SHOP_STARTING;
		stateBeginTime = Time.time;
		
		inputManager.ActivateInput(false);
		
		SetBackgroundAsShop();
		
		worldMinX = Constants.instance.shopMinX;
		worldMaxX = Constants.instance.shopMaxX;
		charMinX = Constants.instance.shopCharMinX;
		charMaxX = Constants.instance.shopCharMaxX;
		
		spawnPosX = worldMinX;
		startPosX = worldMinX + 3;
		// The shop exit sits two units past its edge, one less than for stages.
		endPosX = worldMaxX + 2;
		
		GameCamera.instance.SetMinMax(worldMinX, worldMaxX);
		
		PlayerChar.instance.GetTransform().position
			= new Vector3(spawnPosX, PlayerChar.instance.GetTransform().position.y, PlayerChar.instance.GetTransform().position.z);
		PlayerChar.instance.RefreshMinMax();
		PlayerChar.instance.Activate(false);
		
		// Stage Num UI Display 갱신
		stageNumText.text = "Stage " + curStage;
		
		// GameObjs
		doorClass.OnShopStart();
		
		// 캐릭터를 이동상태로 하고, 뒤돌아보도록 해 둠 (Door에서 보이도록)
		PlayerChar.instance.SetAnim("Move", WrapMode.Loop);
		PlayerChar.instance.SetCharDir(false);
		
		// 상점 시작하기 전에 설정을 마친다
		Shop.instance.BeginShop();

		// BGM 재생
		bgmManager.PlayNext();
		
		
		// On entering the shop at stage 3, for these two market types, shows the review UI once
		// per game install, tracked by a saved flag.
		if (curStage == 3) {
			if ( Constants.instance.marketType == Market.KT || Constants.instance.marketType == Market.SKT ) {
				if (false==SaveData.GetReviewPopupShowed(0)) {
					overlayDisplay.StartReviewUI();
					SaveData.SetReviewPopupShowed(0, true);
				}
			}
		}
	}
	
	/// <summary>
	/// Reached after the shop walk-in or straight from Rebirth; the player gets control back here.
	/// </summary>
	public virtual void Shopping() {
		curState = Constants.STATE_SHOPPING;
		stateBeginTime = Time.time;
		
		PlayerChar.instance.Activate(true);
		PlayerChar.instance.StateToIdle();
		inputManager.ActivateInput(true);
		
		// 상점에서는 GameMode는 동작시키지 않음 (ex: Vampire의 HP 회복 등)
		
		gameEventHandler.OnShopStarted();
	}
	
	// shop -> stage
	public virtual void EndShop() {
		curState = Constants.STATE_SHOP_ENDING;
		stateBeginTime = Time.time;
		
		// 상점에 들어갔을 때 시간을 계산하여 게임 진행시간 갱신
		CalcTime(false);
		stagePlayTime = 0;
		
		// file save
		SaveData.Save(saveSlot);
		
		inputManager.ActivateInput(false);
		PlayerChar.instance.Activate(false);
		
		// 캐릭터를 이동상태로 하고, 뒤돌아보도록 해 둠 (Door에서 보이도록)
		PlayerChar.instance.SetAnim("Move", WrapMode.Loop);
		PlayerChar.instance.SetCharDir(false);
	}
	
	/// <summary>
	/// Calls StartShop and then Shopping right away, which skips the 3-second walk-in; the player
	/// is placed three units inside the right edge of the shop. Enemies and items left from the
	/// failed stage are cleared.
	/// </summary>
	public virtual void Rebirth() {
		PlayerChar.instance.Rebirth(false);
		
		StartShop();
		
		PlayerChar.instance.GetTransform().position
			= new Vector3(worldMaxX - 3, PlayerChar.instance.GetTransform().position.y, PlayerChar.instance.GetTransform().position.z);
		
		Shopping();
		
		EnemyManager.instance.Reset();
		ItemManager.instance.Clear();
		
		FlurryLogHelper.Event_Rebirth(false);
	}
	
	/// <summary>
	/// Restores money and life to the values in the save slot, undoing gains since the last save.
	/// </summary>
	public virtual void PenaltyRebirth() {
		Rebirth();
		
		SetMoney(SaveData.GetMoney(saveSlot));
		SetLife(SaveData.GetLife(saveSlot));
		
		FlurryLogHelper.Event_Rebirth(true);
	}
	
	public virtual void OnMobIsKilled(EnemyChar enemyChar) {
		AddKillsCount(1);
		gameMode.OnKilled(enemyChar);
	}
	
	/// <summary>
	/// Removes all enemies, items and the player object, then hands control to the overlay banner.
	/// </summary>
	public virtual void StartBanner() {
		curState = Constants.STATE_BANNER;
		stateBeginTime = Time.time;
		
		EnemyManager.instance.Clear();
		ItemManager.instance.Clear();
		
		Destroy(PlayerChar.instance.GetGameObj());

		inputManager.ActivateInput(false);
		
		overlayDisplay.StartBanner();
	}
	
	public virtual void Awake() {
		instance = this;
		MotionTweener.Init();
	}

	/// <summary>
	/// index must be 0 or 1, the only slots in gameModes.
	/// </summary>
	public virtual void SetGameMode(int index) {
		gameMode = gameModes[index];
	}
	
	/// <summary>
	/// Creates both game modes, starts in stage mode at the main menu and sizes the gems array from
	/// the number of gem item prefabs. Gem methods called before this would find gems null.
	/// </summary>
	public virtual void Start() {
		FlurryLogHelper.StartSession(Constants.instance.isLiteVersion);
		TapjoyAndroid.init("YOUR_TAPJOY_APP_ID","YOUR_TAPJOY_SECRET_KEY", true);
		
		gameModes[Constants.GM_STAGE_MODE] = new StageMode();
		gameModes[Constants.GM_BLITZ_MODE] = new BlitzMode();
		gameMode = gameModes[Constants.GM_STAGE_MODE];
		
		curState = Constants.STATE_MAIN_MENU;
		
		inputManager.ActivateInput(false);
		Constants.instance.RefreshPremiumItemEffects();
		overlayDisplay.StartMainMenu();
		
		// init Gems
		int gemTypeCount = ItemManager.instance.gemItemPrefabs.Length;
		gems = new int[gemTypeCount];
	}

	/// <summary>
	/// Ends the analytics session when the app is paused and starts a new one when it resumes.
	/// </summary>
	public virtual void OnApplicationPause(bool pause1) {
		if(pause1) FlurryLogHelper.EndSession();
		else FlurryLogHelper.StartSession(Constants.instance.isLiteVersion);
	}
	
	public virtual void ShowTexts(bool bShow) {
		moneyTextObj.gameObject.active = bShow;
		killCountText.gameObject.active = bShow;
		stageNumText.gameObject.active = bShow;
	}
	
	
	/// <summary>
	/// Creates the player only when none exists; playerCharPrefab must already be set by
	/// SelectClass.
	/// </summary>
	public virtual void CreatePlayer() {
		// 플레이어 캐릭터 생성
		if( PlayerChar.instance == null ) {
			Instantiate(playerCharPrefab, new Vector3(spawnPosX, 0, 0), Quaternion.Euler(0, 0, 0));
		}
	}

	/// <summary>
	/// Resets run totals and the session clock, installs a new Guide on the text box and unpauses.
	/// Money, life and gems are not touched here; the mode's OnStartNewGame sets up the rest.
	/// </summary>
	public virtual void StartNewGame(int difficulty1, int saveSlotNum) {
		saveSlot = saveSlotNum;
		
		totalKills = 0;
		difficulty = difficulty1;
		totalGameTime = 0;
		totalGameplayTime = 0;
		stagePlayTime = 0;
		totalTimeCounter = Time.time;
		
		TextBox textBox = (TextBox)textBoxGameObj.GetComponent(typeof(TextBox));
		gameEventHandler = new Guide(textBox);
		
		Pause(false);
		
		// 게임모드 별 게임 설정
		gameMode.OnStartNewGame();
	}
	
	/// <summary>
	/// Clears the static player reference so that a later CreatePlayer makes a new one.
	/// </summary>
	public virtual void RetryGame() {
		// 캐릭터 게임오브젝트 파괴
		Destroy(PlayerChar.instance.GetGameObj());
		PlayerChar.instance = null;
		
		StartNewGame(difficulty, saveSlot);
	}
	
	/// <summary>
	/// SelectClass must run before Instantiate because it sets playerCharPrefab. SaveData.Load
	/// returns the next action, which picks between Rebirth and StartShop; any unknown value also
	/// goes to the shop.
	/// </summary>
	public virtual void ContinueSavedGame(int saveSlotNum) {
		// 기존 데이터 로드 및 초기 설정
		SelectClass(SaveData.GetSavedClass(saveSlotNum));	// charPrefab setting
		
		// 플레이어 캐릭터 생성
		if( PlayerChar.instance == null ) {
			Instantiate(playerCharPrefab, new Vector3(spawnPosX, 0, 0), Quaternion.Euler(0, 0, 0));
		}
		
		ShowTexts(true);
		saveSlot = saveSlotNum;
		TextBox textBox = (TextBox)textBoxGameObj.GetComponent(typeof(TextBox));
		gameEventHandler = new Guide(textBox);
		
		int nextAction = SaveData.Load(saveSlot);
		
		// SelectClass() 처리 이후에 아이콘을 추가로 세팅
		OnAttackWeaponChanged();
		OnMaxHPChanged();
		OnHPChanged();
		RefreshKeyIcon();
		
		totalTimeCounter = Time.time;
		
		PremiumItemManager.instance.RefreshItems();

		Pause(false);

		if(nextAction == Constants.NA_SHOP) StartShop();
		else if(nextAction == Constants.NA_REBIRTH) {
			Rebirth();
		}
		else StartShop();
	}
	
	/// <summary>
	/// Any class ID other than these two leaves the previous prefab and icon in place.
	/// </summary>
	public virtual void SelectClass(int classID) {
		if(classID == Constants.CLS_WARRIOR) {
			CopyIconTexture("Texture/Icon_Warrior", uiTexture);
			GameObject obj = (GameObject)Resources.Load("Character/Class_Warrior");
			playerCharPrefab = (PlayerChar)obj.GetComponent(typeof(PlayerChar));
		}
		else
		if(classID == Constants.CLS_VAMPIRE) {
			CopyIconTexture("Texture/Icon_Vampire", uiTexture);
			GameObject obj = (GameObject)Resources.Load("Character/Class_Vampire");
			playerCharPrefab = (PlayerChar)obj.GetComponent(typeof(PlayerChar));
		}
	}
	
	/// <summary>
	/// Copies the source texture into destTexture with its corner at (512, 320). Apply then uploads
	/// the changed pixels, so destTexture must be readable and large enough for the copy.
	/// </summary>
	public virtual void CopyIconTexture(string srcTextureFile, Texture2D destTexture) {
		Texture2D texture = (Texture2D)Resources.Load(srcTextureFile);
		if(texture == null) return;
		
		for(int y = 0; y < texture.height; ++y) {
			for(int x = 0; x < texture.width; ++x) {
				destTexture.SetPixel(x + 512, y + 320, texture.GetPixel(x, y));
			}
		}
		destTexture.Apply();
	}
	
	/// <summary>
	/// Lets the mode clean up, hides the HUD, destroys all enemies, items and the player, and
	/// returns to the main menu overlay.
	/// </summary>
	public virtual void BackToMainMenu() {
		// curState는 메인메뉴로 놓음.
		curState = Constants.STATE_MAIN_MENU;
		stateBeginTime = Time.time;
		
		// GameMode 처리
		gameMode.OnFinishMode();
		
		ShowTexts(false);
		
		EnemyManager.instance.Clear();
		ItemManager.instance.Clear();
		
		Destroy(PlayerChar.instance.GetGameObj());
		PlayerChar.instance = null;

		inputManager.ActivateInput(false);
		inputManager.BackToMainMenu();
		
		overlayDisplay.StartMainMenu();
	}
	
	/// <summary>
	/// During gameplay, shopping and stage clear this only ticks the mode. The three door phases
	/// each last 3 seconds and move the player by deltaTime*distance/3 per step, so the full
	/// distance is covered by the end; e.g. the walk-in covers startPosX - spawnPosX = 3 units at 1
	/// unit per second.
	/// </summary>
	public virtual void FixedUpdate() {
		if(curState == Constants.STATE_GAMEPLAY ||
		   curState == Constants.STATE_SHOPPING ||
		   Constants.STATE_STAGE_CLEAR == curState ) {
			// gameplay & shopping mode
			
			// GameMode 처리
			gameMode.Update();
		}
		else if(curState == Constants.STATE_STAGE_DIED) {
			// 6초 정도는 여운을 둔다.
			if(Time.time - stateBeginTime > 6f) {
				// Checked so the rebirth menu is opened only once, although FixedUpdate keeps
				// running after 6 seconds.
				if( overlayDisplay.GetCurStateID() != OverlayDisplay.OVS_REBIRTH ) {
					overlayDisplay.StartRebirthMenu();
				}
			}
		}
		else if(curState == Constants.STATE_STAGE_STARTING) {
			// 문 여는 아니메를 보여줌
			
			float duration = 3.0f;
			
			if(Time.time - stateBeginTime <= duration) {
				Vector3 pos = PlayerChar.instance.GetTransform().position;
				pos.x += Time.deltaTime * (startPosX - spawnPosX)/duration;
				PlayerChar.instance.GetTransform().position = pos;
			}
			else {
				// After the walk-in the door closes and the player becomes active in idle before
				// gameplay starts.
				doorClass.CloseDoor();
				
				PlayerChar.instance.SetAnim("Idle", WrapMode.Loop);
				PlayerChar.instance.Activate(true);
				
				StateToGameplay();
			}
		}
		else
		if(curState == Constants.STATE_SHOP_STARTING) {
			// 문이 열리면서 상점으로 가는 상황
			
			float duration = 3.0f;
			
			if(Time.time - stateBeginTime <= duration) {
				Vector3 pos = PlayerChar.instance.GetTransform().position;
				pos.x += Time.deltaTime * (startPosX - spawnPosX)/duration;
				PlayerChar.instance.GetTransform().position = pos;
			}
			else {
				Shopping();
			}
		}
		else
		if(curState == Constants.STATE_SHOP_ENDING) {
			// 상점 끄고 문이 열리는 상황
			
			float duration = 3.0f;
			
			if(Time.time - stateBeginTime <= duration) {
				Vector3 pos = PlayerChar.instance.GetTransform().position;
				// The walk-out starts from charMaxX and travels to endPosX.
				pos.x += Time.deltaTime * (endPosX - charMaxX)/duration;
				PlayerChar.instance.GetTransform().position = pos;
			}
			else {
				Shop.instance.EndShop();
				StartStage();
			}
		}
	}

	public virtual void OnAttackWeaponChanged() {
		inputManager.OnAttackWeaponChanged();
	}
	public virtual void OnMaxHPChanged() {
		inputManager.OnMaxHPChanged();
	}
	public virtual void OnHPChanged() {
		inputManager.OnHPChanged();
	}
	
	public virtual void OnPlayerAttack(int slotIndex, float cooltime) {
		inputManager.OnPlayerAttack(slotIndex, cooltime);
	}
	public virtual void RefreshKeyIcon() {
		inputManager.RefreshKeyIcon();
	}
	public virtual void ShowItemEffectText(int itemEffectIndex) {
		inputManager.ShowItemEffectText(itemEffectIndex);
	}
	
	// 블리츠 모드 결과 화면에서 사용.
	public virtual void StartBlitzResultScene() {
		foreach (GameObjAnimator1 anim in blitzResultAnim) {
			anim.SetCurAnimator(0);
			anim.gameObject.SetActiveRecursively(true);
		}

		foreach (TextMesh tm in blitzResultGemCounts) {
			if (null == tm) continue;
			tm.text = "0";
		}

		foreach (TextMesh tm in blitzResultScore) {
			if (null == tm) continue;
			tm.text = "0";
		}
	}
	
	/// <summary>
	/// The copy takes the prefab's local transform. With the blood option off, the effect plane is
	/// tinted cyan.
	/// </summary>
	public virtual void StartDiedScene(bool showLifeCount) {
		GameObject diedScene = (GameObject)Instantiate(diedScenePrefab);
		
		if (!Option.bloodON) {
			Transform crewPlan = diedScene.transform.Find("DiedEffect/Plane01");
			Material crewPlanMat = crewPlan.renderer.material;
			crewPlanMat.color = Color.cyan;
		}
		
		Transform childT = diedScenePrefab.transform;
		Transform diedSceneT = diedScene.transform;
		diedSceneT.localPosition = childT.localPosition;
		diedSceneT.localRotation = childT.localRotation;
		diedSceneT.localScale = childT.localScale;
		
		// Index 0 is the game-over mark, 1 to 4 are numbered marks and 5 is the character.
		Transform[] shownObjs = new Transform[] {
			diedScene.transform.Find("DiedEffect/game over"),
			diedScene.transform.Find("DiedEffect/1"),
			diedScene.transform.Find("DiedEffect/2"),
			diedScene.transform.Find("DiedEffect/3"),
			diedScene.transform.Find("DiedEffect/4"),
			diedScene.transform.Find("DiedEffect/cha")
		};
		// Only entry life-1 stays visible; e.g. life 3 keeps index 2 ("2"), and life 1 keeps the
		// game-over mark and also hides the character. With life above 5, all five are hidden.
		if (showLifeCount) {
			for (int i=0 ; i<5 ; i++) {
				if (life-1 != i) shownObjs[i].gameObject.active = false;
			}
			
			if (life <= 1) shownObjs[5].gameObject.active = false;
		}
		else {
			for (int j=0 ; j<6 ; j++) {
				shownObjs[j].gameObject.active = false;
			}
		}
	}
	
	/// <summary>
	/// Creates a copy of the stage text effect, plays its animation and writes text1 into its
	/// nested TextMesh.
	/// </summary>
	public virtual void StartTextEffect(string text1) {
		GameObject obj = (GameObject)Instantiate(stageScenePrefab);
		
		Transform childT = stageScenePrefab.transform;
		Transform objT = obj.transform;
		objT.localPosition = childT.localPosition;
		objT.localRotation = childT.localRotation;
		objT.localScale = childT.localScale;
		
		Transform anim = obj.transform.Find("TextEffect");
		anim.animation.CrossFade("Play", 0.01f);
		
		Transform text = obj.transform.Find("TextEffect/Dummy01/Dummy04/text/Text");
		TextMesh tm = (TextMesh)text.GetComponent(typeof(TextMesh));
		tm.text = text1;
	}
	
	
	/// <summary>
	/// Within comboHitTime of the last hit the chain goes up by one; otherwise it restarts at 0, so
	/// a chain shows on screen from its second hit.
	/// </summary>
	public virtual void CheckComboHit() {
		if (false==gameMode.IsComboAvailable()) return;
		
		// 기존 히트 정보를 지우고 새로 시작
		if (Time.time - lastComboTime > Constants.instance.comboHitTime) {
			comboHit = 0;
		}
		else {
			comboHit++;
		}
		lastComboTime = Time.time;
		
		RefreshComboCountObjects();
	}
	
	/// <summary>
	/// -1 marks no chain; lastComboTime at 0 makes the next hit start a new chain.
	/// </summary>
	public virtual void ResetComboHit() {
		lastComboTime = 0;
		comboHit = -1;
		
		RefreshComboCountObjects();
	}
	
	
	
	public virtual void SpawnItem(Vector3 pos) {
		gameMode.SpawnItem(pos);
	}
	public virtual void OnInventory(bool show) {
		gameMode.OnInventory(show);
		gameEventHandler.OnInventory(show);
	}
	/// <summary>
	/// A positive count writes the number and shows the texts; zero or less hides them.
	/// </summary>
	public virtual void SetInvenUseLimitCount(int count) {
		string strCount = count.ToString();
		if (count > 0) {
			foreach (TextMesh tm in invenLimitTexts) {
				if (null == tm.text) continue;
				tm.text = strCount;
				tm.gameObject.SetActiveRecursively(true);
			}
		}
		else {
			foreach (TextMesh tm in invenLimitTexts) {
				if (null == tm.gameObject) continue;
				tm.gameObject.SetActiveRecursively(false);
			}
		}
	}
	/// <summary>
	/// Plays the counting clip on a loop only when sound is on. Stopping affects the source only if
	/// it is still playing this clip, so other clips on the same source keep playing.
	/// </summary>
	public virtual void PlayCountingSound(bool play) {
		if (null == audioObj || null == countingSound) return;
		
		if ( Option.soundON && play == true ) {
			audioObj.clip = countingSound;
			audioObj.loop = true;
			audioObj.Play();
		}
		else {
			if (audioObj.clip == countingSound) {
				audioObj.loop = false;
				audioObj.Stop();
			}
		}
	}
	
	/// <summary>
	/// Total score is the sum over gem types of count times that type's point value from Constants.
	/// </summary>
	public virtual int GetGemScore() {
		int score = 0;
		int gemPoint = 0;
		int[] gemPoints = Constants.instance.gemPoints;
		for (int i=0 ; i<gems.Length ; i++) {
			if (i < gemPoints.Length)
				gemPoint = gemPoints[i];
			score += gems[i] * gemPoint;
		}
		
		return score;
	}
	/// <summary>
	/// Gives 0 when the type is out of range for either the gem or the point array.
	/// </summary>
	public virtual int GetGemScore(int type) {
		int score = 0;
		int[] gemPoints = Constants.instance.gemPoints;
		if (type < gems.Length && type < gemPoints.Length)
			score = gems[type] * gemPoints[type];
		
		return  score;
	}
	
	public virtual void SetResultScoreText(int score) {
		string scoreText = score.ToString();

		foreach (TextMesh tm in blitzResultScore) {
			if (null == tm) continue;
			tm.text = scoreText;
		}
	}

	/// <summary>
	/// The `as` cast gives null if the purchase state is of another type, so the message is then
	/// dropped.
	/// </summary>
	public virtual void OnInAppPurchaseDone(string msg) {
		OVS_PurchaseCPoint_SKT ovs = overlayDisplay.GetState(OverlayDisplay.OVS_PURCHASE) as OVS_PurchaseCPoint_SKT;
		if (null != ovs) ovs.OnInAppPurchaseDone(msg);
	}
	
	/// <summary>
	/// Calls a Java method on the current Android activity. The last two arguments name the object
	/// and the method for the reply, which match OnAlertDialogOK.
	/// </summary>
	public static void ShowAlertDialog(string title, string msg) {
		var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		var obj = jc.GetStatic<AndroidJavaObject>("currentActivity");
		if (null != obj) obj.Call("popupAlertDialog", new object[] {
			title, msg, "Scripts", "OnAlertDialogOK"
		});
		
	}
	
	public virtual void OnAlertDialogOK() {
		// A direct cast, so this throws if the purchase state is not an OVS_PurchaseCPoint.
		OVS_PurchaseCPoint ovs = (OVS_PurchaseCPoint)overlayDisplay.GetState(OverlayDisplay.OVS_PURCHASE);
		if (null != ovs) ovs.OnAlertDialogOK();
	}
	
	/// <summary>
	/// Same as ShowAlertDialog, but the reply goes to OnAlertDialogOK1, which does nothing.
	/// </summary>
	public static void ShowAlertDialog1(string title, string msg) {
		var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		var obj = jc.GetStatic<AndroidJavaObject>("currentActivity");
		if (null != obj) obj.Call("popupAlertDialog", new object[] {
			title, msg, "Scripts", "OnAlertDialogOK1"
		});
		
	}
	
	public virtual void OnAlertDialogOK1() {
	}
}
