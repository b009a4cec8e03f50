/*
 * Stores one device language as a name plus texts keyed by byte ID, with start and end IDs for its
 * text section and a fixed maximum ID of 185.
 */
using System;
using System.Collections.Generic;

namespace ZensaVel
{
    /// <summary>
    /// This class can be used to store language on the device
    /// </summary>
    public class DeviceLanguage
    {
        /// <summary>
        /// Maximum ID number
        /// </summary>
        public const Byte MaxIDNumber = 185;

        /// <summary>
        /// Language name
        /// </summary>
        public String LanguageName { get; set; }

        /// <summary>
        /// Language texts
        /// </summary>
        public Dictionary<Byte, String> LanguageText { get; set; }

        /// <summary>
        /// Start ID in text section
        /// </summary>
        public Byte StartID { get; set; }

        /// <summary>
        /// End ID in text section
        /// </summary>
        public Byte EndID { get; set; }

        /// <summary>
        /// Default object constructor
        /// </summary>
        public DeviceLanguage()
        {
            // Only the dictionary is created: LanguageName stays null, StartID and EndID stay 0,
            // and nothing here checks IDs against MaxIDNumber.
            LanguageText = new Dictionary<byte, string>();
        }
    }
}
