/*
 * Handles the main ribbon window's tool, view, file and help commands. Each drawing-tool button
 * records the chosen object type in IsSelectedType and then calls RefreshIconsBackground so the
 * highlighted icon matches. Each view command sets the current view and zoom default view, redraws
 * every object, highlights its button and saves the choice to the internal settings. New and Close
 * first go through SaveProjectChanged, and only when it returns true do they tear down the current
 * project and switch the menu items on or off. The handlers share state through IsSelectedType,
 * _copier, isSaved, isDetectorPasteAvailable and the static Singleton.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using PipeCAD.Misc;
using PipeCAD.CadObjects;
using PipeCAD.Drawings;
using Microsoft.Win32;
using PipeCAD.Core;
using PipeCAD.Languages;
using PipeCAD.Dialogs;
using HelixToolkit.Wpf;
using System.Windows.Controls;
using System.Windows.Media.Media3D;
using PipeCAD.ControlForms;


namespace PipeCAD
{
    public partial class MainWindow : System.Windows.Controls.Ribbon.RibbonWindow
    {
        private const int MAX_NUM_OF_TREEVIEW_CHARS = 32;
        private const int MAX_NUM_OF_FLOORS = 12;
        private const int MAX_NUM_OF_CONDENSATION_TRAPS = 1;
        private const int MAX_NUM_OF_HEATER_BOXS = 1;
        private const int MAX_NUM_OF_EXTERNAL_FILTERS = 1;

        private bool _isTreeViewExpanded;
        private CadObject _currentlyEditingObject;
        private Coordinate _oldPosition;
        private Coordinate _menuPosition;
        private Coordinate _detectorOldPosition;
        /// <summary>
        /// Cleared to null when a new project starts, together with the disabled Copy and Cut
        /// items, so nothing copied from the previous project is carried over.
        /// </summary>
        private Copier _copier;
        private Point _initialPoint;
        private string _auxHeader;
        private int _count;

        /// <summary>
        /// Static handle to the window, which menuItem_Close_Click uses to reach mainViewPort when
        /// it removes object models.
        /// </summary>
        public static MainWindow Singleton;
        public BOMWindow BOMWin;
        public ResultsWindow ResultsWin;
        public PipeSchedule PipeScheduleWin;
        public DrillSchedule DrillScheduleWin;
        public System.Windows.Shapes.Line ReferenceLine;
        public Coordinate DetectorPosition;
        /// <summary>
        /// Set to true when menuItem_Close_Click goes ahead with closing, and to false when the
        /// user cancels or the save fails, so a caller can check the outcome after invoking the
        /// handler.
        /// </summary>
        public bool isSaved;
        public bool _populate3D;
        public CloseReason _closeReason;
        /// <summary>
        /// Reset to false whenever a new project is created.
        /// </summary>
        public bool isDetectorPasteAvailable;
        public bool isFloorPasteAvailable;

        private void button_Autohole_Click(object sender, RoutedEventArgs e)
        {
            AutoHole win = new PipeCAD.Dialogs.AutoHole();
            win.ShowDialog();
        }
        public void button_Calculator_Click(object sender, RoutedEventArgs e)
        {
            Calculate win = new PipeCAD.Dialogs.Calculate();
            win.ShowDialog();
        }
        public void button_Detector_Click(object sender, RoutedEventArgs e)
        {
            // All tool buttons follow the same two steps: store the object type that the next
            // placement will use, then refresh the icon backgrounds so the highlighted tool
            // matches IsSelectedType.
            IsSelectedType = ObjectType.DETECTOR_OBJECT_TYPE;

            RefreshIconsBackground();
        }
        public void button_HeaterBox_Click(object sender, RoutedEventArgs e)
        {
            IsSelectedType = ObjectType.HEATERBOX_OBJECT_TYPE;
            RefreshIconsBackground();
        }
        public void button_CondensationTrap_Click(object sender, RoutedEventArgs e)
        {
            IsSelectedType = ObjectType.CONDENSATIONTRAP_OBJECT_TYPE;
            RefreshIconsBackground();
        }
        public void button_ExternalFilter_Click(object sender, RoutedEventArgs e)
        {
            IsSelectedType = ObjectType.EXTERNALFILTER_OBJECT_TYPE;
            RefreshIconsBackground();
        }
        public void button_PSU_Click(object sender, RoutedEventArgs e)
        {
            IsSelectedType = ObjectType.PSU_OBJECT_TYPE;
            RefreshIconsBackground();
        }
        public void button_Battery_Click(object sender, RoutedEventArgs e)
        {
            IsSelectedType = ObjectType.BATTERY_OBJECT_TYPE;
            RefreshIconsBackground();
        }
        private void menuItem_Burner_Click(object sender, RoutedEventArgs e)
        {
            IsSelectedType = ObjectType.BURNER_OBJECT_TYPE;
            RefreshIconsBackground();
        }
        public void button_Display_Click(object sender, RoutedEventArgs e)
        {
            IsSelectedType = ObjectType.DISPLAY_OBJECT_TYPE;
            RefreshIconsBackground();
        }
        public void button_Endcap_Click(object sender, RoutedEventArgs e)
        {
            IsSelectedType = ObjectType.ENDCAP_OBJECT_TYPE;
            RefreshIconsBackground();
        }
        public void button_Hole_Click(object sender, RoutedEventArgs e)
        {
            IsSelectedType = ObjectType.HOLE_OBJECT_TYPE;
            RefreshIconsBackground();
        }
        private void button_Capillary_Click(object sender, RoutedEventArgs e)
        {
            IsSelectedType = ObjectType.CAPILLARY_OBJECT_TYPE;
            RefreshIconsBackground();
        }
        public void button_Pipe_Click(object sender, RoutedEventArgs e)
        {
            IsSelectedType = ObjectType.PIPE_OBJECT_TYPE;
            RefreshIconsBackground();
        }
        private void button_Outline_Click(object sender, RoutedEventArgs e)
        {
            IsSelectedType = ObjectType.OUTLINE_OBJECT_TYPE;
            RefreshIconsBackground();
        }
        private void button_Bezier_Click(object sender, RoutedEventArgs e)
        {
            IsSelectedType = ObjectType.BEZIER_OBJECT_TYPE;
            RefreshIconsBackground();
        }
        private void button_Label_Click(object sender, RoutedEventArgs e)
        {
            IsSelectedType = ObjectType.LABEL_OBJECT_TYPE;
            RefreshIconsBackground();
        }
        private void button_Cursor_Click(object sender, RoutedEventArgs e)
        {
            IsSelectedType = ObjectType.END_OF_TYPES;

            RefreshIconsBackground();
        }
        private void button_minus_Click(object sender, RoutedEventArgs e)
        {
            // Zoom steps by one tick, for example from 100 to 90 when TickFrequency is 10. The WPF
            // Slider keeps Value between its Minimum and Maximum, so repeated presses stop at the
            // ends.
            slider_Zoomer.Value -= slider_Zoomer.TickFrequency;
        }
        private void button_plus_Click(object sender, RoutedEventArgs e)
        {
            slider_Zoomer.Value += slider_Zoomer.TickFrequency;
        }
        private void menuItem_SnapGrid_Click(object sender, RoutedEventArgs e)
        {
            SnapGridProperties win = new PipeCAD.Dialogs.SnapGridProperties();
            win.ShowDialog();
        }
        private void menuItem_PlanView_Click(object sender, RoutedEventArgs e)
        {
            // The view must be set before RedrawAllObjects runs, so the redraw uses the new
            // projection. The index given to DefaultView follows the same scheme in all four view
            // handlers: plan 0, front 1, side 2, 3D 3.
            PiperunManager.Singleton.CurrentView = Common.View.PLAN_VIEW;
            Zoomer.Singleton.DefaultView = 0;

            Pipecad.Singleton.RedrawAllObjects(true);
            RefreshViewsBackground(menuItem_PlanView);

            // Saves the same index as a string, here "0", under VIEW/DEFAULT. The saved value must
            // match the DefaultView value set above so that the restored view agrees with it.
            XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.VIEW, XmlReader.InternalNode.DEFAULT, 0.ToString());

        }
        private void menuItem_FrontView_Click(object sender, RoutedEventArgs e)
        {
            PiperunManager.Singleton.CurrentView = Common.View.FRONT_VIEW;
            Zoomer.Singleton.DefaultView = 1;

            Pipecad.Singleton.RedrawAllObjects(true);
            RefreshViewsBackground(menuItem_FrontView);

            XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.VIEW, XmlReader.InternalNode.DEFAULT, 1.ToString());
        }
        private void menuItem_SideView_Click(object sender, RoutedEventArgs e)
        {
            PiperunManager.Singleton.CurrentView = Common.View.SIDE_VIEW;
            Zoomer.Singleton.DefaultView = 2;

            Pipecad.Singleton.RedrawAllObjects(true);
            RefreshViewsBackground(menuItem_SideView);

            XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.VIEW, XmlReader.InternalNode.DEFAULT, 2.ToString());
        }
        private void menuItem_ThreeDView_Click(object sender, RoutedEventArgs e)
        {
            PiperunManager.Singleton.CurrentView = Common.View.THREED_VIEW;
            Zoomer.Singleton.DefaultView = 3;

            Pipecad.Singleton.RedrawAllObjects(true);
            RefreshViewsBackground(menuItem_ThreeDView);
            XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.VIEW, XmlReader.InternalNode.DEFAULT, 3.ToString());

        }
        public void menuItem_New_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Continues only when SaveProjectChanged returns true: the project had no unsaved
                // changes, the user saved it, or the user chose to discard the changes.
                if (SaveProjectChanged())
                {
                    this.Title = "PipeCAD";
                    // Tears down the old run data, the snap-grid children and the 3D content
                    // before Pipecad.New builds the new project.
                    PiperunManager.Singleton.Dispose();
                    grid_SnapGrid.Children.Clear();
                    Populate3D.Singleton.ClearContent();

                    // Keep the display options over the new project
                    bool pointDisplayed = HoleSizes.Singleton.PointDisplayed;
                    bool referenceDisplayed = HoleSizes.Singleton.ReferenceDisplayed;
                    Pipecad.Singleton.New(false);
                    HoleSizes.Singleton.PointDisplayed = pointDisplayed;
                    HoleSizes.Singleton.ReferenceDisplayed = referenceDisplayed;

                    // A new project always starts with the cursor tool selected.
                    IsSelectedType = ObjectType.CURSOR_OBJECT_TYPE;
                    RefreshIconsBackground();

                    // Turns on the general drawing tools, while EnablePipeObjects(false) keeps the
                    // pipe-object tools switched off.
                    EnableMenuItem(ObjectType.CURSOR_OBJECT_TYPE, true);
                    EnableMenuItem(ObjectType.DETECTOR_OBJECT_TYPE, true);
                    EnableMenuItem(ObjectType.BEZIER_OBJECT_TYPE, true);
                    EnableMenuItem(ObjectType.OUTLINE_OBJECT_TYPE, true);
                    EnableMenuItem(ObjectType.CALCULATOR_OBJECT_TYPE, true);
                    EnableMenuItem(ObjectType.LABEL_OBJECT_TYPE, true);
                    EnableMenuItem(ObjectType.BURNER_OBJECT_TYPE, true);
                    EnablePipeObjects(false);

                    menuItem_Select.IsEnabled = true;
                    menuItem_SelectAll.IsEnabled = true;
                    menuItem_Print.IsEnabled = true;
                    menuItem_Close.IsEnabled = true;
                    menuItem_ThreeDView.IsEnabled = true;
                    menuItem_Real3D.IsEnabled = true;
                    menuItem_PlanView.IsEnabled = true;
                    menuItem_FrontView.IsEnabled = true;
                    menuItem_SideView.IsEnabled = true;
                    // Copy, Cut and FDS export start disabled because the new project has no
                    // selection yet.
                    menuItem_Copy.IsEnabled = false;
                    menuItem_Cut.IsEnabled = false;
                    menuItem_ExportFDS.IsEnabled = false;
                    _copier = null;
                    menuItem_ProjectProperties.IsEnabled = true;
                    menuItem_ImportDxf.IsEnabled = true;
                    menuItem_Properties.IsEnabled = true;
                    menuItem_CalcOptions.IsEnabled = true;
                    menuItem_Save.IsEnabled = true;
                    menuItem_SaveAs.IsEnabled = true;
                    menuItem_ExportDxf.IsEnabled = true;
                    menuItem_Btn_Close.IsEnabled = true;

                    text_Position.Visibility = Visibility.Visible;
                    mainTreeView.Visibility = Visibility.Visible;
                    grid_SnapGrid.Visibility = Visibility.Visible;
                    isDetectorPasteAvailable = false;

                    // Calls the new-floor handler directly with null sender and arguments, so that
                    // handler must work without them.
                    menuItem_NewFloor_Click(null, null);
                    // Drops the static FastSetup instance kept from the previous project.
                    FastSetup.singleton = null;
                    AddRecentFiles();

                    // If perspective mode is still on, floats the 3D view again and shows the
                    // Real3D button as active.
                    if (Zoomer.Singleton.Perspective)
                    {
                        ThreeD_float();
                        menuItem_Real3D.Background = menuItem_Detector.MouseOverBackground;
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Asks to save the current project if it has changed
        /// </summary>
        /// <returns>false if the user cancelled or the save failed</returns>
        private bool SaveProjectChanged()
        {
            // Outcomes: no pending changes or no project properties gives true; Cancel gives
            // false; Yes saves through a dialog or to the known file and gives false if that
            // fails; No clears the changed flag and gives true; any exception gives false.
            try
            {
                if (Common.ProjectChanged && ProjProperties.Singleton != null)
                {
                    // Name shown in the prompt when the project has never been saved to a file.
                    string fileName = "untitled.pl";
                    if (!ProjProperties.Singleton.FileName.Equals(string.Empty))
                    {
                        fileName = ProjProperties.Singleton.FileName;
                    }

                    MessageBoxResult result = ErrorMsg.YesNoCancelQuestion("'" + fileName + "'" + Translator.GetString("ERR_PROJECT_CHANGED", "has changed. Do you want to save the changes?"));
                    if (result == MessageBoxResult.Cancel)
                    {
                        return false;
                    }
                    if (result == MessageBoxResult.Yes)
                    {
                        Save save = new Save();
                        // An empty file name means the project has no path yet, so the user is
                        // asked for one through the save dialog.
                        if (ProjProperties.Singleton.FileName.Equals(string.Empty))
                        {
                            if (!save.SaveDialog(false))
                            {
                                return false;
                            }
                        }
                        else
                        {
                            if (!save.SaveFile(ProjProperties.Singleton.FileName))
                            {
                                return false;
                            }
                            // Only a direct save to the known file updates the recent-files list
                            // here.
                            AddRecentFiles();
                        }
                    }
                    else
                    {
                        // Declining clears the flag, so the discarded changes do not cause another
                        // prompt.
                        Common.ProjectChanged = false;
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        public void menuItem_Close_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (SaveProjectChanged())
                {
                    // Records that the close went ahead. It is set to false below when the user
                    // cancels or the save fails.
                    isSaved = true;
                    this.Title = "PipeCAD";
                    PiperunManager.Singleton.Dispose();
                    grid_SnapGrid.Children.Clear();
                    Populate3D.Singleton.ClearContent();
                    Pipecad.Singleton.CloseWindows();

                    // Each object is disposed and its visual model is removed from the viewport
                    // before ClearAll empties the database, so no model stays on screen without
                    // its object.
                    foreach (CadObject cadObject in Pipecad.Singleton.ObjectsDatabase.CadObjectsDatabase)
                    {
                        cadObject.Dispose();
                        Singleton.mainViewPort.Children.Remove((Visual3D)cadObject.VisualModel);
                    }
                    Pipecad.Singleton.ObjectsDatabase.ClearAll();

                    IsSelectedType = ObjectType.CURSOR_OBJECT_TYPE;
                    RefreshIconsBackground();

                    // Disables the same tool groups that New enables, plus the external windows,
                    // leaving only the commands that need no open project.
                    EnableMenuItem(ObjectType.CURSOR_OBJECT_TYPE, false);
                    EnableMenuItem(ObjectType.DETECTOR_OBJECT_TYPE, false);
                    EnableMenuItem(ObjectType.BEZIER_OBJECT_TYPE, false);
                    EnableMenuItem(ObjectType.OUTLINE_OBJECT_TYPE, false);
                    EnableMenuItem(ObjectType.CALCULATOR_OBJECT_TYPE, false);
                    EnableMenuItem(ObjectType.LABEL_OBJECT_TYPE, false);
                    EnablePipeObjects(false);
                    EnableExternalWindows(false);

                    menuItem_Select.IsEnabled = false;
                    menuItem_SelectAll.IsEnabled = false;
                    menuItem_Print.IsEnabled = false;
                    menuItem_Close.IsEnabled = false;
                    menuItem_Copy.IsEnabled = false;
                    menuItem_Cut.IsEnabled = false;
                    menuItem_References.IsEnabled = false;
                    menuItem_PointRadius.IsEnabled = false;
                    menuItem_Move.IsEnabled = false;
                    menuItem_ThreeDView.IsEnabled = false;
                    menuItem_Real3D.IsEnabled = false;
                    // Turning perspective off here means the next New does not float the 3D view
                    // again through its Perspective check.
                    Zoomer.Singleton.Perspective = false;
                    menuItem_PlanView.IsEnabled = false;
                    menuItem_FrontView.IsEnabled = false;
                    menuItem_SideView.IsEnabled = false;
                    // Clears every view-button highlight so no view looks active once no project
                    // is open.
                    menuItem_Real3D.Background = null;
                    menuItem_ThreeDView.Background = null;
                    menuItem_PlanView.Background = null;
                    menuItem_FrontView.Background = null;
                    menuItem_SideView.Background = null;
                    menuItem_ProjectProperties.IsEnabled = false;
                    menuItem_ImportDxf.IsEnabled = false;
                    menuItem_Properties.IsEnabled = false;
                    menuItem_CalcOptions.IsEnabled = false;
                    menuItem_Save.IsEnabled = false;
                    menuItem_SaveAs.IsEnabled = false;
                    menuItem_ExportDxf.IsEnabled = false;
                    menuItem_PipeType.IsEnabled = false;
                    menuItem_HoleSizes.IsEnabled = false;
                    menuItem_Undo.IsEnabled = false;
                    menuItem_Redo.IsEnabled = false;
                    menuItem_Btn_Close.IsEnabled = false;

                    grid_SnapGrid.Visibility = Visibility.Hidden;
                    text_Position.Visibility = Visibility.Hidden;
                    menuItem_Cursor.Background = null;

                    FastSetup.CloseFastSetup();
                    // The 3D layout is closed only while it still has a parent in the docking
                    // layout.
                    if (layout3DView.Parent != null)
                    {
                        layout3DView.Close();
                    }
                    AddRecentFiles();
                }
                else
                {
                    // The user cancelled or the save failed, so the project stays open.
                    isSaved = false;
                }
            }
            catch (Exception)
            {
            }
        }
        private void menuItem_Language_Click(object sender, RoutedEventArgs e)
        {
            PipeCAD.Dialogs.Language win = new PipeCAD.Dialogs.Language();
            win.ShowDialog();
        }
        private void menuItem_About_Click(object sender, RoutedEventArgs e)
        {
            About win = new PipeCAD.Dialogs.About();
            win.ShowDialog();
            // Marking the event handled stops the routed click from bubbling to parent elements.
            e.Handled = true;
        }
        private void menuItem_Contents_Click(object sender, RoutedEventArgs e)
        {
            Translator.ShowHelp();
            // e can be null when this handler is called directly from code rather than by a click.
            if (e != null)
            {
                e.Handled = true;
            }
        }
    }
}
