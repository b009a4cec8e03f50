/*
 * Carries ZensaVel frames over a link from the connection factory. On a Master link (serial,
 * Bluetooth, Ethernet converter) the frames go out as they are; on a Client link (USB or Ethernet
 * to a display) they travel inside the PCI frames of a session: the session is opened, the display
 * checks the PIN (a set network access level poll), every message the display hands on is
 * acknowledged and a heartbeat keeps the session alive. Whole frames are cut from what the link
 * reads and reported through the events; one poll at a time awaits its response, which is the
 * next response frame from the polled address with the poll's command. The three timers: the poll
 * timer reads the link, the end timer ends the wait for a response, the third (magTimer) sends the
 * heartbeat.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Connection;
using PCInterfaceProtocol;
using RemoteModel.Core;
using RemoteModel.Exceptions;
using ZensaVel;
using PCICommand = PCInterfaceProtocol.Command;
using ZensaVelCommand = ZensaVel.Command;
using ITimer = RemoteModel.Core.ITimer;

namespace RemoteModel.Communications
{
    public class ComManager : IComManager
    {
        /// <summary>
        /// Milliseconds between two reads of the link.
        /// </summary>
        private const int ReadInterval = 10;
        /// <summary>
        /// Milliseconds between two heartbeats of a PCI session.
        /// </summary>
        private const int HeartbeatInterval = 5000;
        /// <summary>
        /// Wait for each answer while the session opens.
        /// </summary>
        private const int SessionTimeout = (int)ResponseTimeout.QuickQuery;

        private static readonly StartChar[] ResponseStarts =
        {
            StartChar.ShortResponse, StartChar.PollResponseV3, StartChar.PollPSUResponse, StartChar.StandardResponseV2,
            StartChar.StandardResponseV3, StartChar.StandardResponsePSU, StartChar.StandardResponsePCV2, StartChar.StandardResponsePCV3
        };

        /// <summary>
        /// What the poll in hand waits for: a ZensaVel frame, or a PCI frame while the session is
        /// being opened or set to listen.
        /// </summary>
        private class Reply
        {
            public bool IsPCI;
            public Func<byte[], bool> Matches;
            public Action<byte[], Exception> Done;
        }

        private readonly IConnectionFactory _factory;
        private readonly ITimer _pollTimer;
        private readonly ITimer _endTimer;
        private readonly ITimer _heartbeatTimer;
        private readonly object _lock = new object();
        private IConnection _connection;
        private bool _isClient;
        private byte[] _received = new byte[0];
        private Reply _reply;

        public event EventHandler<ConnectionEventArgs> ConnectedChanged;
        public event EventHandler<MessageExchangedEventArgs> PCIMessageReceived;
        public event EventHandler<MessageExchangedEventArgs> PCIMessageSent;
        public event EventHandler<MessageExchangedEventArgs> ZensaVelMessageReceived;
        public event EventHandler<MessageExchangedEventArgs> ZensaVelMessageSent;

        public bool IsConnected { get; private set; }

        public DeviceConnection DeviceConnectionType { get; private set; }

        public byte SessionAddress { get; private set; }

        public ComManager(IConnectionFactory factory, ITimer pollTimer, ITimer endTimer, ITimer magTimer)
        {
            _factory = factory;
            _pollTimer = pollTimer;
            _endTimer = endTimer;
            _heartbeatTimer = magTimer;
            _pollTimer.Tick += PollTimer_Tick;
            _endTimer.Tick += EndTimer_Tick;
            _heartbeatTimer.Tick += HeartbeatTimer_Tick;
        }

        public void Connect(ConnectionInfo connection, int password, Action<Exception> finished)
        {
            SynchronizationContext context = SynchronizationContext.Current;
            IConnection link;
            try
            {
                link = Create(connection);
            }
            catch (Exception ex)
            {
                finished(ConnectingError(connection, ex));
                return;
            }
            // Opening a socket or port may take a while: it runs on the thread pool and the rest
            // goes on in the caller's context, where the timers are started.
            Task.Run(() => link.Open()).ContinueWith(task =>
            {
                SendOrPostCallback opened = state => Opened(link, connection, password, task.Exception, finished);
                if (context != null)
                {
                    context.Post(opened, null);
                }
                else
                {
                    opened(null);
                }
            });
        }

        private IConnection Create(ConnectionInfo connection)
        {
            switch (connection.Type)
            {
                case ConnectionType.USB:
                    return _factory.CreateUSB(connection.PortName);
                case ConnectionType.EthernetConverter:
                    return _factory.CreateEthernet(connection.IPAddress, connection.Port);
                case ConnectionType.Bluetooth:
                    return _factory.CreateBluetooth(connection.PortName);
                default:
                    return _factory.CreateSerial(connection.PortName);
            }
        }

        private static Exception ConnectingError(ConnectionInfo connection, Exception error)
        {
            if (error is AggregateException)
            {
                error = error.InnerException;
            }
            ConnectingRemoteModelException.ErrorType type = connection.Type == ConnectionType.USB
                ? ConnectingRemoteModelException.ErrorType.USBIOException
                : ConnectingRemoteModelException.ErrorType.OtherPhysicalException;
            return new ConnectingRemoteModelException(type, error.Message, error);
        }

        private void Opened(IConnection link, ConnectionInfo connection, int password, Exception error, Action<Exception> finished)
        {
            if (error != null)
            {
                finished(ConnectingError(connection, error));
                return;
            }
            lock (_lock)
            {
                _connection = link;
                _isClient = connection.EndPoint == EndPointType.Client;
                _received = new byte[0];
                DeviceConnectionType = connection.DeviceConnection;
                _pollTimer.Interval = ReadInterval;
                _pollTimer.Start();
            }
            if (!_isClient)
            {
                SetConnected(true);
                finished(null);
                return;
            }
            Reply accepted = new Reply
            {
                IsPCI = true,
                Matches = frame => PCIProtocol.MsgTypeReceived(frame) == PCICommand.CommunicationAccepted,
                Done = (frame, sessionError) => SessionAccepted(frame, sessionError, password, finished)
            };
            Send(null, PCIProtocol.CreateOpenCommunicationSessionMsg(), accepted, SessionTimeout);
        }

        private void SessionAccepted(byte[] frame, Exception error, int password, Action<Exception> finished)
        {
            if (error != null)
            {
                CloseLink();
                finished(error is TimeoutRemoteModelException ? error
                    : new ConnectingRemoteModelException(ConnectingRemoteModelException.ErrorType.SessionException, error.Message, error));
                return;
            }
            byte address;
            byte displayType;
            byte version;
            PCIProtocol.DecodeAcceptedMsg(frame, out address, out displayType, out version);
            SessionAddress = address;
            SendPoll(CreateSetNetworkAccessLevelPoll(address, password), SessionTimeout, (response, accessError) =>
            {
                if (accessError == null && DecodeAccessLevel(response) == 0)
                {
                    accessError = new ResponseProcessingRemoteModelException("The display refused the password.");
                }
                if (accessError != null)
                {
                    CloseLink();
                    finished(accessError);
                    return;
                }
                _heartbeatTimer.Interval = HeartbeatInterval;
                _heartbeatTimer.Start();
                SetConnected(true);
                finished(null);
            });
        }

        /// <summary>
        /// The poll that hands the display the 4-digit PIN (four ASCII digits); it answers with the
        /// NetworkAccessLevelCode the PIN grants, 0 when it grants none.
        /// </summary>
        private static byte[] CreateSetNetworkAccessLevelPoll(byte address, int password)
        {
            byte[] message = new byte[13];
            int index = 0;
            index += ZensaVelEncodingTools.EncodeByte((byte)StartChar.StandardPollV3, message, index);
            index += ZensaVelEncodingTools.EncodeByte((byte)(0x80 + address), message, index);
            index += ZensaVelEncodingTools.EncodeByte((byte)ZensaVelCommand.SetNetworkAccessLevel, message, index);
            index += ZensaVelEncodingTools.EncodeShortASCIIHexa(4, message, index, 3);
            index += ZensaVelEncodingTools.EncodeASCIIText(password.ToString("D4"), message, index, 4);
            index += ZensaVelEncodingTools.EncodeByteASCIIHexa(ZensaVelEncodingTools.CalculateXORSum(message), message, index);
            ZensaVelEncodingTools.EncodeByte((byte)HexTable.Cr, message, index);
            return message;
        }

        private static NetworkAccessLevelCode DecodeAccessLevel(byte[] response)
        {
            int index = 0;
            return (NetworkAccessLevelCode)ZensaVelDecodingTools.DecodeByteASCIIHexa(ZensaVelDecodingTools.DecodeExtraData(response), ref index, 2);
        }

        public void Disconnect()
        {
            IConnection link;
            bool isClient;
            lock (_lock)
            {
                link = _connection;
                isClient = _isClient;
            }
            if (link == null)
            {
                return;
            }
            Exception error = null;
            try
            {
                if (isClient)
                {
                    Write(link, PCIProtocol.CreateCloseCommunicationSessionMsg(), null);
                }
            }
            catch (Exception ex)
            {
                error = ex;
            }
            error = CloseLink() ?? error;
            if (error != null)
            {
                throw new DisconnectingRemoteModelException(error.Message, error);
            }
        }

        /// <summary>
        /// Stops the timers, closes the link and ends a wait in hand; raises ConnectedChanged when
        /// the link was usable. Returns what Close threw.
        /// </summary>
        private Exception CloseLink()
        {
            IConnection link;
            Reply reply;
            lock (_lock)
            {
                link = _connection;
                reply = _reply;
                _connection = null;
                _reply = null;
                _pollTimer.Stop();
                _endTimer.Stop();
                _heartbeatTimer.Stop();
            }
            Exception error = null;
            try
            {
                if (link != null)
                {
                    link.Close();
                }
            }
            catch (Exception ex)
            {
                error = ex;
            }
            if (reply != null)
            {
                reply.Done(null, new CommunicationRemoteModelException("The link was closed."));
            }
            SetConnected(false);
            return error;
        }

        public void SendPoll(byte[] poll, int timeout, Action<byte[], Exception> responseReceived)
        {
            Reply reply = null;
            if (responseReceived != null)
            {
                reply = new Reply { Matches = response => IsResponseTo(poll, response), Done = responseReceived };
            }
            bool isClient;
            lock (_lock)
            {
                isClient = _isClient;
            }
            Send(poll, isClient ? PCIProtocol.CreateSendCommandMsg(poll) : poll, reply, timeout);
        }

        public void Listen(bool listen, Action<Exception> finished)
        {
            bool isClient;
            lock (_lock)
            {
                isClient = _isClient;
            }
            if (!isClient)
            {
                // The PC reads the whole bus on a Master link anyway.
                finished(null);
                return;
            }
            Reply acknowledged = new Reply
            {
                IsPCI = true,
                Matches = frame => PCIProtocol.MsgTypeReceived(frame) == PCICommand.ACK,
                Done = (frame, error) => finished(error)
            };
            Send(null, listen ? PCIProtocol.CreateListenMsg() : PCIProtocol.CreateStopListenMsg(), acknowledged, SessionTimeout);
        }

        /// <summary>
        /// A response answers a poll when it comes from the polled address with the poll's
        /// command, or, for a short poll, when it is the short response of that address.
        /// </summary>
        private static bool IsResponseTo(byte[] poll, byte[] response)
        {
            if (!ResponseStarts.Contains((StartChar)response[0]) || response[1] != poll[1])
            {
                return false;
            }
            if (poll[0] == (byte)StartChar.ShortPoll || response[0] == (byte)StartChar.ShortResponse)
            {
                return poll[0] == (byte)StartChar.ShortPoll && response[0] == (byte)StartChar.ShortResponse;
            }
            return response[2] == poll[2];
        }

        /// <summary>
        /// Writes frame (a PCI frame on a Client link) and, when reply is set, waits timeout
        /// milliseconds for it; a failed write ends the wait and the link.
        /// </summary>
        private void Send(byte[] zensaVelMessage, byte[] frame, Reply reply, int timeout)
        {
            IConnection link;
            Reply superseded = null;
            lock (_lock)
            {
                link = _connection;
                if (link != null && reply != null)
                {
                    superseded = _reply;
                    _reply = reply;
                    _endTimer.Interval = timeout;
                    _endTimer.Start();
                }
            }
            if (superseded != null)
            {
                superseded.Done(null, new CommunicationRemoteModelException("Another poll was sent before the response came."));
            }
            if (link == null)
            {
                if (reply != null)
                {
                    reply.Done(null, new CommunicationRemoteModelException("No link is open."));
                }
                return;
            }
            try
            {
                Write(link, frame, zensaVelMessage);
            }
            catch (Exception ex)
            {
                Lost(ex);
            }
        }

        private void Write(IConnection link, byte[] frame, byte[] zensaVelMessage)
        {
            if (_isClient)
            {
                Raise(PCIMessageSent, frame);
            }
            if (zensaVelMessage != null)
            {
                Raise(ZensaVelMessageSent, zensaVelMessage);
            }
            link.WriteData(frame);
        }

        private void Lost(Exception error)
        {
            Reply reply;
            lock (_lock)
            {
                reply = _reply;
                _reply = null;
            }
            if (reply != null)
            {
                reply.Done(null, new CommunicationRemoteModelException(error.Message, error));
            }
            CloseLink();
        }

        private void PollTimer_Tick(object sender, EventArgs e)
        {
            IConnection link;
            lock (_lock)
            {
                link = _connection;
            }
            if (link == null)
            {
                return;
            }
            byte[] data;
            try
            {
                data = link.ReadData();
            }
            catch (Exception ex)
            {
                Lost(ex);
                return;
            }
            if (data.Length == 0)
            {
                return;
            }
            lock (_lock)
            {
                _received = _received.Concat(data).ToArray();
            }
            byte[] frame;
            while ((frame = NextFrame()) != null)
            {
                if (_isClient)
                {
                    HandlePCIFrame(frame);
                }
                else
                {
                    HandleZensaVelFrame(frame);
                }
            }
        }

        /// <summary>
        /// Cuts the next whole frame off the received bytes, dropping bytes that start none.
        /// </summary>
        private byte[] NextFrame()
        {
            lock (_lock)
            {
                while (_received.Length > 0)
                {
                    byte[] frame;
                    if (_isClient)
                    {
                        byte[] rest;
                        if (_received[0] < (byte)PCICommand.OpenSession || _received[0] > (byte)PCICommand.Hearbeat)
                        {
                            _received = _received.Skip(1).ToArray();
                            continue;
                        }
                        if (!PCIProtocol.IsCompleteMessage(_received, out frame, out rest))
                        {
                            // The Ethernet link drops a zero byte that ends what it read (a
                            // converter's filler), so a frame whose CRC is 0 may come without it:
                            // a frame short of its CRC alone, whose bytes XOR to 0, is whole.
                            if (_received.Length < 3 || _received.Length != PCIProtocol.DataLength(_received) + 3 || PCIProtocol.CRC(_received) != 0)
                            {
                                return null;
                            }
                            frame = _received.Concat(new byte[1]).ToArray();
                            rest = new byte[0];
                        }
                        _received = rest;
                        if (PCIProtocol.IsValidMsg(frame))
                        {
                            return frame;
                        }
                        continue;
                    }
                    int length = ZensaVelFrameLength(_received);
                    if (length == 0 || _received.Length < length)
                    {
                        return null;
                    }
                    frame = length > 0 ? _received.Take(length).ToArray() : null;
                    if (frame != null && ZensaVelProtocol.IsValidMsg(frame))
                    {
                        _received = _received.Skip(length).ToArray();
                        return frame;
                    }
                    _received = _received.Skip(1).ToArray();
                }
                return null;
            }
        }

        /// <summary>
        /// Length of the ZensaVel frame that starts the bytes, 0 while its length field has not
        /// come, -1 when no frame starts there.
        /// </summary>
        private static int ZensaVelFrameLength(byte[] data)
        {
            switch ((StartChar)data[0])
            {
                case StartChar.ShortPoll:
                    return 3;
                case StartChar.ShortResponse:
                    return 11;
                default:
                    if (!Enum.IsDefined(typeof(StartChar), (int)data[0]))
                    {
                        return -1;
                    }
                    return data.Length < 6 ? 0 : ZensaVelProtocol.DataLength(data) + 9;
            }
        }

        private void HandlePCIFrame(byte[] frame)
        {
            Raise(PCIMessageReceived, frame);
            switch (PCIProtocol.MsgTypeReceived(frame))
            {
                case PCICommand.ZensavelMessageReceived:
                    WritePCI(PCIProtocol.CreateACK());
                    HandleZensaVelFrame(PCIProtocol.DecodeSNMsgReceived(frame));
                    break;
                case PCICommand.Hearbeat:
                    WritePCI(PCIProtocol.CreateACK());
                    break;
                case PCICommand.NACK:
                    NACKErrorCode code = PCIProtocol.DecodeNACKTypeReceived(frame);
                    Exception error = code == NACKErrorCode.ZensavelTimeout
                        ? (Exception)new TimeoutRemoteModelException("The display got no response from the bus.")
                        : new CommunicationRemoteModelException("The display refused the message: " + code);
                    Complete(reply => true, null, error);
                    break;
                default:
                    Complete(reply => reply.IsPCI && reply.Matches(frame), frame, null);
                    break;
            }
        }

        private void HandleZensaVelFrame(byte[] frame)
        {
            Raise(ZensaVelMessageReceived, frame);
            Complete(reply => !reply.IsPCI && reply.Matches(frame), frame, null);
        }

        private void WritePCI(byte[] frame)
        {
            IConnection link;
            lock (_lock)
            {
                link = _connection;
            }
            if (link == null)
            {
                return;
            }
            try
            {
                Write(link, frame, null);
            }
            catch (Exception ex)
            {
                Lost(ex);
            }
        }

        /// <summary>
        /// Ends the wait in hand, if matches accepts it, with the frame or the error.
        /// </summary>
        private void Complete(Func<Reply, bool> matches, byte[] frame, Exception error)
        {
            Reply reply;
            lock (_lock)
            {
                reply = _reply;
                if (reply == null || !matches(reply))
                {
                    return;
                }
                _reply = null;
                _endTimer.Stop();
            }
            reply.Done(frame, error);
        }

        private void EndTimer_Tick(object sender, EventArgs e)
        {
            Reply reply;
            lock (_lock)
            {
                _endTimer.Stop();
                reply = _reply;
                _reply = null;
            }
            if (reply != null)
            {
                reply.Done(null, new TimeoutRemoteModelException("No response within " + _endTimer.Interval + " ms."));
            }
        }

        private void HeartbeatTimer_Tick(object sender, EventArgs e)
        {
            WritePCI(PCIProtocol.CreateHearbeat());
        }

        private void SetConnected(bool isConnected)
        {
            if (IsConnected == isConnected)
            {
                return;
            }
            IsConnected = isConnected;
            EventHandler<ConnectionEventArgs> handler = ConnectedChanged;
            if (handler != null)
            {
                handler(this, new ConnectionEventArgs(isConnected));
            }
        }

        private void Raise(EventHandler<MessageExchangedEventArgs> handler, byte[] message)
        {
            if (handler != null)
            {
                handler(this, new MessageExchangedEventArgs(message));
            }
        }
    }
}
