using UnityEngine;

/// <summary>
/// Empty behaviour; it has no effect on the AI strategies here.
/// </summary>
[System.Serializable]
public class AIChangeWeapon : MonoBehaviour
{
	// Update is called once per frame
	public virtual void Update ()
	{

	}
}
