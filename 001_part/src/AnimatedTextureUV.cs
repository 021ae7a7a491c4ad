using System;

using UnityEngine;

[Serializable]
public class AnimatedTextureUV : MonoBehaviour
{
	public int uvAnimationTileX = 24; //Here you can place the number of columns of your sheet. 
	public int uvAnimationTileY = 1; //Here you can place the number of rows of your sheet.
	public float framesPerSecond = 10.0f; //Here you can adjust the speed of the animation.
	
	void  Update (){
		// Calculate index
		int index = (int)(Time.time * framesPerSecond);
		// repeat when exhausting all frames
		index = index % (uvAnimationTileX * uvAnimationTileY);

		// Size of every tile
		Vector2 spriteSize = new Vector2( 1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY );
 
		// split into vertical and horizontal index
		int iColumnIndex = index % uvAnimationTileX;
		int iRowIndex = index / uvAnimationTileX;

		// build offset
		// v coordinate is the bottom of the image in opengl so we need to invert.
		Vector2 offset = new Vector2( iColumnIndex * spriteSize.x, 1.0f - spriteSize.y - iRowIndex * spriteSize.y );
 
		renderer.material.SetTextureOffset ("_MainTex", offset);
		renderer.material.SetTextureScale ("_MainTex", spriteSize);
	}
}
