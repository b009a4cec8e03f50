using System.Collections.Generic;
using PipeCAD.CadObjects; 

namespace PipeCAD.Core
{
    /// <summary>
    /// This class stores everything that's visible in the drawing
    /// canvas, so the selected elements.
    /// </summary>
    public class Floor
    {
        /// <summary>
        /// The tag for the selected layer.
        /// </summary>
        public int layerTag;

        public string name = "";
        public List<Outline> outlineDatabase;
        public List<Curve> curveDatabase;
        public List<Detector> detectorDatabase;
        public List<TextLabel> labelDatabase;
        public List<UriImage> imagesDatabase;

        /// <summary>
        /// The dxf.
        /// </summary>
        public Dxf dxf;

        /// <summary>
        /// The list of display objects.
        /// </summary>
        public List<Display> displayDatabase;

        /// <summary>
        /// The psu database.
        /// </summary>
        public List<PSU> psuDatabase;

        /// <summary>
        /// The battery database.
        /// </summary>
        public List<Battery> batteryDatabase;

        /// <summary>
        /// The burner.
        /// </summary>
        public Burner burner;
    }

    /// <summary>
    /// This class hold the information for a curve, which can be 
    /// used by Fractal Pipe.
    /// </summary>
    public class Curve
    {
        public double startX;

        public double startY;

        public double startZ;

        public double midX;

        public double midY;

        public double midZ;

        public double endX;

        public double endY;

        public double endZ;
    }

    /// <summary>
    /// This class hold the information of a burner.
    /// </summary>
    public class Burner
    {
        public double startX;
        public double startY;
        public double startZ;
        public double size;
        public double hrrpua;
        public string fuel = "";
    }

    /// <summary>
    /// This class hold all the information that FP needs in a outline. 
    /// </summary>
    public class Outline
    {
        public double startX;
        public double startY;
        public double startZ;
        public double endX;
        public double endY;
        public double endZ;
    }
    /// <summary>
    /// Class which holds the information needed by FP 
    /// to draw the images, is basically just the
    /// same than the outline_t.
    /// </summary>
    public class UriImage
    {
        public double startX;

        public double startY;

        public double startZ;

        public double endX;

        public double endY;

        public double endZ;

        public double scale;

        public bool isDXF;

        public Common.View view;

        public byte[] bitmap;
    }
}
