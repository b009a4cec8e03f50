/*
 * Groups a stroke color and its highlighted variant with a matching pair of fill brushes, a stroke
 * thickness and a width, all as public fields set through two chained constructors.
 */
using System.Windows.Media;

namespace PipeCAD.Misc
{
    public class ColorPair
    {
        /// <summary>
        /// These limits are only declared here; nothing in this class clamps StrokeThickness or
        /// Width to them.
        /// </summary>
        public const int MAX_STROKE_THICKNESS = 10;
        public const int MIN_STROKE_THICKNESS = 1;
        public const int MAX_OBJECT_WIDTH = 10;
        public const int MIN_OBJECT_WIDTH = 1;

        public SolidColorBrush DefaultColor;
        public SolidColorBrush Highlighted;

        public SolidColorBrush DefaultBrush;
        public SolidColorBrush HighlightedBrush;

        public int StrokeThickness;
        public int Width;

        /// <summary>
        /// Fill brushes start transparent and Width stays 0; the six-argument constructor runs this
        /// one first, then overwrites both fills and sets Width.
        /// </summary>
        public ColorPair(SolidColorBrush defaultColor, SolidColorBrush highlighted, int thickness)
        {
            this.DefaultColor = defaultColor;
            this.Highlighted = highlighted;
            this.DefaultBrush = Brushes.Transparent;
            this.HighlightedBrush = Brushes.Transparent;
            this.StrokeThickness = thickness;
        }

        public ColorPair(SolidColorBrush defaultColor, SolidColorBrush highlighted, SolidColorBrush defaultBrush,
                         SolidColorBrush highlightedBrush, int thickness, int width) :
            this(defaultColor, highlighted, thickness)
        {
            this.DefaultBrush = defaultBrush;
            this.HighlightedBrush = highlightedBrush;
            this.Width = width;
        }
    }
}
