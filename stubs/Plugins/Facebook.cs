// Stand-in for the Facebook plug-in for Android (FacebookAndroid, FacebookAndroidManager), called by
// Facebook_IOS and hooked by iOSMessageHandler. Sign-in succeeds as the user UserId with the friends
// FriendIds (set by the Host, fixed ids by default) unless a test sets FailSignInForTest. Answers come
// on a later frame through FacebookAndroidManager's events, as the device plug-in's do.
using System;
using System.Collections.Generic;
using UnityEngine;

public class FacebookAndroid
{
	/// <summary>The signed-in user's id (GAME_FB_USER).</summary>
	public static string UserId = "100000000000001";
	/// <summary>The user's friends' ids (GAME_FB_FRIENDS).</summary>
	public static List<string> FriendIds = new List<string> { "100000000000002", "100000000000003", "100000000000004" };
	/// <summary>Set by a test to make the sign-in fail.</summary>
	public static bool FailSignInForTest;

	static bool _signedIn;

	public static void init(string appId)
	{
	}

	public static void showLoginDialog()
	{
		PluginMessages.Later(delegate {
			if (FailSignInForTest)
			{
				_signedIn = false;
				FacebookAndroidManager.RaiseAuthDidFail("Sign-in failed.");
				return;
			}
			_signedIn = true;
			FacebookAndroidManager.RaiseAuthDidSucceed();
		});
	}

	public static void logout()
	{
		_signedIn = false;
	}

	/// <summary>Answers "me" and "me/friends" with the settings' ids, as graph JSON text.</summary>
	public static void graphRequest(string graphPath, string httpMethod, Dictionary<string, string> parameters)
	{
		PluginMessages.Later(delegate {
			if (!_signedIn)
			{
				FacebookAndroidManager.RaiseGraphRequestDidFail("Not signed in.");
				return;
			}
			if (graphPath == "me")
			{
				FacebookAndroidManager.RaiseGraphRequestDidSucceed(MiniJSON.jsonEncode(Person(UserId)));
			}
			else if (graphPath == "me/friends")
			{
				System.Collections.ArrayList data = new System.Collections.ArrayList();
				foreach (string id in FriendIds)
					data.Add(Person(id));
				System.Collections.Hashtable answer = new System.Collections.Hashtable();
				answer["data"] = data;
				FacebookAndroidManager.RaiseGraphRequestDidSucceed(MiniJSON.jsonEncode(answer));
			}
			else
			{
				FacebookAndroidManager.RaiseGraphRequestDidFail("Unknown path " + graphPath);
			}
		});
	}

	static System.Collections.Hashtable Person(string id)
	{
		System.Collections.Hashtable p = new System.Collections.Hashtable();
		p["id"] = id;
		return p;
	}

	/// <summary>
	/// Back to the settings' defaults, for tests running scenes one after another. The sign-in is kept,
	/// as a device keeps its session (and as Facebook_IOS keeps its logged-in flag).
	/// </summary>
	public static void ResetForTest()
	{
		UserId = "100000000000001";
		FriendIds = new List<string> { "100000000000002", "100000000000003", "100000000000004" };
		FailSignInForTest = false;
		FacebookAndroidManager.ClearEvents();
	}
}

public class FacebookAndroidManager
{
	public static event Action authDidSucceedEvent;
	public static event Action<string> authDidFailEvent;
	public static event Action<string> dialogDidFailEvent;
	public static event Action<string> graphRequestDidSucceedEvent;
	public static event Action<string> graphRequestDidFailEvent;

	internal static void RaiseAuthDidSucceed() { if (authDidSucceedEvent != null) authDidSucceedEvent(); }
	internal static void RaiseAuthDidFail(string error) { if (authDidFailEvent != null) authDidFailEvent(error); }
	internal static void RaiseGraphRequestDidSucceed(string result) { if (graphRequestDidSucceedEvent != null) graphRequestDidSucceedEvent(result); }
	internal static void RaiseGraphRequestDidFail(string error) { if (graphRequestDidFailEvent != null) graphRequestDidFailEvent(error); }

	/// <summary>Drops every handler (the handlers of a scene that is gone).</summary>
	public static void ClearEvents()
	{
		authDidSucceedEvent = null;
		authDidFailEvent = null;
		dialogDidFailEvent = null;
		graphRequestDidSucceedEvent = null;
		graphRequestDidFailEvent = null;
	}
}
