using System;

using UnityEngine;

[Serializable]
public class AnimatedTextureExtendedUV : MonoBehaviour
{
	public int colCount = 4;
	public int rowCount = 4;
	public int rowNumber = 0;
	public int colNumber = 0;
	public int totalCells = 4;
	public int fps = 10;
	public Vector2 offset;
	
	protected float startTime;

	void  Start (){
		startTime = Time.time;
	}

	void  Update () {
		SetSpriteAnimation(colCount, rowCount, rowNumber, colNumber, totalCells, fps);
	}

	public virtual void SetSpriteAnimation ( int colCount, int rowCount, int rowNumber, int colNumber, int totalCells, int fps ){
		//totalCells should be less than colCount * rowCount.
		//If not, may encountered issue as uv string will be pointing to a non-existing sprite.
		 
		//Calculate index
		float time = Time.time - startTime;
		// Time is measured from Start, so every instance begins at frame 0.
		int index = (int)(time * fps);
		//Repeat when exhausting all cells
		index = index % totalCells;	 
		
		//Size of every drop
		Vector2 spriteSize = new Vector2(1.0f / colCount, 1.0f / rowCount);
		
		//split into horizontal and vertical index
		int uIndex = index % colCount;
		// With totalCells above colCount * rowCount this row runs off the sheet.
		int vIndex = index / colCount;
 
		//build offset
		//v coordinate is the bottom of the image in opengl so we need to invert.
		offset= new Vector2((uIndex + colNumber) * spriteSize.x, (1.0f - spriteSize.y) - (vIndex + rowNumber) * spriteSize.y);
 		
		renderer.material.SetTextureOffset ("_MainTex", offset);		
		renderer.material.SetTextureScale( "_MainTex", spriteSize );
	}
}
