/*
 * Shows and edits the shared project details held in ProjProperties: company, project and summary
 * fields on three tabs. The constructor copies each stored value into its text box and then sets
 * length limits. OK writes every box back to ProjProperties, marks the project as changed, stores
 * the company and summary values through XmlReader and refreshes the main windows. If any step
 * throws, the message is shown and the dialog stays open; the help button opens a help topic.
 */
using System.Windows;
using PipeCAD.Languages;
using PipeCAD.Core;
using PipeCAD.Helpers;
using PipeCAD.Misc;

namespace PipeCAD.Dialogs
{
    /// <summary>
    /// Interaction logic for ProjectProperties.xaml
    /// </summary>
    public partial class ProjectProperties : CustomWindow
    {
       //constants
        private const int MAX_NUM_OF_PROJECT_CHARS = 32;
        /// <summary>
        /// Length limits for the text boxes: 32 for most names and address lines, 256 for the
        /// description, and 16 for the phone number, project account and project number.
        /// </summary>
        private const int MAX_NUM_OF_DESCRIPTION_CHARS = 256;
        private const int MAX_NUM_OF_PHONE_CHARS = 16;

        /// <summary>
        /// The text is loaded before MaxLength is set. In WPF, MaxLength limits only what the user
        /// types, so a stored value longer than its limit is still shown whole.
        /// </summary>
        public ProjectProperties()
        {
            InitializeComponent();
            tbx_compAddress1.Text = ProjProperties.Singleton.Address1;
            tbx_compAddress2.Text = ProjProperties.Singleton.Address2;
            tbx_compAddress3.Text = ProjProperties.Singleton.Address3;
            tbx_compAddress4.Text = ProjProperties.Singleton.Address4;
            tbx_compContactName.Text = ProjProperties.Singleton.ContactName;
            tbx_compContactTitle.Text = ProjProperties.Singleton.ContactTitle;
            tbx_compName.Text = ProjProperties.Singleton.CompanyName;
            tbx_compPhone.Text = ProjProperties.Singleton.PhoneNumber;
            tbx_projAccount.Text = ProjProperties.Singleton.ProjectAccount;
            tbx_projDescription.Text = ProjProperties.Singleton.Description;
            tbx_projName.Text = ProjProperties.Singleton.ProjectName;
            tbx_projNumber.Text = ProjProperties.Singleton.ProjectNumber;
            tbx_sumDesigner.Text = ProjProperties.Singleton.Designer;
            tbx_sumInstaller.Text = ProjProperties.Singleton.Installer;
            tbx_sumLocation.Text = ProjProperties.Singleton.Location;
            tbx_compAddress1.MaxLength = MAX_NUM_OF_PROJECT_CHARS;
            tbx_compAddress2.MaxLength = MAX_NUM_OF_PROJECT_CHARS;
            tbx_compAddress3.MaxLength = MAX_NUM_OF_PROJECT_CHARS;
            tbx_compAddress4.MaxLength = MAX_NUM_OF_PROJECT_CHARS;
            tbx_compContactName.MaxLength = MAX_NUM_OF_PROJECT_CHARS;
            tbx_compContactTitle.MaxLength = MAX_NUM_OF_PROJECT_CHARS;
            tbx_compName.MaxLength = MAX_NUM_OF_PROJECT_CHARS;
            // The phone number, project account and project number boxes all share the
            // 16-character limit.
            tbx_compPhone.MaxLength = MAX_NUM_OF_PHONE_CHARS;
            tbx_projAccount.MaxLength = MAX_NUM_OF_PHONE_CHARS;
            tbx_projDescription.MaxLength = MAX_NUM_OF_DESCRIPTION_CHARS;
            tbx_projName.MaxLength = MAX_NUM_OF_PROJECT_CHARS;
            tbx_projNumber.MaxLength = MAX_NUM_OF_PHONE_CHARS;
            tbx_sumDesigner.MaxLength = MAX_NUM_OF_PROJECT_CHARS;
            tbx_sumInstaller.MaxLength = MAX_NUM_OF_PROJECT_CHARS;
            tbx_sumLocation.MaxLength = MAX_NUM_OF_PROJECT_CHARS;
            btn_OK.Focus();
        }

