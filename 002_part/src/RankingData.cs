/*
 * Runs one ranking fetch, driven each frame by Update. Begin closes old sockets, shows the loading
 * panel and gets friend ids, from Facebook on mobile or from fixed values elsewhere.
 * OnFacebookSuccess then opens the dispatch socket. Update polls the socket modes: after the
 * dispatch reply it switches to a RankingSocket at the reported address, then steps through the
 * friend list, friend update and Facebook ranking requests, and finally fills the list and shows
 * RankingPanel. A disconnect at any stage goes to OnFailed.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankingData : MonoBehaviour
{
	public class GlobalScoreInfo
	{
		public string _name;
		public int _rank;
		public int _score;
	}
	public class FacebookScoreInfo
	{
		public long _facebookId;
		public int _rank;
		public int _score;
	}
	/// <summary>
	/// Set in Awake, so the last instance to wake wins. RankingItem reads it to find the player's
	/// own id.
	/// </summary>
	public static RankingData _instance;

	[System.NonSerialized]
	public RankingDSocket _rankingDSocket;
	public RankingSocket _rankingSocket;
	public GameObject _rankingItemPrefab;
	public UIScrollList _rankingScrollList;
	public TextMesh _lastestScoreTextMesh;
	public TextMesh _rankRefreshTextMesh;
	public string _rankingDispatchIP;
	public int _rankingDispatchPort;
	[System.NonSerialized]
	public List<FacebookScoreInfo> _facebookScoreInfos = new List<FacebookScoreInfo>();
	[System.NonSerialized]
	public List<GlobalScoreInfo> _globalScoreInfos = new List<GlobalScoreInfo>();

	protected int _rankRefreshTime;
	protected long _fbMeID = -1;
	protected List< long > _fbFriendIDs = new List< long >();
	protected List< long > _rsFriendIDs = new List< long >();

	public long fbMeID
	{
		get { return _fbMeID; }
	}

	private void Awake()
	{
		_instance = this;
	}

	private void Update()
	{
		if (null != _rankingDSocket)
		{
			_rankingDSocket.Update();
			// The dispatch socket is only needed for the address, so it is closed before the
			// ranking connection opens.
			if (_rankingDSocket.mode == RankingDSocket.Mode.ACK_SERVER_INFO)
			{
				_rankingDSocket.Close();
				_rankingDSocket = null;

				_rankingSocket = new RankingSocket(string.Empty);
				_rankingSocket.Connect(RankingProtocol._rankingServerIP, RankingProtocol._rankingServerPort);
				Debug.Log(RankingProtocol._rankingServerIP + " / " + RankingProtocol._rankingServerPort);
			}
			else if (_rankingDSocket.mode == RankingDSocket.Mode.DISCONNECTED)
			{
				OnFailed("Dispatch server disconnected.");
				return;
			}
		}

		if (null != _rankingSocket)
		{
			_rankingSocket.Update();
			// Each branch sends the next request only when the mode shows that the previous step
			// has finished.
			if (_rankingSocket.mode == RankingSocket.Mode.CONNECTED)
			{
				_rankingSocket.Send_FRS_CS_FRIEND_LIST();
			}
			else if (_rankingSocket.mode == RankingSocket.Mode.ACK_FRIEND_LIST)
			{
				List<long> updateFriendFBIDs = new List<long>();
				List<long> updateFriendRSIDs = new List<long>();

				// Computes two set differences. Example: Facebook friends {A,B} and server friends
				// {B,C,me} give Facebook updates {A} and server updates {C}. The comparison is a
				// nested scan, so its cost is the product of the two list sizes.
				foreach (long fbId in _fbFriendIDs)
				{
					bool isRemainFB = true;
					foreach (long rsId in _rsFriendIDs)
					{
						if (fbId == rsId)
						{
							isRemainFB = false;
							break;
						}
					}
					if (isRemainFB)
						updateFriendFBIDs.Add(fbId);
				}

				foreach (long rsId in _rsFriendIDs)
				{
					bool isRemainRS = true;
					// The server list can hold the player's own id, which must not be reported as
					// a stale friend.
					if (rsId == _fbMeID) continue;

					foreach (long fbId in _fbFriendIDs)
					{
						if (rsId == fbId)
						{
							isRemainRS = false;
							break;
						}
					}
					if (isRemainRS)
						updateFriendRSIDs.Add(rsId);
				}

				_rankingSocket.Send_FRS_CS_UPDATE_FRIEND_INFO(updateFriendFBIDs, updateFriendRSIDs);
			}
			else if (_rankingSocket.mode == RankingSocket.Mode.ACK_UPDATE_FRIEND_INFO)
			{
				_rankingSocket.Send_FRS_CS_RANK_FACEBOOK();
			}
			else if (_rankingSocket.mode == RankingSocket.Mode.ACK_RANK_FACEBOOK)
			{
				// The data is assumed complete here, so the socket is dropped before the GUI is
				// redrawn from the filled lists.
				_rankingSocket.Close();
				_rankingSocket = null;

				RefreshGUI();
				UIPanelManager.instance.BringIn("RankingPanel");
			}
			else if (_rankingSocket.mode == RankingSocket.Mode.DISCONNECTED)
			{
				OnFailed("Ranking server disconnected.");
				return;
			}
		}
	}
	public void Begin()
	{
		if (null != _rankingDSocket)
		{
			_rankingDSocket.Close();
			_rankingDSocket = null;
		}

		if (null != _rankingSocket)
		{
			_rankingSocket.Close();
			_rankingSocket = null;
		}

		UIPanelManager.instance.BringIn("LoadingPanel");
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			if (false == Facebook_IOS.loggedIn)
			{
				Debug.Log("call Facebook_IOS.Login");
				Facebook_IOS.Login();
			}
			else
			{
				Debug.Log("call Facebook_IOS.RequestFriendsInfo");
				Facebook_IOS.RequestFriendsInfo();
			}
		}
		else
		{
			// On other platforms a fixed player id and four fixed friend ids are used, and the
			// flow goes on at once.
			_fbMeID = 100001740647852;
			_fbFriendIDs.Clear();
			_fbFriendIDs.Add(100001610134910);
			_fbFriendIDs.Add(100001434103757);
			_fbFriendIDs.Add(100000525580189);
			_fbFriendIDs.Add(100002181826460);
			OnFacebookSuccess();
		}
	}

	public void End()
	{
		UIPanelManager.instance.BringIn("EmptyPanel");

		if (null != _rankingDSocket)
		{
			_rankingDSocket.Close();
			_rankingDSocket = null;
		}

		if (null != _rankingSocket)
		{
			_rankingSocket.Close();
			_rankingSocket = null;
		}
	}

	public void OnFacebookSuccess()
	{
		// End shows EmptyPanel, so a callback that arrives after End does not start a new
		// connection.
		if (UIPanelManager.instance.CurrentPanel && UIPanelManager.instance.CurrentPanel.name == "EmptyPanel")
			return;

		_rankingDSocket = new RankingDSocket(string.Empty);
		_rankingDSocket.Connect(_rankingDispatchIP, _rankingDispatchPort);
	}

	public void OnFailed(string message)
	{
		if (UIPanelManager.instance.CurrentPanel && UIPanelManager.instance.CurrentPanel.name == "EmptyPanel")
			return;

		// End closes both sockets. Returning from Update right after this call keeps the closed
		// sockets from being used again in the same frame.
		this.End();

		UIPanelManager.instance.BringIn("ErrorMessagePanel");
	}

	public void RefreshGUI()
	{
		int lastestScore = PlayerPrefsX.GetInt("BlitzMode/LastScore", 0);
		_lastestScoreTextMesh.text = string.Format("{0:n0}", lastestScore);

		// The list is rebuilt from scratch, one row per Facebook score entry.
		_rankingScrollList.ClearList(true);

		foreach (FacebookScoreInfo info in _facebookScoreInfos)
		{
			IUIListObject listObject = _rankingScrollList.CreateItem(_rankingItemPrefab);
			RankingItem rankingItem = listObject.gameObject.GetComponent< RankingItem >();
			rankingItem.Refresh(info);
		}

		// The refresh time is treated as seconds. Example: 90061 gives t1 = 1501 minutes, t2 = 25
		// hours, t3 = 1, t4 = 1, t5 = 1, shown as "1D / 1H / 1M".
		int t1 = _rankRefreshTime / 60;
		int t2 = t1 / 60;
		int t3 = t1 % 60;
		int t4 = t2 % 24;
		int t5 = t2 / 24;

		_rankRefreshTextMesh.text = string.Format("{0}D / {1}H / {2}M", t5, t4, t3);
	}

	public void SetMeID(long id) { _fbMeID = id; }
	/// <summary>
	/// Stores the caller's list reference itself, so later changes by the caller show up here.
	/// </summary>
	public void SetFbFrindIDs(List< long > friendIDs) { _fbFriendIDs = friendIDs; }
	public void SetRsFrindIDs(List< long > friendIDs) { _rsFriendIDs = friendIDs; }
	public void SetRankRefreshTime(int time) { _rankRefreshTime = time; }
}
