/*
 * Backs the language window: lists the installed languages with their native names, and on OK
 * switches the translator to the chosen one, stores it as Language in Settings.xml, sets the
 * units (US English uses imperial units) and closes the window. The translator then tells every
 * view model to refresh its strings.
 */
using System.Collections.Generic;
using System.Globalization;
using RemoteSW.Helpers;

namespace RemoteSW.ViewModels
{
    public class LanguageViewModel : BaseViewModel
    {
        private List<KeyValuePair<string, string>> _languages;
        private string _selectedLanguage;

        /// <summary>
        /// Culture name (key) and native name (value) of each installed language.
        /// </summary>
        public List<KeyValuePair<string, string>> Languages
        {
            get { return _languages; }
            private set { SetProperty(ref _languages, value); }
        }

        /// <summary>
        /// Culture name of the language picked in the list.
        /// </summary>
        public string SelectedLanguage
        {
            get { return _selectedLanguage; }
            set
            {
                SetProperty(ref _selectedLanguage, value);
                OKButtonCommand.RaiseCanExecuteChanged();
            }
        }

        public LanguageViewModel(Languages.ITranslator translator)
            : base(translator)
        {
        }

        public override void Initialize()
        {
            List<KeyValuePair<string, string>> languages = new List<KeyValuePair<string, string>>();
            foreach (string language in _translator.AvailableLanguages)
            {
                languages.Add(new KeyValuePair<string, string>(language, CultureInfo.GetCultureInfo(language).NativeName));
            }
            Languages = languages;
            SelectedLanguage = _translator.CurrentLanguage;
        }

        public override bool CanDoOK()
        {
            return !string.IsNullOrEmpty(SelectedLanguage);
        }

        public override void DoOK()
        {
            if (SelectedLanguage != _translator.CurrentLanguage)
            {
                XmlParser.SetData("Language", SelectedLanguage);
                UnitsConverter.IsImperialUnits = SelectedLanguage.ToLower() == "en-us";
                _translator.CurrentLanguage = SelectedLanguage;
            }
            base.DoOK();
        }
    }
}
