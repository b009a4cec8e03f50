/*
 * Handles the main window's menu commands and its pointer-driven editing on the 2D snap grid. The
 * menu handlers cover image/DXF import, FDS export, the perspective toggle, the tool windows, and
 * the floor and detector tree (create, rename, copy, paste, delete). They act on the shared
 * Pipecad object database and on the pipe run selected in PiperunManager. Several commands take an
 * undo snapshot with Undoer before changing the model, then redraw through
 * Pipecad.RedrawAllObjects. Renaming a tree node swaps its header for a TextBox, and a small group
 * of focus and key handlers either commits the text or restores the original name kept in
 * _auxHeader.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using PipeCAD.Drawings;
using PipeCAD.ControlForms;
using PipeCAD.Dialogs;
using System.Windows.Media.Media3D;
using System.Windows.Threading;
using PipeCAD.Misc;
using HelixToolkit.Wpf;
using Microsoft.Win32;
using PipeCAD.Core;
using PipeCAD.CadObjects;
using PipeCAD.Languages;
using System.Windows.Controls.Ribbon;
using Xceed.Wpf.AvalonDock.Layout;
namespace PipeCAD
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : RibbonWindow
    {
        /// <summary>
        /// Imports either a DXF file or a bitmap as the background of the current floor. Any
        /// drawing or DXF already on that floor is removed first, so at most one stays on it.
        /// </summary>
        private void menuItem_ImportDxf_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            // The filter lists images first, so the dialog opens with images selected. Any
            // extension other than .dxf, including one the user typed, takes the bitmap path.
            dlg.Filter = "Image files (*.bmp, *.jpg)|*.bmp;*.jpg|DXF files (*.dxf)|*.dxf";

            if (dlg.ShowDialog() == true)
            {
                try
                {
                    // An undo snapshot is taken before anything is removed, so the removal of the
                    // previous background and the import can be undone together.
                    Undoer.undoer.ManageUndo(false);
                    string filename = dlg.FileName;
                    // The extension check ignores case, so ".DXF" and ".dxf" both go to the DXF
                    // importer.
                    if (string.Equals(System.IO.Path.GetExtension(filename), ".dxf", StringComparison.OrdinalIgnoreCase))
                    {
                        // The DXF importer runs as a modal window, and this method waits for it to
                        // close before redrawing.
                        RemovePreviousDxf();
                        RemoveBitmapifExists();

                        DxfImport win = new DxfImport(filename);
                        win.ShowDialog();
                    }
                    else
                    {
                        // The bitmap case removes the same two kinds of existing background, but
                        // in the opposite order.
                        RemoveBitmapifExists();
                        RemovePreviousDxf();

                        // The image is placed on the current floor in a fixed box from (0, 0, 0)
                        // to (100, 100, 0).
                        DrawingObject drawing = new DrawingObject(new Coordinate(0, 0, 0),
                                                    new Coordinate(100, 100, 0),
                                                    PiperunManager.GetFloor(PiperunManager.Singleton.CurrentPipe));
                        drawing.SetBitmapUri(new System.Uri(filename));

                        Pipecad.Singleton.AddObject(drawing);
                        // Layer and view are assigned after AddObject so that RemoveBitmapifExists
                        // can later match this drawing by the current floor and view.
                        drawing.Layer = PiperunManager.GetFloor(PiperunManager.Singleton.CurrentPipe);
                        drawing.SelectedView = PiperunManager.Singleton.CurrentView;
                        drawing.DrawObject();
                    }

                    // Both branches end with one full redraw, so the removed background disappears
                    // and the new one shows.
                    Pipecad.Singleton.RedrawAllObjects(false);
                }
                catch
                {
                    // Any failure, including the DXF window throwing, shows one generic import
                    // error. The undo snapshot taken above is kept.
                    ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_IMPORT_ERROR, MessageBoxImage.Hand);
                }
            }
        }
        /// <summary>
        /// Exports a Fire Dynamics Simulator file for the first floor, in tree order, that holds a
        /// burner. Only one file is written per call, however many floors have burners.
        /// </summary>
        private void menuItem_ExportFDS_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Search through the TreeView in the same order it is displayed
                var list = PiperunManager.Singleton.GetListOfFloors();

                // Floors are visited in the order the tree shows them, so the floor nearest the
                // top wins when several have burners.
                foreach (TreeViewItem floor in list)
                {
                    BurnerObject burner = Pipecad.Singleton.ObjectsDatabase.GetBurnerOnFloor(floor);

                    if (burner != null)
                    {
                        SaveFileDialog dlg = new SaveFileDialog();
                        dlg.DefaultExt = ".fds";
                        dlg.Filter = "FDS Data file (*.fds) | *.fds";

                        // Cancelling the save dialog writes nothing but still reaches the return
                        // below, so no "burner missing" error is shown in that case.
                        if (dlg.ShowDialog() == true)
                        {
                            FireDynamics fds = new FireDynamics(burner);
                            fds.SaveFDSFile(dlg.FileName);
                        }

                        // Returning here stops the search after the first burner, whether or not a
                        // file was written.
                        return;
                    }

                }

                // Otherwise
                // Ask to set a Burner on the floor.
                ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_BURNERMISSING, MessageBoxImage.Hand);
            }
            catch (Exception ex)
            {
                // Exceptions here are shown with their raw message, unlike the import handler,
                // which shows a translated error type.
                System.Windows.MessageBox.Show(ex.Message, string.Empty, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
        /// <summary>
        /// Removes the bitmap drawing that matches both the current floor and the current view.
        /// Only the first match is removed, which holds the one-per-floor-and-view rule as long as
        /// callers run this before adding a new drawing.
        /// </summary>
        public void RemoveBitmapifExists()
        {
            try
            {
                // only one drawing allowed per floor and per view
                DrawingObject drawing = null;
                // The Where filter ensures every element is a DrawingObject before the foreach
                // casts it.
                foreach (DrawingObject aux in Pipecad.Singleton.ObjectsDatabase.CadObjectsDatabase
                                                               .Where(s => s is DrawingObject))
                {
                    // Drawings on the same floor but in another view are kept.
                    if (aux.Layer == PiperunManager.GetFloor(PiperunManager.Singleton.CurrentPipe)
                        && aux.SelectedView == PiperunManager.Singleton.CurrentView)
                    {
                        drawing = aux;
                        break;
                    }
                }

                if (drawing != null)
                {
                    Pipecad.Singleton.RemoveObject(drawing);
                }
            }
            catch { }
        }
        /// <summary>
        /// Removes the first DXF object on the current floor, whatever its view. It differs from
        /// RemoveBitmapifExists, which also matches the view. Errors are swallowed, so a failed
        /// removal leaves the old DXF in place without notice.
        /// </summary>
        public void RemovePreviousDxf()
        {
            try
            {
                CadObject dxf = null;
                foreach (CadObject dxfaux in Pipecad.Singleton.ObjectsDatabase.CadObjectsDatabase)
                {
                    if (dxfaux is DxfObject && dxfaux.Layer == PiperunManager.GetFloor(PiperunManager.Singleton.CurrentPipe))
                    {
                        dxf = dxfaux;
                        break;
                    }
                }

                if (dxf != null)
                {
                    Pipecad.Singleton.ObjectsDatabase.Remove(dxf);
                }
            }
            catch { }
        }
        /// <summary>
        /// Toggles the perspective 3D view. When turning it on, it highlights the button, refreshes
        /// the 3D scene, floats the pane and stores "1". When turning it off, it clears the
        /// highlight, closes the pane and stores "0".
        /// </summary>
        private void menuItem_Real3D_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // execute command
                Zoomer.Singleton.Perspective = !Zoomer.Singleton.Perspective;
                if (Zoomer.Singleton.Perspective)
                {
                    // visualise selection
                    menuItem_Real3D.Background = menuItem_Real3D.MouseOverBackground;
                    // RefreshDrawing needs _populate3D to be true, so the flag is forced on for
                    // this one refresh and then put back. ThreeD_float then sets it to true again
                    // and refreshes a second time.
                    bool state = _populate3D;
                    _populate3D = true;
                    Populate3D.Singleton.RefreshDrawing();
                    _populate3D = state;
                    ThreeD_float();

                    // save perspective to file
                    XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.VIEW,
                            XmlReader.InternalNode.PERSPECTIVE, "1");
                }
                else
                {
                    // visualise selection
                    menuItem_Real3D.Background = Brushes.Transparent;

                    // Close is called only while the pane is attached to a layout, because a pane
                    // that is already closed has no parent.
                    if (layout3DView.Parent != null)
                            layout3DView.Close();

                    XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.VIEW,
                            XmlReader.InternalNode.PERSPECTIVE, "0");
                }
            }
            catch { }
        }
        private void menuItem_Colors_Click(object sender, RoutedEventArgs e)
        {
            ColorPicker win = new ColorPicker();
            win.ShowDialog();
        }
        /// <summary>
        /// The schedule, bill-of-materials and results handlers keep one window instance per field.
        /// The first click creates and shows it, a later click restores it if it is minimized, and
        /// otherwise the click only brings it to the front.
        /// </summary>
        private void menuItem_PipeSchedule_Click(object sender, RoutedEventArgs e)
        {
            if (PipeScheduleWin == null)
            {
                PipeScheduleWin = new PipeSchedule();
                PipeScheduleWin.Show();
            }
            else if (PipeScheduleWin.WindowState == WindowState.Minimized)
            {
                PipeScheduleWin.WindowState = WindowState.Normal;
                PipeScheduleWin.Activate();
            }
            else
            {
                PipeScheduleWin.Activate();
            }
        }
        private void menuItem_DrillSchedule_Click(object sender, RoutedEventArgs e)
        {
            if (DrillScheduleWin == null)
            {
                DrillScheduleWin = new DrillSchedule();
                DrillScheduleWin.Show();
            }
            else if (DrillScheduleWin.WindowState == WindowState.Minimized)
            {
                DrillScheduleWin.WindowState = WindowState.Normal;
                DrillScheduleWin.Activate();
            }
            else
            {
                DrillScheduleWin.Activate();
            }
        }
        private void menuItem_BOM_Click(object sender, RoutedEventArgs e)
        {
            if (BOMWin == null)
            {
                BOMWin = new BOMWindow();
                BOMWin.Show();
            }
            else if (BOMWin.WindowState == WindowState.Minimized)
            {
                BOMWin.WindowState = WindowState.Normal;
                BOMWin.Activate();
            }
            else
            {
                BOMWin.Activate();
            }
        }
        private void menuItem_NewFloor_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // check how many floors are there
                var floors = PiperunManager.Singleton.GetListOfFloors();
                // The number of floors is capped by the same limit used for detectors. When the
                // limit is reached an error is shown and nothing is created.
                if (floors.Count >= _maxNumOfDetectors)
                {
                    ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_MAXFLOORS, MessageBoxImage.Hand);
                    return;
                }

                // The new floor is selected in the tree and its pipe run is made current. Its Tag
                // is expected to hold the layer number as an int, which SelectPipeRun uses.
                TreeViewItem addedNode = PiperunManager.Singleton.CreateFloor();
                addedNode.IsSelected = true;
                // select floor pipe run
                // (which deselects the detector pipe run)
                int layer = (int)addedNode.Tag;
                // Setting detectorDefaultHeight to -1 marks it as unset, so the next detector
                // placed works out its height again.
                PiperunManager.Singleton.SelectPipeRun(layer, true);

                // reset default sensor heights
                detectorDefaultHeight = -1;
            }
            catch { }
        }

        /// <summary>
        /// Enter commits the text typed in the rename TextBox, and Escape puts back the name saved
        /// in _auxHeader. Both replace the TextBox header with a plain string, which ends the edit.
        /// e.Handled stops the TreeView from also processing the key.
        /// </summary>
        private void menuItem_TreeViewRenameKeyPressed(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (sender is TextBox)
                {
                    TextBox tbx = (TextBox)sender;
                    ((TreeViewItem)tbx.Tag).Header = tbx.Text;
                    e.Handled = true;
                }
            }
            else if (e.Key == Key.Escape)
            {
                if (sender is TextBox)
                {
                    TextBox tbx = (TextBox)sender;
                    // The TextBox text is reset before it is copied into the header, so the
                    // LostFocus handler that may follow sees the original name and not the edited
                    // one.
                    tbx.Text = _auxHeader;
                    ((TreeViewItem)tbx.Tag).Header = tbx.Text.ToString();
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Commits a rename when the TextBox loses focus. A blank or whitespace-only name falls
        /// back to the original, so a node can never end up without a header.
        /// </summary>
        private void menuItem_TreeViewRenamed(object sender, RoutedEventArgs e)
        {
            if (sender is TextBox)
            {
                TextBox tbx = (TextBox)sender;
                TreeViewItem item = (TreeViewItem)tbx.Tag;
                // avoid an empty name
                if (String.IsNullOrWhiteSpace(tbx.Text))
                    tbx.Text = _auxHeader;
                item.Header = tbx.Text;
                // The handler unsubscribes itself, so each rename TextBox commits only once
                // through LostFocus. It also turns the perspective button back on, which
                // menuItem_TreeViewNodeRename_Click turned off.
                tbx.LostFocus -= menuItem_TreeViewRenamed;
                menuItem_Real3D.IsEnabled = true;
            }
        }

        /// <summary>
        /// Focus can only be given once the TextBox is in the visual tree, so it is moved here on
        /// Loaded. The handler then detaches so it runs a single time.
        /// </summary>
        private void menuItem_TreeViewLoaded(object sender, RoutedEventArgs e)
        {
            if (sender is TextBox)
            {
                TextBox tbx = (TextBox)sender;
                tbx.Focus();
                tbx.Loaded -= menuItem_TreeViewLoaded;
            }
        }

        /// <summary>
        /// Starts an in-place rename of the current tree node by replacing its header with a
        /// TextBox. The TextBox's Tag points back to the node, and the current name is kept in
        /// _auxHeader for Escape and for blank input.
        /// </summary>
        private void menuItem_TreeViewNodeRename_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // deselect all previous selected elements on the grid
                Pipecad.Singleton.ObjectsDatabase.DeselectAllItems();

                // A fresh Copier is created and Copy is called, which replaces any floor or
                // detector held by menuItem_TreeViewNodeCopy_Click. The paste-availability flags
                // are left as they were.
                _copier = new Copier();
                _copier.Copy();

                // the last selected node
                TreeViewItem node = PiperunManager.Singleton.CurrentPipe;

                // if already editing, return
                if (node.Header is TextBox)
                    return;

                // Calling Focus on the new TextBox does nothing here because it is not yet in the
                // tree. The real focus is set in menuItem_TreeViewLoaded.
                TextBox tbx = new TextBox();

                tbx.Focus();
                tbx.Tag = node;
                // The maximum length limits how long a floor or detector name can get.
                tbx.MaxLength = MAX_NUM_OF_TREEVIEW_CHARS;

                tbx.Loaded += menuItem_TreeViewLoaded;

                // PreviewKeyDown is used so that Enter and Escape reach the rename logic before
                // the TreeView's own key handling.
                tbx.PreviewKeyDown += menuItem_TreeViewRenameKeyPressed;
                // Losing keyboard focus and losing logical focus both commit the rename, so
                // clicking away saves the name whichever event fires.
                tbx.IsKeyboardFocusedChanged += tbx_IsKeyboardFocusedChanged;
                tbx.LostFocus += menuItem_TreeViewRenamed;
                tbx.Text = node.Header.ToString();
                // The name is saved before the header is swapped. After the swap, node.Header is
                // the TextBox itself.
                _auxHeader = tbx.Text;
                node.Header = tbx;

                // Perspective stays disabled while a rename is open, and menuItem_TreeViewRenamed
                // turns it back on.
                menuItem_Real3D.IsEnabled = false;
            }
            catch { }
        }

        /// <summary>
        /// Copies the current tree node into a new Copier. A top-level node is copied as a floor
        /// and any other node as a detector. The matching paste flag is then set.
        /// </summary>
        private void menuItem_TreeViewNodeCopy_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The ribbon Paste button is turned off, so a tree copy is pasted only through the
                // tree paste handler.
                _copier = new Copier();
                menuItem_Paste.IsEnabled = false;
                // the last selected node
                TreeViewItem node = PiperunManager.Singleton.CurrentPipe;
                // _count is set back to 0, so the first paste after a new copy lands at the first
                // offset again.
                _count = 0;
                // A node whose parent is the TreeView itself is a floor. Any deeper node is
                // treated as a detector.
                if (node.Parent is TreeView)
                {
                    //copy a floor
                    _copier.FloorCopy(PiperunManager.Singleton.CurrentPipe);
                    isFloorPasteAvailable = true;
                }
                else
                {
                    //copy a detector
                    _copier.DetectorCopy(PiperunManager.Singleton.CurrentPipe);
                    isDetectorPasteAvailable = true;
                }
            }
            catch { }
        }
        /// <summary>
        /// Pastes whatever the last tree copy stored. Once a detector copy has been made, its flag
        /// keeps being checked first, so it wins over a floor copy.
        /// </summary>
        private void menuItem_TreeViewNodePaste_Click(object sender, RoutedEventArgs e)
        {
            if (isDetectorPasteAvailable)
            {
                _count++;
                // Each detector paste is placed further from the grid origin on screen: 10 pixels
                // in X and Y for each paste. For example, the third paste lands 30 pixels right of
                // and below the origin's screen point, and that point is turned back into a grid
                // coordinate.
                Point pasteMousePoint = Snapgrid.Singleton.GetMouseFromCoordinate(new Coordinate(0, 0, 0));
                pasteMousePoint.Offset(10 * _count, 10 * _count);
                Coordinate pasteCoordinate = Snapgrid.Singleton.GetCoordinateFromMouse(pasteMousePoint);
                if (_copier != null)
                    _copier.DetectorPaste(pasteCoordinate, null, null);
            }
            else if (isFloorPasteAvailable)
            {
                if (_copier != null)
                    _copier.FloorPaste();
            }
        }
        /// <summary>
        /// Only a change to false, meaning the TextBox lost keyboard focus, commits the rename.
        /// Gaining focus does nothing.
        /// </summary>
        private void tbx_IsKeyboardFocusedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((e.NewValue is bool) && ((bool)e.NewValue == false))
            {
                menuItem_TreeViewRenamed(sender, null);
            }
        }

        /// <summary>
        /// Deletes the current floor or detector and every CAD object in its pipe run, after asking
        /// the user to confirm. The tree is never left empty: if the last floor goes, a new one is
        /// created and selected.
        /// </summary>
        private void menuItem_TreeViewNodeDelete_Click(object sender, RoutedEventArgs e)
        {
            PipecadObjectDatabase db = Pipecad.Singleton.ObjectsDatabase;
            if (db == null)
                return;

            // CurrentPipe is used without a null check, so a pipe run must be selected.
            TreeViewItem node = PiperunManager.Singleton.CurrentPipe;
            
            // if this item is empty, select its parent
            if (!node.HasItems && node.Parent is TreeViewItem)
            {
                // An empty child node, for example a pipe with nothing under it, sends the
                // deletion up to its parent detector.
                node = (TreeViewItem)node.Parent;
            }

            ErrorMsg.ErrorType error;
            // A top-level node gets the floor confirmation text and anything deeper gets the
            // detector text.
            if (node.Parent is TreeView)
                error = ErrorMsg.ErrorType.ERR_TREEVIEW_REMOVEFLOOR;
            else
                error = ErrorMsg.ErrorType.ERR_TREEVIEW_REMOVEDETECTOR;

            // all cad objects on this floor/detector will be deleted!!
            if (ErrorMsg.ShowQuestion(error))
            {
                // The undo snapshot is taken only after confirmation and before the database
                // changes, so refusing leaves the undo history as it was.
                Undoer.undoer.ManageUndo(false);
                // remove pipe objects and its ducts from 2D
                // remove pipe objects and its holes from the database
                // and if there are no pipes left, remove the floor/detector.
                // remove also needed CAD objects
                db.RemoveObjectsInPipeRun(node, grid_SnapGrid);

                // Redraw completely
                Pipecad.Singleton.RedrawAllObjects(false);

                // When no objects are left, the external windows are turned off.
                if (db.Count() == 0)
                    EnableExternalWindows(false);

                // clear items in this pipe run
                foreach (TreeViewItem item in node.Items)
                {
                    // Grandchildren are cleared first, then children, before the node leaves the
                    // tree.
                    item.Items.Clear();
                }
                node.Items.Clear();

                // delete the pipe run
                if (node.Parent is TreeViewItem)
                {
                    ((TreeViewItem)node.Parent).Items.Remove(node);
                }
                else if (node.Parent is TreeView)
                {
                    mainTreeView.Items.Remove(node);
                }

                // Deleting a floor can leave the tree empty, and both branches end by selecting
                // the first floor so there is always a current pipe run.
                if (mainTreeView.HasItems)
                {
                    // get the first floor and select it
                    TreeViewItem firstFloor = (TreeViewItem)mainTreeView.Items[0];
                    // After menuItem_NewFloor_Click the tree holds only the new floor, so index 0
                    // is that floor.
                    PiperunManager.Singleton.SelectPipeRun((int)firstFloor.Tag, true);
                }
                else
                {
                    // there no more floors so create a new one
                    menuItem_NewFloor_Click(null, null);
                    // select the new created floor
                    TreeViewItem firstFloor = (TreeViewItem)mainTreeView.Items[0];
                    PiperunManager.Singleton.SelectPipeRun((int)firstFloor.Tag, true);
                }
            }
            else // deselect all if no deletion was made
            {
                Pipecad.Singleton.ObjectsDatabase.DeselectAllItems();
            }
        }

        /// <summary>
        /// Removes one detector's pipe run from the database and redraws the tree. Passing asked =
        /// true skips the confirmation. Unlike the menu delete, it takes no undo snapshot and
        /// leaves the tree nodes to RedrawAllTvis. It returns true only when objects were removed.
        /// </summary>
        private bool DeleteDetector(DetectorObject detector, bool asked = false)
        {
            PipecadObjectDatabase db = Pipecad.Singleton.ObjectsDatabase;
            if (db == null)
                return false;

            TreeViewItem node = detector.Layer;

            // The asked parameter is reused to hold the user's answer, so one test covers both the
            // pre-confirmed call and the prompted one.
            if (!asked)
            {
                asked = ErrorMsg.ShowQuestion(
                            ErrorMsg.ErrorType.ERR_TREEVIEW_REMOVEDETECTOR);
            }
            if (asked)
            {
                // remove pipe objects and its ducts from 2D
                // remove pipe objects and its holes from the database
                // and if there are no pipes left, remove the floor/detector.
                // remove also needed CAD objects
                db.RemoveObjectsInPipeRun(node, grid_SnapGrid);

                PiperunManager.Singleton.RedrawAllTvis();
                return true;
            }
            return false;
        }
        /// <summary>
        /// A public entry point to the results window that behaves like the menu click, including
        /// reusing a window that is already open.
        /// </summary>
        public void OpenResultsWindow()
        {
            menuItem_Results_Click(null, null);
        }
        private void menuItem_Results_Click(object sender, RoutedEventArgs e)
        {
            if (ResultsWin == null)
            {
                ResultsWin = new ResultsWindow();
                ResultsWin.Show();
            }
            else if (ResultsWin.WindowState == WindowState.Minimized)
            {
                ResultsWin.WindowState = WindowState.Normal;
                ResultsWin.Activate();
            }
            else
            {
                ResultsWin.Activate();
            }
        }

        private void menuItem_ProjectProperties_Click(object sender, RoutedEventArgs e)
        {
            ProjectProperties win = new ProjectProperties();
            win.ShowDialog();
        }
        private void menuItem_CalcOptions_Click(object sender, RoutedEventArgs e)
        {
            CalculationOptions win = new CalculationOptions();
            win.ShowDialog();
        }
        private void menuItem_PipeType_Click(object sender, RoutedEventArgs e)
        {
            PipeTypeDlg win = new PipeTypeDlg();
            win.ShowDialog();
        }
        /// <summary>
        /// The redraw runs after the dialog closes, whether it was accepted or cancelled, so
        /// objects reflect any changed hole sizes.
        /// </summary>
        private void menuItem_HoleSizes_Click(object sender, RoutedEventArgs e)
        {
            HoleSizesDlg win = new HoleSizesDlg();
            win.ShowDialog();
            Pipecad.Singleton.RedrawAllObjects(false);
        }

        #region Snapgrid
        /// <summary>
        /// Shows the snapped grid coordinate under the pointer in the status bar as "X:Y:Z". The
        /// pointer position goes from screen to grid coordinate, then to the nearest snap position,
        /// then to a display position. Errors are ignored, so the last value stays shown.
        /// </summary>
        private void grid_SnapGrid_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // always show an arrow when the mouse is on the grid
                Mouse.OverrideCursor = Cursors.Arrow;

                /* Get the new coordinate at current mouse position */
                Coordinate newCoordinate =
                    Snapgrid.Singleton.GetCoordinateFromMouse(
                        Mouse.GetPosition(grid_SnapGrid));

                // get the closest position to the coordinate/mouse position
                Coordinate nearestPosition = Snapgrid.Singleton.GetNearestPosition(newCoordinate);

                // pass it on to the Snapgrid and get a nicely formatted position to show it on the
                // main statusbar
                Coordinate position = Snapgrid.Singleton.MouseMoveXYZPosition(nearestPosition);

                text_Position.Text = position.X + ":" + position.Y + ":" + position.Z;
            }
            catch { }
        }

        /// <summary>
        /// Chooses a resize cursor from where the snapped pointer sits on a two-point object's
        /// bounding box. All three points are turned into top-left-based view points and compared
        /// for exact equality. Corners are checked before edges, so a corner match wins. If no test
        /// matches, the cursor is left as it was.
        /// </summary>
        public void OnMouseOverOverride(Cad2ptObject drawingObject, Coordinate snapPosition)
        {
            // change the mouse pointer to show 2-way arrows
            try
            {
                // Convert selection pointer coordinate to top-left based value
                Point topleftpoint = snapPosition.GetCoordinateFromView(true);
                // The end position acts as the bottom-right corner and the start position as the
                // top-left corner in the comparisons below.
                Point bottomrightpoint = drawingObject.EndPosition.GetCoordinateFromView(true);
                Point topleftdrawingpoint = drawingObject.StartPosition.GetCoordinateFromView(true);

                // Worked example: with start (0, 0) and end (100, 50), a pointer at (100, 50)
                // gives SizeNWSE, one at (0, 50) gives SizeNESW, and one at (40, 50) misses every
                // corner and gives SizeNS.
                if (topleftpoint.Y == bottomrightpoint.Y && topleftpoint.X == bottomrightpoint.X)
                {
                    Mouse.OverrideCursor = Cursors.SizeNWSE;    // SIZENWSE
                    return;
                }
                else if (topleftpoint.Y == bottomrightpoint.Y && topleftpoint.X == topleftdrawingpoint.X)
                {
                    Mouse.OverrideCursor = Cursors.SizeNESW;    // SIZENESW
                    return;
                }
                else if (topleftpoint.Y == topleftdrawingpoint.Y && topleftpoint.X == bottomrightpoint.X)
                {
                    Mouse.OverrideCursor = Cursors.SizeNESW;    // SIZENESW
                    return;
                }
                else if (topleftpoint.Y == topleftdrawingpoint.Y && topleftpoint.X == topleftdrawingpoint.X)
                {
                    Mouse.OverrideCursor = Cursors.SizeNWSE;    // SIZENWSE
                    return;
                }
                else if (topleftpoint.Y == bottomrightpoint.Y)
                {
                    Mouse.OverrideCursor = Cursors.SizeNS;    // SIZENS
                    return;
                }
                else if (topleftpoint.X == bottomrightpoint.X)
                {
                    Mouse.OverrideCursor = Cursors.SizeWE;      // SIZEWE
                    return;
                }
                else if (topleftpoint.Y == topleftdrawingpoint.Y)
                {
                    Mouse.OverrideCursor = Cursors.SizeNS;      // SIZENS
                    return;
                }
                else if (topleftpoint.X == topleftdrawingpoint.X)
                {
                    Mouse.OverrideCursor = Cursors.SizeWE;      // SIZEWE
                    return;
                }
            }
            catch { }
        }
        /// <summary>
        /// Drags the selected objects across the snap grid and redraws them. With exactly one hole
        /// selected, it also shows that hole's distance along its pipe. The sender may be a
        /// Coordinate, which is then used directly as the move delta. Otherwise the delta comes
        /// from the snapped pointer position compared with _oldPosition.
        /// </summary>
        private void grid_SnapGrid_SelectedObject_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                PipecadObjectDatabase db = Pipecad.Singleton.ObjectsDatabase;
                if (db != null)
                {
                    List<CadObject> selectedCadObjects
					 = db.GetSelectedObjects();

                    if (selectedCadObjects.Count > 0)
                    {
                        Coordinate delta = null;
                        Coordinate newPosition = null;

                        // A Coordinate sender skips all the pointer handling. In that case
                        // newPosition stays null and _oldPosition is not updated.
                        if (sender is Coordinate)
                        {
                            delta = (Coordinate)sender;
                        }
                        else
                        {
                            // The pointer is snapped before it is compared, so movement within one
                            // snap cell gives no delta and moves nothing.
                            Coordinate newCoordinate =
                                Snapgrid.Singleton.GetCoordinateFromMouse(
                                    Mouse.GetPosition(grid_SnapGrid));

                            newPosition = Snapgrid.Singleton.GetNearestPosition(newCoordinate);

                            Zoomer.Singleton.ScrollOffset(Mouse.GetPosition(scrollBar_gridScroll));

                            // The scroll offset is updated first. A delta is produced only when
                            // the snapped position has changed.
                            if (!_oldPosition.AreCoordinatesEqual(newPosition))
                            {
                                delta = _oldPosition.GetDelta(newPosition);
                            }
                        }

                        if (delta != null)
                        {
                            foreach (CadObject cad in selectedCadObjects)
                            {
                                // If the check returns false for any selected object, the whole
                                // move is abandoned before anything moves. The hole readout and
                                // the 3D refresh at the end are skipped as well.
                                if (Copier.IsObjectOutsideTheValidArea(delta, cad) == false)
                                    return;
                            }

                            // display objects only if they have moved
                            if (db.MoveSelectedObjects(delta))
                            {
                                // remember old postion to determine the delta
                                if (newPosition != null)
                                    _oldPosition = new Coordinate(newPosition.X, newPosition.Y, newPosition.Z);
                            }

                            // Every selected object is cleared and drawn again after the move,
                            // even when MoveSelectedObjects reported no movement.
                            foreach (CadObject cadObj in selectedCadObjects)
                            {
                                cadObj.ClearObject();
                                cadObj.DrawObject();
                            }
                        }
                    }

                    // display length and distance when a single hole is selected
                    if (selectedCadObjects.Count == 1)
                    {
                        if (selectedCadObjects[0] is HoleObject)
                        {
                            HoleObject hole = (HoleObject)selectedCadObjects[0];
                            if (hole.ParentPipe != null)
                            {
                                // The distance is measured from the parent pipe's start to the
                                // hole and divided by 10000 before it is shown. Both distance and
                                // pipe length are formatted with two decimals in the status text.
                                double distance = hole.ParentPipe.StartPosition.GetDistance(hole.StartPosition) / 10000;
                                double length = hole.ParentPipe.Length;
                                text_2ptLength.Text = Translator.GetString("COMMON_LENGTH", "length") + ": " + string.Format("{0:N2}", length) + " " + Translator.GetString("COMMON_METRES", "m") +
                                                      " - " + Translator.GetString("DISTANCE", "Distance") + ": " + string.Format("{0:N2}", distance) + " " + Translator.GetString("COMMON_METRES", "m");

                                // References are drawn between the pipe start and the hole, using
                                // the same two points as the distance readout.
                                DisplayReferences(hole.ParentPipe.StartPosition, hole.StartPosition, false, true);
                            }
                        }
                    }
                }
                // refresh the 3D model
                Populate3D.Singleton.EditCadObject(null);
            }
            catch { }
        }
        #endregion
    }
}
