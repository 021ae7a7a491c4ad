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
	/// <summary>Size in pixels of the square atlas the pixel regions refer to.</summary>
	const float AtlasSize = 2048f;

	protected List<_Sprite> _sprites = new List<_Sprite>();
	/// <summary>The button the touch went down on, while it is held there.</summary>
	protected _SpriteButton _pressed;
	protected int _nextOrder;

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
		SetSpritePosition(spr, pos);
	}

	/// <summary>Takes a sprite (button or element) out of the UI.</summary>
	public void RemoveButton(_Sprite sprite)
	{
		if (sprite == null || !_sprites.Remove(sprite))
			return;
		if (_pressed == sprite)
			_pressed = null;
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
		return new Vector2(x / AtlasSize, 1f - y / AtlasSize);
	}

	public Vector2 PixelSpaceToUVSpace(int width, int height)
	{
		return new Vector2(width / AtlasSize, height / AtlasSize);
	}

	/// <summary>Moves a sprite so its top-left corner is at pos in the layout.</summary>
	public void SetSpritePosition(_Sprite spr, Vector2 pos)
	{
		Transform tm = spr.client.transform;
		tm.position = new Vector3(pos.x + spr.width * 0.5f - 240f, 160f - pos.y - spr.height * 0.5f, tm.position.z);
		spr.Transform();
	}

	public void UpdatePositions()
	{
		foreach (_Sprite spr in _sprites)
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

	// The host's one pointer is touch 1 to the manager (which ignores 0 and below).

	protected void TouchBegan(Vector2 screenPos)
	{
		Vector2 p = ToLayout(screenPos);
		_SpriteButton btn = HitTest(p);
		if (btn == null)
			return;
		btn.SetPressed(true);
		_pressed = btn;
		uiManager.OnTouchDown(btn, Local(btn, p), 1);
	}

	protected void TouchMoved(Vector2 screenPos)
	{
		Vector2 p = ToLayout(screenPos);
		_SpriteButton btn = HitTest(p);
		if (_pressed != null && _pressed != btn)
		{
			_SpriteButton left = _pressed;
			_pressed = null;
			left.SetPressed(false);
			uiManager.OnTouchExit(left, 1);
		}
		if (btn != null)
			uiManager.OnTouchMoved(btn, Local(btn, p), 1);
	}

	protected void TouchEnded(Vector2 screenPos)
	{
		Vector2 p = ToLayout(screenPos);
		if (_pressed != null)
		{
			_pressed.SetPressed(false);
			_pressed = null;
		}
		_SpriteButton btn = HitTest(p);
		// A release on no button still reaches the manager, as a null sprite.
		uiManager.OnTouchUp(btn, btn != null ? Local(btn, p) : p, 1);
	}

	public void Update()
	{
		if (uiManager == null)
			return;

		// A pointer is both a touch and the mouse; a release with no touch down comes as the mouse button's.
		if (Input.touchCount == 0)
		{
			if (Input.GetMouseButtonUp(0))
				TouchEnded(Input.mousePosition);
			return;
		}
		foreach (Touch t in Input.touches)
		{
			switch (t.phase)
			{
				case TouchPhase.Began: TouchBegan(t.position); break;
				case TouchPhase.Moved: TouchMoved(t.position); break;
				case TouchPhase.Ended: TouchEnded(t.position); break;
			}
		}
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
			int px = Mathf.RoundToInt(spr.lowerLeftUV.x * AtlasSize);
			int py = Mathf.RoundToInt((1f - spr.lowerLeftUV.y) * AtlasSize);
			int pw = Mathf.RoundToInt(spr.uvDimensions.x * AtlasSize);
			int ph = Mathf.RoundToInt(spr.uvDimensions.y * AtlasSize);
			Engine.ReportSprite(screenRect, name, "atlas " + px + "," + py + " " + pw + "x" + ph);
		}
	}
}
