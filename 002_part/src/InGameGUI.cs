/*
 * Draws the in-game HUD and routes its touch input. The HUD holds ten-heart HP display with a
 * partial heart, four attack buttons whose dark overlay shrinks as their cooldown runs, movement,
 * inventory and shop buttons, a key icon, and two short text effects that animate over two
 * seconds. The Inventory class drives a nine-slot weapon grid with drag feedback and menu/back
 * buttons. InGameGUI.Init creates every sprite through the UI manager and must run before Show,
 * SetHP or Update. SetMaxHP fixes how many hearts SetHP may paint. While the inventory is open,
 * input is forwarded to it, and attack buttons then act as targets for the selected weapon.
 */
using UnityEngine;
using Definitions;



public class InGameGUI : GUIScene {
	public	Inventory		inventory { get {return _inventory;} }

	public	static float	heartSize = 24.0f;
	public static int		weaponIconSize = 64;
	/// <summary>
	/// Inventory.Init stamps each slot button's userData with this value plus the slot index, and
	/// OnMouseDown subtracts it back. Other sprites' userData must stay below it or they would be
	/// read as slots.
	/// </summary>
	public static int		invenButtonID_Start = 100; // 인벤토리 버튼들의 ID 시작값

	private _Sprite			_itemEffect;
	private _Sprite			_criticalEffect;
	private _Sprite			_invenButton;
	private _Sprite			_leftButton, _rightButton;
	private _Sprite			_keyIcon;
	private _Sprite			_paidShopButton;
	/// <summary>
	/// Each heart stands for 10 HP (SetMaxHP and SetHP multiply by 0.1), so ten sprites cover HP up
	/// to 100.
	/// </summary>
	private _Sprite[]		_hearts = new _Sprite[10];
	/// <summary>
	/// Overlay that draws the red fraction of one heart on top of a gray heart when HP is not a
	/// multiple of 10.
	/// </summary>
	private _Sprite			_heart1;
	/// <summary>
	/// Set by SetMaxHP and used by SetHP as the end of the gray-heart range and by Show to decide
	/// which hearts appear.
	/// </summary>
	private int				_visibleHeartCount = 0;
	/// <summary>
	/// Last value passed to SetHP, replayed by Show so the hearts are correct after the HUD is
	/// hidden and shown again.
	/// </summary>
	private float			_HP = 0;

	private AttackButtonInfo[] _attackButtons = new AttackButtonInfo[4];
	private Inventory		_inventory = new Inventory();

	/// <summary>
	/// A start time of zero marks the effect as inactive; Update only animates an effect while its
	/// start time is non-zero.
	/// </summary>
	private float			_itemEffectStartTime = 0.0f;
	private float			_criticalEffectStartTime = 0.0f;
	/// <summary>
	/// World-space x of the critical hit; Update turns it into a screen x relative to the camera on
	/// every frame.
	/// </summary>
	private	float			_criticalEffectPosX = 0.0f;
	private Transform		_playerCharTM;
	private Transform		_cameraTM;

	/// <summary>
	/// Pixel regions of the four item texts in the atlas. Init converts them to UV rects once so
	/// ShowItemEffectText only swaps UVs.
	/// </summary>
	protected Rect[]		itemEffectSrcRects = {
								new Rect (512.0f, 736.0f, 128.0f, 32.0f),
								new Rect (512.0f, 768.0f, 128.0f, 32.0f),
								new Rect (512.0f, 800.0f, 128.0f, 32.0f),
								new Rect (512.0f, 832.0f, 128.0f, 32.0f)};
	protected Rect[]		itemEffectUVRects = new Rect[4];
	protected Rect			itemEffectRect = new Rect (0.0f, 0.0f, 0.0f, 0.0f);

	protected Vector2		itemEffectSize = new Vector2 (100.0f, 25.0f);

	protected Rect			criticalEffectSrcRect = new Rect (512.0f, 886.0f, 192.0f, 48.0f);
	protected Rect			criticalEffectRect = new Rect (0.0f, 0.0f, 150.0f, 37.0f);

	protected Rect			invenButtonSrcRect = new Rect (0.0f, 512.0f, 425.0f, 182.0f);
	protected Rect			invenButtonRect = new Rect (0.0f, 0.0f, 210.0f, 90.0f);

	protected Rect			rightButtonSrcRect = new Rect (284.0f, 110.0f, 110.0f, 110.0f);
	protected Rect			rightButtonDownSrcRect = new Rect (394.0f, 110.0f, 110.0f, 110.0f);
	protected Rect			rightButtonRect = new Rect (90.0f, 260.0f, 60.0f, 60.0f);

