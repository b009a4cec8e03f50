using System;
using System.Windows;
using System.Windows.Controls;
using PipeCAD.CadObjects;
using PipeCAD.Core;
using PipeCAD.Drawings;
using PipeCAD.Languages;

namespace PipeCAD.Misc
{
    /// <summary>
    /// Snap grid and view settings of the drawing: the grid step (Granularity), the half side of the
    /// drawing area (Area, from -Area to +Area on each axis), the zoom in percent, and the view options.
    /// A project stores its copy (PipeLayout.snapGrid); new values start from the internal settings file.
    /// </summary>
    public class Zoomer
    {
        private const double SCROLL_MARGIN = 20;    // Pixels from the viewport's edge where a drag scrolls

        private static Zoomer _singleton;

        public static Zoomer Singleton
        {
            get
            {
                if (_singleton == null)
                {
                    _singleton = new Zoomer();
                }
                return _singleton;
            }
            set
            {
                if (_singleton != value)
                {
                    _singleton = value;
                }
            }
        }

        public double Granularity { get; set; }     // Snap grid step in metres (feet in US mode)
        public double Area { get; set; }            // Half side of the drawing area, same unit
        public double Zoom { get; set; }            // Percent, as the zoom slider shows it
        public bool SnapVisibility { get; set; }    // Dots of the snap grid shown
        public bool Perspective { get; set; }       // Floating perspective 3D view shown
        public int DefaultView { get; set; }        // Common.View of a new project

        /// <summary>
        /// Reads the settings file's snap grid, zoom and view values and becomes the current zoomer.
        /// </summary>
        public Zoomer()
        {
            Granularity = 1.0;
            Area = 100;
            Zoom = 100;
            SnapVisibility = true;
            Perspective = false;
            DefaultView = 0;
            FillDataFromXml();
            Singleton = this;
        }

        private void FillDataFromXml()
        {
            try
            {
                double granularity = Translator.Singleton.DoubleParse(XmlReader.Singleton.GetInternalData(XmlReader.InternalTitle.SNAP, XmlReader.InternalNode.GRANULARITY));
                double area = Translator.Singleton.DoubleParse(XmlReader.Singleton.GetInternalData(XmlReader.InternalTitle.SNAP, XmlReader.InternalNode.AREA));
                double zoom = Translator.Singleton.DoubleParse(XmlReader.Singleton.GetInternalData(XmlReader.InternalTitle.ZOOM, XmlReader.InternalNode.DEFAULT));
                int view = Translator.Singleton.IntParse(XmlReader.Singleton.GetInternalData(XmlReader.InternalTitle.VIEW, XmlReader.InternalNode.DEFAULT));

                if (IsResolutionValid(granularity) == ErrorMsg.ErrorType.ERR_NOERROR)
                {
                    Granularity = granularity;
                }
                if (IsAreaInRange(area))
                {
                    Area = area;
                }
                if (zoom > 0)
                {
                    Zoom = zoom;
                }
                if (view >= (int)Common.View.PLAN_VIEW && view < (int)Common.View.END_OF_VIEWS)
                {
                    DefaultView = view;
                }
                SnapVisibility = XmlReader.Singleton.GetInternalData(XmlReader.InternalTitle.SNAP, XmlReader.InternalNode.GRID) != "0";
                Perspective = XmlReader.Singleton.GetInternalData(XmlReader.InternalTitle.VIEW, XmlReader.InternalNode.PERSPECTIVE) == "1";
            }
            catch
            {
            }
        }

        /// <summary>
        /// Checks a typed coordinate: it is kept as typed and must lie inside the drawing area.
        /// </summary>
        public ErrorMsg.ErrorType IsCoordinateValid(ref Coordinate coordinate)
        {
            if (coordinate == null)
            {
                return ErrorMsg.ErrorType.ERR_CADOBJECT_BADCOORDINATE;
            }

            if (!IsInArea(coordinate, Area))
            {
                return ErrorMsg.ErrorType.ERR_CADOBJECT_BADCOORDINATE;
            }
            return ErrorMsg.ErrorType.ERR_NOERROR;
        }

