/*
 * Menu, keyboard and mouse handlers for the main window pass editing commands to shared
 * singletons: the object database, the undoer, the snap grid, the pipe run manager and the project
 * properties. Cut and copy create a Copier and store a snapped reference position in _oldPosition.
 * Paste then reads the fields _copier, _delta, _count and _menuPosition, which these handlers
 * share, so nothing is pasted until a cut or copy has run. Each object keeps its open properties
 * dialog, so a second request reuses it and delete can close it. Print captures a padded region of
 * the snap grid as a bitmap and prints it as a flow document.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using System.Windows.Documents;
using System.Windows.Media.Media3D;
using System.IO;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Printing;
using PipeCAD.Dialogs;
using PipeCAD.CadObjects;
using PipeCAD.ControlForms;
using PipeCAD.Misc;
using PipeCAD.Drawings;
using PipeCAD.Core;

namespace PipeCAD
{
    public partial class MainWindow
    {
        /// <summary>
        /// Removes every selected object, together with the holes and ancillaries on any selected
        /// pipe. Then it redraws, and if a detector was removed it picks a pipe run to show.
        /// </summary>
        private void menuItem_Delete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bool deletedDetector = false;
                PipecadObjectDatabase objectDatabase = Pipecad.Singleton.ObjectsDatabase;
                List<CadObject> selectedObjects = objectDatabase.GetSelectedObjects();
                // Called before any object is removed from the database.
                Undoer.undoer.ManageUndo(false);
                // Detectors go through DeleteDetector before anything else is removed. The flag
                // passed in tells it whether an earlier detector in this selection has already
                // been deleted. A false result ends the handler before any object is removed from
                // the database here.
                for (int i = 0; i < selectedObjects.Count; i++)
                {
                    if (selectedObjects[i] is DetectorObject)
                    {
                        if (!DeleteDetector((DetectorObject)selectedObjects[i], deletedDetector))
                            return;
                        deletedDetector = true;
                    }
                }
                // The increment and decrement cancel out, so i stays at 0. Each pass handles the
                // first object and then removes it from the list, and the loop ends when the list
                // is empty.
                for (int i = 0; i < selectedObjects.Count; i++, i--)
                {
                    // An object's open properties dialog is closed and detached first, so no
                    // window stays bound to an object that is no longer in the database.
                    if (selectedObjects[i].PropertiesDialog != null)
                    {
                        selectedObjects[i].PropertiesDialog.Close();
                        selectedObjects[i].PropertiesDialog = null;
                    }
                    // Holes and ancillaries on a pipe are removed with it, because they have no
                    // pipe left to sit on.
                    if (selectedObjects[i] is PipeObject)
                    {
                        PipeObject pipeObj = (PipeObject)selectedObjects[i];
                        foreach (HoleObject hole in objectDatabase.GetHolesOnPipe(pipeObj))
                        {
                            objectDatabase.Remove(hole);
                        }
                        foreach (AncillaryObject ancillary in objectDatabase.GetAncillariesOnPipe(pipeObj))
                        {
                            objectDatabase.Remove(ancillary);
                        }
                    }
                    selectedObjects[i].ClearObject();
                    objectDatabase.Remove(selectedObjects[i]);
                    selectedObjects.RemoveAt(i);
                }
                Pipecad.Singleton.RedrawAllObjects(false);
                // With the database empty, the external windows are disabled.
                if (objectDatabase.Count() == 0)
                    EnableExternalWindows(false);
                // Removing a detector changes the pipe runs, so a run is reselected using the int
                // id in the first tree item's Tag. If the tree has no items, a new floor is
                // created first so that a first item exists to select.
                if (deletedDetector)
                {
                    if (mainTreeView.HasItems)
                    {
                        PiperunManager.Singleton.SelectPipeRun((int)((TreeViewItem)mainTreeView.Items[0]).Tag, true);
                    }
                    else
                    {
                        menuItem_NewFloor_Click(null, null);
                        PiperunManager.Singleton.SelectPipeRun((int)((TreeViewItem)mainTreeView.Items[0]).Tag, true);
                    }
                }
                ManageCopyPasteButtons();
            }
            catch { }
        }
        /// <summary>
        /// The undoer restores the object state, and the copy and paste buttons are refreshed to
        /// match the new selection.
        /// </summary>
        private void menuItem_Undo_Click(object sender, RoutedEventArgs e)
        {
            Undoer.undoer.Undo();
            ManageCopyPasteButtons();
        }

        private void menuItem_Redo_Click(object sender, RoutedEventArgs e)
        {
            Undoer.undoer.Redo();
            ManageCopyPasteButtons();
        }

        /// <summary>
        /// Pastes the copied or cut objects. A zero _delta means no offset is pending, so an offset
        /// is built from _count. Each paste since the last cut or copy moves another 20 screen
        /// pixels right and down from _oldPosition, and the result is snapped to the grid.
        /// </summary>
        private void menuItem_Paste_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_copier != null)
                {
                    if (_delta.AreEqual(new Coordinate(0, 0, 0)))
                    {
                        // _count is reset to 0 by cut and copy. So the first paste shifts by (20,
                        // 20) pixels, the second by (40, 40), and so on, which keeps repeated
                        // pastes from stacking on the same spot.
                        _count++;
                        if (_oldPosition == null)
                            _oldPosition = new Coordinate(0, 0, 0);
                        System.Windows.Point mouse = Snapgrid.Singleton.GetMouseFromCoordinate(_oldPosition);
                        mouse.Offset(20 * _count, 20 * _count);
                        Coordinate tempPosition = Snapgrid.Singleton.GetCoordinateFromMouse(mouse);
                        Coordinate roundPosition = Snapgrid.Singleton.GetNearestPosition(tempPosition);
                        // The pixel offset is turned back into model coordinates and snapped
                        // before the delta is taken, so the delta is always a whole number of grid
                        // steps.
                        _delta = _oldPosition.GetDelta(roundPosition);
                    }
                    Coordinate copierPosition = Snapgrid.Singleton.GetCoordinateFromMouse(Mouse.GetPosition(grid_SnapGrid));
                    Coordinate nearestPosition = Snapgrid.Singleton.GetNearestPosition(copierPosition);
                    // A position set when a context menu opened wins over the current mouse
                    // position, and it is cleared after one use. _oldPosition is passed by
                    // reference, so Paste can move the reference point for the next paste.
                    if (_menuPosition != null)
                    {
                        _copier.Paste(_delta, ref _oldPosition, _menuPosition);
                        _menuPosition = null;
                    }
                    else
                    {
                        _copier.Paste(_delta, ref _oldPosition, nearestPosition);
                    }
                    // Resetting _delta to zero makes the next paste compute a fresh offset from
                    // the updated _count.
                    _delta = new Coordinate(0, 0, 0);
                    ManageCopyPasteButtons();
                }
            }
            catch { }
        }

        /// <summary>
        /// Starts a cut. The paste counter is reset, paste is enabled, and the snapped grid
        /// position under the mouse becomes the reference that later paste offsets are measured
        /// from.
        /// </summary>
        private void menuItem_Cut_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                _count = 0;
                menuItem_Paste.IsEnabled = true;
                _copier = new Copier();
                _copier.Cut();
                Coordinate cutterPosition = Snapgrid.Singleton.GetCoordinateFromMouse(Mouse.GetPosition(grid_SnapGrid));
                _oldPosition = Snapgrid.Singleton.GetNearestPosition(cutterPosition);
                ManageCopyPasteButtons();
            }
            catch { }
            // Sits outside the try, so the tree items are redrawn even when the cut throws.
            PiperunManager.Singleton.RedrawAllTvis();
        }

        /// <summary>
        /// Same setup as cut, but the reference position is the start position of the first
        /// selected object. With no selection, the index throws and the catch skips the button
        /// refresh.
        /// </summary>
        private void menuItem_Copy_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                _count = 0;
                menuItem_Paste.IsEnabled = true;
                _copier = new Copier();
                _copier.Copy();
                _oldPosition = Pipecad.Singleton.ObjectsDatabase.GetSelectedObjects()[0].StartPosition;
                ManageCopyPasteButtons();
            }
            catch { }
        }

        /// <summary>
        /// Runs the cursor button handler first. It then selects only the objects drawable on the
        /// current pipe run.
        /// </summary>
        private void menuItem_SelectAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                button_Cursor_Click(sender, e);
                PipecadObjectDatabase objectsDatabase = Pipecad.Singleton.ObjectsDatabase;
               
                if (objectsDatabase != null)
                {
                    foreach (CadObject obj in objectsDatabase.CadObjectsDatabase)
                    {
                        if (PiperunManager.Singleton.IsDrawableObject(obj, PiperunManager.Singleton.CurrentPipe))
                        {
                            obj.IsSelected = true;
                            // Copy and cut are enabled only when at least one of the selected
                            // objects is neither a drawing nor a DXF object. Selecting only those
                            // two kinds leaves the buttons as they were.
                            if (!(obj is DrawingObject) && !(obj is DxfObject))
                            {
                                menuItem_Copy.IsEnabled = true;
                                menuItem_Cut.IsEnabled = true;
                            }
                        }
                    }
                }
                Pipecad.Singleton.RedrawAllObjects(false);
            }
            catch { }
        }

        private void menuItem_Properties_Click(object sender, RoutedEventArgs e)
        {
            OpenPropertiesDialog();
        }

        /// <summary>
        /// A double click anywhere on the snap grid opens the properties of the current selection.
        /// Marking the event handled stops it from going on to the grid's normal click handling.
        /// </summary>
        private void grid_SnapGrid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount > 1)
            {
                OpenPropertiesDialog();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Opens one properties window per selected object. An existing window is restored from
        /// minimized and brought to front instead of being created again.
        /// </summary>
        private void OpenPropertiesDialog()
        {
            try
            {
                foreach (CadObject obj in Pipecad.Singleton.ObjectsDatabase.GetSelectedObjects())
                {
                    if (obj.PropertiesDialog != null)
                    {
                        if (obj.PropertiesDialog.WindowState == WindowState.Minimized)
                            obj.PropertiesDialog.WindowState = WindowState.Normal;
                        obj.PropertiesDialog.Activate();
                    }
                    else
                    {
                        System.Windows.Window propertiesWindow = null;
                        // The type tests run in this order and the first match wins. A type that
                        // passes several tests gets the window of the earliest one. Types matched
                        // by none get no window.
                        if (obj is DetectorObject)
                        {
                            propertiesWindow = new DetectorProperties((DetectorObject)obj);
                        }
                        else if (obj is EndcapObject)
                        {
                            propertiesWindow = new HoleProperties((EndcapObject)obj);
                        }
                        else if (obj is CapillaryObject)
                        {
                            propertiesWindow = new CapillaryProperties((CapillaryObject)obj);
                        }
                        else if (obj is HoleObject)
                        {
                            propertiesWindow = new HoleProperties((HoleObject)obj);
                        }
                        else if (obj is PipeObject)
                        {
                            // Pipe and outline objects both use the two-point properties window
                            // through the Cad2ptObject cast.
                            propertiesWindow = new PipeProperties((Cad2ptObject)obj);
                        }
                        else if (obj is OutlineObject)
                        {
                            propertiesWindow = new PipeProperties((Cad2ptObject)obj);
                        }
                        else if (obj is BezierObject)
                        {
                            propertiesWindow = new BezierProperties((BezierObject)obj);
                        }
                        else if (obj is LabelObject)
                        {
                            propertiesWindow = new LabelProperties((LabelObject)obj);
                        }
                        else if (obj is DrawingObject)
                        {
                            propertiesWindow = new DrawingProperties((DrawingObject)obj);
                        }
                        else if (obj is DxfObject)
                        {
                            propertiesWindow = new DxfProperties((DxfObject)obj);
                        }
                        else if (obj is AncillaryObject)
                        {
                            propertiesWindow = new AncillaryProperties((AncillaryObject)obj);
                        }
                        else if (obj is PSUObject)
                        {
                            propertiesWindow = new PSUProperties((PSUObject)obj);
                        }
                        else if (obj is BatteriesObject)
                        {
                            propertiesWindow = new BatteryProperties((BatteriesObject)obj);
                        }
                        else if (obj is DisplayObject)
                        {
                            propertiesWindow = new DisplayProperties((DisplayObject)obj);
                        }
                        else if (obj is BurnerObject)
                        {
                            propertiesWindow = new BurnerProperties((BurnerObject)obj);
                        }
                        if (propertiesWindow != null)
                        {
                            // The window is shown modeless and stored on the object, which lets
                            // later opens reuse it and lets delete close it.
                            propertiesWindow.Show();
                            obj.PropertiesDialog = propertiesWindow; 
                        }
                    }
                }
            }
            catch { }
        }
        private void menuItem_Exit_Click(object sender, RoutedEventArgs e)
        {
            // The close reason is set before Close so the closing logic can tell a user exit from
            // other closes.
            _closeReason = MainWindow.CloseReason.User;
            Close();
        }
        
        /// <summary>
        /// Saves the project. A missing project properties object or a null file name ends the
        /// handler. An empty name means the project was never saved, so the save dialog runs, and
        /// only a confirmed dialog updates the title and recent files and clears the changed flag.
        /// </summary>
        private void menuItem_Save_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Save save = new Save();
                if (ProjProperties.Singleton == null)
                    return;
                if (ProjProperties.Singleton.FileName == null)
                    return;
                if (ProjProperties.Singleton.FileName.Equals(string.Empty))
                {
                    if (save.SaveDialog(false))
                    {
                        Title = "PipeCAD - " + ProjProperties.Singleton.FileName;
                        AddRecentFiles();
                        Common.ProjectChanged = false;
                    }
                }
                else
                {
                    // A project that already has a file name is written to that file directly,
                    // with no dialog, and the title and changed flag are left as they are here.
                    save.SaveFile(ProjProperties.Singleton.FileName);
                }
            }
            catch { }
        }

        /// <summary>
        /// Always asks for a file name. Only a confirmed dialog updates the title and recent files
        /// and marks the project unchanged.
        /// </summary>
        private void menuItem_SaveAs_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Save save = new Save();
                if (save.SaveDialog(false))
                {
                    Title = "PipeCAD - " + ProjProperties.Singleton.FileName;
                    AddRecentFiles();
                    Common.ProjectChanged = false;
                }
            }
            catch { }
        }

        private void menuItem_ExportDxf_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Save save = new Save();
                // Passes true where the save commands pass false, and the result is not used.
                save.SaveDialog(true);
            }
            catch { }
        }

        /// <summary>
        /// SaveProjectChanged runs first, and a false result ends the handler before the open
        /// dialog appears. A successful open updates the title and recent files.
        /// </summary>
        private void menuItem_Open_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Save save = new Save();
                if (!SaveProjectChanged())
                    return;
                if (save.OpenFileDialog(this))
                {
                    Title = "PipeCAD - " + ProjProperties.Singleton.FileName;
                    AddRecentFiles();
                }
            }
            catch { }
        }

        /// <summary>
        /// Toggles point radius display. The new state is written as "1" or "0" to the internal
        /// snap settings so it persists, and the menu background shows it. All objects are redrawn
        /// so the change appears at once.
        /// </summary>
        private void menuItem_PointRadius_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (HoleSizes.Singleton.PointDisplayed)
                {
                    HoleSizes.Singleton.PointDisplayed = false;
                    menuItem_PointRadius.Background = UNSELECTED_MENU_BACKGROUND;
                    XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.SNAP, XmlReader.InternalNode.POINTRADIUS, "0");
                }
                else
                {
                    HoleSizes.Singleton.PointDisplayed = true;
                    menuItem_PointRadius.Background = SELECTED_MENU_BACKGROUND;
                    XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.SNAP, XmlReader.InternalNode.POINTRADIUS, "1");
                }
                Pipecad.Singleton.RedrawAllObjects(false);
            }
            catch { }
        }

        /// <summary>
        /// Renames a tree node on double click. A single click records the item's expanded state.
        /// The second click renames only if that state is unchanged, so a double click that
        /// expanded or collapsed the node does not also start a rename.
        /// </summary>
        private void mainTreeView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                TreeViewItem item = VisualUpwardSearch(e.OriginalSource as DependencyObject);
                if (item != null)
                {
                    if (e.ClickCount > 1)
                    {
                        if (item.IsExpanded == _isTreeViewExpanded)
                        {
                            item.Focus();
                            menuItem_TreeViewNodeRename_Click(item, null);
                            // Marking the event handled keeps the double click from reaching the
                            // tree view item as well.
                            e.Handled = true;
                        }
                    }
                    else
                        _isTreeViewExpanded = item.IsExpanded;
                }
            }
            catch { }
        }

        private void mainTreeView_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F2)
            {
                // F2 passes the tree view itself as sender, while a double click passes the
                // clicked item.
                menuItem_TreeViewNodeRename_Click(sender, null);
            }
        }

        /// <summary>
        /// Climbs visual parents from the clicked element, such as a text block inside the header,
        /// to the nearest TreeViewItem. It returns null when the click was outside every item.
        /// </summary>
        private TreeViewItem VisualUpwardSearch(DependencyObject source)
        {
            while (source != null && !(source is TreeViewItem))
                source = VisualTreeHelper.GetParent(source);

            return source as TreeViewItem;
        }

        /// <summary>
        /// Widens the range [minimum, maximum] to include value. With the starting values of 1e20
        /// and -1e20 used by print, the first value sets both ends.
        /// </summary>
        private void GetMargins(double value, ref double minimum, ref double maximum)
        {
            if (value < minimum)
                minimum = value;
            if (value > maximum)
                maximum = value;
        }

        /// <summary>
        /// Prints the drawable objects of the current pipe run as a bitmap of the snap grid. Zoom
        /// and scroll are first set to 100 and the top-left corner, and they are restored after
        /// printing or when there is nothing to print.
        /// </summary>
        private void menuItem_Print_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                double tmpZoom = slider_Zoomer.Value;
                slider_Zoomer.Value = 100;
                double tmpVerticalOffset = scrollBar_gridScroll.VerticalOffset;
                double tmpHorizontalOffset = scrollBar_gridScroll.HorizontalOffset;
                scrollBar_gridScroll.ScrollToLeftEnd();
                scrollBar_gridScroll.ScrollToTop();

                double minX = 1e20;
                double maxX = -1e20;
                double minY = 1e20;
                double maxY   = -1e20;
                if (Pipecad.Singleton.ObjectsDatabase.CadObjectsDatabase.Count <= 0)
                {
                    slider_Zoomer.Value = tmpZoom;
                    scrollBar_gridScroll.ScrollToVerticalOffset(tmpVerticalOffset);
                    scrollBar_gridScroll.ScrollToHorizontalOffset(tmpHorizontalOffset);
                    return;
                }
                // Builds a bounding box from each object's figure. Which points count depends on
                // the type: the start and two control points of a Bezier, the margin and size of a
                // rectangle, both ends of a line, only the start of a capillary path, only the
                // top-left margin of a hole's ellipse, and every point of a detector polygon.
                foreach (CadObject obj in Pipecad.Singleton.ObjectsDatabase.CadObjectsDatabase)
                {
                    if (PiperunManager.Singleton.IsDrawableObject(obj, PiperunManager.Singleton.CurrentPipe))
                    {
                        if (obj is BezierObject)
                        {
                            GetMargins(((BezierObject)obj)._figure.StartPoint.X, ref minX, ref maxX);
                            GetMargins(((BezierObject)obj)._figure.StartPoint.Y, ref minY, ref maxY);
                            GetMargins(((BezierObject)obj)._bezier.Point2.X, ref minX, ref maxX);
                            GetMargins(((BezierObject)obj)._bezier.Point2.Y, ref minY, ref maxY);
                            GetMargins(((BezierObject)obj)._bezier.Point3.X, ref minX, ref maxX);
                            GetMargins(((BezierObject)obj)._bezier.Point3.Y, ref minY, ref maxY);
                        }
                        else if (obj is LabelObject)
                        {
                            if (((LabelObject)obj).DrawingFigure is Rectangle)
                            {
                                GetMargins(((Rectangle)((LabelObject)obj).DrawingFigure).Margin.Left, ref minX, ref maxX);
                                GetMargins(((Rectangle)((LabelObject)obj).DrawingFigure).Margin.Top, ref minY, ref maxY);
                                GetMargins(((Rectangle)((LabelObject)obj).DrawingFigure).Margin.Left + ((Rectangle)((LabelObject)obj).DrawingFigure).Width, ref minX, ref maxX);
                                GetMargins(((Rectangle)((LabelObject)obj).DrawingFigure).Margin.Top + ((Rectangle)((LabelObject)obj).DrawingFigure).Height, ref minY, ref maxY);
                            }
                        }
                        else if (obj is DxfObject)
                        {
                            if (((DxfObject)obj).DrawingFigure is Rectangle)
                            {
                                GetMargins(((Rectangle)((DxfObject)obj).DrawingFigure).Margin.Left, ref minX, ref maxX);
                                GetMargins(((Rectangle)((DxfObject)obj).DrawingFigure).Margin.Top, ref minY, ref maxY);
                                GetMargins(((Rectangle)((DxfObject)obj).DrawingFigure).Margin.Left + ((Rectangle)((DxfObject)obj).DrawingFigure).Width, ref minX, ref maxX);
                                GetMargins(((Rectangle)((DxfObject)obj).DrawingFigure).Margin.Top + ((Rectangle)((DxfObject)obj).DrawingFigure).Height, ref minY, ref maxY);
                            }
                        }
                        else if (obj is DrawingObject)
                        {
                            if (((DrawingObject)obj).DrawingFigure is Rectangle)
                            {
                                GetMargins(((Rectangle)((DrawingObject)obj).DrawingFigure).Margin.Left, ref minX, ref maxX);
                                GetMargins(((Rectangle)((DrawingObject)obj).DrawingFigure).Margin.Top, ref minY, ref maxY);
                                GetMargins(((Rectangle)((DrawingObject)obj).DrawingFigure).Margin.Left + ((Rectangle)((DrawingObject)obj).DrawingFigure).Width, ref minX, ref maxX);
                                GetMargins(((Rectangle)((DrawingObject)obj).DrawingFigure).Margin.Top + ((Rectangle)((DrawingObject)obj).DrawingFigure).Height, ref minY, ref maxY);
                            }
                        }
                        else if (obj is Cad2ptObject)
                        {
                            if (((Cad2ptObject)obj).DrawingFigure is Line)
                            {                                    
                                GetMargins(((Line)((Cad2ptObject)obj).DrawingFigure).X1, ref minX, ref maxX);
                                GetMargins(((Line)((Cad2ptObject)obj).DrawingFigure).X2, ref minX, ref maxX);
                                GetMargins(((Line)((Cad2ptObject)obj).DrawingFigure).Y1, ref minY, ref maxY);
                                GetMargins(((Line)((Cad2ptObject)obj).DrawingFigure).Y2, ref minY, ref maxY);
                            }
                        }
                        else if (obj is CapillaryObject)
                        {
                            if (((CapillaryObject)obj).DrawingFigure is System.Windows.Shapes.Path)
                            {
                                GetMargins(((CapillaryObject)obj)._figure.StartPoint.X, ref minX, ref maxX);
                                GetMargins(((CapillaryObject)obj)._figure.StartPoint.Y, ref minY, ref maxY);
                            }
                        }
                        else if (obj is HoleObject)
                        {
                            if (((CadObject)obj).DrawingFigure is System.Windows.Shapes.Ellipse)
                            {
                                GetMargins(((System.Windows.Shapes.Ellipse)((CadObject)obj).DrawingFigure).Margin.Left, ref minX, ref maxX);
                                GetMargins(((System.Windows.Shapes.Ellipse)((CadObject)obj).DrawingFigure).Margin.Top, ref minY, ref maxY);
                            }
                        }
                        else if (obj is DetectorObject)
                        {
                            if (((CadObject)obj).DrawingFigure is Polygon)
                            {
                                foreach (System.Windows.Point point in ((Polygon)((CadObject)obj).DrawingFigure).Points)
                                {
                                    GetMargins(point.X, ref minX, ref maxX);
                                    GetMargins(point.Y, ref minY, ref maxY);
                                }
                            }
                        }
                    }
                }

                // Pads the box by 20 on each side and clamps the low side at 0. Objects spanning x
                // 50 to 300 give minX 30, maxX 320 and a width of 290.
                minX -= 20;
                if (minX < 0)
                    minX = 0;
                maxX += 20;
                minY -= 20;
                if (minY < 0)
                    minY = 0;
                maxY += 20;

                double width = maxX - minX;
                double height = maxY - minY;
                System.Windows.Controls.PrintDialog printDialog = new System.Windows.Controls.PrintDialog();
                if (printDialog.ShowDialog() == true)
                {
                    PrintCapabilities capabilities = printDialog.PrintQueue.GetPrintCapabilities(printDialog.PrintTicket);
                    FlowDocument fixedDoc = new FlowDocument();
                    // The printable size is the imageable extent minus its origin.
                    double pageWidth = capabilities.PageImageableArea.ExtentWidth - capabilities.PageImageableArea.OriginWidth;
                    double pageHeight = capabilities.PageImageableArea.ExtentHeight - capabilities.PageImageableArea.OriginHeight;
                    fixedDoc.ColumnWidth = capabilities.PageImageableArea.ExtentWidth;
                   
                    // Headline text
                    Paragraph headline = new Paragraph();
                    headline.Padding = new System.Windows.Thickness(10, 10, 10, 10);
                    headline.FontFamily = new System.Windows.Media.FontFamily("Arial");
                    headline.FontSize = 14;
                    headline.TextAlignment = TextAlignment.Center;
                    string headlineText = String.Empty;
                    if (!String.IsNullOrEmpty(ProjProperties.Singleton.ProjectName))
                        headlineText += ProjProperties.Singleton.ProjectName;
                    headline.Inlines.Add(headlineText);

                    Paragraph bodyContent = new Paragraph();
                    // The captured area is at least one page in each direction. If it would run
                    // past the grid's right or bottom edge, its start shifts back, but not below
                    // 0. With minX 30, width raised to 800 and a grid 700 wide, tmpMaxX is 700 and
                    // minX becomes 0.
                    width = Math.Max(pageWidth, width);
                    height = Math.Max(pageHeight, height);
                    double tmpMaxX = Math.Min(minX + width, grid_SnapGrid.ActualWidth);
                    double tmpMaxY = Math.Min(minY + height, grid_SnapGrid.ActualHeight);
                    minX = Math.Max(0, tmpMaxX - width);
                    minY = Math.Max(0, tmpMaxY - height);
                    // Rendering at 96 dpi gives one pixel per device-independent unit. Width and
                    // height are truncated to whole pixels.
                    RenderTargetBitmap renderTarget = new RenderTargetBitmap((int)width, (int)height, 96, 96, PixelFormats.Default);
                    DrawingVisual visual = new DrawingVisual();
                    using (DrawingContext context = visual.RenderOpen())
                    {
                        // The brush's absolute viewbox picks the box region out of the grid in the
                        // grid's own coordinates and stretches it over a rectangle at the bitmap's
                        // origin.
                        VisualBrush brush = new VisualBrush(grid_SnapGrid);
                        brush.ViewboxUnits = BrushMappingMode.Absolute;
                        Rect viewboxSize = new Rect(new System.Windows.Point(minX, minY), new System.Windows.Point(minX + width, minY + height));
                        brush.Viewbox = viewboxSize;
                        context.DrawRectangle(brush, null, new Rect(new System.Windows.Point(0, 0), new System.Windows.Size(width, height)));
                        context.Close();
                    }

                    renderTarget.Render(visual);
                    System.Windows.Controls.Image printImage = new System.Windows.Controls.Image();
                    printImage.Source = renderTarget;

                    bodyContent.Inlines.Add(printImage);                 
                    fixedDoc.Blocks.Add(bodyContent);

                    IDocumentPaginatorSource paginatorSource = fixedDoc;
                    // The bitmap sits in a flow document whose column width is the page extent,
                    // and it is printed through that document's paginator.
                    printDialog.PrintDocument(paginatorSource.DocumentPaginator, "PipeCAD Results");
                }
                slider_Zoomer.Value = tmpZoom;
                scrollBar_gridScroll.ScrollToVerticalOffset(tmpVerticalOffset);
                scrollBar_gridScroll.ScrollToHorizontalOffset(tmpHorizontalOffset);
            }
            catch (System.Exception ex)
            {
                // Unlike the other handlers, print failures are shown in a message box.
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Quick setup turns off the 3D perspective while its dialog is open and restores it
        /// afterwards. The first time, the new project handler runs, and the setup dialog opens
        /// only if the project is left unchanged. Later calls reopen the existing instance.
        /// </summary>
        private void menuItem_FastSetup_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bool temp = Zoomer.Singleton.Perspective;
                Zoomer.Singleton.Perspective = false;
                if (FastSetup.singleton == null)
                {
                    menuItem_New_Click(null, null);
                    if (!Common.ProjectChanged)
                    {
                        FastSetup fastSetup = new FastSetup();
                        fastSetup.ShowDialog();
                    }
                }
                else
                    FastSetup.singleton.ShowDialog();
                Zoomer.Singleton.Perspective = temp;
                // Once perspective is back on, the 3D view is floated if it is docked.
                if (Zoomer.Singleton.Perspective && !layout3DView.IsFloating)
                    ThreeD_float();
            }
            catch { }
        }

        /// <summary>
        /// Centres the grid on the detector of the current pipe run, or on any detector if that run
        /// has none, or on the origin if there is no detector. With a detector, the perspective
        /// camera is also turned to face it.
        /// </summary>
        private void menuItem_Move_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DetectorObject detector = Pipecad.Singleton.ObjectsDatabase.GetDetectorFromPipeRun(PiperunManager.Singleton.CurrentPipe);
                if (detector == null)
                    detector = Pipecad.Singleton.ObjectsDatabase.GetDetector();
                if (detector == null)
                    Snapgrid.Singleton.CenterAxisToPosition(new Coordinate(0,0,0));
                else
                {
                    Snapgrid.Singleton.CenterAxisToPosition(detector.StartPosition);
                    Point3D pCam = perspectiveCamera.Position;
                    double pDirX = detector.StartPosition.X;
                    // Y is negated to map the detector position into the 3D scene. With the camera
                    // at (0, 0, 100) and the detector at (10, 20, 0), the look direction is (10,
                    // -20, -100).
                    double pDirY = -detector.StartPosition.Y;
                    double pDirZ = detector.StartPosition.Z;
                    Vector3D pDirVec = new Vector3D(pDirX - pCam.X, pDirY - pCam.Y, pDirZ - pCam.Z);
                    perspectiveCamera.LookDirection = pDirVec;
                }
            }
            catch { }
        }

        /// <summary>
        /// Toggles the reference display the same way as point radius and saves the state as "1" or
        /// "0", but does not redraw.
        /// </summary>
        private void menuItem_References_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (HoleSizes.Singleton.ReferenceDisplayed)
                {
                    HoleSizes.Singleton.ReferenceDisplayed = false;
                    menuItem_References.Background = UNSELECTED_MENU_BACKGROUND;
                    XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.SNAP, XmlReader.InternalNode.REFERENCES, "0");
                }
                else
                {
                    HoleSizes.Singleton.ReferenceDisplayed = true;
                    menuItem_References.Background = SELECTED_MENU_BACKGROUND;
                    XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.SNAP, XmlReader.InternalNode.REFERENCES, "1");
                }
            }
            catch { }
        }

        private void menuItem_Report_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.DefaultExt = ".html";
                saveFileDialog.Filter = "Hyper Text Markup Language file (*.html) | *.html";

                // The default report name comes from the window title: the text after the last
                // path separator, without its extension.
                if (Title != null)
                    saveFileDialog.FileName = System.IO.Path.GetFileNameWithoutExtension(Title);

                if (saveFileDialog.ShowDialog() == true)
                {
                    // The report is opened with the shell's default program for .html files only
                    // if generation succeeds.
                    if (new HtmlReport().Generate(saveFileDialog.FileName))
                        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(saveFileDialog.FileName) { UseShellExecute = true });
                }

            }
            catch { }
        }
    }
}
