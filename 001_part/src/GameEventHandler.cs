/*
 * Base class with empty virtual game-event hooks; subclasses override only the events they handle.
 */
using UnityEngine;

[System.Serializable]
public class GameEventHandler{	
	
	public virtual void OnStageStarted(){}

	public virtual void OnGotItem(Item item){}

	public virtual void OnShopStarted(){}
	
	public virtual void OnProductTouched(ProductIcon productIcon){}
	
	public virtual void OnInventory(bool isShow){}
	
	public virtual void Main(){}
}
