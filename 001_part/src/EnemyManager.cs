/*
 * Spawns enemies over time around the player from a weighted list of the mob types allowed in the
 * current stage or level. OnStageStart, or OnStageSetChanged followed by OnLevelChanged, fills the
 * parallel prefab and fraction arrays and sets the spawn period and on-screen cap. Update then
 * calls Spawn each period, and SelectSpawnChar picks a type by walking those fractions. Spawned
 * enemies and pending spawn-effect objects are tracked in two arrays that together count against
 * the cap and are torn down by Clear.
 */
using UnityEngine;

[System.Serializable]
public class EnemyManager : MonoBehaviour 
{
	/// <summary>
	/// Assigned in Awake, so other scripts reach the component that woke most recently.
	/// </summary>
	public static EnemyManager instance;
	
	float spawnPeriod;
	int maxEnemyInGameWorld;
	
	/// <summary>
	/// Total spawns allowed between Reset calls; Spawn stops once enemySpawned reaches it.
	/// </summary>
	int enemyToSpawn = 99999;
	
	UnityScript.Lang.Array enemyPrefabsInCurStage = new UnityScript.Lang.Array();	//GameObjects of enemy
	/// <summary>
	/// Index-aligned with enemyPrefabsInCurStage; it first holds raw weights, then fractions that
	/// sum to 1.
	/// </summary>
	UnityScript.Lang.Array enemySpawnPercentages = new UnityScript.Lang.Array();	//appear percentages of each enemy
		
	int enemySpawned=0;	//current enemy spawned in the game
	float timeSinceLastSpawn=3;
	
	UnityScript.Lang.Array enemyArray = new UnityScript.Lang.Array();	//hols all the active enemy
	
	/// <summary>
	/// Spawn-effect objects that have not yet produced their enemy; they count toward
	/// maxEnemyInGameWorld just like live enemies.
	/// </summary>
	UnityScript.Lang.Array spawnSceneArray = new UnityScript.Lang.Array();
	
	bool spawnEnable=false;
	
	int startLevelOfCurSet;
	
	public void Awake(){ instance = this; }
	public void Start() { }		
	
	public void SetSpawnEnable(bool b){ spawnEnable = b; }
	
	public void SpawnParamSetting(int curStage){
		spawnPeriod=1;
		// The cap grows by one every ten stages and is truncated: stage 15 gives 4.5, so 4; stage
		// 20 and later give 5.
		maxEnemyInGameWorld = (int)(3 + 0.1f*curStage);
		if(maxEnemyInGameWorld > 5)maxEnemyInGameWorld=5;
	}
	public void SpawnParamSetting_Blitz(int curLevel){
		// A period of 0 makes Update call Spawn on every frame, so only the cap limits blitz
		// spawning.
		spawnPeriod=0;
		maxEnemyInGameWorld = (int)(3 + 0.1f*curLevel);
		if(maxEnemyInGameWorld > 5)maxEnemyInGameWorld=5;
	}
	
	public void OnStageStart(StageSet curStageSet){
		// Reset runs before SpawnParamSetting, so its timer uses the spawnPeriod left by the
		// previous setting call.
		Reset();
		
		enemyPrefabsInCurStage.Clear();
		enemySpawnPercentages.Clear();
		
		float totalAppearWeight=0;
		
		int curStage = GameManager.instance.GetCurStage();
		// Stages cycle through five slots: stage 7 gives index 1, so only mobs with minStage <= 1
		// <= maxStage are used.
		int curStageIndex = (curStage-1)%5;
		
		SpawnParamSetting(curStage);
		
		foreach(MobInfo1 mobInfo in curStageSet.GetMobInfoArray()){
			//get all mobprefab for this stage
			if(curStageIndex>=mobInfo.minStage && curStageIndex<=mobInfo.maxStage){
				mobInfo.LoadData();
				
				enemyPrefabsInCurStage.Add(mobInfo.prefab);
				EnemyChar enemyChar1 = (EnemyChar)mobInfo.prefab.GetComponent(typeof(EnemyChar));
				// These setters act on the prefab's own component, so Spawn can later read the
				// object and texture back from it.
				enemyChar1.SetGameObj(mobInfo.prefab);
				enemyChar1.SetTexture(mobInfo.texture);
				
				int curStageOfMob = curStageIndex-mobInfo.minStage;
				// Weight rises with the stages since the mob first appeared and is capped: start
				// 10, increment 5, max 18, two stages in gives 20, cut to 18.
				float appearWeight = mobInfo.appearWeightStart + mobInfo.appearWeightIncrement*curStageOfMob;
				if(appearWeight > mobInfo.appearWeightMax)appearWeight=mobInfo.appearWeightMax;
				
				enemySpawnPercentages.Add(appearWeight);
				totalAppearWeight+=appearWeight;
			}
			else{
				mobInfo.UnloadData();
			}
		}
		
		//convert the weight intp percentages
		for(int i=0;i<enemySpawnPercentages.length;i++){
			float perc = (float)enemySpawnPercentages[i];
			// Weights 2, 1, 1 become 0.5, 0.25, 0.25.
			enemySpawnPercentages[i] = perc/totalAppearWeight;
		}
	}
	
