/*
 * Exception carrying a language identifier; the base constructor supplies the default message.
 */
using System;

namespace RemoteSW.Helpers
{
    public class LanguageException : Exception
    {
        public string LanguageId { get; private set; }

        public LanguageException(string id)
        {
            LanguageId = id;
        }
    }
}
