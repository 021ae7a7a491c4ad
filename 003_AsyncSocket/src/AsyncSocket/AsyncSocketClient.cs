using System;
using System.Collections.Generic;
using System.Net.Sockets;

namespace AsyncSocket
{
	/// <summary>
	/// TCP socket whose connect, send and receive run asynchronously; their outcomes are queued and
	/// raised from Update, on the caller's (main) thread. After Close, nothing more is raised but
	/// the Closed event.
	/// </summary>
	public class AsyncSocketClient : AsyncSocketInterface
	{
		private Socket _socket;
		private bool _closed;
		private readonly object _lock = new object();
		private readonly List<Action> _events = new List<Action>();

		public AsyncSocketClient(int id)
		{
			this.id = id;
		}

		private void Queue(Action raise)
		{
			lock (_lock)
			{
				if (!_closed)
					_events.Add(raise);
			}
		}

		private void QueueError(Exception e)
		{
			AsyncSocketErrorEventArgs args = new AsyncSocketErrorEventArgs(id, e);
			Queue(() => ErrorOccured(args));
		}

		/// <summary>
		/// Returns at once; Connected or ErrorOccured is raised by a later Update.
		/// </summary>
		public override bool Connect(string aid, string hostAddress, int port)
		{
			try
			{
				_socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
				_socket.BeginConnect(hostAddress, port, new AsyncCallback(OnConnectCallback), _socket);
			}
			catch (Exception e)
			{
				QueueError(e);
			}
			return true;
		}

		private void OnConnectCallback(IAsyncResult ar)
		{
			try
			{
				Socket worker = (Socket)ar.AsyncState;
				worker.EndConnect(ar);
				AsyncSocketConnectionEventArgs args = new AsyncSocketConnectionEventArgs(id);
				Queue(() => Connected(args));
				Receive(new StateObject(worker));
			}
			catch (Exception e)
			{
				QueueError(e);
			}
		}

		private void Receive(StateObject state)
		{
			state.Worker.BeginReceive(state.Buffer, 0, state.BufferSize, SocketFlags.None, new AsyncCallback(OnReceiveCallBack), state);
		}

		/// <summary>
		/// Each chunk is raised with its own copy of the bytes, since the buffer is read into again at
		/// once. A read of 0 bytes means the peer closed the connection.
		/// </summary>
		private void OnReceiveCallBack(IAsyncResult ar)
		{
			try
			{
				StateObject state = (StateObject)ar.AsyncState;
				int bytes = state.Worker.EndReceive(ar);
				if (bytes == 0)
				{
					AsyncSocketConnectionEventArgs closed = new AsyncSocketConnectionEventArgs(id);
					Queue(() => Closed(closed));
					return;
				}

				byte[] data = new byte[bytes];
				Array.Copy(state.Buffer, data, bytes);
				AsyncSocketReceiveEventArgs args = new AsyncSocketReceiveEventArgs(id, bytes, data);
				Queue(() => Received(args));
				Receive(state);
			}
			catch (Exception e)
			{
				QueueError(e);
			}
		}

		public override bool Send(byte[] buffer)
		{
			try
			{
				_socket.BeginSend(buffer, 0, buffer.Length, SocketFlags.None, new AsyncCallback(OnSendCallBack), _socket);
			}
			catch (Exception e)
			{
				QueueError(e);
				return false;
			}
			return true;
		}

		private void OnSendCallBack(IAsyncResult ar)
		{
			try
			{
				int bytes = ((Socket)ar.AsyncState).EndSend(ar);
				AsyncSocketSendEventArgs args = new AsyncSocketSendEventArgs(id, bytes);
				Queue(() => Sent(args));
			}
			catch (Exception e)
			{
				QueueError(e);
			}
		}

		/// <summary>
		/// Drops whatever is still queued, closes the socket and queues Closed for the next Update.
		/// </summary>
		public override void Close()
		{
			AsyncSocketConnectionEventArgs args = new AsyncSocketConnectionEventArgs(id);
			lock (_lock)
			{
				_events.Clear();
				_events.Add(() => Closed(args));
				_closed = true;
			}
			if (_socket != null)
			{
				_socket.Close();
				_socket = null;
			}
		}

		/// <summary>
		/// Raises the queued events one at a time, so a handler that closes the socket stops the
		/// rest (only Closed follows).
		/// </summary>
		public override void Update()
		{
			while (true)
			{
				Action raise;
				lock (_lock)
				{
					if (_events.Count == 0)
						return;
					raise = _events[0];
					_events.RemoveAt(0);
				}
				raise();
			}
		}
	}
}
