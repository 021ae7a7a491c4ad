using UnityEngine;

/// <summary>
/// Empty behaviour; it has no effect on the buff code here.
/// </summary>
[System.Serializable]
public class AIPowerUp : MonoBehaviour
{
	// Update is called once per frame
	public virtual void Update ()
	{

	}
}
