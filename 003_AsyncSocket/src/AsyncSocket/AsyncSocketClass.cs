using System;

namespace AsyncSocket
{
	/// <summary>
	/// Base of the sockets: the id they report in every event, the events a user hooks, and the
	/// raisers the socket classes call. A raiser with no handler hooked does nothing.
	/// </summary>
	public class AsyncSocketClass
	{
		protected int id;

		public event EventHandler<AsyncSocketConnectionEventArgs> OnConnet;
		public event EventHandler<AsyncSocketConnectionEventArgs> OnClose;
		public event EventHandler<AsyncSocketSendEventArgs> OnSend;
		public event EventHandler<AsyncSocketReceiveEventArgs> OnReceive;
		public event EventHandler<AsyncSocketErrorEventArgs> OnError;

		protected virtual void Connected(AsyncSocketConnectionEventArgs e)
		{
			if (OnConnet != null)
				OnConnet(this, e);
		}

		protected virtual void Closed(AsyncSocketConnectionEventArgs e)
		{
			if (OnClose != null)
				OnClose(this, e);
		}

		protected virtual void Sent(AsyncSocketSendEventArgs e)
		{
			if (OnSend != null)
				OnSend(this, e);
		}

		protected virtual void Received(AsyncSocketReceiveEventArgs e)
		{
			if (OnReceive != null)
				OnReceive(this, e);
		}

		protected virtual void ErrorOccured(AsyncSocketErrorEventArgs e)
		{
			if (OnError != null)
				OnError(this, e);
		}
	}
}
