// Stand-in for the ranking servers' wire format (shared by RankingDispatchServer and RankingServer):
// a 4-byte header (ushort total length including the header, ushort command), integers in the
// platform's byte order as BitConverter writes them, strings as fixed-width zero-padded UTF-8, as
// the game's RankingProtocol reads and writes them.
using System;
using System.IO;
using System.Text;

namespace Servers
{
	public static class RankingWire
	{
		public const int HEADER_SIZE = 4;

		public const ushort FRS_CS_GET_SERVER_INFO = 0x0100;
		public const ushort FRS_CS_CONNECT = 0x0102;
		public const ushort FRS_CS_UPDATE_FRIEND_INFO = 0x0300;
		public const ushort FRS_CS_RANK_FACEBOOK = 0x0302;
		public const ushort FRS_CS_FRIEND_LIST = 0x0304;

		public const sbyte ACK_OK = 1;

		/// <summary>Reads one packet; returns its command and payload.</summary>
		public static ushort ReadPacket(Stream stream, out byte[] payload)
		{
			byte[] header = new byte[HEADER_SIZE];
			stream.ReadExactly(header, 0, HEADER_SIZE);
			ushort length = BitConverter.ToUInt16(header, 0);
			ushort command = BitConverter.ToUInt16(header, 2);
			payload = new byte[length - HEADER_SIZE];
			stream.ReadExactly(payload, 0, payload.Length);
			return command;
		}

		/// <summary>Sends the reply to a request: its command is the request's plus one.</summary>
		public static void WritePacket(Stream stream, ushort command, byte[] payload)
		{
			MemoryStream ms = new MemoryStream();
			ms.Write(BitConverter.GetBytes((ushort)(payload.Length + HEADER_SIZE)));
			ms.Write(BitConverter.GetBytes(command));
			ms.Write(payload);
			byte[] data = ms.ToArray();
			stream.Write(data, 0, data.Length);
		}

		public static string ReadString(BinaryReader br, int width)
		{
			return Encoding.UTF8.GetString(br.ReadBytes(width)).Trim('\0');
		}

		public static void WriteString(BinaryWriter bw, string s, int width)
		{
			byte[] field = new byte[width];
			byte[] utf8 = Encoding.UTF8.GetBytes(s);
			Array.Copy(utf8, field, Math.Min(utf8.Length, width));
			bw.Write(field);
		}
	}
}
