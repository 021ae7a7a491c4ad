/*
 * Sends analytics events through FlurryAndroid, starting and ending sessions and logging game
 * results as events whose parameters are string dictionaries. Numeric results are reported as
 * ranges rather than exact values, with AddDictValue turning each number into a bucket label sized
 * by its own gap. Purchases, rebirths and difficulty are logged as exact strings.
 */
using System.Collections.Generic;

using UnityEngine;

public class FlurryLogHelper
{
	///<summary>
	///call this method to start a session.
	///</summary>
	public static void StartSession( bool bFreeVersion)
	{	
		// Both branches are empty, so either value of bFreeVersion leads to the same
		// onStartSession call.
		if( bFreeVersion)
		{	

		}
		else
		{

		}

		FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY"); 
	}
	
	///<summary>
	///call this method to end session.
	///</summary>
	public static void EndSession()
	{
		FlurryAndroid.onEndSession();
	}

	/// <summary>
	/// Builds a label for the gap-wide bucket holding value: for 23456 with gap 10000, unit is 2,
	/// giving "20000~29999"; for level 7 with gap 5, it gives "5~9". Integer division truncates
	/// toward zero, so -3 with gap 10 gives "0~9". A gap of zero throws DivideByZeroException, and
	/// reusing a key throws because Dictionary.Add rejects duplicates.
	/// </summary>
	protected static void AddDictValue( Dictionary<string, string> dict, string strKey, int value, int valueGap)
	{
		int unit = value / valueGap;
		int v1 = unit * valueGap;
		int v2 = (unit + 1) * valueGap - 1;
		string sValue = v1.ToString() + "~" + v2;
		dict.Add( strKey, sValue);

	}


	#region EVENT LOG
	///<summary>
	///call it when challenge mode start.
	///</summary>
	public static void BeginChallengeMode()
	{
		FlurryAndroid.logEvent("ChallengeMode");
	}

	public static void EndChallengeMode( int score, int level, int gems1, int gems2, int gems3, int gems4)
	{
		Dictionary<string, string> dicResult = new Dictionary<string, string>();
		AddDictValue( dicResult, "score", score, 10000);
		AddDictValue( dicResult, "level", level, 5);

		AddDictValue( dicResult, "gems1", gems1, 10);
		AddDictValue( dicResult, "gems2", gems2, 10);
		AddDictValue( dicResult, "gems3", gems3, 10);
		AddDictValue( dicResult, "gems4", gems4, 10);


		FlurryAndroid.logEvent("ChallengeMode", dicResult); 
	}

	///<summary>
	///call it when stage mode start.
	///</summary>
	public static void BeginStageMode()
	{
		FlurryAndroid.logEvent("StageMode");
	}

	public static void EndStageMode( int stage, int golds, int killCount)
	{
		Dictionary<string, string> dicResult = new Dictionary<string, string>();
		AddDictValue( dicResult, "stage", stage, 5);
		AddDictValue( dicResult, "golds", golds, 10000);
		AddDictValue( dicResult, "killCount", killCount, 10);

		FlurryAndroid.logEvent("StageMode", dicResult); 
	}

	public static void Event_BuyCP( int index)
	{
		Dictionary<string, string> dicResult = new Dictionary<string, string>();
		dicResult.Add( "index", index.ToString());
		FlurryAndroid.logEvent("BuyCP", dicResult); 

	}

	public static void Event_BuyPremiumItem( int ID)
	{
		Dictionary<string, string> dicResult = new Dictionary<string, string>();
		dicResult.Add( "ID", ID.ToString());
		FlurryAndroid.logEvent("BuyPremiumItem", dicResult); 
	}

	public static void Event_Rebirth( bool penaltyRebirth)
	{
		Dictionary<string, string> dicResult = new Dictionary<string, string>();
		// The flag is logged under the key "ID" as one of two fixed strings.
		dicResult.Add( "ID", penaltyRebirth ? "panelty" : "noPanelty");
		FlurryAndroid.logEvent("Rebirth", dicResult); 
	}


	public static void Event_SelectDifficulty( int difficulty)
	{
		Dictionary<string, string> dicResult = new Dictionary<string, string>();
		dicResult.Add( "dif_level", difficulty.ToString());
		FlurryAndroid.logEvent("Difficulty", dicResult); 
	}

	///<summary>
	///call it when you click facebook button
	///</summary>
	public static void Event_FacebookRanking()
	{
		FlurryAndroid.logEvent("FacebookRank"); 
	}
	#endregion
}
