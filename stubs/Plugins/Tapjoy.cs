// Stand-in for the Tapjoy offers plug-in for Android (TapjoyAndroid), called by GameManager (init) and
// the main menu / premium shop (showOffers). It counts the offer wall's openings; the wall covers the
// game, which pauses, and the player comes back on the next frame.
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
		Engine.PauseUntilNextFrame();
	}
}
