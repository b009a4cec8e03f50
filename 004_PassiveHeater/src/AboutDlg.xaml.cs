/*
 * Builds the About window: once the XAML controls exist, it shows the running assembly's version
 * cut to major.minor.build and fills the license text block with a fixed notice.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;

namespace PassiveHeater
{
    /// <summary>
    /// Interaction logic for AboutDlg.xaml
    /// </summary>
    public partial class AboutDlg : Window
    {
        public AboutDlg()
        {
            // InitializeComponent has to run first, because it creates lbl_releaseVersion and
            // tbkLicenseAgreement from the XAML, and the lines below write to them.
            InitializeComponent();
            // get information from executable file
            Version releaseVersion = Assembly.GetExecutingAssembly().GetName().Version;

            //product release version e.g. 2.15.274
            lbl_releaseVersion.Content = "Product release version " + releaseVersion.Major + "." + releaseVersion.Minor + "." + releaseVersion.Build;

            // The two Environment.NewLine pairs leave a blank line between the notice's
            // paragraphs.
            tbkLicenseAgreement.Text = "This software product is supplied free of charge 'as is' without warranties of any kind either expressed or implied for users of our range of aspirating smoke detectors. " +
                "Copies of this program can be freely distributed providing that copies are distributed without modification of any kind unless with the written permission of " +
                "Contoso Detection Systems." + Environment.NewLine + Environment.NewLine +
                "Contoso Detection Systems take no responsibility for any loss of profits, loss of use or incidental damages through the use or misuse of this software.";
        }
    }
}
