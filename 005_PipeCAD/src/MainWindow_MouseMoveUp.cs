/*
 * Mouse handlers on the MainWindow partial class that track and finish drag operations on the snap
 * grid. They cover moving the current selection, dragging out a selection with a cursor object,
 * and drawing two-point objects from either end or bending a bezier's middle point. Each move
 * handler turns the mouse position into a grid coordinate and snaps it. Most then constrain it
 * with GetXYZPosition against _oldPosition before reshaping _currentlyEditingObject and updating
 * the position text and 3D preview. Each up handler snaps once more, then adds, keeps or removes
 * the object, detaches the handlers it was paired with and resets the UI. Every handler runs
 * inside a try with an empty catch, so an exception ends it silently with whatever steps had
 * already run.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Ribbon;
using Xceed.Wpf.AvalonDock.Layout;
using PipeCAD.Core;
using PipeCAD.Misc;
using PipeCAD.Languages;
using PipeCAD.Drawings;
using PipeCAD.CadObjects;
using System.Runtime.CompilerServices;

namespace PipeCAD
{
    public partial class MainWindow : RibbonWindow
    {
        #region Mouse events
        //------------------ Mouse Events -------------------

        private void grid_SnapGrid_SelectedObject_MouseUp(object sender, MouseEventArgs e)
        {
            // An exception anywhere below skips the unsubscribing at the end, so the move and up
            // handlers stay attached after a failure.
            try
            {
                // Finishes a drag of the current selection by validating detectors, endcaps and
                // holes and applying any offset an object reports.
                var selectedObjects = Pipecad.Singleton.ObjectsDatabase.GetSelectedObjects();

              
                
                // Holes travel with their pipe: every hole on each selected pipe is marked
                // selected so it joins the moved set.
                foreach (CadObject selected in selectedObjects)
                {

                    if (selected is PipeObject)
                    {
                        foreach (HoleObject holeObject in Core.Pipecad.Singleton.ObjectsDatabase.GetHolesOnPipe((PipeObject)selected))
                        {
                            holeObject.IsSelected = true;
                        }
                    }
                }

                // Fetched again so the list now includes the holes selected in the loop above.
                selectedObjects = Pipecad.Singleton.ObjectsDatabase.GetSelectedObjects();

                // offset stays null unless a two-point object or a detector returns one from
                // ShouldItMove. The first non-null offset ends the scan and is then applied to the
                // whole selection in the next loop.
                Coordinate offset = null;
                foreach (CadObject x in selectedObjects)
                {
                    if (x is Cad2ptObject)
                    {
                        offset = ((Cad2ptObject)x).ShouldItMove();
                        if (offset != null)
                            break;
                    }
                    else if (x is DetectorObject)
                    {
                        //check new coordinate
                        DetectorObject singleDetector = x as DetectorObject;
                        // A detector is checked at its dropped start position. Detectors that come
                        // earlier in the list than any object that reported an offset are checked
                        // before anything is applied.
                        ErrorMsg.ErrorType error = singleDetector.CheckNewCoordinate(singleDetector.StartPosition);
                        if (error != ErrorMsg.ErrorType.ERR_NOERROR)
                        {
                            ErrorMsg.ShowError(error, MessageBoxImage.Hand);
                            // On rejection, the delta between the detector's current start and
                            // _detectorOldPosition moves the entire selection back, not only the
                            // detector.
                            Coordinate delta = x.StartPosition.GetDelta(_detectorOldPosition);
                            Pipecad.Singleton.ObjectsDatabase.MoveSelectedObjects(delta);
                            // This early return skips the common cleanup at the end, so the move
                            // and up handlers must be detached here as well.
                            grid_SnapGrid.MouseMove -= new MouseEventHandler(grid_SnapGrid_SelectedObject_MouseMove);
                            grid_MainGrid.MouseUp -= new MouseButtonEventHandler(grid_SnapGrid_SelectedObject_MouseUp);
                            Populate3D.Singleton.RefreshDrawing();
                            return;
                        }

                        // The occupancy check only runs within the floor that PiperunManager
                        // returns for its current pipe. With no floor found, the check is skipped.
                        TreeViewItem floor = PiperunManager.GetFloor(PiperunManager.Singleton.CurrentPipe);
                        if (floor != null)
                        {
                            // The detector itself is passed along with its position and floor when
                            // asking whether a detector already sits at that coordinate.
                            if (Core.Pipecad.Singleton.ObjectsDatabase.IsDetectorInCoordinate(singleDetector.StartPosition, floor, singleDetector))
                            {

                                ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_DETECTORINPLACE, MessageBoxImage.Hand);
                                
                                Coordinate delta = x.StartPosition.GetDelta(_detectorOldPosition);
                                Pipecad.Singleton.ObjectsDatabase.MoveSelectedObjects(delta);
                                grid_SnapGrid.MouseMove -= new MouseEventHandler(grid_SnapGrid_SelectedObject_MouseMove);
                                grid_MainGrid.MouseUp -= new MouseButtonEventHandler(grid_SnapGrid_SelectedObject_MouseUp);

                                Populate3D.Singleton.RefreshDrawing();
                                return;
                            }




                        }

                        // Detectors that pass both checks can still report an offset, which is
                        // treated the same as a two-point object's offset.
                        offset = ((DetectorObject)x).ShouldItMove();
                        if (offset != null)
                            break;
                    }
                }

                // Second pass: with an offset, every selected object is shifted by it; without
                // one, each two-point object runs its own MoveAlong3D.
                foreach (CadObject x in selectedObjects)
                {
                    if (offset != null)
                    {
                        // Example: offset (1,0,0) moves a start at (2,3,0) to (3,3,0). A two-point
                        // end and a bezier middle point get the same shift, so each shape keeps
                        // its form.
                        x.StartPosition = new Coordinate(x.StartPosition.X + offset.X, x.StartPosition.Y + offset.Y, x.StartPosition.Z + offset.Z);
                        if (x is Cad2ptObject)
                        {
                            ((Cad2ptObject)x).EndPosition = new Coordinate(((Cad2ptObject)x).EndPosition.X + offset.X, ((Cad2ptObject)x).EndPosition.Y + offset.Y, ((Cad2ptObject)x).EndPosition.Z + offset.Z);
                        }
                        if (x is BezierObject)
                        {
                            ((BezierObject)x).MiddlePoint = new Coordinate(((BezierObject)x).MiddlePoint.X + offset.X, ((BezierObject)x).MiddlePoint.Y + offset.Y, ((BezierObject)x).MiddlePoint.Z + offset.Z);
                        }

                    }
                    else if (x is Cad2ptObject)
                    {
                        ((Cad2ptObject)x).MoveAlong3D();
                        // Drawing objects trigger a redraw of all objects after MoveAlong3D, with
                        // false passed to RedrawAllObjects.
                        if (x is DrawingObject)
                        {
                            Pipecad.Singleton.RedrawAllObjects(false);
                        }
                    }

                    // IsSelected is saved before CheckNumOfEndcaps(true) and written back after it
                    // passes, so the endcap keeps the selection state it had.
                    if (x is EndcapObject)
                    {
                        bool selectedState = x.IsSelected;
                        ErrorMsg.ErrorType error = ((EndcapObject)x).CheckNumOfEndcaps(true);
                        if (error != ErrorMsg.ErrorType.ERR_NOERROR)
                        {
                            ErrorMsg.ShowError(error, MessageBoxImage.Hand);
                            // A failing endcap is removed rather than moved back. The remaining
                            // selected objects are not processed.
                            Pipecad.Singleton.RemoveObject(x);
                            grid_SnapGrid.MouseMove -= new MouseEventHandler(grid_SnapGrid_SelectedObject_MouseMove);
                            grid_MainGrid.MouseUp -= new MouseButtonEventHandler(grid_SnapGrid_SelectedObject_MouseUp);
                            this.MouseLeave -= new MouseEventHandler(grid_SnapGrid_SelectedObject_MouseUp);
                            Populate3D.Singleton.RefreshDrawing();
                            return;
                        }
                        x.IsSelected = selectedState;
                    }
                    // Once a pipe has been handled, each of its holes is checked at its own
                    // position and layer. Failing holes are removed one by one while the loop goes
                    // on.
                    if (x is PipeObject)
                    {
                        PipeObject tempPipe = (PipeObject)x;
                        List<HoleObject> tempHoleList = Pipecad.Singleton.ObjectsDatabase.GetHolesOnPipe(tempPipe);
                        foreach (HoleObject hole in tempHoleList)
                        {
                            ErrorMsg.ErrorType error = hole.CheckNewCoordinate(hole.StartPosition, hole.Layer);
                            if (error != ErrorMsg.ErrorType.ERR_NOERROR)
                            {
                                ErrorMsg.ShowError(error, MessageBoxImage.Hand);
                                Pipecad.Singleton.RemoveObject(hole);
                            }
                        }
                    }
                }
               
                // Normal completion detaches the move and up handlers that this drag used.
                grid_SnapGrid.MouseMove -= new MouseEventHandler(grid_SnapGrid_SelectedObject_MouseMove);
                grid_MainGrid.MouseUp -= new MouseButtonEventHandler(grid_SnapGrid_SelectedObject_MouseUp);
                this.MouseLeave -= new MouseEventHandler(grid_SnapGrid_SelectedObject_MouseUp);
                // Every finishing handler here calls DisplayReferences with no points and both
                // flags false, unlike the calls made during drags.
                DisplayReferences(null, null, false, false);
                // The selection may have changed, so the copy and paste buttons are brought up to
                // date.
                ManageCopyPasteButtons();
            }
            catch
            {
            }
        }

        /// <summary>
        /// During a selection drag, the snapped mouse point becomes the cursor object's end while
        /// its start stays fixed. No GetXYZPosition constraint is applied here.
        /// </summary>
        private void grid_SnapGrid_CursorObject_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                Coordinate mousePos = Snapgrid.Singleton.GetCoordinateFromMouse(Mouse.GetPosition(grid_SnapGrid));
                // Each move also hands Zoomer the mouse position relative to the scroll bar area.
                Zoomer.Singleton.ScrollOffset(Mouse.GetPosition(scrollBar_gridScroll));
                Coordinate point = Snapgrid.Singleton.GetNearestPosition(mousePos);
                ((CursorObject)_currentlyEditingObject).MoveEndPosition(point);
            }
            catch
            {
            }            
        }

        /// <summary>
        /// On release, the cursor object's end is snapped a last time and the handlers are
        /// detached. Objects inside it are selected before the cursor object is cleared.
        /// </summary>
        private void grid_SnapGrid_CursorObject_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                Coordinate mousePos = Snapgrid.Singleton.GetCoordinateFromMouse(Mouse.GetPosition(grid_SnapGrid));
                Coordinate point = Snapgrid.Singleton.GetNearestPosition(mousePos);
                ((CursorObject)_currentlyEditingObject).MoveEndPosition(point);
                grid_SnapGrid.MouseMove -= new MouseEventHandler(grid_SnapGrid_CursorObject_MouseMove);
                grid_MainGrid.MouseUp -= new MouseButtonEventHandler(grid_SnapGrid_CursorObject_MouseUp);
                this.MouseLeave -= new MouseEventHandler(grid_SnapGrid_CursorObject_MouseUp);

                ((CursorObject)_currentlyEditingObject).SelectObjectsInSelection();
                ((CursorObject)_currentlyEditingObject).ClearObject();
                ManageCopyPasteButtons();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Drags the end of a two-point object being drawn. GetXYZPosition constrains the snapped
        /// point relative to _oldPosition, with its flag set only for pipes.
        /// </summary>
        private void grid_SnapGrid_Cad2ptObject_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (_currentlyEditingObject == null)
                    return;
                Coordinate mousePos = Snapgrid.Singleton.GetCoordinateFromMouse(Mouse.GetPosition(grid_SnapGrid));
                Zoomer.Singleton.ScrollOffset(Mouse.GetPosition(scrollBar_gridScroll));
                Coordinate snappedPos = Snapgrid.Singleton.GetNearestPosition(mousePos);
                Coordinate point = Snapgrid.Singleton.GetXYZPosition(_oldPosition, snappedPos, _currentlyEditingObject is PipeObject);
                // A null constrained point means there is no valid position for this mouse
                // location, so the event is ignored and the object keeps its last shape.
                if (point == null)
                    return;
                // Shows the constrained point. For drawings and labels it is overwritten below
                // with the unconstrained snapped point.
                text_Position.Text = point.X + ":" + point.Y + ":" + point.Z;

                // drag object
                if (_currentlyEditingObject is OutlineObject || _currentlyEditingObject is BezierObject || _currentlyEditingObject is PipeObject)
                {
                    ((Cad2ptObject)_currentlyEditingObject).MoveEndPosition(point);
                    // Length uses two decimals with translated words: a length of 3.456 shows as
                    // "Length: 3.46 m" under the default strings.
                    text_2ptLength.Visibility = Visibility.Visible;
                    text_2ptLength.Text = Translator.GetString("COMMON_LENGTH", "Length") + ": " + string.Format("{0:N2}", ((Cad2ptObject)_currentlyEditingObject).Length) + " " + Translator.GetString("COMMON_METRES", "m");
                    // For these types the 3D preview receives null first and then the object again
                    // at the end of the handler.
                    Populate3D.Singleton.EditCadObject(null);
                    DisplayReferences(_currentlyEditingObject.StartPosition, point, false, true);
                }
                else if (_currentlyEditingObject is DrawingObject || _currentlyEditingObject is LabelObject)
                {
                    text_Position.Text = snappedPos.X + ":" + snappedPos.Y + ":" + snappedPos.Z;
                    ((Cad2ptObject)_currentlyEditingObject).MoveEndPosition(snappedPos);
                    Pipecad.Singleton.RedrawAllObjects(false);
                }

                Populate3D.Singleton.EditCadObject(_currentlyEditingObject);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Moves a bezier's middle point to the constrained position, with the flag fixed to false.
        /// Other object types only refresh the 3D preview.
        /// </summary>
        private void grid_SnapGrid_Cad3ptObject_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (_currentlyEditingObject == null)
                    return;
                Coordinate mousePos = Snapgrid.Singleton.GetCoordinateFromMouse(Mouse.GetPosition(grid_SnapGrid));
                Zoomer.Singleton.ScrollOffset(Mouse.GetPosition(scrollBar_gridScroll));
                Coordinate snappedPos = Snapgrid.Singleton.GetNearestPosition(mousePos);
                Coordinate point = Snapgrid.Singleton.GetXYZPosition(_oldPosition, snappedPos, false);
                text_Position.Text = snappedPos.X + ":" + snappedPos.Y + ":" + snappedPos.Z;
                if (_currentlyEditingObject is BezierObject)
                    ((BezierObject)_currentlyEditingObject).MoveMiddlePosition(point);
                
                Populate3D.Singleton.EditCadObject(_currentlyEditingObject);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Mirror of the two-point move handler that drags the start instead of the end. Reference
        /// display therefore runs from the moving point to the fixed end.
        /// </summary>
        private void grid_SnapGrid_ReversedCad2ptObject_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (_currentlyEditingObject == null)
                    return;
                Coordinate mousePos = Snapgrid.Singleton.GetCoordinateFromMouse(Mouse.GetPosition(grid_SnapGrid));
                Zoomer.Singleton.ScrollOffset(Mouse.GetPosition(scrollBar_gridScroll));
                Coordinate snappedPos = Snapgrid.Singleton.GetNearestPosition(mousePos);
                Coordinate point = Snapgrid.Singleton.GetXYZPosition(_oldPosition, snappedPos, _currentlyEditingObject is PipeObject);
                if (point == null)
                    return;
                text_Position.Text = point.X + ":" + point.Y + ":" + point.Z;

                // drag object
                if (_currentlyEditingObject is OutlineObject || _currentlyEditingObject is PipeObject || _currentlyEditingObject is BezierObject)
                {
                    ((Cad2ptObject)_currentlyEditingObject).MoveStartPosition(point);
                    text_2ptLength.Visibility = Visibility.Visible;
                    text_2ptLength.Text = Translator.GetString("COMMON_LENGTH", "Length") + ": " + string.Format("{0:N2}", ((Cad2ptObject)_currentlyEditingObject).Length) + " " + Translator.GetString("COMMON_METRES", "m");
                    Populate3D.Singleton.EditCadObject(null);
                    DisplayReferences(point, ((Cad2ptObject)_currentlyEditingObject).EndPosition, false, true);
                }
                else if (_currentlyEditingObject is DrawingObject || _currentlyEditingObject is LabelObject)
                {
                    text_Position.Text = snappedPos.X + ":" + snappedPos.Y + ":" + snappedPos.Z;
                    ((Cad2ptObject)_currentlyEditingObject).MoveStartPosition(snappedPos);
                    Pipecad.Singleton.RedrawAllObjects(false);
                }

                Populate3D.Singleton.EditCadObject(_currentlyEditingObject);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Commits a bezier's middle point on release and ends the three-point drag. Any other
        /// object type returns before doing anything.
        /// </summary>
        private void grid_SnapGrid_Cad3ptObject_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                if (_currentlyEditingObject == null || !(_currentlyEditingObject is BezierObject))
                    return;
                Point canvasPos = Mouse.GetPosition(grid_SnapGrid);
                // The cursor is clamped to the grid's width and height, so a release past the
                // right or bottom edge maps onto that edge. For example, X 950 on an 800-wide grid
                // becomes 800. Negative positions are not clamped.
                if (canvasPos.X > grid_SnapGrid.Width)
                    canvasPos.X = grid_SnapGrid.Width;
                if (canvasPos.Y > grid_SnapGrid.Height)
                    canvasPos.Y = grid_SnapGrid.Height;

                Coordinate mousePos = Snapgrid.Singleton.GetCoordinateFromMouse(canvasPos);
                Coordinate snappedPos = Snapgrid.Singleton.GetNearestPosition(mousePos);
                Coordinate point = Snapgrid.Singleton.GetXYZPosition(_oldPosition, snappedPos, false);
                ((BezierObject)_currentlyEditingObject).MoveMiddlePosition(point);
                // Only a bezier not yet in the database gets an undo step and is added. An
                // existing one just takes its new middle point.
                if (!Pipecad.Singleton.ObjectsDatabase.IsObjectInDatabase(_currentlyEditingObject))
                {
                    //undo things
                    Undoer.undoer.ManageUndo(false);
                    Pipecad.Singleton.AddObject(_currentlyEditingObject);
                }
                // The editing object is cleared before the handlers are detached and the selected
                // type is set to bezier.
                _currentlyEditingObject = null;
                grid_SnapGrid.MouseMove -= new MouseEventHandler(grid_SnapGrid_Cad3ptObject_MouseMove);
                grid_MainGrid.MouseUp -= new MouseButtonEventHandler(grid_SnapGrid_Cad3ptObject_MouseUp);
                this.MouseLeave -= new MouseEventHandler(grid_SnapGrid_Cad3ptObject_MouseUp);
                text_2ptLength.Visibility = Visibility.Hidden;
                DisplayReferences(null, null, false, false);
                Pipecad.Singleton.ObjectsDatabase.DeselectAllItems();
                ManageCopyPasteButtons();
                IsSelectedType = ObjectType.BEZIER_OBJECT_TYPE;
                Populate3D.Singleton.EditCadObject(_currentlyEditingObject);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Commits the end of a two-point object on release: it is added, kept or removed depending
        /// on its type and final length.
        /// </summary>
        private void grid_SnapGrid_Cad2ptObject_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                if (_currentlyEditingObject == null)
                    return;
                Point canvasPos = Mouse.GetPosition(grid_SnapGrid);
                if (canvasPos.X > grid_SnapGrid.Width)
                    canvasPos.X = grid_SnapGrid.Width;
                if (canvasPos.Y > grid_SnapGrid.Height)
                    canvasPos.Y = grid_SnapGrid.Height;

                Coordinate mousePos = Snapgrid.Singleton.GetCoordinateFromMouse(canvasPos);
                Coordinate snappedPos = Snapgrid.Singleton.GetNearestPosition(mousePos);
                Coordinate point = Snapgrid.Singleton.GetXYZPosition(_oldPosition, snappedPos, _currentlyEditingObject is PipeObject);
                Cad2ptObject co = (Cad2ptObject)_currentlyEditingObject;
                // A null constrained point falls back to the current end, so the object keeps the
                // end it had during the last move.
                if (point == null)
                    point = co.EndPosition;
                // The undo step is recorded before any of the changes below, whichever branch is
                // taken.
                Undoer.undoer.ManageUndo(false);    // wheter query user for deleting item behind is handled inside this function
                if (_currentlyEditingObject is LabelObject || _currentlyEditingObject is DrawingObject)
                {
                    // A label or drawing whose start equals the release point has zero size and is
                    // removed.
                    if (co.StartPosition.AreCoordinatesEqual(point))
                        Pipecad.Singleton.RemoveObject(co);
                }
                else
                {
                    co.MoveEndPosition(point);
                    // MoveAlong3D runs after the final end move and before the length check, so
                    // the check sees the adjusted object.
                    co.MoveAlong3D();
                    // A zero-length object is discarded. For a pipe, its holes are first taken out
                    // directly through the database, then the pipe goes through Pipecad.
                    if (co.Length == 0)
                    {
                        if (co is PipeObject)
                        {
                            List<HoleObject> holelist = Pipecad.Singleton.ObjectsDatabase.GetHolesOnPipe((PipeObject)_currentlyEditingObject);
                            foreach (HoleObject hole in holelist)
                            {
                                Pipecad.Singleton.ObjectsDatabase.Remove(hole);
                            }
                        }
                        Pipecad.Singleton.RemoveObject(co);
                        Populate3D.Singleton.RefreshDrawing();
                    }
                    else
                    {
                        // A new object with a nonzero length is added once. An object already in
                        // the database is only reshaped.
                        if (!Pipecad.Singleton.ObjectsDatabase.IsObjectInDatabase(co))
                        {
                            Pipecad.Singleton.AddObject(co);
                            Populate3D.Singleton.RefreshDrawing();
                        }

                    }

                    // After a pipe changes, each hole is looked up by position and layer. It is
                    // removed if no pipe is there, or re-parented to the pipe found, which may be
                    // a different one.
                    if (co is PipeObject)
                    {
                        PipeObject pipe = (PipeObject)co;
                        PipecadObjectDatabase db = Pipecad.Singleton.ObjectsDatabase;
                        List<HoleObject> holes = db.GetHolesOnPipe(pipe);

                        if (holes != null)
                            foreach (HoleObject holeObject in holes)
                            {
                                PipeObject parent = db.GetPipeOnPos(holeObject.StartPosition, holeObject.Layer, false);
                                if (parent == null)
                                    Pipecad.Singleton.RemoveObject(holeObject);
                                else
                                    holeObject.ParentPipe = parent;
                            }
                    }
                }
                // Detaches the three handlers for this drag, hides the length text and clears the
                // selection.
                grid_SnapGrid.MouseMove -= new MouseEventHandler(grid_SnapGrid_Cad2ptObject_MouseMove);
                grid_MainGrid.MouseUp -= new MouseButtonEventHandler(grid_SnapGrid_Cad2ptObject_MouseUp);
                this.MouseLeave -= new MouseEventHandler(grid_SnapGrid_Cad2ptObject_MouseUp);
                text_2ptLength.Visibility = Visibility.Hidden;
                Pipecad.Singleton.ObjectsDatabase.DeselectAllItems();
                Populate3D.Singleton.EditCadObject(_currentlyEditingObject);
                DisplayReferences(null, null, false, false);
                ManageCopyPasteButtons();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Mirror of the end release that commits the start. A null constrained point leaves the
        /// start where it is, and a bezier's start is never moved here.
        /// </summary>
        private void grid_SnapGrid_ReversedCad2ptObject_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                Point canvasPos = Mouse.GetPosition(grid_SnapGrid);
                if (canvasPos.X > grid_SnapGrid.Width)
                    canvasPos.X = grid_SnapGrid.Width;
                if (canvasPos.Y > grid_SnapGrid.Height)
                    canvasPos.Y = grid_SnapGrid.Height;

                Coordinate mousePos = Snapgrid.Singleton.GetCoordinateFromMouse(canvasPos);
                Coordinate snappedPos = Snapgrid.Singleton.GetNearestPosition(mousePos);
                Coordinate point = Snapgrid.Singleton.GetXYZPosition(_oldPosition, snappedPos, _currentlyEditingObject is PipeObject);
                Cad2ptObject co = (Cad2ptObject)_currentlyEditingObject;
                // The undo step comes before any change, as in the end-release handler.
                Undoer.undoer.ManageUndo(false);    // wheter query user for deleting item behind is handled inside this function
                if (_currentlyEditingObject is LabelObject || _currentlyEditingObject is DrawingObject)
                {
                    // A label or drawing whose end equals the release point has zero size and is
                    // removed.
                    if (co.EndPosition.AreCoordinatesEqual(point))
                        Pipecad.Singleton.RemoveObject(co);
                }
                else
                {
                    if (!(co is BezierObject))
                    {
                        if (point != null)
                        {
                            co.MoveStartPosition(point);
                        }
                    }
                    // Unlike the end release, there is no MoveAlong3D here, no 3D refresh, and no
                    // re-parenting of holes after the length check.
                    if (co.Length == 0)
                    {
                        if (co is PipeObject)
                        {
                            List<HoleObject> holelist = Pipecad.Singleton.ObjectsDatabase.GetHolesOnPipe((PipeObject)_currentlyEditingObject);
                            foreach (HoleObject hole in holelist)
                            {
                                Pipecad.Singleton.ObjectsDatabase.Remove(hole);
                            }
                        }
                        Pipecad.Singleton.RemoveObject(co);
                    }
                    else
                    {
                        if (!Pipecad.Singleton.ObjectsDatabase.IsObjectInDatabase(co))
                            Pipecad.Singleton.AddObject(co);

                    }
                }
                // Cleanup matches the end-release handler, with the copy and paste buttons updated
                // before the references are cleared.
                grid_SnapGrid.MouseMove -= new MouseEventHandler(grid_SnapGrid_ReversedCad2ptObject_MouseMove);
                grid_MainGrid.MouseUp -= new MouseButtonEventHandler(grid_SnapGrid_ReversedCad2ptObject_MouseUp);
                this.MouseLeave -= new MouseEventHandler(grid_SnapGrid_ReversedCad2ptObject_MouseUp);
                text_2ptLength.Visibility = Visibility.Hidden;
                Pipecad.Singleton.ObjectsDatabase.DeselectAllItems();
                Populate3D.Singleton.EditCadObject(_currentlyEditingObject);
                ManageCopyPasteButtons();
                DisplayReferences(null, null, false, false);
            }
            catch
            {
            }
        }

        #endregion
    }

}
