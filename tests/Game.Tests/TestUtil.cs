using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Host;

namespace Game.Tests
{
	/// <summary>Small shared helpers for the tests.</summary>
	public static class TestUtil
	{
		/// <summary>A fresh temp PlayerPrefs file holding these int keys ("key", value, ...).</summary>
		public static string Prefs(params object[] intKeys)
		{
			string path = Path.GetTempFileName();
			using (StreamWriter w = new StreamWriter(path))
				for (int i = 0; i + 1 < intKeys.Length; i += 2)
					w.Write("I\t" + intKeys[i] + "\t" + intKeys[i + 1] + "\n");
			return path;
		}

		/// <summary>Steps 0.1 s frames, sleeping 10 ms of real time between, until done() or 5 s of wall time
		/// pass (for answers over loopback sockets); returns done().</summary>
		public static bool WaitReal(Func<bool> done)
		{
			Stopwatch sw = Stopwatch.StartNew();
			while (!done() && sw.Elapsed.TotalSeconds < 5)
			{
				ScriptRunner.Run("wait 0.1");
				Thread.Sleep(10);
			}
			return done();
		}
	}

	/// <summary>A loopback TCP fake: answers the n-th read (on whichever connection) with the n-th scripted
	/// reply, its chunks written 50 ms apart (a null reply closes the connection); then holds its
	/// connections open until disposed.</summary>
	public sealed class ScriptedServer : IDisposable
	{
		readonly TcpListener _listener;
		readonly List<TcpClient> _clients = new List<TcpClient>();
		readonly Queue<byte[][]> _replies;
		public readonly int Port;

		public ScriptedServer(int port, params byte[][][] replies)
		{
			_listener = new TcpListener(IPAddress.Loopback, port);
			_listener.Start();
			Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
			_replies = new Queue<byte[][]>(replies);
			new Thread(() =>
			{
				try
				{
					while (true)
					{
						TcpClient c = _listener.AcceptTcpClient();
						lock (_clients) _clients.Add(c);
						new Thread(() => Serve(c.GetStream())) { IsBackground = true }.Start();
					}
				}
				catch (Exception) { }
			}) { IsBackground = true }.Start();
		}

		void Serve(NetworkStream s)
		{
			try
			{
				byte[] buf = new byte[8192];
				while (s.Read(buf, 0, buf.Length) > 0)
				{
					byte[][] reply;
					lock (_replies) reply = _replies.Count > 0 ? _replies.Dequeue() : new byte[0][];
					if (reply == null) { s.Close(); return; }
					foreach (byte[] chunk in reply) { s.Write(chunk, 0, chunk.Length); Thread.Sleep(50); }
				}
			}
			catch (Exception) { }
		}

		/// <summary>A billing reply: 5-byte header (short length, short command, sbyte ack) and the body.</summary>
		public static byte[] Billing(short command, sbyte ack, byte[] body)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter w = new BinaryWriter(ms);
			w.Write((short)(5 + body.Length)); w.Write(command); w.Write(ack); w.Write(body);
			return ms.ToArray();
		}

		/// <summary>The server-info reply (265) naming 127.0.0.1:port for the second connection.</summary>
		public static byte[] ServerInfo(int port)
		{
			byte[] body = new byte[20];
			System.Text.Encoding.ASCII.GetBytes("127.0.0.1").CopyTo(body, 0);
			BitConverter.GetBytes(port).CopyTo(body, 16);
			return Billing(265, 1, body);
		}

		public void Dispose()
		{
			_listener.Stop();
			lock (_clients) foreach (TcpClient c in _clients) c.Close();
		}
	}
}
