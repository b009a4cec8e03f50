/*
 * Stand-in for CustomDXF's Vector2 and Vector3 (the library is not served): plain points of a
 * DXF drawing, serializable so that a DxfDocument can be stored with BinaryFormatter.
 */
using System;

namespace CustomDXF
{
    [Serializable]
    public struct Vector2
    {
        public Vector2(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }
    }

    [Serializable]
    public struct Vector3
    {
        public Vector3(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
    }
}
