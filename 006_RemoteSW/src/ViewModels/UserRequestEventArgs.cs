/*
 * Carries a user request from a view to its view model, along with a message text and optional
 * extra data. Each constructor fills exactly one of the two request properties, so a handler must
 * know which overload created the instance.
 */
using System;

namespace RemoteSW.ViewModels
{
    public class UserRequestEventArgs : EventArgs
    {
        /// <summary>
        /// Event message between user view & user interface view model
        /// </summary>
        public SettingsUserRequest UserRequest { get; private set; }
        /// <summary>
        /// Keeps its type's default value when the settings constructor is used.
        /// </summary>
        public CommUserRequest ComUserRequest { get; private set; }

        public string UserMessage { get; private set; }
        /// <summary>
        /// Untyped payload; null unless the caller passes one.
        /// </summary>
        public object ExtraData { get; private set; }


        /// <summary>
        /// Initialize user message with a settings request
        /// </summary>
        /// <param name="message">Message from user</param>
        /// <param name="request">User request message</param>
        public UserRequestEventArgs(string message, SettingsUserRequest request, object extraData = null)
        {
            UserRequest = request;
            UserMessage = message;
            ExtraData = extraData;
        }

        /// <summary>
        /// Initialize user message with a communication request
        /// </summary>
        /// <param name="message">Message from user</param>
        /// <param name="request">User request message</param>
        public UserRequestEventArgs(string message, CommUserRequest request,object extraData = null)
        {
            // UserRequest is not assigned here and keeps its default value.
            ComUserRequest = request;
            UserMessage = message;
            ExtraData = extraData;

        }

    }
}
