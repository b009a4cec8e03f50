using System;
using System.Collections.Generic;
using PipeCAD.Misc;
using System.Windows;
using System.Windows.Shapes;
using PipeCAD.Drawings;
using PipeCAD.Core;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media.Media3D;
using System.ComponentModel;

namespace PipeCAD.CadObjects
{
    public abstract class CadObject
    {

    #region members

    private bool _isMouseOver;

        public Coordinate StartPosition = null;

        public bool IsSelected = false;

        public int Identifier;                        //< unique identifier of every object. >


        public Shape DrawingFigure = null;            //< Figure which will drawn on schema. >

        public Window PropertiesDialog = null;        //< Window containing properties of the selected object.

        public TreeViewItem Layer;          //< TreeView layer reference >

        public TextBlock Reference;         //< TextBlock reference label. >
        public Shape PointEllipse;   //< Ellipse radius will be drawing around the point  >
        public ModelVisual3D VisualModel;
        public int PartNumber = 0;// External Identifier. Part number

        public Point ReferenceDelta = new Point(10, 10);

    #endregion

        public abstract CadObject Clone();

        ///<summary>
        ///		 <para> Create figure according to position given.       </para>
        ///		 <para> Each derived type defines its own way to draw a  </para>
        ///		 <para> figure.                                          </para>
        /// </summary>
        /// <param name="drawingPosition"> point representing the position where to create the figure. </param>
        ///<returns> the figure.  </returns>
        protected abstract Shape CreateFigure(Coordinate drawingPosition);

        ///<summary>
        ///		 <para> Defines the way an object should be painted. </para>
        /// </summary>
        public abstract void PaintObject();

        ///<summary>
        ///		 <para> Get/Set MouseOverProperties.</para>
        /// </summary>
        public bool IsMouseOver
        {
            get { return _isMouseOver; }
            set
            {
                _isMouseOver = value;
                if (!(this is DxfObject))
                 PaintObject();
            }
                
        }


