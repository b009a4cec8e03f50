/*
 * Code-behind for a device-info control whose text boxes refuse typed control characters, the
 * double quote and anything above 'z'.
 */
using System.Windows.Controls;
using System.Windows.Input;
using RemoteSW.ViewModels;
using System.Windows.Media.Converters;

namespace RemoteSW.Views
{
    /// <summary>
    /// Interaction logic for DeviceInfoTelrovexControl.xaml
    /// </summary>
    public partial class DeviceInfoTelrovexControl : UserControl
    {

        public DeviceInfoTelrovexControl()
        {
            InitializeComponent();
        }


        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {

            if (sender is TextBox)
            {
                TextBox currentTextBox = (TextBox)sender;
                string str = currentTextBox.Text.Remove(currentTextBox.SelectionStart, currentTextBox.SelectionLength) + e.Text;
                char[] strv = str.ToCharArray();
                // Only the last character of the combined text is tested.
                char nextChar = strv[strv.Length - 1];
                // Accepted range is 0x20 to 0x7A: space and 'z' pass, while a tab (0x09) or 'é' is
                // blocked.
                if (nextChar == '"' || nextChar < 0x20 || nextChar > 0x7A)
                {
                    e.Handled = true;   //No allow Control chars and Chars > ASCII 'z': ['{', '|', '}', '~', ...] plus "
                    return;
                }

            }
            base.OnPreviewTextInput(e);
        }
    }
}
