using UnityEngine;

/// <summary>
/// Typed access to the saved values, kept in PlayerPrefs under the same keys.
/// </summary>
[System.Serializable]
public class PlayerPrefsX
{
	public static int GetInt(string key, int defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}
	
	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}
	
	public static float GetFloat(string key, float defaultValue)
	{
		return PlayerPrefs.GetFloat(key, defaultValue);
	}
	
	public static void SetFloat(string key, float value)
	{
		PlayerPrefs.SetFloat(key, value);
	}
}
