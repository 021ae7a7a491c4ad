// Stand-in for the sprite-button UI library (_UIManager, _Sprite, _SpriteButton, _SpriteUI) that the
// menu scenes of 002_part (MyUIManager, GUIScene, the *GUI.cs files) build their buttons with.
// Written from this project's callers: it keeps each sprite's place, size, UVs, colour, hidden flag and
// userData, hit-tests the touches every frame against the visible, active buttons and tells the
// uiManager, and reports every visible sprite to the engine's drawing record.
//
// Places: AddButton/AddElement/SetSpritePosition take the top-left corner in the 480x320 layout (y down)
// that InputManager uses, centred on wide screens. A sprite's client transform holds its centre in a
// space whose origin is the layout centre, y up (InGameGUI moves the clients in that space and calls
// Transform()).
using System.Collections.Generic;
using UnityEngine;

/// <summary>Receiver of the touches the sprite UI hit-tests (MyUIManager implements it).</summary>
public interface _UIManager
{
	void OnTouchDown(_Sprite sprite, Vector2 pos, int touch);
	void OnTouchUp(_Sprite sprite, Vector2 pos, int touch);
	void OnTouchMoved(_Sprite sprite, Vector2 pos, int touch);
	void OnTouchExit(_Sprite sprite, int touch);
}

/// <summary>One quad of the sprite UI: an atlas region drawn at a place on the screen.</summary>
public class _Sprite
{
	/// <summary>Holds the sprite's centre (layout centre is the origin, y up).</summary>
	public GameObject client;
	public int userData;
	public Vector2 lowerLeftUV;
	public Vector2 uvDimensions;
	public float width;
	public float height;
	public float depth;
	public Color color = Color.white;

	internal int order;
	internal bool _hidden;
	/// <summary>Layout rect (top-left, y down) as placed by the last Transform().</summary>
	internal Rect placed;

	public bool hidden { get { return _hidden; } }

	public void SetColor(Color c)
	{
		color = c;
	}

	public void SetSizeXY(float w, float h)
	{
		width = w;
		height = h;
	}

	/// <summary>Places the quad from the client's position and the current size.</summary>
	public void Transform()
	{
		Vector3 c = client.transform.position;
		placed = new Rect(c.x + 240f - width * 0.5f, 160f - c.y - height * 0.5f, width, height);
	}
}

/// <summary>A sprite that takes touches; it shows its pressed or deactivated atlas region by state.</summary>
public class _SpriteButton : _Sprite
{
	public Vector2 mouseOverUV;
	public Vector2 mouseOverUVDimensions;
	public Vector2 deactivateUV;
	public Vector2 deactivateUVDimensions;

	internal Vector2 _standardUV;
	internal Vector2 _standardUVDimensions;
	internal bool _active = true;
	internal bool _pressed;

	public Vector2 standardLowerLeftUV
	{
		get { return _standardUV; }
		set { _standardUV = value; ShowState(); }
	}

	public bool active
	{
		get { return _active; }
		set { _active = value; if (!value) _pressed = false; ShowState(); }
	}

	internal void SetPressed(bool pressed)
	{
		_pressed = pressed;
		ShowState();
	}

	internal void ShowState()
	{
		if (!_active)
		{
			lowerLeftUV = deactivateUV;
			uvDimensions = deactivateUVDimensions;
		}
		else if (_pressed)
		{
			lowerLeftUV = mouseOverUV;
			uvDimensions = mouseOverUVDimensions;
		}
		else
		{
			lowerLeftUV = _standardUV;
			uvDimensions = _standardUVDimensions;
		}
	}
}

/// <summary>The component that owns the sprites, hit-tests the touches and reports what it draws.</summary>
public class _SpriteUI : MonoBehaviour
{
	public _UIManager uiManager;
	/// <summary>Size in pixels of the atlas the pixel regions refer to.</summary>
	public int textureWidth = 2048;
	public int textureHeight = 2048;

	protected List<_Sprite> _sprites = new List<_Sprite>();
	protected Dictionary<int, _SpriteButton> _pressedBy = new Dictionary<int, _SpriteButton>();
	protected int _nextOrder;
	protected Vector3 _lastMouse;

