/*
 * Handles mouse input on the snap grid to place CAD objects and to draw or reshape labels. A click
 * snaps the mouse point to the grid and then branches on IsSelectedType. Pipe-mounted items are
 * checked against the pipe under the point on the current pipe run, and floor items against
 * per-floor or database-wide counts. Each accepted object is drawn, added to Pipecad.Singleton and
 * opened in the Populate3D editor. Label and reference drags run as a press, move and release
 * chain: the press handler attaches MouseMove and MouseUp handlers and sets
 * _currentlyEditingObject, the move handlers change that object, and the release handlers finish
 * the edit and detach themselves. Every handler wraps its work in a try whose catch does not
 * rethrow.
 */
using System;
using System.Windows;
using System.Windows.Input;
using PipeCAD.CadObjects;
using PipeCAD.Core;
using PipeCAD.Dialogs;
using PipeCAD.Drawings;
using PipeCAD.Languages;
using PipeCAD.Misc;
using Point=System.Windows.Point;

namespace PipeCAD
{
	public partial class MainWindow
    {
        #region "Editor"

        /// <summary>
        /// Places one object of the kind held in IsSelectedType at the clicked, snapped point. When
        /// a placement rule fails, a case shows an error and returns early, so nothing is drawn or
        /// added and the closing refresh calls are skipped.
        /// </summary>
        private void grid_SnapGrid_CadObject_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                // DisplayReferences is called with the same arguments here and again after a
                // placement completes.
                DisplayReferences(null, null, false, false);

                // The raw mouse position becomes a model coordinate, is snapped to the nearest
                // grid point, and is then passed through MouseMoveXYZPosition. Every case places
                // at positionOut; nearestPos is used afterwards only in the detector comparison.
                Coordinate coordinate = Snapgrid.Singleton.GetCoordinateFromMouse(Mouse.GetPosition(grid_SnapGrid));
                Coordinate nearestPos = Snapgrid.Singleton.GetNearestPosition(coordinate);
                Coordinate positionOut = Snapgrid.Singleton.MouseMoveXYZPosition(nearestPos);
                // This runs before the switch, so the undo state is taken before any object is
                // added, even when a check below later rejects the click.
                Undoer.undoer.ManageUndo(false);

                CadObjects.PipeObject pipeObject;

                // There is no default case, so a type not listed here places nothing and goes
                // straight to the button refresh.
                switch (IsSelectedType)
                {
                    case ObjectType.DETECTOR_OBJECT_TYPE:

                        // The detector point is adjusted only in the 3D view, and only when
                        // MouseMoveXYZPosition returned the snapped point unchanged.
                        if (PiperunManager.Singleton.CurrentView == Core.Common.View.THREED_VIEW)
                        {
                            // forcing to align position with detector central pipe
                            if (positionOut.AreEqual(nearestPos))
                            {
                                positionOut = Snapgrid.Singleton.GetDetectorPosition(positionOut);
                            }
                        }
                        // Unlike the other cases, no count check or pipe lookup comes before this
                        // call; the detector it returns is the one handed to the editor.
                        DetectorObject selectedDetector = AddDetector(positionOut);
                        // User editor
                        Populate3D.Singleton.EditCadObject(selectedDetector);
                        break;

                    case ObjectType.ENDCAP_OBJECT_TYPE:
                        // An endcap must lie on a pipe of the current pipe run; a click off every
                        // pipe gives the hole-position error.
                        pipeObject = Pipecad.Singleton.ObjectsDatabase.GetPipeOnPos(positionOut, PiperunManager.Singleton.CurrentPipe, false);
                        if (pipeObject == null)
                        {
                            ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_BADHOLEPOSITION, MessageBoxImage.Hand);
                            return;
                        }

                        // A pipe whose layer Tag is negative is refused with the same error in
                        // every pipe-mounted case. The cast throws if Tag is null or not an int,
                        // and the empty catch then ends the click silently.
                        if ((int)pipeObject.Layer.Tag < 0)
                        {
                            ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_EXHAUST, MessageBoxImage.Hand);
                            return;
                        }
                        EndcapObject endcapNew = new EndcapObject(positionOut, pipeObject);

                        // The count is read for the new endcap before it is added to the database.
                        // A positive result gives the max-endcaps error and a negative one gives
                        // the position error; only zero lets placement continue.
                        int numberOfEndcap = Pipecad.Singleton.ObjectsDatabase.GetNumOfEndcaps(endcapNew, false);

