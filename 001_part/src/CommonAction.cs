using UnityEngine;

/// <summary>
/// Small helpers shared by the game modes and managers.
/// </summary>
[System.Serializable]
public class CommonAction
{
	/// <summary>
	/// Random integer from min to max, both ends included: RandomValue(0, 100) can give 0 or 100.
	/// </summary>
	public static int RandomValue(int min, int max)
	{
		return Random.Range(min, max + 1);
	}
	
	/// <summary>
	/// Places a copy of the prefab at pos with the prefab's rotation, its scale multiplied by scale.
	/// </summary>
	public static GameObject CreateGameObject(GameObject prefab, Vector3 pos, float scale)
	{
		GameObject obj = (GameObject)Object.Instantiate(prefab, pos, prefab.transform.rotation);
		obj.transform.localScale = prefab.transform.localScale * scale;
		return obj;
	}
	
	/// <summary>
	/// Places a copy of the prefab under the main camera, keeping the prefab's local position,
	/// rotation and scale, so it stays in view however the camera moves.
	/// </summary>
	public static GameObject CreateGameObjectToCamera(GameObject prefab)
	{
		GameObject obj = (GameObject)Object.Instantiate(prefab);
		Transform prefabT = prefab.transform;
		Transform objT = obj.transform;
		objT.parent = Camera.main.transform;
		objT.localPosition = prefabT.localPosition;
		objT.localRotation = prefabT.localRotation;
		objT.localScale = prefabT.localScale;
		return obj;
	}
}
