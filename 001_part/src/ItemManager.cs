/*
 * Spawns pickup items and gem drops at world positions, and keeps every spawned Item in itemArray
 * so the whole set can later be collected by type or destroyed. Awake publishes the singleton and
 * turns the per-count gem weights into a cumulative table. OnStageStart has to run at each stage
 * start to clear leftover items and set the kill threshold for key drops. SpawnItem uses one
 * random roll to choose a key, a buff item or a coin. SpawnGemItem drops one or more copies of a
 * gem, with the count picked from the cumulative table by CheckRates.
 */
using UnityEngine;

[System.Serializable]
public class ItemManager : MonoBehaviour
{
	public static ItemManager instance;

	public GameObject coinPrefab;
	public GameObject healingItemPrefab;
	public GameObject powerupItemPrefab;
	public GameObject armorupItemPrefab;
	public GameObject speedupItemPrefab;
	public GameObject keyItemPrefab;
	public GameObject[] gemItemPrefabs;
	public GameObject stageClearItemPrefab;
	public int stageClearItemDropRate;
	public int[] gemItemDropCountRate;
	public float randomDropRange = 2f;

	protected UnityScript.Lang.Array itemArray = new UnityScript.Lang.Array();
	protected int coinSpawnKillCount;
	protected int[] _DropRateGems;

	public virtual void Awake()
	{
		instance = this;

		// 젬아이템을 떨굼갯수 비율계산
		int sum = 0;
		_DropRateGems = new int[gemItemDropCountRate.Length];
		for( int i = 0 ; i < gemItemDropCountRate.Length ; i++ )
		{
			// Running sum of the weights: {60, 30, 10} becomes {60, 90, 100}, the form CheckRates
			// expects.
			_DropRateGems[i] = sum + gemItemDropCountRate[i];
			sum = _DropRateGems[i];
		}
	}

	public virtual void SpawnItem( Vector3 pos )
	{
		float dice = Random.value;
		
		GameObject prefab = null;
		
		var curKills = GameManager.instance.GetCurStageKills();
		int keyCount = PlayerChar.instance.GetKeyCount();
		
		// A key is offered only after the stage's kills reach the threshold set in OnStageStart
		// and while the player holds no key; then it takes 30% of rolls.
		if( curKills >= coinSpawnKillCount && keyCount <= 0 )
		{
			if( dice <= 0.3f )
			{
				SpawnItemPrefab( keyItemPrefab, pos );
				return;
			}
			else
			{
				// Rescales the remaining roll from (0.3, 1] to about (0, 1], so the buff
				// thresholds below see a full range.
				dice -= 0.3f;
			    dice *= 1.4275714f;
			}
		}
		
		float rateMult = Constants.instance.GetBuffItemDropRateMultiplier();
		
		// With a multiplier of 1, each buff has a 5% chance and coins take the other 80%; a
		// multiplier of 2 doubles every threshold, giving 10% each and 60% coins.
		if( dice < 0.05f * rateMult ) prefab = healingItemPrefab;
		else if( dice < 0.1f * rateMult ) prefab = powerupItemPrefab;
		else if( dice < 0.15f * rateMult ) prefab = armorupItemPrefab;
		else if( dice < 0.2f * rateMult ) prefab = speedupItemPrefab;
		else prefab = coinPrefab;
		
		SpawnItemPrefab( prefab, pos ); // hp, power, armor, speed
	}
	
	public virtual Item SpawnItemPrefab( GameObject prefab, Vector3 pos )
	{
		GameObject itemInst = (GameObject)Instantiate( prefab, pos, prefab.transform.rotation );
		Item item = itemInst.GetComponent<Item>();
		
		// Tracking the item here lets Clear and GetItemAll reach it later; RemoveItem takes it out
		// again.
		itemArray.Push( item );
		
		return item;
	}
	
	public virtual Item SpawnBuffItem( Vector3 pos )
	{
		float dice = Random.value;
		
		GameObject prefab = null;
		
		if( dice < 0.05f ) prefab = healingItemPrefab;
		else if( dice < 0.1f ) prefab = powerupItemPrefab;
		else if( dice < 0.15f ) prefab = armorupItemPrefab;
		else if( dice < 0.2f ) prefab = speedupItemPrefab;
		else return null;
		
	    return SpawnItemPrefab( prefab, pos ); // hp, power, armor, speed
	}
	
	public virtual Item SpawnStageClearItem( Vector3 pos )
	{
		return SpawnItemPrefab( stageClearItemPrefab, pos );
	}
	
	// grade : dropRate index ( 0, 1 ... )
	public virtual int CheckRates( int[] rates )
	{
		int len = rates.Length;
		if( len == 0 ) return 0;
		
		
		int grade = 0;
		// Picks the first index whose cumulative value is at least the roll: with {60, 90, 100}, a
		// roll of 75 gives 1.
		int dice = CommonAction.RandomValue( 0, rates[len-1] );
				
		for( int i = 0 ; i < len ; i++ )
			if( dice <= rates[i] )
			{
				grade = i;
				break;
			}
				
				
		return grade;
	}
	
	public virtual object SpawnGemItem( int type, Vector3 pos )
	{
		if( type < 0 || gemItemPrefabs.Length == 0 ) return null;
		// A type past the end is clamped to the last gem prefab.
		type = Mathf.Min(gemItemPrefabs.Length - 1, type);
		
		
		// Grade 0 means one gem, grade 1 means two.
		int dropCnt = CheckRates( _DropRateGems ) + 1;
	
		// 겜 프리팹을 뿌려준다.
	
		Vector3 pp = pos;
		for( int i = 0 ; i < dropCnt ; i++ )
		{
			GameObject prefab = gemItemPrefabs[type];
			GameObject gemItemInst = (GameObject)Instantiate( prefab, pp, prefab.transform.rotation );
			GemItem gemItem = gemItemInst.GetComponent<GemItem>();
			
			gemItem.SetGemType( type );
		
			// 랜덤 방향,힘 으로 던져준다.
			
			gemItem.RandomDirection( -randomDropRange, randomDropRange );
		    
		    itemArray.Push( gemItem );
		}
		return null;
	}
	
	public virtual void RemoveItem( Item item )
	{
		for( int i = 0 ; i < itemArray.length ; i++ )
			if( item == itemArray[i] as Item )
			{
				itemArray.RemoveAt( i );
				break;
			}
	}
	
	public virtual void GetItemAll( int type )
	{
		foreach( Item item in itemArray )
		{
				if( type == item.GetItemType() )
				{
					item.OnGotItem();
				}
		}
	}

	public virtual void OnStageStart()
	{
		Clear();

		// A stage value of 5 means 35 kills before keys can drop.
		coinSpawnKillCount = 30 + GameManager.instance.GetCurStage();
	}
	
	public virtual void Clear()
	{
		foreach( Item item in itemArray )
		{
			Destroy( item.gameObject );
		}
		itemArray.Clear();
	}
}
