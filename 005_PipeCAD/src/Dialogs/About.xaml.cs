/*
 * Shows the About dialog. The constructor reads the registered user name, company and website
 * through XmlReader. It hides the registration labels when both name and company are empty, and
 * turns a non-empty website into a clickable hyperlink inside tbk_uri. UpdateStrings fills the
 * translated captions and appends the running assembly's version. Clicking the link opens it
 * through the shell, and Window_Closing detaches that handler before the base closing logic runs.
 */
using System;
using System.Windows;

using PipeCAD.Helpers;
using PipeCAD.Misc;
using PipeCAD.Languages;
using PipeCAD.Drawings;
using System.Windows.Navigation;
using System.Reflection;
using System.Diagnostics;
using System.Windows.Documents;

namespace PipeCAD.Dialogs
{
	/// <summary>
	/// Interaction logic for about.xaml
	/// </summary>
	public partial class About : CustomWindow
	{
		/// <summary>
		/// Set only when a website string is present; Window_Closing uses it to detach the navigate
		/// handler.
		/// </summary>
		private Hyperlink _hlink;

		#region ctor

		public About ()
		{
			InitializeComponent ();

			string username = XmlReader.Singleton.GetData (XmlReader.Title.USER, XmlReader.Node.NAME);
			string company = XmlReader.Singleton.GetData (XmlReader.Title.USER, XmlReader.Node.COMPANY);
			string uri = XmlReader.Singleton.GetData (XmlReader.Title.USER, XmlReader.Node.WEBSITE);

			// The block is hidden only when both values are empty; if just one is present, both
			// labels are shown and the empty one is simply blank.
			if (string.IsNullOrEmpty (username) && string.IsNullOrEmpty (company)) {
				lbl_registeredProduct.Visibility = Visibility.Hidden;
				lbl_userName.Visibility = Visibility.Hidden;
				lbl_company.Visibility = Visibility.Hidden;
			} else {
				lbl_userName.Content = username;
				lbl_company.Content = company;

				lbl_userName.Visibility = Visibility.Visible;
				lbl_company.Visibility = Visibility.Visible;
			}
			if (string.IsNullOrEmpty (uri)) {
				tbk_uri.Visibility = Visibility.Hidden;
			} else {
				// If building the link throws, the empty catch skips the visibility change, so
				// tbk_uri keeps the visibility the XAML gave it.
				try {
					_hlink = new Hyperlink (new System.Windows.Documents.Run (uri));
					// UriBuilder adds a scheme when the stored text has none, so a bare host name
					// still gives an absolute NavigateUri.
					_hlink.NavigateUri = new UriBuilder (uri).Uri;
					_hlink.RequestNavigate += new RequestNavigateEventHandler (hlnk_RequestNavigate);					
					tbk_uri.Inlines.Add (_hlink);
					tbk_uri.Visibility = Visibility.Visible;
				} catch {
				}
			}

			btn_OK.Focus ();
		}
        #endregion

        protected override void UpdateStrings()
        {
            Title = Translator.GetString("MENUITEM_ABOUT", "About");

            lbl_releaseVersion.Content = Translator.GetString("ABOUT_RELEASE_VERSION", "Product release version");

            System.Version myVersion = Assembly.GetExecutingAssembly().GetName().Version;
            lbl_releaseVersion.Content += " " + myVersion.Major + "." + myVersion.Minor + "." + myVersion.Build + " (" + myVersion.Revision + ")";
            lbl_releaseVersion.Content += " - PipeCADv3";

            lbl_registeredProduct.Content = Translator.GetString("ABOUT_REGISTERED", "This product is registered to:");

            btn_OK.Content = Translator.GetString("COMMON_OK", "OK");

            // The licence text is a fixed English string and does not go through Translator.
            tbkLicenseAgreement.Text = "This software product is supplied free of charge 'as is' without warranties of any kind either expressed or implied for users of our range of aspirating smoke detectors. Copies of this program can be freely distributed providing that copies are distributed without modification of any kind unless with the written permission of Northwind Fire Solutions." + Environment.NewLine + Environment.NewLine + "Northwind Fire Solutions take no responsibility for any loss of profits, loss of use or incidental damages through the use or misuse of this software.";
        }
        #region event handlers

		private void hlnk_RequestNavigate(object sender, RequestNavigateEventArgs e)
		{
			// UseShellExecute hands the absolute URI to the system's default handler; marking the
			// event handled stops further processing of this navigation.
			Process.Start (new ProcessStartInfo (e.Uri.AbsoluteUri) { UseShellExecute = true });
			e.Handled = true;
		}
		#endregion

		#region override functions

		protected override void Window_Closing (object sender, EventArgs e)
		{
			if(_hlink != null) {
				// Removing a newly built delegate still works because delegates compare equal by
				// target and method.
				_hlink.RequestNavigate -= new RequestNavigateEventHandler (hlnk_RequestNavigate);
			}
			base.Window_Closing (sender, e);
		}

		protected override void btn_OK_Click (object sender, RoutedEventArgs e)
		{
			Close ();
		}
		#endregion
	}
}