	/// <summary>
	/// Covers the same pixels as the right button (284 to 394) but starts at the right edge with a
	/// negative width.
	/// </summary>
	protected Rect			leftButtonSrcRect = new Rect (394.0f, 110.0f, -110.0f, 110.0f);
	protected Rect			leftButtonDownSrcRect = new Rect (504.0f, 110.0f, -110.0f, 110.0f);
	protected Rect			leftButtonRect = new Rect (10.0f, 260.0f, 60.0f, 60.0f);

	protected Rect			keyIconSrcRect = new Rect (322.0f, 256.0f, 62.0f, 116.0f);
	protected Rect			keyIconRect = new Rect (250.0f, 0.0f, 30.0f, 58.0f);

	protected Rect			paidShopButtonSrcRect = new Rect (912.0f, 1023.0f, 112.0f, 80.0f);
	protected Rect			paidShopButtonDownSrcRect = new Rect (912.0f, 1023.0f, 114.0f, 82.0f);
	protected Rect			paidShopButtonRect = new Rect (300.0f, 0.0f, 90.0f, 64.0f);

	protected Rect			attackButtonSrcRect = new Rect (0.0f, 80.0f, 80.0f, 80.0f);
	protected Rect			attackButtonDownSrcRect = new Rect (0.0f, 160.0f, 80.0f, 80.0f);

	/// <summary>
	/// Slot 0 is the rightmost button; each following slot sits 70 pixels further left.
	/// </summary>
	protected Rect[]		attackButtonsRect = {
								new Rect (415.0f, 260.0f, 60.0f, 60.0f),
								new Rect (345.0f, 260.0f, 60.0f, 60.0f),
								new Rect (275.0f, 260.0f, 60.0f, 60.0f),
								new Rect (205.0f, 260.0f, 60.0f, 60.0f) };

	protected Rect			defaultWeaponIcon = new Rect (512.0f, 64.0f, 64.0f, 64.0f);

	protected Rect			heartGraySrcRect = new Rect (432.0f, 345.0f, 56.0f, 56.0f);
	protected Rect			heartRedSrcRect = new Rect (432.0f, 416.0f, 56.0f, 56.0f);
	protected Vector2		heartPos = new Vector2 (80.0f, 20.0f);

	public void ShowKeyIcon (bool bShow) {
		_spriteUI.SetHidden (_keyIcon, !bShow);
	}

	/// <summary>
	/// Lays hearts out in rows of five starting at heartPos, stopping at the first null entry.
	/// After index 4 it returns to the base x and drops by heartSize minus 2. With heartSize 24,
	/// the second row sits at y 20 - 22 = -2.
	/// </summary>
	private void AdjustHeartPosition () {
		Vector2		basePos = heartPos;

		Vector2	curPos = basePos;
		int	index = 0;
		foreach (_Sprite spr in _hearts) {
			if (spr == null)
				break;

			_spriteUI.SetSpritePosition (spr, curPos);
			curPos.x += heartSize;
			if (index == 4) {
				curPos.x = basePos.x;
				curPos.y -= (heartSize - 2.0f);
			}

			++index;
		}
	}

