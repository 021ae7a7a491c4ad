/*
 * Drives the game's billing exchanges with a remote server as a singleton component that survives
 * scene loads. Each public request stores its arguments, creates socket 0 and connects. While no
 * server info is cached, that first connection goes to BillingHost on a vendor port and only
 * fetches server info; OnClose then reconnects as socket 1 to the returned address, and OnConnet
 * sends the request chosen by _currentProcess. Replies are reassembled in OnReceive and stored in
 * the ret properties, and the socket is closed with the process set to Close. OnClose or OnError
 * then sets _done, and Update invokes the caller's callback once.
 */
using UnityEngine;
using System;

using AsyncSocket;

public class NetworkGO : MonoBehaviour
{
    private const string TestIP = "203.0.113.18";
    private const string RealIP = "203.0.113.37";
    public static string BillingHost = "127.0.0.1";

    private const int SKT_Port = 28024;
    private const int KT_Port = 28022;
    private const int LGU_Port = 28026;

    public static NetworkGO instance = null;
    /// <summary>
    /// Invoked from Update when the exchange finishes, whether it succeeded or failed, and cleared
    /// afterwards so it cannot fire twice.
    /// </summary>
    public CloseDele _deleClose;

    private string _retMessage;
    public string retMessage {get {return _retMessage;}}
    private int _retBuySeq;
    public int retBuySeq {get {return _retBuySeq;}}
    private string _retPayCode;
    public string retPayCode {get {return _retPayCode;}}
    private int _retGiftValue;
    public int retGiftValue {get {return _retGiftValue;}}

    /// <summary>
    /// Replaced by each CreateSocket call and set to null when an exchange ends, which stops Update
    /// from polling it.
    /// </summary>
    private AsyncSocket.AsyncSocketInterface _sock;

    /// <summary>
    /// Selects the request OnConnet sends; Close marks that the next OnClose ends the exchange
    /// instead of reconnecting.
    /// </summary>
    private Process _currentProcess;

    /// <summary>
    /// Cached after the first server-info reply and never cleared, so later requests connect
    /// straight to that address.
    /// </summary>
    private Network.Packet.SCGetServerInfo _serverInfo;
    /// <summary>
    /// True when the next received chunk starts a new packet and carries its header; false while a
    /// packet is partly assembled in _packet.
    /// </summary>
    private bool _packetEnded = true;
    public enum Vendor {SKT, KT, LGU};

    private Vendor _vendor;
    
    private string _phoneNumber;
    private string _phoneModel;
    private int _gameID;
    private int _itemSeq;
    private int _itemNameSeq;
    private byte _saleCode;
    private byte _result;
    private int _errCode;
    private int _subErrCode;
    private string _appID;

    private byte[] _packet;
    private int _packetLength;

    /// <summary>
    /// Id of the socket whose errors still count; set to -1 just before a deliberate close so an
    /// error raised during that close is ignored by OnError.
    /// </summary>
    private int _currentSocket = -1;

    private bool _done;

    public delegate void CloseDele();

    /// <summary>
    /// When server info is cached, the socket made by the caller is replaced by a new socket 1 that
    /// connects to the cached address. Otherwise the existing socket connects to BillingHost on the
    /// vendor's port; for example, Vendor.KT uses 28022.
    /// </summary>
    private void Connect(bool testServer)
    {
        if (_serverInfo != null)
        {
            CreateSocket((int)1);
            _sock.Connect(_appID, _serverInfo.IP, _serverInfo.Port);
            return;
        }

        short port = SKT_Port;
        switch (_vendor)
        {
            case Vendor.SKT:
                port = SKT_Port;
                break;
            case Vendor.KT:
                port = KT_Port;
                break;
            case Vendor.LGU:
                port = LGU_Port;
                break;
        }

        if (testServer)
        {
            _sock.Connect(_appID, BillingHost, port);	
        }
        else
        {
            _sock.Connect(_appID, BillingHost, port);	
        }
    }

