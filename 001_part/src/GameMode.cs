/*
 * Base game mode made of virtual hooks for game start, stage start and clear, kills, deaths,
 * inventory and per-frame updates. The defaults do nothing and report mode ID 0, no combo, no
 * guide and empty kill text.
 */
using System;
using UnityEngine;

[System.Serializable]
public class GameMode
{
	public GameMode()
	{
	}

	public virtual int GetGameModeID()
	{
		return 0;
	}

	public virtual void OnStartNewGame()
	{
	}

	public virtual void OnStageStart()
	{
	}

	public virtual void OnStageClear()
	{
	}

	public virtual void OnFinishMode()
	{
	}

	public virtual int GetBalancingValue()
	{
		return 0;
	}

	public virtual bool IsComboAvailable()
	{
		return false;
	}

	public virtual void Update()
	{
	}

	public virtual void OnKilled(EnemyChar mob)
	{
	}

	public virtual void OnDied()
	{
	}

	public virtual void OnInventoryOpen()
	{
	}

	public virtual bool IsGuideNeeded()
	{
		return false;
	}

	/// <summary>
	/// The default spawn hands the drop to ItemManager; BlitzMode replaces this with its own drop
	/// rules.
	/// </summary>
	public virtual void SpawnItem(Vector3 pos)
	{
		ItemManager.instance.SpawnItem(pos);
	}

	public virtual string GetKillCountText()
	{
		return string.Empty;
	}

	public virtual void OnInventory(bool show)
	{
	}

	public virtual void OnStageStarted()
	{
	}

	public virtual void Main()
	{
	}
}