	/// <summary>
	/// Tablet layouts replace the rects before any sprite is created, so the overrides must come
	/// first. heartSize is static, so the tablet value also applies to every later use of it.
	/// </summary>
	public override void Init () {
		if (_myUIManager.IsTablet) {
			leftButtonRect = new Rect (0.0f, 240.0f, 50.0f, 50.0f);
			rightButtonRect = new Rect (50.0f, 240.0f, 50.0f, 50.0f);
			invenButtonRect = new Rect (0.0f, 10.0f, 140.0f, 60.0f);
			heartPos = new Vector2 (55.0f, 20.0f);
			heartSize = 18.0f;
			attackButtonsRect = new Rect[4] {
				new Rect (440.0f, 230.0f, 40.0f, 40.0f),
				new Rect (420.0f, 270.0f, 40.0f, 40.0f),
				new Rect (400.0f, 230.0f, 40.0f, 40.0f),
				new Rect (380.0f, 270.0f, 40.0f, 40.0f) };
		}

		// 아이템 이펙트 텍스트
		_itemEffect = _myUIManager.AddElement(itemEffectSrcRects[0], criticalEffectRect, 10.0f);
		// The item text starts hidden; ShowItemEffectText reveals it and Update hides it when its
		// two seconds end.
		_spriteUI.SetHidden(_itemEffect, true);
		// Precomputes UV rects for all four texts, matching the four entries of
		// itemEffectSrcRects.
		for (int i=0; i<4; ++i) {
			Rect srcRect = itemEffectSrcRects[i];
			Vector2	lowerLeftUV = _spriteUI.PixelCoordToUVCoord ((int)srcRect.x, (int)srcRect.y);
			Vector2 uvDimensions = _spriteUI.PixelSpaceToUVSpace ((int)srcRect.width, (int)srcRect.height);
			Rect uvRect = new Rect (lowerLeftUV.x, lowerLeftUV.y, uvDimensions.x, uvDimensions.y);
			itemEffectUVRects[i] = uvRect;
		}

		// 크리티컬 이펙트 텍스트
		_criticalEffect = _myUIManager.AddElement(criticalEffectSrcRect, itemEffectRect, 10.0f);
		_spriteUI.SetHidden (_criticalEffect, true);

		_invenButton = _myUIManager.AddButton (invenButtonSrcRect, invenButtonRect, 10.0f);
		_leftButton = _myUIManager.AddButton1 (leftButtonSrcRect, leftButtonDownSrcRect, leftButtonRect, 10.0f);
		_rightButton = _myUIManager.AddButton1 (rightButtonSrcRect, rightButtonDownSrcRect, rightButtonRect, 10.0f);
		_keyIcon = _myUIManager.AddElement (keyIconSrcRect, keyIconRect, 10.0f);
		_spriteUI.SetHidden (_keyIcon, true);
		_paidShopButton = _myUIManager.AddButton1 (paidShopButtonSrcRect, paidShopButtonDownSrcRect, paidShopButtonRect, 10.0f);

		// 攻撃ボタン
		for (int i=0; i<4; ++i) {
			// Each slot stacks three sprites at the same rect: the button, the weapon icon, and a
			// black copy of the icon. The black copy stays hidden until UpdateCooltime uses it as
			// the cooldown overlay.
			AttackButtonInfo info = _attackButtons[i] = new AttackButtonInfo ();
			info.baseButton = _myUIManager.AddButton1 (attackButtonSrcRect, attackButtonDownSrcRect, attackButtonsRect[i], 10.0f);
			info.weaponIcon = _myUIManager.AddElement (defaultWeaponIcon, attackButtonsRect[i], 10.0f);
			info.weaponIcon_Black = _myUIManager.AddElement (defaultWeaponIcon, attackButtonsRect[i], 10.0f);
			info.weaponIcon_Black.SetColor (Color.black);
			_spriteUI.SetHidden (info.weaponIcon_Black, true);
		}

		// HP
		Rect baseRect = new Rect (heartPos.x, heartPos.y, heartSize, heartSize);
		// These start positions are only provisional: Show calls AdjustHeartPosition, which lays
		// every heart out again from heartPos.
		for (int i=0; i<10; ++i) {
			_hearts[i] = _myUIManager.AddElement (heartRedSrcRect, baseRect, 10.0f);
			baseRect.x += heartSize;
			if (i == 4) {
				baseRect.x = 80.0f;
				baseRect.y = 0.0f;
			}
		}

		// Created wherever the loop left baseRect; SetHP moves and resizes it before it is ever
		// shown.
		_heart1 = _myUIManager.AddElement (heartRedSrcRect, baseRect, 10.0f);
		_spriteUI.SetHidden (_heart1, true);

		// インベントリー
		_inventory.Init (_myUIManager, _spriteUI, 5.0f);

		// Leaves the whole HUD and the inventory hidden until the caller shows it.
		Show (false);
	}

	public override void Show (bool bShow) {
		bool	bHidden = !bShow;
		// In PVP mode the key icon and the paid shop button stay hidden even when the HUD is
		// shown.
		bool	bIsGamePVP = (GameModeID.PVP == _myUIManager.GameModeID);

		if (bShow) {
			_spriteUI.SetHidden (_invenButton, bHidden);
			AdjustHeartPosition ();
		}
		else {
			_spriteUI.SetHidden (_invenButton, bHidden);
		}

		_spriteUI.SetHidden (_leftButton, bHidden);
		_spriteUI.SetHidden (_rightButton, bHidden);
		if (bIsGamePVP) {
			_spriteUI.SetHidden (_keyIcon, true);
			_spriteUI.SetHidden (_paidShopButton, true);
		} else {
			_spriteUI.SetHidden (_keyIcon, bHidden);
			_spriteUI.SetHidden (_paidShopButton, bHidden);
		}

		for (int i=0; i<4; ++i) {
			_spriteUI.SetHidden (_attackButtons[i].baseButton, bHidden);
			_spriteUI.SetHidden (_attackButtons[i].weaponIcon, bHidden);
			// The black overlays are only forced hidden here. When showing, UpdateCooltime decides
			// whether they appear, based on the running cooldown.
			if (bHidden)
				_spriteUI.SetHidden (_attackButtons[i].weaponIcon_Black, true);
		}

		// Only the hearts of the max HP show, and the partial heart as the last HP set it.
		for (int i=0; i<10; ++i)
			_spriteUI.SetHidden (_hearts[i], bHidden || i >= _visibleHeartCount);
		// Always hidden first; SetHP then shows it again only if the stored HP has a fraction of a
		// heart.
		_spriteUI.SetHidden (_heart1, true);
		if (bShow) SetHP (_HP);

		// Hiding the HUD also closes the inventory, which clears its selection and drag icon.
		if (bHidden) {
			_spriteUI.SetHidden (_itemEffect, true);
			_spriteUI.SetHidden (_criticalEffect, true);
			_inventory.Show (false);
		}
	}

