using System.IO;

/// <summary>
/// Read-only stream over a socket's receive buffer. It sees the buffer itself, not a copy, so it
/// shows whatever the socket has received into it; the values in it are read with RankingProtocol's
/// readers (platform byte order, fixed-width zero-padded UTF-8 strings).
/// </summary>
public class ReadMemoryStream : MemoryStream
{
	public ReadMemoryStream(byte[] buffer) : base(buffer, false)
	{
	}
}
