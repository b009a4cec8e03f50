/*
 * The link under the core: it opens and closes the connection, carries ZensaVel polls (inside PCI
 * frames on a Client link) and hands each poll's response back, and reports every frame that
 * passes for the bus viewer. Callbacks and events run on the context of the thread that made the
 * call, as the timers do.
 */
using System;
using RemoteModel.Core;

namespace RemoteModel.Communications
{
    public interface IComManager
    {
        /// <summary>
        /// Raised after the link opened or closed, also when it was lost.
        /// </summary>
        event EventHandler<ConnectionEventArgs> ConnectedChanged;

        event EventHandler<MessageExchangedEventArgs> PCIMessageReceived;
        event EventHandler<MessageExchangedEventArgs> PCIMessageSent;
        /// <summary>
        /// Every ZensaVel frame seen, also those of other bus masters while listening and those
        /// unwrapped from PCI frames.
        /// </summary>
        event EventHandler<MessageExchangedEventArgs> ZensaVelMessageReceived;
        event EventHandler<MessageExchangedEventArgs> ZensaVelMessageSent;

        bool IsConnected { get; }

        /// <summary>
        /// Family of devices on the open link (from the connection's EndPoint).
        /// </summary>
        DeviceConnection DeviceConnectionType { get; }

        /// <summary>
        /// Bus address of the display whose PCI session is open (Client link).
        /// </summary>
        byte SessionAddress { get; }

        /// <summary>
        /// Opens the link that connection describes through the connection factory. On a Client
        /// link it then opens the PCI session with password, which the display checks. finished
        /// gets null once the link is usable, or a ConnectingRemoteModelException (refused link),
        /// ResponseProcessingRemoteModelException (session refused, e.g. a wrong PIN) or
        /// TimeoutRemoteModelException.
        /// </summary>
        void Connect(ConnectionInfo connection, int password, Action<Exception> finished);

        /// <summary>
        /// Closes the PCI session, if any, and the link. Throws DisconnectingRemoteModelException
        /// when the link can't be closed cleanly; the link counts as closed either way.
        /// </summary>
        void Disconnect();

        /// <summary>
        /// Sends one ZensaVel poll. responseReceived gets the response frame and null, or null
        /// and the exception that ended the wait: TimeoutRemoteModelException after timeout
        /// milliseconds, CommunicationRemoteModelException when the link failed. With a null
        /// callback no response is awaited (broadcasts).
        /// </summary>
        void SendPoll(byte[] poll, int timeout, Action<byte[], Exception> responseReceived);

        /// <summary>
        /// Asks the display of a Client link to hand on (listen true) or to stop handing on every
        /// frame of its bus, and calls finished with null once it acknowledged, or with the error.
        /// A Master link reads the whole bus anyway: finished(null) at once.
        /// </summary>
        void Listen(bool listen, Action<Exception> finished);
    }
}
