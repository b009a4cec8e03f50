/*
 * Sets up the ribbon window's translated labels, its startup behaviour and the floating 3D view
 * with its camera controls. LoadMenuStrings runs again each time the Translator reports a property
 * change, and the same handler then rewrites the hole and calculation defaults for the chosen unit
 * family. On load the window may switch to software rendering, closes the 3D pane, and opens a
 * project file passed on the command line. ThreeD_float and layout3DView_Closing switch the shared
 * _populate3D flag on and off, which gates 3D refreshing, and Closing also records that the
 * perspective view is off.
 */
using HelixToolkit.Wpf;
using System.Windows.Controls.Ribbon;
using Xceed.Wpf.AvalonDock;
using Xceed.Wpf.AvalonDock.Layout;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Media3D;
using System.Windows.Media.TextFormatting;
using System.Windows.Resources;
using System.Windows.Threading;
using System.Xaml.Schema;
using System.Windows.Baml2006;
using System.Windows.Markup.Localizer;
using System.Windows.Shell;
using PipeCAD;
using PipeCAD.Languages;
using PipeCAD.CadObjects;
using PipeCAD.Misc;
using PipeCAD.Core;
using PipeCAD.Drawings;

namespace PipeCAD
{
    /// <summary>
    /// MainWindow
    /// </summary>
    public partial class MainWindow : System.Windows.Controls.Ribbon.RibbonWindow, System.Windows.Markup.IComponentConnector
    {
        #region Translation

