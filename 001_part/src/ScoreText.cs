/*
 * Holds a GUIText reference and reports a protected shown flag through IsShow.
 */
using UnityEngine;

[System.Serializable]
public class ScoreText : MonoBehaviour
{
	public GUIText guiText;
	
	protected bool isShow;
	
	public ScoreText() {}
	
	public virtual bool IsShow()
	{
		return isShow;
	}
	
	public virtual void Show(Vector3 pos)
	{
		
	}
}
