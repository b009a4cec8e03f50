/*
 * Carries a request from a view model to act on a window, such as closing the scan or relay
 * window, along with the window type, a device address and whether the window is shown as a
 * dialog.
 */
using System;

namespace RemoteSW.ViewModels
{
    /// <summary>
    /// Event handler for setting windows with buttons
    /// </summary>
    public class WindowActionEventArgs : EventArgs
    {
        public WindowAction Action { get; private set; }
        public RemoteWindowType WindowType { get; private set; }
        public byte DeviceAddress { get; private set; }
        public bool DialogMode { get; private set; }

        /// <summary>
        /// When callers only name the action and window, dialog mode defaults to true and the
        /// device address to 0.
        /// </summary>
        public WindowActionEventArgs(WindowAction action, RemoteWindowType windowType, bool dialogMode = true, byte deviceAddress = 0)
        {
            Action = action;
            WindowType = windowType;
            DialogMode = dialogMode;
            DeviceAddress = deviceAddress;
        }
        public WindowActionEventArgs(WindowAction action, bool dialogMode = true, byte deviceAddress = 0)
        {
            // WindowType keeps its type default.
            Action = action;
            DialogMode = dialogMode;
            DeviceAddress = deviceAddress;
        }

        /// <summary>
        /// Two arguments are equal when action, device address, window type and dialog mode all
        /// match.
        /// </summary>
        public override bool Equals(object obj)
        {
            //Just check parameters for equals, null and other types are not equal
            if (!(obj is WindowActionEventArgs))
            {
                return false;
            }
            if ((obj as WindowActionEventArgs).Action == Action &&
                (obj as WindowActionEventArgs).DeviceAddress == DeviceAddress &&
                (obj as WindowActionEventArgs).WindowType == WindowType &&
                (obj as WindowActionEventArgs).DialogMode == DialogMode

            )
            {
                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = Action.GetHashCode();
                hash = hash * 31 + DeviceAddress.GetHashCode();
                hash = hash * 31 + WindowType.GetHashCode();
                hash = hash * 31 + DialogMode.GetHashCode();
                return hash;
            }
        }
    }
}
