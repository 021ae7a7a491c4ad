/*
 * Speaks a length-prefixed binary protocol to the ranking server on top of GameSocket and reports
 * progress through a Mode value that callers can poll. Once the base class reports a connection,
 * the connect handshake is sent. Each Send_ method builds a payload, sets _mode to its request
 * state and hands the payload to SendPacket, which prepends a header. asyncParse splits complete
 * frames out of the shared _received buffer and passes each payload to a Recv_ method. Those
 * methods store results in RankingData._instance and move _mode to an acknowledgement state.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Collections.Generic;
using UnityEngine;

public class RankingSocket: GameSocket
{
	/// <summary>
	/// Send_ methods set the REQ_ states and Recv_ methods set the ACK_ states. A disconnect sets
	/// DISCONNECTED, and so does a connect reply whose ack is not ACK_OK.
	/// </summary>
	public enum Mode
	{
		CONNECTING				= 0,
		CONNECTED				= 1,
		REQ_FRIEND_LIST			= 2,
		ACK_FRIEND_LIST			= 3,
		REQ_UPDATE_FRIEND_INFO	= 4,
		ACK_UPDATE_FRIEND_INFO	= 5,
		REQ_RANK_FACEBOOK		= 6,
		ACK_RANK_FACEBOOK		= 7,
		DISCONNECTED			= 8,
	}

	protected Mode					_mode;
	protected ReadMemoryStream		_packetStream;

	public RankingSocket(string targetHost) : base(targetHost)
	{
		_packetStream = new ReadMemoryStream(_received);
	}

	public Mode					mode							{ get { return _mode; } }

	/// <summary>
	/// On a failed connect this only logs, leaving _mode as it was. On success the handshake goes
	/// out at once.
	/// </summary>
	protected override void onConnected(Exception e)
	{
		Debug.Log(string.Empty);
		if (e != null)
		{
			Debug.LogError(e.ToString());
			return;
		}
		Send_FRS_CS_CONNECT();
	}
	
	/// <summary>
	/// The state moves to DISCONNECTED before the error is logged, so a clean close and a failed
	/// one end in the same state.
	/// </summary>
	protected override void onDisconnected(Exception e)
	{
		_mode = Mode.DISCONNECTED;
		if (e != null)
		{
			Debug.LogError(e.ToString());
			return;
		}
	}

	/// <summary>
	/// Each frame is a 16-bit total length that includes the header, a 16-bit command, then the
	/// payload. For example, with _receivedLen 9 and a first frame of length 6, that frame is
	/// dispatched and parsed becomes 6. Too few bytes remain for another header, so 3 bytes move to
	/// the front and _receivedLen becomes 3.
	/// </summary>
	protected override void asyncParse()
	{
		int parsed = 0;
		while (parsed + RankingProtocol.RANKING_HEADER_SIZE <= _receivedLen)
		{
			// BitConverter reads in the platform's byte order, which must match the server's.
			UInt16 length = BitConverter.ToUInt16(_received, parsed);
			UInt16 type = BitConverter.ToUInt16(_received, parsed + 2);
			
			// A length below the header size, or larger than the whole buffer, could never
			// complete, so it throws instead of waiting.
			if (length < RankingProtocol.RANKING_HEADER_SIZE
				|| _received.Length < length)
			{
				throw new Exception(string.Format("invalid packet length, len:{0}, parsed:{1} receivedLen:{2}", length, parsed, _receivedLen));
			}
			
			// The frame is only partly received, so its bytes stay in the buffer for a later call.
			if (_receivedLen < length + parsed)
			{
				break;
			}
			
			// The payload is frame bytes 4 through length-1, with the header stripped.
			List<byte> packet = new List<byte>();
			for (int i = 4; i < length; i++)
			{
				packet.Add(_received[parsed + i]);
			}
						
			switch ((RankingProtocol.Command)type)
			{
			case RankingProtocol.Command.FRS_SC_CONNECT:			Recv_FRS_CS_CONNECT(packet.ToArray());						break;
			case RankingProtocol.Command.FRS_SC_UPDATE_FRIEND_INFO:	Recv_FRS_CS_UPDATE_FRIEND_INFO(packet.ToArray());			break;
			case RankingProtocol.Command.FRS_SC_RANK_FACEBOOK:		Recv_FRS_CS_RANK_FACEBOOK(packet.ToArray());				break;
			case RankingProtocol.Command.FRS_SC_FRIEND_LIST:		Recv_FRS_SC_FRIEND_LIST(packet.ToArray());					break;
			// An unknown command is still skipped by its length, so the next frame starts at the
			// right offset.
			default:																													Debug.LogError("Invalid ProtocolCommand");	break;
			}
			
			parsed += length;
		}
		
		if (0 < parsed)
		{
			if (parsed == _receivedLen)
			{
				_receivedLen = 0;
			}
			else if (parsed < _receivedLen)
			{
				Buffer.BlockCopy(_received, parsed, _received, 0, _receivedLen - parsed);
				_receivedLen -= parsed;
			}
			else
			{
				// The loop only advances past frames that fit inside _receivedLen, so reaching
				// this branch means the counters disagree.
				throw new Exception(string.Format("invalid parsed length, parsed:{0} receivedLen:{1}", parsed, _receivedLen));
			}
		}
	}

	protected override void OnConnectFailed(SocketException ex)
	{
		if (ex != null)
		{
			Debug.LogError(ex.ToString());
			return;
		}
	}
	
	/// <summary>
	/// The length field is the payload size plus the header size, cast to Int16. The header and the
	/// payload go out as two separate Send calls.
	/// </summary>
	public void SendPacket(RankingProtocol.Command command, byte[] data)
	{
		MemoryStream		stream		= new MemoryStream(MAX_PACKET);
		BinaryWriter		bw			= new BinaryWriter(stream);

		RankingProtocol.WriteShort(bw, (Int16)(data.Length + RankingProtocol.RANKING_HEADER_SIZE));
		RankingProtocol.WriteShort(bw, (Int16)command);

		base.Send(stream.ToArray());
		base.Send(data);		
	}

	/// <summary>
	/// The four strings are written into fixed widths of 56, 20, 10 and 32 for the server's layout.
	/// </summary>
	public void Send_FRS_CS_CONNECT()
	{
		MemoryStream		stream		= new MemoryStream(MAX_PACKET);
		BinaryWriter		bw			= new BinaryWriter(stream);

		RankingProtocol.WriteString(bw, SystemInfo.deviceUniqueIdentifier, 56);
		RankingProtocol.WriteString(bw, "SHW-M110S", 20);
		RankingProtocol.WriteString(bw, "1.0.0", 10);
		RankingProtocol.WriteString(bw, "TEST", 32);

		SendPacket(RankingProtocol.Command.FRS_CS_CONNECT, stream.ToArray());
		Debug.Log("Send_FRS_CS_CONNECT");
	}

	/// <summary>
	/// Each list is sent in packets of at most 100 entries, because the entry count is a single
	/// byte. A packet holds the caller's own id, the count, then a flag and an id per entry, with
	/// flag 0 for add and 1 for remove. For example, 250 adds go out as packets of 100, 100 and 50.
	/// </summary>
	public void Send_FRS_CS_UPDATE_FRIEND_INFO(List<long> addIDs, List<long> removeIDs)
	{
		for (int index = 0 ; index < addIDs.Count ; index += 100)
		{
			MemoryStream		stream		= new MemoryStream(MAX_PACKET);
			BinaryWriter		bw			= new BinaryWriter(stream);

			RankingProtocol.WriteLong(bw, RankingData._instance.fbMeID);
			
			int	addCount	= addIDs.Count - index;
			if (addCount > 100)
			{
				addCount	= 100;
			}
			bw.Write((byte)addCount);
			for (int addIdx = 0 ; addIdx < addCount ; addIdx++)
			{
				bw.Write((byte)0);
				RankingProtocol.WriteLong(bw, addIDs[addIdx + index]);
			}
			
			Debug.Log(string.Format("Send_FRS_CS_UPDATE_FRIEND_INFO AddFriend fbID={0}, count={1}",
			                        RankingData._instance.fbMeID, addCount));

			_mode = Mode.REQ_UPDATE_FRIEND_INFO;
			SendPacket(RankingProtocol.Command.FRS_CS_UPDATE_FRIEND_INFO, stream.ToArray());			
		}
		
		for (int index = 0 ; index < removeIDs.Count ; index += 100)
		{
			MemoryStream		stream		= new MemoryStream(MAX_PACKET);
			BinaryWriter		bw			= new BinaryWriter(stream);
			
			RankingProtocol.WriteLong(bw, RankingData._instance.fbMeID);
			
			int	removeCount	= removeIDs.Count - index;
			if (removeCount > 100)
			{
				removeCount	= 100;
			}
			bw.Write((byte)removeCount);
			for (int removeIdx = 0 ; removeIdx < removeCount ; removeIdx++)
			{
				bw.Write((byte)1);
				RankingProtocol.WriteLong(bw, removeIDs[removeIdx + index]);
			}
			
			Debug.Log(string.Format("Send_FRS_CS_UPDATE_FRIEND_INFO RemoveFriend fbID={0}, count={1}",
			                        RankingData._instance.fbMeID, removeCount));
			
			_mode = Mode.REQ_UPDATE_FRIEND_INFO;
			SendPacket(RankingProtocol.Command.FRS_CS_UPDATE_FRIEND_INFO, stream.ToArray());			
		}
		
		// This matters when both lists are empty and no packet is sent. The state is then marked
		// acknowledged, since no reply will come.
		if (_mode != Mode.REQ_UPDATE_FRIEND_INFO)
		{
			_mode = Mode.ACK_UPDATE_FRIEND_INFO;
		}
	}

	public void Send_FRS_CS_RANK_FACEBOOK()
	{
		MemoryStream		stream		= new MemoryStream(MAX_PACKET);
		BinaryWriter		bw			= new BinaryWriter(stream);
		
		RankingProtocol.WriteLong(bw, RankingData._instance.fbMeID);
		// The stored score defaults to 0 when the key is absent. The three ints after it are
		// always sent as zero.
		int Temp	=	PlayerPrefsX.GetInt("BlitzMode/LastScore" , 0);
		
		RankingProtocol.WriteInt(bw , Temp );
		RankingProtocol.WriteInt(bw, 0);
		RankingProtocol.WriteInt(bw, 0);
		RankingProtocol.WriteInt(bw, 0);


		_mode = Mode.REQ_RANK_FACEBOOK;

		SendPacket(RankingProtocol.Command.FRS_CS_RANK_FACEBOOK, stream.ToArray());
		Debug.Log(string.Format("Send_FRS_CS_RANK_FACEBOOK fbID={0}, score={1}",
		                        RankingData._instance.fbMeID,
		                        Temp));
	}

	public void Send_FRS_CS_FRIEND_LIST()
	{
		MemoryStream		stream		= new MemoryStream(MAX_PACKET);
		BinaryWriter		bw			= new BinaryWriter(stream);
		
		RankingProtocol.WriteLong(bw, RankingData._instance.fbMeID);
		
		_mode = Mode.REQ_FRIEND_LIST;
		
		SendPacket(RankingProtocol.Command.FRS_CS_FRIEND_LIST, stream.ToArray());
		Debug.Log(string.Format("Send_FRS_CS_FRIEND_LIST fbID={0}",
		                        RankingData._instance.fbMeID));
	}

	public void Recv_FRS_CS_CONNECT(byte[] data)
	{
		MemoryStream	ms	= new MemoryStream(data);
		BinaryReader	br	= new BinaryReader(ms);
		
		// The payload is a single signed ack byte.
		SByte ack = br.ReadSByte();
		
		Debug.Log(string.Format("Recv_FRS_CS_CONNECT ack={0}", ack.ToString()));

		// A refused session goes no further; the client gives up as on a disconnect.
		_mode = ack == (sbyte)RankingProtocol.Ack.ACK_OK ? Mode.CONNECTED : Mode.DISCONNECTED;
	}

	public void Recv_FRS_CS_UPDATE_FRIEND_INFO(byte[] data)
	{
		// The payload is not read; a reply arriving is what counts as the acknowledgement.
		_mode = Mode.ACK_UPDATE_FRIEND_INFO;
	}

	/// <summary>
	/// The payload is read in order: ack, own rank, own score, a short user count, then per user a
	/// short rank, a long id and an int score. Three trailing ints follow, and only the first sets
	/// the refresh time.
	/// </summary>
	public void Recv_FRS_CS_RANK_FACEBOOK(byte[] data)
	{
		MemoryStream	ms	= new MemoryStream(data);
		BinaryReader	br	= new BinaryReader(ms);
		
		SByte	ack			= br.ReadSByte();
		int		myRank		= RankingProtocol.ReadInt(br);
		int		myScore		= RankingProtocol.ReadInt(br);
		
		Int16	userCount	= RankingProtocol.ReadShort(br);
		
		Debug.Log(string.Format("Recv_FRS_CS_RANK_FACEBOOK ack={0}, myRank={1}, myScore={2}, userCount={3}",
		                        ack.ToString(), myRank.ToString(), myScore.ToString(), userCount.ToString()));
		
		List<RankingData.FacebookScoreInfo> facebookScoreInfos	= new List<RankingData.FacebookScoreInfo>();
		int index;
		for (index = 0 ; index < userCount ; ++index)
		{
			Int16	rank			= RankingProtocol.ReadShort(br);
			Int64	facebookId		= RankingProtocol.ReadLong(br);
			int		lastScore		= RankingProtocol.ReadInt(br);
			
			RankingData.FacebookScoreInfo	fsi		= new RankingData.FacebookScoreInfo();
			fsi._rank			= rank;
			fsi._facebookId		= facebookId;
			fsi._score			= lastScore;
			
			facebookScoreInfos.Add(fsi);
		}
		
		int		remainTimeMin	= RankingProtocol.ReadInt(br);
		int		remainTimeMax	= RankingProtocol.ReadInt(br);
		int		remainTimeSum	= RankingProtocol.ReadInt(br);
		
		// The new list replaces the stored one rather than merging with it.
		RankingData._instance._facebookScoreInfos	= facebookScoreInfos;
		RankingData._instance.SetRankRefreshTime(remainTimeMin);
		_mode = Mode.ACK_RANK_FACEBOOK;
	}

	public void Recv_FRS_SC_FRIEND_LIST(byte[] data)
	{
		MemoryStream	ms		= new MemoryStream(data);
		BinaryReader	br		= new BinaryReader(ms);
		
		SByte	ack				= br.ReadSByte();
		// The count is followed by that many 64-bit ids, which replace the server-side friend set
		// in RankingData.
		Int16	userCount		= RankingProtocol.ReadShort(br);
		
		Debug.Log(string.Format("Recv_FRS_SC_FRIEND_LIST ack={0}, userCount={1}",
		                        ack.ToString(), userCount.ToString()));
		
		List<long>	friendIDs	= new List<long>();
		for (int i = 0 ; i < userCount ; ++i)
		{
			Int64		facebookId	= RankingProtocol.ReadLong(br);
			friendIDs.Add(facebookId);
		}
		
		RankingData._instance.SetRsFrindIDs(friendIDs);
		_mode = Mode.ACK_FRIEND_LIST;
	}
}
