/*
 * Stand-in for DynamicDataDisplay's axes and label providers (not served): each axis writes a few
 * evenly spaced labels of the visible range beside the plot area. The date-time axis maps dates to
 * days (with fractions) on the x axis and back.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Research.DynamicDataDisplay.Charts.Axes.Numeric;

namespace Microsoft.Research.DynamicDataDisplay.Charts
{
    /// <summary>
    /// Turns an axis value into its label text.
    /// </summary>
    public abstract class LabelProviderBase<T>
    {
        public abstract string GetLabelText(T value);
    }

    public abstract class AxisBase : Canvas
    {
        private const int LabelCount = 5;
        private ChartPlotter _plotter;

        protected abstract bool IsHorizontal { get; }

        protected abstract string GetLabelText(double value);

        internal void Attach(ChartPlotter plotter)
        {
            _plotter = plotter;
            plotter.Viewport.PropertyChanged += Viewport_PropertyChanged;
            if (IsHorizontal)
                Height = 24;
            else
                Width = 48;
        }

        internal void Detach()
        {
            _plotter.Viewport.PropertyChanged -= Viewport_PropertyChanged;
            _plotter = null;
        }

        private void Viewport_PropertyChanged(object sender, ExtendedPropertyChangedEventArgs e)
        {
            Redraw();
        }

        protected void Redraw()
        {
            Children.Clear();
            if (_plotter == null)
            {
                return;
            }
            Rect visible = _plotter.Viewport.Visible;
            Rect output = _plotter.Viewport.Output;
            // This stub always writes five labels at evenly spaced fractions of the visible range,
            // whatever those values are, while DynamicDataDisplay's axes take their tick values
            // from a ticks provider that picks round numbers. Positions are scaled to 80% of the
            // width or 90% of the height. With an output 500 wide, labels sit at 0, 100, 200, 300
            // and 400, so the last one is not at the right edge.
            for (int i = 0; i < LabelCount; i++)
            {
                double fraction = (double)i / (LabelCount - 1);
                TextBlock label = new TextBlock();
                if (IsHorizontal)
                {
                    label.Text = GetLabelText(visible.Left + fraction * visible.Width);
                    SetLeft(label, fraction * output.Width * 0.8);
                }
                else
                {
                    label.Text = GetLabelText(visible.Top + fraction * visible.Height);
                    SetTop(label, (1 - fraction) * output.Height * 0.9);
                }
                Children.Add(label);
            }
        }
    }

    public class NumericAxis : AxisBase
    {
        private LabelProviderBase<double> _labelProvider = new ExponentialLabelProvider();

        protected override bool IsHorizontal
        {
            get { return false; }
        }

        public LabelProviderBase<double> LabelProvider
        {
            get { return _labelProvider; }
            set
            {
                _labelProvider = value;
                Redraw();
            }
        }

        protected override string GetLabelText(double value)
        {
            return _labelProvider.GetLabelText(value);
        }
    }

    public class VerticalAxis : NumericAxis
    {
    }

    public class HorizontalAxis : NumericAxis
    {
        protected override bool IsHorizontal
        {
            get { return true; }
        }
    }
}

namespace Microsoft.Research.DynamicDataDisplay.Charts.Axes.Numeric
{
    /// <summary>
    /// Writes values in exponential form when they are very large or very small, else with up to
    /// two decimals.
    /// </summary>
    public class ExponentialLabelProvider : LabelProviderBase<double>
    {
        public override string GetLabelText(double value)
        {
            double magnitude = System.Math.Abs(value);
            if (magnitude != 0 && (magnitude >= 1e5 || magnitude < 1e-2))
            {
                return value.ToString("0.##E+0");
            }
            return value.ToString("0.##");
        }
    }

    /// <summary>
    /// The label provider the chart record window gives its y axes.
    /// </summary>
    public class CustomExponentialLabelProvider : ExponentialLabelProvider
    {
    }
}

namespace Microsoft.Research.DynamicDataDisplay.Charts.Axes.DateTime
{
    public class DateTimeAxis : AxisBase
    {
        protected override bool IsHorizontal
        {
            get { return true; }
        }

        public System.DateTime ConvertFromDouble(double value)
        {
            double ticks = value * System.TimeSpan.TicksPerDay;
            if (ticks < 0) ticks = 0;
            if (ticks > System.DateTime.MaxValue.Ticks) ticks = System.DateTime.MaxValue.Ticks;
            return new System.DateTime((long)ticks);
        }

        public double ConvertToDouble(System.DateTime value)
        {
            return (double)value.Ticks / System.TimeSpan.TicksPerDay;
        }

        protected override string GetLabelText(double value)
        {
            return ConvertFromDouble(value).ToString("g");
        }
    }

    public class HorizontalDateTimeAxis : DateTimeAxis
    {
    }
}
