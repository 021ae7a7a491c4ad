/*
 * Global settings component reached through the static instance set in Awake. It holds game state
 * codes, shop product types, stage and shop x bounds, effect prefabs and blitz mode timings.
 * Premium multipliers stay at 1.0 until RefreshPremiumItemEffects reads the current save slot, and
 * GetTempArray hands out one shared scratch array. Awake flags the Korean version from the system
 * language and grants initialCP once, saving a flag so later launches skip the grant.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Constants : MonoBehaviour
{
	
	public static Constants instance;
	public const int STATE_GAMEPLAY = 0, STATE_STAGE_STARTING = 1, STATE_STAGE_CLEAR = 2, STATE_STAGE_DIED = 3, STATE_SHOP_STARTING = 4, STATE_SHOPPING = 5, STATE_SHOP_ENDING = 6, STATE_MAIN_MENU = 7, STATE_BANNER = 8;
	/// <summary>
	/// NA_SHOP and NA_REBIRTH reuse the values of STATE_SHOPPING and STATE_STAGE_DIED.
	/// </summary>
	public const int NA_SHOP = STATE_SHOPPING, NA_REBIRTH = STATE_STAGE_DIED, DIFFICULTY_HARD = 2, DIFFICULTY_HELL = 3, GM_STAGE_MODE = 0, GM_BLITZ_MODE = 1, CLS_WARRIOR = 0, CLS_VAMPIRE = 1;
	/// <summary>
	/// These take their values from Character constants, so they change whenever those do.
	/// </summary>
	public const int STATE_DIE = Character.STATE_DEAD, STATE_STEP1 = Character.State_SpawnInit, STATE_STEP2 = Character.State_SpawnLeap, AUDIO_BODY = 0, AUDIO_EXTRA1 = 2, arrayPadding = 10;
	public const int PTYPE_BOW = 8, PTYPE_SHIELD = 9, PTYPE_ARMOR_SUIT = 10, PTYPE_HEAL = 11, PTYPE_PREMIUM_ITEM_1 = 12, PTYPE_PREMIUM_ITEM_2 = 13, PTYPE_PREMIUM_ITEM_3 = 14, SHOP_PRODUCT_ICON_NUM = 15;
	public string version;
	public bool isLiteVersion;
	public bool isKoreaVersion = false;
	public int initialCP = 0;
	public DeviceType deviceType = DeviceType.SMART_PHONE;
	public Market marketType = Market.APP_STORE;
	public Vector3 gravityVec = new Vector3((0), (-10), (0));
	
	public float stageMinX;
	public float stageMaxX;
	public float stageCharMinX;
	public float stageCharMaxX;
	
	public float shopMinX;
	public float shopMaxX;
	public float shopCharMinX;
	public float shopCharMaxX;
	
	public GameObject bloodEffectPrefab;
	public GameObject bloodEffectPrefab1;
	
	public GameObject bloodEffectGreenPrefab;
	public GameObject bloodEffectGreenPrefab1;
	
	public AudioClip attackNotAvailSound;
	
	public GameObject vampirismBloodPrefab;
	
	public GameObject sceneChangeEffectPrefab;
	
	public GameObject lightningEffectPrefab;
	
	public Vector3 lightningEffectOffset;
	
	public float lightningEffectScale = 1.0f;
	
	public float blitzmodeTimeLimit = 120.0f;
	public float blitzResultDelayTime = 1f;
	public float blitzResultTimeMax = 3.0f;
	public float blitzResultTimePerGem = 0.1f;
	public float blitzResultTermTime = 0.5f;
	
	public int[] gemPoints;
	
	public float gemGotAniTime = 0.2f;
	
	public float gemGotDestScale = 0.5f;
	
	public float comboHitTime = 3.0f;
	
	/// <summary>
	/// Every caller of GetTempArray receives this same array, so a caller must clear it when done,
	/// as BatEffect.SearchTarget does.
	/// </summary>
	protected UnityScript.Lang.Array tempArray = new UnityScript.Lang.Array();
	

	public virtual float GetGoldCoinMultiplier()
	{
		return _goldCoinMultiplier;	
	}

	public virtual float GetRangeWeaponCooltimeMultiplier()
	{
		return _rangeWeaponCooltimeMultiplier;	
	}
	
	public virtual float GetCriticalMultiplier()
	{
		return _criticalMultiplier;	
	}
	
	public virtual float GetBuffItemDropRateMultiplier()
	{
		return _buffItemDropRateMultiplier;	
	}
	
	public virtual float GetBuffItemDurationMultiplier()
	{
		return _buffItemDurationMultiplier;	
	}
	
	/// <summary>
	/// Each premium item owned in the current save slot doubles its multiplier, except the ranged
	/// powder, which halves ranged weapon cooldown; unowned items give 1.0. The getters return
	/// stale values until this runs again after the slot or ownership changes.
	/// </summary>
	public virtual void RefreshPremiumItemEffects()
	{
		int slot = GameManager.instance.GetSaveSlot();
		
		_goldCoinMultiplier 		= SaveData.GetPremiumItem(slot, SaveData.PREMIUM_GOLDPOUCH)    ? 2.0f : 1.0f;
		_rangeWeaponCooltimeMultiplier  = SaveData.GetPremiumItem(slot, SaveData.PREMIUM_RPOWDER) 	  ? 0.5f : 1.0f;
		_criticalMultiplier 		= SaveData.GetPremiumItem(slot, SaveData.PREMIUM_CRITICAL) 	  ? 2.0f : 1.0f;
		_buffItemDropRateMultiplier     = SaveData.GetPremiumItem(slot, SaveData.PREMIUM_BUFF_DROP)    ? 2.0f : 1.0f;
		_buffItemDurationMultiplier     = SaveData.GetPremiumItem(slot, SaveData.PREMIUM_BUFF_UP)      ? 2.0f : 1.0f;	
	}
	
	protected float _goldCoinMultiplier = 1.0f;
	protected float _rangeWeaponCooltimeMultiplier = 1.0f;
	protected float _criticalMultiplier = 1.0f;
	protected float _buffItemDropRateMultiplier = 1.0f;
	protected float _buffItemDurationMultiplier = 1.0f;
	
	public virtual void Awake()
	{
		if (Application.systemLanguage == SystemLanguage.Korean) 
		{
			isKoreaVersion = true;
		} 
		else 
		{
			isKoreaVersion = false;
		}
		
		instance = this;
		
		// 최초 실행이면 초기 지급
		if(initialCP > 0 && !SaveData.InitialCPGived())
		{
			SaveData.SetCPoint(initialCP);
			SaveData.SetInitialCPGived(true);
		}
	}
	
	public virtual void Update()
	{
    }
	
	public virtual UnityScript.Lang.Array GetTempArray()
	{
		return tempArray;
	}
}