	public void OnStageSetChanged(int level, StageSet curStageSet){
		startLevelOfCurSet = level;
	}
		
	public void OnLevelChanged(int level, StageSet curStageSet){
		enemyPrefabsInCurStage.Clear();
		enemySpawnPercentages.Clear();
		
		float totalAppearWeight=0;
		
		SpawnParamSetting_Blitz(level);
		
		// Counts levels since OnStageSetChanged, held at 4 so it stays in the same 0–4 range as
		// the stage index.
		int curLevelSetIndex = level-startLevelOfCurSet;
		if(curLevelSetIndex>4)curLevelSetIndex=4;
		
		foreach(MobInfo1 mobInfo in curStageSet.GetMobInfoArray()){
			//get all mobprefab for this stage
			if(curLevelSetIndex>=mobInfo.minStage && curLevelSetIndex<=mobInfo.maxStage){	
				enemyPrefabsInCurStage.Add(mobInfo.prefab);
				EnemyChar enemyChar1 = (EnemyChar)mobInfo.prefab.GetComponent(typeof(EnemyChar));
				enemyChar1.SetGameObj(mobInfo.prefab);
				enemyChar1.SetTexture(mobInfo.texture);
				
				int curStageOfMob = curLevelSetIndex-mobInfo.minStage;
				float appearWeight = mobInfo.appearWeightStart + mobInfo.appearWeightIncrement*curStageOfMob;
				if(appearWeight > mobInfo.appearWeightMax)appearWeight=mobInfo.appearWeightMax;
				
				enemySpawnPercentages.Add(appearWeight);
				totalAppearWeight+=appearWeight;
			}
		}
		
		//convert the weight intp percentages
		for(int i=0;i<enemySpawnPercentages.length;i++){
			float perc = (float)enemySpawnPercentages[i];
			enemySpawnPercentages[i] = perc/totalAppearWeight;
		}
	}
	
	public void Reset(){
		enemySpawned=0;
		timeSinceLastSpawn=spawnPeriod-1;
		Clear();
	}
	
	public void AddEnemy(EnemyChar enemyChar){
		enemyArray.Push(enemyChar);
	}
	/// <summary>
	/// Only the first matching entry is removed.
	/// </summary>
	public void RemoveEnemy(EnemyChar enemyChar){
		for(int i=0;i<enemyArray.length;i++){
			if(enemyChar == enemyArray[i]){
				enemyArray.RemoveAt(i);
				break;
			}
		}
	}
	
	public UnityScript.Lang.Array GetEnemyArray(){ return enemyArray; }
	
	public void Clear(){
		foreach(EnemyChar enemyChar in enemyArray){
			Destroy(enemyChar.gameObject);
		}
		enemyArray.Clear();
		
		foreach(GameObject spawnScene in spawnSceneArray){
			Destroy(spawnScene);
		}
		spawnSceneArray.Clear();
	}
	
	public void RemoveSpawnScene(GameObject spawnScene){
		for(var i=0;i<spawnSceneArray.length;i++){
			if(spawnScene == spawnSceneArray[i]){
				spawnSceneArray.RemoveAt(i);
				break;
			}
		}
	}
	
	/// <summary>
	/// Enemies are sent into their death state instead of being destroyed, so they stay in
	/// enemyArray here; pending spawn effects are destroyed at once.
	/// </summary>
	public void KillThemAll(){
		foreach(EnemyChar enemyChar in enemyArray){
			enemyChar.StateToDeath();
		}
		
		foreach(GameObject spawnScene in spawnSceneArray){
			Destroy(spawnScene);
		}
		spawnSceneArray.Clear();
	}
	
