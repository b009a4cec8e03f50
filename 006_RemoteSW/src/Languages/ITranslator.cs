/*
 * Gives the text of a key in the language in use. PropertyChanged is raised when the language
 * changes, so view models refresh their strings and bindings to the indexer re-read their text.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace RemoteSW.Languages
{
    public interface ITranslator : INotifyPropertyChanged
    {
        /// <summary>
        /// Text of key in the current language; throws LanguageException when no language file
        /// holds the key.
        /// </summary>
        string this[string key] { get; }

        /// <summary>
        /// Culture name of the language in use, such as en-GB; setting it loads that language file.
        /// </summary>
        string CurrentLanguage { get; set; }

        /// <summary>
        /// Culture names of the language files installed beside the program.
        /// </summary>
        IList<string> AvailableLanguages { get; }
    }
}