    /// <summary>
    /// LGU traffic goes through the native-backed BillSocketAsyncSocketClient and other vendors
    /// through AsyncSocketClient; both get the same handlers, so the event flow below is identical
    /// for either.
    /// </summary>
    private void CreateSocket(int id)
    {
        if (_vendor == Vendor.LGU)
        {
            _sock = new BillSocketAsyncSocketClient((int)id);
        }
        else
        {
            _sock = new AsyncSocketClient((int)id);
        }
        _sock.OnConnet += OnConnet;
        _sock.OnClose += OnClose;
        _sock.OnSend += OnSend;
        _sock.OnReceive += OnReceive;
        _sock.OnError += OnError;
        _currentSocket = id;
    }

    public void CheckGift(bool testServer, Vendor vendor, int gameID, byte saleCode, string appID, CloseDele deleClose)
    {
        _gameID = gameID;
        _vendor = vendor;
        _saleCode = saleCode;
        _appID = appID;
        _done = false;
        _deleClose = deleClose;
        _retGiftValue = 0;
        _retMessage = null;

        CreateSocket((int)0);
        _currentProcess = Process.CheckGift;
        Connect(testServer);	
    }

    /// <summary>
    /// _retBuySeq starts from the value last saved under the key RBS by TStoreSucceeded, or 0, is
    /// sent with the SKT request, and is replaced by a 517 reply.
    /// </summary>
    public void BuyItemRequest(bool testServer, Vendor vendor, int gameID, int itemSeq, int itemNameSeq, byte saleCode, string appID, CloseDele deleClose)
    {
        _gameID = gameID;
        _itemSeq = itemSeq;
        _itemNameSeq = itemNameSeq;
        _saleCode = saleCode;
        _appID = appID;
        _vendor = vendor;

        _retBuySeq = PlayerPrefs.GetInt("RBS", 0);
        _done = false;
        _deleClose = deleClose;
        _retMessage = null;

        CreateSocket((int)0);
        _currentProcess = Process.ItemRequest;
        Connect(testServer);	
    }

    /// <summary>
    /// Persists the buy sequence from the latest 517 reply so the next BuyItemRequest, even after a
    /// restart, sends it.
    /// </summary>
    public void TStoreSucceeded()
    {
        PlayerPrefs.SetInt("RBS", _retBuySeq);
    }

    /// <summary>
    /// Only SKT reports purchase results to the server; for other vendors the callback runs
    /// synchronously, with no connection and no change to the ret properties.
    /// </summary>
    public void BuyItemResult(bool testServer, Vendor vendor, int gameID, byte result, int errCode, int subErrCode, CloseDele deleClose)
    {
        if (vendor != Vendor.SKT)
        {
            if (deleClose != null)
                deleClose();
            return;
        }

        CreateSocket((int)0);
        _gameID = gameID;
        _result = result;
        _errCode = errCode;
        _subErrCode = subErrCode;
        _vendor = vendor;
        _done = false;
        _deleClose = deleClose;
        _retMessage = null;

        _currentProcess = Process.ItemResult;
        Connect(testServer);
    }

    private enum Process {ItemRequest, ItemResult, CheckGift, Close};
    /// <summary>
    /// Registers the singleton and keeps the object across scene loads; the phone number and model
    /// read here go into the later request packets.
    /// </summary>
    void Awake()
    {
        instance = this;
        useGUILayout = false;

        DontDestroyOnLoad(this);

        _phoneNumber = RalratiaADBinding.getPhoneNumber();
        _phoneModel = SystemInfo.deviceModel;

        _deleClose = null;
    }
    /// <summary>
    /// Polling the socket here is what makes BillSocketAsyncSocketClient perform its reads. The
    /// callback runs only once _done is set by OnClose or OnError, and it is cleared right after,
    /// so each exchange notifies once.
    /// </summary>
    void Update()
    {
        if (_sock != null)
            _sock.Update();

        if (_done)
        {
            if (_deleClose != null)
            {
                _deleClose();
                _deleClose = null;
            }
            _done = false;
        }
    }

