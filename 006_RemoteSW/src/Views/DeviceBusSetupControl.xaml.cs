/*
 * Code-behind for the bus-setup panel, which shows an 8 by 16 grid of read-only checkboxes bound
 * to the view model's bus-device list and drives three numeric spinners. On Loaded, CreateMatrix
 * fills checkBoxesGrid with row labels and one checkbox per cell, each bound by its flat index.
 * Each spinner button finds its text box among its own siblings by name and steps the value by
 * one, clamped to that spinner's bounds by CheckValueInRange. A preview-input filter keeps typed
 * text parseable as an integer.
 */
using RemoteSW.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

namespace RemoteSW.Views
{
    /// <summary>
    /// Interaction logic for DeviceBusSetupControl.xaml
    /// </summary>
    public partial class DeviceBusSetupControl : UserControl
    {
        private CheckBox[,] cbx_BusSetup;
        /// <summary>
        /// 8 rows of 16 give 128 cells, one per BusDevices index 0 to 127.
        /// </summary>
        private const int Rows = 8;
        private const int Columns = 16;

        private const int MaxAPIC = 127;
        private const int MinAPIC = 0;
        private const int MaxPollTimeout = 999;
        private const int MinPollTimeout = 180;
        private const int MS_MinPollTimeout = 64;
        private const int MS_MaxPollTimeout = 992;


