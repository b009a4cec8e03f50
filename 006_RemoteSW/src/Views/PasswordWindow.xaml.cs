/*
 * Asks for a four-digit numeric password in a modal dialog and returns it as a nullable int.
 * ShowAndRequestPassword disables OK, shows the dialog and returns _passwords once it closes. The
 * OK button is enabled only while exactly four characters are entered, and key handling lets only
 * digits and editing keys through. OK parses the text into _passwords, and Cancel sets it to null.
 */
using RemoteSW.Languages;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace RemoteSW.Views
{
    /// <summary>
    /// Interaction logic for PasswordWindow.xaml
    /// </summary>
    public partial class PasswordWindow : BaseWindow
    {
        #region Private attributes
        /// <summary>
        /// Holds the result read by ShowAndRequestPassword. Null means cancelled, or nothing was
        /// entered or parsed.
        /// </summary>
        private int? _passwords;
        #endregion

        #region Constructor PasswordWindow
        public PasswordWindow(ITranslator translator)
            : base(translator)
        {
            _passwords = null;

            InitializeComponent();
            passwordBox.Focus();
        }
        #endregion


        #region ShowAndRequestPassword()
        public int? ShowAndRequestPassword()
        {
            // OK starts disabled until PasswordChanged sees four characters. ShowDialog blocks
            // until the window closes, so the return reads the final result.
            btnOK.IsEnabled = false;
            this.ShowDialog();
            return _passwords;
        }
        #endregion


        #region Remote_Password_PreviewKeyDown(object sender, KeyEventArgs e)
        private void Remote_Password_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // With four characters entered, Enter moves focus to OK and runs its click handler
                // directly. Setting Handled stops the key from going further.
                if (btnOK.IsEnabled)
                {
                    btnOK.Focus();
                    OKButton_Click(null, null);
                    e.Handled = true;
                }
            }
            else if (e.Key == Key.Escape)
            {
                // Escape closes without touching _passwords, so the result stays as it was, null
                // unless it was set earlier.
                Close();
            }
            else
            {
                // Only the digit keys of both rows, Backspace, Delete, Left and Right reach the
                // password box; every other key is marked handled and dropped.
                if (e.Key != Key.NumPad0 && e.Key != Key.D0
                    && e.Key != Key.NumPad1 && e.Key != Key.D1
                    && e.Key != Key.NumPad2 && e.Key != Key.D2
                    && e.Key != Key.NumPad3 && e.Key != Key.D3
                    && e.Key != Key.NumPad4 && e.Key != Key.D4
                    && e.Key != Key.NumPad5 && e.Key != Key.D5
                    && e.Key != Key.NumPad6 && e.Key != Key.D6
                    && e.Key != Key.NumPad7 && e.Key != Key.D7
                    && e.Key != Key.NumPad8 && e.Key != Key.D8
                    && e.Key != Key.NumPad9 && e.Key != Key.D9
                    && e.Key != Key.Back && e.Key != Key.Delete
                    && e.Key != Key.Left && e.Key != Key.Right)
                {
                    e.Handled = true;
                }
            }
        }
        #endregion


        #region PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // OK is enabled only at exactly four characters, so "123" or "12345" keeps it
            // disabled.
            if (passwordBox.Password.Length == 4)
            {
                this.btnOK.IsEnabled = true;
            }
            else
            {
                this.btnOK.IsEnabled = false;
            }
        }
        #endregion

        #region OKButton_Click(object sender, RoutedEventArgs e)
        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            // An empty box leaves _passwords as it was. Parsing drops leading zeros, so "0042"
            // returns 42.
            if (passwordBox.Password != "")
            {
                int result;
                if (Int32.TryParse(passwordBox.Password, out result))
                {
                    _passwords = result;
                }
                else
                {
                    _passwords = null;
                }
            }
            Close();
        }
        #endregion

        #region CancelButton_Click(object sender, RoutedEventArgs e)
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            _passwords = null;
            Close();
        }
        #endregion

        #region Window_PreviewKeyDown(object sender, KeyEventArgs e)
        #region Protected Methods
        /// <summary>
        /// Enter calls the OK handler only while OK is enabled. Escape calls Cancel,
        /// which sets the result to null before closing.
        /// </summary>
        protected override void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return && btnOK.IsEnabled)
            {
                OKButton_Click(sender, null);
            }
            else if (e.Key == Key.Escape)
            {
                CancelButton_Click(sender, null);
            }
        }
        #endregion
        #endregion
    }
}
