/*
 * Holds the spawn settings for each mob type and the background and door assets for each stage,
 * and loads their Unity assets from Resources by path. A StageSet gets its paths from
 * SetBackground, SetDoorTextureFile and AddMob. Its LoadData then caches the background prefab and
 * the textures and calls LoadData on every MobInfo1 it holds. UnloadData drops those references
 * again. GetBackgroundObj and GetDoorTexture use the cached asset when one exists and otherwise
 * load by path, so the path setters must run before either of them.
 */
using System;
using UnityEngine;

using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class MobInfo1 {

	//editor
	public int minStage;
	public int maxStage;
	public float appearWeightStart;
	public float appearWeightIncrement;
	public float appearWeightMax;
	public string filename;
	public string textureFilename;	
	public GameObject prefab;
	public Texture texture;

    public MobInfo1( int minStage1, int maxStage1, float appearWeightStart1, float appearWeightIncrement1, float appearWeightMax1, string filename1, string texFilename)
	{
		minStage = minStage1;
		maxStage = maxStage1;
		appearWeightStart = appearWeightStart1;
		appearWeightIncrement = appearWeightIncrement1;
		appearWeightMax = appearWeightMax1;
		filename = filename1;
		textureFilename = texFilename;
	}
	
	public virtual void LoadData()
	{
		// Loads only when the field is null, so an asset assigned in the editor or loaded earlier
		// is kept and repeated calls do not reload it.
		if (prefab == null)
			prefab = (GameObject)Resources.Load(filename);
		
		if (texture == null)
			texture = (Texture)Resources.Load(textureFilename);
	}

	public virtual void UnloadData()
	{
		// Only the references are cleared and the paths stay, so a later LoadData reloads the same
		// assets.
		prefab = null;
		texture = null;
	}
}
[Serializable]
public class StageSet {

	protected string backgroundPrefabFile;
	protected string backgroundTextureFile;
	protected string doorTextureFile;
	/// <summary>
	/// Untyped array; the foreach loops below cast each element to MobInfo1, and AddMob only ever
	/// adds MobInfo1 objects.
	/// </summary>
	protected UnityScript.Lang.Array mobInfoArray;
	
	protected GameObject backgroundPrefab;
	protected Texture backgroundTexture;
	protected Texture doorTexture;
	
	public StageSet() : base()
	{
	    mobInfoArray = new UnityScript.Lang.Array();
	}
	
	public virtual GameObject GetBackgroundObj()
	{
	    GameObject obj = null;
	    Texture texture = null;
	    // Before LoadData has run, the prefab is loaded by path on every call and is not cached.
	    if (backgroundPrefab != null)
		    obj = (GameObject)UnityEngine.Object.Instantiate(backgroundPrefab);
		else
		{
		    GameObject prefab = (GameObject)Resources.Load(backgroundPrefabFile);
		    obj = (GameObject)UnityEngine.Object.Instantiate(prefab);
		}
	
		if (backgroundTexture != null)
		    texture = backgroundTexture;
		else
		    texture = (Texture)Resources.Load( backgroundTextureFile );
		    
		// Assigning through material rather than sharedMaterial gives each renderer its own
		// material copy, so the prefab's shared material keeps its texture.
		Component[] childComponents =  obj.transform.GetComponentsInChildren(typeof(Renderer));
		foreach( Renderer r in childComponents )
		    r.material.mainTexture = texture;
		    
		return obj;
	}
	
	public virtual void SetBackground( string prefabFile, string textureFile )
	{
	    backgroundPrefabFile = prefabFile;
	    backgroundTextureFile = textureFile;
	}
	
	public virtual Texture GetDoorTexture()
	{
		Texture the_return;
		// Same pattern: use the cached texture, or load it by path without caching.
		if (doorTexture != null)
		    the_return = doorTexture;
		else
		{
		    Texture texture = (Texture)Resources.Load( doorTextureFile );
		    the_return = texture;
		}
		return the_return;
	}
	
	public virtual void SetDoorTextureFile( string textureFile )
	{
	    doorTextureFile = textureFile;
	}
	
	/// <summary>
	/// The arguments pass straight to MobInfo1 in the same order; nothing is loaded until LoadData.
	/// </summary>
	public virtual void AddMob( int minStage1, int maxStage1, float appearWeightStart1, float appearWeightIncrement1, float appearWeightMax1, string filename1, string texFilename )
	{
	    mobInfoArray.Add(new MobInfo1( minStage1, maxStage1, appearWeightStart1, appearWeightIncrement1, appearWeightMax1, filename1, texFilename));
	}
	
	public virtual UnityScript.Lang.Array GetMobInfoArray()
	{
	    // Returns the live array rather than a copy, so a caller's changes affect this stage set.
	    return mobInfoArray;
	}
	
	public virtual void LoadData()
	{
		if (backgroundPrefab == null)
			backgroundPrefab = (GameObject)Resources.Load(backgroundPrefabFile);
		
		if (backgroundTexture == null)
			backgroundTexture = (Texture)Resources.Load( backgroundTextureFile );
			
		if (doorTexture == null)					
			doorTexture = (Texture)Resources.Load( doorTextureFile );
		
		foreach( MobInfo1 mobInfo in mobInfoArray )
			mobInfo.LoadData();
	}
	
	public virtual void UnloadData()
	{
		backgroundPrefab = null;
		backgroundTexture = null;
		doorTexture = null;
		
		foreach( MobInfo1 mobInfo in mobInfoArray )
			mobInfo.UnloadData();
	}
}
