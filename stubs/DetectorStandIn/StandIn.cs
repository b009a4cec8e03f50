/*
 * Stand-in for a detector bus reached over TCP (a device is not rebuilt), for RemoteSW's Ethernet
 * links on this machine. It listens on 127.0.0.1 and takes each client's bytes either as plain
 * ZensaVel frames, which the bus answers as they are (an Ethernet-to-bus converter), or as PCI
 * frames (a display): the session opens, the PIN comes in a set network access level poll to the
 * display, polls arrive in Send Command frames and their answers go back in Message Received
 * frames, or a NACK when no device answers; while the client listens, the display hands on its own
 * short polls of the bus and their answers. The devices and their state are in StandInBus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using PCInterfaceProtocol;
using ZensaVel;
using PCICommand = PCInterfaceProtocol.Command;
using ZensaVelCommand = ZensaVel.Command;

namespace DetectorStandIn
{
    public class StandIn : IDisposable
    {
        private const byte PCIVersion = 4;
        private const int ListenInterval = 50;

        private readonly TcpListener _listener;
        private readonly int _pin;
        private readonly List<TcpClient> _clients = new List<TcpClient>();

        public StandInBus Bus { get; private set; }

        /// <summary>
        /// While set, whatever comes is read and nothing is answered.
        /// </summary>
        public bool Silent { get; set; }

        public int Port
        {
            get { return ((IPEndPoint)_listener.LocalEndpoint).Port; }
        }

        /// <param name="port">TCP port on 127.0.0.1; 0 takes a free one.</param>
        /// <param name="pin">PIN the display accepts.</param>
        public StandIn(int port = 0, int pin = 0)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _pin = pin;
            Bus = new StandInBus();
        }

        public void Start()
        {
            _listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _listener.Stop();
            lock (_clients)
            {
                foreach (TcpClient client in _clients)
                {
                    client.Close();
                }
                _clients.Clear();
            }
        }

        public void Dispose()
        {
            Stop();
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = _listener.AcceptTcpClient();
                    client.NoDelay = true;
                    Session session = new Session(this, client);
                    lock (_clients)
                    {
                        _clients.Add(client);
                    }
                    new Thread(session.Run) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
                // Stopped.
            }
            catch (ObjectDisposedException)
            {
            }
            catch (InvalidOperationException)
            {
                // Stopped before the first accept.
            }
        }

        /// <summary>
        /// One client: reads its frames and writes the answers.
        /// </summary>
        private class Session
        {
            private readonly StandIn _standIn;
            private readonly TcpClient _client;
            private readonly NetworkStream _stream;
            private byte[] _received = new byte[0];
            private bool _accessGranted;
            private Timer _listening;
            private int _listened;

            public Session(StandIn standIn, TcpClient client)
            {
                _standIn = standIn;
                _client = client;
                _stream = client.GetStream();
            }

            public void Run()
            {
                byte[] buffer = new byte[4096];
                try
                {
                    int count;
                    while ((count = _stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        _received = _received.Concat(buffer.Take(count)).ToArray();
                        byte[] frame;
                        while ((frame = NextFrame()) != null)
                        {
                            if (_standIn.Silent)
                            {
                                continue;
                            }
                            if (frame[0] <= (byte)PCICommand.Hearbeat)
                            {
                                HandlePCI(frame);
                            }
                            else
                            {
                                Write(_standIn.Bus.Answer(frame));
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // The client went away.
                }
                SetListening(false);
                _client.Close();
            }

            /// <summary>
            /// Cuts a PCI frame (its type is 1 to 10) or a ZensaVel frame off the bytes read.
            /// </summary>
            private byte[] NextFrame()
            {
                while (_received.Length > 0)
                {
                    byte[] frame;
                    int length;
                    if (_received[0] >= (byte)PCICommand.OpenSession && _received[0] <= (byte)PCICommand.Hearbeat)
                    {
                        byte[] rest;
                        if (!PCIProtocol.IsCompleteMessage(_received, out frame, out rest))
                        {
                            return null;
                        }
                        _received = rest;
                        return frame;
                    }
                    if (_received[0] == (byte)StartChar.ShortPoll)
                    {
                        length = 3;
                    }
                    else if (_received.Length < 6)
                    {
                        return null;
                    }
                    else
                    {
                        length = ZensaVelProtocol.DataLength(_received) + 9;
                    }
                    if (_received.Length < length)
                    {
                        return null;
                    }
                    frame = _received.Take(length).ToArray();
                    if (ZensaVelProtocol.IsValidMsg(frame))
                    {
                        _received = _received.Skip(length).ToArray();
                        return frame;
                    }
                    _received = _received.Skip(1).ToArray();
                }
                return null;
            }

            private void HandlePCI(byte[] frame)
            {
                if (!PCIProtocol.IsValidMsg(frame))
                {
                    Write(PCIFrame(PCICommand.NACK, (byte)NACKErrorCode.InvalitCRC));
                    return;
                }
                switch (PCIProtocol.MsgTypeReceived(frame))
                {
                    case PCICommand.OpenSession:
                        Write(PCIFrame(PCICommand.CommunicationAccepted, _standIn.Bus.DisplayAddress, (byte)PCIProtocol.DecodeOpenCommunicationSessionMsg(frame), PCIVersion));
                        break;
                    case PCICommand.SendCommand:
                        SendCommand(PCIProtocol.DecodeSendCommandMsg(frame));
                        break;
                    case PCICommand.Listen:
                        Write(PCIProtocol.CreateACK());
                        SetListening(true);
                        break;
                    case PCICommand.StopListen:
                        SetListening(false);
                        Write(PCIProtocol.CreateACK());
                        break;
                    case PCICommand.CloseSession:
                        SetListening(false);
                        _accessGranted = false;
                        Write(PCIProtocol.CreateACK());
                        break;
                    case PCICommand.Hearbeat:
                        Write(PCIProtocol.CreateACK());
                        break;
                }
            }

            /// <summary>
            /// The display checks the PIN of a set network access level poll addressed to it and
            /// grants remote access level 2, or none (0); other polls go to the bus once access
            /// is granted.
            /// </summary>
            private void SendCommand(byte[] poll)
            {
                if (ZensaVelDecodingTools.DecodeMessageType(poll) == ZensaVelCommand.SetNetworkAccessLevel && ZensaVelDecodingTools.GetDeviceAddress(poll) == _standIn.Bus.DisplayAddress)
                {
                    int index = 0;
                    _accessGranted = ZensaVelDecodingTools.DecodeString(ZensaVelDecodingTools.DecodeExtraData(poll), ref index, 4) == _standIn._pin.ToString("D4");
                    byte[] level = new byte[2];
                    ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)(_accessGranted ? NetworkAccessLevelCode.RemoteAccessLevel2 : 0), level, 0);
                    Write(PCIProtocol.CreateZensaVelReceived(StandInBus.Frame(StartChar.StandardResponseV3, _standIn.Bus.DisplayAddress, ZensaVelCommand.SetNetworkAccessLevel, level)));
                    return;
                }
                if (!_accessGranted)
                {
                    Write(PCIFrame(PCICommand.NACK, (byte)NACKErrorCode.SessionClosed));
                    return;
                }
                byte[] answer = _standIn.Bus.Answer(poll);
                if (answer != null)
                {
                    Write(PCIProtocol.CreateZensaVelReceived(answer));
                }
                else if (StandInBus.IsBroadcast(poll))
                {
                    Write(PCIProtocol.CreateACK());
                }
                else
                {
                    Write(PCIFrame(PCICommand.NACK, (byte)NACKErrorCode.ZensavelTimeout));
                }
            }

            /// <summary>
            /// While listening, the display's own short polls of its devices and their answers
            /// are handed on, one pair every ListenInterval milliseconds.
            /// </summary>
            private void SetListening(bool listen)
            {
                lock (this)
                {
                    if (_listening != null)
                    {
                        _listening.Dispose();
                        _listening = null;
                    }
                    if (listen)
                    {
                        _listening = new Timer(state => HandOnBusTraffic(), null, ListenInterval, ListenInterval);
                    }
                }
            }

            private void HandOnBusTraffic()
            {
                byte[] addresses = _standIn.Bus.Addresses.ToArray();
                byte[] poll = ZensaVelMessageEncoding.CreateShortPoll(addresses[_listened++ % addresses.Length]);
                Write(PCIProtocol.CreateZensaVelReceived(poll));
                Write(PCIProtocol.CreateZensaVelReceived(_standIn.Bus.Answer(poll)));
            }

            private static byte[] PCIFrame(PCICommand type, params byte[] data)
            {
                byte[] frame = new byte[data.Length + 4];
                frame[0] = (byte)type;
                frame[1] = (byte)(data.Length >> 8);
                frame[2] = (byte)data.Length;
                data.CopyTo(frame, 3);
                frame[frame.Length - 1] = PCIProtocol.CRC(frame);
                return frame;
            }

            private void Write(byte[] frame)
            {
                if (frame == null)
                {
                    return;
                }
                lock (_stream)
                {
                    try
                    {
                        _stream.Write(frame, 0, frame.Length);
                    }
                    catch (Exception)
                    {
                        // The client went away; Run ends the session.
                    }
                }
            }
        }
    }
}