        /// <summary>
        /// Rebuilds every ribbon label, group header and tooltip from the Translator, then renames
        /// the nodes of the project tree. Each GetString call passes a key and an English fallback,
        /// so missing translations still show readable text. It only reassigns existing controls,
        /// so it is safe to call again after every language switch.
        /// </summary>
        private void LoadMenuStrings()
        {
            // Ribbon items take their text through Label, while tabs, groups and application-menu
            // entries use Header, so the property set depends on the control type.
            menuItem_File.Label = Translator.GetString("MENU_FILE", "File");
            menuItem_FastSetup.Header = Translator.GetString("MENUITEM_FASTSETUP", "Fast Setup");
            menuItem_New.Header = Translator.GetString("MENUITEM_NEW", "New");
            menuItem_Save.Header = Translator.GetString("MENUITEM_SAVE", "Save");
            menuItem_SaveAs.Header = Translator.GetString("MENUITEM_SAVEAS", "Save as");
            menuItem_Open.Header = Translator.GetString("MENUITEM_OPEN", "Open");
            menuItem_Print.Header = Translator.GetString("MENUITEM_PRINTPAGE", "Print");
            menuItem_Report.Header = Translator.GetString("MENUITEM_REPORT", "Report");
            menuItem_ProjectProperties.Header = Translator.GetString("MENUITEM_SUMMARY", "Project properties");
            menuItem_ImportDxf.Header = Translator.GetString("MENUITEM_DXF", "DXF / Image import");
            menuItem_ExportDxf.Header = Translator.GetString("MENUITEM_EXPORT_DXF", "Export DXF");
            menuItem_ExportFDS.Header = Translator.GetString("MENUITEM_FDS", "Save Fire Dynamics Simulator File");
            menuItem_Exit.Header = Translator.GetString("MENUITEM_EXIT", "Exit");
            menuItem_Draw.Header = Translator.GetString("MENU_DRAW", "Draw");

            menuGroup_New.Label = Translator.GetString("COMMON_NEW", "New");
            menuGroup_Draw.Header = Translator.GetString("MENU_DRAW", "Draw");
            menuGroup_Tools.Header = Translator.GetString("MENU_TOOLS", "Tools");
            menuGroup_Clipboard.Header = Translator.GetString("MENU_CLIPBOARD", "Clipboard");
            menuGroup_Edit.Header = Translator.GetString("MENUITEM_EDIT", "Edit");
            menuGroup_Properties.Header = Translator.GetString("MENUITEM_PROPERTIES", "Properties");

            menuItem_Cursor.Label = Translator.GetString("MENUITEM_SELECT", "Select");
            menuItem_Devices.Label = Translator.GetString("MENUITEM_DETECTOR", "Detector");
            menuItem_Detector.Label = Translator.GetString("MENUITEM_DETECTOR", "Detector");
            menuItem_Display.Label = Translator.GetString("MENUITEM_DISPLAY", "Display");
            menuItem_Capillary.Label = Translator.GetString("MENUITEM_CAPILLARY", "Capillary");
            menuItem_Endcap.Label = Translator.GetString("MENUITEM_ENDCAP", "EndCap");
            menuItem_Hole.Label = Translator.GetString("MENUITEM_HOLE", "Hole");
            menuItem_Outline.Label = Translator.GetString("MENUITEM_OUTLINE", "Outline");
            menuItem_Bezier.Label = Translator.GetString("MENUITEM_CURVE", "Curve");
            menuItem_Pipe.Label = Translator.GetString("MENUITEM_PIPE", "Pipe");
            menuItem_Label.Label = Translator.GetString("MENUITEM_LABEL", "Label");

            menuItem_Ancillaries.Label = Translator.GetString("MENUITEM_ANCILLARIES", "Ancillaries");
            menuItem_HeaterBox.Label = Translator.GetString("MENUITEM_HEATERBOX", "Heater Box");
            menuItem_CondensationTrap.Label = Translator.GetString("MENUITEM_CONDENSATIONTRAP", "Condensation Trap");
            menuItem_ExternalFilter.Label = Translator.GetString("MENUITEM_EXTERNALFILTER", "External Filter");
            menuItem_PSU.Label = Translator.GetString("MENUITEM_PSU", "Power Supply Unit");
            menuItem_Battery.Label = Translator.GetString("MENUITEM_BATTERIES", "Batteries");
            menuItem_Burner.Label = Translator.GetString("MENUITEM_BURNER", "Burner");

            menuItem_Move.Label = Translator.GetString("MENUITEM_MOVE", "Move");
            menuItem_Autohole.Label = Translator.GetString("MENUITEM_AUTOHOLE", "Autohole");
            menuItem_Paste.Label = Translator.GetString("MENUITEM_PASTE", "Paste");
            menuItem_Cut.Label = Translator.GetString("MENUITEM_CUT", "Cut");
            menuItem_Copy.Label = Translator.GetString("MENUITEM_COPY", "Copy");
            menuItem_Undo.Label = Translator.GetString("MENUITEM_UNDO", "Undo");
            menuItem_Redo.Label = Translator.GetString("MENUITEM_REDO", "Redo");
            menuItem_Select.Label = Translator.GetString("MENUITEM_SELECT", "Select");
            menuItem_SelectAll.Label = Translator.GetString("MENUITEM_SELECTALL", "Select all");
            menuItem_Properties.Label = Translator.GetString("MENUITEM_PROPERTIES", "Properties");
            menuItem_HoleSizes.Label = Translator.GetString("MENUITEM_HOLESIZES", "Hole sizes");
            menuItem_Options.Header = Translator.GetString("MENU_OPTIONS", "Menu");
            menuGroup_View.Header = Translator.GetString("MENU_VIEW", "View");
            menuGroup_Results.Header = Translator.GetString("MENUITEM_RESULTS", "Results");
            menuGroup_CalcOptions.Header = Translator.GetString("MENUITEM_HOLECALCULATION", "Calculation Options");
            menuGroup_Options.Header = Translator.GetString("MENU_OPTIONS", "Options");
            menuItem_ThreeDView.Label = Translator.GetString("MENUITEM_THREED", "Isometric");
            menuItem_PlanView.Label = Translator.GetString("MENUITEM_PLAN", "Plan View");
            menuItem_FrontView.Label = Translator.GetString("MENUITEM_FRONTVIEW", "Front View");
            menuItem_SideView.Label = Translator.GetString("MENUITEM_SIDEVIEW", "Side View");
            menuItem_Real3D.Label = Translator.GetString("MENUITEM_PERSPECTIVE", "Perspective");
            layout3DView.Title = Translator.GetString("MENUITEM_PERSPECTIVE", "Perspective");
            menuItem_PipeSchedule.Label = Translator.GetString("MENUITEM_PIPESCHEDULE", "Pipe schedule");
            menuItem_DrillSchedule.Label = Translator.GetString("MENUITEM_DRILLSCHEDULE", "Drill schedule");
            menuItem_BOM.Label = Translator.GetString("MENUITEM_BILLOFMATERIALS", "Bill of materials");
            menuItem_Results.Label = Translator.GetString("MENUITEM_RESULTS", "Results");
            menuItem_CalcOptions.Label = Translator.GetString("MENUITEM_HOLECALCULATION", "Calculation Options");
            menuItem_Calculate.Label = Translator.GetString("MENUITEM_CALCULATE", "Calculate");
            menuItem_AspiratorSpeed.Label = Translator.GetString("MENUITEM_SPEED", "Aspirator speed");
            menuItem_PipeType.Label = Translator.GetString("MENUITEM_PIPETYPE", "Pipe type");
            menuItem_Language.Label = Translator.GetString("MENUITEM_LANGUAGE", "Language");
            menuItem_SnapGrid.Label = Translator.GetString("MENUITEM_SNAPGRID", "Snapgrid");
            menuItem_PointRadius.Label = Translator.GetString("MENUITEM_POINTRADIUS", "Point radius");
            menuItem_References.Label = Translator.GetString("MENUITEM_REFERENCES", "References");
            menuItem_Colors.Label = Translator.GetString("MENUITEM_COLORS", "Color Picker");
            menuTab_Help.Header = Translator.GetString("COMMON_HELP", "Help");
            menuGroup_Help.Header = Translator.GetString("COMMON_HELP", "Help");
            menuButton_Contents.Label = Translator.GetString("MENUITEM_CONTENTS", "Contents");
            menuButton_About.Label = Translator.GetString("MENUITEM_ABOUT", "About");
            menuItem_Btn_Close.ToolTip = Translator.GetString("MENUITEM_CLOSEPROJECT", "Close project");

            //Remove all context menus if any
            menuItem_File.ContextMenu = null;
            menuItem_FastSetup.ContextMenu = null;
            menuItem_New.ContextMenu = null;
            menuItem_Save.ContextMenu = null;
            menuItem_SaveAs.ContextMenu = null;
            menuItem_ExportDxf.ContextMenu = null;
            menuItem_Open.ContextMenu = null;
            menuItem_Close.ContextMenu = null;
            menuItem_Print.ContextMenu = null;
            menuItem_Report.ContextMenu = null;
            menuItem_ProjectProperties.ContextMenu = null;
            menuItem_ImportDxf.ContextMenu = null;
            menuItem_Exit.ContextMenu = null;

            menuItem_Draw.ContextMenu = null;
            menuMainGroup_New.ContextMenu = null;
            menuGroup_New.ContextMenu = null;
            menuGroup_Draw.ContextMenu = null;
            menuGroup_Clipboard.ContextMenu = null;
            menuGroup_Edit.ContextMenu = null;
            menuGroup_Properties.ContextMenu = null;
            menuGroup_Tools.ContextMenu = null;
            menuItem_New.ContextMenu = null;

            menuItem_Move.ContextMenu = null;
            menuItem_Cursor.ContextMenu = null;
            menuItem_Detector.ContextMenu = null;
            menuItem_Display.ContextMenu = null;
            menuItem_Devices.ContextMenu = null;
            menuItem_Capillary.ContextMenu = null;
            menuItem_Endcap.ContextMenu = null;
            menuItem_Hole.ContextMenu = null;
            menuItem_Outline.ContextMenu = null;
            menuItem_Bezier.ContextMenu = null;
            menuItem_Pipe.ContextMenu = null;
            menuItem_Label.ContextMenu = null;
            menuItem_Autohole.ContextMenu = null;
            menuItem_Ancillaries.ContextMenu = null;
            menuItem_HeaterBox.ContextMenu = null;
            menuItem_CondensationTrap.ContextMenu = null;
            menuItem_ExternalFilter.ContextMenu = null;
            menuItem_PSU.ContextMenu = null;
            menuItem_Paste.ContextMenu = null;
            menuItem_Cut.ContextMenu = null;
            menuItem_Copy.ContextMenu = null;
            menuItem_Undo.ContextMenu = null;
            menuItem_Redo.ContextMenu = null;
            menuItem_Select.ContextMenu = null;
            menuItem_SelectAll.ContextMenu = null;
            menuItem_Properties.ContextMenu = null;
            menuItem_HoleSizes.ContextMenu = null;

            menuItem_Options.ContextMenu = null;
            menuGroup_View.ContextMenu = null;
            menuGroup_Results.ContextMenu = null;
            menuGroup_CalcOptions.ContextMenu = null;
            menuGroup_Options.ContextMenu = null;
            menuItem_ThreeDView.ContextMenu = null;
            menuItem_PlanView.ContextMenu = null;
            menuItem_FrontView.ContextMenu = null;
            menuItem_SideView.ContextMenu = null;
            menuItem_Real3D.ContextMenu = null;
            menuItem_PipeSchedule.ContextMenu = null;
            menuItem_DrillSchedule.ContextMenu = null;
            menuItem_BOM.ContextMenu = null;
            menuItem_Results.ContextMenu = null;
            menuItem_CalcOptions.ContextMenu = null;
            menuItem_Calculate.ContextMenu = null;
            menuItem_AspiratorSpeed.ContextMenu = null;
            menuItem_PipeType.ContextMenu = null;
            menuItem_Language.ContextMenu = null;
            menuItem_SnapGrid.ContextMenu = null;
            menuItem_Colors.ContextMenu = null;
            menuItem_PointRadius.ContextMenu = null;
            menuItem_References.ContextMenu = null;

            menuTab_Help.ContextMenu = null;
            menuGroup_Help.ContextMenu = null;
            menuButton_Contents.ContextMenu = null;
            menuButton_About.ContextMenu = null;

            // Every top-level node is a floor and its children are detectors. All headers are
            // overwritten with the generic translated names, so any name a floor or detector was
            // given is replaced by the default text here.
            foreach (TreeViewItem floorNode in Singleton.mainTreeView.Items)
            {
                floorNode.Header = Translator.GetString("MENUITEM_FLOOR", "Floor");
                foreach (TreeViewItem detectorNode in floorNode.Items)
                {
                    detectorNode.Header = Translator.GetString("MENUITEM_DETECTOR", "Detector");
                    // Each detector node is expected to hold at least five child nodes in a fixed
                    // order: pipes 1 to 4, then the exhaust pipe. If there are fewer, Items[i - 1]
                    // throws and the exception goes back to the caller.
                    for (int i = 1; i <= 5; i++)
                    {
                        // The loop counter is one-based to match the pipe numbers, so the child
                        // index is i - 1. For example, i = 5 reads Items[4] and labels it as the
                        // exhaust pipe.
                        TreeViewItem pipeNode = (TreeViewItem)detectorNode.Items[i - 1];
                        switch (i)
                        {
                            case 2:
                                pipeNode.Header = Translator.GetString("MENUITEM_PIPE2", "Pipe 2");
                                break;
                            case 3:
                                pipeNode.Header = Translator.GetString("MENUITEM_PIPE3", "Pipe 3");
                                break;
                            case 4:
                                pipeNode.Header = Translator.GetString("MENUITEM_PIPE4", "Pipe 4");
                                break;
                            case 5:
                                pipeNode.Header = Translator.GetString("MENUITEM_EXHAUSTPIPE", "Exhaust pipe");
                                break;
                            default:
                                pipeNode.Header = Translator.GetString("MENUITEM_PIPE1", "Pipe 1");
                                break;
                        }
                    }
                }
            }
        }

