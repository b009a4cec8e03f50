/*
 * Base for objects defined by a start and an end point, keeping their straight-line Length in step
 * with the endpoints. It supplies hit tests in the current view (on-segment, bounding-box and
 * rectangle), angle helpers built on Vector3D, and conversion of two points into a view-specific
 * width, height and corner. It also translates both ends by the delta the snap grid reports.
 * Subclasses provide the two-point figure and the end-moving logic, and the single-point
 * CreateFigure snaps the end and hands off to them.
 */
using PipeCAD.Drawings;
using System;
using System.Windows;
using System.Windows.Media.Media3D;
using System.Windows.Shapes;
using PipeCAD.Core;
using PipeCAD.Misc;
using System.Windows.Controls;

namespace PipeCAD.CadObjects
{
    public abstract class Cad2ptObject : CadObject
    {
        /// <summary>
        /// Holds the distance last computed by CalculateObjectLength, rounded to two decimals;
        /// assigning the endpoint fields directly does not update it.
        /// </summary>
        public Coordinate EndPosition;
        public double Length;

        protected Cad2ptObject()
        {
        }

        public abstract void MoveEndPosition(Coordinate endPos);

        public override void MoveStartPosition(Coordinate startPos)
        {
            try
            {
                Common.ProjectChanged = true;
                // A fresh Coordinate is built from the components, so this object never shares the
                // caller's instance.
                StartPosition = new Coordinate(startPos.X, startPos.Y, startPos.Z);
                Length = CalculateObjectLength();
                // The old figure is cleared and a new one is drawn from the updated start.
                ClearObject();
                DrawObject();
            }
            catch
            {
            }
        }

        protected abstract Shape CreateFigure(Coordinate startPosition, Coordinate endPosition);

