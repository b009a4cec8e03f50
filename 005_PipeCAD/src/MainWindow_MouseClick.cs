/*
 * Handles mouse presses on the snap grid and on the floor tree view for the main window. The
 * left-click handlers snap the click to the grid and pick an edit mode from the Ctrl key, the
 * current selection and what lies under the cursor. They then record the object being edited in
 * _currentlyEditingObject and its anchor in _oldPosition, and subscribe the matching MouseMove,
 * MouseUp and MouseLeave handlers that carry the drag on. The right-click handlers unhook the
 * Click handlers of the previous context menu and build a new menu whose items are enabled from
 * the selection, the paste flags and the detector limit. Each handler wraps its work in an empty
 * catch, so any exception ends it silently and keeps whatever subscriptions were already added.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using PipeCAD.Core;
using PipeCAD.CadObjects;
using PipeCAD.Drawings;
using PipeCAD.Languages;
using System.Windows.Controls.Ribbon;
using System.Collections.Generic;
using Microsoft.Win32;
using PipeCAD.Misc;

using System.Windows.Controls.Primitives;

namespace PipeCAD
{
    public partial class MainWindow : RibbonWindow
    {
        /// <summary>
        /// Event for the code if the mouse has been clicked once over the snap grid or the cad grid.
        /// A single left click :)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void grid_SnapGrid_CursorObject_MouseClick(object sender, MouseEventArgs e)
        {
            // A Ctrl click only changes the selection. A single selected object can be dragged by
            // its reference label or by its start, end or middle handle. Any other selection under
            // the cursor is moved as a whole. A click on empty space starts a cursor object.
            try
            {   // If editing a cursor object there may be a cursor object left over from the last time; clear it.
                // The as cast gives null for any other type, so ClearObject runs only when the
                // previous edit left a CursorObject behind.
                if ((_currentlyEditingObject as CursorObject) != null)
                {
                    ((CursorObject)_currentlyEditingObject).ClearObject();
                }
                DisplayReferences(null, null, false, false);

                // Converts the pixel position relative to grid_SnapGrid into a drawing coordinate
                // and then snaps it. All handle tests below compare against this snapped value, so
                // a handle is hit only when it lies on that grid point.
                var mousePos = Snapgrid.Singleton.GetCoordinateFromMouse(Mouse.GetPosition(grid_SnapGrid));
                var nearestPosition = Snapgrid.Singleton.GetNearestPosition(mousePos);

                // With either Ctrl key held, the click goes only to SelectItemOnClick with true as
                // the last argument, and no drag handler is attached.
                if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                {
                    Pipecad.Singleton.ObjectsDatabase.SelectItemOnClick(nearestPosition, PiperunManager.Singleton.CurrentPipe, true);
                    return;
                }
                //Check whether there is an item below
                else if (Pipecad.Singleton.ObjectsDatabase.IsObjectBelow(PiperunManager.Singleton.CurrentPipe))
                {
                    var obj = Pipecad.Singleton.ObjectsDatabase.GetSelectedObjects();

                    // Handle drags are offered only when exactly one object is selected. With
                    // several selected, control falls through to moving the whole selection.
                    if (obj.Count == 1)
                    {
                        // ManageUndo(false) runs before any handle drag or selection move of a
                        // single selected object. The multi-selection branch below makes the same
                        // call.
                        Undoer.undoer.ManageUndo(false);
                        // All three conditions must hold: the object has a Reference, HoleSizes
                        // reports references as displayed, and the pointer is over that reference.
                        // This test comes before the handle tests, so a reference lying over a
                        // handle takes the click.
                        if (obj[0].Reference != null && HoleSizes.Singleton.ReferenceDisplayed && obj[0].Reference.IsMouseOver)
                        {
                            _currentlyEditingObject = obj[0];
                            // The reference drag keeps the raw pixel position, not the snapped
                            // coordinate, as its starting point.
                            _initialPoint = Mouse.GetPosition(grid_SnapGrid);
                            grid_SnapGrid.MouseMove += grid_SnapGrid_Reference_MouseMove;
                            grid_MainGrid.MouseUp += grid_SnapGrid_Reference_MouseUp;
                            // MouseUp is hooked on both grid_MainGrid and the window itself, and
                            // no MouseLeave handler is added for this drag.
                            MouseUp += grid_SnapGrid_Reference_MouseUp;
                            return;
                        }
                        else if (obj[0] is Cad2ptObject)
                        {
                            var obj2 = ((Cad2ptObject)obj[0]);
                            if (nearestPosition.AreCoordinatesEqual(obj2.StartPosition))
                            {
                                // Only pipes, outlines and beziers can be grabbed at their start
                                // point. For other types a click on the start point falls through
                                // to the later tests.
                                if ((obj2 is PipeObject) || (obj2 is OutlineObject) || (obj2 is BezierObject))
                                {
                                    // Pipe, outline or bezier curve - dragging the start point.

                                    _currentlyEditingObject = obj2;
                                    // In a start-point drag the end point stays fixed and is
                                    // stored as the anchor, and the Reversed handlers are used.
                                    // Example: for a pipe from (0,0) to (5,0), a click at (0,0)
                                    // stores (5,0) in _oldPosition.
                                    _oldPosition = ((Cad2ptObject)_currentlyEditingObject).EndPosition;
                                    grid_SnapGrid.MouseMove += grid_SnapGrid_ReversedCad2ptObject_MouseMove;
                                    grid_MainGrid.MouseUp += grid_SnapGrid_ReversedCad2ptObject_MouseUp;
                                    MouseLeave += grid_SnapGrid_ReversedCad2ptObject_MouseUp;
                                    // Populate3D is told which object is now being edited before
                                    // the drag begins.
                                    Populate3D.Singleton.EditCadObject(_currentlyEditingObject);
                                    return;
                                }
                            }
                            // Every Cad2ptObject can be grabbed at its end point. Because the
                            // start is tested first, when start and end coincide a pipe, outline
                            // or bezier gets the start drag, while other types get the end drag.
                            if (nearestPosition.AreCoordinatesEqual(obj2.EndPosition))
                            {
                                // Dragging the end point instead.
                                _currentlyEditingObject = obj2;
                                // For an end-point drag the start point is the fixed anchor.
                                _oldPosition = ((Cad2ptObject)_currentlyEditingObject).StartPosition;
                                grid_SnapGrid.MouseMove += grid_SnapGrid_Cad2ptObject_MouseMove;
                                grid_MainGrid.MouseUp += grid_SnapGrid_Cad2ptObject_MouseUp;
                                MouseLeave += grid_SnapGrid_Cad2ptObject_MouseUp;
                                Populate3D.Singleton.EditCadObject(_currentlyEditingObject);
                                return;
                            }

                            // Drawing objects and labels: a click in line with the end or the start point
                            //  grabs that handle.
                            if (obj2 is DrawingObject || obj2 is LabelObject)
                            {
                                var test2 = obj2;
                                // Drawing objects and labels are matched in view coordinates, and
                                // sharing only one axis with a point is enough. Example: with the
                                // end at view (10,4), a click at (10,7) shares X and grabs the
                                // end.
                                var clickPos = nearestPosition.GetCoordinateFromView();

                                var endPos = test2.EndPosition.GetCoordinateFromView();
                                var startPos = test2.StartPosition.GetCoordinateFromView();

                                // The end point is tested before the start, so a click aligned
                                // with both points grabs the end. The comparisons are exact
                                // equality on snapped values.
                                if (clickPos.Y == endPos.Y || clickPos.X == endPos.X)
                                {
                                    _currentlyEditingObject = obj2;
                                    grid_SnapGrid.MouseMove += grid_SnapGrid_Cad2ptObject_MouseMove;
                                    grid_MainGrid.MouseUp += grid_SnapGrid_Cad2ptObject_MouseUp;
                                    MouseLeave += grid_SnapGrid_Cad2ptObject_MouseUp;
                                    return;
                                }
                                // A start match uses the Reversed handlers, as in the pipe start
                                // drag. If neither point lines up, control falls through to the
                                // selection move.
                                if (clickPos.Y == startPos.Y || clickPos.X == startPos.X)
                                {
                                    _currentlyEditingObject = obj2;
                                    grid_SnapGrid.MouseMove += grid_SnapGrid_ReversedCad2ptObject_MouseMove;
                                    grid_MainGrid.MouseUp += grid_SnapGrid_ReversedCad2ptObject_MouseUp;
                                    MouseLeave += grid_SnapGrid_ReversedCad2ptObject_MouseUp;
                                    return;
                                }
                            }
                            else if (obj2 is BezierObject)
                            {
                                // This test is reached only for a bezier whose start and end did
                                // not match the click. Only its MiddlePoint then starts the
                                // three-point drag.
                                if (nearestPosition.AreCoordinatesEqual(((BezierObject)obj2).MiddlePoint))
                                {
                                    // Bezier gets three location drag handles.
                                    _currentlyEditingObject = obj2;
                                    grid_SnapGrid.MouseMove += grid_SnapGrid_Cad3ptObject_MouseMove;
                                    grid_MainGrid.MouseUp += grid_SnapGrid_Cad3ptObject_MouseUp;
                                    MouseLeave += grid_SnapGrid_Cad3ptObject_MouseUp;
                                    return;
                                }
                            }
                        }
                    } else if (obj.Count > 0)
                    {
                        // With more than one object selected there are no handle drags, but undo
                        // is still prepared before the selection move.
                        Undoer.undoer.ManageUndo(false);
                    }
                    // Memorize the position of the selected floor detector.
                    foreach (CadObject detect in obj)
                    {
                        // Each DetectorObject in the selection writes _detectorOldPosition, so
                        // with several detectors the last one in the list wins.
                        if (detect is DetectorObject)
                        {
                            _detectorOldPosition = detect.StartPosition;
                        }
                    }

                    // Multiple items are selected at this point - or a single object without drag handles.
                    //  But so long as there are things below us, we can drag the selection around.
                    grid_SnapGrid.MouseMove += grid_SnapGrid_SelectedObject_MouseMove;
                    // The selection move hooks MouseUp on grid_MainGrid only and adds no
                    // MouseLeave handler. _oldPosition holds the snapped click as the starting
                    // point, and the null _currentlyEditingObject marks that no single object is
                    // being edited.
                    grid_MainGrid.MouseUp += grid_SnapGrid_SelectedObject_MouseUp;
                    _oldPosition = nearestPosition;
                    _currentlyEditingObject = null;
                }
                else
                {
                    // With nothing under the cursor, a CursorObject with both ends at the click is
                    // drawn. It is the object that the next click clears at the start of this
                    // handler.
                    grid_SnapGrid.MouseMove += grid_SnapGrid_CursorObject_MouseMove;
                    grid_MainGrid.MouseUp += grid_SnapGrid_CursorObject_MouseUp;
                    MouseLeave += grid_SnapGrid_CursorObject_MouseUp;
                    var test = new CursorObject(nearestPosition, nearestPosition);
                    test.DrawObject();
                    _currentlyEditingObject = test;
                }
                // Only the selection-move and cursor paths reach this refresh, because every other
                // path returns early.
                PiperunManager.Singleton.RefreshBackground();
                
            }
            catch { }
        }

        /// <summary>
        /// Event for the code if the mouse has been clicked once over the snap grid or the cad grid.
        /// A single left click :)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void grid_SnapGrid_Cad2ptObject_MouseClick(object sender, MouseEventArgs e)
        {
            // Starts a new object of the type in IsSelectedType at the snapped click, or resumes
            // editing an existing bezier.
            try
            {
                DisplayReferences(null, null, false, false);

                var previousPosition = Snapgrid.Singleton.GetCoordinateFromMouse(Mouse.GetPosition(grid_SnapGrid));
                // The raw coordinate is snapped and then passed through MouseMoveXYZPosition. The
                // result is the second point, and GetZCoordinateFromPosition of it gives the first
                // point, _oldPosition.
                var mousePos = Snapgrid.Singleton.GetNearestPosition(previousPosition);
                var mouseMove = Snapgrid.Singleton.MouseMoveXYZPosition(mousePos);
                
                _oldPosition = Pipecad.Singleton.GetZCoordinateFromPosition(mouseMove);
                // Handlers from an earlier click are removed first so a repeated click does not
                // stack them. Each case below adds its own set back.
                grid_SnapGrid.MouseMove -= grid_SnapGrid_Cad2ptObject_MouseMove;
                grid_MainGrid.MouseUp -= grid_SnapGrid_Cad2ptObject_MouseUp;

                // A type other than the three handled here adds no handlers and leaves
                // _currentlyEditingObject unchanged, which is still passed to EditCadObject.
                switch (IsSelectedType)
                {
                    case ObjectType.PIPE_OBJECT_TYPE:
                        grid_SnapGrid.MouseMove += grid_SnapGrid_Cad2ptObject_MouseMove;
                        grid_MainGrid.MouseUp += grid_SnapGrid_Cad2ptObject_MouseUp;
                        MouseLeave += grid_SnapGrid_Cad2ptObject_MouseUp;

                        int numPipeObjects = Pipecad.Singleton.ObjectsDatabase.GetNumOfPipes(PiperunManager.Singleton.CurrentPipe);

                        // The limit counts pipes of the current pipe run. At 100 or more, an error
                        // is shown, the three subscriptions just added are removed again and the
                        // handler returns before EditCadObject. Example: with 99 pipes the click
                        // creates the 100th, and the next click is refused.
                        if (numPipeObjects >= 100)
                        {
                            ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_MAXPIPES, MessageBoxImage.Hand);
                            grid_SnapGrid.MouseMove -= grid_SnapGrid_Cad2ptObject_MouseMove;
                            grid_MainGrid.MouseUp -= grid_SnapGrid_Cad2ptObject_MouseUp;
                            MouseLeave -= grid_SnapGrid_Cad2ptObject_MouseUp;
                            return;
                        }

                        // The new pipe belongs to the current pipe run.
                        var pipe = new PipeObject(_oldPosition, mouseMove, PiperunManager.Singleton.CurrentPipe);
                        pipe.DrawObject();
                        _currentlyEditingObject = pipe;
                        break;

                    case ObjectType.OUTLINE_OBJECT_TYPE:
                        grid_SnapGrid.MouseMove += grid_SnapGrid_Cad2ptObject_MouseMove;
                        grid_MainGrid.MouseUp += grid_SnapGrid_Cad2ptObject_MouseUp;
                        MouseLeave += grid_SnapGrid_Cad2ptObject_MouseUp;
                        // An outline belongs to the floor returned by GetFloor for the current
                        // pipe run, not to the run itself.
                        var outline = new OutlineObject(_oldPosition, mouseMove, PiperunManager.GetFloor(PiperunManager.Singleton.CurrentPipe));
                        outline.DrawObject();
                        _currentlyEditingObject = outline;
                        break;

                    case ObjectType.BEZIER_OBJECT_TYPE:
                        // A click on an existing bezier away from its start and end edits that
                        // bezier with the three-point handlers instead of creating a new one.
                        var objBelow = Pipecad.Singleton.ObjectsDatabase.GetObjectBelow( PiperunManager.Singleton.CurrentPipe);
                        if ((objBelow != null) && (objBelow is BezierObject) && 
                            !mousePos.AreEqual(objBelow.StartPosition) &&
                            !mousePos.AreEqual(((BezierObject)objBelow).EndPosition))
                        {
                            // They want to add another drag point.
                            grid_SnapGrid.MouseMove += grid_SnapGrid_Cad3ptObject_MouseMove;
                            grid_MainGrid.MouseUp += grid_SnapGrid_Cad3ptObject_MouseUp;
                            MouseLeave += grid_SnapGrid_Cad3ptObject_MouseUp;
                            _currentlyEditingObject = objBelow;
                        }
                        else
                        {
                            // Is just plain cad 2ptobject.
                            grid_SnapGrid.MouseMove += grid_SnapGrid_Cad2ptObject_MouseMove;
                            grid_MainGrid.MouseUp += grid_SnapGrid_Cad2ptObject_MouseUp;
                            MouseLeave += grid_SnapGrid_Cad2ptObject_MouseUp;
                            // A new bezier starts with its middle point on its end point, both at
                            // the second click point.
                            var bezier = new BezierObject(_oldPosition, mouseMove, mouseMove, PiperunManager.GetFloor(PiperunManager.Singleton.CurrentPipe));
                            bezier.DrawObject();
                            _currentlyEditingObject = bezier;
                        }
                        break;
                }
                // Reached by every case except the refused pipe, so the 3D view follows the new or
                // resumed object.
                Populate3D.Singleton.EditCadObject(_currentlyEditingObject);
            }
            catch { }
        }

        /// <summary>
        /// Right click the mouse for the context menu in the "floor list" tree view.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mainTreeView_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The tree context menu is rebuilt on every right press.
            try
            {
                if (mainTreeView.ContextMenu != null)
                {
                    try
                    {
                        // Old Click handlers are unhooked by index, assuming the five-item layout.
                        // If the old menu had only New floor, Items[1] throws after the first
                        // handler is removed, and the inner catch drops the menu so it is rebuilt.
                        MenuItem newfloormenu = (MenuItem)mainTreeView.ContextMenu.Items[0];
                        newfloormenu.Click -= menuItem_NewFloor_Click;
                        ((MenuItem)mainTreeView.ContextMenu.Items[1]).Click -= menuItem_TreeViewNodeCopy_Click;
                        ((MenuItem)mainTreeView.ContextMenu.Items[2]).Click -= menuItem_TreeViewNodePaste_Click;
                        MenuItem renamenode = (MenuItem)mainTreeView.ContextMenu.Items[3];
                        renamenode.Click -= menuItem_TreeViewNodeRename_Click;
                        MenuItem deletenode = (MenuItem)mainTreeView.ContextMenu.Items[4];
                        deletenode.Click -= menuItem_TreeViewNodeDelete_Click;
                        mainTreeView.ContextMenu.Items.Remove(newfloormenu);
                        mainTreeView.ContextMenu.Items.Remove(renamenode);
                        mainTreeView.ContextMenu.Items.Remove(deletenode);
                        mainTreeView.ContextMenu.Items.Clear();
                        mainTreeView.ContextMenu = null;
                    }
                    catch { mainTreeView.ContextMenu = null; }
                }

                // A new menu is built only while menuItem_Btn_Close is enabled. Otherwise the tree
                // is left with no context menu.
                if ((mainTreeView.ContextMenu == null) && menuItem_Btn_Close.IsEnabled)
                {
                    var con = new ContextMenu();

                    var newfloor = new MenuItem();
                    newfloor.Header = Translator.GetString("MENUITEM_NEWFLOOR", "New floor");
                    con.Items.Add(newfloor);
                    newfloor.Click += menuItem_NewFloor_Click;

                    // Copy, Paste, Rename and Delete are added only when there is a current pipe
                    // run, so the menu may hold New floor alone.
                    if (PiperunManager.Singleton.CurrentPipe != null)
                    {
                        var copymenu = new MenuItem();
                        copymenu.Header = Translator.GetString("MENUITEM_COPY", "Copy");
                        copymenu.IsEnabled = false;
                        con.Items.Add(copymenu);
                        copymenu.Click += menuItem_TreeViewNodeCopy_Click;

                        var pastemenu = new MenuItem();
                        pastemenu.Header = Translator.GetString("MENUITEM_PASTE", "Paste");
                        pastemenu.IsEnabled = false;
                        con.Items.Add(pastemenu);
                        pastemenu.Click += menuItem_TreeViewNodePaste_Click;

                        var renamemenu = new MenuItem();
                        renamemenu.Header = Translator.GetString("MENUITEM_RENAME", "Rename");
                        con.Items.Add(renamemenu);
                        renamemenu.Click += menuItem_TreeViewNodeRename_Click;

                        var deletemenu = new MenuItem();
                        deletemenu.Header = Translator.GetString("MENUITEM_DELETE", "Delete");
                        con.Items.Add(deletemenu);
                        deletemenu.Click += menuItem_TreeViewNodeDelete_Click;

                        var tree = PiperunManager.Singleton.CurrentPipe;
                        // Copy is enabled only when the current item has children.
                        if (tree.HasItems)
                        {
                            copymenu.IsEnabled = true;
                        }
                        // Paste is enabled for a pending detector paste when the item sits
                        // directly under the TreeView, or for a pending floor paste.
                        if(isDetectorPasteAvailable && tree.Parent is TreeView)
                        {
                            pastemenu.IsEnabled = true;
                        }
                        if (isFloorPasteAvailable)
                        {
                            pastemenu.IsEnabled = true;
                        }
                        // The detector limit overrides both paste cases: at or above
                        // _maxNumOfDetectors, Paste stays disabled.
                        if (Pipecad.Singleton.ObjectsDatabase.GetNumberOfDetectors() >= _maxNumOfDetectors)
                        {
                            pastemenu.IsEnabled = false;
                        }
                    }

                    mainTreeView.ContextMenu = con;
                }
            }
            catch { }
        }

        /// <summary>
        /// Right-clicking over the snap grid provides a context menu and sets up any cutting, pasting and copying
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void grid_SnapGrid_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (grid_SnapGrid.ContextMenu != null)
                {
                    try
                    {
                        // The same index-based unhooking as the tree menu. A failure here is
                        // ignored, and the menu is replaced below either way.
                        MenuItem oldcopymenu = (MenuItem)grid_SnapGrid.ContextMenu.Items[0];
                        oldcopymenu.Click -= menuItem_Copy_Click;
                        MenuItem oldcutmenu = (MenuItem)grid_SnapGrid.ContextMenu.Items[1];
                        oldcutmenu.Click -= menuItem_Cut_Click;
                        MenuItem oldpastemenu = (MenuItem)grid_SnapGrid.ContextMenu.Items[2];
                        oldpastemenu.Click -= menuItem_Paste_Click;
                        MenuItem olddeletemenu = (MenuItem)grid_SnapGrid.ContextMenu.Items[3];
                        olddeletemenu.Click -= menuItem_Delete_Click;
                        MenuItem oldpropertiesmenu = (MenuItem)grid_SnapGrid.ContextMenu.Items[4];
                        oldpropertiesmenu.Click -= menuItem_Properties_Click;
                        grid_SnapGrid.ContextMenu.Items.Remove(oldcopymenu);
                        grid_SnapGrid.ContextMenu.Items.Remove(oldcutmenu);
                        grid_SnapGrid.ContextMenu.Items.Remove(oldpastemenu);
                        grid_SnapGrid.ContextMenu.Items.Remove(olddeletemenu);
                        grid_SnapGrid.ContextMenu.Items.Remove(oldpropertiesmenu);
                        grid_SnapGrid.ContextMenu.Items.Clear();
                        grid_SnapGrid.ContextMenu = null;
                    }
                    catch { }
                }

                // This is the context menu for the background to the snap grid window.

                var mousePos = Snapgrid.Singleton.GetCoordinateFromMouse(Mouse.GetPosition(grid_SnapGrid));
                var nearestPosition = Snapgrid.Singleton.GetNearestPosition(mousePos);

                // _menuPosition keeps the snapped right-click point for the menu commands.
                _menuPosition = nearestPosition.Clone();

                // _oldPosition is still null before any left click, so the origin is used to let
                // GetDelta run.
                if (_oldPosition == null)
                    _oldPosition = new Coordinate(0.0, 0.0, 0.0);

                // _delta is taken between the last stored position and this right-click point.
                _delta = _oldPosition.GetDelta(nearestPosition);

                var con = new ContextMenu();

                var copymenu = new MenuItem();
                copymenu.Header = Translator.GetString("MENUITEM_COPY", "Copy");
                copymenu.IsEnabled = false;
                con.Items.Add(copymenu);

                var cutmenu = new MenuItem();
                cutmenu.Header = Translator.GetString("MENUITEM_CUT", "Cut");
                cutmenu.IsEnabled = false;
                con.Items.Add(cutmenu);

                var pastemenu = new MenuItem();
                pastemenu.Header = Translator.GetString("MENUITEM_PASTE", "Paste");
                // Paste follows the enabled state of the main menuItem_Paste and is the only item
                // hooked whether or not anything is selected.
                pastemenu.IsEnabled = menuItem_Paste.IsEnabled;
                pastemenu.Click += menuItem_Paste_Click;
                
                con.Items.Add(pastemenu);

                // The detector limit disables Paste here as well.
                if (Pipecad.Singleton.ObjectsDatabase.GetNumberOfDetectors() >= _maxNumOfDetectors)
                {
                    pastemenu.IsEnabled = false;
                }

                var deletemenu = new MenuItem();
                deletemenu.Header = Translator.GetString("MENUITEM_DELETE", "Delete");
                deletemenu.IsEnabled = false;
                con.Items.Add(deletemenu);

                var propertiesmenu = new MenuItem();
                propertiesmenu.Header = Translator.GetString("MENUITEM_PROPERTIES", "Properties");
                propertiesmenu.IsEnabled = false;
                con.Items.Add(propertiesmenu);

                grid_SnapGrid.ContextMenu = con;

                var db = Pipecad.Singleton.ObjectsDatabase;

                var objects = db.GetSelectedObjects();
                // With a selection, Cut and Copy are enabled if at least one selected item is
                // neither a DrawingObject nor a DxfObject. Example: a drawing plus a pipe enables
                // them, while drawings alone leave them disabled. The ribbon's menuItem_Cut and
                // menuItem_Copy are set the same way.
                if (objects.Count > 0)
                {

                    var canCutOrCopy = false;
                    foreach (var item in objects)
                    {
                        // Drawing and DXF objects can't be cut or copied
                        if (!(item is DrawingObject) && !(item is DxfObject))
                        {
                            canCutOrCopy = true;
                            break;
                        }
                    }

                    menuItem_Cut.IsEnabled = canCutOrCopy;
                    menuItem_Copy.IsEnabled = canCutOrCopy;

                    // Delete and Properties are enabled for any non-empty selection, including one
                    // of drawings only.
                    propertiesmenu.IsEnabled = true;
                    deletemenu.IsEnabled = true;

                    cutmenu.IsEnabled = canCutOrCopy;
                    copymenu.IsEnabled = canCutOrCopy;

                    propertiesmenu.Click += menuItem_Properties_Click;
                    deletemenu.Click += menuItem_Delete_Click;
                    cutmenu.Click += menuItem_Cut_Click;
                    copymenu.Click += menuItem_Copy_Click;
                }

                else
                {
                    // No items are selected at this time...
                    db.SelectItemOnClick(nearestPosition, PiperunManager.Singleton.CurrentPipe);
                    // With nothing selected, the click first tries to select at the snapped point.
                    objects = db.GetSelectedObjects();
                    if (objects.Count == 0)
                    {
                        // Still, no items are selected at this time...
                        var nearest = Snapgrid.Singleton.GetNearestPosition(mousePos);
                        // If that selects nothing, selection is tried once more with a nearest
                        // position computed again from the same mouse coordinate.
                        db.SelectItemOnClick(nearest, PiperunManager.Singleton.CurrentPipe);
                    }

                    objects = db.GetSelectedObjects();
                    // Anything selected by the click gets the same enabling rules and handlers as
                    // an existing selection. Otherwise only Paste stays active.
                    if (objects.Count > 0)
                    {

                        var canCutOrCopy = false;
                        foreach (var item in objects)
                        {
                            // Drawing and DXF objects can't be cut or copied
                            if (!(item is DrawingObject) && !(item is DxfObject))
                            {
                                canCutOrCopy = true;
                                break;
                            }
                        }

                        menuItem_Cut.IsEnabled = canCutOrCopy;
                        menuItem_Copy.IsEnabled = canCutOrCopy;
                        propertiesmenu.IsEnabled = true;
                        deletemenu.IsEnabled = true;
                        cutmenu.IsEnabled = canCutOrCopy;
                        copymenu.IsEnabled = canCutOrCopy;

                        propertiesmenu.Click += menuItem_Properties_Click;
                        deletemenu.Click += menuItem_Delete_Click;
                        cutmenu.Click += menuItem_Cut_Click;
                        copymenu.Click += menuItem_Copy_Click;
                    }
                }
            }
            catch { }
        }
    }
}
