/*
 * Stand-in for CustomDXF's DocumentSize (the library is not served): the bounding box of a
 * drawing. Setting X, Y or Z takes that coordinate into the box; Width, Depth and Height are its
 * extents along X, Y and Z (0 while nothing has been taken in).
 */
using System;

namespace CustomDXF
{
    [Serializable]
    public class DocumentSize
    {
        private double _minX = double.NaN, _maxX = double.NaN;
        private double _minY = double.NaN, _maxY = double.NaN;
        private double _minZ = double.NaN, _maxZ = double.NaN;

        public double X
        {
            set { Include(ref _minX, ref _maxX, value); }
        }

        public double Y
        {
            set { Include(ref _minY, ref _maxY, value); }
        }

        public double Z
        {
            set { Include(ref _minZ, ref _maxZ, value); }
        }

        public double MinX { get { return Value(_minX); } }
        public double MinY { get { return Value(_minY); } }
        public double MinZ { get { return Value(_minZ); } }
        public double MaxY { get { return Value(_maxY); } }

        public double Width { get { return Value(_maxX) - Value(_minX); } }
        public double Depth { get { return Value(_maxY) - Value(_minY); } }
        public double Height { get { return Value(_maxZ) - Value(_minZ); } }

        private static void Include(ref double min, ref double max, double value)
        {
            if (double.IsNaN(min) || value < min)
                min = value;
            if (double.IsNaN(max) || value > max)
                max = value;
        }

        private static double Value(double bound)
        {
            return double.IsNaN(bound) ? 0 : bound;
        }
    }
}
