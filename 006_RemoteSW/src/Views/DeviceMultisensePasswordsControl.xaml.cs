/*
 * Restricts the three password text boxes to input that keeps their text a valid integer; all
 * three boxes share one preview handler.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace RemoteSW.Views
{
    /// <summary>
    /// Logica di interazione per DeviceMultisensePasswordsControl.xaml
    /// </summary>
    public partial class DeviceMultisensePasswordsControl : UserControl
    {
        public DeviceMultisensePasswordsControl ()
        {
            InitializeComponent();
            
        }

        #region events handler

        //Verifica che il TextBox input sia solo per numeri
        private void TextBox_PreviewTextPasswords (object sender, TextCompositionEventArgs e)
        {
            if (sender is TextBox)
            {
                var currentTextBox = (TextBox) sender;
                // Any selected text is left out of the check, since the typed character replaces it;
                // the box itself is not changed here.
                string remainingText = currentTextBox.Text.Remove(currentTextBox.SelectionStart, currentTextBox.SelectionLength);

                int value;
                // The character is tested as if appended at the end: "12" plus "a" is blocked, as
                // is any digit that would push the number past int's maximum.
                if (!int.TryParse(remainingText + e.Text, out value))
                {
                    e.Handled = true;
                    return;
                }
            }

            base.OnPreviewTextInput(e);
        }

        #endregion
    }
}
