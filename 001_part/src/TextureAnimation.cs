using System;

using UnityEngine;

[Serializable]
public class TextureAnimation : MonoBehaviour
{
	public int colCount = 4;
	public int rowCount = 4;
	public int rowNumber = 0;
	public int colNumber = 0;
	public Vector2 frameSize;
	public int totalCells = 4;
	public int fps = 10;
	public Vector2 offset;
	
	public bool loop = true;
	public bool play = true;
	public bool random;
	
	protected float animInterval;
	protected float timeSinceLastAnimFrame;
	protected int curAnimIndex;

	// Use this for initialization
	void  Start (){
		// fps of zero makes the interval infinite, so the frame never advances.
		animInterval = 1.0f / fps;
		timeSinceLastAnimFrame = 0;
		curAnimIndex = 0;
		if ( random ) {
			int rndVal = (int)(UnityEngine.Random.value * 100);			
			// Random start frame so copies of the same effect don't play in step.
			curAnimIndex = rndVal % totalCells;
		}
			
		UpdateTextureCoord();
	}
	
	public virtual void Pause( bool pause ){
		play = !pause;
	}
	
	// Update is called once per frame
	void  Update (){		
		if ( play )
			UpdateAnim( Time.deltaTime );
	}
	
	public virtual void UpdateAnim( float timeDelta ){
		timeSinceLastAnimFrame += timeDelta;
	
		//if time for next frame elapsed
		if( timeSinceLastAnimFrame >= animInterval ){
			int prevAnimIndex = curAnimIndex;
			
			if ( random ) {
				int rndVal = (int)(UnityEngine.Random.value * 100);
				// Adds 1 to totalCells - 1, so a random frame never repeats the previous one.
				// totalCells must be at least 2 here.
				curAnimIndex += (rndVal % (totalCells - 1)) + 1;
				timeSinceLastAnimFrame = 0;
			}else {
				float animFrameCountToAdd = ( timeSinceLastAnimFrame / animInterval );
				curAnimIndex += (int) animFrameCountToAdd;
				// Keeps the leftover fraction so frame timing doesn't drift at low frame rates.
				timeSinceLastAnimFrame -= (int) animFrameCountToAdd * animInterval;
			}
		
			//if the curAnimIndex goes higher than the number of frames in an animation
			if( curAnimIndex >= totalCells ) {
				if ( loop ) {
					curAnimIndex %= totalCells;
				}else {
					// A non-looping animation holds its last frame.
					curAnimIndex = totalCells - 1;
				}
			}
			
			// 텍스쳐 좌표 업데이트
			if ( prevAnimIndex != curAnimIndex )
				UpdateTextureCoord();	
		}
	}
	
	public virtual void UpdateTextureCoord (){
		int colNum = curAnimIndex % colCount;
		int rowNum = curAnimIndex / colCount;

		//build offset
		//v coordinate is the bottom of the image in opengl so we need to invert.
		offset= new Vector2((colNum + colNumber) * frameSize.x, (1.0f - frameSize.y) - (rowNum + rowNumber) * frameSize.y);
 		
		renderer.material.SetTextureOffset ("_MainTex", offset);		
		renderer.material.SetTextureScale( "_MainTex", frameSize );
	}
}
