/*
 * Holds the shared pieces of the ranking wire format. Commands come in request/reply pairs, and
 * each reply code is one above its request. Also defined are the ack codes, the header size and
 * the ranking server address set by the dispatch reply. Strings travel as fixed-width UTF-8 fields
 * padded with zeros. Integers are converted by BitConverter in machine byte order.
 */
using UnityEngine;
using System.IO;
using System.Text;

public static class RankingProtocol
{
	public enum Ack
	{
		ACK_OK = 1,
		ACK_ERROR = -1,
		ACK_DB_ERROR = -2,
		ACK_HACKING_USER = -3,
		ACK_INVALID_FACEBOOK_ID = -4,
	};

	public enum Command
	{
		// 점수 서버 디스패치
		FRS_CS_GET_SERVER_INFO = 0x0100,
		/// <summary>
		/// Takes the next value, 0x0101, one above its request.
		/// </summary>
		FRS_SC_GET_SERVER_INFO,

		// 전체 점수 서버 연결
		FRS_CS_CONNECT = 0x0102,
		FRS_SC_CONNECT,

		// 전체 랭킹 리스트
		FRS_CS_RANK_GLOBAL = 0x0200,
		FRS_SC_RANK_GLOBAL,

		// Query Server Friend Info
		FRS_CS_UPDATE_FRIEND_INFO = 0x0300,
		FRS_SC_UPDATE_FRIEND_INFO,

		// 페이스북 랭킹 리스트
		FRS_CS_RANK_FACEBOOK = 0x0302,
		FRS_SC_RANK_FACEBOOK,
		
		FRS_CS_FRIEND_LIST = 0x0304,
		FRS_SC_FRIEND_LIST,
	};

	/// <summary>
	/// Written by RankingDSocket from the dispatch reply and read by RankingData when it opens the
	/// ranking connection.
	/// </summary>
	public static string _rankingServerIP;
	public static int _rankingServerPort;
	public static readonly int RANKING_HEADER_SIZE = 4;
	public static readonly int GAME_ID = 22339;


	public static string ReadString(BinaryReader br, int maxLength)
	{
		Encoding UNICODE = Encoding.Unicode;
		Encoding UTF8 = Encoding.UTF8;
		byte[] str_utf8 = br.ReadBytes(maxLength);
		byte[] str_unicode = Encoding.Convert(UTF8, UNICODE, str_utf8);
		// Reads exactly maxLength bytes, converts them from UTF-8 to UTF-16 and strips NUL
		// characters from both ends. Example: "abc" followed by 13 zero bytes gives "abc".
		return Encoding.Unicode.GetString(str_unicode).Trim( new char[]{'\0'} );
	}

	public static void WriteString(BinaryWriter bw, string str, int maxLength)
	{
		Encoding UNICODE = Encoding.Unicode;
		Encoding UTF8 = Encoding.UTF8;
		byte[] str_unicode = UNICODE.GetBytes(str);
		byte[] str_utf8 = Encoding.Convert(UNICODE, UTF8, str_unicode);

		// Exactly maxLength bytes are always written. Shorter input is padded with zeros, and
		// longer input is cut at maxLength bytes.
		byte[] data = new byte[maxLength];
		for (int i = 0; i < str_utf8.Length && i < data.Length; i++)
			data[i] = str_utf8[i];
		bw.Write(data, 0, maxLength);
	}

	public static int ReadInt(BinaryReader br)
	{
		// Reads 4 raw bytes in the same byte order that WriteInt produces.
		byte[] data = br.ReadBytes(4);
		return System.BitConverter.ToInt32(data, 0);
	}

	public static void WriteInt(BinaryWriter bw, int data)
	{
		byte[] bytes = System.BitConverter.GetBytes(data);
		bw.Write(bytes);
	}

	public static short ReadShort(BinaryReader br)
	{
		byte[] data = br.ReadBytes(2);
		return System.BitConverter.ToInt16(data, 0);
	}

	public static void WriteShort(BinaryWriter bw, short data)
	{
		byte[] bytes = System.BitConverter.GetBytes(data);
		bw.Write(bytes);
	}

	public static long ReadLong(BinaryReader br)
	{
		byte[] data = br.ReadBytes(8);
		return System.BitConverter.ToInt64(data, 0);
	}

	public static void WriteLong(BinaryWriter bw, long data)
	{
		byte[] bytes = System.BitConverter.GetBytes(data);
		bw.Write(bytes);
	}
}
