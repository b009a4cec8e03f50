/*
 * Supplies the About window's text: a localized release-version line built from the executing
 * assembly's version, plus the user and company names read through XmlParser. RegisteredVisibility
 * is true when either name is non-empty, which gives the view a flag to bind to. All of these
 * values are refreshed in UpdateStrings, which the base class calls whenever the translator
 * changes.
 */
using RemoteSW.Helpers;
using System.Reflection;

namespace RemoteSW.ViewModels
{
    public class AboutViewModel : BaseViewModel
    {        
        private string _userName;
        public string UserName
        {
            get { return _userName; }
            set { SetProperty(ref _userName, value); }
        }

        private string _companyName;
        public string CompanyName
        {
            get { return _companyName; }
            set { SetProperty(ref _companyName, value); }
        }

        private string _releaseVersion;
        public string ReleaseVersion
        {
            get { return _releaseVersion; }
            set { SetProperty(ref _releaseVersion, value); }
        }

        private string _partNumberDescription;
        public string PartNumberDescription
        {
            get { return _partNumberDescription; }
            set { SetProperty(ref _partNumberDescription, value); }
        }

        private bool _registeredVisibility;
        public bool RegisteredVisibility
        {
            get { return _registeredVisibility; }
            set { SetProperty(ref _registeredVisibility, value); }
        }

        #region Constructor
        public AboutViewModel(Languages.ITranslator translator)
            : base(translator)
        {}
        #endregion

        #region Public Methods

        public override void UpdateStrings()
        {
            try
            {
                base.UpdateStrings();
                // Release Version
                System.Version releaseVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
                ReleaseVersion = _translator["ABOUT_RELEASE_VERSION"] + " " + releaseVersion.Major + "." + releaseVersion.Minor + "." + releaseVersion.Build + "  (" + releaseVersion.Revision + ")";
                // UserName
                UserName = XmlParser.GetData("UserName", "");
                // CompanyName
                CompanyName = XmlParser.GetData("CompanyName", "");
                // RegisteredVisibility
                if (!string.IsNullOrEmpty(UserName) || !string.IsNullOrEmpty(CompanyName))
                {
                    RegisteredVisibility = true;
                }
                else
                {
                    RegisteredVisibility = false;
                }
            }
            catch (LanguageException)
            {
                RegisteredVisibility = false;
            }
        }

        #endregion
    }
}