        /// <summary>
        /// Each GetString call takes a translation key and the English text used as its default.
        /// </summary>
        protected override void UpdateStrings()
        {
            Title = Translator.GetString("PROJ_PROPS_TITLE", "Layout Properties");
            tab_Company.Header = Translator.GetString("PROJ_PROPS_COMPANY", "Company");
            tab_Project.Header = Translator.GetString("PROJ_PROPS_PROJECT", "Project");
            tab_Summary.Header = Translator.GetString("PROJ_PROPS_SUMMARY", "Summary");
            lbl_sumDesigner.Content = Translator.GetString("PROJ_PROPS_DESIGNER", "Designer");
            lbl_sumLocation.Content = Translator.GetString("PROJ_PROPS_LOCATION", "Location");
            lbl_sumInstaller.Content = Translator.GetString("PROJ_PROPS_INSTALLER", "Installer");
            lbl_compName.Content = Translator.GetString("PROJ_PROPS_COMPANYNAME", "Company Name");
            lbl_compAddress.Content = Translator.GetString("PROJ_PROPS_ADDRESS", "Address");
            lbl_compPhone.Content = Translator.GetString("PROJ_PROPS_PHONE", "Phone number");
            lbl_compContactName.Content = Translator.GetString("PROJ_PROPS_CONTACTNAME", "Contact name");
            lbl_compContactTitle.Content = Translator.GetString("PROJ_PROPS_CONTACTTITLE", "Contact title");
            lbl_projName.Content = Translator.GetString("PROJ_PROPS_NAME", "Project name");
            lbl_projNumber.Content = Translator.GetString("PROJ_PROPS_NUMBER", "Project number");
            lbl_projAccount.Content = Translator.GetString("PROJ_PROPS_ACCOUNT", "Project account");
            lbl_projDescription.Content = Translator.GetString("PROJ_PROPS_DESCRIPTION", "Project description");
            btn_OK.Content = Translator.GetString("COMMON_OK", "OK");
            btnCancel.Content = Translator.GetString("COMMON_CANCEL", "Cancel");
            btnHelp.Content = Translator.GetString("COMMON_HELP", "Help");
        }

        /// <summary>
        /// All changes are applied together only when OK is pressed. Cancel writes nothing back.
        /// </summary>
        protected override void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Values are assigned one by one. If a later line throws, the values already set
                // stay in ProjProperties, even though the dialog stays open.
                ProjProperties.Singleton.Address1 = tbx_compAddress1.Text;
                ProjProperties.Singleton.Address2 = tbx_compAddress2.Text;
                ProjProperties.Singleton.Address3 = tbx_compAddress3.Text;
                ProjProperties.Singleton.Address4 = tbx_compAddress4.Text;
                ProjProperties.Singleton.ContactName = tbx_compContactName.Text;
                ProjProperties.Singleton.ContactTitle = tbx_compContactTitle.Text;
                ProjProperties.Singleton.CompanyName = tbx_compName.Text;
                ProjProperties.Singleton.PhoneNumber = tbx_compPhone.Text;
                ProjProperties.Singleton.ProjectAccount = tbx_projAccount.Text;
                ProjProperties.Singleton.Description = tbx_projDescription.Text;
                ProjProperties.Singleton.ProjectName = tbx_projName.Text;
                ProjProperties.Singleton.ProjectNumber = tbx_projNumber.Text;
                ProjProperties.Singleton.Designer = tbx_sumDesigner.Text;
                ProjProperties.Singleton.Installer = tbx_sumInstaller.Text;
                ProjProperties.Singleton.Location = tbx_sumLocation.Text;
                // The project is flagged as changed before the XmlReader writes, so the flag stays
                // set even if one of those writes throws.
                Common.ProjectChanged = true;
                // Only eleven values are passed to SetInternalData: the four address lines,
                // contact name and title, company name, phone, designer, installer and location.
                // Project account, description, name and number are kept only in ProjProperties.
                XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.PROJECTPROPERTIES, XmlReader.InternalNode.ADDRESS1, ProjProperties.Singleton.Address1);
                XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.PROJECTPROPERTIES, XmlReader.InternalNode.ADDRESS2, ProjProperties.Singleton.Address2);
                XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.PROJECTPROPERTIES, XmlReader.InternalNode.ADDRESS3, ProjProperties.Singleton.Address3);
                XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.PROJECTPROPERTIES, XmlReader.InternalNode.ADDRESS4, ProjProperties.Singleton.Address4);
                XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.PROJECTPROPERTIES, XmlReader.InternalNode.CONTACTNAME, ProjProperties.Singleton.ContactName);
                XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.PROJECTPROPERTIES, XmlReader.InternalNode.CONTACTTITLE, ProjProperties.Singleton.ContactTitle);
                XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.PROJECTPROPERTIES, XmlReader.InternalNode.COMPANYNAME, ProjProperties.Singleton.CompanyName);
                XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.PROJECTPROPERTIES, XmlReader.InternalNode.PHONENUMBER, ProjProperties.Singleton.PhoneNumber);
                XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.PROJECTPROPERTIES, XmlReader.InternalNode.DESIGNER, ProjProperties.Singleton.Designer);
                XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.PROJECTPROPERTIES, XmlReader.InternalNode.INSTALLER, ProjProperties.Singleton.Installer);
                XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.PROJECTPROPERTIES, XmlReader.InternalNode.LOCATION, ProjProperties.Singleton.Location);
                // The true argument is passed on to RefreshWindows once all the values have been
                // stored.
                Pipecad.Singleton.RefreshWindows(true);
            }
            catch (System.Exception ex)
            {
                // Any exception from the assignments or writes above is shown as an error box
                // owned by this dialog and titled with its caption. The return skips Close so the
                // user can retry.
                System.Windows.MessageBox.Show(this, ex.Message, Title, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            this.Close();
        }

        /// <summary>
        /// Opens the layout-properties help page through Translator.
        /// </summary>
        protected override void btn_Help_Click(object sender, RoutedEventArgs e)
        {
            Translator.ShowHelp("/Topics_CSH/Layout_properties.htm");
            // The null check lets this handler be called directly with no event arguments. Marking
            // the event handled stops it from routing further.
            if (e != null) e.Handled = true;
        }

    }
}