        /// <summary>
        /// Snap grid step limits
        /// </summary>
        public ErrorMsg.ErrorType IsResolutionValid(double granularity)
        {
            double min = Common.MIN_SNAPGRID_RESOLUTION;
            double max = Common.MAX_SNAPGRID_RESOLUTION;
            if (Translator.Singleton.IsUSLanguage)
            {
                min = Common.MIN_US_SNAPGRID_RESOLUTION;
                max = Common.MAX_US_SNAPGRID_RESOLUTION;
            }

            if (granularity < min || granularity > max)
            {
                return ErrorMsg.ErrorType.ERR_SNAPGRID_SIZE;
            }
            return ErrorMsg.ErrorType.ERR_NOERROR;
        }

        /// <summary>
        /// Drawing area limits; a smaller area must still hold every object of the project.
        /// </summary>
        public ErrorMsg.ErrorType IsAreaValid(double area)
        {
            if (!IsAreaInRange(area))
            {
                return ErrorMsg.ErrorType.ERR_SNAPGRID_AREA;
            }
            if (area < Area && !AreObjectsInArea(area))
            {
                return ErrorMsg.ErrorType.ERR_SNAPGRID_OBJECTSOUTSIDE;
            }
            return ErrorMsg.ErrorType.ERR_NOERROR;
        }

        /// <summary>
        /// Sizes the drawing canvas to the area at the current zoom, shows the zoom on the slider
        /// and repaints the grid's background.
        /// </summary>
        public void ResizeSnap()
        {
            MainWindow window = MainWindow.Singleton;
            if (window == null)
            {
                return;
            }

            double side = 2 * Area * Zoom / (10.0d * Granularity);
            window.grid_SnapGrid.Width = side;
            window.grid_SnapGrid.Height = side;
            if (window.slider_Zoomer.Value != Zoom)
            {
                window.slider_Zoomer.Value = Zoom;
            }
            Snapgrid.Singleton.Reset();
        }

        /// <summary>
        /// Scrolls the drawing by one grid step while a drag holds the mouse near the viewport's edge.
        /// </summary>
        /// <param name="mousePosition">Mouse position relative to the scroll viewer</param>
        public void ScrollOffset(Point mousePosition)
        {
            ScrollViewer scroll = MainWindow.Singleton.scrollBar_gridScroll;
            double step = Zoom / 10.0d;

            if (mousePosition.X < SCROLL_MARGIN)
            {
                scroll.ScrollToHorizontalOffset(scroll.HorizontalOffset - step);
            }
            else if (mousePosition.X > scroll.ViewportWidth - SCROLL_MARGIN)
            {
                scroll.ScrollToHorizontalOffset(scroll.HorizontalOffset + step);
            }

            if (mousePosition.Y < SCROLL_MARGIN)
            {
                scroll.ScrollToVerticalOffset(scroll.VerticalOffset - step);
            }
            else if (mousePosition.Y > scroll.ViewportHeight - SCROLL_MARGIN)
            {
                scroll.ScrollToVerticalOffset(scroll.VerticalOffset + step);
            }
        }

        private static bool IsInArea(Coordinate coordinate, double area)
        {
            return Math.Abs(coordinate.X) <= area && Math.Abs(coordinate.Y) <= area && Math.Abs(coordinate.Z) <= area;
        }

        private static bool IsAreaInRange(double area)
        {
            if (Translator.Singleton.IsUSLanguage)
            {
                return area >= Common.MIN_US_AREA_SIZE && area <= Common.MAX_US_AREA_SIZE;
            }
            return area >= Common.MIN_AREA_SIZE && area <= Common.MAX_AREA_SIZE;
        }

        private static bool AreObjectsInArea(double area)
        {
            PipecadObjectDatabase database = Pipecad.Singleton.ObjectsDatabase;
            if (database == null)
            {
                return true;
            }

            foreach (CadObject cadObject in database.CadObjectsDatabase)
            {
                if (cadObject.StartPosition != null && !IsInArea(cadObject.StartPosition, area))
                {
                    return false;
                }
                Cad2ptObject twoPoints = cadObject as Cad2ptObject;
                if (twoPoints != null && twoPoints.EndPosition != null && !IsInArea(twoPoints.EndPosition, area))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