    /// <summary>
    /// Reassembles packets that may arrive split over several events. The first chunk must hold the
    /// header; its length sizes the buffer, and later chunks are appended until it is full. For
    /// example, a header length of 100 with a 60-byte chunk stores 60 and waits; a following
    /// 40-byte chunk completes it, while a 50-byte one overflows the 40 left and drops the packet.
    /// </summary>
    void OnReceive(object sender, AsyncSocketReceiveEventArgs e)
    {
        if (e.ReceiveData == null || e.ReceiveBytes < 0 || e.ReceiveBytes > e.ReceiveData.Length)
        {
            DropPacket();
            return;
        }

        if (_packetEnded == true)
        {
            short length = Network.Packet.GetLengthFromHeader(e.ReceiveData);
            // A non-positive length, or a first chunk longer than the declared packet, cannot be
            // framed and ends the exchange.
            if (length <= 0 || e.ReceiveBytes > length)
            {
                DropPacket();
                return;
            }

            _packet = new byte[length];
            Array.Copy(e.ReceiveData, 0, _packet, 0, e.ReceiveBytes);
            _packetLength = e.ReceiveBytes;

            if (length != e.ReceiveBytes)
            {
                _packetEnded = false;
                return;
            }
        }
        else
        {
            if (e.ReceiveBytes > _packet.Length - _packetLength)
            {
                DropPacket();
                return;
            }

            Array.Copy(e.ReceiveData, 0, _packet, _packetLength, e.ReceiveBytes);
            _packetLength += e.ReceiveBytes;

            if (_packetLength != _packet.Length)
                return;

            _packetEnded = true;
        }

        short command = Network.Packet.GetCommandFromHeader(_packet);
        sbyte ack = Network.Packet.GetAckFromHeader(_packet);
        Debug.Log("Length = " + _packet.Length + " Command = " + command.ToString("X") + " Ack = " + ack);
        // Any ack other than 1 is an error. GetErrorString also closes the socket, or, for codes
        // it has no text for, asks the server for the message, which arrives as a 261 reply.
        if (ack != 1)
        {
            _retMessage = GetErrorString(ack);
            if (_retMessage != null)
                Debug.Log(_retMessage);
            return ;
        }

        // Each handled reply stores its result, marks the process Close and closes, so OnClose
        // ends the exchange. The 265 reply keeps the current process instead, so OnClose
        // reconnects to the received address and sends the real request. Other commands are
        // ignored and leave the socket open.
        switch (command)
        {
            case 261:
                {
                    Network.Packet.SCGetExceptionMessage exceptionMessage = new Network.Packet.SCGetExceptionMessage(_packet);
                    _retMessage = exceptionMessage.Message;
                    if (_retMessage != null)
                        Debug.Log(_retMessage);
                    _currentProcess = Process.Close;
                    _currentSocket = -1;
                    _sock.Close();
                    break;
                }
            case 265:
                {
                    _serverInfo = new Network.Packet.SCGetServerInfo(_packet);
                    _currentSocket = -1;
                    _sock.Close();
                    break;
                }
            case 513:
                {
                    _currentProcess = Process.Close;
                    _currentSocket = -1;
                    _sock.Close();
                    break;
                }
            case 517:
                {
                    Network.Packet.SCBuyItemTStoreRequest request = new Network.Packet.SCBuyItemTStoreRequest(_packet);
                    _retBuySeq = request.BuySeq;
                    _retPayCode = request.PayCode;
                    _currentProcess = Process.Close;
                    _currentSocket = -1;
                    _sock.Close();
                    break;
                }
            case 519:
                {
                    _currentProcess = Process.Close;
                    _currentSocket = -1;
                    _sock.Close();
                    break;
                }
            case 769:
                {
                    Network.Packet.SCCheckGift giftPacket = new Network.Packet.SCCheckGift(_packet);
                    _retGiftValue = giftPacket.gift_value;
                    _currentProcess = Process.Close;
                    _currentSocket = -1;
                    _sock.Close();
                    break;
                }
        }
    }

