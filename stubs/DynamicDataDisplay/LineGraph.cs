/*
 * Stand-in for DynamicDataDisplay's LineGraph and point data source (not served): a polyline over
 * the plot area through the data source's points, redrawn whenever the viewport changes.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.Research.DynamicDataDisplay.DataSources;

namespace Microsoft.Research.DynamicDataDisplay.DataSources
{
    public interface IPointDataSource
    {
        IEnumerable<Point> GetPoints();
    }

    public class EnumerableDataSource : IPointDataSource
    {
        private readonly List<Point> _points;

        public EnumerableDataSource(IEnumerable<Point> points)
        {
            // The points are copied once, so later changes to the passed collection never reach
            // the graph. DynamicDataDisplay's EnumerableDataSource is generic over the item type
            // and turns items into points through x and y mappings.
            _points = new List<Point>(points);
        }

        public IEnumerable<Point> GetPoints()
        {
            return _points;
        }
    }
}

namespace Microsoft.Research.DynamicDataDisplay
{
    public class LineGraph : Canvas, IPlotterElement
    {
        private readonly Polyline _polyline = new Polyline();
        private ChartPlotter _plotter;

        public IPointDataSource DataSource { get; private set; }

        public Brush Stroke
        {
            get { return _polyline.Stroke; }
            set { _polyline.Stroke = value; }
        }

        public double StrokeThickness
        {
            get { return _polyline.StrokeThickness; }
            set { _polyline.StrokeThickness = value; }
        }

        public LineGraph(IPointDataSource dataSource)
        {
            DataSource = dataSource;
            IsHitTestVisible = false;
            _polyline.Stroke = Brushes.Blue;
            _polyline.StrokeThickness = 1;
            Children.Add(_polyline);
        }

        public void OnPlotterAttached(ChartPlotter plotter)
        {
            _plotter = plotter;
            plotter.PlotArea.Children.Add(this);
            plotter.Viewport.PropertyChanged += Viewport_PropertyChanged;
            Redraw();
        }

        public void OnPlotterDetaching(ChartPlotter plotter)
        {
            plotter.Viewport.PropertyChanged -= Viewport_PropertyChanged;
            plotter.PlotArea.Children.Remove(this);
            _plotter = null;
        }

        private void Viewport_PropertyChanged(object sender, ExtendedPropertyChangedEventArgs e)
        {
            Redraw();
        }

        private void Redraw()
        {
            PointCollection points = new PointCollection();
            foreach (Point point in DataSource.GetPoints())
            {
                points.Add(_plotter.Viewport.Transform.DataToScreen(point));
            }
            _polyline.Points = points;
        }
    }
}
