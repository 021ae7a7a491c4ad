/*
 * Relays social-login callbacks into RankingData. On Android, Awake initialises the login layer
 * and subscribes the handlers. A successful login requests the user's own profile, and its id is
 * stored before the friends request is made. Friend ids then go to RankingData, followed by
 * OnFacebookSuccess. Every failure event goes to RankingData.OnFailed. Two review-popup handlers
 * update PlayerPrefs counters and resume loading.
 */
using UnityEngine;
using System.Collections.Generic;

public class iOSMessageHandler : MonoBehaviour {

    public MyUIManager  myUIManager;

    void Awake () 
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			Facebook_IOS.InitFacebook();
			
			FacebookAndroidManager.authDidSucceedEvent		+= fbDidLogin;
			FacebookAndroidManager.authDidFailEvent			+= didFailWithError;
			FacebookAndroidManager.dialogDidFailEvent		+= didFailWithError;
			FacebookAndroidManager.graphRequestDidSucceedEvent += fbRequestDidLoad;
			FacebookAndroidManager.graphRequestDidFailEvent += didFailWithError;
		}
    } 

	// callbacks of Facebook_Android

	public void fbDidLogin()
	{
		Debug.Log("Unity - fbDidLogin");

		Facebook_IOS.OnDidLogIn();
		Facebook_IOS.RequestMyInfo();
	}

	public void fbDidNotLogin()
	{
		Facebook_IOS.OnDidNotLogIn();
		Debug.Log("Unity - fbDidNotLogin");
		RankingData._instance.OnFailed("Login failed!");
	}

	public void fbRequestDidLoad(string data)
	{
		Debug.Log("Unity - fbRequestDidLoad");

		// graphRequestType tells which request this response answers. Any other type is only
		// logged.
		switch (Facebook_IOS.graphRequestType)
		{
		case Facebook_IOS.GraphRequestType.Me:
			fbRequestDidLoadMyInfo(data);
			break;
			
		case Facebook_IOS.GraphRequestType.Friends:
			fbRequestDidLoadFriendsInfo(data);
			break;
		}

		Debug.Log("Unity - fbRequestDidLoad\n" + data);
	}
	
	protected void fbRequestDidLoadMyInfo(string data)
	{
		JSONObject json			= new JSONObject(data);
		
		JSONObject myIdJson		= json.GetField("id");
		
		Debug.Log("Me : " + myIdJson.str);
		
		// long.Parse throws if the id is not numeric, and the friends request is then never made.
		RankingData._instance.SetMeID(long.Parse(myIdJson.str));
		
		Facebook_IOS.RequestFriendsInfo();		
	}
	
	protected void fbRequestDidLoadFriendsInfo(string data)
	{
		JSONObject json			= new JSONObject(data);
		JSONObject friendJson	= json.GetField("data");
		
		List<long>	fbFrindIDs	= new List<long>();
		// Entries without an id are skipped silently. Ids that are not strings are logged and
		// skipped.
		foreach (JSONObject friend in friendJson.list)
		{
			JSONObject friendIdJson		= friend.GetField("id");
			
			if (friendIdJson != null)
			{
				if (friendIdJson.type == JSONObject.Type.STRING)
				{
					fbFrindIDs.Add(long.Parse(friendIdJson.str));
				}else{
					Debug.Log("Wrong Data Type : " + friendIdJson.type);
				}
			}
		}
		
		{
			string	strMsgFinal		= string.Format("Friends : {0}\n", fbFrindIDs.Count.ToString());
			foreach (long strIDs in fbFrindIDs)
			{
				strMsgFinal		+= string.Format("{0}\n", strIDs);
			}
			Debug.Log(strMsgFinal);
			
			RankingData._instance.SetFbFrindIDs(fbFrindIDs);
			RankingData._instance.OnFacebookSuccess();
		}
	}

	// Facebook connect error
	protected void didFailWithError(string message)
	{
		Debug.Log(message);

		RankingData._instance.OnFailed(message);
	}

    void ReviewPopupCancel(string msg)
    {
    // Each cancel adds one to the shown count.
    PlayerPrefs.SetInt("ReviewShowed", PlayerPrefs.GetInt("ReviewShowed", 0) + 1);
    myUIManager.StartLoading();
        
    }

    void ReviewPopupOK(string msg)
    {
    PlayerPrefsX.SetInt("CPoint", PlayerPrefsX.GetInt("CPoint", 0) + 2000);
    // Accepting awards 2000 CPoint and sets the count to 5.
    PlayerPrefs.SetInt("ReviewShowed", 5);
        
    Application.OpenURL("http://phobos.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=461259659&pageNumber=0&sortOrdering=4&mt=8");
    myUIManager.StartLoading();
        
    }
}
