/*
 * Brightness and timeout spinners. Brightness input is only filtered to integer text, while
 * timeout input is checked against caret, selection, MaxLength and the 0 to 99 range before it is
 * accepted. Both spinners step by one and clamp to their field's range.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace RemoteSW.Views
{
	/// <summary>
	/// Logica di interazione per DeviceControlPanelControl.xaml
	/// </summary>
	public partial class DeviceControlPanelControl : UserControl
	{
		#region Constants

		//Valori di riferimento MIN-MAX per la luminosita
		private const int MinBrightness = 40;

		/// <summary>
		/// Brightness spinner range, 40 to 100; typed values are not held to it, so "5" can be
		/// typed and the next up click turns it into 40.
		/// </summary>
		private const int MaxBrightness = 100;

		//Valori di riferimento MIN-MAX per la Timeout
		private const int MinTimeout = 0;

		private const int MaxTimeout = 99;

		#endregion

		public DeviceControlPanelControl ()
		{
			InitializeComponent();
		}

		#region events handler

		//Verifica che il TextBox input sia solo per numeri
		private void Brightness_PreviewTextInput (object sender, TextCompositionEventArgs e)
		{
			if (sender is TextBox)
			{
				var currentTextBox = (TextBox) sender;
				string remainingText = currentTextBox.Text.Remove(currentTextBox.SelectionStart, currentTextBox.SelectionLength);

				int value;
				if (!int.TryParse(remainingText + e.Text, out value))
				{
					e.Handled = true;
					return;
				}
				currentTextBox.SelectedText = "";
			}

			base.OnPreviewTextInput(e);
		}

		//Verifica che il TextBox input sia solo per numeri
		private void Timeout_PreviewTextInput (object sender, TextCompositionEventArgs e)
		{
			if (sender is TextBox)
			{
				var currentTextBox = (TextBox) sender;
				
				// Unlike brightness, the whole resulting text is validated here, and an
				// out-of-range value is replaced rather than only refused.
				if (!PreviewTextInputRange(currentTextBox, e.Text, MinTimeout, MaxTimeout))
				{
					e.Handled = true;
					return;
				}
			}

			base.OnPreviewTextInput(e);
		}

		private void BrightnessUpClick (object sender, RoutedEventArgs e)
		{
			UpClick(Brigthness, MinBrightness, MaxBrightness);
		}

		private void BrightnessDownClick (object sender, RoutedEventArgs e)
		{
			DownClick(Brigthness, MinBrightness, MaxBrightness);
		}

		private void TimeoutUpClick (object sender, RoutedEventArgs e)
		{
			UpClick(Timeout, MinTimeout, MaxTimeout);
		}

		private void TimeoutDownClick (object sender, RoutedEventArgs e)
		{
			DownClick(Timeout, MinTimeout, MaxTimeout);
		}

		private void UpClick (TextBox currentTextBox, int minValue, int maxValue)
		{
			int value = maxValue;
			// Empty or unparsable text counts as 0, so up on an empty Timeout gives 1 and on an
			// empty brightness box gives 40.
			int.TryParse(currentTextBox.Text, out value);
			int result = CheckValueInRange(++value, minValue, maxValue);
			currentTextBox.Text = result.ToString();
		}

		private void DownClick (TextBox currentTextBox, int minValue, int maxValue)
		{
			int value = minValue;
			int.TryParse(currentTextBox.Text, out value);
			int result = CheckValueInRange(--value, minValue, maxValue);
			currentTextBox.Text = result.ToString();
		}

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

		private bool PreviewTextInputRange (TextBox textBox, string newText, int minValue, int maxValue)
		{
			int value;

			int caretIndex = textBox.CaretIndex;
			int selectedLength = textBox.SelectedText.Length;
			string text = textBox.Text;

			//Compongo una stringa con i digit del textBox + eventuali selezionati + il fresco carattere in input
			text = text.Substring(0, caretIndex) + newText + text.Substring(caretIndex + selectedLength);


			//Verifico che il valore sia nel range [value min - value max] e non si vadano
			//a superare le lunghezze massime delle text box
			if (!int.TryParse(text, out value) || text.Length > textBox.MaxLength)
			{
				return false;
			}


			int valueInRange = CheckValueInRange(value, minValue, maxValue);
			// A parsable but out-of-range value, such as "-5" from typing "-" before "5", is
			// overwritten with the clamped "0", the caret goes to the end, and the keystroke
			// itself is dropped.
			if (valueInRange != value)
			{
				string valueInRangeFormat = valueInRange.ToString();
				textBox.Text = valueInRangeFormat;
				textBox.CaretIndex = valueInRangeFormat.Length;
				return false;
			}

			return true;
		}

		#endregion
	}
}
