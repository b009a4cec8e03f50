/*
 * Code-behind for a panel of spin boxes holding two external input addresses and three external
 * output addresses. Typed characters are filtered so that each box's text must stay parseable as
 * an integer. The + and - repeat buttons step the value through UpClick or DownClick, which clamp
 * it with CheckValueInRange to MinExternalAddress..MaxExternalAddress. Most handlers reach their
 * TextBox through its generated field. The ExternalO1 box sits inside a ControlTemplate, so its
 * handlers find it by name among the clicked button's siblings via SearchSpinnerTextBox.
 */
using RemoteSW.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace RemoteSW.Views
{
	/// <summary>
	/// Interaction logic for DeviceInputsOutputsControl.xaml
	/// </summary>
	public partial class DeviceInputsOutputsControl : UserControl
	{

         #region Constantes
        //Numéro d'adresse externe minimum
        private const int MinExternalAddress = 1;
        //Numéro d'adresse externe maximum
        private const int MaxExternalAddress = 127;
        #endregion

		public DeviceInputsOutputsControl()
		{
			this.InitializeComponent();
		}

		 /// <summary>
		 /// Rejects a keystroke when the box's text with the new characters appended would not
		 /// parse as an Int32, so letters, punctuation and values beyond Int32 range are blocked;
		 /// the 1..127 range is not applied here, so typing 500 is accepted and only the spin
		 /// buttons clamp.
		 /// </summary>
		 private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (sender is TextBox)
            {
                var tb = (TextBox)sender;
                // Leaving out the selected text means the check sees the text as it will be
                // once the selection is replaced.
                string remaining = tb.Text.Remove(tb.SelectionStart, tb.SelectionLength);
                int val;
                if (!int.TryParse(remaining + e.Text, out val))
                {
                    // Marking the event handled stops the TextBox from inserting the characters.
                    e.Handled = true;
                    return;
                }
            }
            base.OnPreviewTextInput(e);
        }
         private void I1Button_Click_Down(object sender, RoutedEventArgs e)
        {
            DownClick(ExternalI1, MinExternalAddress, MaxExternalAddress);  
        }
        
        private void I1Button_Click_Up(object sender, RoutedEventArgs e)
        {
            UpClick(ExternalI1, MinExternalAddress, MaxExternalAddress);

        }

        private void I2Button_Click_Down(object sender, RoutedEventArgs e)
        {

            DownClick(ExternalI2, MinExternalAddress, MaxExternalAddress);
            
        }

        private void I2Button_Click_Up(object sender, RoutedEventArgs e)
        {
            UpClick(ExternalI2, MinExternalAddress, MaxExternalAddress);
         
        }

        private void O1Button_Click_Down(object sender, RoutedEventArgs e)
        {
            // ExternalO1 is declared inside a ControlTemplate, so no field exists for it and the
            // box is looked up among the clicked button's siblings in the same Grid.
            RepeatButton myButton = sender as RepeatButton;
            TextBox ctrl = SearchSpinnerTextBox(myButton, "ExternalO1");
            DownClick(ctrl, MinExternalAddress, MaxExternalAddress);

        }

        private void O1Button_Click_Up(object sender, RoutedEventArgs e)
        {
            RepeatButton myButton = sender as RepeatButton;
            TextBox ctrl = SearchSpinnerTextBox(myButton, "ExternalO1");
            UpClick(ctrl, MinExternalAddress, MaxExternalAddress);
           
        }
        private void O2Button_Click_Down(object sender, RoutedEventArgs e)
        {
            DownClick(ExternalO2, MinExternalAddress, MaxExternalAddress);
        }
        private void O2Button_Click_Up(object sender, RoutedEventArgs e)
        {

            UpClick(ExternalO2, MinExternalAddress, MaxExternalAddress);
        }

        private void O3Button_Click_Down(object sender, RoutedEventArgs e)
        {
            DownClick(ExternalO3, MinExternalAddress, MaxExternalAddress);
        }

        private void O3Button_Click_Up(object sender, RoutedEventArgs e)
        {
            UpClick(ExternalO3, MinExternalAddress, MaxExternalAddress);
        }

        /// <summary>
        /// Retourne la textbox associée a un repeat button
        /// </summary>
        private TextBox SearchSpinnerTextBox(RepeatButton button, string name)
        {

            // Assumes the button's direct parent is a Grid; returns the first child TextBox whose
            // Name matches, or null when none does.
            foreach (UIElement item in ((Grid)button.Parent).Children)
            {
                if (item is TextBox && (item as TextBox).Name.Equals(name))
                {
                    return item as TextBox;
                }

            }
            return null;
        }

        /// <summary>
        /// Evenement au clique du bouton haut
        /// </summary>
        private void UpClick(TextBox currentTextBox, int minValue, int maxValue)
        {
            // Int32.TryParse writes its out value on every call, leaving 0 when the text is empty
            // or not a number; empty text therefore steps to 1, and "127" steps to 128 and is
            // clamped back to 127.
            int value = maxValue;
            Int32.TryParse(currentTextBox.Text, out value);
            int newValue = CheckValueInRange(++value, minValue, maxValue);
            currentTextBox.Text = newValue.ToString();
        }

        /// <summary>
        /// Evenement au clique du bouton bas
        /// </summary>
        private void DownClick(TextBox currentTextBox, int minValue, int maxValue)
        {

            // Parsed the same way as in UpClick: "5" becomes 4, while "1" becomes 0 and empty text
            // becomes -1, and both are clamped up to 1.
            int value = maxValue;
            Int32.TryParse(currentTextBox.Text, out value);
            int newValue = CheckValueInRange(--value, minValue, maxValue);
            currentTextBox.Text = newValue.ToString();
        }
        /// <summary>
        /// Methode vérifiant si la valeur saisie est dans le range min max
        /// </summary>
        private int CheckValueInRange(int value, int minValue, int maxValue)
        {
            // Clamps rather than wraps: below minValue gives minValue and above maxValue gives
            // maxValue, so with 1..127 an input of 0 gives 1 and 128 gives 127.
            if (value >= minValue)
            {
                if (value <= maxValue)
                {
                    return value;
                }
                else
                {
                    return maxValue;
                }
            }
            else
            {
                return minValue;
            }
        }
	}
}
