// Stand-in for the Tapjoy offers plug-in for Android (TapjoyAndroid), called by GameManager (init) and
// the main menu / premium shop (showOffers). It counts the offer wall's openings; showing the wall is
// the device's business, so the game just goes on.
using UnityEngine;

public class TapjoyAndroid
{
	/// <summary>How many times the offer wall was opened.</summary>
	public static int OffersShown;

	public static void init(string appId, string secretKey, bool enableLogging)
	{
	}

	public static void showOffers()
	{
		OffersShown++;
		Debug.Log("Tapjoy: offer wall shown (" + OffersShown + ")");
	}
}
