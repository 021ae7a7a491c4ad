// Stand-in for the game's Android activity (the device side behind
// AndroidJavaClass("com.unity3d.player.UnityPlayer").currentActivity), with the methods the code calls:
// the news banner, the phone number, the LGT bill socket (RalratiaADBinding's billSocket* calls, carried
// over a real TCP connection; only to this machine), the alert dialog (answered OK on a later frame to
// the object and method it names) and the T store purchase calls of OVS_PurchaseCPoint_SKT (answered
// unpaid, unless a test sets AnswerPaidForTest).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

public class UnityPlayerActivity
{
	public static readonly UnityPlayerActivity Current = new UnityPlayerActivity();

	/// <summary>Only a test sets this: T store purchases then answer paid.</summary>
	public static bool AnswerPaidForTest;

	/// <summary>Every alert dialog shown, as "title: message".</summary>
	public static List<string> Alerts = new List<string>();

	// ---- news banner (the device's own business: the game goes on), phone ----

	public void showNewsBanner()
	{
	}

	public void hideNewsBanner()
	{
	}

	/// <summary>The device's phone number.</summary>
	public string getPhoneNumber()
	{
		return "01012345678";
	}

	// ---- alert dialog ----

	/// <summary>Shows the dialog; its OK button is pressed on a later frame and reported back.</summary>
	public void popupAlertDialog(string title, string message, string objName, string methodName)
	{
		Alerts.Add(title + ": " + message);
		Debug.Log("Alert dialog: " + title + ": " + message);
		PluginMessages.Send(objName, methodName, null);
	}

	// ---- bill socket (LGT) ----

	Socket _billSocket;
	byte[] _readBuffer = new byte[8192];
	byte[] _lastRead;

	public bool billSocketConnect(string aid, string addr, int port)
	{
		billSocketClose();
		try
		{
			IPAddress ip;
			if (!IPAddress.TryParse(addr, out ip))
				ip = Array.Find(Dns.GetHostAddresses(addr), a => IPAddress.IsLoopback(a));
			// The device stand-in reaches this machine only.
			if (ip == null || !IPAddress.IsLoopback(ip))
				return false;
			Socket s = new Socket(ip.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
			s.ReceiveTimeout = 10000;
			s.Connect(new IPEndPoint(ip, port));
			_billSocket = s;
			return true;
		}
		catch (Exception e)
		{
			Debug.Log("billSocketConnect: " + e.Message);
			return false;
		}
	}

	public bool billSocketClose()
	{
		if (_billSocket == null)
			return false;
		try
		{
			_billSocket.Close();
			return true;
		}
		catch (Exception)
		{
			return false;
		}
		finally
		{
			_billSocket = null;
		}
	}

	public bool billSocketWriteBytes(byte[] buffer)
	{
		if (_billSocket == null)
			return false;
		try
		{
			int sent = 0;
			while (sent < buffer.Length)
				sent += _billSocket.Send(buffer, sent, buffer.Length - sent, SocketFlags.None);
			return true;
		}
		catch (Exception e)
		{
			Debug.Log("billSocketWriteBytes: " + e.Message);
			return false;
		}
	}

	/// <summary>
	/// Waits for one whole reply of the server (its first two bytes, little-endian, give its whole
	/// length) and keeps it for billSocketGetBytes; returns its length, 0 when nothing came in time,
	/// -2 when the connection failed or the server closed it.
	/// </summary>
	public int billSocketReadBytes()
	{
		if (_billSocket == null)
			return -2;
		List<byte> got = new List<byte>();
		try
		{
			int want = 2;
			while (got.Count < want)
			{
				int n = _billSocket.Receive(_readBuffer, 0, Math.Min(_readBuffer.Length, want - got.Count), SocketFlags.None);
				if (n == 0)
					return -2;
				got.AddRange(new ArraySegment<byte>(_readBuffer, 0, n));
				if (want == 2 && got.Count >= 2)
					want = Math.Max(2, got[0] | (got[1] << 8));
			}
			_lastRead = got.ToArray();
			return _lastRead.Length;
		}
		catch (SocketException e)
		{
			if (e.SocketErrorCode == SocketError.TimedOut && got.Count == 0)
				return 0;
			Debug.Log("billSocketReadBytes: " + e.Message);
			return -2;
		}
	}

	public byte[] billSocketGetBytes()
	{
		return _lastRead;
	}

	// ---- T store (SKT) purchase ----

	string _purchaseHandler = string.Empty;
	int _resultCode;
	int _subResultCode;
	string _resultString = string.Empty;

	public void setPurchaseMessageHandler(string objName)
	{
		_purchaseHandler = objName;
	}

	/// <summary>
	/// Answers OnInAppPurchaseDone on later frames: unpaid, "Done" with a failed result; paid (test
	/// only), "QueryDone" and then "Done" with result 0.
	/// </summary>
	public void Purchase(string productId)
	{
		string handler = _purchaseHandler;
		if (AnswerPaidForTest)
		{
			_resultCode = 0;
			_subResultCode = 0;
			_resultString = "Purchase completed.";
			PluginMessages.Send(handler, "OnInAppPurchaseDone", "QueryDone");
			PluginMessages.Later(delegate { PluginMessages.Send(handler, "OnInAppPurchaseDone", "Done"); });
		}
		else
		{
			_resultCode = 1;
			_subResultCode = 0;
			_resultString = "The payment was not made.";
			PluginMessages.Send(handler, "OnInAppPurchaseDone", "Done");
		}
	}

	public int getResultCode()
	{
		return _resultCode;
	}

	public int getSubResultCode()
	{
		return _subResultCode;
	}

	public string getResultString()
	{
		return _resultString;
	}
}
