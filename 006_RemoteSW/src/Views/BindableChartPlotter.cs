/*
 * A chart plotter whose lines come from a binding: LineGraphs takes the chart record's trace
 * collection, and each trace becomes a LineGraph named after its type ("DetectorLevelLine",
 * "Fire1LevelLine"..., the temperature trace "TemperatureLevelLine"), with its dates mapped
 * through the plotter's date-time axis. The lines are rebuilt and the view fitted whenever the
 * collection or one of its traces changes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.Charts.Axes.DateTime;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using ZensaVel;

namespace RemoteSW.Views
{
    /// <summary>
    /// Keeps the plotter's LineGraph children matched to a bound collection of ChartLine traces.
    /// Setting LineGraphs moves the collection-changed handler from the old collection to the new
    /// one and rebuilds, and later adds or removes rebuild again. Each rebuild drops every
    /// LineGraph, turns each sample's time into a double through the horizontal axis, and adds one
    /// coloured graph per trace.
    /// </summary>
    public class BindableChartPlotter : ChartPlotter
    {
        /// <summary>
        /// The colour is chosen by the trace type's number modulo the array length; with ten
        /// brushes and ten ChartLineType members each type has its own colour, e.g. Temperature (9)
        /// gets Black.
        /// </summary>
        private static readonly Brush[] LineBrushes = { Brushes.Blue, Brushes.Red, Brushes.DarkOrange, Brushes.Goldenrod, Brushes.Green, Brushes.Purple, Brushes.Brown, Brushes.Teal, Brushes.Magenta, Brushes.Black };

        public static readonly DependencyProperty LineGraphsProperty = DependencyProperty.Register(
            "LineGraphs", typeof(IEnumerable), typeof(BindableChartPlotter), new PropertyMetadata(null, OnLineGraphsChanged));

        public IEnumerable LineGraphs
        {
            get { return (IEnumerable)GetValue(LineGraphsProperty); }
            set { SetValue(LineGraphsProperty, value); }
        }

        private static void OnLineGraphsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            BindableChartPlotter plotter = (BindableChartPlotter)d;
            // Unhooking the replaced collection stops its later changes from rebuilding this
            // plotter.
            if (e.OldValue is INotifyCollectionChanged)
            {
                ((INotifyCollectionChanged)e.OldValue).CollectionChanged -= plotter.Lines_CollectionChanged;
            }
            if (e.NewValue is INotifyCollectionChanged)
            {
                ((INotifyCollectionChanged)e.NewValue).CollectionChanged += plotter.Lines_CollectionChanged;
            }
            plotter.RebuildLines();
        }

        private void Lines_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RebuildLines();
        }

        private void RebuildLines()
        {
            // ToList copies the children first, because removing from Children while enumerating
            // it would throw.
            foreach (LineGraph old in Children.OfType<LineGraph>().ToList())
            {
                Children.Remove(old);
            }
            // Without a date-time horizontal axis, a new DateTimeAxis is used only to convert
            // dates and is never added to the plotter.
            DateTimeAxis dateAxis = HorizontalAxis as DateTimeAxis ?? new DateTimeAxis();
            // A null collection leaves no lines and skips fitting.
            if (LineGraphs == null)
            {
                return;
            }
            foreach (ChartLine line in LineGraphs)
            {
                List<Point> points = new List<Point>();
                foreach (ChartSample sample in line)
                {
                    points.Add(new Point(dateAxis.ConvertToDouble(sample.X), sample.Y));
                }
                LineGraph graph = new LineGraph(new EnumerableDataSource(points));
                graph.Name = (line.LineType == ChartLineType.Temperature ? "TemperatureLevel" : line.LineType.ToString()) + "Line";
                graph.Stroke = LineBrushes[(int)line.LineType % LineBrushes.Length];
                Children.Add(graph);
            }
            // Fitting runs once, after every trace is added, so the range covers them all.
            FitToView();
        }
    }
}
