/*
 * Each frame, keeps this object's x at the main camera's x times multiplier plus offset, leaving y
 * and z alone; with multiplier 0.5 it moves half as far.
 */
using UnityEngine;

[System.Serializable]
public class ObjFollowCamera : MonoBehaviour
{
	public float multiplier;
	public float offset;
	
	protected GameObject gameObj;
	
	protected Transform camTM;
	protected Transform TM;
	
	public ObjFollowCamera() {
		multiplier = 1.0f;
	}
	
	public virtual void Start ()
	{
		gameObj = gameObject;
		camTM = Camera.main.transform;
		TM = transform;
	}
	
	public virtual void Update ()
	{
		float camX = camTM.position.x * multiplier + offset;
		Vector3 newPos = TM.position;
		newPos.x = camX;
		TM.position = newPos;
	}
}
