/*
 * A CAD object that shows a bitmap inside a rectangle spanned by two snapped corner coordinates.
 * SetBitmapUri and SetBitmapImage store the bitmap and can place the corners centred on the snap
 * grid. CreateFigure and the two Move methods lay out the rectangle from those corners. AddImage
 * then fits the image just inside that rectangle, so it only works once DrawingFigure exists. Most
 * methods catch every exception and return null or false, or leave the state partly updated.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using PipeCAD.Misc;
using PipeCAD.Drawings;
using System.Windows;
using System.Runtime.CompilerServices;
using System.Windows.Media.Imaging;

namespace PipeCAD.CadObjects
{
    public class DrawingObject : Cad2ptObject
    {
        #region Fields + Properties
        /// <summary>
        /// Gap in screen units kept between the drawing and the snap grid's edge. It is also the
        /// total inset of the image inside its rectangle: 10 / 2 is integer division, giving 5 per
        /// side.
        /// </summary>
        private const int MIN_DISTANCE = 10;

        private System.Windows.Controls.Image _image;
        private System.Windows.Media.Imaging.BitmapSource _bitmapImage;
        public double Scale;
        public bool IsDxf;
        public double Width;
        public double Height;
        public PipeCAD.Core.Common.View SelectedView;
        #endregion

        private DrawingObject() { }

        public DrawingObject(Coordinate startPos, Coordinate endPos, TreeViewItem layer)
        {
            Layer = layer;
            StartPosition = startPos;
            EndPosition = endPos;
            Scale = 1.0;
            IsDxf = false;
        }

        public override CadObject Clone()
        {
            Coordinate cloneStart = new Coordinate(StartPosition.X, StartPosition.Y, StartPosition.Z);
            Coordinate cloneEnd = new Coordinate(EndPosition.X, EndPosition.Y, EndPosition.Z);
            // The corners are new Coordinate objects, but the bitmap source and layer are the same
            // references as the original. _image, Width, Height and SelectedView are not copied.
            return new DrawingObject(cloneStart, cloneEnd, Layer){ _bitmapImage = this._bitmapImage, Scale = this.Scale, IsDxf = this.IsDxf };
        }

        public void SetBitmapUri(Uri uri)
        {
            // The loaded bitmap is passed on so its size can drive the default corner placement.
            _bitmapImage = new System.Windows.Media.Imaging.BitmapImage(uri);
            SetBitmapImage(_bitmapImage);
        }

        public System.Windows.Media.Imaging.BitmapSource GetBitmapImage()
        {
            return _bitmapImage;
        }

        public Image GetImage()
        {
            return _image;
        }

        protected override UIElement AddAuxControl()
        {
            return AddImage();
        }

        protected override UIElement GetAuxControl()
        {
            return GetImage();
        }

        public void SetBitmapImage(BitmapSource bitmapImage, bool moveStartPos = true)
        {
            try
            {
                _bitmapImage = bitmapImage;

                // Uses the grid's current laid-out size. Before layout ActualWidth is 0, so both
                // clamps below apply and the end can fall before the start.
                double width = MainWindow.Singleton.grid_SnapGrid.ActualWidth;
                double height = MainWindow.Singleton.grid_SnapGrid.ActualHeight;

                // Centres the bitmap, e.g. an 800x600 grid and a 200x100 image give a start of
                // (300, 250) and an end of (500, 350). A 1000-wide image on the same grid gets
                // startX clamped to 10 and endX to 790.
                double centerX = (width - _bitmapImage.Width) / 2.0;
                double centerY = (height - _bitmapImage.Height) / 2.0;
                if (centerX < DrawingObject.MIN_DISTANCE)
                    centerX = DrawingObject.MIN_DISTANCE;
                if (centerY < DrawingObject.MIN_DISTANCE)
                    centerY = DrawingObject.MIN_DISTANCE;

                double startX = centerX;
                double startY = centerY;
                double endX = startX + _bitmapImage.Width;
                double endY = startY + _bitmapImage.Height;
                if (endX > width - DrawingObject.MIN_DISTANCE)
                    endX = width - DrawingObject.MIN_DISTANCE;
                if (endY > height - DrawingObject.MIN_DISTANCE)
                    endY = height - DrawingObject.MIN_DISTANCE;

                // With false, only the bitmap changes and the existing corners stay where they
                // were.
                if (moveStartPos)
                {
                    // Each screen point is turned into a model coordinate and then snapped to the
                    // nearest grid position.
                    Coordinate coord = Snapgrid.Singleton.GetCoordinateFromMouse(new Point(startX, startY));
                    StartPosition = Snapgrid.Singleton.GetNearestPosition(coord);

                    coord = Snapgrid.Singleton.GetCoordinateFromMouse(new Point(endX, endY));
                    EndPosition = Snapgrid.Singleton.GetNearestPosition(coord);
                }
            }
            catch (Exception ex)
            {
            }
        }

        protected override Shape CreateFigure(Coordinate startPosition, Coordinate endPosition)
        {
            try
            {
                System.Windows.Shapes.Rectangle rect = new System.Windows.Shapes.Rectangle();
                rect.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                rect.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;

                double width = 0;
                double height = 0;
                double left = 0;
                double top = 0;
                // GetDrawPositions fills the screen size and offset for the two corners. A zero
                // size in either direction yields no figure at all.
                GetDrawPositions(startPosition, endPosition, ref width, ref height, ref left, ref top);
                if (width == 0 || height == 0)
                    return null;

                rect.Margin = new System.Windows.Thickness(left, top, 0, 0);
                // Math.Abs keeps the rectangle size positive whatever the sign of the computed
                // span.
                rect.Width = Math.Abs(width);
                rect.Height = Math.Abs(height);

                // Converts the screen size back to model size, e.g. a 200-wide rectangle with
                // Granularity 1 and Zoom 2 gives 200 * 10 * 1 / 2 = 1000. These values change only
                // when a figure is created, not when it is moved.
                this.Width = rect.Width * 10 * Zoomer.Singleton.Granularity / Zoomer.Singleton.Zoom;
                this.Height = rect.Height * 10 * Zoomer.Singleton.Granularity / Zoomer.Singleton.Zoom;
                return rect;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public override void PaintObject()
        {
            SolidColorBrush lBrush;
            // The outline is always drawn 2 thick; it is only made invisible when the object is
            // neither selected nor under the mouse.
            if (IsSelected || IsMouseOver)
                lBrush = new SolidColorBrush(Colors.Red);
            else
                lBrush = new SolidColorBrush(Colors.Transparent);

            if (this.DrawingFigure != null)
            {
                this.DrawingFigure.StrokeThickness = 2;
                this.DrawingFigure.Stroke = lBrush;
            }
        }

        public override void MoveEndPosition(Coordinate endPos)
        {
            try
            {
                // Marks the project as modified before the corner is changed.
                PipeCAD.Core.Common.ProjectChanged = true;

                EndPosition = endPos;

                double width = 0, height = 0, left = 0, top = 0;
                // The stored model coordinates are mapped to screen positions before layout. Only
                // the existing rectangle is resized; _image is left as it is.
                Coordinate mouseStart = Snapgrid.Singleton.MousePosition(StartPosition);
                Coordinate snapEnd = Snapgrid.Singleton.MousePosition(EndPosition);
                GetDrawPositions(mouseStart, snapEnd, ref width, ref height, ref left, ref top);

                if (this.DrawingFigure != null)
                {
                    this.DrawingFigure.Margin = new System.Windows.Thickness(left, top, 0, 0);
                    this.DrawingFigure.Width = Math.Abs(width);
                    this.DrawingFigure.Height = Math.Abs(height);
                }
            }
            catch (Exception ex)
            {
            }
        }

        public void MoveScale(double scale)
        {
            try
            {
                // The span is first reduced to its size at scale 1 using the old Scale, then
                // multiplied by the new one. E.g. start 0, end 100, Scale 1 and scale 2 give an
                // end of 200; going back to 1 gives 200 / 2 * 1 = 100 again.
                double distX = (this.EndPosition.X - this.StartPosition.X) / this.Scale;
                double distY = (this.EndPosition.Y - this.StartPosition.Y) / this.Scale;
                double distZ = (this.EndPosition.Z - this.StartPosition.Z) / this.Scale;
                double endX = this.StartPosition.X + distX * scale;
                double endY = this.StartPosition.Y + distY * scale;
                double endZ = this.StartPosition.Z + distZ * scale;
                // Scale must be set after the spans above are computed, because they divide by the
                // old value.
                this.Scale = scale;
                // The start stays fixed, and the new end passes through MoveEndPosition, so the
                // rectangle is relaid and the project is flagged as changed.
                MoveEndPosition(new Coordinate(endX, endY, endZ));
            }
            catch (Exception ex)
            {
            }
        }

        public override void MoveStartPosition(Coordinate startPos)
        {
            try
            {
                PipeCAD.Core.Common.ProjectChanged = true;

                // Same layout steps as MoveEndPosition, but the start corner moves and the end
                // stays fixed.
                StartPosition = startPos;

                Coordinate mouseStart = Snapgrid.Singleton.MousePosition(StartPosition);
                Coordinate snapEnd = Snapgrid.Singleton.MousePosition(EndPosition);

                double width = 0, height = 0, left = 0, top = 0;
                GetDrawPositions(mouseStart, snapEnd, ref width, ref height, ref left, ref top);

                if (this.DrawingFigure != null)
                {
                    this.DrawingFigure.Margin = new System.Windows.Thickness(left, top, 0, 0);
                    this.DrawingFigure.Width = Math.Abs(width);
                    this.DrawingFigure.Height = Math.Abs(height);
                }
            }
            catch (Exception ex)
            {
            }
        }

        public bool IsPointOnLabel(Coordinate snapPosition)
        {
            try
            {
                // Hit test in model coordinates: the point must lie between the corners on all
                // three axes.
                if (IsValueBetween(snapPosition.X, StartPosition.X, EndPosition.X) &&
                    IsValueBetween(snapPosition.Y, StartPosition.Y, EndPosition.Y) &&
                    IsValueBetween(snapPosition.Z, StartPosition.Z, EndPosition.Z))
                    return true;
            }
            catch (Exception ex)
            {
            }
            return false;
        }

        public Image AddImage()
        {
            try
            {
                // Without a bitmap no image is made and null is returned.
                if (_bitmapImage != null)
                {
                    _image = new Image();
                    _image.Source = _bitmapImage;
                    _image.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    _image.VerticalAlignment = System.Windows.VerticalAlignment.Top;

                    // The image is shrunk by MIN_DISTANCE and shifted by half of it, so it sits
                    // centred inside the red outline. If DrawingFigure is null, the exception is
                    // caught and null is returned.
                    _image.Width = DrawingFigure.Width - MIN_DISTANCE;
                    _image.Height = DrawingFigure.Height - MIN_DISTANCE;

                    _image.Margin = new Thickness(DrawingFigure.Margin.Left + MIN_DISTANCE / 2,
                        DrawingFigure.Margin.Top + MIN_DISTANCE / 2,
                        DrawingFigure.Margin.Right - MIN_DISTANCE / 2,
                        DrawingFigure.Margin.Bottom - MIN_DISTANCE / 2);

                    return _image;
                }
            }
            catch
            {
            }
            return null;
        }
    }
}
