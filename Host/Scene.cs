// The engine's part of starting the game: the scene, built in code in its plainest working form (the
// objects, names, components and inspector values that the game's code looks up or binds), in the
// scene's script execution order. Art, sound and fonts are the engine's blank placeholders.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host
{
	/// <summary>
	/// Builds the whole scene inside Load and keeps two handles the host reads afterwards:
	/// UIManager for the state print and the music AudioSource behind MusicPlaying.
	/// </summary>
	public static class Scene
	{
		/// <summary>
		/// Set during Load to the MyUIManager on the Scripts object; ScriptRunner.State reads the
		/// current menu from it, so it is null until the first Load.
		/// </summary>
		public static MyUIManager UIManager;
		/// <summary>
		/// The second AudioSource on Scripts, handed only to BGMManager as its audio object; sound
		/// effects go through a separate source, so this one's clip names only music.
		/// </summary>
		static AudioSource _bgm;

		/// <summary>The music track playing, or "none".</summary>
		public static string MusicPlaying()
		{
			// Gives none before any Load, while the source is stopped or when it holds no clip;
			// otherwise the name of the clip playing.
			return _bgm != null && _bgm.isPlaying && _bgm.clip != null ? _bgm.clip.name : "none";
		}

		/// <summary>Resets the engine, applies the settings, builds the scene and runs its first frame.</summary>
		public static void Load(Settings s)
		{
			// Comes before every setting and object below, so a second Load in the same process,
			// as ScriptRunner.Run with settings does, builds on a reset engine rather than on the
			// previous scene.
			Engine.Reset();
			// Names are matched ignoring case, so android or ANDROID both work; an unknown name
			// throws and Load stops before any object is built.
			Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), s.Platform, true);
			Application.systemLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), s.Language, true);
			// Only a non-empty path is applied.
			if (!string.IsNullOrEmpty(s.Prefs)) PlayerPrefs.FilePath = s.Prefs;
			// The same seed with the same script gives the same draws from UnityEngine.Random.
			UnityEngine.Random.InitState(s.Seed);
			NetworkGO.BillingHost = s.BillingHost;
			PhonePlugins.Reset();
			// Only OK in any case, such as ok, counts as accepting; Later or any other text leaves
			// AnswerOK false.
			iOSReviewPopup.AnswerOK = string.Equals(s.ReviewAnswer, "OK", StringComparison.OrdinalIgnoreCase);
			if (s.FbUser != null) FacebookAndroid.UserId = s.FbUser;
			// Null settings leave the Facebook values as they were; the friend list is split on
			// commas with empty pieces dropped, so a,,b, gives the two ids a and b.
			if (s.FbFriends != null) FacebookAndroid.FriendIds = new List<string>(s.FbFriends.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
			// Statics of the previous scene in this process; a fresh scene has no player yet.
			PlayerChar.instance = null;
			Facebook_IOS.OnDidNotLogIn();

			// Runs before every other Prefabs call in Load; Seal near the end follows the last of
			// them.
			Prefabs.Build();
			// Every object made through Obj is appended here in creation order, and the activation
			// loop near the end walks it in that order, which sets the order in which components
			// awake.
			List<GameObject> live = new List<GameObject>();
			Market market = (Market)Enum.Parse(typeof(Market), s.Market, true);
			// Read back from the language just applied, so a Korean language setting is what marks
			// the Korean version for MyUIManager.
			bool korea = Application.systemLanguage == SystemLanguage.Korean;

			// Camera (GameCamera follows the player; 7.5 units span the screen width, as InGameGUI reads).
			GameObject camObj = Obj("Main Camera", null, live);
			// Camera.main finds the camera by this tag; ScriptRunner.State and PackedSprite both
			// reach the camera that way.
			camObj.tag = "MainCamera";
			Camera cam = camObj.AddComponent<Camera>();
			// Half the view height: 2.5 gives a view 5 units tall, which on a 3:2 screen such as
			// the 480x320 layout is 7.5 units wide.
			cam.orthographicSize = 2.5f;
			camObj.transform.position = new Vector3(0, 2f, -10f);
			camObj.AddComponent<GameCamera>();

			GameObject guiBackground = Obj("GUIBackground", null, live);
			guiBackground.AddComponent<GUIBackground>();

			GameObject ground = Obj("Ground", null, live);
			BoxCollider groundBox = ground.AddComponent<BoxCollider>();
			// With the centre half a unit down and a height of 1, the collider's top face lies at
			// y = 0, 400 units long in x and 4 deep in z.
			groundBox.center = new Vector3(0, -0.5f, 0);
			groundBox.size = new Vector3(400, 1, 4);
			ground.AddComponent<Ground>();

			GameObject doorObj = Obj("Door", null, live);
			// StageMinX + 1.5 is also constants.stageCharMinX below, so the door sits at the
			// leftmost point a character is kept to.
			doorObj.transform.position = new Vector3(Prefabs.StageMinX + 1.5f, 0, 1f);
			GameObject doorMesh = Obj("DoorMesh", doorObj, live);
			Prefabs.AddRenderer(doorMesh);
			// The open and close clips go on the child mesh, not on the Door object itself.
			Prefabs.Clips(doorMesh, "Open", "Close");
			Door door = doorObj.AddComponent<Door>();

			GUISkin skin = new GUISkin();
			// One skin with two empty custom styles is shared by the text box and the overlay.
			skin.customStyles = new GUIStyle[] { new GUIStyle(), new GUIStyle() };

			GameObject textBoxObj = Obj("TextBox", null, live);
			TextBox textBox = textBoxObj.AddComponent<TextBox>();
			textBox.guiSkin = skin;
			textBox.arrowUpTexture = Tex("Texture/ArrowUp");
			textBox.arrowDownTexture = Tex("Texture/ArrowDown");
			textBox.yesButtonTexture = Tex("Texture/Yes");
			textBox.noButtonTexture = Tex("Texture/No");
			// The text box and the overlay each get an AudioSource on their own object, apart from
			// the shared effects source on Scripts.
			textBox.audioObj = textBoxObj.AddComponent<AudioSource>();
			textBox.buttonSound = Prefabs.Clip("Sound/Button");
			textBox.soundOnShow = Prefabs.Clip("Sound/TextBox");

			GameObject overlayObj = Obj("OverlayDisplay", null, live);
			OverlayDisplay overlay = overlayObj.AddComponent<OverlayDisplay>();
			overlay.guiSkin = skin;
			overlay.titleTexture = Tex("Texture/Title");
			overlay.saveSlotTexture = Tex("Texture/SaveSlot");
			overlay.selectSlotTexture = Tex("Texture/SelectSlot");
			overlay.selectCharTexture = Tex("Texture/SelectChar");
			overlay.charWarriorTexture = Tex("Texture/CharWarrior");
			overlay.charVampireTexture = Tex("Texture/CharVampire");
			overlay.backgroundTexture = Tex("Texture/Background");
			overlay.backButtonTexture = Tex("Texture/BackButton");
			overlay.premiumShopTitleTexture = Tex("Texture/PremiumShopTitle");
			overlay.premiumIconTexture = Tex("Texture/PremiumIcon");
			overlay.cpointTexture = Tex("Texture/CPoint");
			overlay.loadingTexture = Tex("Texture/Loading");
			overlay.difficultyTitleTexture = Tex("Texture/DifficultyTitle");
			overlay.creditTexture = Tex("Texture/Credit");
			overlay.yesButtonTexture = Tex("Texture/Yes");
			overlay.noButtonTexture = Tex("Texture/No");
			overlay.audioObj = overlayObj.AddComponent<AudioSource>();
			overlay.buttonSound = Prefabs.Clip("Sound/Button");

			// HUD texts (hidden until a game starts).
			List<GameObject> hidden = new List<GameObject>();
			// GUIText positions are viewport fractions, so 0.8, 0.95 is four fifths across and
			// near the top edge.
			GUIText moneyText = HudText("MoneyText", new Vector3(0.8f, 0.95f, 0), live, hidden);
			GUIText killText = HudText("KillCountText", new Vector3(0.8f, 0.88f, 0), live, hidden);
			GUIText stageText = HudText("StageNumText", new Vector3(0.5f, 0.95f, 0), live, hidden);

			// Blitz mode objects ride on the camera: the clock, the gem board, the inventory limit, the
			// result board and the combo counter.
			GameObject blitz = Obj("BlitzObjects", camObj, live);
			// Parented to the camera with local z = 1, the group sits one unit in front of it and
			// follows it as it moves.
			blitz.transform.localPosition = new Vector3(0, 0, 1);
			hidden.Add(blitz);
			GameObject blitzTime = Obj("BlitzTime", blitz, live);
			TextMesh timeText = Mesh(blitzTime, "");
			GameObject gemBoard = Obj("GemBoard", blitz, live);
			GameObjAnimator1[] gemIcons = new GameObjAnimator1[Prefabs.GemTypes];
			TextMesh[] gemCounts = new TextMesh[Prefabs.GemTypes];
			for (int i = 0; i < Prefabs.GemTypes; i++)
			{
				GameObject gem = Obj("Gem" + i, gemBoard, live);
				// Gems are laid out 0.5 local units apart, so gem 3 sits at x = 1.5 on the board.
				gem.transform.localPosition = new Vector3(0.5f * i, 0, 0);
				GameObject icon = Obj("Icon", gem, live);
				Prefabs.AddRenderer(icon);
				// Each gem's animator drives only its icon child; the count text beside it starts
				// at 0.
				gemIcons[i] = gem.AddComponent<GameObjAnimator1>();
				gemIcons[i].animators = new GameObject[] { icon };
				gemCounts[i] = Mesh(Obj("Count", gem, live), "0");
			}
			TextMesh invenLimit = Mesh(Obj("InvenLimit", blitz, live), "0");

			GameObject result = Obj("BlitzResult", camObj, live);
			result.transform.localPosition = new Vector3(0, 0, 1);
			hidden.Add(result);
			GameObject resultBoard = Obj("Board", result, live);
			// The animator sits on BlitzResult and animates its Board child, which holds every
			// result count and the score.
			GameObjAnimator1 resultAnim = result.AddComponent<GameObjAnimator1>();
			resultAnim.animators = new GameObject[] { resultBoard };
			TextMesh[] resultGems = new TextMesh[Prefabs.GemTypes];
			for (int i = 0; i < Prefabs.GemTypes; i++)
				resultGems[i] = Mesh(Obj("ResultGem" + i, resultBoard, live), "0");
			TextMesh resultScore = Mesh(Obj("ResultScore", resultBoard, live), "0");

			GameObject combo = Obj("Combo", camObj, live);
			// Left of and above the camera's centre, one unit in front of it.
			combo.transform.localPosition = new Vector3(-2.5f, 1.2f, 1);
			hidden.Add(combo);
			GameObject comboAnimObj = Obj("ComboAnim", combo, live);
			GameObjAnimator1 comboAnim = combo.AddComponent<GameObjAnimator1>();
			comboAnim.animators = new GameObject[] { comboAnimObj };
			PackedSprite comboReward = Obj("ComboReward", combo, live).AddComponent<PackedSprite>();
			comboReward.animations = new UVAnimation[4];
			// Names run ComboReward1 to ComboReward4 while PlayAnim takes a zero-based index, so
			// PlayAnim(0) shows ComboReward1 and an index of 4 or more changes nothing.
			for (int i = 0; i < 4; i++) { comboReward.animations[i] = new UVAnimation(); comboReward.animations[i].name = "ComboReward" + (i + 1); }
			TextMesh comboText = Mesh(Obj("ComboText", combo, live), "");

			// EZ GUI panels of the ranking screen.
			GameObject panels = Obj("EZGUI", null, live);
			// Its Awake records it as UIPanelManager.instance, which the host's press and screen
			// commands use.
			panels.AddComponent<UIPanelManager>();
			GameObject emptyPanel = Panel("EmptyPanel", panels, live);
			GameObject loadingPanel = Panel("LoadingPanel", panels, live);
			GameObject rankingPanel = Panel("RankingPanel", panels, live);
			GameObject errorPanel = Panel("ErrorMessagePanel", panels, live);
			// EmptyPanel alone stays on; BringIn finds panels by these object names among the
			// manager's children.
			hidden.Add(loadingPanel); hidden.Add(rankingPanel); hidden.Add(errorPanel);
			Mesh(Obj("Text", loadingPanel, live), "Loading...");
			Mesh(Obj("Text", errorPanel, live), "Failed to connect.");
			GameObject scrollObj = Obj("ScrollList", rankingPanel, live);
			// The list and the two texts below are handed to RankingData further down; list rows
			// are placed one local unit below another.
			UIScrollList scrollList = scrollObj.AddComponent<UIScrollList>();
			TextMesh latestScore = Mesh(Obj("LatestScore", rankingPanel, live), "");
			TextMesh refreshTime = Mesh(Obj("RefreshTime", rankingPanel, live), "");

			// The "Scripts" object: the managers, in the scene's execution order (Constants first,
			// GameManager last; the overlay and text box above have started before it).
			GameObject scripts = Obj("Scripts", null, live);
			Constants constants = scripts.AddComponent<Constants>();
			constants.version = "1.0";
			// Lite comes from GAME_LITE=1 or --lite=1; any other value gives the full version.
			constants.isLiteVersion = s.Lite;
			constants.marketType = market;
			// Strong enough that a knocked-back character lands within its damage time (0.5 s).
			constants.gravityVec = new Vector3(0, -30, 0);
			constants.stageMinX = Prefabs.StageMinX;
			constants.stageMaxX = Prefabs.StageMaxX;
			// Characters are held 1.5 units inside each end of the stage, and likewise inside the
			// shop bounds below.
			constants.stageCharMinX = Prefabs.StageMinX + 1.5f;
			constants.stageCharMaxX = Prefabs.StageMaxX - 1.5f;
			constants.shopMinX = Prefabs.ShopMinX;
			constants.shopMaxX = Prefabs.ShopMaxX;
			constants.shopCharMinX = Prefabs.ShopMinX + 1.5f;
			constants.shopCharMaxX = Prefabs.ShopMaxX - 1.5f;
			constants.bloodEffectPrefab = Prefabs.Effect("BloodEffect", 0.5f);
			constants.bloodEffectPrefab1 = Prefabs.Effect("BloodEffect1", 0.8f);
			constants.bloodEffectGreenPrefab = Prefabs.Effect("BloodEffectGreen", 0.5f);
			constants.attackNotAvailSound = Prefabs.Clip("Sound/AttackNotAvailable");
			constants.vampirismBloodPrefab = Prefabs.VampirismBlood();
			constants.sceneChangeEffectPrefab = Prefabs.Effect("SceneChangeEffect", 1f);
			constants.lightningEffectPrefab = Prefabs.Effect("LightningEffect", 1f);
			constants.lightningEffectOffset = new Vector3(0, 1, -0.5f);
			constants.gemPoints = new int[] { 10, 30, 50, 100 };
			constants.blitzmodeTimeLimit = 180;   // "Challenge Start\nTime : 3 min"
			scripts.AddComponent<Option>();
			scripts.AddComponent<SaveData>();
			// The first AudioSource added here is the shared effects source for input, UI and game
			// manager; the second, kept in _bgm, plays only music.
			AudioSource sfx = scripts.AddComponent<AudioSource>();
			_bgm = scripts.AddComponent<AudioSource>();

			_SpriteUI spriteUI = scripts.AddComponent<_SpriteUI>();
			InputManager input = scripts.AddComponent<InputManager>();
			input.audioObj = sfx;
			input.criticalHitSound = Prefabs.Clip("Sound/CriticalHit");
			input.textBox = textBox;
			MyUIManager ui = scripts.AddComponent<MyUIManager>();
			UIManager = ui;
			ui._version = constants.version;
			ui._isKoreaVersion = korea;
			ui._blitzTimeObj = blitzTime;
			ui._blitzGemboardObj = gemBoard;
			ui._spriteUI = spriteUI;
			ui._audioObj = sfx;
			ui._buttonSound = Prefabs.Clip("Sound/Button");
			ui._overlayDisplayObj = overlayObj;
			ui._guiBackgroundObj = guiBackground;

			BGMManager bgm = scripts.AddComponent<BGMManager>();
			bgm.audioObj = _bgm;
			bgm.bgmArray = new AudioClip[] { Prefabs.Clip("BGM/Track1"), Prefabs.Clip("BGM/Track2"), Prefabs.Clip("BGM/Track3"), Prefabs.Clip("BGM/Track4") };
			bgm.bgmOnStageClear = Prefabs.Clip("BGM/StageClear");
			bgm.bgmOnDeath = Prefabs.Clip("BGM/Death");

			ItemManager items = scripts.AddComponent<ItemManager>();
			items.coinPrefab = Prefabs.Item<CoinItem>("CoinItem");
			items.healingItemPrefab = Prefabs.Item<HealingItem>("HealingItem");
			// Values are set on the prefab object Prefabs.Item returned, before Seal and before
			// any drop is made from it.
			items.healingItemPrefab.GetComponent<HealingItem>().healAmount = 20;
			items.powerupItemPrefab = Prefabs.Item<PowerUpItem>("PowerUpItem");
			PowerUpItem power = items.powerupItemPrefab.GetComponent<PowerUpItem>();
			power.powerUpValue = 2; power.duration = 10; power.scaleUp = 1.2f;
			items.armorupItemPrefab = Prefabs.Item<ArmorUpItem>("ArmorUpItem");
			ArmorUpItem armor = items.armorupItemPrefab.GetComponent<ArmorUpItem>();
			armor.armorUpValue = 5; armor.duration = 10; armor.destColor = new Color(0.5f, 0.5f, 1f);
			items.speedupItemPrefab = Prefabs.Item<SpeedUpItem>("SpeedUpItem");
			SpeedUpItem speed = items.speedupItemPrefab.GetComponent<SpeedUpItem>();
			speed.speedUpValue = 1.5f; speed.duration = 10;
			items.keyItemPrefab = Prefabs.Item<KeyItem>("KeyItem");
			items.gemItemPrefabs = new GameObject[Prefabs.GemTypes];
			for (int i = 0; i < Prefabs.GemTypes; i++) items.gemItemPrefabs[i] = Prefabs.Item<GemItem>("GemItem" + i);
			items.stageClearItemPrefab = Prefabs.Item<StageClearItem>("StageClearItem");
			items.stageClearItemDropRate = 10;
			// Three rates that add up to 100.
			items.gemItemDropCountRate = new int[] { 60, 30, 10 };

			scripts.AddComponent<EnemyManager>();

			Shop shop = scripts.AddComponent<Shop>();
			shop.shopItemPrefabSets = new Shop.ItemSet[2];
			// Two item sets, filled from Prefabs.ShopItems index 0 and 1 in turn.
			for (int c = 0; c < 2; c++) { shop.shopItemPrefabSets[c] = new Shop.ItemSet(); shop.shopItemPrefabSets[c].items = Prefabs.ShopItems[c].ToArray(); }
			shop.productIconPrefab = Prefabs.ProductIcon("ProductIcon", "Sold Out");
			shop.premiumIconPrefab = Prefabs.ProductIcon("PremiumIcon", "Sold Out");
			shop.textBoxGameObj = textBoxObj;
			shop.healIconIndex = new Vector2(7, 3);
			shop.healSellCount = 3;
			// Three heart prices to match a heartSellCount of 3.
			shop.heartPrice = new int[] { 500, 1000, 2000 };
			shop.heartSellCount = 3;
			shop.buySound = Prefabs.Clip("Sound/Buy");
			shop.cantBuySound = Prefabs.Clip("Sound/CantBuy");
			shop.healSound = Prefabs.Clip("Sound/Heal");

			// NetworkGO.BillingHost was set from the settings at the start of Load, before this
			// component exists.
			scripts.AddComponent<NetworkGO>();
			// Not on "Scripts": MyUIManager deactivates its own object while the ranking screen is up,
			// and the ranking data must keep running then.
			RankingData ranking = Obj("Ranking", null, live).AddComponent<RankingData>();
			ranking._rankingItemPrefab = Prefabs.RankingItem();
			ranking._rankingScrollList = scrollList;
			ranking._lastestScoreTextMesh = latestScore;
			ranking._rankRefreshTextMesh = refreshTime;
			ranking._rankingDispatchIP = s.RankingHost;
			ranking._rankingDispatchPort = s.RankingPort;
			// Buttons name their handler methods as strings; UIButton.Press finds a parameterless
			// instance method of that name on EZGUIEventHandler, public or not, and only logs a
			// warning when the name matches none.
			EZGUIEventHandler ezgui = scripts.AddComponent<EZGUIEventHandler>();
			ezgui._myUIManager = ui;
			Button(loadingPanel, "BackButton", ezgui, "LoadingPanel_OnBackButtonTab", live);
			Button(rankingPanel, "BackButton", ezgui, "RankingPanel_OnBackButtonTab", live);
			Button(rankingPanel, "RefreshButton", ezgui, "RankingPanel_OnRefreshButtonTab", live);
			Button(rankingPanel, "ChallengeButton", ezgui, "RankingPanel_OnChallengeButtonTab", live);
			// The error panel's back button calls the same handler as the ranking panel's.
			Button(errorPanel, "BackButton", ezgui, "RankingPanel_OnBackButtonTab", live);
			scripts.AddComponent<iOSMessageHandler>().myUIManager = ui;
			scripts.AddComponent<IABEventHandler>();
			scripts.AddComponent<iOSStoreKitEventHandler>();

			GameManager gm = scripts.AddComponent<GameManager>();
			gm.inputManager = input;
			gm.bgmManager = bgm;
			gm.overlayDisplay = overlay;
			gm.uiTexture = new Texture2D(1024, 1024);
			gm.doorClass = door;
			gm.moneyTextObj = moneyText;
			gm.killCountText = killText;
			gm.stageNumText = stageText;
			gm.stageScenePrefab = Prefabs.TextEffect();
			gm.diedScenePrefab = Prefabs.DiedScene();
			// Single text meshes are wrapped in one-element arrays because these fields take
			// arrays.
			gm.timeTexts = new TextMesh[] { timeText };
			gm.textBoxGameObj = textBoxObj;
			gm.invenLimitTexts = new TextMesh[] { invenLimit };
			gm.blitzObjects = blitz;
			gm.blitzGemIcons = gemIcons;
			gm.blitzGemCounts = gemCounts;
			gm.blitzResultObjects = result;
			gm.blitzResultAnim = new GameObjAnimator1[] { resultAnim };
			gm.blitzResultGemCounts = resultGems;
			gm.blitzResultScore = new TextMesh[] { resultScore };
			gm.comboObjects = combo;
			gm.comboAnimator = comboAnim;
			gm.comboReward = comboReward;
			gm.comboTexts = new TextMesh[] { comboText };
			gm.audioObj = sfx;
			gm.countingSound = Prefabs.Clip("Sound/Counting");

			// Follows the last Prefabs call of Load.
			Prefabs.Seal();
			// Awake in this order, then the objects that start hidden are put away before the first frame.
			foreach (GameObject go in live) go.active = true;
			// SetActiveRecursively also switches off children, so hiding BlitzObjects takes
			// BlitzTime, the gem board and every gem with it.
			foreach (GameObject go in hidden) go.SetActiveRecursively(false);
			// One frame runs inside Load, so the first script command already finds the scene past
			// its first update.
			Engine.Step();
		}

		/// <summary>
		/// Loads the path as a Texture2D and hands it back as a plain Texture, as the inspector
		/// fields take.
		/// </summary>
		static Texture Tex(string path) { return (Texture)Resources.Load(path, typeof(Texture2D)); }

		/// <summary>A scene object, built inactive so its inspector values are set before Awake.</summary>
		static GameObject Obj(string name, GameObject parent, List<GameObject> live)
		{
			GameObject go = new GameObject(name);
			// If this came after AddComponent, Awake would run with the fields still unset.
			go.active = false;
			if (parent != null) go.transform.parent = parent.transform;
			// Every object, children included, goes into live, so nested objects such as the gem
			// icons are activated too.
			live.Add(go);
			return go;
		}

		static TextMesh Mesh(GameObject go, string text)
		{
			TextMesh tm = go.AddComponent<TextMesh>();
			tm.text = text;
			return tm;
		}

		static GUIText HudText(string name, Vector3 viewportPos, List<GameObject> live, List<GameObject> hidden)
		{
			GameObject go = Obj(name, null, live);
			// Read as a viewport point, x and y from 0 to 1, since GUIText places itself by its
			// transform that way.
			go.transform.position = viewportPos;
			hidden.Add(go);
			GUIText t = go.AddComponent<GUIText>();
			t.text = "";
			return t;
		}

		static GameObject Panel(string name, GameObject manager, List<GameObject> live)
		{
			// The panel object carries the UIPanel component that BringIn searches for.
			GameObject go = Obj(name, manager, live);
			go.AddComponent<UIPanel>();
			return go;
		}

		/// <summary>A panel button wired to a method of the handler.</summary>
		static void Button(GameObject panel, string name, MonoBehaviour target, string method, List<GameObject> live)
		{
			UIButton b = Obj(name, panel, live).AddComponent<UIButton>();
			// The method is looked up by name only when the button is pressed, so a misspelt name
			// shows up then as a logged warning.
			b.scriptWithMethodToInvoke = target;
			b.methodToInvoke = method;
		}
	}
}
