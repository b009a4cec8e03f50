/*
 * Keeps the port entry numeric and turns connection prompts from the view model into dialogs and
 * cursor changes. The view model comes from the locator and is subscribed to before Initialize
 * runs. Closing reverses the subscription, disposes the view model and clears the locator's window
 * reference. Return connects when the view model allows it, and Escape closes the window.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using RemoteSW.Languages;
using RemoteSW.ViewModels;
using RemoteSW.Views.Controls;

namespace RemoteSW.Views
{
    /// <summary>
    /// Interaction logic for CommunicationSettingsWindow.xaml
    /// </summary>
    public partial class CommunicationSettingsWindow : BaseWindow
    {
        #region Constructor

        public CommunicationSettingsWindow(ViewModelLocator locator, ITranslator translator)
            : base(translator)
        {
            _locator = locator;

            _viewModel = locator.CommunicationSettingsViewModel;
            ((CommunicationSettingsViewModel)_viewModel).UserRequest += ComSettingsWindow_UserRequest;
            // Because the subscription comes first, a UserRequest raised during Initialize already
            // reaches this window.
            _viewModel.Initialize();

            this.InitializeComponent();
        }

        #endregion

        #region Events

        private void BaseWindow_Closing(object sender, CancelEventArgs e)
        {
            Mouse.OverrideCursor = null;

            _viewModel.Error -= ShowMessageError;
            ((CommunicationSettingsViewModel)_viewModel).UserRequest -= ComSettingsWindow_UserRequest;
            ((CommunicationSettingsViewModel)_viewModel).OnDispose();

            _locator.CommunicationSettingsWin = null;
        }

        #endregion

        #region Methods & Functions

        private void TCPIPPortLostFocus(object sender, RoutedEventArgs e)
        {
            // An emptied port field is reset to "0" when focus leaves it, so the field never stays
            // blank.
            if (TCPIPPortTextBox.Text == "")
            {
                TCPIPPortTextBox.Text = "0";
            }
        }

        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (sender is TextBox)
            {
                TextBox tb = (TextBox)sender;
                // Any selection is left out of the check and is deleted only once the keystroke
                // is accepted.
                int value;

                // The test appends the keystroke to the end of the text, whatever the caret
                // position. "80" plus "8" gives 808 and is let through. "80" plus "a", or any
                // total above Int32.MaxValue, fails and the keystroke is swallowed.
                if (!Int32.TryParse(tb.Text.Remove(tb.SelectionStart, tb.SelectionLength) + e.Text, out value))
                {
                    e.Handled = true;
                    return;
                }
                tb.SelectedText = string.Empty;
            }

            base.OnPreviewTextInput(e);
        }

        private void ComSettingsWindow_UserRequest(object sender, UserRequestEventArgs e)
        {
            CommUserRequest request = e.ComUserRequest;

            switch (request)
            {
                case CommUserRequest.USBConnectionPassword:
                case CommUserRequest.EthConnectionPassword:

                    PasswordWindow passwordDialog = new PasswordWindow(_translator);
                    // A null result sends nothing back, so the view model gets no reply to that
                    // request.
                    int? res = passwordDialog.ShowAndRequestPassword();
                    if (res.HasValue)
                    {
                        // The wait cursor stays until a FoundBluetooth request or Closing clears
                        // the override again.
                        Mouse.OverrideCursor = Cursors.Wait;
                        (_viewModel as CommunicationSettingsViewModel).UserRequestResponse(e.ComUserRequest, res.Value);
                    }
                    break;

                case CommUserRequest.LegacyConnection:
                    Mouse.OverrideCursor = Cursors.Wait;
                    break;
                case CommUserRequest.SearchingBluetooth:
                {
                    Mouse.OverrideCursor = Cursors.AppStarting;
                    break;
                }
                case CommUserRequest.FoundBluetooth:
                {
                    Mouse.OverrideCursor = null;
                    break;
                }
            }
        }

        #endregion

        #region Keyboard Events
        /// <summary>
        /// Replaces the base key handling and acts only on Return and Escape.
        /// </summary>
        protected override void Window_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (((CommunicationSettingsViewModel)_viewModel).CanConnect())
                {
                    ((CommunicationSettingsViewModel)_viewModel).Connect();
                }
            }
            else if (e.Key == Key.Escape)
            {
                // Close raises Closing, so the unsubscribe and dispose steps run on this path too.
                this.Close();
            }
        }
        #endregion
    }
}
