/*
 * Follows the player horizontally with a smoothed lead toward the way they face, and keeps the
 * view inside the SetMinMax bounds. StartShake adds a vertical shake that flips sign and decays
 * each physics step.
 */
using UnityEngine;

[System.Serializable]
public class GameCamera : MonoBehaviour{

	public static GameCamera instance;
	
	float viewWidth;
	
	public float springness = 4.0f;
	
	float minX; float maxX;
	
	public float curOffset=0.0f;
	
	Transform transformObj;	
	float orgPosY;
	
	float shakeDistance=0; float shakeDamping;
	
	public Transform GetTransform(){ return transformObj; }
	
	public void SetMinMax(float min1, float max1){
		minX = min1; maxX = max1;
	}
	
	public void StartShake(float shakeDist, float damping1){
		// A new shake is ignored while one is still running.
		if(shakeDistance==0){
			shakeDistance = shakeDist;
			shakeDamping = damping1;
		}
	}
		
	public void Awake(){
		instance = this;
		
		transformObj = transform;
		// Half the visible width, widened by 7%; used as the margin when clamping to minX/maxX.
		viewWidth = Camera.main.orthographicSize*Camera.main.aspect*1.07f;
		
		orgPosY = transformObj.position.y;
	}

	public void FixedUpdate () {
		//new position
		PlayerChar player = PlayerChar.instance;
		if(player == null)return;
		
		float offsetDist=0;
		if(player.IsLeftDir())offsetDist=-0.75f;
		else offsetDist=0.75f;
		
		// The lead eases toward ±0.75 at springness times delta time per step, so turning around
		// slides the camera over several steps.
		if(curOffset!=offsetDist)curOffset = Mathf.Lerp(curOffset, offsetDist, springness*Time.deltaTime);

		
		float newPosX = player.GetTransform().position.x + curOffset;
		Vector3 pos = transformObj.position;
		pos.x = newPosX;
		transformObj.position = pos;
		
		//x min max
		if(transformObj.position.x - viewWidth < minX){
			float newX5 = minX + viewWidth;
			Vector3 pos5 = transformObj.position;
			pos5.x = newX5;
			transformObj.position = pos5;
		}
		else if(transformObj.position.x + viewWidth > maxX){
			float newX6 = maxX - viewWidth;
			Vector3 pos6 = transformObj.position;
			pos6.x = newX6;
			transformObj.position = pos6;
		}
				
		//y postion
		if(shakeDistance!=0){
			float  newPosY = orgPosY + (shakeDistance);
			Vector3 posY = transformObj.position;
			posY.y = newPosY;
			transformObj.position = posY;
			
			// With damping 0.5, a 0.2 shake goes +0.2, −0.1, +0.05 … until below 0.0001, then y
			// returns to orgPosY.
			shakeDistance = -shakeDistance*shakeDamping;
			if(Mathf.Abs(shakeDistance) < 0.0001f){
				//stop shaking
				float newPosY2 = orgPosY;
				Vector3 posY2 = transformObj.position;
				posY2.y = newPosY2;
				transformObj.position = posY2;
				
				shakeDistance=0;
			}
		}
	}
	
	public virtual void Main(){}
}
