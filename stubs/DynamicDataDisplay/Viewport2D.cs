/*
 * Stand-in for DynamicDataDisplay's Viewport2D and its transform (not served): the visible data
 * rectangle (X/Left = smallest x, Y/Top = smallest y), the output size of the plot area, the
 * restrictions every new visible rectangle passes through, and the change event.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using Microsoft.Research.DynamicDataDisplay.ViewportRestrictions;

namespace Microsoft.Research.DynamicDataDisplay
{
    public class ExtendedPropertyChangedEventArgs : EventArgs
    {
        public string PropertyName { get; private set; }
        public object OldValue { get; private set; }
        public object NewValue { get; private set; }

        public ExtendedPropertyChangedEventArgs(string propertyName, object oldValue, object newValue)
        {
            PropertyName = propertyName;
            OldValue = oldValue;
            NewValue = newValue;
        }
    }

    /// <summary>
    /// Maps data points to plot area points and back; screen y grows downwards.
    /// </summary>
    public class CoordinateTransform
    {
        private readonly Viewport2D _viewport;

        internal CoordinateTransform(Viewport2D viewport)
        {
            _viewport = viewport;
        }

        /// <summary>
        /// The mapping here is always linear, whereas DynamicDataDisplay can also put a data
        /// transform, such as a logarithmic one, in front of this scaling.
        /// </summary>
        public Point DataToScreen(Point data)
        {
            Rect visible = _viewport.Visible;
            Rect output = _viewport.Output;
            return new Point((data.X - visible.X) / visible.Width * output.Width,
                output.Height - (data.Y - visible.Y) / visible.Height * output.Height);
        }

        public Point ScreenToData(Point screen)
        {
            Rect visible = _viewport.Visible;
            Rect output = _viewport.Output;
            return new Point(visible.X + screen.X / output.Width * visible.Width,
                visible.Y + (output.Height - screen.Y) / output.Height * visible.Height);
        }
    }

    public class Viewport2D
    {
        private readonly ChartPlotter _plotter;
        private Rect _visible = new Rect(0, 0, 1, 1);
        private Rect _output = new Rect(0, 0, 1, 1);

        public event EventHandler<ExtendedPropertyChangedEventArgs> PropertyChanged;

        public ObservableCollection<ViewportRestriction> Restrictions { get; private set; }

        public CoordinateTransform Transform { get; private set; }

        internal Viewport2D(ChartPlotter plotter)
        {
            _plotter = plotter;
            Restrictions = new ObservableCollection<ViewportRestriction>();
            Restrictions.CollectionChanged += (s, e) => Visible = _visible;
            Transform = new CoordinateTransform(this);
        }

        public Rect Visible
        {
            get { return _visible; }
            set
            {
                Rect newVisible = value;
                foreach (ViewportRestriction restriction in Restrictions)
                {
                    newVisible = restriction.Apply(_visible, newVisible, this);
                }
                if (newVisible.IsEmpty || newVisible.Width <= 0 || newVisible.Height <= 0)
                {
                    return;
                }
                Rect oldVisible = _visible;
                _visible = newVisible;
                OnPropertyChanged("Visible", oldVisible, newVisible);
            }
        }

        public Rect Output
        {
            get { return _output; }
            internal set
            {
                if (value.Width <= 0 || value.Height <= 0)
                {
                    return;
                }
                Rect oldOutput = _output;
                _output = value;
                OnPropertyChanged("Output", oldOutput, value);
            }
        }

        /// <summary>
        /// Makes every line graph's points visible.
        /// </summary>
        public void FitToView()
        {
            // Only visible LineGraph children count here, whereas DynamicDataDisplay fits to the
            // content bounds that every plotter element reports.
            Rect bounds = Rect.Empty;
            foreach (IPlotterElement element in _plotter.Children)
            {
                LineGraph line = element as LineGraph;
                if (line != null && line.Visibility == Visibility.Visible)
                {
                    foreach (Point point in line.DataSource.GetPoints())
                    {
                        bounds.Union(point);
                    }
                }
            }
            if (!bounds.IsEmpty)
            {
                // A single point or a flat line still gets a rectangle of some size.
                if (bounds.Width == 0) bounds.Inflate(0.5, 0);
                if (bounds.Height == 0) bounds.Inflate(0, 0.5);
                Visible = bounds;
            }
        }

        private void OnPropertyChanged(string propertyName, object oldValue, object newValue)
        {
            EventHandler<ExtendedPropertyChangedEventArgs> handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new ExtendedPropertyChangedEventArgs(propertyName, oldValue, newValue));
            }
        }
    }
}
