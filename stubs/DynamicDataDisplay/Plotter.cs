/*
 * Stand-in for DynamicDataDisplay's ChartPlotter (not served): a control with a plot area, a
 * vertical axis on its left and a horizontal axis below, holding plotter elements (line graphs,
 * cursor, keyboard navigation) that draw themselves with WPF shapes over the plot area. The mouse
 * wheel zooms the viewport around the pointer.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using KeyboardNavigation = Microsoft.Research.DynamicDataDisplay.Charts.Navigation.KeyboardNavigation;
using System.Windows.Markup;
using Microsoft.Research.DynamicDataDisplay.Charts;
using Microsoft.Research.DynamicDataDisplay.Charts.Navigation;

[assembly: XmlnsDefinition("http://research.microsoft.com/DynamicDataDisplay/1.0", "Microsoft.Research.DynamicDataDisplay")]
[assembly: XmlnsDefinition("http://research.microsoft.com/DynamicDataDisplay/1.0", "Microsoft.Research.DynamicDataDisplay.Charts")]
[assembly: XmlnsDefinition("http://research.microsoft.com/DynamicDataDisplay/1.0", "Microsoft.Research.DynamicDataDisplay.Charts.Axes.DateTime")]
[assembly: XmlnsDefinition("http://research.microsoft.com/DynamicDataDisplay/1.0", "Microsoft.Research.DynamicDataDisplay.Charts.Axes.Numeric")]
[assembly: XmlnsDefinition("http://research.microsoft.com/DynamicDataDisplay/1.0", "Microsoft.Research.DynamicDataDisplay.Charts.Navigation")]

namespace Microsoft.Research.DynamicDataDisplay
{
    /// <summary>
    /// Something shown on a plotter; it adds its visuals when attached and removes them when detached.
    /// </summary>
    public interface IPlotterElement
    {
        void OnPlotterAttached(ChartPlotter plotter);
        void OnPlotterDetaching(ChartPlotter plotter);
    }

    [ContentProperty("Children")]
    public class ChartPlotter : ContentControl
    {
        private readonly Grid _layout = new Grid();
        private AxisBase _horizontalAxis;
        private AxisBase _verticalAxis;

        /// <summary>
        /// The area the elements draw on; screen coordinates of the viewport are relative to it.
        /// </summary>
        public Grid PlotArea { get; private set; }

        public Viewport2D Viewport { get; private set; }

        public ObservableCollection<IPlotterElement> Children { get; private set; }

        public KeyboardNavigation KeyboardNavigation { get; private set; }

        public AxisBase HorizontalAxis
        {
            get { return _horizontalAxis; }
            set { _horizontalAxis = PlaceAxis(_horizontalAxis, value, 1, 1); }
        }

        public AxisBase VerticalAxis
        {
            get { return _verticalAxis; }
            set { _verticalAxis = PlaceAxis(_verticalAxis, value, 0, 0); }
        }

        public ChartPlotter()
        {
            _layout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            _layout.ColumnDefinitions.Add(new ColumnDefinition());
            _layout.RowDefinitions.Add(new RowDefinition());
            _layout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            PlotArea = new Grid { ClipToBounds = true, Background = System.Windows.Media.Brushes.White, Focusable = true };
            Grid.SetColumn(PlotArea, 1);
            _layout.Children.Add(PlotArea);
            Content = _layout;

            Viewport = new Viewport2D(this);
            PlotArea.SizeChanged += (s, e) => Viewport.Output = new Rect(e.NewSize);
            // Wheel zoom is wired straight to the plot area here, so it works even with no
            // navigation child; in DynamicDataDisplay a MouseNavigation element among the
            // plotter's children handles it.
            PlotArea.MouseWheel += PlotArea_MouseWheel;

            Children = new ObservableCollection<IPlotterElement>();
            Children.CollectionChanged += Children_CollectionChanged;
            HorizontalAxis = new HorizontalAxis();
            VerticalAxis = new VerticalAxis();
            KeyboardNavigation = new KeyboardNavigation();
            Children.Add(KeyboardNavigation);
        }

        public void FitToView()
        {
            Viewport.FitToView();
        }

        private AxisBase PlaceAxis(AxisBase oldAxis, AxisBase newAxis, int row, int column)
        {
            if (oldAxis != null)
            {
                _layout.Children.Remove(oldAxis);
                oldAxis.Detach();
            }
            if (newAxis != null)
            {
                Grid.SetRow(newAxis, row);
                Grid.SetColumn(newAxis, column);
                _layout.Children.Add(newAxis);
                newAxis.Attach(this);
            }
            return newAxis;
        }

        private void Children_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (IPlotterElement element in e.OldItems)
                {
                    element.OnPlotterDetaching(this);
                }
            }
            if (e.NewItems != null)
            {
                foreach (IPlotterElement element in e.NewItems)
                {
                    element.OnPlotterAttached(this);
                }
            }
        }

        /// <summary>
        /// Zooms by 10% a notch, keeping the data point under the pointer in place.
        /// </summary>
        private void PlotArea_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            double factor = e.Delta > 0 ? 0.9 : 1 / 0.9;
            Point center = Viewport.Transform.ScreenToData(e.GetPosition(PlotArea));
            Rect visible = Viewport.Visible;
            Viewport.Visible = new Rect(center.X - (center.X - visible.X) * factor, center.Y - (center.Y - visible.Y) * factor,
                visible.Width * factor, visible.Height * factor);
            e.Handled = true;
        }
    }
}