	public void ActiveInvenButton (bool active) {
		// Leaves the button untouched if the sprite has no button state behind it.
		_SpriteButton	button = _spriteUI.GetSpriteButton (_invenButton);
		if (button == null)
			return;

		button.active = active;
	}

	public	void SetMaxHP (float maxHP) {
		// Truncates toward zero: maxHP 35 gives 3 hearts and 109 gives 10. Only ten heart sprites
		// exist, so heartNum must not exceed 10.
		int	heartNum = (int)(maxHP * 0.1f);

		for (int i=0; i<heartNum; ++i)
			_spriteUI.SetHidden (_hearts[i], false);
		for (int i=heartNum; i<10; ++i)
			_spriteUI.SetHidden (_hearts[i], true);

		_visibleHeartCount = heartNum;
	}

	public void SetHP (float HP) {
		_HP = HP;
		// Example with HP 35 and heartSize 24: heartNum 3.5, so hearts 0 to 2 turn red and hearts
		// 3 up to _visibleHeartCount - 1 turn gray. Only the UV origin is swapped; the size is
		// shared by both heart images.
		float	heartNum = HP * 0.1f;
		int	completeHeartNum = (int)heartNum;
		for (int i=0; i<completeHeartNum; ++i) {
			_hearts[i].lowerLeftUV = _spriteUI.PixelCoordToUVCoord ((int)heartRedSrcRect.x, (int)heartRedSrcRect.y);
		}
		for (int i=completeHeartNum; i<_visibleHeartCount; ++i) {
			_hearts[i].lowerLeftUV = _spriteUI.PixelCoordToUVCoord ((int)heartGraySrcRect.x, (int)heartGraySrcRect.y);
		}

		// When a fraction remains, the overlay sits on heart completeHeartNum, so completeHeartNum
		// must be below 10. With ratio 0.5 it is 12 wide and moved 6 left of that heart's center,
		// so its left edge matches the heart's left edge. It samples 28 of the 56 atlas pixels.
		if (heartNum != (float)completeHeartNum) {
			// HP의 소숫점에 해당하는 칸을 출력
			_spriteUI.SetHidden (_heart1, false);
			float partialRatio = heartNum - (float)completeHeartNum;
			float partialWidth = heartSize * partialRatio;
			Vector3 pos = _hearts[completeHeartNum].client.transform.position;
			_heart1.client.transform.position = new Vector3 (pos.x - (heartSize - partialWidth) * 0.5f, pos.y, pos.z);
			_heart1.SetSizeXY (partialWidth, heartSize);
			_heart1.uvDimensions = _spriteUI.PixelSpaceToUVSpace ((int)(heartRedSrcRect.width*partialRatio), (int)heartRedSrcRect.height);
			_heart1.Transform ();
		} else {
			_spriteUI.SetHidden (_heart1, true);
		}

		// Applies the UV and position changes made above to the rendered sprites.
		_spriteUI.UpdatePositions ();
	}

	/// <summary>
	/// Hiding a slot also hides its cooldown overlay. Showing it does not, because UpdateCooltime
	/// restores the overlay on its own.
	/// </summary>
	public void HideWeaponIcon (int attackButtonIndex, bool bHide) {
		AttackButtonInfo	info = _attackButtons[attackButtonIndex];
		_spriteUI.SetHidden (info.baseButton, bHide);
		_spriteUI.SetHidden (info.weaponIcon, bHide);
		if (bHide)
			_spriteUI.SetHidden (info.weaponIcon_Black, true);
	}

