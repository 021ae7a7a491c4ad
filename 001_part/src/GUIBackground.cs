/*
 * Each time it is enabled, places this object one unit beyond the main camera along z and scales
 * it to cover the orthographic view.
 */
using UnityEngine;

[System.Serializable]
public class GUIBackground : MonoBehaviour
{
	protected Transform TM;
	
	public GUIBackground() {}
	
	public virtual void Awake ()
	{
		TM = transform;
	}
	
	public virtual void OnEnable ()
	{
		// GetPos
		Vector3 pos = Camera.main.transform.position;
		pos.z ++;
		TM.position = pos;
		
		// SetScale
		float height = Camera.main.orthographicSize * 2.0f;
		TM.localScale = new Vector3 (height * Camera.main.aspect, height, 1.0f);
	}
}