        public DeviceBusSetupControl()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            RemovePreviousMatrix();
            try
            {
                CreateMatrix();
            }
            catch (Exception ex)
            {

            }
        }

        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (sender is TextBox)
            {
                TextBox currentTextBox = (TextBox)sender;
                // The check leaves out the selection, which typed text replaces, and appends the
                // input to the end, e.g. caret before "12" and typing "3" tests "123"; the
                // selection is kept when input is rejected.
                string str = currentTextBox.Text.Remove(currentTextBox.SelectionStart, currentTextBox.SelectionLength) + e.Text;
                int val;
                // TryParse takes a leading sign and surrounding spaces but fails on a lone "-",
                // letters and values beyond the int range.
                if (!int.TryParse(str, out val))
                {
                    e.Handled = true;
                    return;
                }
            }
            base.OnPreviewTextInput(e);
        }

        private void APICAddress_UpClick(object sender, RoutedEventArgs e)
        {
            RepeatButton button = sender as RepeatButton;
            TextBox textBox = SearchSpinnerTextBox(button, "APICAddress");

            UpClick(textBox, DeviceBusSetupControl.MinAPIC, DeviceBusSetupControl.MaxAPIC);
        }

        private void PollTimeout_UpClick(object sender, RoutedEventArgs e)
        {
            RepeatButton button = sender as RepeatButton;
            TextBox textBox = SearchSpinnerTextBox(button, "PollTimeout");

            UpClick(textBox, DeviceBusSetupControl.MinPollTimeout, DeviceBusSetupControl.MaxPollTimeout);
        }

        private void MS_PollTimeout_UpClick(object sender, RoutedEventArgs e)
        {
            RepeatButton button = sender as RepeatButton;
            TextBox textBox = SearchSpinnerTextBox(button, "MS_PollTimeout");

            UpClick(textBox, DeviceBusSetupControl.MS_MinPollTimeout, DeviceBusSetupControl.MS_MaxPollTimeout);
        }

        private void APICAddress_DownClick(object sender, RoutedEventArgs e)
        {
            RepeatButton button = sender as RepeatButton;
            TextBox textBox = SearchSpinnerTextBox(button, "APICAddress");

            DownClick(textBox, DeviceBusSetupControl.MinAPIC, DeviceBusSetupControl.MaxAPIC);
        }

        private void PollTimeout_DownClick(object sender, RoutedEventArgs e)
        {
            RepeatButton button = sender as RepeatButton;
            TextBox textBox = SearchSpinnerTextBox(button, "PollTimeout");

            DownClick(textBox, DeviceBusSetupControl.MinPollTimeout, DeviceBusSetupControl.MaxPollTimeout);
        }

        private void MS_PollTimeout_DownClick(object sender, RoutedEventArgs e)
        {
            RepeatButton button = sender as RepeatButton;
            TextBox textBox = SearchSpinnerTextBox(button, "MS_PollTimeout");

            DownClick(textBox, DeviceBusSetupControl.MS_MinPollTimeout, DeviceBusSetupControl.MS_MaxPollTimeout);
        }


        /// <summary>
        /// Requires the button's direct parent to be a Grid; the name match is exact and
        /// case-sensitive, and null comes back when no text box carries the name.
        /// </summary>
        private TextBox SearchSpinnerTextBox(RepeatButton button, string name)
        {
            foreach (UIElement element in ((Grid)button.Parent).Children)
            {
                if (element is TextBox && ((TextBox)element).Name.Equals(name))
                {
                    return (TextBox)element;
                }
            }

            return null;
        }

        /// <summary>
        /// Text that does not parse is reset to the minimum; parseable text is rewritten only when
        /// clamping changed it, e.g. 1000 in PollTimeout becomes 999, while 500 is left alone.
        /// </summary>
        private void LostFocusRange(TextBox currentTextBox, int minValue, int maxValue)
        {
            int val;
            if (int.TryParse(currentTextBox.Text, out val))
            {
                int auxVal = CheckValueInRange(val, minValue, maxValue);
                if (auxVal != val)
                {
                    currentTextBox.Text = auxVal.ToString();
                }
            }
            else
            {
                currentTextBox.Text = minValue.ToString();
            }
        }

        private void UpClick(TextBox currentTextBox, int minValue, int maxValue)
        {
            int val = maxValue;
            // TryParse writes 0 to val when the text does not parse, replacing the starting value,
            // so an empty box steps to 1 and then clamps, e.g. to 180 for PollTimeout.
            int.TryParse(currentTextBox.Text, out val);
            val = val + 1;
            // Clamping makes the top a hard stop: 127 in APICAddress steps to 128 and comes back
            // as 127.
            int auxVal = CheckValueInRange(val, minValue, maxValue);
            currentTextBox.Text = auxVal.ToString();
        }

        private void DownClick(TextBox currentTextBox, int minValue, int maxValue)
        {
            int val = minValue;
            // On unparseable text val becomes 0 here too, so Down gives -1, which clamps to the
            // minimum, e.g. 64 for MS_PollTimeout.
            int.TryParse(currentTextBox.Text, out val);
            val = val - 1;
            int auxVal = CheckValueInRange(val, minValue, maxValue);
            currentTextBox.Text = auxVal.ToString();
        }

        /// <summary>
        /// minValue is tested first, so it wins if the bounds are passed the wrong way round.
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
        /// Labels go in column 0 and checkboxes in columns 1 to 16; the cell at row 7, column 15
        /// (flat index 127) is collapsed, so the visible boxes cover indices 0 to 126.
        /// </summary>
        private void CreateMatrix()
        {
            cbx_BusSetup = new CheckBox[Rows, Columns];

            int i;
            Label[] Lbl_Sensor = new Label[Rows];

            for (i = 0; i < DeviceBusSetupControl.Rows; i++)
            {
                // Create Row Labels e.g. "1"
                Lbl_Sensor[i] = new Label();
                Lbl_Sensor[i].Margin = new Thickness(1);
                // Row 0 shows "1", row 1 "17", row 7 "113": the 1-based number of the row's first
                // cell.
                Lbl_Sensor[i].Content = (DeviceBusSetupControl.Columns*i +1).ToString(); // +1 to cbx_BusSetup index begins with 1
                Lbl_Sensor[i].SetValue(Grid.RowProperty, i);
                Lbl_Sensor[i].SetValue(Grid.ColumnProperty, 0);
                Lbl_Sensor[i].HorizontalAlignment = HorizontalAlignment.Right;
                Lbl_Sensor[i].VerticalAlignment = VerticalAlignment.Center;

                // Add Row Labels
                this.checkBoxesGrid.Children.Add(Lbl_Sensor[i]);

                for (int j = 0; j < DeviceBusSetupControl.Columns; j++)
                {
                    // Create checkboxes
                    cbx_BusSetup[i, j] = new CheckBox();

                    // new method, using binding
                    CreateBindingWithMatrix(i, j, cbx_BusSetup[i, j]);
                    // Names stay unique because the row is always one digit, e.g. row 1, column 11
                    // gives Checkbox111 and row 1, column 1 gives Checkbox11.
                    cbx_BusSetup[i, j].Name = "Checkbox" + i.ToString() + j.ToString();

                    cbx_BusSetup[i, j].Margin = new Thickness(1);
                    // Disabled, so the grid only displays the bound values.
                    cbx_BusSetup[i, j].IsEnabled = false;
                    cbx_BusSetup[i, j].SetValue(Grid.RowProperty, i);
                    cbx_BusSetup[i, j].SetValue(Grid.ColumnProperty, j+1); // +1 because the zero column is reserved for "row name"
                    cbx_BusSetup[i, j].HorizontalAlignment = HorizontalAlignment.Center;
                    cbx_BusSetup[i, j].VerticalAlignment = VerticalAlignment.Center;
                    // Add checkboxes
                    this.checkBoxesGrid.Children.Add(cbx_BusSetup[i, j]);
                }
            }

            // Hide the last checkbox
            cbx_BusSetup[7, 15].Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Binds IsChecked to BusDevices at the flat index row × 16 + col, e.g. row 2, column 5
        /// gives index 37.
        /// </summary>
        private void CreateBindingWithMatrix(int row, int col, CheckBox element)
        {
            int index = row * DeviceBusSetupControl.Columns + col;
            // add column binding
            Binding myBinding = new Binding("DeviceBusSetup.BusDevices[" + index.ToString() + "]");
            // The source is the DataContext at the moment of creation, so a later DataContext
            // change does not re-point these bindings.
            myBinding.Source = DataContext;
            myBinding.Mode = BindingMode.TwoWay;
            BindingOperations.SetBinding(element, CheckBox.IsCheckedProperty, myBinding);
        }

        private void RemovePreviousMatrix()
        {
        }
    }
}
