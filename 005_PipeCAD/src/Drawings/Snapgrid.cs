/*
 * Draws the dotted snap grid behind grid_SnapGrid and converts between screen points and model
 * coordinates. Nearly every method reads Zoomer's Zoom, Granularity and Area and PiperunManager's
 * CurrentView, so those must be current before a call. The mouse-move helpers ask the objects
 * database what lies under the cursor. They then lock the result to the previous point's plane or
 * to straight and diagonal directions. GetMouseFromCoordinate and GetCoordinateFromMouse share the
 * same Area-based offset. Most methods catch every exception and return null or (0,0).
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media;

using PipeCAD.Core;
using PipeCAD.CadObjects;
using static PipeCAD.Core.Common;
using PipeCAD.Misc;

namespace PipeCAD.Drawings
{
    public class Snapgrid
	{
		#region Singleton

		/// <summary>
		/// Shared instance; the last constructed Snapgrid or the last value assigned to Singleton.
		/// </summary>
		private static Snapgrid _singleton;

		/// <summary>
		/// Creates an instance on first read if none exists yet.
		/// </summary>
		public static Snapgrid Singleton {
			get {
				if (_singleton == null) {
					_singleton = new Snapgrid ();
				}
				return _singleton;
			}
			set {
				if (_singleton != value) {
					_singleton = value;
				}
			}
		}
		#endregion

		/// <summary>
		/// Each new Snapgrid replaces any earlier shared instance.
		/// </summary>
		public Snapgrid ()
		{
			Singleton = this;
		}

		/// <summary>
		/// Sets the background
		/// </summary>
		public void Reset ()
		{
			// Clears the old brush first, then builds a new one from the current Zoom and
			// SnapVisibility.
			MainWindow.Singleton.grid_SnapGrid.Background = null;
			SetBackground ();
		}

		/// <summary>
		/// Sets the background
		/// </summary>
		private void SetBackground ()
		{
			// If building the brush fails, the background becomes null and no dots are drawn.
			MainWindow.Singleton.grid_SnapGrid.Background = CreateBackgroundBrush ();
			MainWindow.Singleton.grid_SnapGrid.VerticalAlignment = VerticalAlignment.Top;
			MainWindow.Singleton.grid_SnapGrid.HorizontalAlignment = HorizontalAlignment.Left;
		}

		/// <summary>
		/// Creates a brush made of dots (making of the "snap" grid)
		/// </summary>
		/// <returns></returns>
		private VisualBrush CreateBackgroundBrush ()
		{
			try {
				Ellipse dot = new Ellipse ();
				// Dot diameter is Zoom/100 rounded up, with 1 raised to 2; e.g. Zoom 250 gives 3,
				// Zoom 80 gives 1 and then 2.
				dot.Width = Math.Ceiling (Zoomer.Singleton.Zoom / 100);
				if (dot.Width == 1) {
					dot.Width = 2;
				}
				dot.Height = dot.Width;

				dot.VerticalAlignment = VerticalAlignment.Top;
				dot.HorizontalAlignment = HorizontalAlignment.Left;

				dot.Fill = Brushes.DarkGray;

				VisualBrush background = new VisualBrush ();
				// Tile spacing in device units; Zoom 100 gives a dot every 10 units. A zero result
				// falls back to 1 so the tile keeps a size.
				double zoom = Zoomer.Singleton.Zoom / 10.0d;
				if (zoom == 0) {
					zoom = 1;
				}

				// When snapping is hidden the brush gets no Visual and so paints nothing.
				if (Zoomer.Singleton.SnapVisibility) {
					background.TileMode = TileMode.Tile;
					// The viewport is shifted back by half a dot so each dot is centred on a tile
					// corner; e.g. Zoom 300 gives dot 3 and viewport (-1.5, -1.5, 30, 30). The
					// viewbox has the same size, so the dot is drawn at 1:1.
					double ratio = dot.Width / 2;
					background.Viewport = new Rect (-ratio, -ratio, zoom, zoom);
					background.ViewportUnits = BrushMappingMode.Absolute;

					background.Viewbox = new Rect (-1, -1, zoom, zoom);
					background.ViewboxUnits = BrushMappingMode.Absolute;

					background.Visual = dot;
				}

				background.AlignmentX = AlignmentX.Left;
				background.AlignmentY = AlignmentY.Top;

				return background;
			} catch {
				return null;
			}
		}

		/// <summary>
		/// Moves the coordinate to the intersection of the snapgrid
		/// </summary>
		/// <param name="coord"></param>
		/// <returns></returns>
		public Coordinate GetNearestPosition (Coordinate coord)
		{
			try {
				// Divides by the tile spacing (Zoom/10), rounds to whole grid steps, then scales
				// by Granularity; e.g. Zoom 100, Granularity 0.5, X 27 gives 2.7, then 3, then
				// 1.5.
				double x = Math.Round (coord.X * 10 / Zoomer.Singleton.Zoom);
				double y = Math.Round (coord.Y * 10 / Zoomer.Singleton.Zoom);
				double z = Math.Round (coord.Z * 10 / Zoomer.Singleton.Zoom);

				x = x * Zoomer.Singleton.Granularity;
				y = y * Zoomer.Singleton.Granularity;
				z = z * Zoomer.Singleton.Granularity;

				// Rounding to one decimal removes floating-point noise left by the multiplication.
				x = Math.Round (x, 1);
				y = Math.Round (y, 1);
				z = Math.Round (z, 1);

				return new Coordinate (x, y, z);
			} catch {
				return null;
			}
		}

		/// <summary>
		/// Gets the coordinate according to the mouse position
		/// </summary>
		/// <param name="coord"></param>
		/// <returns></returns>
		public Coordinate MousePosition (Coordinate coord)
		{
			try {
				double x;
				double y;
				double z;

				// Each view shifts and flips different axes by Area before scaling by Zoom/10.
				// Front view and any unlisted view use the 3D branch.
				switch (PiperunManager.Singleton.CurrentView) {
				case View.PLAN_VIEW:
					// Example: plan view, Area 50, Zoom 100, Granularity 1, X 5 gives (5 + 50) *
					// 10 = 550.
					x = (coord.X + Zoomer.Singleton.Area) * Zoomer.Singleton.Zoom / 10.0d;
					y = (coord.Y) * Zoomer.Singleton.Zoom / 10.0d;
					z = (-coord.Z + Zoomer.Singleton.Area) * Zoomer.Singleton.Zoom / 10.0d;
					break;
				case View.SIDE_VIEW:
					x = (coord.X) * Zoomer.Singleton.Zoom / 10.0d;
					y = (-coord.Y + Zoomer.Singleton.Area) * Zoomer.Singleton.Zoom / 10.0d;
					z = (coord.Z + Zoomer.Singleton.Area) * Zoomer.Singleton.Zoom / 10.0d;
					break;
				case View.THREED_VIEW:
				default:
					x = (coord.X + Zoomer.Singleton.Area) * Zoomer.Singleton.Zoom / 10.0d;
					y = (-coord.Y + Zoomer.Singleton.Area) * Zoomer.Singleton.Zoom / 10.0d;
					z = (coord.Z) * Zoomer.Singleton.Zoom / 10.0d;
					break;
				}

				// Dividing by Granularity reverses the multiplication in GetNearestPosition.
				x = x / Zoomer.Singleton.Granularity;
				y = y / Zoomer.Singleton.Granularity;
				z = z / Zoomer.Singleton.Granularity;

				x = Math.Round (x, 1);
				y = Math.Round (y, 1);
				z = Math.Round (z, 1);

				return new Coordinate (x, y, z);
			} catch {
				return null;
			}
		}

		/// <summary>
		/// Gets the non selected mouse move xyz position.
		/// </summary>
		/// <returns><c>true</c>, if non selected mouse move xyz position was gotten, <c>false</c> otherwise.</returns>
		/// <param name="snapPosition">Snapshot position.</param>
		/// <param name="position">Position.</param>
		public bool NonSelectedMouseMoveXYZPosition (Coordinate snapPosition, ref Coordinate position)
		{
			// Returns false when no object database is loaded; otherwise the database decides and
			// may write the result into position.
			PipecadObjectDatabase objects = Pipecad.Singleton.ObjectsDatabase;
			if (objects == null) {
				return false;
			}
			return objects.NonSelectedOnMouseOver (snapPosition, PiperunManager.Singleton.CurrentPipe, ref position);
		}

		/// <summary>
		/// Detects XYZ position of the mouse
		/// </summary>
		/// <param name="snapPosition"></param>
		/// <returns></returns>
		public Coordinate MouseMoveXYZPosition (Coordinate snapPosition)
		{
			try {
				PipecadObjectDatabase objects = Pipecad.Singleton.ObjectsDatabase;

				if (objects == null) {
					return snapPosition;
				}

				// The lookup is limited by the current pipe.
				CadObject onMouseOverObject = objects.OnMouseOver (snapPosition, PiperunManager.Singleton.CurrentPipe);

				// The order matters: each type test is tried in turn and the first match wins.
				// Only detectors and the final branch change the point; the other matched types
				// return the snapped point unchanged.
				if (onMouseOverObject == null) {
					return snapPosition;
				} else if (onMouseOverObject is DxfObject) {
					return snapPosition;
				} else if (onMouseOverObject is DetectorObject) {
					// Snaps onto the detector's own start position.
					return onMouseOverObject.StartPosition.Clone ();
				} else if (onMouseOverObject is LabelObject) {
					// The label is handed to the main window as a Cad2ptObject, so LabelObject
					// must derive from it; the snapped point is returned unchanged.
					MainWindow.Singleton.OnMouseOverOverride ((Cad2ptObject)onMouseOverObject, snapPosition);
					return snapPosition;
				} else if (onMouseOverObject is DrawingObject) {
					return snapPosition;
				} else {
					// Any other object constrains the point relative to that object's start
					// position.
					return GetXYZPosition (onMouseOverObject.StartPosition, snapPosition);
				}
			} catch {
				return null;
			}
		}

		/// <summary>
		/// Forces the move from the old point to horizontal, vertical or 45-degree diagonal.
		/// AngleBetween returns (-180, 180], so adding 180 gives (0, 360], split into 45-degree
		/// sectors. If either axis did not move, the values are left as they are.
		/// </summary>
		private void CheckAngle (ref double point1, ref double point2, double oldPosition1, double oldPosition2)
		{
			try {
				double axis1 = point1 - oldPosition1;
				double axis2 = point2 - oldPosition2;

				if ((axis1 != 0) && (axis2 != 0)) {
					double angle = Vector.AngleBetween (new Vector (axis1, axis2), new Vector (0, 1));
					angle = angle + 180;
					// Example: old (0,0), new (10,1) gives about 264 degrees, so the second axis
					// is reset and the point becomes (10,0). New (10,9) gives about 228 degrees,
					// so the diagonal branch makes it (10,10).
					if ((angle <= 22.5) || (angle > 157.5 && angle <= 202.5) || (angle > 337.5)) {
						point1 = oldPosition1;
					} else if ((angle > 67.5 && angle <= 112.5) || (angle > 247.5 && angle <= 292.5)) {
						point2 = oldPosition2;
					} else if ((angle > 22.5 && angle <= 67.5) || (angle > 202.5 && angle <= 247.5)) {
						// On a diagonal the larger movement sets both axes, keeping the line at
						// exactly 45 degrees.
						if (Math.Abs (axis1) > Math.Abs (axis2)) {
							point2 = oldPosition2 + axis1;
						} else {
							point1 = oldPosition1 + axis2;
						}
					} else {
						if (Math.Abs (axis1) > Math.Abs (axis2)) {
							point2 = oldPosition2 - axis1;
						} else {
							point1 = oldPosition1 - axis2;
						}
					}
				}
			} catch {
			}
		}

		/// <summary>
		/// Gets the XYZ position
		/// </summary>
		/// <param name="previousPosition"></param>
		/// <param name="snapPosition"></param>
		/// <returns></returns>
		public Coordinate GetXYZPosition (Coordinate previousPosition, Coordinate snapPosition, bool isPipe = false)
		{
			try {
				// Works on a clone of the snapped point; with no previous point the clone is
				// returned without rounding.
				Coordinate xyzPosition = snapPosition.Clone ();

				if (previousPosition == null) {
					return xyzPosition;
				}

				//1st case : frontview
				if (PiperunManager.Singleton.CurrentView == PipeCAD.Core.Common.View.FRONT_VIEW) {
					// Each 2D view keeps the previous value of the axis that is not visible in it;
					// the angle limits apply only to pipes.
					xyzPosition.Z = previousPosition.Z;

					if (isPipe) {
						CheckAngle (ref xyzPosition.X, ref xyzPosition.Y, previousPosition.X, previousPosition.Y);
					}
				}

					//2nd case : planview
				else if (PiperunManager.Singleton.CurrentView == PipeCAD.Core.Common.View.PLAN_VIEW) {
					xyzPosition.Y = previousPosition.Y;

					if (isPipe) {
						CheckAngle (ref xyzPosition.X, ref xyzPosition.Z, previousPosition.X, previousPosition.Z);
					}
				}

					//3rd case : sideview
				else if (PiperunManager.Singleton.CurrentView == PipeCAD.Core.Common.View.SIDE_VIEW) {
					xyzPosition.X = previousPosition.X;

					if (isPipe) {
						CheckAngle (ref xyzPosition.Y, ref xyzPosition.Z, previousPosition.Y, previousPosition.Z);
					}
				}

					//4th case : 3Dview
				else if (PiperunManager.Singleton.CurrentView == PipeCAD.Core.Common.View.THREED_VIEW) {
					// Subtracting Z from X and Y undoes the oblique projection (X+Z, -Y-Z) used by
					// GetMouseFromCoordinate, so the point stays at the previous Z level.
					if (previousPosition.Z != 0) {
						xyzPosition.Z = previousPosition.Z;

						xyzPosition.X = xyzPosition.X - (previousPosition.Z);
						xyzPosition.Y = xyzPosition.Y - (previousPosition.Z);
					}

					double axis1 = xyzPosition.X - previousPosition.X;
					double axis2 = xyzPosition.Y - previousPosition.Y;

					// In 3D the direction limit applies whether or not isPipe is set. Angles near
					// the screen diagonal become pure Z moves. Example: previous (0,0,0), snap
					// (10,9,0) gives about 228 degrees, which falls in the last branch and yields
					// (0,0,10).
					if ((axis1 != 0) && (axis2 != 0)) {
						double angle = Vector.AngleBetween (new Vector (axis1, axis2), new Vector (0, 1));
						angle = angle + 180;
						// At exactly 135 and 315 degrees this first test wins over the X-keeping
						// test.
						if ((angle >= 60 && angle <= 135) || (angle >= 240 && angle <= 315)) {
							xyzPosition.Y = previousPosition.Y;
						} else if ((angle <= 30) || (angle >= 135 && angle <= 210) || (angle >= 315)) {
							xyzPosition.X = previousPosition.X;
						} else {
							xyzPosition.X = previousPosition.X;
							xyzPosition.Y = previousPosition.Y;
							xyzPosition.Z = xyzPosition.Z + axis1;
						}
					}
				}

				// The final result is rounded to one decimal.
				xyzPosition.X = Math.Round (xyzPosition.X, 1);
				xyzPosition.Y = Math.Round (xyzPosition.Y, 1);
				xyzPosition.Z = Math.Round (xyzPosition.Z, 1);

				return xyzPosition;
			} catch {
				return null;
			}
		}

		/// <summary>
		/// Gets the mouse coordinate from a coordinate
		/// </summary>
		/// <param name="position"></param>
		/// <returns></returns>
		public Point GetMouseFromCoordinate (Coordinate position)
		{
			try {
				Point point;
				// The screen offset of the model origin: Area in the same scaled units as the
				// point; e.g. Area 50, Zoom 100, Granularity 1 gives 500.
				double step = Zoomer.Singleton.Area * Zoomer.Singleton.Zoom / (10.0d * Zoomer.Singleton.Granularity);
				
				// Plan shows (X,-Z), side shows (Z,-Y), and 3D uses an oblique (X+Z, -Y-Z). Front
				// view and any other value show (X,-Y), with Y negated so up in the model is up on
				// screen.
				switch (PiperunManager.Singleton.CurrentView) {
				case View.PLAN_VIEW:
					point = new Point (position.X, -position.Z);
					break;
				case View.SIDE_VIEW:
					point = new Point (position.Z, -position.Y);
					break;
				case View.THREED_VIEW:
					point = new Point (position.X + position.Z, -position.Y - position.Z);
					break;
				default:
					point = new Point (position.X, -position.Y);
					break;
				}

				point.X = point.X * Zoomer.Singleton.Zoom / (10.0d * Zoomer.Singleton.Granularity);
				point.Y = point.Y * Zoomer.Singleton.Zoom / (10.0d * Zoomer.Singleton.Granularity);

				// Example: front view (2,3,0) becomes (20,-30) after scaling, then (520,470) after
				// the offset.
				point.X = point.X + step;
				point.Y = point.Y + step;

				return point;
			} catch {
				return new Point (0, 0);
			}
		}

		/// <summary>
		/// Gets the coordinate from mouse.
		/// </summary>
		/// <returns>The coordinate from mouse.</returns>
		/// <param name="mousePosition">Mouse position.</param>
		public Coordinate GetCoordinateFromMouse (Point mousePosition)
		{
			Coordinate coordinate;
			// Only the Area offset is removed; the result stays in the Zoom/(10*Granularity)
			// scaled units and is not divided back. Unlike the other methods, this one has no
			// try/catch.
			double step = Zoomer.Singleton.Area * Zoomer.Singleton.Zoom / (10.0d * Zoomer.Singleton.Granularity);

			double x = mousePosition.X - step;
			double y = mousePosition.Y - step;

			switch (PiperunManager.Singleton.CurrentView) {
			case View.PLAN_VIEW:
				coordinate = new Coordinate (x, 0, -y);
				break;
			case View.SIDE_VIEW:
				coordinate = new Coordinate (0, -y, x);
				break;
			case View.THREED_VIEW:
			// Front view shares the 3D branch; the axis hidden in the view is set to 0.
			default:
				coordinate = new Coordinate (x, -y, 0);
				break;
			}

			return coordinate;
		}

		/// <summary>
		/// Moves the axis to position
		/// </summary>
		/// <param name="position"></param>
		public void CenterAxisToPosition (Coordinate position)
		{
			Point movePosition = GetMouseFromCoordinate (position);
			// Subtracting half the viewport size makes the scroll offset place the point at the
			// centre of the visible area.
			movePosition.X = movePosition.X - MainWindow.Singleton.scrollBar_gridScroll.ViewportWidth / 2;
			movePosition.Y = movePosition.Y - MainWindow.Singleton.scrollBar_gridScroll.ViewportHeight / 2;

			MainWindow.Singleton.scrollBar_gridScroll.ScrollToHorizontalOffset (movePosition.X);
			MainWindow.Singleton.scrollBar_gridScroll.ScrollToVerticalOffset (movePosition.Y);
		}

		/// <summary>
		/// Gets the detector position.
		/// </summary>
		/// <returns>The detector position.</returns>
		/// <param name="position">Position.</param>
		public Coordinate GetDetectorPosition (Coordinate position)
		{
			try {
				// With no objects in the pipe run found for the current pipe, the input is
				// returned unchanged.
				TreeViewItem tvi = PiperunManager.GetFloor (PiperunManager.Singleton.CurrentPipe);
				PipecadObjectDatabase db = Pipecad.Singleton.ObjectsDatabase.GetObjectsInPipeRun (tvi);
				if (db.Count () == 0) {
					return position;
				}

				Point mousePoint = position.GetCoordinateFromView (true);
				Coordinate displayPosition = null;
				// Starts very large so that the first point found on a pipe is always accepted.
				double currentDistance = 1.0E+20;

				foreach (CadObject cad in db.CadObjectsDatabase) {
					if (cad is OutlineObject) {
						OutlineObject pipe = (OutlineObject)cad;
						Point point1 = pipe.StartPosition.GetCoordinateFromView (true);
						Point point2 = pipe.EndPosition.GetCoordinateFromView (true);

						//same point
						if ((point1.X == mousePoint.X) && (point1.Y == mousePoint.Y)) {
							return pipe.StartPosition;
						}
						if ((point2.X == mousePoint.X) && (point2.Y == mousePoint.Y)) {
							return pipe.EndPosition;
						}

						//try to origin coordinate based at point
						double dx = point2.X - point1.X;
						double dy = point2.Y - point1.Y;

						// With mx1 = 0 and my1 = 1, the test below reduces to dx != 0, so
						// screen-vertical segments are skipped. The formula then reduces to x1 =
						// mouse X, and y1 is the segment line's height there: a vertical drop from
						// the mouse onto the line. Example: segment (0,0) to (10,5), mouse (4,8)
						// gives (4,2) at distance 6.
						double mx1 = 0;
						double my1 = 1;
						double dmx1 = mx1 * dx;
						double dmy1 = my1 * dx;

						if (dmy1 != (dy * mx1)) {
							//find out xy position;
							double x1 = ((mousePoint.Y - point1.Y) * dmx1 + dy * mx1 * point1.X - dmy1 * mousePoint.X) / (dy * mx1 - dmy1);
							double y1 = point1.Y + (dy / dx) * (x1 - point1.X);

							//convert to normal coordinate
							Coordinate cordinate;
							// Turns the screen point back into a model coordinate with the same
							// axis layout as GetCoordinateFromMouse.
							switch (PiperunManager.Singleton.CurrentView) {
							case PipeCAD.Core.Common.View.PLAN_VIEW:
								cordinate = new Coordinate (x1, 0, y1);
								break;
							case PipeCAD.Core.Common.View.SIDE_VIEW:
								cordinate = new Coordinate (0, y1, x1);
								break;
							case PipeCAD.Core.Common.View.THREED_VIEW:
							default:
								cordinate = new Coordinate (x1, y1, 0);
								break;
							}

							//corece to position
							cordinate = GetXYZPosition (cad.StartPosition, cordinate);

							//check if it is on line
							if (pipe.IsPointOnPipe (cordinate, false)) {
								double absdx = Math.Abs (x1 - mousePoint.X);
								double absdy = Math.Abs (y1 - mousePoint.Y);

								double distance = Math.Sqrt (absdx * absdx + absdy * absdy);

								if (distance < currentDistance) {
									currentDistance = distance;
									displayPosition = cordinate;
								}
							}
						}
					}
				}

				//coerce to displayposition
				if (displayPosition != null) {
					switch (PiperunManager.Singleton.CurrentView) {
					case PipeCAD.Core.Common.View.PLAN_VIEW:
						return new Coordinate (position.X, position.Y - displayPosition.Z, position.Z + displayPosition.Z);
					case PipeCAD.Core.Common.View.SIDE_VIEW:
						return new Coordinate (position.X, position.Y - displayPosition.Z, position.Z + displayPosition.Z);
					case PipeCAD.Core.Common.View.THREED_VIEW:
					default:
						return new Coordinate (position.X - displayPosition.Z, position.Y - displayPosition.Z, position.Z + displayPosition.Z);
					}
				}

				return position;
			} catch {
				return null;
			}
		}
	}
}
