/*
 * Asks a dispatch server which ranking server to use. When the connection opens it sends one
 * request carrying the game id and the device identifier. asyncParse cuts the receive buffer into
 * length-prefixed packets and passes the server-info reply to its handler, which stores the
 * address in RankingProtocol's static fields. The mode property moves from CONNECTING to
 * REQUEST_SERVER_INFO to ACK_SERVER_INFO, or to DISCONNECTED. An owner that polls it each frame
 * uses it to choose the next step.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

public class RankingDSocket : GameSocket
{
	/// <summary>
	/// Starts at CONNECTING because the field begins zeroed and CONNECTING is 0.
	/// </summary>
	public enum Mode
	{
		CONNECTING = 0,
		REQUEST_SERVER_INFO,
		ACK_SERVER_INFO,
		DISCONNECTED,
	}
	protected ReadMemoryStream _packetStream;
	protected Mode _mode;

	public RankingDSocket(string targetHost) :
		base(targetHost)
	{
		_packetStream = new ReadMemoryStream(_received);
	}

	public Mode mode
	{
		get { return _mode; }
	}

	///////////////////////////////////////////////////////////////////////////////////
	/// ##### 아래는 protected 네트워크 함수들
	protected override void onConnected(Exception e)
	{
		// On a connect error the request is never sent, so the mode stays where it was.
		if (e != null)
		{
			Debug.LogError(e);
			return;
		}

		Send_FRS_CS_GET_SERVER_INFO();
	}

	protected override void onDisconnected(Exception e)
	{
		_mode = Mode.DISCONNECTED;

		if (e != null)
		{
			Debug.LogError(e);
			return;
		}
	}
	
	protected override void asyncParse()
	{
		int index = 0;
		// Each packet starts with a 4-byte header: a 2-byte total length that includes the header,
		// then a 2-byte command, both read in machine byte order by BitConverter.
		while (index + RankingProtocol.RANKING_HEADER_SIZE <= _receivedLen)
		{
			ushort length = BitConverter.ToUInt16(_received, index + 0);
			ushort commanduShort = BitConverter.ToUInt16(_received, index + 2);

			// A length below the header size would never move index forward, and one larger than
			// the buffer could never arrive in full, so both abort parsing.
			if (length < RankingProtocol.RANKING_HEADER_SIZE || _received.Length < length)
				throw new Exception(string.Format("invalid packet length, len:{0}, parsed:{1} receivedLen:{2}", length, index, _receivedLen));

			// A packet that has only partly arrived stays in the buffer until more bytes come.
			if (_receivedLen < length + index)
				break;

			List<byte> data = new List<byte>();
			for (int i = RankingProtocol.RANKING_HEADER_SIZE; i < length; i++)
				data.Add(_received[index + i]);

			RankingProtocol.Command command = (RankingProtocol.Command)commanduShort;
			switch (command)
			{
			case RankingProtocol.Command.FRS_SC_GET_SERVER_INFO:
				Recv_FRS_CS_GET_SERVER_INFO(data.ToArray());
				break;
			default:
				Debug.LogError("Invalid ProtocolCommand");
				break;
			}

			// Example: with 10 bytes received and a first packet of length 8, index becomes 8. The
			// loop stops because 8 + 4 > 10, and the block below moves the 2 leftover bytes to the
			// front, leaving _receivedLen at 2.
			index += length;
		}

		if (0 < index)
		{
			if (index == _receivedLen)
			{
				_receivedLen = 0;
			}
			else if (index < _receivedLen)
			{
				Buffer.BlockCopy(_received, index, _received, 0, _receivedLen - index);
				_receivedLen -= index;
			}
			else
			{
				throw new Exception(string.Format("invalid parsed length, parsed:{0} receivedLen:{1}", index, _receivedLen));
			}
		}
	}
	 
	protected override void OnConnectFailed(System.Net.Sockets.SocketException ex)
	{
		if (ex != null)
		{
			Debug.LogError(ex);
			return;
		}
	}

	///////////////////////////////////////////////////////////////////////////////////
	/// ##### 아래는 public 네트워크 함수들
	public void SendPacket(RankingProtocol.Command command, byte[] data)
	{
		MemoryStream packetMemory = new MemoryStream(MAX_PACKET);
		BinaryWriter packetWriter = new BinaryWriter(packetMemory);
		// The length field counts header plus payload. The header and the body then go out as two
		// separate Send calls.
		RankingProtocol.WriteShort(packetWriter, (short)(data.Length + RankingProtocol.RANKING_HEADER_SIZE));
		RankingProtocol.WriteShort(packetWriter, (short)command);
		base.Send(packetMemory.ToArray());
		base.Send(data);
	}

	public void Send_FRS_CS_GET_SERVER_INFO()
	{
		Debug.Log("");

		MemoryStream dataMemory = new MemoryStream(MAX_PACKET);
		BinaryWriter dataWriter = new BinaryWriter(dataMemory);
		RankingProtocol.WriteInt(dataWriter, RankingProtocol.GAME_ID);
		// The device id fills a fixed 56-byte field, cut short or padded with zeros.
		RankingProtocol.WriteString(dataWriter, UnityEngine.SystemInfo.deviceUniqueIdentifier, 56);
		// The mode is set before sending, so a poller sees REQUEST_SERVER_INFO while the reply is
		// pending.
		_mode = Mode.REQUEST_SERVER_INFO;

		SendPacket(RankingProtocol.Command.FRS_CS_GET_SERVER_INFO, dataMemory.ToArray());
	}

	public void Recv_FRS_CS_GET_SERVER_INFO(byte[] data)
	{
		MemoryStream dataMemory = new MemoryStream(data);
		BinaryReader dataReader = new BinaryReader(dataMemory);
		// Reply layout: 1 signed ack byte, a 16-byte address string, then a 4-byte port, 21 bytes
		// in all.
		sbyte ack = dataReader.ReadSByte();
		string ip = RankingProtocol.ReadString(dataReader, 16);
		int port = RankingProtocol.ReadInt(dataReader);

		Debug.Log(string.Format("ack={0}, ip={1}, port={2}", ack.ToString(), ip, port.ToString()));
		// A refused request names no server; the client gives up as on a disconnect.
		if (ack != (sbyte)RankingProtocol.Ack.ACK_OK) { _mode = Mode.DISCONNECTED; return; }

		RankingProtocol._rankingServerIP = ip;
		RankingProtocol._rankingServerPort = port;

		_mode = Mode.ACK_SERVER_INFO;
	}
}
