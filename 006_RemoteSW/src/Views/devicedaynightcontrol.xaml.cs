/*
 * Day and night start-hour spinners limited to 0 to 23, plus a check box that copies the day hour
 * into the night hour. Both rows share one pair of button handlers, which find their text box in
 * the grid that holds the pressed button. Typed input is only filtered to integer text and is
 * clamped only by a later button press.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace RemoteSW.Views
{
    /// <summary>
    /// Logica di interazione per DeviceDayNightControl.xaml
    /// </summary>
    public partial class DeviceDayNightControl
    {

        //Valori di riferimento MIN-MAX per la set point delle transizioni
        private const int MaxStart = 23;
        /// <summary>
        /// Hours of the day, 0 to 23 inclusive.
        /// </summary>
        private const int MinStart = 0;


        public DeviceDayNightControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Verifica che il TextBox input sia solo per numeri 09, sia di tipo INT
        /// </summary>
        /// <param name="sender">TextBox da analizzare</param>
        /// <param name="e">Valore del carattere inserito</param>
		private void TextBox_PreviewTextInput (object sender, TextCompositionEventArgs e)
		{
			if (sender is TextBox)
			{
				var currentTextBox = (TextBox) sender;
				string remainingText = currentTextBox.Text.Remove(currentTextBox.SelectionStart, currentTextBox.SelectionLength);

				int value;
				// Tested as if appended at the end, so "1" plus "x" is blocked while "99" is
				// allowed.
				if (!int.TryParse(remainingText + e.Text, out value))
				{
					e.Handled = true;
					return;
				}
				currentTextBox.SelectedText = "";
			}

			base.OnPreviewTextInput(e);
		}


        private void DayNight_Click_Up(object sender, RoutedEventArgs e)
        {
            var repeatButton = sender as RepeatButton;
            // The same handler serves both rows; the text box in the button's own grid decides
            // which hour changes.
            TextBox textBox = SearchSpinnerTextBox(repeatButton);

            if (textBox != null)
            {
                UpClick(textBox, MinStart, MaxStart);
            }
        }

        private void DayNight_Click_Down(object sender, RoutedEventArgs e)
        {
            var repeatButton = sender as RepeatButton;
            TextBox textBox = SearchSpinnerTextBox(repeatButton);

            if (textBox != null)
            {
                DownClick(textBox, MinStart, MaxStart);
            }
        }

        private void DayNightEnable_Checked(object sender, RoutedEventArgs e)
        {
            // Runs only on the Checked event, so unchecking leaves both hours as they are.
            bool? isChecked = (sender as CheckBox).IsChecked;
            if (isChecked == true) //Ho eseguito il check e devo sincronizzare i due orari da inviare
            {
                string dayStart = TextBox_DayStart.Text;
                // Night start takes the day start text as is: with day "7", checking the box sets
                // night to "7".
                TextBox_NightStart.Text = dayStart;
            }
        }

		/// <summary>
		/// Verifico che il valore sia nel range [value min - value max]
		/// </summary>
		/// <param name="value">Valore in ingresso</param>
		/// <param name="min">Valore minimo</param>
		/// <param name="max">Valore massimo</param>
		/// <returns>Restituisco il valore eventualmente aggiornato alla soglia minima o massima</returns>
		private int CheckValueInRange(int value, int min, int max)
		{
			if (value < min)
			{
				return min;
			}
			if (value > max)
			{
				return max;
			}
			return value;
		}


		/// <summary>
		/// Ricerca il TextBox associato al pulsante sender
		/// </summary>
		/// <param name="button">Bottone sorgente</param>
		/// <returns>Spin textbox associato al bottone sender</returns>
		private TextBox SearchSpinnerTextBox(RepeatButton button)
		{
			// The button's parent must be a Grid, or the cast throws; the first TextBox child is
			// returned, or null if the grid has none.
			foreach (UIElement item in ((Grid)button.Parent).Children)
			{
				if (item is TextBox)
				{
					return item as TextBox;
				}
			}
			return null;
		}


        private void UpClick(TextBox currentTextBox, int minValue, int maxValue)
        {
            int value = maxValue;
            // Unparsable text counts as 0: up from empty gives 1, and up from "23" stays at 23.
            int.TryParse(currentTextBox.Text, out value);
            int result = CheckValueInRange(++value, minValue, maxValue);
            currentTextBox.Text = result.ToString();
        }

        private void DownClick(TextBox currentTextBox, int minValue, int maxValue)
        {
            int value = minValue;
            // Down from "0" gives -1, which is clamped back to 0.
            int.TryParse(currentTextBox.Text, out value);
            int result = CheckValueInRange(--value, minValue, maxValue);
            currentTextBox.Text = result.ToString();
        }
    }
}
