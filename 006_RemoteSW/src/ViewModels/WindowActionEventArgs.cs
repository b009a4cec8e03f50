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
            // Only Action is stored; WindowType, DeviceAddress and DialogMode keep their type
            // defaults.
            Action = action;
        }

        /// <summary>
        /// Two arguments are equal when action, device address, window type and dialog mode all
        /// match.
        /// </summary>
        public override bool Equals(object obj)
        {
            //Just check parameters for equals, we ignore null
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
            return base.GetHashCode();
        }
    }
}