    /// <summary>
    /// Resets reassembly so the next chunk is read as a new header, reports a network error message
    /// and ends the exchange through the close path.
    /// </summary>
    private void DropPacket()
    {
        _packetEnded = true;
        _packet = null;
        _packetLength = 0;
        _retMessage = "네트워크 에러";
        _currentProcess = Process.Close;
        _currentSocket = -1;
        _sock.Close();
    }

    /// <summary>
    /// Only errors from the current socket count. They end the exchange by setting _done and
    /// dropping the socket reference without calling Close.
    /// </summary>
    void OnError(object sender, AsyncSocketErrorEventArgs e)
    {
        if (e.AsyncSocketException != null)
            Debug.Log("[" + e.ID + "] OnError : " + e.AsyncSocketException.ToString());
        else
            Debug.Log("[" + e.ID + "] OnError : ");

        if (_currentSocket == e.ID)
        {
            _retMessage = "네트워크 에러";
            _done = true;
            _sock = null;
        }
    
    }

    /// <summary>
    /// Picks the first packet of a new connection. Without server info it always asks for that,
    /// whatever the process. With it, CheckGift is sent for every vendor, SKT uses its own request
    /// and result packets, and other vendors send a plain buy packet for ItemRequest. Each packet
    /// passes through EncodePacket.
    /// </summary>
    void OnConnet(object sender, AsyncSocketConnectionEventArgs e)
    {
        if (_serverInfo == null)
        {
            _sock.Send(EncodePacket(new Network.Packet.CSGetServerInfo(_gameID, _phoneNumber).Packet));
        }
        else if (_currentProcess == Process.CheckGift)
        {
            _sock.Send(EncodePacket(new Network.Packet.CSCheckGift(_gameID, _phoneNumber, _saleCode).Packet));
        }
        else if (_vendor == Vendor.SKT)
        {
            switch (_currentProcess)
            {
                case Process.ItemRequest: 
                    _sock.Send(EncodePacket(new Network.Packet.CSBuyItemTStoreRequest(_phoneNumber, _phoneModel, _gameID, _itemSeq, _itemNameSeq, _saleCode, _retBuySeq).Packet));		
                    break;
                case Process.ItemResult:
                    _sock.Send(EncodePacket(new Network.Packet.CSBuyItemTStoreResult(_phoneNumber, _phoneModel, _retBuySeq, _result, _gameID, _errCode, _subErrCode).Packet));		
                    break;
            }
        }
        else if (_currentProcess == Process.ItemRequest)
        {
            _sock.Send(EncodePacket(new Network.Packet.CSBuyItem(_phoneNumber, _phoneModel, _gameID, _itemSeq, _itemNameSeq, _saleCode, _appID).Packet));		
        }
    }

    /// <summary>
    /// A close in any process other than Close is the server-info hop: a new socket 1 connects to
    /// the address just received. A close after a final reply or error ends the exchange and lets
    /// Update run the callback.
    /// </summary>
    void OnClose(object sender, AsyncSocketConnectionEventArgs e)
    {
        Debug.Log("OnClose : " + e.ID);
        if (_currentProcess != Process.Close)
        {
            CreateSocket(1);
            _sock.Connect(_appID, _serverInfo.IP, _serverInfo.Port);
        }
        else
        {
            _done = true;
            _sock = null;
            _currentSocket = -1;
        }
    }

    void OnSend(object sender, AsyncSocketSendEventArgs e)
    {
    }