        public void Dispose()
        {
            HoleSizes.Singleton.PropertyChanged -= HoleSizes_PropertyChanged;
            StartPosition = null;
            if (PropertiesDialog != null)
            {
                PropertiesDialog.Close();
                PropertiesDialog = null;
            }
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (Reference != null)
                    MainWindow.Singleton.grid_SnapGrid.Children.Remove(Reference);

                if (PointEllipse != null)
                    MainWindow.Singleton.grid_SnapGrid.Children.Remove(PointEllipse);


                if (DrawingFigure != null)
                    MainWindow.Singleton.grid_SnapGrid.Children.Remove(DrawingFigure);

                // because the TreeviewItem will not be regenerated, but restored, we wont restore the messed up field.
                Layer = null;
                DrawingFigure = null;
                Reference = null;
            }));

        }

        protected void HoleSizes_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            DrawReferences();
            DrawPointRadius();
        }

        public virtual void MoveStartPosition(Coordinate startPos)
        {
            try
            {
                Common.ProjectChanged = true;
                StartPosition = new Coordinate(startPos.X, startPos.Y, startPos.Z);
                ClearObject();
                DrawObject();
            }
            catch (Exception)
            {
            }
        }

        public void MoveReference(Point delta)
        {
            try
            {
                if (Reference != null)
                {
                    ReferenceDelta.X += delta.X;
                    ReferenceDelta.Y += delta.Y;

                    Thickness reftThickness = Reference.Margin;
                    Reference.Margin = new Thickness(reftThickness.Left + delta.X, reftThickness.Top + delta.Y, 0, 0);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Draw references on the fly. Ex. : call this function, if the part number has changed.
        /// </summary>
        private void DrawReferences()
        {
            try
            {
                if (Reference != null)
                {
                    if (HoleSizes.Singleton.ReferenceDisplayed)
                    {
                        if (PiperunManager.Singleton.IsDrawableObject(this, PiperunManager.Singleton.CurrentPipe))
                        {
                            MainWindow.Singleton.grid_SnapGrid.Children.Add(Reference);
                        }
                        else
                        {
                            MainWindow.Singleton.grid_SnapGrid.Children.Remove(Reference);
                        }
                    }
                    else
                    {
                        MainWindow.Singleton.grid_SnapGrid.Children.Remove(Reference);
                    }
                }
            }
            catch (Exception) 
            {
            }
        }

        /// <summary>
        /// Draw ellipse on the fly. Ex. : call this function, if the Point Radius has changed.
        /// </summary>
        private void DrawPointRadius()
        {
            try
            {
                PointEllipse = GetPointRadius();


                if (PointEllipse != null)
                {
                    if (HoleSizes.Singleton.PointDisplayed)
                    {
                        if (PiperunManager.Singleton.IsDrawableObject(this, PiperunManager.Singleton.CurrentPipe))
                        {
                            MainWindow.Singleton.grid_SnapGrid.Children.Add(PointEllipse);
                        }
                        else
                        {
                            MainWindow.Singleton.grid_SnapGrid.Children.Remove(PointEllipse);
                        }
                    }
                    else
                    {
                        MainWindow.Singleton.grid_SnapGrid.Children.Remove(PointEllipse);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Adds auxiliary remote control, when needed
        /// </summary>
        /// <returns>Control or canvas; null if not defined</returns>
        protected virtual UIElement AddAuxControl()
        {
            return null; //Normally overridden in subclasses
        }

        /// <summary>
        /// Gets auxiliary remote control
        /// </summary>
        /// <returns>Control or canvas; null if not defined</returns>
        protected virtual UIElement GetAuxControl()
        {
            return null; //Normally overridden in subclasses
        }
        
        protected virtual Shape GetPointRadius()
        {
            return null; //Normally overridden in subclasses
        }

        public void DrawObject()
        {

            try
            {
                if (PiperunManager.Singleton.IsDrawableObject(this, PiperunManager.Singleton.CurrentPipe))
                {
                    Coordinate moveToGridPoint = Snapgrid.Singleton.MousePosition(StartPosition);

                    DrawingFigure = CreateFigure(moveToGridPoint);
                    DrawPointRadius();
                    DrawReferences();

                    if (DrawingFigure != null)
                    {
                        PaintObject();

                        // let figure come on Grid Snap. Because the remote does not do it (they draw on grid snap)
                        // also moves are done here now.
                        MainWindow.Singleton.grid_SnapGrid.Children.Add(DrawingFigure);

                       UIElement auxControl = AddAuxControl();
                       if (auxControl != null)
                       {
                           MainWindow.Singleton.grid_SnapGrid.Children.Add(auxControl);
                       }
                    }
                }
                else
                {
                    ClearObject();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Mouse.OverrideCursor = Cursors.Arrow;
            }

        }

        public void ClearObject()
        {
            try
            {
                if (Reference != null)
                    MainWindow.Singleton.grid_SnapGrid.Children.Remove(Reference);

                if (PointEllipse != null)
                    MainWindow.Singleton.grid_SnapGrid.Children.Remove(PointEllipse);

                
                if (DrawingFigure != null)
                    MainWindow.Singleton.grid_SnapGrid.Children.Remove(DrawingFigure);

                UIElement auxControl = GetAuxControl();
                if (auxControl != null)
                    MainWindow.Singleton.grid_SnapGrid.Children.Remove(auxControl);
            }
            catch (Exception)
            {
            }
        }

        protected bool IsValueBetween(double x, double start, double end)
        {
            if ((start <= x) && (x <= end))
                return true;
            
            if ((end <= x) && (x <= start))
                return true;

            return false;
        }

        public virtual bool IsWithinRect(Coordinate startPosition, Coordinate endPosition)
        {
            try
            {
                Point worldStart = startPosition.GetCoordinateFromView(true);
                Point worldEnd = endPosition.GetCoordinateFromView(true);

                Point objStart = StartPosition.GetCoordinateFromView(true);

                if ((IsValueBetween(objStart.X, worldStart.X, worldEnd.X) &&
                     (IsValueBetween(objStart.Y, worldStart.Y, worldEnd.Y))))
                {
                    return true;
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

    }
}