	public _Sprite AddButton(Vector2 pos, float width, float height, float depth, int leftPixelX, int topPixelY, int pixelWidth, int pixelHeight, _UIManager manager)
	{
		_SpriteButton btn = new _SpriteButton();
		Setup(btn, pos, width, height, depth, leftPixelX, topPixelY, pixelWidth, pixelHeight);
		btn._standardUV = btn.lowerLeftUV;
		btn._standardUVDimensions = btn.uvDimensions;
		btn.mouseOverUV = btn.deactivateUV = btn.lowerLeftUV;
		btn.mouseOverUVDimensions = btn.deactivateUVDimensions = btn.uvDimensions;
		return btn;
	}

	public _Sprite AddElement(Vector2 pos, float width, float height, float depth, int leftPixelX, int topPixelY, int pixelWidth, int pixelHeight)
	{
		_Sprite spr = new _Sprite();
		Setup(spr, pos, width, height, depth, leftPixelX, topPixelY, pixelWidth, pixelHeight);
		return spr;
	}

	protected void Setup(_Sprite spr, Vector2 pos, float width, float height, float depth, int leftPixelX, int topPixelY, int pixelWidth, int pixelHeight)
	{
		spr.order = _nextOrder++;
		spr.client = new GameObject("Sprite" + spr.order);
		spr.width = width;
		spr.height = height;
		spr.depth = depth;
		spr.lowerLeftUV = PixelCoordToUVCoord(leftPixelX, topPixelY);
		spr.uvDimensions = PixelSpaceToUVSpace(pixelWidth, pixelHeight);
		_sprites.Add(spr);
		PlaceTopLeft(spr, pos);
	}

	/// <summary>Takes a sprite (button or element) out of the UI.</summary>
	public void RemoveButton(_Sprite sprite)
	{
		if (sprite == null || !_sprites.Remove(sprite))
			return;
		List<int> touches = new List<int>();
		foreach (KeyValuePair<int, _SpriteButton> kv in _pressedBy)
			if (kv.Value == sprite) touches.Add(kv.Key);
		foreach (int t in touches) _pressedBy.Remove(t);
		if (sprite.client != null)
			Destroy(sprite.client);
	}

	public void SetHidden(_Sprite sprite, bool hidden)
	{
		sprite._hidden = hidden;
	}

	/// <summary>The button behind a sprite, or null for a plain element.</summary>
	public _SpriteButton GetSpriteButton(_Sprite sprite)
	{
		return sprite as _SpriteButton;
	}

	/// <summary>Atlas pixel (from the top-left of the atlas) to UV (from the bottom-left).</summary>
	public Vector2 PixelCoordToUVCoord(int x, int y)
	{
		return new Vector2((float)x / textureWidth, 1f - (float)y / textureHeight);
	}

	public Vector2 PixelSpaceToUVSpace(int width, int height)
	{
		return new Vector2((float)width / textureWidth, (float)height / textureHeight);
	}

	/// <summary>Moves a sprite so its top-left corner is at pos in the layout.</summary>
	public void SetSpritePosition(_Sprite sprite, Vector2 pos)
	{
		PlaceTopLeft(sprite, pos);
	}

	public void UpdatePositions()
	{
		foreach (_Sprite spr in _sprites)
			spr.Transform();
	}

	protected void PlaceTopLeft(_Sprite spr, Vector2 pos)
	{
		Transform tm = spr.client.transform;
		tm.position = new Vector3(pos.x + spr.width * 0.5f - 240f, 160f - pos.y - spr.height * 0.5f, tm.position.z);
		spr.Transform();
	}

	// ---- touches ----

	/// <summary>Screen pixels (origin bottom-left) to the 480x320 layout (origin top-left), x centred.</summary>
	protected static Vector2 ToLayout(Vector2 screenPos)
	{
		float f = 320f / Screen.height;
		return new Vector2((screenPos.x - Screen.width * 0.5f) * f + 240f, (Screen.height - screenPos.y) * f);
	}

	/// <summary>The front-most visible, active button under a layout point (smaller depth is nearer).</summary>
	protected _SpriteButton HitTest(Vector2 p)
	{
		_SpriteButton best = null;
		foreach (_Sprite spr in _sprites)
		{
			_SpriteButton btn = spr as _SpriteButton;
			if (btn == null || btn._hidden || !btn._active)
				continue;
			Rect r = btn.placed;
			if (p.x < r.x || p.x >= r.x + r.width || p.y < r.y || p.y >= r.y + r.height)
				continue;
			if (best == null || btn.depth < best.depth || (btn.depth == best.depth && btn.order > best.order))
				best = btn;
		}
		return best;
	}

