/*
 * Plays the assigned AudioSource once in Awake, but only while sound is on.
 */
using System;
using UnityEngine;

[System.Serializable]
public class PlaySound : MonoBehaviour
{
	
	public AudioSource audioSource;

	public virtual void Awake()
	{
		if(Option.soundON == true)
		{
			audioSource.Play();
		}
	}
}