	public EnemyChar SelectSpawnChar(){
		// Walks the fractions as cumulative bands: with 0.5, 0.3, 0.2 and a draw of 0.7, the first
		// check fails, 0.2 remains, and the second type is chosen. Returns null when no types are
		// loaded.
		float rangeValue = Random.value;
		for(int i=0;i<enemyPrefabsInCurStage.length;i++){
			float enemySpawnPercentage = (float)enemySpawnPercentages[i];
			if(rangeValue<=enemySpawnPercentage){
				GameObject enemy1 = (GameObject)enemyPrefabsInCurStage[i];
				EnemyChar enemyChar1 = (EnemyChar)enemy1.GetComponent(typeof(EnemyChar));
				return enemyChar1;
			}
			else{
				rangeValue-=enemySpawnPercentage;
			}
		}
		
		return null;
	}
	
	public void Update () {
		if(!spawnEnable)return;
		
		timeSinceLastSpawn+=Time.deltaTime;
		// The timer resets after each spawn attempt, whether or not the cap allowed a spawn.
		if(timeSinceLastSpawn>=spawnPeriod ){
			Spawn();
			timeSinceLastSpawn=0;
		}
	}
	
	public float GetSpawnPosX(EnemyChar enemyChar, bool closeSpawn){
		float spawnDist = ((Random.value*2-1)*enemyChar.spawnDistVariation);
		// The else pairs with the inner if: when closeSpawn is false, the random offset is pushed
		// a further spawnDist outward on its own side; when true, it stays within the variation.
		if(!closeSpawn)if(spawnDist>0)spawnDist+=enemyChar.spawnDist;
		else spawnDist-=enemyChar.spawnDist;
		
		float playerPosX = PlayerChar.instance.GetTransform().position.x;
		float posX = playerPosX + spawnDist;
		
		GameManager gameManager = GameManager.instance;
		// An out-of-bounds spot is mirrored across the player: player at 10 with offset +3 gives
		// 13; if the max is 12, it becomes 7.
		if(posX<gameManager.GetCharMinX() || posX>gameManager.GetCharMaxX())posX=playerPosX - spawnDist;
		
		return posX;
	}
	
	public void Spawn () {
		if(enemySpawned<enemyToSpawn && enemyArray.length+spawnSceneArray.length<maxEnemyInGameWorld){
			EnemyChar enemyChar1 = SelectSpawnChar();
			if(enemyChar1 == null)return;
			
			// Types with a spawn effect create only the effect object here; it receives the type
			// through StartSpawn and is tracked until RemoveSpawnScene drops it.
			if(enemyChar1.spawnScene != null){
				float posX  = GetSpawnPosX(enemyChar1, true);
				Vector3 spawnPos1 = new Vector3(posX, 0, 0);
				
				GameObject spawnSceneObj = (GameObject)Instantiate(enemyChar1.spawnScene, 
																		spawnPos1, 
																		Quaternion.Euler(0, 180, 0));
				spawnSceneObj.transform.localScale = enemyChar1.GetGameObj().transform.localScale;
					
				foreach(Transform child in spawnSceneObj.transform){
					Renderer renderer1 = child.renderer;
					if(renderer1!=null){
						renderer1.material.mainTexture = enemyChar1.GetTexture();
					}
				}
				
				SpawnDeathScene spawnScenScript = (SpawnDeathScene)spawnSceneObj.GetComponent(typeof(SpawnDeathScene));
				if(spawnScenScript)spawnScenScript.StartSpawn(enemyChar1);
				
				spawnSceneArray.Push(spawnSceneObj);
			}
			else{
				//check if we are gonna spawn them from the top
				bool topSpawned = false;
				// A jumpSpawnRate of 0.3 makes about 30% of spawns start raised and close, in the
				// pre-spawn state.
				if(enemyChar1.jumpSpawnRate!=0 && Random.value <= enemyChar1.jumpSpawnRate)topSpawned=true;
				
				float posX  = GetSpawnPosX(enemyChar1, topSpawned);
				Vector3 spawnPos1 = new Vector3(posX, 0, 0);
				if(topSpawned)spawnPos1 = new Vector3(posX, 0.64f, 2.5f);
				
				GameObject enemy1 = (GameObject)Instantiate(enemyChar1.GetGameObj(), 
																		spawnPos1, 
																		Quaternion.Euler(0, 180, 0));
				EnemyChar enemyChar2 = (EnemyChar)enemy1.GetComponent(typeof(EnemyChar));
				AddEnemy(enemyChar2);
				enemyChar2.SetTexture(enemyChar1.GetTexture());
				
				if(topSpawned)enemyChar2.StateToPreSpawn();
			}
			
			enemySpawned++;
		}
	}
	
	public virtual void Main(){}
}
