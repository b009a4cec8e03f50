/*
 * Edits an IPv4 address in four text boxes tied to the IPAddressValue dependency property. Every
 * keystroke is checked by building the address that would result and storing it in the property.
 * The property callback then writes all four bytes back into the boxes, so typed text reaches them
 * only through that round trip. The keypad decimal key, or a third digit typed at the end of a
 * box, moves focus to the next box. When a box loses focus its text is normalized and the property
 * is rebuilt from all four boxes; it becomes null if they do not form an address.
 */
using System;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace RemoteSW.Views.Controls
{
    public partial class IPAddressControl : UserControl
    {
        /// <summary>
        /// Every change of the value runs ChangeIP, which refreshes the four boxes.
        /// </summary>
        public static readonly DependencyProperty IPAddressProperty = DependencyProperty.Register("IPAddressValue",
            typeof(IPAddress), typeof(IPAddressControl), new FrameworkPropertyMetadata(new PropertyChangedCallback(IPAddressControl.ChangeIP)));

        public IPAddress IPAddressValue
        {
            get { return (IPAddress)GetValue(IPAddressProperty); }
            set { SetValue(IPAddressProperty, value); }
        }

        /// <summary>
        /// The values match the byte positions from GetAddressBytes and the loop index in
        /// ChangeIpAddress.
        /// </summary>
        private enum IPAddressDigit
        {
            First = 0,
            Second = 1,
            Third = 2,
            Fourth = 3
        };

        /// <summary>
        /// Set by the GotFocus handlers. It starts as First until a box gains focus.
        /// </summary>
        private IPAddressDigit _textBoxFocused;

        public IPAddressControl()
        {
            InitializeComponent();
        }

        public static void ChangeIP(DependencyObject source, DependencyPropertyChangedEventArgs eventArgs)
        {
            (source as IPAddressControl).UpdateIP(eventArgs.NewValue as IPAddress);
        }

        private void UpdateIP(IPAddress newIP)
        {
            if (newIP != null)
            {
                byte[] ips = new byte[4];
                newIP.GetAddressBytes().CopyTo(ips, 0);

                string nullString = "0";
                this.FirstIPDigit.Text = ips[0].ToString(_textBoxFocused == IPAddressDigit.First ? "" : nullString);
                this.SecondIPDigit.Text = ips[1].ToString(_textBoxFocused == IPAddressDigit.Second ? "" : nullString);
                this.ThirdIPDigit.Text = ips[2].ToString(_textBoxFocused == IPAddressDigit.Third ? "" : nullString);
                this.FourthIPDigit.Text = ips[3].ToString(_textBoxFocused == IPAddressDigit.Fourth ? "" : nullString);
            }
        }

        /// <summary>
        /// Builds the address that would result from putting partValue into one position, and
        /// stores it only if it parses; the return value says whether it did. With no current
        /// address, the other positions come from the boxes' text. Otherwise they come from the
        /// current bytes.
        /// </summary>
        private bool ChangeIpAddress(IPAddressDigit part, int partValue)
        {
            string newIPString = "";
            if (this.IPAddressValue == null)
            {
                switch (part)
                {
                    case IPAddressDigit.First:
                        newIPString = partValue + "." + this.SecondIPDigit.Text + "." + this.ThirdIPDigit.Text + "." + this.FourthIPDigit.Text;
                        break;
                    case IPAddressDigit.Second:
                        newIPString = this.FirstIPDigit.Text + "." + partValue + "." + this.ThirdIPDigit.Text + "." + this.FourthIPDigit.Text;
                        break;
                    case IPAddressDigit.Third:
                        newIPString = this.FirstIPDigit.Text + "." + this.SecondIPDigit.Text + "." + partValue + "." + this.FourthIPDigit.Text;
                        break;
                    case IPAddressDigit.Fourth:
                        newIPString = this.FirstIPDigit.Text + "." + this.SecondIPDigit.Text + "." + this.ThirdIPDigit.Text + "." + partValue;
                        break;
                }
            }
            else
            {
                byte[] oldIPArray = new byte[4];
                this.IPAddressValue.GetAddressBytes().CopyTo(oldIPArray, 0);
                for (int index = 0; index < 4; ++index)
                {
                    if (index != 0)
                        newIPString += ".";
                    if (index != (int)part)
                        newIPString += oldIPArray[index];
                    else
                        newIPString = newIPString + partValue;
                }
            }
            IPAddress newIP;
            if (IPAddress.TryParse(newIPString, out newIP))
            {
                // Setting the property runs ChangeIP, which rewrites the boxes from the new bytes.
                this.IPAddressValue = newIP;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Key.Decimal is the keypad decimal key. Marking it handled moves to the next box without
        /// a dot being typed, and the fourth box has no such handler.
        /// </summary>
        private void FirstIPDigit_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Decimal)
            {
                SecondIPDigit.Focus();
                e.Handled = true;
            }
        }

        private void SecondIPDigit_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Decimal)
            {
                ThirdIPDigit.Focus();
                e.Handled = true;
            }
        }

        private void ThirdIPDigit_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Decimal)
            {
                FourthIPDigit.Focus();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Once a number key leaves three characters with the caret at the end, focus moves on:
        /// "19" plus "2" gives "192" and jumps to the second box.
        /// </summary>
        private void FirstIPDigit_KeyUp(object sender, KeyEventArgs e)
        {
            if (this.FirstIPDigit.Text.Length == 3 && this.FirstIPDigit.CaretIndex == 3 && IsNumber(e.Key))
            {
                this.SecondIPDigit.Focus();
                e.Handled = true;
            }
        }

        private void SecondIPDigit_KeyUp(object sender, KeyEventArgs e)
        {
            if (this.SecondIPDigit.Text.Length == 3 && this.SecondIPDigit.CaretIndex == 3 && IsNumber(e.Key))
            {
                this.ThirdIPDigit.Focus();
                e.Handled = true;
            }
        }

        private void ThirdIPDigit_KeyUp(object sender, KeyEventArgs e)
        {
            if (this.ThirdIPDigit.Text.Length == 3 && this.ThirdIPDigit.CaretIndex == 3 && IsNumber(e.Key))
            {
                this.FourthIPDigit.Focus();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Key.Decimal does not count as a number key here, so the keypad dot fails the KeyUp check.
        /// </summary>
        private bool IsNumber(Key key)
        {
            if ((key >= Key.D0 && key <= Key.D9) || (key >= Key.NumPad0 && key <= Key.NumPad9))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Each box's handler passes its own position. It always refuses the raw input, because the
        /// helper always returns false.
        /// </summary>
        private void FirstIPDigit_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            TextBox textbox = sender as TextBox;
            if (!IPDigit_PreviewTextInput(textbox, e.Text, IPAddressDigit.First))
            {
                e.Handled = true;
                return;
            }
        }

        private void SecondIPDigit_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            TextBox textbox = sender as TextBox;
            if (!IPDigit_PreviewTextInput(textbox, e.Text, IPAddressDigit.Second))
            {
                e.Handled = true;
                return;
            }
        }

        private void ThirdIPDigit_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            TextBox textbox = sender as TextBox;
            if (!IPDigit_PreviewTextInput(textbox, e.Text, IPAddressDigit.Third))
            {
                e.Handled = true;
                return;
            }
        }

        private void FourthIPDigit_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            TextBox textbox = sender as TextBox;
            if (!IPDigit_PreviewTextInput(textbox, e.Text, IPAddressDigit.Fourth))
            {
                e.Handled = true;
                return;
            }
        }

        /// <summary>
        /// Works out the text the box would hold after the keystroke, replacing any selection: text
        /// "12", caret 2, typed "5" gives "125". The candidate is refused unless it parses as int,
        /// fits MaxLength and is accepted by ChangeIpAddress.
        /// </summary>
        private bool IPDigit_PreviewTextInput(TextBox textBox, String newText, IPAddressDigit index)
        {
            int selectionStart = textBox.CaretIndex;
            int selectionLength = textBox.SelectedText.Length;
            string finalText = textBox.Text;
            finalText = finalText.Substring(0, selectionStart) + newText + finalText.Substring(selectionStart + selectionLength);
            int number;
            if (!int.TryParse(finalText, out number) || finalText.Length > textBox.MaxLength || !ChangeIpAddress(index, number))
            {
                return false;
            }
            // Both outcomes return false, so the box never inserts the text itself. The caret goes
            // to 3, the position the KeyUp handlers check before moving on.
            textBox.CaretIndex = 3;
            return false;
        }

        /// <summary>
        /// Normalizes the text on leaving a box: "007" becomes "7", and text that is not a number,
        /// such as an empty box, becomes "0". The property is then rebuilt from all four boxes.
        /// </summary>
        private void IPDigit_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            string newText = textBox.Text;
            try
            {
                textBox.Text = int.Parse(newText).ToString();
            }
            catch (FormatException)
            {
                newText = "0";
                textBox.Text = int.Parse(newText).ToString();
            }
            UpdateIPValueProperty();
        }

        /// <summary>
        /// Records which box is focused for UpdateIP.
        /// </summary>
        private void FirstIPDigit_GotFocus(object sender, RoutedEventArgs e)
        {
            this._textBoxFocused = IPAddressDigit.First;
        }

        private void SecondIPDigit_GotFocus(object sender, RoutedEventArgs e)
        {
            this._textBoxFocused = IPAddressDigit.Second;
        }

        private void ThirdIPDigit_GotFocus(object sender, RoutedEventArgs e)
        {
            this._textBoxFocused = IPAddressDigit.Third;
        }

        private void FourthIPDigit_GotFocus(object sender, RoutedEventArgs e)
        {
            this._textBoxFocused = IPAddressDigit.Fourth;
        }

        /// <summary>
        /// Sets the property from the four boxes joined with dots, or to null when that string does
        /// not parse.
        /// </summary>
        private void UpdateIPValueProperty()
        {
            IPAddress address;
            if (IPAddress.TryParse((this.FirstIPDigit.Text + "." + this.SecondIPDigit.Text + "." + this.ThirdIPDigit.Text + "." + this.FourthIPDigit.Text), out address))
            {
                this.IPAddressValue = address;
                return;
            }
            this.IPAddressValue = null;
        }
    }
}
