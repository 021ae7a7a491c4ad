/*
 * Handles taps from the ranking and loading panels. Back and challenge end RankingData, back
 * returns to the previous scene, challenge picks game mode 1 and the save slot screen, and refresh
 * begins RankingData again.
 */
using UnityEngine;

public class EZGUIEventHandler : MonoBehaviour {
	public static EZGUIEventHandler _instance;
	public MyUIManager _myUIManager;
	
	// Use this for initialization
	void Awake () {
		_instance = this;
	}

	public void RankingPanel_OnBackButtonTab()
	{
		RankingData._instance.End();
		_myUIManager.ChangeToPrevGUI();
	}
	
	public void LoadingPanel_OnBackButtonTab()
	{
		Facebook_IOS.OnDidNotLogIn();
		RankingData._instance.End();
		_myUIManager.ChangeToPrevGUI();
	}

	public void RankingPanel_OnChallengeButtonTab()
	{
		RankingData._instance.End();
		_myUIManager.GameModeID = 1;
		_myUIManager.ChangeToSaveSlotGUI();
	}
	
	public void RankingPanel_OnRefreshButtonTab()
	{
		RankingData._instance.Begin();
	}
}
