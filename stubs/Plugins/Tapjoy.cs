// Stand-in for the Tapjoy offers plug-in for Android (TapjoyAndroid), called by GameManager (init) and
// the main menu / premium shop (showOffers). It records the calls; showing the offer wall is the
// device's business, so the game just goes on.
using UnityEngine;

public class TapjoyAndroid
{
	public static string AppId;
	/// <summary>How many times the offer wall was opened.</summary>
	public static int OffersShown;

	public static void init(string appId, string secretKey, bool enableLogging)
	{
		AppId = appId;
	}

	public static void showOffers()
	{
		OffersShown++;
		Debug.Log("Tapjoy: offer wall shown (" + OffersShown + ")");
	}
}
