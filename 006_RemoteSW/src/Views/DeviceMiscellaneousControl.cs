/*
 * Lets the user set a month and a year with spinner buttons, keeping them within 1–12 and
 * 2000–2099. A click handler finds the TextBox with the given name among the button's siblings in
 * its Grid. It steps that number by one, clamps it and writes it back as text. The preview handler
 * refuses keystrokes that would leave something other than a whole number. The values live only in
 * the TextBox text; this class keeps no copy of them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;

namespace RemoteSW.Views
{
    /// <summary>
    /// Interaction logic for DeviceMiscellaneousControl.xaml
    /// </summary>
    public partial class DeviceMiscellaneousControl : UserControl
    {
        #region Members
        private const int MaxAccessCode = 9999;
        private const int MinAccessCode = 1;
        /// <summary>
        /// Month and year bounds for the spinners; the year range keeps the value at four digits.
        /// </summary>
        private const int MaxMonth = 12;
        private const int MinMonth = 1;
        private const int MaxYear = 2099;
        private const int MinYear = 2000;
        #endregion
        #region Methods
        public DeviceMiscellaneousControl()
        {
            InitializeComponent();
        }

        // Numeric predicate for Alarm Level and Type
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (sender is TextBox)
            {
                TextBox textbox = (TextBox)sender;
                // Typed text replaces any selection, and the result is checked as if appended at
                // the end. For example, "12" plus "x" fails to parse and is dropped.
                string remaining = textbox.Text.Remove(textbox.SelectionStart, textbox.SelectionLength);
                int newValue;
                if (!int.TryParse(remaining + e.Text, out newValue))
                {
                    e.Handled = true;
                    return;
                }
            }
            base.OnPreviewTextInput(e);
        }

        // Spinners click processing
        private void Year_UpClick(object sender, RoutedEventArgs e)
        {
            RepeatButton currentButton = sender as RepeatButton;
            TextBox currentTextBox = SearchSpinnerTextBox(currentButton, "Year");
            // Up from 2099 stays at 2099.
            UpClick(currentTextBox, MinYear, MaxYear);
        }

        private void Month_UpClick(object sender, RoutedEventArgs e)
        {
            RepeatButton currentButton = sender as RepeatButton;
            TextBox currentTextBox = SearchSpinnerTextBox(currentButton, "Month");
            // December stays at 12 instead of wrapping to 1, and the year is not changed.
            UpClick(currentTextBox, MinMonth, MaxMonth);
        }

        private void Year_DownClick(object sender, RoutedEventArgs e)
        {
            RepeatButton currentButton = sender as RepeatButton;
            TextBox currentTextBox = SearchSpinnerTextBox(currentButton, "Year");
            // Down from 2000 gives 1999, which is clamped back to 2000.
            DownClick(currentTextBox, MinYear, MaxYear);
        }

        private void Month_DownClick(object sender, RoutedEventArgs e)
        {
            RepeatButton currentButton = sender as RepeatButton;
            TextBox currentTextBox = SearchSpinnerTextBox(currentButton, "Month");
            DownClick(currentTextBox, MinMonth, MaxMonth);
        }

        // Searching TextBox from the Spinner.UpDown pressing
        private TextBox SearchSpinnerTextBox(RepeatButton button, string name)
        {
            // The spinner's buttons and its TextBox must share one Grid. If the parent is not a
            // Grid, the cast yields null and the loop throws.
            foreach (UIElement child in (button.Parent as Grid).Children)
                if (child is TextBox && (child as TextBox).Name.Equals(name) == true)
                    return child as TextBox;
            return null;
        }

        // Up button increment value
        private void UpClick(TextBox currentTextBox, int minValue, int maxValue)
        {
            int value = maxValue;
            int.TryParse(currentTextBox.Text, out value);
            value++;
            // A year typed as 1990 steps to 1991 and is clamped to 2000.
            int convertedValue = CheckValueInRange(value, minValue, maxValue);
            currentTextBox.Text = convertedValue.ToString();
        }

        // Down button decrement value
        private void DownClick(TextBox currentTextBox, int minValue, int maxValue)
        {
            int value = minValue;
            int.TryParse(currentTextBox.Text, out value);
            value--;
            // Month 1 down gives 0, which is clamped back to 1.
            int convertedValue = CheckValueInRange(value, minValue, maxValue);
            currentTextBox.Text = convertedValue.ToString();
        }

        /// <summary>
        /// Inclusive clamp: 13 with the month range returns 12, and 0 returns 1.
        /// </summary>
        private int CheckValueInRange(int value, int minValue, int maxValue)
        {
            if (value < minValue)
            {
                return minValue;
            }
            if (value > maxValue)
            {
                return maxValue;
            }
            return value;
        }
        #endregion
    }
}
