/*
 * Base class for a TCP client whose network callbacks run on I/O threads but whose notifications
 * run on the thread that calls Update. Connect starts an asynchronous connect, and the callbacks
 * queue AsyncEvent objects under the _cs lock. Update moves the queued events to _processQ and
 * invokes them. After connecting, each read appends into _received at offset _receivedLen, then
 * calls the subclass's asyncParse, then starts another read, so whatever asyncParse leaves in
 * place stays at the front of the buffer. A zero-byte read or a read error queues a disconnect,
 * which calls onDisconnected and then closes the client.
 */
using System;
using System.Net.Sockets;
using UnityEngine;
using System.Collections.Generic;

// socket接口
// @notic 暂时不考虑重新连接的功能
public abstract class GameSocket
{
	protected static readonly int HEADER_SIZE = 5;
	protected static readonly int MAX_PACKET = 8192;

	protected TcpClient _tcpClient;
	protected byte[] _received = new byte[MAX_PACKET];
	protected int _receivedLen;
	protected string _targetHost = string.Empty;
	
	protected ConnectedDelegate _connectedDelegate;
	protected DisconnectedDelegate _disconnectedDelegate;
	protected object _cs = new object();
	protected List<AsyncEvent> _eventQ = new List<AsyncEvent>();
    protected List<AsyncEvent> _processQ = new List<AsyncEvent>();
	
	protected delegate void ConnectedDelegate(System.Exception e);
	protected delegate void DisconnectedDelegate(System.Exception e);
	protected abstract void onConnected(System.Exception e);
	protected abstract void onDisconnected(System.Exception e);
	
	protected abstract void asyncParse();
	protected abstract void OnConnectFailed(SocketException ex);
	
	protected class AsyncEvent
	{
        private System.Delegate _event;
		private object[] _params;

		public AsyncEvent(System.Delegate evt, params object[] ps)
		{
			_event = evt;
			_params = ps;
		}
		
		public void Invoke()
		{
			_event.DynamicInvoke(_params);
		}
	}
	
	public GameSocket(string targetHost) {
		_targetHost = targetHost;
		_connectedDelegate = new ConnectedDelegate(this.onConnected);
		_disconnectedDelegate = new DisconnectedDelegate(this.disconnected);
	}
	
	public virtual bool Connected {
		get {
			return _tcpClient != null && _tcpClient.Connected;
		}
	}
	
	public void Update() {
		// The lock is held only while moving events, so I/O threads adding events wait briefly,
		// and the handlers run outside the lock.
		lock (_cs) {
			_processQ.AddRange(_eventQ);
	        _eventQ.Clear();
		}
		
		// By index, so a handler that calls Close or Connect (which empty the queue) ends the loop.
		for (int i = 0; i < _processQ.Count; i++) {
			_processQ[i].Invoke();
		}
		
	    _processQ.Clear();
	}
	
	public void Connect(string address, int port) {
		// An earlier client is closed first, so the events its close raises are dropped below.
		if (_tcpClient != null) _tcpClient.Close();
		lock (_cs) {
			_eventQ.Clear();
	        _processQ.Clear();
		}
		
		try {
			_tcpClient = new TcpClient(AddressFamily.InterNetwork);
			_tcpClient.BeginConnect(address, port, new AsyncCallback(asyncConnected), this);
		} catch (SocketException ex) {
			OnConnectFailed(ex);
		}
	}
	
	public void Send(byte[] data) {
		if (_tcpClient == null || !_tcpClient.Connected) {
			return;
		}		
		try {
			_tcpClient.GetStream().BeginWrite(data, 0, data.Length, new AsyncCallback(asyncSendComplete), _tcpClient);
		} catch (Exception e) {
			Debug.Log(string.Format("[network] send packet failed, ex:{0}", e.Message));
			Close();
		}
	}
	
	public virtual void Close() {
		_receivedLen = 0;
		
		lock (_cs) {
			_eventQ.Clear();
	        _processQ.Clear();
		}
		
		if (_tcpClient != null) {
			_tcpClient.Close();
			_tcpClient = null;
		}
	}
	
	protected void addEvent(AsyncEvent e) {
		lock (_cs) {			
			_eventQ.Add(e);
		}
	}
	
	private void asyncConnected(IAsyncResult ar) {
		try {
			_tcpClient.EndConnect(ar);
			_receivedLen = 0;			
			// An explicit one-element array is passed so the delegate receives a single null
			// argument; passing null alone would bind to the params array itself.
			addEvent(new AsyncEvent(_connectedDelegate, new object[] { null }));
			asyncReceive();
		} catch (Exception e) {
			addEvent(new AsyncEvent(_connectedDelegate, e));
		}		
	}
	
	private void asyncReceive() {
		try {
			// Reads only into the free space after _receivedLen, passing the client as state so
			// the callback can tell which client the read belonged to.
			_tcpClient.GetStream().BeginRead(_received, _receivedLen, _received.Length - _receivedLen, new AsyncCallback(asyncReceived), _tcpClient);
		} catch (Exception e) {
			addEvent(new AsyncEvent(_disconnectedDelegate, e));
		}
	}
	
	/// <summary>
	/// Runs from Update as the target of _disconnectedDelegate, so onDisconnected sees the client
	/// still set before it is closed and cleared.
	/// </summary>
	private void disconnected(Exception e) {
		onDisconnected(e);
			if (_tcpClient != null) {
			_tcpClient.Close();
			_tcpClient = null;
		}
	}
	
	private void asyncReceived(IAsyncResult ar) {
		try {
			int count = 0;
			if (ar.AsyncState is TcpClient) {
				count = (ar.AsyncState as TcpClient).GetStream().EndRead(ar);
			}
			// A read of a client already closed or replaced reports nothing to the current one.
			if (ar.AsyncState != _tcpClient) return;
			// A zero-byte read means the peer closed the connection.
			if (count == 0) { addEvent(new AsyncEvent(_disconnectedDelegate, new object[] { null })); return; }
			
			_receivedLen += count;
			asyncParse();
			asyncReceive();
		} catch (Exception e) {
			if (ar.AsyncState == _tcpClient) addEvent(new AsyncEvent(_disconnectedDelegate, e));
		}
	}
	
	/// <summary>
	/// Errors from ending the write are ignored, so Send reports no failure once BeginWrite has
	/// started.
	/// </summary>
	private void asyncSendComplete(IAsyncResult ar) {
		try {
			if (ar.AsyncState is TcpClient) {
				(ar.AsyncState as TcpClient).GetStream().EndWrite(ar);
			}
		} catch (Exception) {}
	}
}