	public	void SetWeaponIcon (int slotIndex, int iconIndexX, int iconIndexY) {
		// A negative column means the slot has no weapon, so the whole button is hidden.
		if (iconIndexX < 0) {
			HideWeaponIcon (slotIndex, true);
			return;
		}

		AttackButtonInfo	info = _attackButtons[slotIndex];
		if (info.baseButton.hidden)
			HideWeaponIcon (slotIndex, false);

		// Icons form a 64-pixel grid starting at pixel (512, 64). For example, column 1 and row 2
		// map to (576, 192), and (0, 0) is the default icon. The overlay receives the same origin
		// so it darkens the same picture.
		Vector2		lowerLeftUV = _spriteUI.PixelCoordToUVCoord (512 + weaponIconSize*iconIndexX, weaponIconSize + weaponIconSize*iconIndexY);
		info.weaponIcon.lowerLeftUV = lowerLeftUV;
		info.weaponIcon_Black.lowerLeftUV = lowerLeftUV;
	}

	public void RestartCooltime (int slotIndex, float cooltime) {
		AttackButtonInfo info = _attackButtons[slotIndex];
		// Resetting the counter below cooltime makes UpdateCooltime count it up again. A cooltime
		// of 0 leaves the counter equal to it, so no overlay appears.
		info.cooltime = cooltime;
		info.cooltimeCounter = 0.0f;
	}

	public	void ShowItemEffectText (int index) {

		_spriteUI.SetHidden (_itemEffect, false);
		Rect uvRect = itemEffectUVRects[index];
		_itemEffect.lowerLeftUV = new Vector2 (uvRect.x, uvRect.y);
		_itemEffect.uvDimensions = new Vector2 (uvRect.width, uvRect.height);

		// Caches the player and camera transforms, which Update reads each frame to place the text
		// above the player.
		_playerCharTM = _myUIManager.PlayerCharObj.transform;
		_cameraTM = Camera.main.transform;

		Transform tm = _itemEffect.client.transform;
		tm.position = new Vector3 (0.0f, 0.0f, tm.position.z);
		// Starts at zero size so nothing flashes at the old size before Update applies the real
		// size.
		_itemEffect.SetSizeXY (0.0f, 0.0f);
		_itemEffect.Transform ();

		_itemEffectStartTime = Time.time;
	}

	public	void ShowCriticalEffect (float posX) {
		_spriteUI.SetHidden (_criticalEffect, false);
		_criticalEffect.SetSizeXY (0.0f, 0.0f);
		_criticalEffect.Transform ();

		_cameraTM = Camera.main.transform;

		_criticalEffectStartTime = Time.time;
		_criticalEffectPosX = posX;
	}

	public override void Update() {
		// 공격버튼 쿨타임 그리기
		for (int i=0; i<4; ++i) {
			AttackButtonInfo	attackBtn = _attackButtons[i];

			attackBtn.UpdateCooltime (_spriteUI, attackButtonSrcRect, attackButtonsRect[i], weaponIconSize);
		}

		// 아이템 획득 이펙트
		if (_itemEffectStartTime != 0.0f) {
			// Elapsed seconds divided by 2, so the effect runs 0 to 1 over two seconds. The text
			// rises from y 0 to 50. During the last tenth it shrinks: at time 0.95 the ratio is (1
			// - 0.95) * 10 = 0.5.
			float time = (Time.time - _itemEffectStartTime) / 2.0f;
			if (time >= 1.0d) {
				_spriteUI.SetHidden (_itemEffect, true);
				_itemEffectStartTime = 0.0f;
			} else {
				float ratio = 1.0f;
				if (time >= 0.9f) {
					ratio = (1.0f - time) * 10.0f;
				}
				// The world x offset from the camera is scaled by Screen.width / 7.5. For example,
				// an offset of 1.5 on a 960-pixel screen gives 192.
				float px = Screen.width * (_playerCharTM.position.x - _cameraTM.position.x) / 7.5f;
				Transform tm = _itemEffect.client.transform;
				tm.position = new Vector3 (px, time * 50.0f, tm.position.z);
				_itemEffect.SetSizeXY (itemEffectSize.x * ratio, itemEffectSize.y * ratio);
				_itemEffect.Transform ();
			}
		}

		// 크리티컬 이펙트
		if (_criticalEffectStartTime != 0.0f) {
			float time = (Time.time - _criticalEffectStartTime) / 2.0f;
			if (time >= 1.0d)
			{
				_spriteUI.SetHidden (_criticalEffect, true);
				_criticalEffectStartTime = 0.0f;
			}
			else
			{
				float ratio = 1.0f;
				// Ratio by normalized time: it grows from 0 to 1 up to 0.02, then falls toward 0.2
				// by 0.04 (0.6 at 0.03), then jumps back to 1. It shrinks again after 0.9.
				if (time <= 0.02f)
					ratio = time * 50.0f;
				else if (time <= 0.04f)
					ratio = 1.0f - (time - 0.02f) / 0.025f;
				else if (time >= 0.9f)
					ratio = (1.0f - time) * 10.0f;

				float px = Screen.width * (_criticalEffectPosX - _cameraTM.position.x) / 7.5f;
				Transform tm = _criticalEffect.client.transform;
				tm.position = new Vector3 (px, 50.0f, tm.position.z);
				_criticalEffect.SetSizeXY (criticalEffectRect.width * ratio, criticalEffectRect.height * ratio);
				_criticalEffect.Transform ();
			}
		}
	}

