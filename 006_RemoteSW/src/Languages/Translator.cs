/*
 * Reads the language files Languages/<culture>.xml beside the program: a Language root with one
 * Text element per key. The default language (English) is always loaded; a key missing from the
 * chosen language falls back to it, and a key missing from both throws LanguageException. The
 * language in use starts as the Language value of Settings.xml.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml;
using RemoteSW.Helpers;

namespace RemoteSW.Languages
{
    public class Translator : ITranslator
    {
        public const string DefaultLanguage = "en-GB";

        private static readonly string LanguagesFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Languages");

        private readonly Dictionary<string, string> _defaultTexts;
        private Dictionary<string, string> _texts;
        private string _currentLanguage;

        public event PropertyChangedEventHandler PropertyChanged;

        public Translator()
        {
            _defaultTexts = ReadLanguageFile(DefaultLanguage);
            _texts = _defaultTexts;
            _currentLanguage = DefaultLanguage;
            string language = XmlParser.GetData("Language", DefaultLanguage);
            foreach (string available in AvailableLanguages)
            {
                // Settings.xml may hold the name in another case, such as en-us.
                if (string.Equals(available, language, StringComparison.OrdinalIgnoreCase))
                {
                    CurrentLanguage = available;
                }
            }
        }

        public string this[string key]
        {
            get
            {
                string text;
                if (key != null && (_texts.TryGetValue(key, out text) || _defaultTexts.TryGetValue(key, out text)))
                {
                    return text;
                }
                throw new LanguageException(key);
            }
        }

        public string CurrentLanguage
        {
            get { return _currentLanguage; }
            set
            {
                _texts = ReadLanguageFile(value);
                _currentLanguage = value;
                OnPropertyChanged("CurrentLanguage");
                // Bindings to the indexer listen for this name.
                OnPropertyChanged("Item[]");
            }
        }

        public IList<string> AvailableLanguages
        {
            get
            {
                List<string> languages = new List<string>();
                if (Directory.Exists(LanguagesFolder))
                {
                    foreach (string file in Directory.GetFiles(LanguagesFolder, "*.xml"))
                    {
                        languages.Add(Path.GetFileNameWithoutExtension(file));
                    }
                }
                languages.Sort(StringComparer.OrdinalIgnoreCase);
                return languages;
            }
        }

        private static Dictionary<string, string> ReadLanguageFile(string language)
        {
            string path = Path.Combine(LanguagesFolder, language + ".xml");
            if (!File.Exists(path))
            {
                throw new LanguageException(language);
            }
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(path);
            Dictionary<string, string> texts = new Dictionary<string, string>();
            foreach (XmlElement text in doc.SelectNodes("/Language/Text"))
            {
                texts[text.GetAttribute("Key")] = text.InnerText;
            }
            return texts;
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
