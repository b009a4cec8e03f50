/*
 * Keeps one lazily created, shared set of colour and width settings for each kind of drawing
 * object. The constructor first assigns built-in defaults and then overwrites each entry from the
 * stored DEFAULTCOLORS settings, entry by entry. Each stored entry is read as six comma-separated
 * fields: four brush strings followed by stroke thickness and width.
 */
using System.Windows.Media;

namespace PipeCAD.Misc
{
    /// <summary>
    /// Class holding all relevant color properties and singleton instance
    /// </summary>
    public class ObjectColors
    {
        private static ObjectColors _instance;
        public ColorPair Outline;
        public ColorPair Detector;
        public ColorPair Pipe;
        public ColorPair Hole;
        public ColorPair Capillary;
        public ColorPair Endcap;
        public ColorPair PointRadius;
        public ColorPair Ancillary;

        public static ObjectColors Instance
        {
            get
            {
                // Created on first access, and later reads return that same object.
                if (_instance == null)
                    _instance = new ObjectColors();

                return _instance;
            }
        }

        protected ObjectColors()
        {
            // Defaults are assigned before the settings are read, so an entry that is missing or
            // fails to parse still has usable values.
            DefaultColors();
            FillDataFromXML();
        }

        /// <summary>
        /// Set default color properties of (Outline) clip, (Detector) detectors, (Pipe) pipes, (Cap) capillaries and point radius
        /// </summary>
        public void DefaultColors()
        {
            Outline = new ColorPair(Brushes.DarkGreen, Brushes.Red, 2);
            Detector = new ColorPair(Brushes.DarkRed, Brushes.Red, Brushes.Red, Brushes.LightSalmon, 2, 2);
            Pipe = new ColorPair(Brushes.DarkRed, Brushes.Red, 3);
            Hole = new ColorPair(Brushes.DarkBlue, Brushes.Red, Brushes.Blue, Brushes.LightSalmon, 2, 2);
            Capillary = new ColorPair(Brushes.DarkBlue, Brushes.Red, Brushes.Blue, Brushes.LightSalmon, 2, 2);
            Endcap = new ColorPair(Brushes.DarkRed, Brushes.Red, Brushes.Blue, Brushes.LightSalmon, 2, 2);
            // This default width of 0 lies outside the 1 to 10 range because that range is only
            // enforced on values read from settings.
            PointRadius = new ColorPair(Brushes.Blue, Brushes.Red, Brushes.LightBlue, Brushes.LightSalmon, 1, 0);
            Ancillary = new ColorPair(Brushes.DarkRed, Brushes.Red, Brushes.Red, Brushes.LightSalmon, 1, 1);
        }

        /// <summary>
        /// Fills color properties (DefaultColors) with data from XML
        /// </summary>
        public void FillDataFromXML()
        {
            // Each call catches its own failures, so one bad entry does not stop the remaining
            // entries from loading.
            GetColorFromXML(Detector, XmlReader.InternalNode.DETECTOR);
            GetColorFromXML(Outline, XmlReader.InternalNode.OUTLINE);
            GetColorFromXML(Pipe, XmlReader.InternalNode.PIPE);
            GetColorFromXML(Hole, XmlReader.InternalNode.HOLE);
            GetColorFromXML(Capillary, XmlReader.InternalNode.CAPILLARY);
            GetColorFromXML(Endcap, XmlReader.InternalNode.ENDCAP);
            GetColorFromXML(PointRadius, XmlReader.InternalNode.POINTRADIUS);
            GetColorFromXML(Ancillary, XmlReader.InternalNode.ANCILLARY);
        }

        /// <summary>
        /// Gets colors from XML and sets class properties to constrained values; if exceptions are thrown, the current values are kept
        /// </summary>
        private void GetColorFromXML(ColorPair color, XmlReader.InternalNode node)
        {
            try
            {
                // Expects at least six fields, for example "Red,Blue,Green,Yellow,3,12". A shorter
                // list throws when a missing index is read.
                string[] colorString = XmlReader.Singleton.GetInternalData(XmlReader.InternalTitle.DEFAULTCOLORS, node).Split(',');
                // Fields are assigned in order, so a throw partway through keeps the fields
                // already set and leaves the rest at their prior values.
                color.DefaultColor = (SolidColorBrush)new BrushConverter().ConvertFromString(colorString[0]);
                color.Highlighted = (SolidColorBrush)new BrushConverter().ConvertFromString(colorString[1]);
                color.DefaultBrush = (SolidColorBrush)new BrushConverter().ConvertFromString(colorString[2]);
                color.HighlightedBrush = (SolidColorBrush)new BrushConverter().ConvertFromString(colorString[3]);
                color.StrokeThickness = int.Parse(colorString[4]);
                color.Width = int.Parse(colorString[5]);
                // Clamps both numbers into 1 to 10, so 0 becomes 1 and 12 becomes 10.
                if (color.StrokeThickness < 1) color.StrokeThickness = 1;
                if (color.StrokeThickness > 10) color.StrokeThickness = 10;
                if (color.Width < 1) color.Width = 1;
                if (color.Width > 10) color.Width = 10;
            }
            catch
            {
            }
        }
    }
}
