/*
 * Keeps the main window in step with the chosen drawing tool and the selection.
 * RefreshIconsBackground highlights the ribbon button of the tool in IsSelectedType, rewires the
 * snap grid's mouse handlers and redraws the 3D view. AddDetector validates a new detector's
 * position, builds its tree entry with five pipe runs, then draws and registers it. It then
 * rebuilds the aspirator speed menu through AddMenuAspiratorSpeed, whose entries are handled by
 * menuItem_AspiratorSpeed_Click. ManageCopyPasteButtons sets copy, cut and paste from the
 * selection and the detector limit, and the remaining handlers cover wheel zoom and scroll,
 * opening a recent file and the splitter cursor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Media3D;
using System.Windows.Threading;
using Xceed.Wpf.AvalonDock;
using System.Xml.Serialization;
using PipeCAD.Core;
using PipeCAD.CadObjects;
using PipeCAD.Drawings;
using PipeCAD.Misc;
using PipeCAD.Languages;
using System.Windows.Media.Imaging;
using System.Data;
using System.Windows.Controls.Primitives;
using System.Windows.Resources;

namespace PipeCAD
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : System.Windows.Controls.Ribbon.RibbonWindow
    {
        #region Layout

        /// <summary>
        /// Puts the window into the mode of the tool held in IsSelectedType. Every tool button is
        /// cleared and every snap-grid handler detached first; then one button is highlighted and
        /// at most one click handler attached. Repeated calls therefore never stack handlers, so a
        /// click never runs two tools.
        /// </summary>
        public void RefreshIconsBackground()
        {
            System.Windows.Media.SolidColorBrush transparentBrush = System.Windows.Media.Brushes.Transparent;
            // The highlight reuses the hover brush of the detector button, so the selected tool
            // looks like a hovered one.
            System.Windows.Media.Brush mouseOverBrush = menuItem_Detector.MouseOverBackground;

            menuItem_Cursor.Background = transparentBrush;
            menuItem_Devices.Background = transparentBrush;
            menuItem_Display.Background = transparentBrush;
            menuItem_Detector.Background = transparentBrush;
            menuItem_Capillary.Background = transparentBrush;
            menuItem_Endcap.Background = transparentBrush;
            menuItem_Hole.Background = transparentBrush;
            menuItem_Outline.Background = transparentBrush;
            menuItem_Bezier.Background = transparentBrush;
            menuItem_Pipe.Background = transparentBrush;
            menuItem_Label.Background = transparentBrush;
            menuItem_Move.Background = transparentBrush;
            menuItem_Ancillaries.Background = transparentBrush;
            menuItem_Burner.Background = transparentBrush;

            // Removing a handler that is not attached does nothing, so every handler any tool
            // might use is detached unconditionally.
            grid_SnapGrid.MouseLeftButtonDown -= grid_SnapGrid_CadObject_MouseClick;
            grid_SnapGrid.MouseLeftButtonDown -= grid_SnapGrid_Cad2ptObject_MouseClick;
            grid_SnapGrid.MouseLeftButtonDown -= grid_SnapGrid_LabelObject_MouseClick;
            grid_SnapGrid.MouseLeftButtonDown -= grid_SnapGrid_CursorObject_MouseClick;
            // The move and mouse-up handlers are only detached here; this method attaches none of
            // them.
            grid_SnapGrid.MouseMove -= grid_SnapGrid_Cad3ptObject_MouseMove;
            grid_MainGrid.MouseUp -= grid_SnapGrid_Cad3ptObject_MouseUp;
            grid_SnapGrid.MouseMove -= grid_SnapGrid_Cad2ptObject_MouseMove;
            grid_MainGrid.MouseUp -= grid_SnapGrid_Cad2ptObject_MouseUp;
            grid_SnapGrid.MouseMove -= grid_SnapGrid_ReversedCad2ptObject_MouseMove;
            grid_MainGrid.MouseUp -= grid_SnapGrid_ReversedCad2ptObject_MouseUp;
            grid_SnapGrid.MouseMove -= grid_SnapGrid_LabelObject_MouseMove;
            grid_MainGrid.MouseUp -= grid_SnapGrid_LabelObject_MouseUp;
            grid_SnapGrid.MouseMove -= grid_SnapGrid_CursorObject_MouseMove;
            grid_MainGrid.MouseUp -= grid_SnapGrid_CursorObject_MouseUp;

            PipecadObjectDatabase database = Pipecad.Singleton.ObjectsDatabase;

            // With no database the method stops here, leaving all buttons plain and no click
            // handler on the grid; the cursor, status icon and drawing stay unchanged.
            if(database == null)
            {
                return;
            }

            // Switching tools drops the current selection.
            database.DeselectAllItems();

            this.Cursor = System.Windows.Input.Cursors.Arrow;

            // Detector and display share the Devices button, and the heater box, condensation
            // trap, external filter, PSU and battery share the Ancillaries button. Pipe, outline
            // and Bezier use the two-point click handler and label uses its own. The default case
            // uses the cursor handler, and the rest use the single-point one.
            switch (IsSelectedType)
            {
                case ObjectType.DETECTOR_OBJECT_TYPE:
                    menuItem_Devices.Background = mouseOverBrush;
                    grid_SnapGrid.MouseLeftButtonDown += grid_SnapGrid_CadObject_MouseClick;
                    imgStatusBarIcon.Source = new BitmapImage(new Uri("Images/detector_front.gif", UriKind.Relative));
                    break;
                case ObjectType.DISPLAY_OBJECT_TYPE:
                    menuItem_Devices.Background = mouseOverBrush;
                    grid_SnapGrid.MouseLeftButtonDown += grid_SnapGrid_CadObject_MouseClick;
                    imgStatusBarIcon.Source = new BitmapImage(new Uri("Images/display.gif", UriKind.Relative));
                    break;
                case ObjectType.PIPE_OBJECT_TYPE:
                    menuItem_Pipe.Background = mouseOverBrush;
                    grid_SnapGrid.MouseLeftButtonDown += grid_SnapGrid_Cad2ptObject_MouseClick;
                    imgStatusBarIcon.Source = new BitmapImage(new Uri("Images/pipe.ico", UriKind.Relative));
                    break;
                case ObjectType.ENDCAP_OBJECT_TYPE:
                    menuItem_Endcap.Background = mouseOverBrush;
                    grid_SnapGrid.MouseLeftButtonDown += grid_SnapGrid_CadObject_MouseClick;
                    imgStatusBarIcon.Source = new BitmapImage(new Uri("Images/endcap.ico", UriKind.Relative));
                    break;
                case ObjectType.CAPILLARY_OBJECT_TYPE:
                    menuItem_Capillary.Background = mouseOverBrush;
                    grid_SnapGrid.MouseLeftButtonDown += grid_SnapGrid_CadObject_MouseClick;
                    imgStatusBarIcon.Source = new BitmapImage(new Uri("Images/capillary.ico", UriKind.Relative));
                    break;
                case ObjectType.HOLE_OBJECT_TYPE:
                    menuItem_Hole.Background = mouseOverBrush;
                    grid_SnapGrid.MouseLeftButtonDown += grid_SnapGrid_CadObject_MouseClick;
                    imgStatusBarIcon.Source = new BitmapImage(new Uri("Images/hole.ico", UriKind.Relative));
                    break;
                case ObjectType.OUTLINE_OBJECT_TYPE:
                    menuItem_Outline.Background = mouseOverBrush;
                    grid_SnapGrid.MouseLeftButtonDown += grid_SnapGrid_Cad2ptObject_MouseClick;
                    imgStatusBarIcon.Source = new BitmapImage(new Uri("Images/outline.ico", UriKind.Relative));
                    break;
                case ObjectType.BEZIER_OBJECT_TYPE:
                    menuItem_Bezier.Background = mouseOverBrush;
                    grid_SnapGrid.MouseLeftButtonDown += grid_SnapGrid_Cad2ptObject_MouseClick;
                    imgStatusBarIcon.Source = new BitmapImage(new Uri("Images/curve.ico", UriKind.Relative));
                    break;
                case ObjectType.LABEL_OBJECT_TYPE:
                    menuItem_Label.Background = mouseOverBrush;
                    grid_SnapGrid.MouseLeftButtonDown += grid_SnapGrid_LabelObject_MouseClick;
                    imgStatusBarIcon.Source = new BitmapImage(new Uri("Images/label.ico", UriKind.Relative));
                    break;
                // Move only changes the cursor to a hand and highlights its button; it attaches no
                // grid handler and keeps the previous status-bar icon.
                case ObjectType.MOVE_OBJECT_TYPE:
                    this.Cursor = System.Windows.Input.Cursors.Hand;
                    menuItem_Move.Background = mouseOverBrush;
                    break;
                case ObjectType.HEATERBOX_OBJECT_TYPE:
                    menuItem_Ancillaries.Background = mouseOverBrush;
                    grid_SnapGrid.MouseLeftButtonDown += grid_SnapGrid_CadObject_MouseClick;
                    imgStatusBarIcon.Source = new BitmapImage(new Uri("Images/heater.png", UriKind.Relative));
                    break;
                case ObjectType.CONDENSATIONTRAP_OBJECT_TYPE:
                    menuItem_Ancillaries.Background = mouseOverBrush;
                    grid_SnapGrid.MouseLeftButtonDown += grid_SnapGrid_CadObject_MouseClick;
                    imgStatusBarIcon.Source = new BitmapImage(new Uri("Images/condensation.png", UriKind.Relative));
                    break;
                case ObjectType.EXTERNALFILTER_OBJECT_TYPE:
                    menuItem_Ancillaries.Background = mouseOverBrush;
                    grid_SnapGrid.MouseLeftButtonDown += grid_SnapGrid_CadObject_MouseClick;
                    imgStatusBarIcon.Source = new BitmapImage(new Uri("Images/filter.png", UriKind.Relative));
                    break;
                case ObjectType.PSU_OBJECT_TYPE:
                    menuItem_Ancillaries.Background = mouseOverBrush;
                    grid_SnapGrid.MouseLeftButtonDown += grid_SnapGrid_CadObject_MouseClick;
                    imgStatusBarIcon.Source = new BitmapImage(new Uri("Images/psu.gif", UriKind.Relative));
                    break;
                case ObjectType.BATTERY_OBJECT_TYPE:
                    menuItem_Ancillaries.Background = mouseOverBrush;
                    grid_SnapGrid.MouseLeftButtonDown += grid_SnapGrid_CadObject_MouseClick;
                    imgStatusBarIcon.Source = new BitmapImage(new Uri("Images/battery.gif", UriKind.Relative));
                    break;
                case ObjectType.BURNER_OBJECT_TYPE:
                    menuItem_Burner.Background = mouseOverBrush;
                    grid_SnapGrid.MouseLeftButtonDown += grid_SnapGrid_CadObject_MouseClick;
                    imgStatusBarIcon.Source = new BitmapImage(new Uri("Images/burner.ico", UriKind.Relative));
                    break;
                // Any other value falls back to the cursor tool with the cursor click handler.
                default:
                    menuItem_Cursor.Background = mouseOverBrush;
                    grid_SnapGrid.MouseLeftButtonDown += grid_SnapGrid_CursorObject_MouseClick;
                    imgStatusBarIcon.Source = new BitmapImage(new Uri("Images/cursor.ico", UriKind.Relative));
                    break;
            }

            // Redraws the 3D view once the mode and selection have changed.
            Populate3D.Singleton.RefreshDrawing();
        }

        /// <summary>
        /// Rebuilds the aspirator speed menu for the given detector. A null detector leaves the
        /// menu as it was, and an exception is swallowed, so a failure mid-loop leaves a partly
        /// built menu.
        /// </summary>
        public void AddMenuAspiratorSpeed(DetectorObject detector)
        {
            try
            {
                if (detector != null)
                {
                    menuItem_AspiratorSpeed.IsEnabled = true;
                    
                    // The menu is disabled again when the selected tree item sits directly under
                    // the tree view, that is, a top-level entry rather than one nested under
                    // another item.
                    if( (mainTreeView.SelectedItem != null) && (mainTreeView.SelectedItem is System.Windows.Controls.TreeViewItem) &&
                        (((System.Windows.Controls.TreeViewItem)mainTreeView.SelectedItem).Parent is System.Windows.Controls.TreeView))
                    {
                        menuItem_AspiratorSpeed.IsEnabled = false;
                    }

                    // Click handlers are detached from the old entries before they are removed, so
                    // the discarded items no longer call menuItem_AspiratorSpeed_Click.
                    foreach (System.Windows.Controls.Ribbon.RibbonApplicationMenuItem mic in menuItem_AspiratorSpeed.Items)
                    {
                        mic.Click -= menuItem_AspiratorSpeed_Click;
                    }

                    menuItem_AspiratorSpeed.Items.Clear();

                    // Adds one checkable entry per speed the detector offers, headed 1 to n. With
                    // three speeds and AspiratorSpeed 2, the entries are "1", "2", "3" and the
                    // second is checked; a speed outside 1..n leaves none checked.
                    for (int i = 0; i < detector.GetAspiratorSpeeds(); i++)
                    {

                        System.Windows.Controls.Ribbon.RibbonApplicationMenuItem spdMenuItem = new System.Windows.Controls.Ribbon.RibbonApplicationMenuItem();
                        spdMenuItem.IsCheckable = true;
                        spdMenuItem.Header = (i + 1).ToString();
                        if (i + 1 == detector.AspiratorSpeed)
                        {
                            spdMenuItem.IsChecked = true;
                        }
                        spdMenuItem.Click += this.menuItem_AspiratorSpeed_Click;
                        menuItem_AspiratorSpeed.Items.Add(spdMenuItem);
                    }
                }
            }
            catch
            { 
            }
        }

        #endregion

        #region Drawing

        /// <summary>
        /// Places a new detector at the position and returns it, or returns null when a check fails
        /// or any exception occurs. Three checks run first, each showing its own error: the
        /// detector limit, another detector at the same place on the current pipe run's floor, and
        /// any other single-position object drawn on that floor at that position.
        /// </summary>
        public DetectorObject AddDetector(Coordinate position)
        {
            try
            {
                if (Pipecad.Singleton.ObjectsDatabase.GetNumberOfDetectors() >= _maxNumOfDetectors)
                {
                    ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_MAXDETECTORS, MessageBoxImage.Hand);
                    return null;
                }

                // The floor may be null; the same-detector check is then skipped, but the
                // per-object check still runs, passing null as the floor.
                TreeViewItem floor = PiperunManager.GetFloor(PiperunManager.Singleton.CurrentPipe);
                
                if ((floor != null) && Pipecad.Singleton.ObjectsDatabase.IsDetectorInCoordinate(position, floor))
                {
                    ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_DETECTORINPLACE, MessageBoxImage.Hand);
                    return null;
                }

                // Checks if is there one object in the same position
                foreach (CadObject obj in Pipecad.Singleton.ObjectsDatabase.CadObjectsDatabase.Where(s => ((s != null) && !(s is Cad2ptObject))))
                {
                    // Two-point objects such as pipes are filtered out above, so only objects with
                    // a single position can block the place.
                    if (PiperunManager.Singleton.IsDrawableObject(obj, floor) && position.AreEqual(obj.StartPosition))
                    {
                        ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_ONEOBJECTONPOS, MessageBoxImage.Hand);
                        return null;
                    }
                }
            
                // The tree entry takes the next identifier first, and its pipes then take the
                // following ones in the order pipe 1 to 4, then the exhaust pipe.
                TreeViewItem device = new TreeViewItem();
                device.Header = Translator.GetString("MENUITEM_DETECTOR", "Detector");
                device.Tag = PiperunManager.Singleton.GetNextIdentifier();

                // Add the default pipes - from 1 to 5 (exhaust)
                for (int i = 1; i <= 5; i++)
                {
                    TreeViewItem pipe = new TreeViewItem();

                    switch (i)
                    {
                        case 2:
                            pipe.Header = Translator.GetString("MENUITEM_PIPE2", "Pipe 2");
                            pipe.Tag = PiperunManager.Singleton.GetNextIdentifier();
                            break;
                        case 3:
                            pipe.Header = Translator.GetString("MENUITEM_PIPE3", "Pipe 3");
                            pipe.Tag = PiperunManager.Singleton.GetNextIdentifier();
                            break;
                        case 4:
                            pipe.Header = Translator.GetString("MENUITEM_PIPE4", "Pipe 4");
                            pipe.Tag = PiperunManager.Singleton.GetNextIdentifier();
                            break;
                        case 5:
                            pipe.Header = Translator.GetString("MENUITEM_EXHAUSTPIPE", "Exhaust pipe");
                            // The exhaust pipe's tag is the negated identifier, which sets it
                            // apart from the four pipe runs: if the next identifier is 12, its tag
                            // is -12.
                            pipe.Tag = -PiperunManager.Singleton.GetNextIdentifier();
                            break;
                        default:
                            pipe.Header = Translator.GetString("MENUITEM_PIPE1", "Pipe 1");
                            pipe.Tag = PiperunManager.Singleton.GetNextIdentifier();
                            break;                    
                    }

                    device.Items.Add(pipe);
                    device.IsExpanded = true;
                }

                PiperunManager.Singleton.AddDetectorTreeView(device);

                // A default height of -1 means none is set and the given Y stays; any other value
                // replaces the position's Y.
                if (this.detectorDefaultHeight != -1)
                {
                    position.Y = this.detectorDefaultHeight;
                }
                
                DetectorObject detector = new DetectorObject(position, device);
                // Reapplies, through SetDetectorType, the type the new detector already reports.
                detector.SetDetectorType(detector.GetDetectorType());
                
                PiperunManager.EnablePipeRunMenus(detector);
                // Pipe 1, the first child, becomes the current pipe run.
                PiperunManager.Singleton.SelectPipeRun((int)((TreeViewItem)(device.Items[0])).Tag, true);

            	detector.DrawObject();

                // The detector is added to the database after drawing; the speed menu is then
                // built from the detector object itself.
                Pipecad.Singleton.AddObject(detector);

                this.AddMenuAspiratorSpeed(detector);

                // The camera keeps its position and turns to look at the detector with its Y
                // negated: a detector at (2, 3, 1) is looked at as (2, -3, 1).
                Point3D camLoc = this.perspectiveCamera.Position;
                double x = detector.StartPosition.X;
                double y = -detector.StartPosition.Y;
                double z = detector.StartPosition.Z;

                Vector3D newDirection = new Vector3D(x - camLoc.X, y - camLoc.Y, z - camLoc.Z);
                perspectiveCamera.LookDirection = newDirection;

                return detector;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Copy and cut are enabled when at least one selected object is not a DrawingObject; a
        /// selection of only drawing objects, or an empty one, disables both.
        /// </summary>
        private void ManageCopyPasteButtons()
        {
            try
            {
                List<CadObject> copiableObjects = Pipecad.Singleton.ObjectsDatabase.GetSelectedObjects();

                if (copiableObjects.Count > 0)
                {
                    bool showCopy = false;

                    foreach (CadObject co in copiableObjects)
                    {
                        if (!(co is DrawingObject))
                        {
                            showCopy = true;
                            break;
                        }
                    }
                    
                    menuItem_Copy.IsEnabled = showCopy;
                    menuItem_Cut.IsEnabled = showCopy;
                }
                else
                {
                    menuItem_Copy.IsEnabled = false;
                    menuItem_Cut.IsEnabled = false;
                }

                // Paste is only updated while something has been copied, and it is disabled once
                // the detector count reaches _maxNumOfDetectors. With no copier the Paste button
                // keeps its state. Exceptions are swallowed, leaving the buttons as set up to that
                // point.
                if (_copier != null)
                {
                    //Don't allow to add detector if max. number of them reached
                    int detectors = Pipecad.Singleton.ObjectsDatabase.GetNumberOfDetectors();
                    if (detectors >= _maxNumOfDetectors)
                    {
                        menuItem_Paste.IsEnabled = false;
                    }
                    else
                    {
                        menuItem_Paste.IsEnabled = true;
                    }
                }
            }
            catch
            {             
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Control with the wheel zooms, and Shift with the wheel scrolls the grid sideways. The
        /// modifiers must match exactly, so Control+Shift does neither, and a zero delta is
        /// ignored.
        /// </summary>
        private void RibbonWindow_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {//mouse wheel - zooming and scrolling

            try
            {
                //zooming
                if (e.Delta > 0 && System.Windows.Input.Keyboard.Modifiers == System.Windows.Input.ModifierKeys.Control)
                {

                    // Zooming in goes through the same handler as the plus button.
                    this.button_plus_Click(null, null);

                    //object editing - can change object only in case when no object is selected
                    //needed for correct shaping Detector's buble cover
                    //cursor is skipped
                    if (_currentlyEditingObject != null && _currentlyEditingObject.IsSelected == false && !(_currentlyEditingObject is CursorObject))
                    {
                        // After a zoom, the object being edited is cleared and redrawn, but only
                        // when it is not selected and is not the cursor.
                        _currentlyEditingObject.ClearObject();
                        _currentlyEditingObject.DrawObject();
                    }

                    e.Handled = true;
                }
                else if (e.Delta < 0 && System.Windows.Input.Keyboard.Modifiers == System.Windows.Input.ModifierKeys.Control)
                {
                    
                    this.button_minus_Click(null, null);

                    //object editing - can change object only in case when no object is selected
                    //needed for correct shaping Detector's buble cover
                    //cursor is skipped
                    if (_currentlyEditingObject != null && _currentlyEditingObject.IsSelected == false && !(_currentlyEditingObject is CursorObject))
                    {
                        _currentlyEditingObject.ClearObject();
                        _currentlyEditingObject.DrawObject();
                    }
                    e.Handled = true;
                }

                //scrolling
                if (e.Delta > 0 && System.Windows.Input.Keyboard.Modifiers == System.Windows.Input.ModifierKeys.Shift)
                {
                    // Wheel up scrolls right and wheel down scrolls left.
                    scrollBar_gridScroll.LineRight();

                    e.Handled = true;
                }
                else if (e.Delta < 0 && System.Windows.Input.Keyboard.Modifiers == System.Windows.Input.ModifierKeys.Shift)
                {
                    scrollBar_gridScroll.LineLeft();

                    e.Handled = true;
                }
            }
            catch { }
        }

        #endregion

        #region Buttons

        /// <summary>
        /// Opens a file from the recent list. When SaveProjectChanged returns true, the project is
        /// reset with the New handler and the file named by the clicked entry's tooltip is opened.
        /// On success the title shows the file name and FDS export is enabled; on failure the
        /// project is reset again.
        /// </summary>
        private void lbx_recentFiles_SelectionChanged(object sender, RoutedEventArgs e)
        {
            Save save = new Save();

            if (SaveProjectChanged())
            {
                this.menuItem_New_Click(null, null);

                // The path is read from the tooltip, so only a MenuItem source opens a file; any
                // other source leaves the freshly reset project.
                if(e.Source is MenuItem)
                {
                    MenuItem selectedFile = (MenuItem)e.Source;
                    if (save.OpenFile(selectedFile.ToolTip.ToString()) == true)
                    {
                        this.Title = "PipeCAD - " + ProjProperties.Singleton.FileName;
                        this.menuItem_ExportFDS.IsEnabled = true;
                    }
                    else
                    {
                        this.menuItem_New_Click(null, null);
                    }
                }
            }
        }

        /// <summary>
        /// Mouse.OverrideCursor applies to the whole application, so the west-east sizing cursor
        /// stays until MouseLeave sets it back to null.
        /// </summary>
        private void GridSplitter_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.SizeWE;
        }

        private void GridSplitter_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = null;
        }

        #endregion
    }
}
