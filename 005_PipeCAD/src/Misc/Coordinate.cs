/*
 * Stores a 3D point rounded to one decimal on each axis and offers equality tests, distance,
 * deltas and a projection onto the 2D plane of the view currently selected in PiperunManager.
 * Every coordinate, including those returned by Clone, GetDelta and AddDelta, passes through the
 * constructor's rounding, so exact equality checks compare rounded values.
 */
using PipeCAD.Drawings;
using System;
using static PipeCAD.Core.Common;

namespace PipeCAD.Misc
{
    public class Coordinate
    {
        public double X;
        public double Y;
        public double Z;

        public Coordinate(double x, double y, double z)
        {
            // Because of this rounding, new Coordinate(1.26, 0, 0) stores X as 1.3.
            X = Math.Round(x, 1);
            Y = Math.Round(y, 1);
            Z = Math.Round(z, 1);
        }

        public Coordinate Clone()
        {
            return new Coordinate(X, Y, Z);
        }

        public bool AreEqual(Coordinate arg)
        {
            return ((X == arg.X) && (Y == arg.Y) && (Z == arg.Z));
        }

        public double GetDistance(Coordinate rhs)
        {
            var dx = Math.Abs(X - rhs.X);
            var dy = Math.Abs(Y - rhs.Y);
            var dz = Math.Abs(Z - rhs.Z);
            // The Euclidean distance is scaled by 10000 and rounded to two decimals. For example,
            // the distance from (0,0,0) to (3,4,0) is returned as 50000.
            return Math.Round(Math.Sqrt(dx * dx + dy * dy + dz * dz)*10000, 2);
        }

        public System.Windows.Point GetCoordinateFromView(bool isPositive = false)
        {
            double xValue;
            double yValue;
            // Front view uses X/Y, side view Z/Y, and plan or any other view X/Z. The 3D view
            // folds Z into both axes: (1,2,3) gives (4,-1), or (4,5) when isPositive is true.
            switch (PiperunManager.Singleton.CurrentView)
            {
                case Core.Common.View.FRONT_VIEW:
                    xValue = Math.Round(X, 1);
                    yValue = Math.Round(Y, 1);
                    break;

                case Core.Common.View.SIDE_VIEW:
                    xValue = Math.Round(Z, 1);
                    yValue = Math.Round(Y, 1);
                    break;

                case Core.Common.View.THREED_VIEW:
                    xValue = Math.Round(X + Z, 1);
                    yValue = Math.Round(Y - Z, 1);
                    if (isPositive != false)
                    {
                        yValue = Math.Round(Y + Z, 1);
                    }
                    break;

                case Core.Common.View.PLAN_VIEW:
                default:
                    xValue = Math.Round(X, 1);
                    yValue = Math.Round(Z, 1);
                    break;
            }
            return new System.Windows.Point(xValue, yValue);
        }

        public bool AreCoordinatesEqual(Coordinate snapPosition)
        {
            if (snapPosition != null)
            {
                // Both points are projected with isPositive set, so in the 3D view distinct points
                // can match. For example, (1,0,1) and (2,1,0) both project to (2,1).
                var vec1 = (System.Windows.Point)this.GetCoordinateFromView(true);
                var vec2 = (System.Windows.Point)snapPosition.GetCoordinateFromView(true);

                return vec1.X == vec2.X && vec1.Y == vec2.Y;
            }
            return false;
        }

        public Coordinate GetDelta(Coordinate endPosition)
        {
            // The result is endPosition minus this point, so calling AddDelta on this point with
            // the result gives back endPosition, up to rounding.
            double x = Math.Round((endPosition.X - X), 1);
            double y = Math.Round((endPosition.Y - Y), 1);
            double z = Math.Round((endPosition.Z - Z), 1);
            return new Coordinate(x, y, z);
        }

        public Coordinate AddDelta(Coordinate delta)
        {
            double x = Math.Round((X + delta.X), 1);
            double y = Math.Round((Y + delta.Y), 1);
            double z = Math.Round((Z + delta.Z), 1);
            return new Coordinate(x, y, z);
        }
    }
}
