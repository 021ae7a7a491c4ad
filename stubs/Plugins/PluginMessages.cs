// Stand-in for how the phone plug-ins answer the game (UnitySendMessage), shared by stubs/Plugins. A plug-in
// answers by a message to a named object (as UnitySendMessage does), delivered on a later frame from a
// small pump object; the pump (and what it still holds) goes away with the scene.
using System;
using System.Collections.Generic;
using UnityEngine;

internal static class PluginMessages
{
	static PluginMessagePump _pump;

	/// <summary>Sends method(arg) to the object named objectName on a later frame.</summary>
	public static void Send(string objectName, string method, object arg)
	{
		Later(delegate {
			GameObject go = GameObject.Find(objectName);
			if (go == null)
			{
				Debug.Log("Plug-in message " + method + ": no object named " + objectName);
				return;
			}
			go.SendMessage(method, arg);
		});
	}

	/// <summary>Runs the action on a later frame.</summary>
	public static void Later(Action action)
	{
		if (_pump == null)
			_pump = new GameObject("PluginMessagePump").AddComponent<PluginMessagePump>();
		_pump.Post(action);
	}
}

internal class PluginMessagePump : MonoBehaviour
{
	struct Item { public int frame; public Action action; }

	List<Item> _queue = new List<Item>();

	public void Post(Action action)
	{
		_queue.Add(new Item { frame = Time.frameCount, action = action });
	}

	public void Update()
	{
		int now = Time.frameCount;
		List<Item> due = _queue.FindAll(i => i.frame < now);
		_queue.RemoveAll(i => i.frame < now);
		foreach (Item i in due)
			i.action();
	}
}

/// <summary>
/// For the Host and tests that load scenes one after another in one process: puts every phone plug-in
/// stand-in back to its first state (settings to their defaults, test flags off, records emptied,
/// sign-in handlers of the old scene dropped, bill socket closed).
/// </summary>
public static class PhonePlugins
{
	public static void Reset()
	{
		FacebookAndroid.ResetForTest();
		IABAndroid.AnswerPaidForTest = false;
		IABAndroid.LastProductId = null;
		iOSStoreKit.AnswerPaidForTest = false;
		iOSStoreKit.LastProductId = null;
		iOSReviewPopup.AnswerOK = false;
		iOSReviewPopup.ShownCount = 0;
		iOSReviewPopup.LastMessage = null;
		FlurryAndroid.Events.Clear();
		TapjoyAndroid.OffersShown = 0;
		UnityPlayerActivity.AnswerPaidForTest = false;
		UnityPlayerActivity.Alerts.Clear();
		UnityPlayerActivity.Current.billSocketClose();
	}
}