	public override void OnInputDown (Vector2 pos) {
		
	}

	/// <summary>
	/// Forwarded only while the inventory is open, so a release with it closed does nothing here.
	/// </summary>
	public override void OnInputUp (Vector2 pos) {
		// 인벤토리 창이 열려있으면 인벤토리 UI가 이벤트 처리를 한다
		if (_inventory.IsShow())
			_inventory.OnInputUp ();
	}

	public override void OnInputMoved (Vector2 pos) {
		// 인벤토리 창이 열려있으면 인벤토리 UI가 이벤트 처리를 한다
		if (_inventory.IsShow())
			_inventory.OnInputMove (pos);
	}

	public override void OnMouseDown(_Sprite sprite, Vector2 pos) {
		// The inventory button toggles the inventory through a message to the game object. Other
		// sprites are only handled while the inventory is open.
		bool	bShowInventory = _inventory.IsShow ();

		if (sprite == _invenButton) {
			_gameObj.SendMessage ("OnInvenButtonDown");
			_myUIManager.PlayButtonSound ();
		} else if (bShowInventory) {
			// Slot Up
			if (sprite.userData >= invenButtonID_Start) {
				Vector3	pos3 = sprite.client.transform.position;
				// Turns the local press position into the position passed to the inventory as the
				// drag start. It uses the slot sprite's center minus half its size, with y
				// inverted.
				Vector2	absPos = new Vector2(pos3.x + pos.x-sprite.width*0.5f, pos3.y - pos.y+sprite.height*0.5f);
				_inventory.OnInputDown (sprite.userData - invenButtonID_Start, absPos);
			}

			// Menu, Back button
			_inventory.OnMouseDown (sprite, pos);
		}
	}

	public override void OnMouseUp(_Sprite sprite, Vector2 pos) {
		if (_inventory.IsShow()) {
			for (int i=0; i<4; ++i) {
				if (sprite == _attackButtons[i].baseButton) {
					// Releasing over an attack button while the inventory is open assigns the
					// selected slot's weapon. The slot and weapon indices travel packed in a
					// Vector2. Nothing is sent when no slot is selected.
					int weaponIndex = _inventory.GetSelectedWeaponIndex ();
					if (weaponIndex >= 0)
						_gameObj.SendMessage ("SetWeaponOfSlot", new Vector2 (i, weaponIndex));
				}
			}
		} else if (sprite == _paidShopButton) {
			_myUIManager.PlayButtonSound ();
			_myUIManager.ShowPremiumShop ();
		}
	}

	public override void OnMouseMoved (_Sprite sprite, Vector2 pos) {
		
	}
}

public class AttackButtonInfo
{
	public _Sprite		baseButton;
	public _Sprite		weaponIcon;
	public _Sprite		weaponIcon_Black;

	/// <summary>
	/// Counter equal to cooltime means idle. Both start at 1, so a new button shows no overlay
	/// until RestartCooltime.
	/// </summary>
	public float		cooltimeCounter = 1.0f;
	public float		cooltime = 1.0f;

	// Update is called once per frame
	public	void UpdateCooltime (_SpriteUI sprUI, Rect uvRect, Rect drawRect, int iconSize) {

		// Cooldown only advances while the button is visible, so a hidden slot's timer pauses.
		if (baseButton.hidden)
			return;

		if (cooltimeCounter != cooltime) {
			cooltimeCounter += Time.deltaTime;
			if (cooltimeCounter >= cooltime) {
				cooltimeCounter = cooltime;
				sprUI.SetHidden (weaponIcon_Black, true);
				weaponIcon.SetColor (Color.white);
			} else if (weaponIcon_Black.hidden) {
				sprUI.SetHidden (weaponIcon_Black, false);
				weaponIcon_Black.lowerLeftUV = weaponIcon.lowerLeftUV;
				weaponIcon.SetColor (new Color (0.8f, 0.8f, 0.8f));
			}
			// Example with cooltime 4 and counter 1: rest 0.75, so the overlay samples 48 of 64
			// icon pixels and is drawn 45 high in a 60 rect. Its center is moved down by (60 - 45)
			// * 0.5 = 7.5 from the button center.
			float ratio = cooltimeCounter / cooltime;
			float restRatio = 1.0f - ratio;
			weaponIcon_Black.uvDimensions = sprUI.PixelSpaceToUVSpace (iconSize, (int)((float)iconSize * restRatio));
			float	h = drawRect.height * restRatio;
			weaponIcon_Black.SetSizeXY (drawRect.width, h);

			Vector3	originPos = baseButton.client.transform.position;
			originPos.y -= (drawRect.height - h) * 0.5f;
			weaponIcon_Black.client.transform.position = originPos;

			weaponIcon_Black.Transform ();
		}
	}
}

