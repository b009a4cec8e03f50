/*
 * Code-behind for setting a device clock with hour and minute spin boxes, a date picker and a
 * button that copies the PC's current time. The spin boxes use the same integer-only input filter
 * and the same step-and-clamp helpers as the address spinners, with ranges 0..23 and 0..59. At
 * construction the date picker is limited to 2000-01-01 through 2037-01-01. It is refilled with
 * today's date whenever it loses focus while empty.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace RemoteSW.Views
{
	/// <summary>
	/// Interaction logic for DeviceTimeControl.xaml
	/// </summary>
	public partial class DeviceTimeControl : UserControl
	{
		public DeviceTimeControl()
		{
			InitializeComponent();

            //remplissage des dates d'affichage
            Date.DisplayDateEnd = new DateTime(2037, 1, 1);
            // DisplayDateStart and DisplayDateEnd only limit which months the calendar shows; the
            // blackout ranges below also make every date outside 2000-01-01..2037-01-01
            // unselectable.
            Date.DisplayDateStart = new DateTime(2000, 1, 1);
            Date.BlackoutDates.Add(new CalendarDateRange(new DateTime(1, 1, 1), new DateTime(1999, 12, 31)));
            Date.BlackoutDates.Add(new CalendarDateRange(new DateTime(2037, 1, 2), new DateTime(9999, 12, 31)));
		}

        private void Date_LostFocus(object sender, RoutedEventArgs e)
        {
            // An empty picker is filled with today's date when focus leaves it, so once visited it
            // never stays without a date.
            if (Date.SelectedDate == null)
                Date.SelectedDate = DateTime.Now;
        }
        
        /// <summary>
        /// Same integer-only filter as the address spinners; the 0..23 and 0..59 ranges are applied
        /// only by the spin buttons, not to typed text.
        /// </summary>
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (sender is TextBox)
            {
                var tb = (TextBox)sender;
                int val;
                if (!int.TryParse(tb.Text.Remove(tb.SelectionStart, tb.SelectionLength) + e.Text, out val))
                {
                    e.Handled = true;
                    return;
                }
                tb.SelectedText = "";

            }
            base.OnPreviewTextInput(e);

        }
        private void SetFromPCClick(object sender, RoutedEventArgs e)
        {
            //Pour l'heure et les minutes, on prend l'heure actuelle du PC, de cette façon, on s'affranchit en partie 
            //des décalages horaires
            this.Hours.Text = DateTime.Now.Hour.ToString();
            this.Minutes.Text = DateTime.Now.Minute.ToString();
            this.Date.SelectedDate = DateTime.Now;
        }

        private void HourButton_Click_Up(object sender, RoutedEventArgs e)
        {
            UpClick(this.Hours, 0,23);
        }

        private void HourButton_Click_Down(object sender, RoutedEventArgs e)
        {
            DownClick(this.Hours,0, 23);
        }

        private void MinutesButton_Click_Up(object sender, RoutedEventArgs e)
        {
            UpClick(this.Minutes, 0, 59);
        }

        private void MinutesButton_Click_Down(object sender, RoutedEventArgs e)
        {
            DownClick(this.Minutes, 0, 59);
        }

        /// <summary>
        /// Evenement au clique du bouton haut
        /// </summary>
        private void UpClick(TextBox currentTextBox, int minValue, int maxValue)
        {
            // A non-numeric or empty box parses as 0, so Up gives 1; at the top, hours "23" steps
            // to 24 and is clamped to 23 rather than wrapping to 0.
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

            // Down on minutes "0" gives -1, which is clamped to 0; an empty box also ends at 0.
            int value = minValue;
            Int32.TryParse(currentTextBox.Text, out value);
            int newValue = CheckValueInRange(--value, minValue, maxValue);
            currentTextBox.Text = newValue.ToString();
        }
        /// <summary>
        /// Methode vérifiant si la valeur saisie est dans le range min max
        /// </summary>
        private int CheckValueInRange(int value, int minValue, int maxValue)
        {
            // Returns the value unchanged inside minValue..maxValue and otherwise the nearer
            // bound.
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
