/*
 * Stand-in for DynamicDataDisplay's viewport restrictions (not served), with the two the chart
 * record window adds: HWZoomRestriction keeps the visible width and height between limits, and
 * BordersRestriction keeps the visible rectangle inside given borders. A null limit means none.
 */
using System.Windows;

namespace Microsoft.Research.DynamicDataDisplay.ViewportRestrictions
{
    public abstract class ViewportRestriction
    {
        public abstract Rect Apply(Rect oldVisible, Rect newVisible, Viewport2D viewport);
    }

    public class HWZoomRestriction : ViewportRestriction
    {
        private readonly double? _minWidth;
        private readonly double? _minHeight;
        private readonly double? _maxWidth;
        private readonly double? _maxHeight;

        public HWZoomRestriction(double? minWidth, double? minHeight, double? maxWidth, double? maxHeight)
        {
            _minWidth = minWidth;
            _minHeight = minHeight;
            _maxWidth = maxWidth;
            _maxHeight = maxHeight;
        }

        public override Rect Apply(Rect oldVisible, Rect newVisible, Viewport2D viewport)
        {
            double width = Clamp(newVisible.Width, _minWidth, _maxWidth);
            double height = Clamp(newVisible.Height, _minHeight, _maxHeight);
            // The size changes around the centre of the requested rectangle.
            return new Rect(newVisible.X + (newVisible.Width - width) / 2, newVisible.Y + (newVisible.Height - height) / 2, width, height);
        }

        private static double Clamp(double value, double? min, double? max)
        {
            if (min.HasValue && value < min.Value) value = min.Value;
            if (max.HasValue && value > max.Value) value = max.Value;
            return value;
        }
    }

    public class BordersRestriction : ViewportRestriction
    {
        private readonly double? _left;
        private readonly double? _bottom;
        private readonly double? _right;
        private readonly double? _top;

        /// <summary>
        /// Borders in data coordinates: left and right limit x, bottom and top limit y.
        /// </summary>
        public BordersRestriction(double? left, double? bottom, double? right, double? top)
        {
            _left = left;
            _bottom = bottom;
            _right = right;
            _top = top;
        }

        public override Rect Apply(Rect oldVisible, Rect newVisible, Viewport2D viewport)
        {
            double x = Shift(newVisible.X, newVisible.Width, _left, _right);
            double y = Shift(newVisible.Y, newVisible.Height, _bottom, _top);
            return new Rect(x, y, newVisible.Width, newVisible.Height);
        }

        /// <summary>
        /// Moves the span [start, start + size] inside [min, max]; a span wider than the borders
        /// starts at min.
        /// </summary>
        private static double Shift(double start, double size, double? min, double? max)
        {
            if (max.HasValue && start + size > max.Value) start = max.Value - size;
            if (min.HasValue && start < min.Value) start = min.Value;
            return start;
        }
    }
}