/// <summary>
/// A slot whose iconIndexX is negative is treated as empty; Inventory.Show keeps its icon hidden.
/// </summary>
public class InventoryButton
{
	public _Sprite		baseButton;
	public _Sprite		weaponIcon;

	public int			iconIndexX;
	public int			iconIndexY;
}

public	class Inventory
{
	public Inventory () {
		
	}

	public void Init (MyUIManager myUIMgr, _SpriteUI spriteUI, float depth) {

		_spriteUI = spriteUI;
		_myUIMgr = myUIMgr;

		// Five slots go in the first row starting at x 40 and y 80. The other four start one
		// button further right (x 120) on the row below, 80 pixels lower.
		float	x = 30.0f + 10.0f;
		Rect baseRect = new Rect (x, 80.0f, buttonSize, buttonSize);
		for (int i=0; i<9; ++i) {
			InventoryButton info = new InventoryButton ();
			_invenButtons[i] = info;

			info.baseButton = myUIMgr.AddButton (baseButtonSrcRect, baseRect, depth);
			info.baseButton.userData = InGameGUI.invenButtonID_Start + i;
			info.weaponIcon = myUIMgr.AddElement (defaultWeaponIcon, baseRect, depth);

			info.iconIndexX = info.iconIndexY = -1;

			baseRect.x += buttonSize;
			if (i == 4) {
				baseRect.x = x + buttonSize;
				baseRect.y += buttonSize;
			}
		}

		_dragIcon = myUIMgr.AddElement (defaultWeaponIcon, baseRect, depth);
		_spriteUI.SetHidden (_dragIcon, true);
		_menuButton = myUIMgr.AddButton1 (menuButtonSrcRect, menuButtonDownSrcRect, menuButtonRect, depth);
		_spriteUI.SetHidden (_menuButton, true);
		_backButton = myUIMgr.AddButton1 (backButtonSrcRect, backButtonDownSrcRect, backButtonRect, depth);
		_spriteUI.SetHidden (_backButton, true);

		// Starts closed. selectedIndex is -1 here, so the rescale inside Show does nothing.
		Show (false);
	}

	public bool IsShow()
	{
		return _bShow;
	}

	public void Show (bool bShow) {
		_bShow = bShow;

		// Closing returns any enlarged slot to normal size and clears the selection, so the next
		// open starts with nothing selected.
		if (!_bShow) {
			SetWeaponIconScale (selectedIndex, 1.0f);
			selectedIndex = -1;
			_spriteUI.SetHidden (_dragIcon, true);
		}

		_spriteUI.SetHidden (_menuButton, !bShow);
		_spriteUI.SetHidden (_backButton, !bShow);

		for (int i=0; i<9; ++i) {
			InventoryButton info = _invenButtons[i];
			_spriteUI.SetHidden (info.baseButton, !bShow);
			if (info.iconIndexX < 0)
				_spriteUI.SetHidden (info.weaponIcon, true);
			else
				_spriteUI.SetHidden (info.weaponIcon, !bShow);
		}
	}

	/// <summary>
	/// weaponIndex must be 0 to 8. Only the UV changes here; whether the icon appears is decided on
	/// the next Show from iconIndexX.
	/// </summary>
	public void SetWeaponIcon (int weaponIndex, int iconIndexX, int iconIndexY) {
		InventoryButton		info = _invenButtons[weaponIndex];
		info.iconIndexX = iconIndexX;
		info.iconIndexY = iconIndexY;

		Vector2		lowerLeftUV = _spriteUI.PixelCoordToUVCoord (512 + InGameGUI.weaponIconSize*iconIndexX, InGameGUI.weaponIconSize*(1 + iconIndexY));
		info.weaponIcon.lowerLeftUV = lowerLeftUV;
	}

	public int GetSelectedWeaponIndex()
	{ 
		return selectedIndex;
	}

	public InventoryButton GetSelectedInventoryButton() {
		if (selectedIndex >= 0 && selectedIndex < 9) {
			return _invenButtons[selectedIndex];
		}

		return null;
	}

