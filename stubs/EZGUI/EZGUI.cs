// Stand-in for the EZ GUI library parts that this project uses: UIPanelManager (panels brought in by
// name, the current panel), UIPanel, UIButton (a panel button wired to a script method, pressable by
// name from the host), UIScrollList with IUIListObject / UIListItemContainer (the ranking rows), and
// PackedSprite (the combo reward animations). Written from the callers in RankingData, RankingItem,
// EZGUIEventHandler, MyUIManager and GameManager.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>A panel: a child of the UIPanelManager, shown while it is the current one.</summary>
public class UIPanel : MonoBehaviour
{
}

/// <summary>
/// Brings panels in by name: the current panel is dismissed (deactivated with its children) and the
/// named one shown. Panels are the UIPanel components on the manager's children.
/// </summary>
public class UIPanelManager : MonoBehaviour
{
	protected static UIPanelManager _instance;
	protected UIPanel _currentPanel;

	public static UIPanelManager instance { get { return _instance; } }

	public UIPanel CurrentPanel { get { return _currentPanel; } }

	public void Awake()
	{
		_instance = this;
	}

	public void BringIn(string panelName)
	{
		UIPanel panel = null;
		foreach (UIPanel p in GetComponentsInChildren<UIPanel>(true))
		{
			if (p.gameObject.name == panelName)
			{
				panel = p;
				break;
			}
		}
		if (panel == null)
		{
			Debug.LogWarning("UIPanelManager: no panel named " + panelName);
			return;
		}
		if (_currentPanel != null && _currentPanel != panel)
			_currentPanel.gameObject.SetActiveRecursively(false);
		_currentPanel = panel;
		panel.gameObject.SetActiveRecursively(true);
	}

	/// <summary>
	/// Presses the button of that name on the current panel, as a tap on it would: the method it is
	/// wired to is called. Returns false when the current panel has no such active button.
	/// </summary>
	public static bool PressButton(string buttonName)
	{
		UIButton b = ActiveButtons().Find(x => x.gameObject.name == buttonName);
		if (b == null)
			return false;
		b.Press();
		return true;
	}

	/// <summary>Names of the active buttons on the current panel (for the host's screen print).</summary>
	public static List<string> CurrentButtons()
	{
		return ActiveButtons().ConvertAll(b => b.gameObject.name);
	}

	static List<UIButton> ActiveButtons()
	{
		List<UIButton> buttons = new List<UIButton>();
		if (_instance != null && _instance._currentPanel != null)
			foreach (UIButton b in _instance._currentPanel.GetComponentsInChildren<UIButton>(true))
				if (b.gameObject.active)
					buttons.Add(b);
		return buttons;
	}
}

/// <summary>A panel button; a press calls methodToInvoke on scriptWithMethodToInvoke.</summary>
public class UIButton : MonoBehaviour
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke;

	public void Press()
	{
		if (scriptWithMethodToInvoke == null || string.IsNullOrEmpty(methodToInvoke))
			return;
		MethodInfo m = scriptWithMethodToInvoke.GetType().GetMethod(methodToInvoke,
			BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
		if (m == null)
		{
			Debug.LogWarning("UIButton " + gameObject.name + ": no method " + methodToInvoke);
			return;
		}
		m.Invoke(scriptWithMethodToInvoke, null);
	}
}

/// <summary>An item of a UIScrollList.</summary>
public interface IUIListObject
{
	GameObject gameObject { get; }
}

/// <summary>The component on a list item prefab that makes it an IUIListObject.</summary>
public class UIListItemContainer : MonoBehaviour, IUIListObject
{
}

/// <summary>A vertical list: items are copies of a prefab, placed under the list one local unit below another.</summary>
public class UIScrollList : MonoBehaviour
{
	protected List<IUIListObject> _items = new List<IUIListObject>();

	/// <summary>Empties the list, destroying the items (the project always asks for that).</summary>
	public void ClearList(bool destroy)
	{
		foreach (IUIListObject item in _items)
			Destroy(item.gameObject);
		_items.Clear();
	}

	public IUIListObject CreateItem(GameObject prefab)
	{
		GameObject go = (GameObject)Instantiate(prefab);
		UIListItemContainer item = go.GetComponent<UIListItemContainer>();
		go.transform.parent = transform;
		go.transform.localPosition = new Vector3(0f, -_items.Count, 0f);
		_items.Add(item);
		return item;
	}
}

/// <summary>One named animation of a PackedSprite.</summary>
[System.Serializable]
public class UVAnimation
{
	public string name;
}

/// <summary>
/// A sprite with a list of animations; PlayAnim shows one of them. While active and not scaled to
/// nothing it is reported to the drawing record at its screen point, with the animation shown.
/// </summary>
public class PackedSprite : MonoBehaviour
{
	public UVAnimation[] animations = new UVAnimation[0];

	protected UVAnimation _playing;

	public void PlayAnim(int index)
	{
		if (index >= 0 && index < animations.Length)
			_playing = animations[index];
	}

	public void LateUpdate()
	{
		if (transform.localScale == Vector3.zero)
			return;
		Rect r = new Rect(0f, 0f, 0f, 0f);
		if (Camera.main != null)
		{
			Vector3 p = Camera.main.WorldToScreenPoint(transform.position);
			r = new Rect(p.x, Screen.height - p.y, 0f, 0f);
		}
		Engine.ReportSprite(r, gameObject.name, _playing != null ? _playing.name : null);
	}
}
