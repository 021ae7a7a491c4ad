/*
 * Defines the data carriers for an event-driven socket layer: a per-connection state holder that
 * pairs a Socket with a fixed-size receive buffer, and EventArgs types that report errors,
 * connections, sends, receives and accepted sockets. Every EventArgs type except the accept one is
 * tagged with an integer ID; the accept one carries the new Socket instead. AsyncSocketInterface
 * derives from AsyncSocketClass and supplies overridable Connect, Close, Send and Update members
 * whose bodies do nothing, so a subclass must override them for any real behaviour.
 */
using System;
using System.Net.Sockets;
using System.Xml.Serialization;

namespace AsyncSocket
{
	public class StateObject
	{
		/// <summary>
		/// Size of the buffer each StateObject allocates; BufferSize reports this constant even if
		/// Buffer is later replaced by an array of another length.
		/// </summary>
		public const int BUFFER_SIZE = 8196;
		private Socket worker;
		private byte[] buffer;

	    public StateObject(Socket worker)
	    {
	        this.worker = worker;
	        this.buffer = new byte[BUFFER_SIZE];
	    }

	    public Socket Worker
	    {
	      get{ return this.worker;}
	      set{ worker = value;}
	    }

	    public byte[] Buffer
	    {
	      get{  return this.buffer;}
	      set{   this.buffer = value;}
	    }

	    public int BufferSize
	    {
	      get{    return BUFFER_SIZE;}
	    }
  	}

	public class AsyncSocketErrorEventArgs : EventArgs 
	{
		private readonly Exception exception;
		private readonly int id;
		
		public AsyncSocketErrorEventArgs(int id, Exception exception )
		{
			this.id = id;
			this.exception = exception;
		}

		public Exception AsyncSocketException
		{
			get	{ return this.exception; }
		}

		public int ID
		{
			get	{ return this.id; }
		}
	}

	public class AsyncSocketConnectionEventArgs : EventArgs
	{
		private readonly int id;
		
		public AsyncSocketConnectionEventArgs(int id)
		{
			this.id = id;
		}
		
		public int ID
		{
			get	{ return this.id; }
		}
	}

	public class AsyncSocketSendEventArgs : EventArgs
	{
		private readonly int id;
		private readonly int sendBytes;
		
		public AsyncSocketSendEventArgs(int id, int sendBytes)
		{
			this.id = id;
			this.sendBytes = sendBytes;
		}
		
		public int SendBytes
		{
			get	{ return this.sendBytes; }
		}
		
		public int ID
		{
			get	{ return this.id; }
		}
    }
	

	public class AsyncSocketReceiveEventArgs : EventArgs
	{
		private readonly int id;
		private readonly int receiveBytes;
		private readonly byte[] receiveData;
		
		public AsyncSocketReceiveEventArgs(int id, int receiveBytes, byte[] receiveData)
		{
			this.id = id;
			this.receiveBytes = receiveBytes;
			this.receiveData = receiveData;
		}
		
		public int ReceiveBytes
		{
			get	{ return this.receiveBytes; }
		}

		public byte[] ReceiveData
		{
			get	{ return this.receiveData; }
		}
		
		public int ID
		{
			get	{ return this.id; }
		}
    }

	public class AsyncSocketAcceptEventArgs : EventArgs 
	{
		private readonly Socket conn;

		public AsyncSocketAcceptEventArgs(Socket conn)
		{
			this.conn = conn;
		}

		public Socket Worker
		{
			get	{ return this.conn; }
		}
	}
	
	public class AsyncSocketInterface : AsyncSocketClass
	{
		public AsyncSocketInterface()
		{
		}
		
		/// <summary>
		/// Always returns true and opens nothing; Send below behaves the same, so callers learn of
		/// success or failure only through an override.
		/// </summary>
		public virtual bool Connect(string aid, string hostAddress, int port)
		{
			return true;
		}

		public virtual void Close()
		{
		}

		public virtual bool Send(byte[] buffer)
		{
			return true;
		}	
		
		public virtual void Update()
		{
		}
	}
}