	public void OnMouseDown (_Sprite sprite, Vector2 pos) {
		if (sprite == _menuButton)
			_myUIMgr.SendMsg_GotoMenu ();
		else if (sprite == _backButton) {
			_myUIMgr.gameObj.SendMessage ("OnInvenButtonDown");
			_myUIMgr.PlayButtonSound ();
		}
	}

	public void OnInputDown (int weaponIndex, Vector2 absPos) {
		// Acts only on the first press after a release, so repeated down events during one touch
		// do not reselect. The previous slot shrinks back to normal size and the new one grows to
		// 1.2 times (96 pixels).
		if (_bPrevUpInput) {
			SetWeaponIconScale (selectedIndex, 1.0f);
			selectedIndex = weaponIndex;
			SetWeaponIconScale (selectedIndex, 1.2f);

			StartDrag (absPos);
		}
		_bPrevUpInput = false;
	}

	public void OnInputMove (Vector2 absPos) {
		// Subtracts 240 and 160 from the incoming position before moving the drag icon.
		UpdateDragPos (new Vector2 (absPos.x - 240.0f, absPos.y - 160.0f));
	}

	/// <summary>
	/// Re-arms OnInputDown and hides the drag icon. The selection is kept, so a release over an
	/// attack button can still read it.
	/// </summary>
	public void OnInputUp () {
		_bPrevUpInput = true;
		EndDrag ();
	}

	protected	void SetWeaponIconScale (int weaponIndex, float scale) {
		// Ignores out-of-range indices, including -1 when nothing is selected. The icon is only
		// resized while visible.
		if (weaponIndex >= 0 && weaponIndex < 9) {
			InventoryButton	info = _invenButtons[weaponIndex];

			info.baseButton.SetSizeXY (buttonSize*scale, buttonSize*scale);
			info.baseButton.Transform ();
			if (!info.weaponIcon.hidden) {
				info.weaponIcon.SetSizeXY (buttonSize*scale, buttonSize*scale);
				info.weaponIcon.Transform ();
			}
		}
	}

	protected	void StartDrag (Vector2 pos) {
		// Relies on selectedIndex having just been set to a valid slot. Empty slots start no drag
		// because their icon is hidden.
		InventoryButton	info = _invenButtons[selectedIndex];
		if (!info.weaponIcon.hidden) {
			_spriteUI.SetHidden (_dragIcon, false);
			_dragIcon.lowerLeftUV = info.weaponIcon.lowerLeftUV;

			Transform tm = _dragIcon.client.transform;
			tm.position = new Vector3 (pos.x, pos.y, tm.position.z);
			_dragIcon.Transform ();
		}
	}

	protected	void UpdateDragPos(Vector2 pos) {
		// Moves the icon only while a drag is showing it; otherwise movement is ignored.
		if (!_dragIcon.hidden) {
			Transform tm = _dragIcon.client.transform;
			tm.position = new Vector3 (pos.x, pos.y, tm.position.z);
			_dragIcon.Transform ();
		}
	}

	protected	void	EndDrag() {
		_spriteUI.SetHidden (_dragIcon, true);
	}

	protected _SpriteUI		_spriteUI;
	protected MyUIManager	_myUIMgr;
	protected int			buttonSize = 80;
	protected bool			_bShow = false;
	protected InventoryButton[]	_invenButtons = new InventoryButton[9];
	protected int			selectedIndex = -1;

	protected _Sprite		_dragIcon;
	protected _Sprite		_menuButton;
	protected _Sprite		_backButton;

	/// <summary>
	/// Starts true so the very first press can select a slot.
	/// </summary>
	protected bool			_bPrevUpInput = true;

	protected Rect			baseButtonSrcRect = new Rect (80.0f, 80.0f, 80.0f, 80.0f);
	protected Rect			baseButtonDownSrcRect = new Rect (160.0f, 80.0f, 80.0f, 80.0f);
	protected Rect			menuButtonSrcRect = new Rect (512.0f, 928.0f, 80.0f, 32.0f);
	protected Rect			menuButtonDownSrcRect = new Rect (512.0f, 928.0f, 82.0f, 34.0f);
	protected Rect			menuButtonRect = new Rect (30.0f, 170.0f, 80.0f, 32.0f);
	protected Rect			backButtonSrcRect = new Rect (17.0f, 1010.0f, 129.0f, 73.0f);
	protected Rect			backButtonDownSrcRect = new Rect (16.0f, 1009.0f, 131.0f, 75.0f);
	protected Rect			backButtonRect = new Rect (15.0f, 200.0f, 102.0f, 48.0f);
	protected Rect			defaultWeaponIcon = new Rect (512.0f, 64.0f, 64.0f, 64.0f);
}
