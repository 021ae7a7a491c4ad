// Stand-in for the Korean carrier billing server (SKT, KT, LGT) that the game's NetworkGO talks to.
// First hop: on a carrier port it answers the server-info request with its own loopback address and
// a second (service) port; the request then comes on a second connection. Packets: a 5-byte header
// (short total length including the header, short command, sbyte ack; platform byte order), request
// strings fixed-width one byte per character, zero-padded. KT sends its packets Base64-encoded
// (recognised by their first bytes); replies always go out raw.
// It answers every purchase UNPAID: ack -5, which the game does not know, so the game asks for the
// exception message and shows it. A gift check answers -3 (no data). Only a test's own call may set
// Paid or GiftValue.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace Servers
{
	public class BillingRequest
	{
		public int LocalPort;
		public bool Base64;
		public short Command;
		public string Name;
		public int GameID, ItemSeq, BuySeq, ErrCode, Ack;
		public byte Result;
	}

	public class BillingServer : LoopbackServer
	{
		public const short CS_GET_EXCEPTION_MESSAGE = 260, CS_GET_SERVER_INFO = 264;
		public const short CS_BUY_ITEM = 512, CS_BUY_ITEM_TSTORE_REQUEST = 516, CS_BUY_ITEM_TSTORE_RESULT = 518;
		public const short CS_CHECK_GIFT = 768;

		public const sbyte ACK_OK = 1, ACK_NO_DATA = -3, ACK_UNPAID = -5;
		public const int HEADER_SIZE = 5;
		public const int PHONE = 16, MODEL = 32, IP = 16, PAY_CODE = 32;

		/// <summary>Tests only: approve purchases (default false: every purchase is refused).</summary>
		public bool Paid;
		/// <summary>Tests only: the gift a gift check finds (default 0: none).</summary>
		public int GiftValue;

		/// <summary>The second port, named in the server-info answer (0 before Start picks a free one).</summary>
		public int ServicePort;

		/// <summary>Every request received, in order.</summary>
		public readonly List<BillingRequest> Requests = new List<BillingRequest>();

		private int _lastBuySeq;

		/// <summary>
		/// Listens for the first hop on each given carrier port (e.g. 28022 KT, 28024 SKT, 28026 LGT)
		/// and on ServicePort for the second connection.
		/// </summary>
		public void Start(params int[] ports)
		{
			ServicePort = Listen(ServicePort);
			foreach (int port in ports)
				Listen(port);
		}

		protected override void Serve(NetworkStream stream, int localPort)
		{
			while (true)
			{
				bool base64;
				byte[] packet = ReadPacket(stream, out base64);
				BillingRequest req = Parse(packet);
				req.LocalPort = localPort;
				req.Base64 = base64;
				lock (Requests) Requests.Add(req);

				byte[] reply = Answer(req);
				WriteLog(string.Format("billing:{0} {1}{2} game={3} item={4} -> ack {5}", localPort, req.Name,
					base64 ? " (Base64)" : string.Empty, req.GameID, req.ItemSeq, (sbyte)reply[4]));
				stream.Write(reply, 0, reply.Length);
			}
		}

		private static bool IsBase64Char(byte b)
		{
			return (b >= 'A' && b <= 'Z') || (b >= 'a' && b <= 'z') || (b >= '0' && b <= '9') || b == '+' || b == '/' || b == '=';
		}

		/// <summary>
		/// A raw packet's second byte is the high byte of a length below 8 KB, never a Base64
		/// character, so the first two bytes tell a KT packet from a raw one.
		/// </summary>
		private static byte[] ReadPacket(Stream stream, out bool base64)
		{
			byte[] start = new byte[2];
			stream.ReadExactly(start, 0, 2);
			base64 = IsBase64Char(start[0]) && IsBase64Char(start[1]);
			if (!base64)
			{
				short length = BitConverter.ToInt16(start, 0);
				byte[] packet = new byte[length];
				Array.Copy(start, packet, 2);
				stream.ReadExactly(packet, 2, length - 2);
				return packet;
			}

			// 8 characters decode to 6 bytes, enough for the header's length.
			byte[] text = new byte[8];
			Array.Copy(start, text, 2);
			stream.ReadExactly(text, 2, 6);
			short total = BitConverter.ToInt16(Convert.FromBase64String(Encoding.ASCII.GetString(text)), 0);
			int chars = (total + 2) / 3 * 4;
			byte[] all = new byte[chars];
			Array.Copy(text, all, 8);
			stream.ReadExactly(all, 8, chars - 8);
			return Convert.FromBase64String(Encoding.ASCII.GetString(all));
		}

		private static BillingRequest Parse(byte[] packet)
		{
			BinaryReader br = new BinaryReader(new MemoryStream(packet));
			BillingRequest r = new BillingRequest();
			br.ReadInt16();
			r.Command = br.ReadInt16();
			br.ReadSByte();
			switch (r.Command)
			{
			case CS_GET_SERVER_INFO:
				r.Name = "CSGetServerInfo";
				r.GameID = br.ReadInt32();
				break;
			case CS_GET_EXCEPTION_MESSAGE:
				r.Name = "CSGetExceptionMessage";
				r.GameID = br.ReadInt32();
				r.Ack = br.ReadSByte();
				break;
			case CS_CHECK_GIFT:
				r.Name = "CSCheckGift";
				r.GameID = br.ReadInt32();
				break;
			case CS_BUY_ITEM:
			case CS_BUY_ITEM_TSTORE_REQUEST:
				r.Name = r.Command == CS_BUY_ITEM ? "CSBuyItem" : "CSBuyItemTStoreRequest";
				br.ReadBytes(PHONE + MODEL);
				r.GameID = br.ReadInt32();
				r.ItemSeq = br.ReadInt32();
				break;
			case CS_BUY_ITEM_TSTORE_RESULT:
				r.Name = "CSBuyItemTStoreResult";
				br.ReadBytes(PHONE + MODEL);
				r.BuySeq = br.ReadInt32();
				r.Result = br.ReadByte();
				r.GameID = br.ReadInt32();
				r.ErrCode = br.ReadInt32();
				break;
			default:
				r.Name = "command " + r.Command;
				break;
			}
			return r;
		}

		private static byte[] Reply(short command, sbyte ack, byte[] body)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(ms);
			bw.Write((short)(HEADER_SIZE + body.Length));
			bw.Write(command);
			bw.Write(ack);
			bw.Write(body);
			return ms.ToArray();
		}

		private static void WriteString(BinaryWriter bw, string s, int width)
		{
			byte[] field = new byte[width];
			byte[] bytes = Encoding.Latin1.GetBytes(s);
			Array.Copy(bytes, field, Math.Min(bytes.Length, width));
			bw.Write(field);
		}

		private byte[] Answer(BillingRequest r)
		{
			short reply = (short)(r.Command + 1);
			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(ms);
			switch (r.Command)
			{
			case CS_GET_SERVER_INFO:
				WriteString(bw, "127.0.0.1", IP);
				bw.Write(ServicePort);
				return Reply(reply, ACK_OK, ms.ToArray());
			case CS_GET_EXCEPTION_MESSAGE:
				string message = r.Ack == ACK_UNPAID
					? "결제가 승인되지 않았습니다. (미결제)"
					: "알 수 없는 오류입니다. (" + r.Ack + ")";
				return Reply(reply, ACK_OK, Encoding.UTF8.GetBytes(message));
			case CS_CHECK_GIFT:
				if (GiftValue <= 0)
					return Reply(reply, ACK_NO_DATA, new byte[0]);
				bw.Write(GiftValue);
				return Reply(reply, ACK_OK, ms.ToArray());
			case CS_BUY_ITEM:
				return Reply(reply, Paid ? ACK_OK : ACK_UNPAID, new byte[0]);
			case CS_BUY_ITEM_TSTORE_REQUEST:
				if (!Paid)
					return Reply(reply, ACK_UNPAID, new byte[0]);
				int seq = System.Threading.Interlocked.Increment(ref _lastBuySeq);
				bw.Write(seq);
				WriteString(bw, "PAY" + seq, PAY_CODE);
				return Reply(reply, ACK_OK, ms.ToArray());
			case CS_BUY_ITEM_TSTORE_RESULT:
				return Reply(reply, ACK_OK, new byte[0]);
			default:
				return Reply(reply, -1, new byte[0]);
			}
		}
	}
}