    /// <summary>
    /// Maps an error ack to message text for the current vendor, and LGU has more codes than the
    /// others. It is not a pure lookup: a known code closes the socket as a final result, while an
    /// unknown one returns null and sends a request for the message on the still-open socket.
    /// </summary>
    public string GetErrorString(int ack)
    {
        String errMessage = null;

        switch (_vendor)
        {
            case Vendor.SKT:
                switch (ack)
                {
                    case -1:
                        errMessage = "현재 네트워크 접속이 원활하지 않습니다. 잠시 후 다시 이용 바랍니다. (-1)";
                        Debug.Log(errMessage);
                        break;
                    case -2:
                        errMessage = "현재 네트워크 접속이 원활하지 않습니다. 잠시 후 다시 이용 바랍니다. (-2)";
                        break;
                    case -3:
                        errMessage = "요청하신 데이터가 없습니다.";
                        break;
                    case -6:
                        errMessage = "고객님은 월 구매한도로 인해 현재 사용이 불가하니, 다음달에 다시 이용하시기 바랍니다.";
                        break;
                    case -7:
                        errMessage = "고객님은 일 구매한도로 인해 현재 사용이 불가하니, 내일 다시 이용하시기 바랍니다.";
                        break;
                }
                break;
            case Vendor.KT:
                switch (ack)
                {
                    case -1:
                        errMessage = "현재 네트워크 접속이 원활하지 않습니다. 잠시 후 다시 이용 바랍니다. (-1)";
                        break;
                    case -2:
                        errMessage = "현재 네트워크 접속이 원활하지 않습니다. 잠시 후 다시 이용 바랍니다. (-2)";
                        break;
                    case -3:
                        errMessage = "요청하신 데이터가 없습니다.";
                        break;
                    case -6:
                        errMessage = "고객님은 월 구매한도로 인해 현재 사용이 불가하니, 다음달에 다시 이용하시기 바랍니다.";
                        break;
                    case -7:
                        errMessage = "고객님은 일 구매한도로 인해 현재 사용이 불가하니, 내일 다시 이용하시기 바랍니다.";
                        break;
                }
                break;
            case Vendor.LGU:
                switch (ack)
                {
                    case -1:
                        errMessage = "현재 네트워크 접속이 원활하지 않습니다. 잠시 후 다시 이용 바랍니다. (-1)";
                        break;
                    case -2:
                        errMessage = "현재 네트워크 접속이 원활하지 않습니다. 잠시 후 다시 이용 바랍니다. (-2)";
                        break;
                    case -3:
                        errMessage = "요청하신 데이터가 없습니다.";
                        break;
                    case -6:
                        errMessage = "고객님은 구매 한도로 인해 구매가 불가능합니다.";
                        break;
                    case -7:
                        errMessage = "고객님은 구매 한도로 인해 구매가 불가능합니다.";
                        break;		    
                    case -8:
                        errMessage = "LGT임직원은 사용이 불가함을 양해바랍니다.문의처 contact@billing.example";
                        break;
                    case -9:
                        errMessage = "펌웨어 업그레이드 이후 사용하세요";
                        break;
                    case -10:
                        errMessage = "정보료 상한금액이 초과되었습니다. 고객센터 [휴대폰:114/일반전화:1588-0010]";
                        break;
                }
                break;
        }

        if (errMessage == null)
        {
            _sock.Send(EncodePacket(new Network.Packet.CSGetExceptionMessage(_gameID, ack).Packet));
        }
        else
        {
            _currentProcess = Process.Close;
            _currentSocket = -1;
            _sock.Close();
        }

        return errMessage;
    }

    /// <summary>
    /// Only KT packets are Base64-encoded before sending; packets for other vendors go out
    /// unchanged.
    /// </summary>
    public byte[] EncodePacket(byte[] packet)
    {
        switch (_vendor)
        {
            case Vendor.KT:
                return Network.Packet.EncodeBase64(packet);
        }

        return packet;
    }
}