                        if (numberOfEndcap > 0)
                        {
                            ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_MAXENDCAPS, MessageBoxImage.Hand);
                            return;
                        }

                        if (numberOfEndcap < 0)
                        {
                            ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_ENDCAPPOSITION, MessageBoxImage.Hand);
                            return;
                        }

                        // This caps the endcaps on the current pipe run. With 10 present the check
                        // passes; once 11 are counted, every further click is refused.
                        if (Pipecad.Singleton.ObjectsDatabase.GetTotalNumOfEndcaps(PiperunManager.Singleton.CurrentPipe) >= 11)
                        {
                            ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_MAXTOTALENDCAPS, MessageBoxImage.Hand);
                            return;
                        }

                        ErrorMsg.ErrorType positionError = endcapNew.CheckNewCoordinate(positionOut, PiperunManager.Singleton.CurrentPipe);

                        if (positionError != ErrorMsg.ErrorType.ERR_NOERROR)
                        {
                            ErrorMsg.ShowError(positionError, MessageBoxImage.Hand);
                            return;
                        }

                        // Unlike holes and capillaries, reaching the detector's hole count does
                        // not block an endcap. The user is told, HoleSize is set to 0, and the
                        // endcap is still placed. When no detector exists, no hole limit applies.
                        DetectorObject detector4 = Pipecad.Singleton.ObjectsDatabase.GetDetector();
                        if (detector4 != null && Pipecad.Singleton.ObjectsDatabase.GetNumOfHoles(PiperunManager.Singleton.CurrentPipe) >= detector4.GetNumberOfHoles(0))
                        {
                            ErrorMsg.ShowInfo(ErrorMsg.ErrorType.ERR_CADOBJECT_ENDCAP_WITH_MAX_HOLES);
                            endcapNew.HoleSize=0;
                        }

                        // Each created object is drawn before it is added to the database, and
                        // only then opened in the editor; every branch uses this order.
                        endcapNew.DrawObject();
                        Pipecad.Singleton.AddObject(endcapNew);
                        // User editor
                        Populate3D.Singleton.EditCadObject(endcapNew);
                        break;

                    case ObjectType.HOLE_OBJECT_TYPE:
                        // Holes get the same pipe lookup and Tag check as endcaps, but they have
                        // no per-position or total endcap count.
                        pipeObject = Pipecad.Singleton.ObjectsDatabase.GetPipeOnPos(positionOut, PiperunManager.Singleton.CurrentPipe, false);

                        if (pipeObject == null)
                        {
                            ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_BADHOLEPOSITION, MessageBoxImage.Hand);
                            return;
                        }

                        if ((int)pipeObject.Layer.Tag < 0)
                        {
                            ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_EXHAUST, MessageBoxImage.Hand);
                            return;
                        }
                        HoleObject holeNew = new HoleObject(positionOut, pipeObject);
                        ErrorMsg.ErrorType errorType = holeNew.CheckNewCoordinate(positionOut, PiperunManager.Singleton.CurrentPipe);
                        if (errorType != ErrorMsg.ErrorType.ERR_NOERROR)
                        {
                            ErrorMsg.ShowError(errorType, MessageBoxImage.Hand);
                            return;
                        }

                        // The holes on the current pipe are compared with
                        // detector.GetNumberOfHoles(0), and reaching that number refuses the hole.
                        // For example, if the detector returns 8, a click with 8 holes present is
                        // rejected, while a click with 7 passes.
                        DetectorObject detector3 = Pipecad.Singleton.ObjectsDatabase.GetDetector();
                        if (detector3 != null && Pipecad.Singleton.ObjectsDatabase.GetNumOfHoles(PiperunManager.Singleton.CurrentPipe) >= detector3.GetNumberOfHoles(0))
                        {
                            ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_MAXHOLES, MessageBoxImage.Hand);
                            return;
                        }

                        holeNew.DrawObject();
                        Pipecad.Singleton.AddObject(holeNew);
                        // User editor
                        Populate3D.Singleton.EditCadObject(holeNew);
                        break;

                    case ObjectType.CAPILLARY_OBJECT_TYPE:
                        // Capillaries go through the same checks as holes and are limited by the
                        // same GetNumOfHoles count; only the error shown at the limit differs.
                        pipeObject = Pipecad.Singleton.ObjectsDatabase.GetPipeOnPos(positionOut, PiperunManager.Singleton.CurrentPipe, false);

                        if (pipeObject == null)
                        {
                            ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_BADHOLEPOSITION, MessageBoxImage.Hand);
                            return;
                        }

                        if ((int)pipeObject.Layer.Tag < 0)
                        {
                            ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_EXHAUST, MessageBoxImage.Hand);
                            return;
                        }

                        CapillaryObject capillaryNew = new CapillaryObject(positionOut, pipeObject);
                        ErrorMsg.ErrorType capillaryErrorType = capillaryNew.CheckNewCoordinate(positionOut, PiperunManager.Singleton.CurrentPipe);
                        if (capillaryErrorType != ErrorMsg.ErrorType.ERR_NOERROR)
                        {
                            ErrorMsg.ShowError(capillaryErrorType, MessageBoxImage.Hand);
                            return;
                        }

                        DetectorObject detector5 = Pipecad.Singleton.ObjectsDatabase.GetDetector();
                        if (detector5 != null && Pipecad.Singleton.ObjectsDatabase.GetNumOfHoles(PiperunManager.Singleton.CurrentPipe) >= detector5.GetNumberOfHoles(0))
                        {
                            ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_MAXCAPILLARIES, MessageBoxImage.Hand);
                            return;
                        }

                        capillaryNew.DrawObject();
                        Pipecad.Singleton.AddObject(capillaryNew);

                        // User editor
                        Populate3D.Singleton.EditCadObject(capillaryNew);
                        break;

                    case ObjectType.HEATERBOX_OBJECT_TYPE:
                        // The limit of one heater box per pipe run is checked before the pipe
                        // lookup, so a second box is refused wherever it is clicked. Heater boxes
                        // share the max-ancillaries error with external filters.
                        if (Pipecad.Singleton.ObjectsDatabase.GetNumberOfHeaterBoxes(PiperunManager.Singleton.CurrentPipe) >= 1)
                        {
                            ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_MAXANCILLARYS, MessageBoxImage.Hand);
                            return;
                        }

                        // Ancillaries that miss a pipe get the ancillary-position error rather
                        // than the hole-position one.
                        pipeObject = Pipecad.Singleton.ObjectsDatabase.GetPipeOnPos(positionOut, PiperunManager.Singleton.CurrentPipe, false);

                        if (pipeObject == null)
                        {
                            ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_BADANCILLARYPOSITION, MessageBoxImage.Hand);
                            return;
                        }

                        if ((int)pipeObject.Layer.Tag < 0)
                        {
                            ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_EXHAUST, MessageBoxImage.Hand);
                            return;
                        }

                        HeaterBoxObject heaterBoxNew = new HeaterBoxObject(positionOut, pipeObject);
                        ErrorMsg.ErrorType heaterBoxError = heaterBoxNew.CheckNewCoordinate(positionOut, PiperunManager.Singleton.CurrentPipe);
                        if (heaterBoxError != ErrorMsg.ErrorType.ERR_NOERROR)
                        {
                            ErrorMsg.ShowError(heaterBoxError, MessageBoxImage.Hand);
                            return;
                        }

                        heaterBoxNew.DrawObject();
                        Pipecad.Singleton.AddObject(heaterBoxNew);
                        // User editor
                        Populate3D.Singleton.EditCadObject(heaterBoxNew);
                        break;

                    case ObjectType.CONDENSATIONTRAP_OBJECT_TYPE:
                        // Condensation traps are also limited to one per pipe run, but they have
                        // their own error.
                        if (Pipecad.Singleton.ObjectsDatabase.GetNumberOfCondensationTraps(PiperunManager.Singleton.CurrentPipe) >= 1)
                        {
                            ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_MAXCONDENSATIONTRAPS, MessageBoxImage.Hand);
                            return;
                        }

                        pipeObject = Pipecad.Singleton.ObjectsDatabase.GetPipeOnPos(positionOut, PiperunManager.Singleton.CurrentPipe, false);

                        if (pipeObject == null)
                        {
                            ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_BADANCILLARYPOSITION, MessageBoxImage.Hand);
                            return;
                        }

                        if ((int)pipeObject.Layer.Tag < 0)
                        {
                            ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_EXHAUST, MessageBoxImage.Hand);
                            return;
                        }

                        CondensationTrapObject condensationTrapNew = new CondensationTrapObject(positionOut, pipeObject);
                        ErrorMsg.ErrorType errorType1 = condensationTrapNew.CheckNewCoordinate(positionOut, PiperunManager.Singleton.CurrentPipe);
                        if (errorType1 != ErrorMsg.ErrorType.ERR_NOERROR)
                        {
                            ErrorMsg.ShowError(errorType1, MessageBoxImage.Hand);
                            return;
                        }

                        condensationTrapNew.DrawObject();
                        Pipecad.Singleton.AddObject(condensationTrapNew);
                        // User editor
                        Populate3D.Singleton.EditCadObject(condensationTrapNew);
                        break;

                    case ObjectType.EXTERNALFILTER_OBJECT_TYPE:
                        // External filters are likewise limited to one per pipe run, checked
                        // before the position is examined.
                        if (Pipecad.Singleton.ObjectsDatabase.GetNumberOfExternalFilters(PiperunManager.Singleton.CurrentPipe) >= 1)
                        {
                            ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_MAXANCILLARYS, MessageBoxImage.Hand);
                            return;
                        }

                        pipeObject = Pipecad.Singleton.ObjectsDatabase.GetPipeOnPos(positionOut, PiperunManager.Singleton.CurrentPipe, false);

                        if (pipeObject == null)
                        {
                            ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_BADANCILLARYPOSITION, MessageBoxImage.Hand);
                            return;
                        }

                        if ((int)pipeObject.Layer.Tag < 0)
                        {
                            ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_EXHAUST, MessageBoxImage.Hand);
                            return;
                        }

                        ExternalFilterObject externalFilterNew = new ExternalFilterObject(positionOut, pipeObject);
                        ErrorMsg.ErrorType externalFilterError = externalFilterNew.CheckNewCoordinate(positionOut, PiperunManager.Singleton.CurrentPipe);
                        if (externalFilterError != ErrorMsg.ErrorType.ERR_NOERROR)
                        {
                            ErrorMsg.ShowError(externalFilterError, MessageBoxImage.Hand);
                            return;
                        }

                        externalFilterNew.DrawObject();
                        Pipecad.Singleton.AddObject(externalFilterNew);
                        // User editor
                        Populate3D.Singleton.EditCadObject(externalFilterNew);
                        break;

                    case ObjectType.DISPLAY_OBJECT_TYPE:
                        // Displays, PSUs and batteries are not tied to a pipe. Each kind is
                        // counted across the whole database and capped at _maxNumOfDetectors. With
                        // that value at 4, a click when 4 displays already exist is refused.
                        if (Pipecad.Singleton.ObjectsDatabase.GetNumberOfDisplays() >= _maxNumOfDetectors)
                        {
                            ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_MAXDISPLAYS, MessageBoxImage.Hand);
                            return;
                        }

                        // The display is placed on the floor of the current pipe run, not attached
                        // to a pipe.
                        DisplayObject displayNew = new DisplayObject(positionOut, PiperunManager.GetFloor(PiperunManager.Singleton.CurrentPipe));
                        displayNew.DrawObject();
                        Pipecad.Singleton.AddObject(displayNew);
                        // User editor
                        Populate3D.Singleton.EditCadObject(displayNew);
                        break;

                    case ObjectType.PSU_OBJECT_TYPE:
                        // PSUs follow the display rules and use the same cap.
                        if (Pipecad.Singleton.ObjectsDatabase.GetNumberOfPSUs() >= _maxNumOfDetectors)
                        {
                            ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_MAXPSUS, MessageBoxImage.Hand);
                            return;
                        }

                        PSUObject psuNew = new PSUObject(positionOut, PiperunManager.GetFloor(PiperunManager.Singleton.CurrentPipe));
                        psuNew.DrawObject();
                        Pipecad.Singleton.AddObject(psuNew);
                        // User editor
                        Populate3D.Singleton.EditCadObject(psuNew);
                        break;

                    case ObjectType.BATTERY_OBJECT_TYPE:
                        // Batteries follow the display rules and use the same cap.
                        if (Pipecad.Singleton.ObjectsDatabase.GetNumberOfBatteries() >= _maxNumOfDetectors)
                        {
                            ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_MAXBATTERIES, MessageBoxImage.Hand);
                            return;
                        }

                        BatteriesObject batteriesNew = new BatteriesObject(positionOut, PiperunManager.GetFloor(PiperunManager.Singleton.CurrentPipe));
                        batteriesNew.DrawObject();
                        Pipecad.Singleton.AddObject(batteriesNew);
                        // User editor
                        Populate3D.Singleton.EditCadObject(batteriesNew);
                        break;

                    case ObjectType.BURNER_OBJECT_TYPE:
                        // Burners are counted per floor, so each floor may hold one burner.
                        if (Pipecad.Singleton.ObjectsDatabase.GetNumberOfBurners(PiperunManager.GetFloor(PiperunManager.Singleton.CurrentPipe)) >= 1)
                        {
                            ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_MAXBURNERS, MessageBoxImage.Hand);
                            return;
                        }

                        BurnerObject burnerNew = new BurnerObject(positionOut, PiperunManager.GetFloor(PiperunManager.Singleton.CurrentPipe));
                        burnerNew.DrawObject();
                        Pipecad.Singleton.AddObject(burnerNew);
                        // User editor
                        Populate3D.Singleton.EditCadObject(burnerNew);
                        break;
                }
                // This is reached only when the switch finishes without an early return.
                ManageCopyPasteButtons();
                DisplayReferences(null, null, false, false);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Function to create Cad2ptObject
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void grid_SnapGrid_LabelObject_MouseClick(object sender, MouseEventArgs e)
        {
            // On press, this handler either starts dragging an endpoint of an existing label or
            // begins a new label. Either way it only sets up the drag; the release handlers do the
            // rest.
            try
            {

                Coordinate coordinate = Snapgrid.Singleton.GetCoordinateFromMouse(Mouse.GetPosition(grid_SnapGrid));
                Coordinate nearestPos = Snapgrid.Singleton.GetNearestPosition(coordinate);

                // Existing labels are looked for only when the cursor is something other than the
                // plain arrow; with the arrow, a new label is always started.
                if (Mouse.OverrideCursor != Cursors.Arrow)
                {
                    CadObject cadObject = Pipecad.Singleton.ObjectsDatabase.OnMouseOver(nearestPos, PiperunManager.Singleton.CurrentPipe);
                    if (cadObject is LabelObject)
                    {
                        LabelObject currentLabel = (LabelObject) cadObject;
                        Point currentPoint = nearestPos.GetCoordinateFromView(true);
                        Point point2 = currentLabel.EndPosition.GetCoordinateFromView(true);
                        Point point1 = currentLabel.StartPosition.GetCoordinateFromView(true);
                        // The snapped click and the label's end are compared in view coordinates.
                        // A match on X or on Y is enough, so a click anywhere on the end's
                        // horizontal or vertical line counts. For example, with the end at
                        // (120,40), a click at (120,75) drags the end. The end is tested first, so
                        // it wins when the click lines up with both points.
                        if (currentPoint.Y == point2.Y || currentPoint.X == point2.X)
                        {
                            _currentlyEditingObject = currentLabel;
                            // The move handler is attached to the snap grid and the release
                            // handler to the main grid, so a release outside the snap grid still
                            // ends the drag.
                            grid_SnapGrid.MouseMove += grid_SnapGrid_Cad2ptObject_MouseMove;
                            grid_MainGrid.MouseUp += grid_SnapGrid_Cad2ptObject_MouseUp;
                            // Returning here stops the code below from also starting a new label.
                            return;
                        }
                        // A click lined up with the start uses the reversed handlers, which drag
                        // the start point instead of the end.
                        if (currentPoint.Y == point1.Y || currentPoint.X == point1.X)
                        {
                            _currentlyEditingObject = currentLabel;
                            grid_SnapGrid.MouseMove += grid_SnapGrid_ReversedCad2ptObject_MouseMove;
                            grid_MainGrid.MouseUp += grid_SnapGrid_ReversedCad2ptObject_MouseUp;
                            return;
                        }
                    }   
                }
                // A new label begins with start and end at the same snapped point. It is drawn but
                // not yet in the database; the release handler either adds it or removes it.
                grid_SnapGrid.MouseMove += grid_SnapGrid_LabelObject_MouseMove;
                grid_MainGrid.MouseUp += grid_SnapGrid_LabelObject_MouseUp;
                LabelObject newLabel = new LabelObject(nearestPos, nearestPos, PiperunManager.Singleton.CurrentPipe);
                newLabel.DrawObject();
                _currentlyEditingObject = newLabel;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Function for mouse move event for references
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void grid_SnapGrid_Reference_MouseMove(object sender, MouseEventArgs e)
        {
            // Moves the reference being dragged by the mouse travel since the last event.
            // _initialPoint must hold the previous position when this handler is attached. For
            // example, with _initialPoint at (100,50) and the mouse at (104,47), MoveReference
            // gets (4,-3) and _initialPoint becomes (104,47).
            try
            {
                Point pos = Mouse.GetPosition(grid_SnapGrid);

                _currentlyEditingObject.MoveReference(new Point(pos.X-_initialPoint.X,pos.Y-_initialPoint.Y));
                _initialPoint = pos;
                // The scroll offset is driven by the mouse position relative to the scroll viewer,
                // so dragging near its edge can scroll the view.
                Zoomer.Singleton.ScrollOffset(Mouse.GetPosition(scrollBar_gridScroll));
            }
            catch
            {

            }
        }

        /// <summary>
        /// Function for mouse up event for references
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void grid_SnapGrid_Reference_MouseUp(object sender, MouseEventArgs e)
        {
            // Ends a reference drag by detaching its handlers.
            try
            {
                grid_SnapGrid.MouseMove -= grid_SnapGrid_Reference_MouseMove;
                grid_MainGrid.MouseUp -= grid_SnapGrid_Reference_MouseUp;
                // The same handler may also be attached to the window's MouseLeave, so leaving the
                // window can end the drag too. Removing a handler that was never attached does
                // nothing in C#.
                MouseLeave -= grid_SnapGrid_Reference_MouseUp;
            }
            catch
            {

            }

        }

        /// <summary>
        /// Function for mouse move event for Labels Object
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void grid_SnapGrid_LabelObject_MouseMove(object sender, MouseEventArgs e)
        {
            // While a new label is drawn, only its end follows the snapped mouse; the start stays
            // where the press happened.
            try
            {

                Coordinate coordinate = Snapgrid.Singleton.GetCoordinateFromMouse(Mouse.GetPosition(grid_SnapGrid));
                Zoomer.Singleton.ScrollOffset(Mouse.GetPosition(scrollBar_gridScroll));
                Coordinate nearestPos = Snapgrid.Singleton.GetNearestPosition(coordinate);
                ((LabelObject)_currentlyEditingObject).MoveEndPosition(nearestPos);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Function for mouse up event for Labels Object
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void grid_SnapGrid_LabelObject_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {

                Point coordinates = Mouse.GetPosition(grid_SnapGrid);
                // Positions past the grid's right or bottom edge are capped before snapping. For
                // example, with Width 800, a release at X 850 is treated as X 800.
                if (coordinates.X > grid_SnapGrid.Width)
                {
                    coordinates.X = grid_SnapGrid.Width;
                }
                if (coordinates.Y > grid_SnapGrid.Height)
                {
                    coordinates.Y = grid_SnapGrid.Height;
                }
                Coordinate coordinate = Snapgrid.Singleton.GetCoordinateFromMouse(coordinates);

                Coordinate nearestPos = Snapgrid.Singleton.GetNearestPosition(coordinate);
                LabelObject labelSaved = (LabelObject)_currentlyEditingObject;
                labelSaved.MoveEndPosition(nearestPos);
                // The undo state is taken after the end is moved but before the label is added or
                // removed.
                Undoer.undoer.ManageUndo(false);
                // A label whose end lands on its start, as with a click without a drag, has zero
                // length and is discarded.
                if (nearestPos.AreCoordinatesEqual(labelSaved.StartPosition))
                {
                    Pipecad.Singleton.RemoveObject(labelSaved);
                }
                else
                {
                    // The database check means the label is added only once. On that first add, a
                    // non-modal properties dialog opens and is stored on the label.
                    if (!Pipecad.Singleton.ObjectsDatabase.IsObjectInDatabase(labelSaved))
                    {
                        Pipecad.Singleton.AddObject(labelSaved);
                        LabelProperties dlgLabelProperties = new LabelProperties(labelSaved);
                        dlgLabelProperties.Show();
                        labelSaved.PropertiesDialog = dlgLabelProperties;
                    }
                }

                // Detaching both handlers ends the drag, so later mouse moves no longer change the
                // label.
                grid_SnapGrid.MouseMove -= grid_SnapGrid_LabelObject_MouseMove;
                grid_MainGrid.MouseUp -= grid_SnapGrid_LabelObject_MouseUp;
                // After the label is finished, all items are deselected and the copy and paste
                // buttons are refreshed.
                Pipecad.Singleton.ObjectsDatabase.DeselectAllItems();
                ManageCopyPasteButtons();
            }
            catch
            {
                // The catch also detaches both handlers, so a failed release does not leave later
                // mouse moves still changing the label.
                grid_SnapGrid.MouseMove -= grid_SnapGrid_LabelObject_MouseMove;
                grid_MainGrid.MouseUp -= grid_SnapGrid_LabelObject_MouseUp;
            }
        }

        #endregion
	}
}
