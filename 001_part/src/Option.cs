/*
 * Global sound, blood and life-count switches, read from PlayerPrefs when the component wakes and
 * written back by Save.
 */
using UnityEngine;

[System.Serializable]
public class Option : MonoBehaviour
{
	static public bool bgmON = true;
	static public bool soundON = true;
	static public bool lifeCountON = false;
	static public bool bloodON = true;
	
	public static void Load()
	{
		bgmON = PlayerPrefs.GetInt( "BGM_ON", 1 ) == 1;
		soundON = PlayerPrefs.GetInt( "Sound_ON", 1 ) == 1;
		// The life count is forced off on every load and is never saved; the other switches
		// default to on when no key is stored.
		lifeCountON = false;
		bloodON = PlayerPrefs.GetInt( "Blood_ON", 1 ) == 1;
	}
	
	public static void Save()
	{
		PlayerPrefs.SetInt( "BGM_ON", bgmON ? 1 : 0 );
		PlayerPrefs.SetInt( "Sound_ON", soundON ? 1 : 0 );
		PlayerPrefs.SetInt( "Blood_ON", bloodON ? 1 : 0 );
	}
	
	public virtual void Awake()
	{
		Load();
	}
}
