/*
 * Reads one tab's inputs into shared fields, converting US entries to metric, then steps along the
 * pipe in 0.1 m increments and fills the results grid with the air temperature after each step.
 * Both click handlers check the five text boxes in order and stop at the first that fails to
 * parse. They then read pipe type and orientation, rebuild the two grid columns and set _isUS
 * before calling Calculate, which reads only those fields. Calculate works wholly in metric and
 * converts to feet and ºF only when writing each row for a US run.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace PassiveHeater
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Length of pipe in metres over which Calculate steps; US results show it in feet, so 20 m
        /// lists up to about 65.6 ft.
        /// </summary>
        public const double TOTAL_LENGTH = 20;

        /// <summary>
        /// Inputs shared between the click handlers and Calculate; after a US click they hold
        /// metric values (l/min, ºC, mm), because the conversion is done in place before Calculate
        /// runs.
        /// </summary>
        private double _flow;
        private double _inletTemp;
        private double _ambientTemp;
        private double _innerPipe;
        private double _outerPipe;
        private bool _horizontal;
        private int _pipeType;
        /// <summary>
        /// Chooses whether Calculate writes rows converted to feet and ºF.
        /// </summary>
        Boolean _isUS;

        public MainWindow()
        {
            InitializeComponent();
        }

        private void btn_metricCalculate_Click(object sender, RoutedEventArgs e)
        {
            // TryParse uses the current culture; on the first failure the handler returns with
            // earlier fields already overwritten and the previous results still in the grid.
            if (!double.TryParse(tbx_metricAirFlow.Text, out _flow))
            {
                MessageBox.Show("Incorrect flow.");
                return;
            }
            if (!double.TryParse(tbx_metricAirSamplingTemperature.Text, out _inletTemp))
            {
                MessageBox.Show("Incorrect Inlet Temperature.");
                return;
            }
            if (!double.TryParse(tbx_metricAmbientTemperature.Text, out _ambientTemp))
            {
                MessageBox.Show("Incorrect Ambient Temperature.");
                return;
            }
            if (!double.TryParse(tbx_metricInnerPipe.Text, out _innerPipe))
            {
                MessageBox.Show("Incorrect Inner diameter");
                return;
            }
            if (!double.TryParse(tbx_metricPipeOuterDiameter.Text, out _outerPipe))
            {
                MessageBox.Show("Incorrect Outer diameter!");
                return;
            }

            // Calculate casts this index to PipeType, so the combo box order must match that enum;
            // with nothing selected the index is -1.
            _pipeType = cbx_metricPipeType.SelectedIndex;

            // Index 0 is the Horizontal item declared in the window markup.
            if (cbx_metricPipeOrientation.SelectedIndex == 0)
            {
                _horizontal = true;
            }
            else
            {
                _horizontal = false;
            }

            // Rows are added to Items directly, so both collections are cleared before each run;
            // the column bindings read the Distance and Temperature properties of each Segment.
            data_results.Columns.Clear();
            data_results.Items.Clear();

            DataGridTextColumn col1 = new DataGridTextColumn();
            col1.Header = "Distance (m)";
            col1.Binding = new Binding("Distance");
            data_results.Columns.Add(col1);
            DataGridTextColumn col2 = new DataGridTextColumn();
            col2.Header = "Temperature (ºC)";
            col2.Binding = new Binding("Temperature");
            data_results.Columns.Add(col2);

            _isUS = false;
            Calculate();
        }

        private void btn_usCalculate_Click(object sender, RoutedEventArgs e)
        {
            if (!double.TryParse(tbx_usAirFlow.Text, out _flow))
            {
                MessageBox.Show("Incorrect flow!");
                return;
            }
            if (!double.TryParse(tbx_usAirSamplingTemperature.Text, out _inletTemp))
            {
                MessageBox.Show("Incorrect Inlet Temperature!");
                return;
            }
            if (!double.TryParse(tbx_usAmbientTemperature.Text, out _ambientTemp))
            {
                MessageBox.Show("Incorrect Ambient Temperature!");
                return;
            }
            if (!double.TryParse(tbx_usInnerPipe.Text, out _innerPipe))
            {
                MessageBox.Show("Incorrect Inner diameter");
                return;
            }
            if (!double.TryParse(tbx_usPipeOuterDiameter.Text, out _outerPipe))
            {
                MessageBox.Show("Incorrect Outer diameter!");
                return;
            }

            _pipeType = cbx_usPipeType.SelectedIndex;

            if (cbx_usPipeOrientation.SelectedIndex == 0)
            {
                _horizontal = true;
            }
            else
            {
                _horizontal = false;
            }

            // Convert all US values to metric
            _flow *= 28.316847;
            // For example, 212 ºF gives (212 - 32) * 5/9 = 100 ºC; the factor 28.316847 turns cfm
            // into l/min and 25.4 turns inches into mm.
            _inletTemp = (_inletTemp - 32) * 5/9;
            _ambientTemp = (_ambientTemp - 32) * 5/9;
            _innerPipe *= 25.4;
            _outerPipe *= 25.4;

            data_results.Columns.Clear();
            data_results.Items.Clear();

            DataGridTextColumn col1 = new DataGridTextColumn();
            col1.Header = "Distance (ft)";
            col1.Binding = new Binding("Distance");
            data_results.Columns.Add(col1);
            DataGridTextColumn col2 = new DataGridTextColumn();
            col2.Header = "Temperature (ºF)";
            col2.Binding = new Binding("Temperature");
            data_results.Columns.Add(col2);

            _isUS = true;
            Calculate();
        }

        private void Calculate()
        {
            double tempFilm;

            Air air = new Air(_inletTemp, _ambientTemp);
            Tube tube = new Tube((PipeType)_pipeType);

            // Diameters go from mm to metres.
            tube.InnerDiameter = _innerPipe / 1000;
            tube.OuterDiameter = _outerPipe / 1000;
            // Properties at the sampling temperature must be set before CalculateBasicFlow, which
            // takes air.Density; the resulting BasicFlow stays fixed for every step.
            air.CalculateAirProperties(_inletTemp);
            air.CalculateBasicFlow(air.Density, _flow);
            // inlet carries the air temperature from one step to the next, starting at the
            // sampling temperature.
            double inlet = _inletTemp;
            // Loop over TOTAL_LENGTH in steps of 0.1
            for (double i = 0.1; i <= TOTAL_LENGTH; i = i + 0.1)
            {
                // First we get some properties
                air.CalculateAirProperties(inlet);
                double airSpeed = air.CalcAirSpeed(air.BasicFlow, tube.InnerDiameter);
                double reynolds = air.CalculateReynolds(airSpeed, tube.InnerDiameter);
                double friction = tube.CalculateFriction(reynolds);
                double nusselt = tube.CalculateNusselt(friction, reynolds);
                // And calculate the required thermal resistances
                tube.CalcHeatTransfer(air.Conductivity, nusselt);
                tube.CalcThermalResistance();
                tube.CalcTubeConductivity();

                // x1Temp and x2Temp start unequal so the search runs at least once; offset starts
                // at the original sampling temperature on every step, not at the current inlet.
                double x1Temp = 0;
                double x2Temp = 1;
                double offset = _inletTemp;
                double step = 1.0;

                // Adjusts offset until the two quotients agree within 0.0001: offset moves up
                // while x2Temp exceeds x1Temp and down otherwise, and step halves each time the
                // direction reverses, which ctrl records (true after a move up). The loop also
                // stops once step falls to 1e-7.
                bool ctrl = true;
                while (Math.Abs(x1Temp - x2Temp) > 0.0001 && (Math.Abs(step) > 0.0000001))
                {
                    // Horizontal pipes pass 0 as the last argument; vertical pipes pass the
                    // current distance i.
                    if (_horizontal)
                    {
                        tempFilm = air.CalcTFilm(tube.OuterDiameter, offset, 0);
                    }
                    else
                    {
                        tempFilm = air.CalcTFilm(tube.OuterDiameter, offset, i);
                    }
                    x1Temp = (air.AmbientTemperature - inlet) / (tube.InternalThermalResistance + tube.TubeConductivity + tempFilm);
                    x2Temp = (air.AmbientTemperature - offset) / tempFilm;

                    if (x2Temp > x1Temp)
                    {
                        if (ctrl == false)
                        {
                            step *= 0.5;
                        }
                        ctrl = true;
                        offset += step;
                    }
                    else
                    {
                        if (ctrl == true)
                        {
                            step *= 0.5;
                        }
                        ctrl = false;
                        offset -= step;
                    }
                }

                // x1Temp divided by BasicFlow times SpecificHeat gives the temperature change over
                // this step; for example, x1Temp 2 with a product of 4 raises inlet by 0.5.
                inlet = (x1Temp / (air.BasicFlow * air.SpecificHeat)) + inlet;

                // Distance is shown in feet by dividing metres by 0.3048 (0.3 m shows as 0.98),
                // and temperature is converted back with ºC * 9/5 + 32.
                if (_isUS) {
                    // Transform to US
                    Segment segment = new Segment
                    {
                        Distance = (i / 0.3048).ToString("0.0#"),
                        Temperature = (inlet * 9 / 5 + 32).ToString("0.00"),
                    };
                    data_results.Items.Add(segment);
                }
                else {
                    Segment segment = new Segment
                    {
                        Distance = i.ToString("0.0#"),
                        Temperature = inlet.ToString("0.00"),
                    };
                    data_results.Items.Add(segment);
                }
            }
        }

        private void About_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog is modal, so the main window waits until the About dialog closes.
            AboutDlg aboutDlg = new AboutDlg();
            aboutDlg.ShowDialog();
        }
    }
}