        #endregion


        /// <summary>
        /// Runs once when the window has loaded, after the named controls exist. The steps are:
        /// pick the render mode, close the 3D pane so it starts hidden, then open any project given
        /// on the command line. Each of the two try blocks swallows its own failures, so a bad
        /// setting or an unreadable file leaves the window open and empty.
        /// </summary>
        private void RibbonWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The rendering setting defaults to "N". Only an exact "Y" switches the whole
                // process to software-only rendering, and because ProcessRenderMode is
                // process-wide it also applies to every window opened later.
                string renderingIndex = XmlReader.Singleton.GetData(XmlReader.Title.APP_SETTINGS, XmlReader.Node.SWRENDERING, "N");
                if (renderingIndex != null && renderingIndex.Equals("Y"))
                    RenderOptions.ProcessRenderMode = System.Windows.Interop.RenderMode.SoftwareOnly;
            }
            catch{}

            // The 3D pane is closed only while it is attached to a layout. Closing it also runs
            // layout3DView_Closing, which resets the perspective state.
            if (layout3DView.Parent != null)
                layout3DView.Close();

            // Get open command from command line
            try
            {          
                // Element 0 is the executable's own path, so a length above 1 means at least one
                // extra argument. Only args[1] is used, and it is treated as a file path.
                string[] args = Environment.GetCommandLineArgs();

                if (args.Length > 1)
                {
                    // The project is reset with menuItem_New_Click before OpenFile is called, so
                    // the file loads into an empty model. The title is set before loading, so it
                    // shows the file name even if loading then throws.
                    Core.Save fileManager = new Core.Save();

                    menuItem_New_Click(null, null);
                    this.Title = "PipeCAD - " + args[1];
                    fileManager.OpenFile(args[1]);
                    AddRecentFiles();
                    menuItem_ExportFDS.IsEnabled = true;
                }
            }
            catch { }
            
        }

        /// <summary>
        /// Float 3D viewer from toolbar
        /// </summary>
        public void ThreeD_float()
        {
            // Makes sure the 3D pane belongs to the document panel, turns 3D population on, and
            // floats the pane as a 300 by 300 window near the main window's bottom-right corner.
            try
            {
                // Adding the pane a second time would fail, so it is added only when missing. Any
                // error from the add is ignored so that floating can still go ahead.
                if (!docPanel.Children.Contains(layout3DView))
                {
                    try
                    {
                        docPanel.Children.Add(layout3DView);
                    }
                    catch { }
                }
               // _populate3D must be true before RefreshDrawing at the end, and it stays true
               // until layout3DView_Closing clears it.
               _populate3D = true;
                layout3DView.FloatingHeight = 300;
                layout3DView.FloatingWidth = 300;
                // Worked example: with Left = 100 and Width = 1200 the pane's left edge is 1200 -
                // 300 + 100 - 22 = 978. With Top = 50 and Height = 800 its top is 800 - 300 + 50 -
                // 52 = 498.
                layout3DView.FloatingLeft = this.Width - layout3DView.FloatingWidth + this.Left - 22;
                layout3DView.FloatingTop = this.Height - layout3DView.FloatingHeight + this.Top - 52;
                layout3DView.Float();
                // The document context menu is hidden while the 3D pane floats.
                dockManager.DocumentContextMenu.Visibility = Visibility.Collapsed;               
                // Rebuilds the 3D scene straight away so the newly floated pane shows the current
                // model instead of an empty viewport.
                Misc.Populate3D.Singleton.RefreshDrawing();
            }
            catch { }
            
        }

        #region ZOOM / CAMERA / CENTER

        /// <summary>
        /// Zooming goes through the HelixToolkit camera controller. The zoom-in button passes -0.1
        /// and the zoom-out button passes +0.1, so the two buttons are exact inverses.
        /// </summary>
        private void btn_ZoomIn_Click(object sender, RoutedEventArgs e)
        {
            mainViewPort.CameraController.Zoom(-0.1);
        }

        private void btn_ZoomOut_Click(object sender, RoutedEventArgs e)
        {
            mainViewPort.CameraController.Zoom(0.1);
        }

        /// <summary>
        /// The four pan buttons move the camera position by one model unit along X or Y.
        /// LookDirection is not changed, so the view shifts sideways instead of turning.
        /// </summary>
        private void btn_CameraLeft_Click(object sender, RoutedEventArgs e)
        {
            Point3D position = perspectiveCamera.Position;
            perspectiveCamera.Position = new Point3D(position.X - 1, position.Y, position.Z);
        }

        private void btn_CameraRight_Click(object sender, RoutedEventArgs e)
        {
            Point3D position = perspectiveCamera.Position;
            perspectiveCamera.Position = new Point3D(position.X + 1, position.Y, position.Z);
        }

        private void btn_CameraUp_Click(object sender, RoutedEventArgs e)
        {
            // Up subtracts from Y and Down adds to Y. This matches the up vector (0, -1, 0) that
            // btn_center_Click sets.
            Point3D position = perspectiveCamera.Position;
            perspectiveCamera.Position = new Point3D(position.X, position.Y - 1, position.Z);
        }

        private void btn_CameraDown_Click(object sender, RoutedEventArgs e)
        {
            Point3D position = perspectiveCamera.Position;
            perspectiveCamera.Position = new Point3D(position.X, position.Y + 1, position.Z);
        }

        /// <summary>
        /// Aims the camera at the detector of the current pipe run, falling back to any detector in
        /// the database. When there is no detector at all it uses a fixed default look direction.
        /// The camera is always moved back to (20, -20, -80) first.
        /// </summary>
        private void btn_center_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The lookup can return null when the current pipe run has no detector, so a
                // second lookup follows.
                DetectorObject currentDetector = Pipecad.Singleton.ObjectsDatabase.GetDetectorFromPipeRun(PiperunManager.Singleton.CurrentPipe);

                // This fixed position is also the origin used to work out the look vector below,
                // so it must match the position set again inside the detector branch.
                Point3D cameraPosition = new Point3D(20, -20, -80);
                perspectiveCamera.Position = cameraPosition;

                if (currentDetector == null)
                    currentDetector = Pipecad.Singleton.ObjectsDatabase.GetDetector();

                if (currentDetector != null)
                {
                    double x = currentDetector.StartPosition.X;
                    // Y is negated because the 3D scene uses an inverted Y axis, the same
                    // inversion that the up vector (0, -1, 0) expresses.
                    double y = -currentDetector.StartPosition.Y;
                    double z = currentDetector.StartPosition.Z;

                    perspectiveCamera.Width = 50;
                    perspectiveCamera.UpDirection = new Vector3D(0, -1, 0);
                    perspectiveCamera.Position = new Point3D(20, -20, -80);

                    // Worked example: a detector at (5, 10, 0) becomes the target (5, -10, 0). The
                    // look vector is then (5 - 20, -10 + 20, 0 + 80) = (-15, 10, 80), which points
                    // from the fixed camera position to the detector.
                    Vector3D newLookDirectionVector3D = new Vector3D((x - cameraPosition.X), (y - cameraPosition.Y), (z - cameraPosition.Z));
                    perspectiveCamera.LookDirection = newLookDirectionVector3D;
                }

                else
                    perspectiveCamera.LookDirection = new Vector3D(-0.2, 0.2, 0.8);
            }
            catch { }

        }


        #endregion
 
        /// <summary>
        /// Runs when the 3D pane closes and undoes everything that turning perspective on did: it
        /// stops 3D population, clears the button highlight, resets Zoomer and stores "0" so the
        /// closed state is remembered.
        /// </summary>
        private void layout3DView_Closing(object sender, CancelEventArgs e)
        {
            _populate3D = false;
            menuItem_Real3D.Background = Brushes.Transparent;
            Zoomer.Singleton.Perspective = false;
            XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.VIEW, XmlReader.InternalNode.PERSPECTIVE, "0");
        }

        /// <summary>
        /// Any property change on HoleSizes re-reads ReferenceDisplayed, so the References button
        /// highlight always follows that flag, whichever property actually changed.
        /// </summary>
        private void HoleSizes_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (HoleSizes.Singleton.ReferenceDisplayed == true)
                menuItem_References.Background = SELECTED_MENU_BACKGROUND;

            else
                menuItem_References.Background = UNSELECTED_MENU_BACKGROUND;
        }

        /// <summary>
        /// Runs after a language change. It relabels the UI, then overwrites the hole-calculation
        /// options and the hole, capillary, bend and point-radius defaults with the value set that
        /// belongs to the new language's unit family. Any values the user entered before are
        /// replaced. Exceptions, including those from LoadMenuStrings, are swallowed, so a failure
        /// can leave the labels updated but the defaults unchanged.
        /// </summary>
        private void Translator_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // The labels are reloaded first, so the new language shows even if writing the
                // defaults below throws.
                LoadMenuStrings();

                // Only the US language selects the first value set. Every other language gets the
                // second set.
                if (Translator.Singleton.IsUSLanguage == true)
                {
                    XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS,
                        XmlReader.InternalNode.CHANGE, 0.015.ToString());
                    XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS,
                        XmlReader.InternalNode.MIN, 0.078.ToString());
                    XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS,
                        XmlReader.InternalNode.MAX, 0.3125.ToString());
                    // The minimum sensitivity comes from a per-detector-type table, indexed by the
                    // current detector type cast to int. The US branch reads MinSensitivity_US and
                    // the other branch reads MinSensitivity.
                    XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS,
                        XmlReader.InternalNode.SENSITIVITY, DetectorObject.MinSensitivity_US[(int)CalcOptions.Singleton.DetectorType].ToString());

                    XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLES,
                        XmlReader.InternalNode.HOLESIZE, 0.125.ToString());
                    XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLES,
                        XmlReader.InternalNode.ENDCAPSIZE, 0.156.ToString());
                    XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLES,
                        XmlReader.InternalNode.CAPILLARYSIZE, 0.125.ToString());
                    XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLES,
                        XmlReader.InternalNode.CAPILLARYLENGTH, 3.0.ToString());
                    XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLES,
                        XmlReader.InternalNode.CAPILLARYBORE, 0.275.ToString());
                    XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLES,
                        XmlReader.InternalNode.BENDRADIUS, 0.75.ToString());
                    XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLES,
                        XmlReader.InternalNode.POINTRADIUS, 22.0.ToString());
                }

                else
                {
                    // The values are converted with ToString() in the current culture, so the
                    // decimal separator written out depends on the thread culture.
                    XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS,
                        XmlReader.InternalNode.CHANGE, 0.5.ToString());
                    XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS,
                        XmlReader.InternalNode.MIN, 2.0.ToString());
                    XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS,
                        XmlReader.InternalNode.MAX, 8.0.ToString());
                    XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS,
                        XmlReader.InternalNode.SENSITIVITY, DetectorObject.MinSensitivity[(int)CalcOptions.Singleton.DetectorType].ToString());

                    XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLES,
                        XmlReader.InternalNode.HOLESIZE, 3.0.ToString());
                    XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLES,
                        XmlReader.InternalNode.ENDCAPSIZE, 4.0.ToString());
                    XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLES,
                        XmlReader.InternalNode.CAPILLARYSIZE, 3.0.ToString());
                    XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLES,
                        XmlReader.InternalNode.CAPILLARYLENGTH, 1.0.ToString());
                    XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLES,
                        XmlReader.InternalNode.CAPILLARYBORE, 7.0.ToString());
                    XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLES,
                        XmlReader.InternalNode.BENDRADIUS, 19.0.ToString());
                    XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLES,
                        XmlReader.InternalNode.POINTRADIUS, 7.0.ToString());
                }
            }
            catch { }

        }
    }
}