        /// <summary>
        /// Null arguments fall back to this object's own endpoints, so a call with no arguments
        /// gives the current length. The result is the 3D Euclidean distance rounded to two
        /// decimals: (0,0,0) to (1,1,1) gives sqrt(3) = 1.7320…, which becomes 1.73. Any exception
        /// yields 0.
        /// </summary>
        protected double CalculateObjectLength(Coordinate startPosition = null, Coordinate endPosition = null)
        {
            try
            {
                if (startPosition == null)
                {
                    startPosition = StartPosition;
                }
                if (endPosition == null)
                {
                    endPosition = EndPosition;
                }

                double diffx = (endPosition.X - startPosition.X);
                double diffy = (endPosition.Y - startPosition.Y);
                double diffz = (endPosition.Z - startPosition.Z);
                return Math.Round(Math.Sqrt(diffx * diffx + diffy * diffy + diffz * diffz), 2);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// This is only a bounding-box test on all three axes; nothing checks that the point lies
        /// on the line, so any point inside the box between the ends passes.
        /// </summary>
        public bool IsPointOn3DPipe(Coordinate point)
        {
            if (IsValueBetween(point.X, StartPosition.X, EndPosition.X) && IsValueBetween(point.Y, StartPosition.Y, EndPosition.Y) && IsValueBetween(point.Z, StartPosition.Z, EndPosition.Z))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Unless realCoordinate is set, the comparison happens in the plane the user sees: 2D
        /// views drop the axis perpendicular to the screen, and the 3D view compares projected
        /// screen points. Working on copies means zeroing an axis never alters the stored
        /// positions.
        /// </summary>
        public bool IsPointOnPipe(Coordinate point, bool realCoordinate = false)
        {
            try
            {
                Coordinate startingPoint = new Coordinate(point.X, point.Y, point.Z);
                Coordinate startPoint = new Coordinate(StartPosition.X, StartPosition.Y, StartPosition.Z);
                Coordinate endPoint = new Coordinate(EndPosition.X, EndPosition.Y, EndPosition.Z);
                if (!realCoordinate)
                {
                    Core.Common.View currentView = PiperunManager.Singleton.CurrentView;
                    if (currentView != Core.Common.View.THREED_VIEW)
                    {
                        if (currentView == Core.Common.View.SIDE_VIEW)
                        {
                            startingPoint.X = 0;
                            startPoint.X = 0;
                            endPoint.X = 0;
                        }
                        else if (currentView == Core.Common.View.PLAN_VIEW)
                        {
                            startingPoint.Y = 0;
                            startPoint.Y = 0;
                            endPoint.Y = 0;
                        }
                        else if (currentView == Core.Common.View.FRONT_VIEW)
                        {
                            startingPoint.Z = 0;
                            startPoint.Z = 0;
                            endPoint.Z = 0;
                        }
                    }
                    else
                    {
                        // In 3D the points are projected to screen coordinates and given Z 0, so
                        // the final test is purely two-dimensional.
                        Point startingPoint2D = StartPosition.GetCoordinateFromView(true);
                        Point endingPoint2D = EndPosition.GetCoordinateFromView(true);
                        Point testPoint = point.GetCoordinateFromView(true);
                        startingPoint = new Coordinate(testPoint.X, testPoint.Y, 0);
                        startPoint = new Coordinate(startingPoint2D.X, startingPoint2D.Y, 0);
                        endPoint = new Coordinate(endingPoint2D.X, endingPoint2D.Y, 0);
                    }
                }

                // The point must lie inside the endpoints' box and within 3 degrees of the segment
                // direction as seen from the start. Start (0,0,0), end (10,10,0) and point
                // (5,5.2,0) are about 1.1 degrees apart and pass; (5,6,0) is about 5.2 degrees off
                // and fails. The allowed sideways offset therefore grows with distance from the
                // start.
                if (IsValueBetween(startingPoint.X, startPoint.X, endPoint.X) && IsValueBetween(startingPoint.Y, startPoint.Y, endPoint.Y) && IsValueBetween(startingPoint.Z, startPoint.Z, endPoint.Z))
                {
                    if (Math.Abs(GetAngle(startPoint, startingPoint, endPoint)) <= 3)
                    {
                        return true;
                    }
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Selects the object when either projected endpoint lies inside the rectangle; a segment
        /// that crosses the rectangle with both ends outside is not selected.
        /// </summary>
        public override bool IsWithinRect(Coordinate startPosition, Coordinate endPosition)
        {
            try
            {
                Point p1 = startPosition.GetCoordinateFromView(true);
                Point p2 = endPosition.GetCoordinateFromView(true);
                Point a = StartPosition.GetCoordinateFromView(true);
                Point b = EndPosition.GetCoordinateFromView(true);
                if (IsValueBetween(a.X, p1.X, p2.X) && IsValueBetween(a.Y, p1.Y, p2.Y))
                {
                    return true;
                }
                if (IsValueBetween(b.X, p1.X, p2.X) && IsValueBetween(b.Y, p1.Y, p2.Y))
                {
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// The end is snapped through the grid before drawing, while drawPosition is used as given.
        /// </summary>
        protected override Shape CreateFigure(Coordinate drawPosition)
        {
            Coordinate drawEnd = Snapgrid.Singleton.MousePosition(EndPosition);
            return CreateFigure(drawPosition, drawEnd);
        }

        public int GetAngle(Cad2ptObject cadObject)
        {
            return GetAngle(cadObject.StartPosition, cadObject.EndPosition);
        }

        /// <summary>
        /// Returns the angle in whole degrees between this object's direction and the direction
        /// from startCoord to endCoord: 0 for parallel, 180 for opposite. Vector3D.AngleBetween
        /// works in degrees.
        /// </summary>
        public int GetAngle(Coordinate startCoord, Coordinate endCoord)
        {
            try
            {
                Vector3D vectorOne = new Vector3D(EndPosition.X - StartPosition.X, EndPosition.Y - StartPosition.Y, EndPosition.Z - StartPosition.Z);
                Vector3D vectorTwo = new Vector3D(endCoord.X - startCoord.X, endCoord.Y - startCoord.Y, endCoord.Z - startCoord.Z);
                return (int)Math.Round(Vector3D.AngleBetween(vectorOne, vectorTwo));
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns the angle at startCoord between the rays to midCoord and to endCoord. It returns
        /// 0 when either ray has zero length, which makes a point at the start count as on the
        /// line.
        /// </summary>
        int GetAngle(Coordinate startCoord, Coordinate midCoord, Coordinate endCoord)
        {
            try
            {
                if (startCoord.AreEqual(midCoord) || startCoord.AreEqual(endCoord))
                {
                    return 0;
                }
                Vector3D vectorOne = new Vector3D(midCoord.X - startCoord.X, midCoord.Y - startCoord.Y, midCoord.Z - startCoord.Z);
                Vector3D vectorTwo = new Vector3D(endCoord.X - startCoord.X, endCoord.Y - startCoord.Y, endCoord.Z - startCoord.Z);
                return (int)Math.Round(Vector3D.AngleBetween(vectorOne, vectorTwo));
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Turns two coordinates into the view's horizontal width, vertical height and corner. Side
        /// view uses Z across and negated Y, plan view uses X across and negated Z, and front and
        /// other views use X and Y directly; the corner takes the smaller value on each axis. Width
        /// and height keep their sign: in front view, start (2,5,0) to end (-1,1,0) gives width -3,
        /// height -4 and corner (-1,1).
        /// </summary>
        protected void GetDrawPositions(Coordinate startPosition, Coordinate endPosition, ref double width, ref double height, ref double xPosition, ref double yPosition)
        {
            try
            {
                switch (PiperunManager.Singleton.CurrentView)
                {
                    case PipeCAD.Core.Common.View.SIDE_VIEW:
                        {
                            width = endPosition.Z - startPosition.Z;
                            height = -endPosition.Y + startPosition.Y;
                            xPosition = width > 0 ? startPosition.Z : endPosition.Z;
                            yPosition = height > 0 ? endPosition.Y : startPosition.Y;
                            break;
                        }
                    case PipeCAD.Core.Common.View.PLAN_VIEW:
                        {
                            width = endPosition.X - startPosition.X;
                            height = -endPosition.Z + startPosition.Z;
                            xPosition = width > 0 ? startPosition.X : endPosition.X;
                            yPosition = height > 0 ? endPosition.Z : startPosition.Z;
                            break;
                        }
                    case PipeCAD.Core.Common.View.FRONT_VIEW:
                        {
                            width = endPosition.X - startPosition.X;
                            height = endPosition.Y - startPosition.Y;
                            xPosition = width > 0 ? startPosition.X : endPosition.X;
                            yPosition = height > 0 ? startPosition.Y : endPosition.Y;
                            break;
                        }
                    default:
                        {
                            width = endPosition.X - startPosition.X;
                            height = endPosition.Y - startPosition.Y;
                            xPosition = width > 0 ? startPosition.X : endPosition.X;
                            yPosition = height > 0 ? startPosition.Y : endPosition.Y;
                            // In the fallback case, Dxf objects replace the corner with the Z
                            // values folded into X and Y as shown, leaving width and height
                            // unchanged.
                            if (this is DxfObject)
                            {
                                xPosition = startPosition.X + startPosition.Z;
                                yPosition = endPosition.Y - endPosition.Z;
                            }
                            break;
                        }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reports, without moving anything, the delta by which the snap grid would shift this
        /// object. The start is tested first, so when both ends qualify the start's delta wins;
        /// null means no move.
        /// </summary>
        public Coordinate ShouldItMove()
        {
            try
            {
                Coordinate newline = null;
                if (Snapgrid.Singleton.NonSelectedMouseMoveXYZPosition(StartPosition, ref newline))
                {
                    return StartPosition.GetDelta(newline);
                }
                else if (Snapgrid.Singleton.NonSelectedMouseMoveXYZPosition(EndPosition, ref newline))
                {
                    return EndPosition.GetDelta(newline);
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Applies the same delta to both ends, so the object translates and Length stays correct
        /// without being recomputed; the figure is not redrawn here.
        /// </summary>
        public virtual void MoveAlong3D()
        {
            try
            {
                Coordinate newline = null;
                Coordinate delta = null;
                if (Snapgrid.Singleton.NonSelectedMouseMoveXYZPosition(StartPosition, ref newline))
                {
                    delta = StartPosition.GetDelta(newline);
                }
                else if (Snapgrid.Singleton.NonSelectedMouseMoveXYZPosition(EndPosition, ref newline))
                {
                    delta = EndPosition.GetDelta(newline);
                }
                if (delta != null)
                {
                    StartPosition.AddDelta(delta);
                    EndPosition.AddDelta(delta);
                }
            }
            catch
            {
            }
        }
    }
}
