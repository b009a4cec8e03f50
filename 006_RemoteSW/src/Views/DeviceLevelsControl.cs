/*
 * Keeps device levels, delays, alarm factors and an override value within fixed ranges while the
 * user types or clicks spinner buttons. Each RepeatButton handler finds the TextBox with a given
 * name among its siblings in the same Grid. It then steps that number by one, clamps it to the
 * range set by the constants below, and writes it back as text. Fire2Level works differently: it
 * steps in display units, converts the result back through UnitsConverter, clamps it to 1–25 and
 * stores it as a byte on the DeviceSettingsViewModel in DataContext. The preview handlers reject
 * keystrokes that would leave an unparsable number.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using RemoteSW.Helpers;
using RemoteSW.ViewModels;

namespace RemoteSW.Views
{
    /// <summary>
    /// Interaction logic for DeviceLevelsControl.xaml
    /// </summary>
    public partial class DeviceLevelsControl : UserControl
    {
        #region Members
        /// <summary>
        /// Ranges for the alarm factor spinner: the plain variant allows 0–8, while the standard
        /// variant raises the minimum to 4 and keeps 8 as the top.
        /// </summary>
        public const int MaxAlarmFactor = 8;
        public const int MinAlarmFactor = 0;

        public const int MaxAlarmFactorStandard = 8;
        public const int MinAlarmFactorStandard = 4;

        public const int MaxNanoAlarmFactor = 9;
        public const int MinNanoAlarmFactor = 6;

        /// <summary>
        /// These Fire2Level limits bound the value stored on the view model, not the displayed one.
        /// The spinner shows 1–25 in metric and 0.3–7.5 in imperial, and the converted value is
        /// clamped to these limits before storing.
        /// </summary>
        public const int MaxFire2Level = 25;
        public const int MinFire2Level = 1;

        /// <summary>
        /// All four delays share the range 0–90.
        /// </summary>
        public const int MaxFire2Delay = 90;
        public const int MinFire2Delay = 0;

        /// <summary>
        /// Fire1Level accepts only 8, 9 or 10. A value typed below 8, such as 5, jumps to 8 on the
        /// next click of either button.
        /// </summary>
        public const int MaxFire1Level = 10;
        public const int MinFire1Level = 8;

        public const int MaxFire1Delay = 90;
        public const int MinFire1Delay = 0;

        public const int MaxPreAlarmLevel = 8;
        public const int MinPreAlarmLevel = 3;

        public const int MaxPreAlarmDelay = 90;
        public const int MinPreAlarmDelay = 0;

        public const int MaxAuxLevel = 10;
        public const int MinAuxLevel = 2;

        public const int MaxAuxDelay = 90;
        public const int MinAuxDelay = 0;

        /// <summary>
        /// An upper bound of 99 keeps the override at two digits at most.
        /// </summary>
        public const int MaxClassifireOverride = 99;
        public const int MinClassifireOverride = 0;
        #endregion
        #region Methods
        public DeviceLevelsControl()
        {
            InitializeComponent();
        }
        // Numeric predicate for Alarm Level and Type
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (sender is TextBox)
            {
                TextBox textbox = (TextBox)sender;
                // Typed text replaces the selected digits, so the check below sees the box without
                // them; they stay when the key is refused.
                string remaining = textbox.Text.Remove(textbox.SelectionStart, textbox.SelectionLength);
                int newValue;
                // The check appends the new text at the end whatever the caret position, so
                // int.TryParse rejects letters, a lone minus sign and anything beyond Int32 range.
                // For example, "12" plus "a" gives "12a", which fails, so the key is dropped.
                if (!int.TryParse(remaining + e.Text, out newValue))
                {
                    // Marking the event handled keeps the character from reaching the TextBox.
                    e.Handled = true;
                    return;
                }
            }
            // Accepted input is passed on to the control's own OnPreviewTextInput.
            base.OnPreviewTextInput(e);
        }

        private void TextBox_PreviewDoubleInput(object sender, TextCompositionEventArgs e)
        {
            if (sender is TextBox)
            {
                TextBox textbox = (TextBox)sender;
                string remaining = textbox.Text.Remove(textbox.SelectionStart, textbox.SelectionLength);
                double newValue;
                // Same check as the integer filter but with double.TryParse, so a number with a
                // fractional part, as far as the current culture accepts it, can pass.
                if (!double.TryParse(remaining + e.Text, out newValue))
                {
                    e.Handled = true;
                    return;
                }
            }
            base.OnPreviewTextInput(e);
        }

        // Spinners click processing
        private void Fire2Level_UpClick(object sender, RoutedEventArgs e)
        {
            RepeatButton currentButton = sender as RepeatButton;
            TextBox currentTextBox = SearchSpinnerTextBox(currentButton, "Fire2Level");
            // The bounds follow the unit flag: 0.3–7.5 in imperial and 1–25 in metric. They match
            // the step that UpDoubleClick picks from the same flag.
            UpDoubleClick(currentTextBox, UnitsConverter.IsImperialUnits ? 0.3 : 1, UnitsConverter.IsImperialUnits ? 7.5 : 25);
        }

        private void Fire1Level_UpClick(object sender, RoutedEventArgs e)
        {
            RepeatButton currentButton = sender as RepeatButton;
            TextBox currentTextBox = SearchSpinnerTextBox(currentButton, "Fire1Level");
            UpClick(currentTextBox, MinFire1Level, MaxFire1Level);
        }

        private void PreAlarmLevel_UpClick(object sender, RoutedEventArgs e)
        {
            RepeatButton currentButton = sender as RepeatButton;
            TextBox currentTextBox = SearchSpinnerTextBox(currentButton, "PreAlarmLevel");
            UpClick(currentTextBox, MinPreAlarmLevel, MaxPreAlarmLevel);
        }

        private void AuxLevel_UpClick(object sender, RoutedEventArgs e)
        {
            RepeatButton currentButton = sender as RepeatButton;
            TextBox currentTextBox = SearchSpinnerTextBox(currentButton, "AuxLevel");
            UpClick(currentTextBox, MinAuxLevel, MaxAuxLevel);
        }

        private void Fire2Level_DownClick(object sender, RoutedEventArgs e)
        {
            RepeatButton currentButton = sender as RepeatButton;
            TextBox currentTextBox = SearchSpinnerTextBox(currentButton, "Fire2Level");
            // Uses the same unit-dependent bounds as the up button, so both directions clamp to
            // one range.
            DownDoubleClick(currentTextBox, UnitsConverter.IsImperialUnits ? 0.3 : 1, UnitsConverter.IsImperialUnits ? 7.5 : 25);
        }

        private void Fire1Level_DownClick(object sender, RoutedEventArgs e)
        {
            RepeatButton currentButton = sender as RepeatButton;
            TextBox currentTextBox = SearchSpinnerTextBox(currentButton, "Fire1Level");
            DownClick(currentTextBox, MinFire1Level, MaxFire1Level);
        }

        private void PreAlarmLevel_DownClick(object sender, RoutedEventArgs e)
        {
            RepeatButton currentButton = sender as RepeatButton;
            TextBox currentTextBox = SearchSpinnerTextBox(currentButton, "PreAlarmLevel");
            DownClick(currentTextBox, MinPreAlarmLevel, MaxPreAlarmLevel);
        }

        private void AuxLevel_DownClick(object sender, RoutedEventArgs e)
        {
            RepeatButton currentButton = sender as RepeatButton;
            TextBox currentTextBox = SearchSpinnerTextBox(currentButton, "AuxLevel");
            DownClick(currentTextBox, MinAuxLevel, MaxAuxLevel);
        }

        private void Fire2Delay_UpClick(object sender, RoutedEventArgs e)
        {
            RepeatButton currentButton = sender as RepeatButton;
            TextBox currentTextBox = SearchSpinnerTextBox(currentButton, "Fire2Delay");
            // Up from 90 stays at 90; 91 is clamped back.
            UpClick(currentTextBox, MinFire2Delay, MaxFire2Delay);
        }
        private void Fire1Delay_UpClick(object sender, RoutedEventArgs e)
        {
            RepeatButton currentButton = sender as RepeatButton;
            TextBox currentTextBox = SearchSpinnerTextBox(currentButton, "Fire1Delay");
            UpClick(currentTextBox, MinFire1Delay, MaxFire1Delay);
        }

        private void PreAlarmDelay_UpClick(object sender, RoutedEventArgs e)
        {
            RepeatButton currentButton = sender as RepeatButton;
            TextBox currentTextBox = SearchSpinnerTextBox(currentButton, "PreAlarmDelay");
            UpClick(currentTextBox, MinPreAlarmDelay, MaxPreAlarmDelay);
        }

        private void AuxDelay_UpClick(object sender, RoutedEventArgs e)
        {
            RepeatButton currentButton = sender as RepeatButton;
            TextBox currentTextBox = SearchSpinnerTextBox(currentButton, "AuxDelay");
            UpClick(currentTextBox, MinAuxDelay, MaxAuxDelay);
        }

        private void Fire2Delay_DownClick(object sender, RoutedEventArgs e)
        {
            RepeatButton currentButton = sender as RepeatButton;
            TextBox currentTextBox = SearchSpinnerTextBox(currentButton, "Fire2Delay");
            // Down from 0 stays at 0; -1 is clamped back.
            DownClick(currentTextBox, MinFire2Delay, MaxFire2Delay);
        }

        private void Fire1Delay_DownClick(object sender, RoutedEventArgs e)
        {
            RepeatButton currentButton = sender as RepeatButton;
            TextBox currentTextBox = SearchSpinnerTextBox(currentButton, "Fire1Delay");
            DownClick(currentTextBox, MinFire1Delay, MaxFire1Delay);
        }

        private void PreAlarmDelay_DownClick(object sender, RoutedEventArgs e)
        {
            RepeatButton currentButton = sender as RepeatButton;
            TextBox currentTextBox = SearchSpinnerTextBox(currentButton, "PreAlarmDelay");
            DownClick(currentTextBox, MinPreAlarmDelay, MaxPreAlarmDelay);
        }

        private void AuxDelay_DownClick(object sender, RoutedEventArgs e)
        {
            RepeatButton currentButton = sender as RepeatButton;
            TextBox currentTextBox = SearchSpinnerTextBox(currentButton, "AuxDelay");
            DownClick(currentTextBox, MinAuxDelay, MaxAuxDelay);
        }

        private void AlarmFactor_UpClick(object sender, RoutedEventArgs e)
        {
            RepeatButton currentButton = sender as RepeatButton;
            TextBox currentTextBox = SearchSpinnerTextBox(currentButton, "AlarmFactor");
            UpClick(currentTextBox, MinAlarmFactor, MaxAlarmFactor);
        }

        private void AlarmFactorStandard_UpClick(object sender, RoutedEventArgs e)
        {
            RepeatButton currentButton = sender as RepeatButton;
            // The standard variant edits the same AlarmFactor box as the plain one but with a
            // minimum of 4. A value of 0–3 left there jumps to 4 on either button: 2 up gives 3,
            // and 2 down gives 1, both clamped to 4.
            TextBox currentTextBox = SearchSpinnerTextBox(currentButton, "AlarmFactor");
            UpClick(currentTextBox, MinAlarmFactorStandard, MaxAlarmFactor);
        }

        private void ClassifireOverride_UpClick(object sender, RoutedEventArgs e)
        {
            RepeatButton currentButton = sender as RepeatButton;
            TextBox currentTextBox = SearchSpinnerTextBox(currentButton, "ClassifireOverride");
            // Up from 99 gives 100, which is clamped back to 99.
            UpClick(currentTextBox, MinClassifireOverride, MaxClassifireOverride);
        }

        private void AlarmFactor_DownClick(object sender, RoutedEventArgs e)
        {
            RepeatButton currentButton = sender as RepeatButton;
            TextBox currentTextBox = SearchSpinnerTextBox(currentButton, "AlarmFactor");
            DownClick(currentTextBox, MinAlarmFactor, MaxAlarmFactor);
        }

        private void AlarmFactorStandard_DownClick(object sender, RoutedEventArgs e)
        {
            RepeatButton currentButton = sender as RepeatButton;
            TextBox currentTextBox = SearchSpinnerTextBox(currentButton, "AlarmFactor");
            // Down from 4 stays at 4, because 3 is clamped back to MinAlarmFactorStandard.
            DownClick(currentTextBox, MinAlarmFactorStandard, MaxAlarmFactor);
        }

        private void ClassifireOverride_DownClick(object sender, RoutedEventArgs e)
        {
            RepeatButton currentButton = sender as RepeatButton;
            TextBox currentTextBox = SearchSpinnerTextBox(currentButton, "ClassifireOverride");
            DownClick(currentTextBox, MinClassifireOverride, MaxClassifireOverride);
        }

        // Searching TextBox from the Spinner.UpDown pressing
        private TextBox SearchSpinnerTextBox(RepeatButton button, string name)
        {
            // Searches only the children of the button's parent, so a spinner's buttons and its
            // TextBox must sit in the same Grid. If the parent is not a Grid, the cast yields null
            // and the loop throws.
            foreach (UIElement child in (button.Parent as Grid).Children)
                if (child is TextBox && (child as TextBox).Name.Equals(name) == true)
                    return child as TextBox;
            // Null comes back when no sibling has the name; the step helpers then throw when they
            // read its Text.
            return null;
        }

        /// <summary>
        /// Clamps the box's text into range. For example, AuxLevel "15" becomes "10", and text that
        /// does not parse becomes the minimum, "2".
        /// </summary>
        private void LostFocusRange(TextBox currentTextBox, int minValue, int maxValue)
        {
            int number;

            if (int.TryParse(currentTextBox.Text, out number))
            {
                int convertedNumber = CheckValueInRange(number, minValue, maxValue);
                // Writing only when clamping changed the number leaves in-range text as typed, so
                // "07" is not rewritten to "7".
                if (convertedNumber != number)
                {
                    currentTextBox.Text = convertedNumber.ToString();
                }
            }
            else
            {
                currentTextBox.Text = minValue.ToString();
            }

        }

        // Up button increment value
        private void UpClick(TextBox currentTextBox, int minValue, int maxValue)
        {
            int value = maxValue;
            int.TryParse(currentTextBox.Text, out value);
            value++;
            // Steps once and then clamps, so Fire1Level at 10 stays 10 and a typed 5 becomes 6,
            // which lands on 8.
            int convertedValue = CheckValueInRange(value, minValue, maxValue);
            currentTextBox.Text = convertedValue.ToString();
        }

        // Down button decrement value
        private void DownClick(TextBox currentTextBox, int minValue, int maxValue)
        {
            int value = minValue;
            int.TryParse(currentTextBox.Text, out value);
            value--;
            // Down from the minimum stays there: PreAlarmLevel at 3 gives 2, which is clamped back
            // to 3.
            int convertedValue = CheckValueInRange(value, minValue, maxValue);
            currentTextBox.Text = convertedValue.ToString();
        }

        private void UpDoubleClick(TextBox currentTextBox, double minValue, double maxValue)
        {
            // The step must fit the caller's bounds: 0.1 inside 0.3–7.5 in imperial, and 1 inside
            // 1–25 in metric.
            double increment = UnitsConverter.IsImperialUnits ? 0.1 : 1;
            double value = maxValue;
            double.TryParse(currentTextBox.Text, out value);
            // The clamp is applied in display units first, so the box never shows a value outside
            // the passed range; for example, 7.6 becomes 7.5.
            double convertedValue = CheckDoubleValueInRange(value + increment, minValue, maxValue);
            // The next click parses this text, so each step starts from the displayed value.
            currentTextBox.Text = convertedValue.ToString();
            // The display value is converted back through UnitsConverter before storing. The clamp
            // that follows keeps the stored value within 1–25 whatever the conversion returns.
            double convertedToFeetLevelValue = UnitsConverter.ConvertBackObs2Feet(convertedValue);
            if (convertedToFeetLevelValue > MaxFire2Level)
            {
                convertedToFeetLevelValue = MaxFire2Level;
            }
            if (convertedToFeetLevelValue < MinFire2Level)
            {
                convertedToFeetLevelValue = MinFire2Level;
            }
            // The direct cast requires DataContext to be a DeviceSettingsViewModel; any other
            // object throws InvalidCastException.
            DeviceSettingsViewModel viewModel = (DeviceSettingsViewModel)this.DataContext;
            // Math.Round rounds halves to even, so 12.5 is stored as 12 and 13.5 as 14. The result
            // fits a byte because it is already within 1–25.
            viewModel.DeviceLevels.Fire2Level = (byte) Math.Round(convertedToFeetLevelValue);
        }

        private void DownDoubleClick(TextBox currentTextBox, double minValue, double maxValue)
        {
            double increment = UnitsConverter.IsImperialUnits ? 0.1 : 1;
            double value = minValue;
            double.TryParse(currentTextBox.Text, out value);
            // Subtracting before the clamp holds the bottom: in metric, 1 − 1 = 0 is clamped back
            // to 1.
            double convertedValue = CheckDoubleValueInRange(value - increment, minValue, maxValue);
            currentTextBox.Text = convertedValue.ToString();
            double convertedToFeetLevelValue = UnitsConverter.ConvertBackObs2Feet(convertedValue);
            if (convertedToFeetLevelValue > MaxFire2Level)
            {
                convertedToFeetLevelValue = MaxFire2Level;
            }
            if (convertedToFeetLevelValue < MinFire2Level)
            {
                convertedToFeetLevelValue = MinFire2Level;
            }
            DeviceSettingsViewModel viewModel = (DeviceSettingsViewModel)this.DataContext;
            // Stored the same way as by the up button, so both directions leave Fire2Level a whole
            // number within 1–25.
            viewModel.DeviceLevels.Fire2Level = (byte)Math.Round(convertedToFeetLevelValue);
        }

        /// <summary>
        /// Clamps to the inclusive range, checking the minimum first. For a delay's 0–90, 91
        /// returns 90 and -1 returns 0.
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

        /// <summary>
        /// Same clamp for doubles; a value out of range gets the bound itself, so 0.2 in imperial
        /// becomes exactly 0.3.
        /// </summary>
        private double CheckDoubleValueInRange(double value, double minValue, double maxValue)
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
