using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// 封包缓存数据结构，拆封，封包
/// </summary>
public class PacketBuffer {
	//数据包总长度.
	protected byte[] _buff;
	
	//参考值.
	protected int _curIndex;
	
	/// <summary>
	/// Writing starts at index zero; the size is fixed, and writing past the end throws.
	/// </summary>
	public PacketBuffer(int size)
	{
		_buff = new byte[size];
	}
	
	//封包数据初始化.
	public PacketBuffer(byte[] buff, int startIndex)
	{
		_buff	= buff;
		_curIndex   = startIndex;
	}
	
	/// <summary>
	/// 封包缓存数据内容
	/// </summary>
	public byte[] buff
	{
		get{return _buff;}
	}
	
	/// <summary>
	/// 封包缓存数据大小
	/// </summary>
	public int curIndex
    {
        get {return _curIndex;}
    }
	
	/// <summary>
	/// 封会中添加固定长度字符串
	/// </summary>
	/// <param name="strData"></param>
	/// <param name="length"></param>
	public void PushString(string strData,int length)
	{
		int strLen = strData.Length;
		
		// Longer strings are cut to the field length.
		if(strLen > length)
			strLen = length;
		
		for(int i = 0; i < strLen; i++)
		{
			// Convert.ToByte throws OverflowException for any character above 255, so only
			// single-byte characters fit.
			buff[_curIndex + i] = Convert.ToByte(strData[i]);
		}
		
		// Advances by the full field length even when the text is shorter; skipped bytes keep
		// whatever the buffer already held.
		_curIndex += length;
	}
	
	/// <summary>
	/// 封包中添加一个短整数
	/// </summary>
	/// <param name="shortData"></param>
	public void PushShort(Int16 shortData)
	{
		// BitConverter follows machine byte order, so sender and receiver must share it; on
		// little-endian hardware 0x0102 is written as 02 01.
		byte[] shortBuff = BitConverter.GetBytes(shortData);
		
		Buffer.BlockCopy(shortBuff, 0, buff, _curIndex, 2);
		
		_curIndex += 2;
	}
	
	/// <summary>
	/// 封包中获取一个短整数
	/// </summary>
	/// <returns></returns>
	public Int16 PopShort()
	{
		Int16 shortData;
		
		// Throws if fewer than two bytes remain after the read position.
		shortData = BitConverter.ToInt16(buff, _curIndex);
		
		_curIndex += 2;
		
		return shortData;
	}
	
	/// <summary>
	/// 封包中添加一个整数
	/// </summary>
	/// <param name="intData"></param>
	public void PushInt(Int32 intData)
	{
		byte[] intBuff = BitConverter.GetBytes(intData);
		
		Buffer.BlockCopy(intBuff, 0, buff, _curIndex, 4);
		
		_curIndex += 4;
	}
	
	/// <summary>
	/// 封包中获取一个整数
	/// </summary>
	/// <returns></returns>
	public int PopInt()
	{
		Int32 intData;
		
		intData = BitConverter.ToInt32(buff, _curIndex);
		
		_curIndex += 4;
		
		return intData;
	}
	
	/// <summary>
	/// 封包中添加一个64位整数
	/// </summary>
	/// <param name="int64Data"></param>
	public void PushInt64(Int64 int64Data)
	{
		byte[] int64Buff = BitConverter.GetBytes(int64Data);
		
		Buffer.BlockCopy(int64Buff, 0, buff, _curIndex, 8);
		
		_curIndex += 8;
	}
	
	/// <summary>
	/// 封包中获取一个64位整数
	/// </summary>
	/// <returns></returns>
	public Int64 PopInt64()
	{
		Int64 int64Data;
		
		int64Data = BitConverter.ToInt64(buff, _curIndex);
		
		_curIndex += 8;
		
		return int64Data;
	}
	
	/// <summary>
	/// 封包中添加一个字节
	/// </summary>
	/// <param name="byteData"></param>
	public void PushByte(byte byteData)
	{
		buff[_curIndex] = byteData;
		_curIndex++;
	}
	
	/// <summary>
	/// 封包中获取一个字节
	/// </summary>
	/// <returns></returns>
	public byte PopByte()
	{
		return buff[_curIndex++];
	}
	
	/// <summary>
	/// 封包中获取一个signed byte
	/// </summary>
	/// <returns></returns>
	public sbyte PopSByte()
	{
		// Reinterprets the bit pattern, so 0xFF reads as -1.
		return unchecked((sbyte)buff[_curIndex++]);
	}
}
