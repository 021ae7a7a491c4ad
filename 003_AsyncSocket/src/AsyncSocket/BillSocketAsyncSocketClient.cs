/*
 * Adapts the socket interface to a socket run by native code through RalratiaADBinding, so each
 * operation is a blocking native call whose outcome is turned into an event. Connect, Send and
 * Close call the native side at once. On success they raise the connected, sent or closed event;
 * on failure they raise the error event with no exception. Reading is polled: Send arms a flag,
 * and the next Update performs one native read and raises a received event when bytes arrived.
 */
using UnityEngine;

namespace AsyncSocket
{
    public class BillSocketAsyncSocketClient : AsyncSocketInterface
    {
        private string _aid;
        private string _addr;
        private int _port;

        /// <summary>
        /// Set by Send and cleared before every read and by Close, so each send is followed by at
        /// most one read attempt from Update.
        /// </summary>
        private bool _read;

        public BillSocketAsyncSocketClient(int id)
        {
            this.id = id;
            _read = false;
        }

        /// <summary>
        /// Always returns true; a failed connect is reported only through the error event raised
        /// synchronously inside this call.
        /// </summary>
        public override bool Connect(string aid, string hostAddress, int port)
        {
            _aid = aid;
            _addr = hostAddress;
            _port = port;

            OnConnectCallback();
            
            return true;
        }

        private void OnConnectCallback()
        {
            if (RalratiaADBinding.billSocketConnect(_aid, _addr, _port))
            {
                AsyncSocketConnectionEventArgs eventArgs = new AsyncSocketConnectionEventArgs(id);
                Connected(eventArgs);
            }
            else
            {
                AsyncSocketErrorEventArgs args = new AsyncSocketErrorEventArgs(id, null);
                ErrorOccured(args);
            }
        }

        public override void Update()
        {
            if (_read)
            {
                OnReceiveCallBack();
            }
        }

        /// <summary>
        /// A result of -2 is the only value treated as an error. Zero or any other negative value,
        /// such as -1 off Android, raises nothing, and because the flag is already cleared no
        /// further read happens until the next Send.
        /// </summary>
        private void OnReceiveCallBack()
        {
            int bytes = RalratiaADBinding.billSocketReadBytes();

            _read = false;

            if (bytes == -2)
            {
                AsyncSocketErrorEventArgs arg = new AsyncSocketErrorEventArgs(id, null);
                ErrorOccured(arg);

                return;
            }

            if (bytes > 0)
            {
                byte[] data = RalratiaADBinding.billSocketGetBytes();

                // Event Handler 실행
                AsyncSocketReceiveEventArgs e = new AsyncSocketReceiveEventArgs(id, bytes, data);
                Received(e);
            }
        }

        public override bool Send(byte[] buffer)
        {
            OnSendCallBack(buffer);
            _read = true;
            return true;
        }

        private void OnSendCallBack(object buffer)
        {
            byte[] data = buffer as byte[];
            if (RalratiaADBinding.billSocketWriteBytes(data))
            {
                //Event Handler 실행
                AsyncSocketSendEventArgs e = new AsyncSocketSendEventArgs(id, 0);
                Sent(e);
            }
            else
            {
                AsyncSocketErrorEventArgs args = new AsyncSocketErrorEventArgs(id, null);
                ErrorOccured(args);
            }
        }

        public override void Close()
        {
            _read = false;
            OnCloseCallBack();
        }

        private void OnCloseCallBack()
        {
            if (RalratiaADBinding.billSocketClose())
            {
                // Event Handler 실행
                AsyncSocketConnectionEventArgs e = new AsyncSocketConnectionEventArgs(id);
                Closed(e);
            }
            else
            {
                AsyncSocketErrorEventArgs args = new AsyncSocketErrorEventArgs(id, null);
                ErrorOccured(args);
            }
        }
    }
}
