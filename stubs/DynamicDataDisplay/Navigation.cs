/*
 * Stand-in for DynamicDataDisplay's navigation elements (not served): CursorCoordinateGraph draws
 * a cursor (vertical and horizontal line with the x value beside it) over the plot area and
 * follows the mouse unless disable_MouseMove was called, in which case moveCursorToPoint places it;
 * KeyboardNavigation pans the viewport with the arrow keys.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Microsoft.Research.DynamicDataDisplay.Charts.Navigation
{
    public class CursorCoordinateGraph : Canvas, IPlotterElement
    {
        private readonly Line _verticalLine = new Line { Stroke = Brushes.Gray };
        private readonly Line _horizontalLine = new Line { Stroke = Brushes.Gray };
        private readonly TextBlock _text = new TextBlock { Background = Brushes.White };
        private ChartPlotter _plotter;
        private bool _followMouse = true;

        public bool AutoHide { get; set; }

        public bool ShowHorizontalLine { get; set; }

        /// <summary>
        /// Text shown for the x value under the cursor; by default the value itself.
        /// </summary>
        public Func<double, string> XTextMapping { get; set; }

        public CursorCoordinateGraph()
        {
            AutoHide = true;
            ShowHorizontalLine = true;
            XTextMapping = x => x.ToString("0.##");
            Background = Brushes.Transparent;
            Children.Add(_verticalLine);
            Children.Add(_horizontalLine);
            Children.Add(_text);
        }

        public void OnPlotterAttached(ChartPlotter plotter)
        {
            _plotter = plotter;
            plotter.PlotArea.Children.Add(this);
            MouseMove += Cursor_MouseMove;
            MouseLeave += Cursor_MouseLeave;
        }

        public void OnPlotterDetaching(ChartPlotter plotter)
        {
            MouseMove -= Cursor_MouseMove;
            MouseLeave -= Cursor_MouseLeave;
            plotter.PlotArea.Children.Remove(this);
            _plotter = null;
        }

        /// <summary>
        /// Stops the cursor following the mouse; its owner moves it with moveCursorToPoint.
        /// </summary>
        public void disable_MouseMove()
        {
            _followMouse = false;
        }

        /// <summary>
        /// Puts the cursor at a point of the plot area (screen coordinates).
        /// </summary>
        public void moveCursorToPoint(Point screenPoint)
        {
            if (_plotter == null)
            {
                return;
            }
            double width = _plotter.PlotArea.ActualWidth;
            double height = _plotter.PlotArea.ActualHeight;
            _verticalLine.X1 = _verticalLine.X2 = screenPoint.X;
            _verticalLine.Y1 = 0;
            _verticalLine.Y2 = height;
            _horizontalLine.X1 = 0;
            _horizontalLine.X2 = width;
            _horizontalLine.Y1 = _horizontalLine.Y2 = screenPoint.Y;
            _horizontalLine.Visibility = ShowHorizontalLine ? Visibility.Visible : Visibility.Collapsed;
            _text.Text = XTextMapping(_plotter.Viewport.Transform.ScreenToData(screenPoint).X);
            SetLeft(_text, screenPoint.X + 4);
            SetTop(_text, 4);
            _verticalLine.Visibility = _text.Visibility = Visibility.Visible;
        }

        private void Cursor_MouseMove(object sender, MouseEventArgs e)
        {
            if (_followMouse)
            {
                moveCursorToPoint(e.GetPosition(this));
            }
        }

        private void Cursor_MouseLeave(object sender, MouseEventArgs e)
        {
            if (AutoHide)
            {
                _verticalLine.Visibility = _horizontalLine.Visibility = _text.Visibility = Visibility.Collapsed;
            }
        }
    }

    public class KeyboardNavigation : IPlotterElement
    {
        private ChartPlotter _plotter;

        public void OnPlotterAttached(ChartPlotter plotter)
        {
            _plotter = plotter;
            plotter.PlotArea.KeyDown += PlotArea_KeyDown;
        }

        public void OnPlotterDetaching(ChartPlotter plotter)
        {
            plotter.PlotArea.KeyDown -= PlotArea_KeyDown;
            _plotter = null;
        }

        /// <summary>
        /// Each arrow press moves the visible area a tenth of its size.
        /// </summary>
        private void PlotArea_KeyDown(object sender, KeyEventArgs e)
        {
            Rect visible = _plotter.Viewport.Visible;
            double dx = 0, dy = 0;
            switch (e.Key)
            {
                case Key.Left: dx = -visible.Width / 10; break;
                case Key.Right: dx = visible.Width / 10; break;
                case Key.Up: dy = visible.Height / 10; break;
                case Key.Down: dy = -visible.Height / 10; break;
                default: return;
            }
            visible.Offset(dx, dy);
            _plotter.Viewport.Visible = visible;
            e.Handled = true;
        }
    }
}
