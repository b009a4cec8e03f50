/*
 * Code-behind for a display-actions control whose text boxes accept a keystroke only if the box's
 * text plus the input still parses as an integer. It also holds a helper that clamps a value into
 * the range 1 to 7.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RemoteSW.ViewModels;

namespace RemoteSW.Views
{
    /// <summary>
    /// Interaction logic for DeviceActionsMultisenseDisplayControl.xaml
    /// </summary>
    public partial class DeviceActionsMultisenseDisplayControl : UserControl
    {
        private const int MaxProgrammedIsolate = 7;
        private const int MinProgrammedIsolate = 1;

        public DeviceActionsMultisenseDisplayControl()
        {
            InitializeComponent();
        }

        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (sender is TextBox)
            {
                TextBox currentTextBox = (TextBox)sender;
                // The selected text is left out of the check without being deleted,
                // and the input is tested as if appended at the end whatever the caret position.
                string str = currentTextBox.Text.Remove(currentTextBox.SelectionStart, currentTextBox.SelectionLength) + e.Text;
                int val;
                // TryParse takes a leading sign and surrounding spaces but fails on a lone "-", on
                // letters such as "12a", and on values beyond the int range.
                if (!int.TryParse(str, out val))
                {
                    e.Handled = true;
                    return;
                }
            }
            base.OnPreviewTextInput(e);
        }


        /// <summary>
        /// Clamps into MinProgrammedIsolate..MaxProgrammedIsolate inclusive: 0 gives 1, 9 gives 7,
        /// 4 stays 4.
        /// </summary>
        private int checkValueInRange(int value)
        {
            if (value < DeviceActionsMultisenseDisplayControl.MinProgrammedIsolate)
            {
                return DeviceActionsMultisenseDisplayControl.MinProgrammedIsolate;
            }
            if (value > DeviceActionsMultisenseDisplayControl.MaxProgrammedIsolate)
            {
                return DeviceActionsMultisenseDisplayControl.MaxProgrammedIsolate;
            }
            return value;
        }
    }
}
