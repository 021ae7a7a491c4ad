using System;
using System.Text;

namespace Network
{
	/// <summary>
	/// The carrier billing protocol. Every packet starts with a 5-byte header: a short total length
	/// (header included), a short command and an sbyte ack, in the byte order PacketBuffer uses.
	/// Requests are CS*, their replies SC* with the command one higher. Request strings are
	/// fixed-width fields of one byte per character (PacketBuffer.PushString), zero-padded.
	/// </summary>
	public class Packet
	{
		public const int HEADER_SIZE = 5;
		public const int PHONE_SIZE = 16;
		public const int MODEL_SIZE = 32;
		public const int APP_ID_SIZE = 32;
		public const int IP_SIZE = 16;
		public const int PAY_CODE_SIZE = 32;

		public static short GetLengthFromHeader(byte[] data)
		{
			return new PacketBuffer(data, 0).PopShort();
		}

		public static short GetCommandFromHeader(byte[] data)
		{
			return new PacketBuffer(data, 2).PopShort();
		}

		public static sbyte GetAckFromHeader(byte[] data)
		{
			return new PacketBuffer(data, 4).PopSByte();
		}

		/// <summary>
		/// The packet as Base64 text, one ASCII byte per character.
		/// </summary>
		public static byte[] EncodeBase64(byte[] packet)
		{
			return Encoding.ASCII.GetBytes(Convert.ToBase64String(packet));
		}

		/// <summary>
		/// A request: the header with ack 0, then the fields its constructor pushes.
		/// </summary>
		public class CSPacket
		{
			protected PacketBuffer _buffer;

			public CSPacket(short command, int bodySize)
			{
				_buffer = new PacketBuffer(HEADER_SIZE + bodySize);
				_buffer.PushShort((short)(HEADER_SIZE + bodySize));
				_buffer.PushShort(command);
				_buffer.PushByte(0);
			}

			public byte[] Packet
			{
				get { return _buffer.buff; }
			}
		}

		/// <summary>
		/// A reply, read from just after its header.
		/// </summary>
		public class SCPacket
		{
			protected PacketBuffer _buffer;

			public SCPacket(byte[] packet)
			{
				_buffer = new PacketBuffer(packet, HEADER_SIZE);
			}

			/// <summary>
			/// Reads a zero-padded text field of the given width (UTF-8, so plain ASCII reads as is).
			/// </summary>
			protected string PopString(int length)
			{
				string text = Encoding.UTF8.GetString(_buffer.buff, _buffer.curIndex, length);
				_buffer = new PacketBuffer(_buffer.buff, _buffer.curIndex + length);
				int end = text.IndexOf('\0');
				return end < 0 ? text : text.Substring(0, end);
			}
		}

		public class CSGetExceptionMessage : CSPacket
		{
			public CSGetExceptionMessage(int gameID, int ack) : base(260, 4 + 1)
			{
				_buffer.PushInt(gameID);
				_buffer.PushByte(unchecked((byte)ack));
			}
		}

		/// <summary>
		/// The message is the whole body after the header.
		/// </summary>
		public class SCGetExceptionMessage : SCPacket
		{
			public string Message;

			public SCGetExceptionMessage(byte[] packet) : base(packet)
			{
				Message = PopString(packet.Length - HEADER_SIZE);
			}
		}

		public class CSGetServerInfo : CSPacket
		{
			public CSGetServerInfo(int gameID, string phoneNumber) : base(264, 4 + PHONE_SIZE)
			{
				_buffer.PushInt(gameID);
				_buffer.PushString(phoneNumber, PHONE_SIZE);
			}
		}

		public class SCGetServerInfo : SCPacket
		{
			public string IP;
			public int Port;

			public SCGetServerInfo(byte[] packet) : base(packet)
			{
				IP = PopString(IP_SIZE);
				Port = _buffer.PopInt();
			}
		}

		public class CSBuyItem : CSPacket
		{
			public CSBuyItem(string phoneNumber, string phoneModel, int gameID, int itemSeq, int itemNameSeq, byte saleCode, string appID)
				: base(512, PHONE_SIZE + MODEL_SIZE + 4 + 4 + 4 + 1 + APP_ID_SIZE)
			{
				_buffer.PushString(phoneNumber, PHONE_SIZE);
				_buffer.PushString(phoneModel, MODEL_SIZE);
				_buffer.PushInt(gameID);
				_buffer.PushInt(itemSeq);
				_buffer.PushInt(itemNameSeq);
				_buffer.PushByte(saleCode);
				_buffer.PushString(appID, APP_ID_SIZE);
			}
		}

		public class CSBuyItemTStoreRequest : CSPacket
		{
			public CSBuyItemTStoreRequest(string phoneNumber, string phoneModel, int gameID, int itemSeq, int itemNameSeq, byte saleCode, int buySeq)
				: base(516, PHONE_SIZE + MODEL_SIZE + 4 + 4 + 4 + 1 + 4)
			{
				_buffer.PushString(phoneNumber, PHONE_SIZE);
				_buffer.PushString(phoneModel, MODEL_SIZE);
				_buffer.PushInt(gameID);
				_buffer.PushInt(itemSeq);
				_buffer.PushInt(itemNameSeq);
				_buffer.PushByte(saleCode);
				_buffer.PushInt(buySeq);
			}
		}

		public class SCBuyItemTStoreRequest : SCPacket
		{
			public int BuySeq;
			public string PayCode;

			public SCBuyItemTStoreRequest(byte[] packet) : base(packet)
			{
				BuySeq = _buffer.PopInt();
				PayCode = PopString(PAY_CODE_SIZE);
			}
		}

		public class CSBuyItemTStoreResult : CSPacket
		{
			public CSBuyItemTStoreResult(string phoneNumber, string phoneModel, int buySeq, byte result, int gameID, int errCode, int subErrCode)
				: base(518, PHONE_SIZE + MODEL_SIZE + 4 + 1 + 4 + 4 + 4)
			{
				_buffer.PushString(phoneNumber, PHONE_SIZE);
				_buffer.PushString(phoneModel, MODEL_SIZE);
				_buffer.PushInt(buySeq);
				_buffer.PushByte(result);
				_buffer.PushInt(gameID);
				_buffer.PushInt(errCode);
				_buffer.PushInt(subErrCode);
			}
		}

		public class CSCheckGift : CSPacket
		{
			public CSCheckGift(int gameID, string phoneNumber, byte saleCode) : base(768, 4 + PHONE_SIZE + 1)
			{
				_buffer.PushInt(gameID);
				_buffer.PushString(phoneNumber, PHONE_SIZE);
				_buffer.PushByte(saleCode);
			}
		}

		public class SCCheckGift : SCPacket
		{
			public int gift_value;

			public SCCheckGift(byte[] packet) : base(packet)
			{
				gift_value = _buffer.PopInt();
			}
		}
	}
}
