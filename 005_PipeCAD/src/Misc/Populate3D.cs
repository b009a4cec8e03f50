/*
 * Mirrors the objects of the current floor as WPF 3D visuals in the main viewport. RefreshDrawing
 * clears the view and rebuilds it from the database, while EditCadObject either rebuilds a single
 * object or brings the shown set back in line with the database. Show and Hide keep three things
 * in step: the viewport's children, each object's VisualModel, and the _shownObjects list. Every
 * shape is built from square tubes made of quads, and one material is set on both faces, so
 * surfaces show whichever way their triangles are wound.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using PipeCAD.CadObjects;
using PipeCAD.Core;
using PipeCAD.Drawings;

namespace PipeCAD.Misc
{
    /// <summary>
    /// Builds the perspective 3D view (MainWindow.mainViewPort) of the current floor: pipes, outlines and
    /// curves as square tubes, detectors, holes and ancillaries as boxes, in their 2D colours. Each
    /// object keeps its visual in CadObject.VisualModel. A coordinate (X, Y, Z) is drawn at (X, -Y, Z),
    /// as the camera, whose up direction is -Y, expects. Sizes follow the snap grid step so that the
    /// parts stay visible at any scale.
    /// </summary>
    public class Populate3D
    {
        /// <summary>
        /// The number of straight pieces that make up a drawn curve.
        /// </summary>
        private const int CURVE_SEGMENTS = 12;

        /// <summary>
        /// Created on first access by the Singleton getter; the class has no other state besides
        /// the list of shown objects.
        /// </summary>
        private static Populate3D _singleton;

        /// <summary>
        /// Lists the objects whose visuals this class has added, so ClearContent can remove exactly
        /// those and leave other viewport children, such as the light, in place.
        /// </summary>
        private readonly List<CadObject> _shownObjects = new List<CadObject>();

        public static Populate3D Singleton
        {
            get
            {
                if (_singleton == null)
                {
                    _singleton = new Populate3D();
                }
                return _singleton;
            }
        }

        /// <summary>
        /// Rebuilds the view from the objects of the current floor, while the 3D view is open.
        /// </summary>
        public void RefreshDrawing()
        {
            // Clearing happens before the open check, so calling this while the view is closed
            // still empties it.
            ClearContent();
            PipecadObjectDatabase database = Pipecad.Singleton.ObjectsDatabase;
            if (!IsViewOpen() || database == null)
            {
                return;
            }

            foreach (CadObject cadObject in database.CadObjectsDatabase)
            {
                if (IsOnCurrentFloor(cadObject))
                {
                    Show(cadObject);
                }
            }
        }

        /// <summary>
        /// Rebuilds the visual of an object being drawn or edited. Without an object, the view follows
        /// the database: objects that left it or the floor are taken away, the others repainted as
        /// selected or not.
        /// </summary>
        public void EditCadObject(CadObject cadObject)
        {
            if (!IsViewOpen())
            {
                return;
            }

            // Hiding first prevents a second visual and a duplicate list entry. Show does not
            // check the floor, so an edited object is drawn even if it is not on the current
            // floor.
            if (cadObject != null)
            {
                Hide(cadObject);
                Show(cadObject);
                return;
            }

            PipecadObjectDatabase database = Pipecad.Singleton.ObjectsDatabase;
            // Iterates over a copy because Hide removes items from _shownObjects, and changing a
            // List during foreach throws.
            foreach (CadObject shown in _shownObjects.ToArray())
            {
                // When there is no database, every shown object is taken away.
                if (database == null || !database.CadObjectsDatabase.Contains(shown) || !IsOnCurrentFloor(shown))
                {
                    Hide(shown);
                }
                else
                {
                    // Only the material is replaced in this branch; the geometry is rebuilt only
                    // by the single-object path or by RefreshDrawing.
                    GeometryModel3D model = shown.VisualModel.Content as GeometryModel3D;
                    if (model != null)
                    {
                        model.Material = model.BackMaterial = CreateMaterial(shown);
                    }
                }
            }
        }

        /// <summary>
        /// Takes every visual this class added out of the view; the view's own light stays.
        /// </summary>
        public void ClearContent()
        {
            foreach (CadObject shown in _shownObjects.ToArray())
            {
                Hide(shown);
            }
        }

        private static bool IsViewOpen()
        {
            return MainWindow.Singleton != null && MainWindow.Singleton._populate3D;
        }

        private static bool IsOnCurrentFloor(CadObject cadObject)
        {
            // Floors are compared by TreeViewItem reference; when the current pipe has no floor,
            // no object counts as being on it.
            TreeViewItem floor = PiperunManager.GetFloor(PiperunManager.Singleton.CurrentPipe);
            return floor != null && PiperunManager.GetFloor(cadObject.Layer) == floor;
        }

        private void Show(CadObject cadObject)
        {
            // A null mesh means the kind of object has no shape, so nothing is added to the
            // viewport or to the list.
            MeshGeometry3D mesh = CreateMesh(cadObject);
            if (mesh == null)
            {
                return;
            }

            Material material = CreateMaterial(cadObject);
            cadObject.VisualModel = new ModelVisual3D
            {
                Content = new GeometryModel3D(mesh, material) { BackMaterial = material }
            };
            MainWindow.Singleton.mainViewPort.Children.Add(cadObject.VisualModel);
            _shownObjects.Add(cadObject);
        }

        private void Hide(CadObject cadObject)
        {
            // Tolerates an object that has no visual; it is still taken out of the list.
            if (cadObject.VisualModel != null)
            {
                MainWindow.Singleton.mainViewPort.Children.Remove(cadObject.VisualModel);
                cadObject.VisualModel = null;
            }
            _shownObjects.Remove(cadObject);
        }

        private static Material CreateMaterial(CadObject cadObject)
        {
            ColorPair colors = GetColors(cadObject);
            // Selection chooses the highlighted colour, which is why EditCadObject repaints
            // materials after the selection changes.
            Color color = cadObject.IsSelected ? colors.Highlighted.Color : colors.DefaultColor.Color;
            return new DiffuseMaterial(new SolidColorBrush(color));
        }

        private static ColorPair GetColors(CadObject cadObject)
        {
            ObjectColors colors = ObjectColors.Instance;
            // The tests run in order and the first match wins, so a type that would match two
            // tests takes the earlier colour; anything unmatched falls back to the ancillary
            // colour.
            if (cadObject is PipeObject) return colors.Pipe;
            if (cadObject is OutlineObject || cadObject is BezierObject) return colors.Outline;
            if (cadObject is EndcapObject) return colors.Endcap;
            if (cadObject is CapillaryObject) return colors.Capillary;
            if (cadObject is HoleObject) return colors.Hole;
            if (cadObject is DetectorObject || cadObject is BurnerObject) return colors.Detector;
            return colors.Ancillary;
        }

        /// <summary>
        /// The shape of each kind of object; labels, images, DXF drawings and the cursor have none.
        /// </summary>
        private static MeshGeometry3D CreateMesh(CadObject cadObject)
        {
            // Sizes scale with the snap grid step. With a step of 1, a pipe tube is 0.24 across,
            // an outline or curve is 0.1, and a detector box is 1.2 on a side.
            double step = Zoomer.Singleton.Granularity;
            MeshGeometry3D mesh = new MeshGeometry3D();

            if (cadObject is PipeObject || cadObject is OutlineObject)
            {
                Cad2ptObject line = (Cad2ptObject)cadObject;
                double half = (cadObject is PipeObject ? 0.12 : 0.05) * step;
                AddTube(mesh, ToPoint(line.StartPosition), ToPoint(line.EndPosition), half);
            }
            else if (cadObject is BezierObject)
            {
                BezierObject curve = (BezierObject)cadObject;
                Point3D start = ToPoint(curve.StartPosition);
                Point3D middle = ToPoint(curve.MiddlePoint);
                Point3D end = ToPoint(curve.EndPosition);
                Point3D previous = start;
                // Starts at i = 1 with previous set to the start point, so the 12 pieces cover t
                // from 0 to 1 with no duplicate point.
                for (int i = 1; i <= CURVE_SEGMENTS; i++)
                {
                    double t = (double)i / CURVE_SEGMENTS;
                    Point3D next = new Point3D(
                        Bezier(start.X, middle.X, end.X, t),
                        Bezier(start.Y, middle.Y, end.Y, t),
                        Bezier(start.Z, middle.Z, end.Z, t));
                    AddTube(mesh, previous, next, 0.05 * step);
                    previous = next;
                }
            }
            else if (cadObject is DetectorObject || cadObject is BurnerObject)
            {
                AddBox(mesh, ToPoint(cadObject.StartPosition), 0.6 * step);
            }
            else if (cadObject is HoleObject || cadObject is TpieceObject)
            {
                AddBox(mesh, ToPoint(cadObject.StartPosition), 0.2 * step);
            }
            else if (cadObject is AncillaryObject || cadObject is DisplayObject || cadObject is PSUObject || cadObject is BatteriesObject)
            {
                AddBox(mesh, ToPoint(cadObject.StartPosition), 0.35 * step);
            }
            else
            {
                return null;
            }
            return mesh;
        }

        private static Point3D ToPoint(Coordinate coordinate)
        {
            // Y is negated for the camera, whose up direction is -Y.
            return new Point3D(coordinate.X, -coordinate.Y, coordinate.Z);
        }

        /// <summary>
        /// Quadratic Bézier with middle as the control point. At t = 0.5 the result is 0.25·start +
        /// 0.5·middle + 0.25·end, so the curve passes through middle only when the three points lie
        /// on a line.
        /// </summary>
        private static double Bezier(double start, double middle, double end, double t)
        {
            return (1 - t) * (1 - t) * start + 2 * (1 - t) * t * middle + t * t * end;
        }

        /// <summary>
        /// A cube around a point
        /// </summary>
        private static void AddBox(MeshGeometry3D mesh, Point3D center, double half)
        {
            // A tube along X of length 2·half with a half side of half, which makes a cube of side
            // 2·half centred on the point.
            AddTube(mesh, new Point3D(center.X - half, center.Y, center.Z), new Point3D(center.X + half, center.Y, center.Z), half);
        }

        /// <summary>
        /// A closed tube of square section (half side given) from one point to another
        /// </summary>
        private static void AddTube(MeshGeometry3D mesh, Point3D start, Point3D end, double half)
        {
            Vector3D axis = end - start;
            // A zero-length axis cannot be normalised; the X axis is used instead and the ends are
            // pushed half a side outward, so a point becomes a cube.
            if (axis.Length == 0)
            {
                axis = new Vector3D(1, 0, 0);
                start -= axis * half;
                end += axis * half;
            }
            axis.Normalize();

            // Crossing with Y gives a side vector unless the axis is nearly parallel to Y, where
            // the product would shrink towards zero; in that case X is used.
            Vector3D side = Vector3D.CrossProduct(axis, Math.Abs(axis.Y) < 0.9 ? new Vector3D(0, 1, 0) : new Vector3D(1, 0, 0));
            side.Normalize();
            // Since axis and side are perpendicular unit vectors, up is also a unit vector,
            // perpendicular to both.
            Vector3D up = Vector3D.CrossProduct(axis, side);
            side *= half;
            up *= half;

            // The corners go around the section in order, so each consecutive pair, wrapping from
            // the fourth back to the first, forms one long face.
            Vector3D[] corners = { side + up, -side + up, -side - up, side - up };
            for (int i = 0; i < 4; i++)
            {
                Vector3D a = corners[i];
                Vector3D b = corners[(i + 1) % 4];
                AddQuad(mesh, start + a, start + b, end + b, end + a);
            }
            // The two end caps list their corners in opposite orders, so their windings face away
            // from each other.
            AddQuad(mesh, start + corners[0], start + corners[1], start + corners[2], start + corners[3]);
            AddQuad(mesh, end + corners[3], end + corners[2], end + corners[1], end + corners[0]);
        }

        private static void AddQuad(MeshGeometry3D mesh, Point3D p0, Point3D p1, Point3D p2, Point3D p3)
        {
            // Each quad adds four vertices of its own, starting at the current count, so many
            // quads can share one mesh; the triangles are 0-1-2 and 0-2-3.
            int index = mesh.Positions.Count;
            mesh.Positions.Add(p0);
            mesh.Positions.Add(p1);
            mesh.Positions.Add(p2);
            mesh.Positions.Add(p3);
            mesh.TriangleIndices.Add(index);
            mesh.TriangleIndices.Add(index + 1);
            mesh.TriangleIndices.Add(index + 2);
            mesh.TriangleIndices.Add(index);
            mesh.TriangleIndices.Add(index + 2);
            mesh.TriangleIndices.Add(index + 3);
        }
    }
}
