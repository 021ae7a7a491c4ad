using UnityEngine;

[System.Serializable]
public class FramesPerSecond : MonoBehaviour
{
	public float updateInterval;
	
	private float accum = 0.0f;		// FPS accumulated over the interval
	private int frames = 0;			// Frames drawn over the interval
	private float timeleft;			// Left time for current interval
	
	public FramesPerSecond() {
		updateInterval = 0.5f;
	}
	
	public virtual void Start ()
	{
		if (!guiText) {
			print ("FramesPerSecond needs a GUIText component!");
			enabled = false;
			return;
		}
		timeleft = updateInterval;
	}
	
	public virtual void Update ()
	{	
		timeleft -= Time.deltaTime;
		// Adds the momentary FPS scaled by timeScale, so the figure reads 0 while the game is
		// paused. A zero deltaTime would give infinity.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if (timeleft <= 0.0)
		{
			// display two fractional digits (f2 format)
			guiText.text = "" + (accum/frames).ToString("f2");
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}
}
