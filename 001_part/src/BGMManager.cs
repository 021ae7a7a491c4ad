/*
 * Plays background music on one AudioSource, picking a random clip from bgmArray each time the
 * current clip's length has passed. Update compares playNextTime with Time.realtimeSinceStartup,
 * so pushing that deadline a billion seconds ahead halts the rotation until PlayNext runs again.
 */
using System;
using UnityEngine;

[System.Serializable]
public class BGMManager : MonoBehaviour
{
	
	public AudioSource audioObj;
	
	public AudioClip[] bgmArray;
	
	public AudioClip bgmOnStageClear;
	
	public AudioClip bgmOnDeath;
	
	protected float playNextTime = 0;
	
	public virtual void Awake()
	{
	}
	
	public virtual void Start()
	{
		PlayNext();
	}
	
	public virtual void Update()
	{
		if(Time.realtimeSinceStartup >= playNextTime )
		{
			PlayNext();
		}
	}
	
	public virtual void Stop()
	{
		audioObj.Stop();
		// The far-off deadline keeps Update from starting new music after the stop.
		playNextTime = Time.realtimeSinceStartup + 1000000000;
	}
	
	public virtual void PlayNext()
	{
		if(Option.bgmON == false)
		{
			playNextTime = Time.realtimeSinceStartup + 1000000000;
		}
		else
		{		
			// Example: with 3 clips, a value of 0.57 gives 57, and 57 % 3 = 0, so clip 0 plays
			// after the int cast truncates.
			float random = UnityEngine.Random.value * 100;
			float bgmIndex = random % bgmArray.Length;	
			
			audioObj.clip = bgmArray[checked((int)bgmIndex)];
			audioObj.Play();
			
		 	playNextTime = Time.realtimeSinceStartup + audioObj.clip.length;
		}
	}
	
	/// <summary>
	/// The stage clear and death clips check soundON rather than bgmON, and Update resumes the
	/// random rotation once they end.
	/// </summary>
	public virtual void PlayStageClearBGM()
	{
		if(Option.soundON == false)
		{
			playNextTime = Time.realtimeSinceStartup + 1000000000;
		}
		else
		{
			audioObj.clip = bgmOnStageClear;
			audioObj.Play();
			
		 	playNextTime = Time.realtimeSinceStartup + audioObj.clip.length;
		}
	}
	
	public virtual void PlayDeathBGM()
	{
		if(Option.soundON == false)
		{
			playNextTime = Time.realtimeSinceStartup + 1000000000;
		}
		else
		{
			audioObj.clip = bgmOnDeath;
			audioObj.Play();
			
		 	playNextTime = Time.realtimeSinceStartup + audioObj.clip.length;
		}	
	}
}
