/*
 * Filters typing in the device-information text box so that only a restricted band of characters
 * can be entered.
 */
using RemoteSW.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace RemoteSW.Views
{
	/// <summary>
	/// Interaction logic for DeviceInfoMultisenseControl.xaml
	/// </summary>
	public partial class DeviceInfoMultisenseControl : UserControl
	{
		public DeviceInfoMultisenseControl()
		{
			this.InitializeComponent();
		}

        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (sender is TextBox)
            {
                var tb = (TextBox)sender;
                // The last character of the combined text is the last character of the incoming
                // input; control codes below 32, the double quote and anything above 122 ('z'),
                // such as braces, tilde and non-ASCII letters, are refused.
                char lastChar = (tb.Text+e.Text).ToCharArray()[(tb.Text+e.Text).ToCharArray().Length-1];
                if (lastChar == '\"' ||lastChar < 32 || lastChar > 122)
                {
                    e.Handled = true;
                    return;
                }
            }
            base.OnPreviewTextInput(e);
        }
	}
}
