/*
 * Wraps Facebook login, logout and Graph requests behind static methods that call FacebookAndroid
 * only when running on Android and do nothing on other platforms. It also remembers the login
 * state and the kind of the last Graph request in static fields.
 */
using UnityEngine;
using System;

public class Facebook_IOS {
	
	public enum GraphRequestType
	{
		None= 0,
		Me = 1,
		Friends = 2
	}
	
	private static bool _LoggedIn;
	private static GraphRequestType _graphRequestType = GraphRequestType.None;

	// Public properties
	public static bool loggedIn{ get{ return _LoggedIn; } }
	public static GraphRequestType graphRequestType{ get{ return _graphRequestType; } }

	private static readonly string appID = "YOUR_FACEBOOK_APP_ID";

	public static void InitFacebook() {
		if(Application.platform == RuntimePlatform.Android)  {
			FacebookAndroid.init(appID);
		}
	}

	/** Dialogs **/
	public static void Login() {
		if(Application.platform == RuntimePlatform.Android) {
			
			FacebookAndroid.showLoginDialog();
		}
	}

	public static void Logout() {
		if(Application.platform == RuntimePlatform.Android) {
			FacebookAndroid.logout();
		}
	}

	/** Graph */
	public static string GetUserInfo() {
		return String.Empty;
	}

	/// <summary>
	/// The request type is recorded before the platform check, so graphRequestType changes even on
	/// platforms where no request is sent.
	/// </summary>
	public static void RequestMyInfo() {
		_graphRequestType = GraphRequestType.Me;
		if(Application.platform == RuntimePlatform.Android){			
			FacebookAndroid.graphRequest("me", "GET", null);
		}
			
	}

	public static void RequestFriendsInfo() {
		_graphRequestType = GraphRequestType.Friends;
		if(Application.platform == RuntimePlatform.Android) {
			FacebookAndroid.graphRequest("me/friends", "GET", null);	
		}
	}

	public static string GetFriendsInfo() {
		return String.Empty;
	}

	/// <summary>
	/// The login flag changes only through OnDidLogIn and OnDidNotLogIn; Login and Logout do not
	/// touch it.
	/// </summary>
	public static void OnDidLogIn()
	{
		_LoggedIn = true;
	}
	
	public static void OnDidNotLogIn()
	{
		_LoggedIn = false;
	}
	
}
