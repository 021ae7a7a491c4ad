// Stand-in server plumbing: the TCP listening, accepting and exact reads shared by the stand-ins for
// the ranking dispatch server, the ranking server and the carrier billing server. Loopback only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Servers
{
	public abstract class LoopbackServer
	{
		private readonly List<TcpListener> _listeners = new List<TcpListener>();
		private readonly List<TcpClient> _clients = new List<TcpClient>();
		private readonly object _lock = new object();

		/// <summary>Where each request is logged (one line each); nothing by default.</summary>
		public TextWriter Log = TextWriter.Null;

		/// <summary>Listens on 127.0.0.1:port (0 picks a free port) and returns the port.</summary>
		protected int Listen(int port)
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			lock (_lock) _listeners.Add(listener);
			int bound = ((IPEndPoint)listener.LocalEndpoint).Port;
			Thread accept = new Thread(() => AcceptLoop(listener, bound)) { IsBackground = true };
			accept.Start();
			return bound;
		}

		public virtual void Stop()
		{
			lock (_lock)
			{
				foreach (TcpListener l in _listeners) l.Stop();
				foreach (TcpClient c in _clients) c.Close();
				_listeners.Clear();
				_clients.Clear();
			}
		}

		private void AcceptLoop(TcpListener listener, int port)
		{
			while (true)
			{
				TcpClient client;
				try { client = listener.AcceptTcpClient(); }
				catch (Exception) { return; }
				lock (_lock) _clients.Add(client);
				Thread t = new Thread(() =>
				{
					try { Serve(client.GetStream(), port); }
					catch (Exception) { }
					finally
					{
						client.Close();
						lock (_lock) _clients.Remove(client);
					}
				}) { IsBackground = true };
				t.Start();
			}
		}

		/// <summary>Serves one connection until the peer closes it (a read then throws EndOfStreamException).</summary>
		protected abstract void Serve(NetworkStream stream, int localPort);

		protected void WriteLog(string line)
		{
			lock (_lock) Log.WriteLine(line);
		}
	}
}
