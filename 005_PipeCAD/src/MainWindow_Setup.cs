/*
 * Builds and wires up the main ribbon window. The constructor registers this instance as
 * Singleton, creates the helper singletons, loads menu strings and recent files, subscribes to
 * change events, creates the reference line and reads the detector limit, closing the window if
 * any step throws. Helper methods enable or disable groups of menu items and reset the selected
 * drawing tool. A preview key handler maps shortcuts onto the menu click handlers and nudges
 * selected objects by one granularity step along axes that depend on the current view. Closing
 * prompts to save unless the reason is EndTask and unsubscribes the change handlers; the tree
 * selection and zoom slider handlers update the active pipe run and the zoom.
 */
using System;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Controls.Ribbon;
using System.Diagnostics;
using System.Windows.Media.Media3D;
using System.Printing;
using System.Data;
using System.Xml.Linq;
using PipeCAD.Core;
using PipeCAD.Misc;
using PipeCAD.Languages;
using PipeCAD.Drawings;
using PipeCAD.Dialogs;
using View = PipeCAD.Core.Common.View;

namespace PipeCAD
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : RibbonWindow
    {
        // Dynamic painting variables
        private int _maxNumOfDetectors = 12;
        public Brush SELECTED_MENU_BACKGROUND = System.Windows.Media.Brushes.LightBlue;
        public Brush UNSELECTED_MENU_BACKGROUND = System.Windows.Media.Brushes.Transparent;
        /// <summary>
        /// Label that DisplayReferences adds to the snap grid to show a measured distance.
        /// </summary>
        public Label ReferenceText = new Label();
        /// <summary>
        /// Starts as END_OF_TYPES. Escape, and disabling pipe objects while one of them is
        /// selected, both set it back to CURSOR_OBJECT_TYPE.
        /// </summary>
        public ObjectType IsSelectedType = ObjectType.END_OF_TYPES;
        private Coordinate _delta = new Coordinate(0, 0, 0);
        public double detectorDefaultHeight = -1.0f;

        /// <summary>
        /// Constructor
        /// </summary>
        public MainWindow()
        {
            // Declared outside the try so the catch block can still close the splash if
            // construction fails.
            SplashDialog aSplashDialog = null;

            try
            {
                // Assigned before InitializeComponent, so anything reading MainWindow.Singleton
                // during the rest of construction already gets this instance. The static
                // CloseApplicationExecuted relies on it later.
                Singleton = this;

                InitializeComponent();

                // The splash is closed through SplashClosing, either at the end of the try block
                // or in the catch.
                aSplashDialog = new SplashDialog();

                // Once window is fully loaded
                Loaded += new RoutedEventHandler(Window1_Loaded);

                // Force re-size so that MainWindow does not appear behind taskbar
                SourceInitialized += new EventHandler(win_SourceInitialized);

                // Ctrl+F4 aside, ApplicationCommands.Close on any MainWindow routes to
                // CloseApplicationExecuted, which asks to save before closing.
                CommandManager.RegisterClassCommandBinding(typeof(MainWindow), new CommandBinding(ApplicationCommands.Close, MainWindow.CloseApplicationExecuted));

                //create RibbonWindow with full screen width and height
                Height = SystemParameters.WorkArea.Height;
                Width = SystemParameters.WorkArea.Width;
                Left = 0;
                Top = 0;

                // Remove ribbon context menu (used to open small ribbon window), so that it is not accessible via a right mouse click
                Ribbon.ContextMenu = null;

                // Set max split of the design window and the tree windows
                column_TreeView.MaxWidth = Width * 0.8;

                // This variable cannot be constructed in the App constructor as the MainWindow is instantiated within the App constructor, hence Singleton is not defined
                new XmlReader();
                // These instances are not kept here; the code below reads XmlReader, Translator
                // and HoleSizes through their Singleton properties, so these lines must run first.
                new Translator();
                new PiperunManager();
                new Zoomer();

                // Create variables as empty constructor
                new HoleSizes();
                new CalcOptions();

                // Extract strings from database with the selected language and update control tooltips and headers
                LoadMenuStrings();

                // Reads XmlReader.Singleton, so it must come after XmlReader is constructed above.
                AddRecentFiles();

                // Event fired when language or recent files are changed from the menu
                HoleSizes.Singleton.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(HoleSizes_PropertyChanged);
                // Both subscriptions are removed again in Window_Closing and in
                // CloseApplicationExecuted.
                Translator.Singleton.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(Translator_PropertyChanged);

                // DisplayReferences positions this line and adds it to the grid; only its stroke
                // is set here.
                ReferenceLine = new Line();
                ReferenceLine.Stroke = System.Windows.Media.Brushes.Black;

                // Read maximum number of detectors from the settings
                if (System.Convert.ToInt32(XmlReader.Singleton.GetData(XmlReader.Title.APP_SETTINGS, XmlReader.Node.MAXDETECTORS, "12")) > 0)
                {
                    // The setting is read twice and only used when it is above zero, so "0" or
                    // "-3" keeps the default of 12. A non-numeric value makes Convert.ToInt32
                    // throw a FormatException, which the catch below reports before closing the
                    // window.
                    _maxNumOfDetectors = System.Convert.ToInt32(XmlReader.Singleton.GetData(XmlReader.Title.APP_SETTINGS, XmlReader.Node.MAXDETECTORS, "12"));
                }

                // Reached only when every step above succeeded.
                aSplashDialog.SplashClosing = true;
            }
            catch (Exception error)
            {
                // Close splash form if still open
                if (aSplashDialog != null)
                {
                    aSplashDialog.SplashClosing = true;
                }

                // Any failure during construction shows the message and closes the window.
                MessageBox.Show(error.Message);
                Close();
            }
        }

        private void Window1_Loaded(object sender, RoutedEventArgs e)
        {
            // Maximises once the window has loaded, after the explicit work-area size set in the
            // constructor.
            WindowState = WindowState.Maximized;
        }

        private void win_SourceInitialized(object sender, EventArgs e)
        {
            WindowSizing.WindowInitialized(this);
        }
        private void AddRecentFiles()
        {
            // Remove menu item event first
            foreach (RibbonApplicationMenuItem menuItem in lbx_recentItems.Items)
            {
                // Handlers are detached before Clear so the removed items no longer keep a
                // subscription. This makes the method safe to call again to rebuild the list.
                menuItem.Click -= new RoutedEventHandler(lbx_recentFiles_SelectionChanged);
            }

            lbx_recentItems.Items.Clear();

            // Empty entries are skipped. Each item shows the file name without extension, so
            // "plans\Site.xml" becomes "Site", with the full path kept in the tooltip.
            foreach (string aFile in XmlReader.Singleton.GetRecentFiles())
            {
                if (!string.IsNullOrEmpty(aFile))
                {
                    RibbonApplicationMenuItem menuItem = new RibbonApplicationMenuItem();
                    menuItem.ToolTip = aFile;
                    menuItem.Header = System.IO.Path.GetFileNameWithoutExtension(aFile);
                    menuItem.Click += new RoutedEventHandler(lbx_recentFiles_SelectionChanged);

                    lbx_recentItems.Items.Add(menuItem);
                }
            }
        }
        /// <summary>
        /// Enable specified components
        /// </summary>
        public void EnableExternalWindows(bool enable)
        {
            // Disable window items
            menuItem_PipeSchedule.IsEnabled = enable;
            // All six external-window menu items follow the same flag.
            menuItem_BOM.IsEnabled = enable;
            menuItem_Results.IsEnabled = enable;
            menuItem_DrillSchedule.IsEnabled = enable;
            menuItem_Report.IsEnabled = enable;
            menuItem_ExportFDS.IsEnabled = enable;
        }
        /// <summary>
        /// Enable specified components
        /// </summary>
        public void EnablePipeObjects(bool enable)
        {
            // Disable component items
            EnableMenuItem(ObjectType.ENDCAP_OBJECT_TYPE, enable);
            // Heater box, PSU and battery all map to the single ancillaries menu item in
            // EnableMenuItem, so that item gets the same value three times.
            EnableMenuItem(ObjectType.CAPILLARY_OBJECT_TYPE, enable);
            EnableMenuItem(ObjectType.HOLE_OBJECT_TYPE, enable);
            EnableMenuItem(ObjectType.PIPE_OBJECT_TYPE, enable);
            EnableMenuItem(ObjectType.AUTOHOLE_OBJECT_TYPE, enable);
            EnableMenuItem(ObjectType.HEATERBOX_OBJECT_TYPE, enable);
            EnableMenuItem(ObjectType.PSU_OBJECT_TYPE, enable);
            EnableMenuItem(ObjectType.BATTERY_OBJECT_TYPE, enable);

            if (enable == false)
            {
                // When disabling, a selected tool of one of these types falls back to the cursor.
                // Condensation trap and external filter share the ancillaries item disabled above,
                // so they are checked as well.
                if (IsSelectedType == ObjectType.ENDCAP_OBJECT_TYPE || IsSelectedType == ObjectType.CAPILLARY_OBJECT_TYPE ||
                    IsSelectedType == ObjectType.HOLE_OBJECT_TYPE || IsSelectedType == ObjectType.PIPE_OBJECT_TYPE || IsSelectedType == ObjectType.HEATERBOX_OBJECT_TYPE ||
                        IsSelectedType == ObjectType.CONDENSATIONTRAP_OBJECT_TYPE || IsSelectedType == ObjectType.EXTERNALFILTER_OBJECT_TYPE ||
                            IsSelectedType == ObjectType.PSU_OBJECT_TYPE || IsSelectedType == ObjectType.BATTERY_OBJECT_TYPE)
                {
                    // Default drawing mode, allows to select objects without drawing new ones
                    IsSelectedType = ObjectType.CURSOR_OBJECT_TYPE;
                    RefreshIconsBackground();
                }
            }
        }
        private void EnableMenuItem(ObjectType objectType, bool enable)
        {
            // Several object types share one menu item, the detector type toggles two items, and
            // MOVE_OBJECT_TYPE or any unlisted value changes nothing.
            switch (objectType)
            {
                case ObjectType.AUTOHOLE_OBJECT_TYPE:
                    menuItem_Autohole.IsEnabled = enable;
                    break;
                case ObjectType.CURSOR_OBJECT_TYPE:
                    menuItem_Cursor.IsEnabled = enable;
                    break;
                case ObjectType.DETECTOR_OBJECT_TYPE:
                    menuItem_Devices.IsEnabled = enable;
                    menuItem_Detector.IsEnabled = enable;
                    break;
                case ObjectType.DISPLAY_OBJECT_TYPE:
                    menuItem_Display.IsEnabled = enable;
                    break;
                case ObjectType.CAPILLARY_OBJECT_TYPE:
                    menuItem_Capillary.IsEnabled = enable;
                    break;
                case ObjectType.ENDCAP_OBJECT_TYPE:
                    menuItem_Endcap.IsEnabled = enable;
                    break;
                case ObjectType.HOLE_OBJECT_TYPE:
                    menuItem_Hole.IsEnabled = enable;
                    break;
                case ObjectType.BEZIER_OBJECT_TYPE:
                    menuItem_Bezier.IsEnabled = enable;
                    break;
                case ObjectType.OUTLINE_OBJECT_TYPE:
                    menuItem_Outline.IsEnabled = enable;
                    break;
                case ObjectType.LABEL_OBJECT_TYPE:
                    menuItem_Label.IsEnabled = enable;
                    break;
                case ObjectType.PIPE_OBJECT_TYPE:
                    menuItem_Pipe.IsEnabled = enable;
                    break;
                case ObjectType.CALCULATOR_OBJECT_TYPE:
                    menuItem_Calculate.IsEnabled = enable;
                    break;
                // Ancillaries
                case ObjectType.HEATERBOX_OBJECT_TYPE:
                case ObjectType.CONDENSATIONTRAP_OBJECT_TYPE:
                case ObjectType.EXTERNALFILTER_OBJECT_TYPE:
                case ObjectType.PSU_OBJECT_TYPE:
                case ObjectType.BATTERY_OBJECT_TYPE:
                    menuItem_Ancillaries.IsEnabled = enable;
                    break;
                // Setup
                case ObjectType.BURNER_OBJECT_TYPE:
                    menuItem_Burner.IsEnabled = enable;
                    break;
                // Not setup
                case ObjectType.MOVE_OBJECT_TYPE:
                    break;
                default:
                    break;
            }
        }

        public void RefreshViewsBackground(RibbonButton button)
        {
            SolidColorBrush aDefaultBackground = System.Windows.Media.Brushes.Transparent;
            // Each call clears all four view buttons and then highlights the given button with the
            // detector item's mouse-over brush, so exactly one view looks selected.
            Brush aSelectedBackground = menuItem_Detector.MouseOverBackground;

            menuItem_PlanView.Background = aDefaultBackground;
            menuItem_SideView.Background = aDefaultBackground;
            menuItem_FrontView.Background = aDefaultBackground;
            menuItem_ThreeDView.Background = aDefaultBackground;

            button.Background = aSelectedBackground;
        }

        #region Events
        /// <summary>
        /// As a preview event this runs before the focused control sees the key. Shortcuts call the
        /// menu click handlers directly with null arguments. Modifier checks need an exact match,
        /// so Ctrl+Shift+C does not count as Ctrl+C.
        /// </summary>
        private void RibbonWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // 'F1' pressed
                if (e.Key == Key.F1)
                {
                    this.menuItem_Contents_Click(null, null);
                }
                // 'Del' pressed
                else if (e.Key == Key.Delete)
                {
                    this.menuItem_Delete_Click(null, null);
                }
                // 'Ctrl' + 'c' keys pressed
                else if (e.Key == Key.C && Keyboard.Modifiers == ModifierKeys.Control)
                {
                    // Edit shortcuts run only while their menu item is enabled, so a disabled
                    // command cannot be reached from the keyboard. F1, Delete, New, Open, Save and
                    // Close are not checked this way.
                    if (this.menuItem_Copy.IsEnabled == true)
                    {
                        this.menuItem_Copy_Click(null, null);
                    }
                }
                // 'Ctrl' + 'v' keys pressed
                else if (e.Key == Key.V && Keyboard.Modifiers == ModifierKeys.Control)
                {
                    if (this.menuItem_Paste.IsEnabled == true)
                    {
                        this.menuItem_Paste_Click(null, null);
                    }
                }
                // 'Ctrl' + 'x' keys pressed
                else if (e.Key == Key.X && Keyboard.Modifiers == ModifierKeys.Control)
                {
                    if (this.menuItem_Cut.IsEnabled == true)
                    {
                        this.menuItem_Cut_Click(null, null);
                    }
                }
                // 'Ctrl' + 'z' keys pressed
                else if (e.Key == Key.Z && Keyboard.Modifiers == ModifierKeys.Control)
                {
                    if (this.menuItem_Undo.IsEnabled == true)
                    {
                        this.menuItem_Undo_Click(null, null);
                    }
                }
                // 'Ctrl' + 'y' keys pressed
                else if (e.Key == Key.Y && Keyboard.Modifiers == ModifierKeys.Control)
                {
                    if (this.menuItem_Redo.IsEnabled == true)
                    {
                        this.menuItem_Redo_Click(null, null);
                    }
                }
                // 'Ctrl' + 'a' keys pressed
                else if (e.Key == Key.A && Keyboard.Modifiers == ModifierKeys.Control)
                {
                    if (this.menuItem_SelectAll.IsEnabled == true)
                    {
                        this.menuItem_SelectAll_Click(null, null);
                    }
                }
                // 'Right' arrow pressed
                else if (e.Key == Key.Right)
                {
                    // Arrow keys act only while something is selected; otherwise the event stays
                    // unhandled and the key keeps its default behaviour. Each press passes a
                    // one-granularity-step delta to grid_SnapGrid_SelectedObject_MouseMove.
                    if (Pipecad.Singleton.ObjectsDatabase.GetSelectedObjects().Count > 0)
                    {
                        if (PiperunManager.Singleton.CurrentView == View.THREED_VIEW)
                        {
                            this.grid_SnapGrid_SelectedObject_MouseMove(new Coordinate(Zoomer.Singleton.Granularity, 0, 0), null);
                        }
                        else if (PiperunManager.Singleton.CurrentView == View.FRONT_VIEW)
                        {
                            this.grid_SnapGrid_SelectedObject_MouseMove(new Coordinate(Zoomer.Singleton.Granularity, 0, 0), null);
                        }
                        else if (PiperunManager.Singleton.CurrentView == View.PLAN_VIEW)
                        {
                            this.grid_SnapGrid_SelectedObject_MouseMove(new Coordinate(Zoomer.Singleton.Granularity, 0, 0), null);
                        }
                        else if (PiperunManager.Singleton.CurrentView == View.SIDE_VIEW)
                        {
                            // Right and Left move along X in the 3D, front and plan views, but
                            // along Z in the side view.
                            this.grid_SnapGrid_SelectedObject_MouseMove(new Coordinate(0, 0, Zoomer.Singleton.Granularity), null);
                        }

                        // If handled then solve conflict between mouse wheel and zooming in/out keys
                        e.Handled = true;
                    }
                }
                // 'Left' arrow pressed
                else if (e.Key == Key.Left)
                {
                    if (Pipecad.Singleton.ObjectsDatabase.GetSelectedObjects().Count > 0)
                    {
                        if (PiperunManager.Singleton.CurrentView == View.THREED_VIEW)
                        {
                            this.grid_SnapGrid_SelectedObject_MouseMove(new Coordinate(-Zoomer.Singleton.Granularity, 0, 0), null);
                        }
                        else if (PiperunManager.Singleton.CurrentView == View.FRONT_VIEW)
                        {
                            this.grid_SnapGrid_SelectedObject_MouseMove(new Coordinate(-Zoomer.Singleton.Granularity, 0, 0), null);
                        }
                        else if (PiperunManager.Singleton.CurrentView == View.PLAN_VIEW)
                        {
                            this.grid_SnapGrid_SelectedObject_MouseMove(new Coordinate(-Zoomer.Singleton.Granularity, 0, 0), null);
                        }
                        else if (PiperunManager.Singleton.CurrentView == View.SIDE_VIEW)
                        {
                            this.grid_SnapGrid_SelectedObject_MouseMove(new Coordinate(0, 0, -Zoomer.Singleton.Granularity), null);
                        }

                        // If handled then solve conflict between mouse wheel and zooming in/out keys
                        e.Handled = true;
                    }
                }
                // 'Up' arrow pressed
                else if (e.Key == Key.Up)
                {
                    if (Pipecad.Singleton.ObjectsDatabase.GetSelectedObjects().Count > 0)
                    {
                        if (PiperunManager.Singleton.CurrentView == View.THREED_VIEW)
                        {
                            // Up moves along Y, or along Z with Shift, in the 3D and front views.
                            // Plan view swaps these to Z, or Y with Shift, and side view uses Y,
                            // or X with Shift. Down mirrors each case with a negative step.
                            if (Keyboard.Modifiers == ModifierKeys.Shift)
                            {
                                this.grid_SnapGrid_SelectedObject_MouseMove(new Coordinate(0, 0, Zoomer.Singleton.Granularity), null);
                            }
                            else
                            {
                                this.grid_SnapGrid_SelectedObject_MouseMove(new Coordinate(0, Zoomer.Singleton.Granularity, 0), null);
                            }
                        }
                        else if (PiperunManager.Singleton.CurrentView == View.FRONT_VIEW)
                        {
                            if (Keyboard.Modifiers == ModifierKeys.Shift)
                            {
                                this.grid_SnapGrid_SelectedObject_MouseMove(new Coordinate(0, 0, Zoomer.Singleton.Granularity), null);
                            }
                            else
                            {
                                this.grid_SnapGrid_SelectedObject_MouseMove(new Coordinate(0, Zoomer.Singleton.Granularity, 0), null);
                            }
                        }
                        else if (PiperunManager.Singleton.CurrentView == View.PLAN_VIEW)
                        {
                            if (Keyboard.Modifiers == ModifierKeys.Shift)
                            {
                                this.grid_SnapGrid_SelectedObject_MouseMove(new Coordinate(0, Zoomer.Singleton.Granularity, 0), null);
                            }
                            else
                            {
                                this.grid_SnapGrid_SelectedObject_MouseMove(new Coordinate(0, 0, Zoomer.Singleton.Granularity), null);
                            }
                        }
                        else if (PiperunManager.Singleton.CurrentView == View.SIDE_VIEW)
                        {
                            if (Keyboard.Modifiers == ModifierKeys.Shift)
                            {
                                this.grid_SnapGrid_SelectedObject_MouseMove(new Coordinate(Zoomer.Singleton.Granularity, 0, 0), null);
                            }
                            else
                            {
                                this.grid_SnapGrid_SelectedObject_MouseMove(new Coordinate(0, Zoomer.Singleton.Granularity, 0), null);
                            }
                        }

                        // If handled then solve conflict between mouse wheel and zooming in/out keys
                        e.Handled = true;
                    }
                }
                // 'Down' arrow pressed
                else if (e.Key == Key.Down)
                {
                    if (Pipecad.Singleton.ObjectsDatabase.GetSelectedObjects().Count > 0)
                    {
                        if (PiperunManager.Singleton.CurrentView == View.THREED_VIEW)
                        {
                            if (Keyboard.Modifiers == ModifierKeys.Shift)
                            {
                                this.grid_SnapGrid_SelectedObject_MouseMove(new Coordinate(0, 0, -Zoomer.Singleton.Granularity), null);
                            }
                            else
                            {
                                this.grid_SnapGrid_SelectedObject_MouseMove(new Coordinate(0, -Zoomer.Singleton.Granularity, 0), null);
                            }
                        }
                        else if (PiperunManager.Singleton.CurrentView == View.FRONT_VIEW)
                        {
                            if (Keyboard.Modifiers == ModifierKeys.Shift)
                            {
                                this.grid_SnapGrid_SelectedObject_MouseMove(new Coordinate(0, 0, -Zoomer.Singleton.Granularity), null);
                            }
                            else
                            {
                                this.grid_SnapGrid_SelectedObject_MouseMove(new Coordinate(0, -Zoomer.Singleton.Granularity, 0), null);
                            }
                        }
                        else if (PiperunManager.Singleton.CurrentView == View.PLAN_VIEW)
                        {
                            if (Keyboard.Modifiers == ModifierKeys.Shift)
                            {
                                this.grid_SnapGrid_SelectedObject_MouseMove(new Coordinate(0, -Zoomer.Singleton.Granularity, 0), null);
                            }
                            else
                            {
                                this.grid_SnapGrid_SelectedObject_MouseMove(new Coordinate(0, 0, -Zoomer.Singleton.Granularity), null);
                            }
                        }
                        else if (PiperunManager.Singleton.CurrentView == View.SIDE_VIEW)
                        {
                            if (Keyboard.Modifiers == ModifierKeys.Shift)
                            {
                                this.grid_SnapGrid_SelectedObject_MouseMove(new Coordinate(-Zoomer.Singleton.Granularity, 0, 0), null);
                            }
                            else
                            {
                                this.grid_SnapGrid_SelectedObject_MouseMove(new Coordinate(0, -Zoomer.Singleton.Granularity, 0), null);
                            }
                        }

                        // If handled then solve conflict between mouse wheel and zooming in/out keys
                        e.Handled = true;
                    }
                }
                // 'Esc' key pressed
                else if (e.Key == Key.Escape)
                {
                    // Escape returns to the selection cursor and marks the key as handled.
                    IsSelectedType = ObjectType.CURSOR_OBJECT_TYPE;
                    RefreshIconsBackground();
                    e.Handled = true;
                }
                // 'Ctrl' + 'n' keys pressed
                else if (e.Key == Key.N && Keyboard.Modifiers == ModifierKeys.Control)
                {
                    this.menuItem_New_Click(null, null);
                }
                // 'Ctrl' + 'o' keys pressed
                else if (e.Key == Key.O && Keyboard.Modifiers == ModifierKeys.Control)
                {
                    this.menuItem_Open_Click(null, null);
                }
                // 'Ctrl' + 's' keys pressed
                else if (e.Key == Key.S && Keyboard.Modifiers == ModifierKeys.Control)
                {
                    this.menuItem_Save_Click(null, null);
                }
                // 'Ctrl' + 'F4' keys pressed
                else if (e.Key == Key.F4 && Keyboard.Modifiers == ModifierKeys.Control)
                {
                    this.menuItem_Close_Click(null, null);
                }
                // 'Ctrl' + 'b' keys pressed
                else if (e.Key == Key.B && Keyboard.Modifiers == ModifierKeys.Control)
                {
                    Pipecad.Singleton.ObjectsDatabase.GetSelectedObjects();
                }
            }
            catch { }
        }

        void Window_Closed(object sender, EventArgs e)
        {
            // Close any opened external windows
            try
            {
                // The loop runs backwards because closing a window removes it from
                // Application.Current.Windows, and a forward index would skip entries.
                for (int intCounter = System.Windows.Application.Current.Windows.Count - 1; intCounter >= 0; intCounter--)
                {
                    System.Windows.Application.Current.Windows[intCounter].Close();
                }
            }
            catch { }
        }
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Delete event handler upon closure
            try
            {
                // An EndTask close skips the save prompt. If the user declines to continue, the
                // close is cancelled and _closeReason is set to EndTask, so a later Closing on
                // this window skips the prompt.
                if (_closeReason != CloseReason.EndTask)
                {
                    // Only save the project if it was user-initiated (also prevent error messages when user is logging off while the project is not saved)
                    if (SaveProjectChanged() == false)
                    {
                        // Cancel the shutdown
                        _closeReason = CloseReason.EndTask;
                        e.Cancel = true;

                        return;
                    }
                }

                // The handler detaches itself so a later Close does not run it again.
                Closing -= Window_Closing;

                // Remove event
                HoleSizes.Singleton.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(HoleSizes_PropertyChanged);
                Translator.Singleton.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(Translator_PropertyChanged);
            }
            catch { }
        }

        private static void CloseApplicationExecuted(object sender, ExecutedRoutedEventArgs args)
        {
            // As a static handler, this checks the window passed as sender but asks Singleton
            // about unsaved changes. If saving is declined, it returns without setting Handled and
            // the window stays open.
            RibbonWindow aRibbonWindow = sender as RibbonWindow;
            if (aRibbonWindow != null)
            {
                if (Singleton.SaveProjectChanged() == false)
                {
                    return;
                }

                aRibbonWindow.Close();

                // Remove event
                HoleSizes.Singleton.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(Singleton.HoleSizes_PropertyChanged);
                // Removing handlers that Window_Closing may already have removed is harmless,
                // because -= with a handler that is not attached does nothing.
                Translator.Singleton.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(Singleton.Translator_PropertyChanged);

                args.Handled = true;
            }
        }
        /// <summary>
        /// PipeRun item has changed in the tree
        /// </summary>
        private void mainTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            try
            {
                TreeViewItem anItem;

                // Collection item has just changed
                if (sender is TreeView)
                {
                    // The item's Tag is cast to int as a pipe-run index; a non-int Tag throws, and
                    // the outer catch ignores the exception.
                    anItem = (TreeViewItem)((TreeView)sender).SelectedItem;
                    if (anItem != null)
                    {
                        // Switch from one piperun in another changes the reference visual (origin of the axis for the selected pipe run)
                        PiperunManager.Singleton.SelectPipeRun((int)anItem.Tag, true);

                        // Selected object is a sub collection (pipe run)
                        if (anItem.Parent is TreeView)
                        {
                            // Top-level items are pipe runs and disable the aspirator speed item;
                            // nested items switch to move mode instead.
                            menuItem_AspiratorSpeed.IsEnabled = false;
                        }
                        else
                        {
                            menuItem_Move_Click(null, null);
                        }

                        // Make sure that the reference visual is highlighted after resetting the view
                        Populate3D.Singleton.RefreshDrawing();

                        // Re-centre view on the selected pipe run
                        this.btn_center_Click(null, null);

                        // Deselect the ObjectsDb items as the 3d visual changed
                        Pipecad.Singleton.ObjectsDatabase.DeselectAllItems();
                    }

                    // Runs even when the selection is cleared, so the copy and paste buttons
                    // always match the current state.
                    ManageCopyPasteButtons();
                    e.Handled = true;
                }
            }
            catch { }
        }

        /// <summary>
        /// Unique event controlling the zooming in and out of the ScrollViewer
        /// </summary>
        private void slider_Zoomer_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                // Acts only when the slider differs from the current zoom. A slider value of 150
                // sets the zoom to 150 and the label to "150%".
                if (Zoomer.Singleton.Zoom != this.slider_Zoomer.Value)
                {
                    try
                    {
                        Zoomer.Singleton.Zoom = this.slider_Zoomer.Value;
                        this.slider_ZoomLabel.Content = this.slider_Zoomer.Value + "%";
                    }
                    catch (InvalidOperationException)
                    {
                        // If the zoom setter throws InvalidOperationException, the label is not
                        // updated, but the redraw below still runs.
                        e.Handled = true;
                    }

                    // Zooming and redrawing are skipped while there is no objects database.
                    if (Pipecad.Singleton.ObjectsDatabase != null)
                    {
                        Pipecad.Singleton.ZoomWindow();
                        Pipecad.Singleton.RedrawAllObjects(true);
                    }
                }
            }
            catch { }
        }
        #endregion
    }
}
