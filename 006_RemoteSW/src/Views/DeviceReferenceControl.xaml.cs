/*
 * Three spinner rows for detector address, reference level and backoff. Typed input is limited to
 * integer text, and the up and down buttons step a box's value by one and clamp it to that box's
 * range. Typed values are never clamped; only a button press brings them back into range.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace RemoteSW.Views
{
    /// <summary>
    /// Logica di interazione per DeviceReferenceControl.xaml
    /// </summary>
    public partial class DeviceReferenceControl : UserControl
    {
        //Valori di riferimento MIN-MAX dell'indirizzo detector
        private const int MinDetectorAddress = 1;
        /// <summary>
        /// Detector address spinner range, 1 to 127 inclusive.
        /// </summary>
        private const int MaxDetectorAddress = 127;

        //Valori di riferimento MIN-MAX per la reference e backoff
        private const int MinRefValue = 0;
        /// <summary>
        /// Level and backoff share this range, 0 to 99 inclusive.
        /// </summary>
        private const int MaxRefValue = 99;

        public DeviceReferenceControl()
        {
            InitializeComponent();
        }

        #region EventHandler

        //Verifica che il TextBox input sia solo per numeri
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (sender is TextBox)
            {
                var currentTextBox = (TextBox)sender;
                string remainingText = currentTextBox.Text.Remove(currentTextBox.SelectionStart, currentTextBox.SelectionLength);

                int value;
                // Same integer-only filter as the other views: the character is tested as if
                // appended after the current text with the selection removed.
                if (!int.TryParse(remainingText + e.Text, out value))
                {
                    e.Handled = true;
                    return;
                }
                currentTextBox.SelectedText = "";
            }

            base.OnPreviewTextInput(e);
        }

        private void ReferenceDetectorButton_Click_Up(object sender, RoutedEventArgs e)
        {
            UpClick(refDetector, MinDetectorAddress, MaxDetectorAddress);
        }

        private void ReferenceDetectorButton_Click_Down(object sender, RoutedEventArgs e)
        {
            DownClick(refDetector, MinDetectorAddress, MaxDetectorAddress);
        }

        private void ReferenceBackoff_Click_Down(object sender, RoutedEventArgs e)
        {
            DownClick(refBackOff, MinRefValue, MaxRefValue);
        }

        private void ReferenceBackoff_Click_Up(object sender, RoutedEventArgs e)
        {
            UpClick(refBackOff, MinRefValue, MaxRefValue);
        }

        private void ReferenceLevel_Click_Down(object sender, RoutedEventArgs e)
        {
            DownClick(refLevel, MinRefValue, MaxRefValue);
        }

        private void ReferenceLevel_Click_Up(object sender, RoutedEventArgs e)
        {
            UpClick(refLevel, MinRefValue, MaxRefValue);
        }

        private void UpClick (TextBox currentTextBox, int minValue, int maxValue)
        {
            int value = maxValue;
            // TryParse writes 0 on failure, so empty text counts as 0: an up click on an empty
            // refDetector gives 1, and on a typed "500" it gives 127.
            int.TryParse(currentTextBox.Text, out value);
            int result = CheckValueInRange(++value, minValue, maxValue);
            currentTextBox.Text = result.ToString();
        }

        private void DownClick (TextBox currentTextBox, int minValue, int maxValue)
        {
            int value = minValue;
            // Empty text again counts as 0, so down on an empty refDetector gives -1, clamped to
            // 1; on refLevel it gives 0.
            int.TryParse(currentTextBox.Text, out value);
            int result = CheckValueInRange(--value, minValue, maxValue);
            currentTextBox.Text = result.ToString();
        }

        /// <summary>
        /// Clamps into [minValue, maxValue]; values already inside pass through unchanged.
        /// </summary>
        private int CheckValueInRange (int value, int minValue, int maxValue)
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
