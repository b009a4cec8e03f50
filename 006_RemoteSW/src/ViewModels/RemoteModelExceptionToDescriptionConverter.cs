/*
 * Maps a connection-layer exception to a message key string, and returns E_UNKNOWN for anything it
 * does not recognise.
 */
using RemoteModel.Exceptions;
using System;

namespace RemoteSW.ViewModels
{
    public static class RemoteModelExceptionToDescriptionConverter
    {
        public static string GetDescription(Exception e)
        {

            // Types are compared exactly, so a class derived from one of these exceptions falls
            // through to E_UNKNOWN; a null argument throws at GetType.
            if (e.GetType() == typeof(DisconnectingRemoteModelException))
                return "SM_ERR_DISCONNECTION";
            if (e.GetType() == typeof(ConnectingRemoteModelException))
            {
                switch ((e as ConnectingRemoteModelException).Type)
                {
                    case ConnectingRemoteModelException.ErrorType.SessionException:
                        return "SM_ERR_SESSION";
                    case ConnectingRemoteModelException.ErrorType.USBIOException:
                        return "ERR_USB_PORT";
                    // Physical errors and any unlisted error type share the generic connection
                    // key.
                    case ConnectingRemoteModelException.ErrorType.OtherPhysicalException:
                    default:
                        return "SM_ERR_CONNECTION";
                }
            }
            if (e.GetType() == typeof(CommunicationRemoteModelException))
                return "ERR_COMM_LOST";
            return "E_UNKNOWN";
        }
    }
}