	/// <summary>Touch point relative to the sprite's top-left corner, y down.</summary>
	protected static Vector2 Local(_Sprite spr, Vector2 p)
	{
		return new Vector2(p.x - spr.placed.x, p.y - spr.placed.y);
	}

	protected void TouchBegan(int touch, Vector2 screenPos)
	{
		Vector2 p = ToLayout(screenPos);
		_SpriteButton btn = HitTest(p);
		if (btn == null)
			return;
		btn.SetPressed(true);
		_pressedBy[touch] = btn;
		uiManager.OnTouchDown(btn, Local(btn, p), touch);
	}

	protected void TouchMoved(int touch, Vector2 screenPos)
	{
		Vector2 p = ToLayout(screenPos);
		_SpriteButton btn = HitTest(p);
		_SpriteButton pressed;
		if (_pressedBy.TryGetValue(touch, out pressed) && pressed != btn)
		{
			_pressedBy.Remove(touch);
			pressed.SetPressed(false);
			uiManager.OnTouchExit(pressed, touch);
		}
		if (btn != null)
			uiManager.OnTouchMoved(btn, Local(btn, p), touch);
	}

	protected void TouchEnded(int touch, Vector2 screenPos)
	{
		Vector2 p = ToLayout(screenPos);
		_SpriteButton pressed;
		if (_pressedBy.TryGetValue(touch, out pressed))
		{
			_pressedBy.Remove(touch);
			pressed.SetPressed(false);
		}
		_SpriteButton btn = HitTest(p);
		// A release on no button still reaches the manager, as a null sprite.
		uiManager.OnTouchUp(btn, btn != null ? Local(btn, p) : p, touch);
	}

	protected void TouchCanceled(int touch)
	{
		_SpriteButton pressed;
		if (_pressedBy.TryGetValue(touch, out pressed))
		{
			_pressedBy.Remove(touch);
			pressed.SetPressed(false);
			uiManager.OnTouchExit(pressed, touch);
		}
	}

	public void Update()
	{
		if (uiManager == null)
			return;

		// Touch numbers start at 1 (the manager ignores 0 and below); the mouse counts as touch 1.
		if (Input.touchCount > 0)
		{
			foreach (Touch t in Input.touches)
			{
				int n = t.fingerId + 1;
				switch (t.phase)
				{
					case TouchPhase.Began: TouchBegan(n, t.position); break;
					case TouchPhase.Moved: TouchMoved(n, t.position); break;
					case TouchPhase.Ended: TouchEnded(n, t.position); break;
					case TouchPhase.Canceled: TouchCanceled(n); break;
				}
			}
			_lastMouse = Input.mousePosition;
			return;
		}

		Vector3 m = Input.mousePosition;
		Vector2 mp = new Vector2(m.x, m.y);
		if (Input.GetMouseButtonDown(0))
			TouchBegan(1, mp);
		else if (Input.GetMouseButton(0) && (m.x != _lastMouse.x || m.y != _lastMouse.y))
			TouchMoved(1, mp);
		if (Input.GetMouseButtonUp(0))
			TouchEnded(1, mp);
		_lastMouse = m;
	}

	// ---- drawing record ----

	public void LateUpdate()
	{
		float f = Screen.height / 320f;
		List<_Sprite> drawn = new List<_Sprite>();
		foreach (_Sprite spr in _sprites)
			if (!spr._hidden)
				drawn.Add(spr);
		// Far (large depth) first, so the record lists sprites in drawing order.
		drawn.Sort((a, b) => a.depth != b.depth ? b.depth.CompareTo(a.depth) : a.order.CompareTo(b.order));
		foreach (_Sprite spr in drawn)
		{
			Rect r = spr.placed;
			Rect screenRect = new Rect((r.x - 240f) * f + Screen.width * 0.5f, r.y * f, r.width * f, r.height * f);
			// The atlas region in pixels (top-left origin) names the art being drawn.
			int px = Mathf.RoundToInt(spr.lowerLeftUV.x * textureWidth);
			int py = Mathf.RoundToInt((1f - spr.lowerLeftUV.y) * textureHeight);
			int pw = Mathf.RoundToInt(spr.uvDimensions.x * textureWidth);
			int ph = Mathf.RoundToInt(spr.uvDimensions.y * textureHeight);
			Engine.ReportSprite(screenRect, name, "atlas " + px + "," + py + " " + pw + "x" + ph);
		}
	}
}
