namespace PipeCAD {
    using Microsoft.Windows.Controls;
    using Microsoft.Windows.Controls.Primitives;
    using Microsoft.Windows.Controls.Ribbon;
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Effects;
    using System.Windows.Media.Media3D;
    using System.Windows.Media.TextFormatting;
    using Xceed.Wpf.AvalonDock;
    using Xceed.Wpf.AvalonDock.Controls;
    using Xceed.Wpf.AvalonDock.Layout;
    
    
    
    /// <summary>
    /// MainWindow
    /// </summary>
    public partial class MainWindow : Microsoft.Windows.Controls.Ribbon.RibbonWindow, System.Windows.Markup.IComponentConnector {
        
        private bool _contentLoaded;
        
        /// <summary>
        /// Shows or hides the distance reference line and its length label between two positions.
        /// </summary>
        public void DisplayReferences(PipeCAD.Misc.Coordinate startPosition, PipeCAD.Misc.Coordinate endPosition, bool lineDisplay = true, bool shouldDisplay = true) {
            try {
                if (!shouldDisplay) {
                    if (this.grid_SnapGrid.Children.Contains(this.ReferenceLine)) {
                        this.grid_SnapGrid.Children.Remove(this.ReferenceLine);
                    }
                    if (this.grid_SnapGrid.Children.Contains(this.ReferenceText)) {
                        this.grid_SnapGrid.Children.Remove(this.ReferenceText);
                    }
                    return;
                }
                
                if (lineDisplay && !this.grid_SnapGrid.Children.Contains(this.ReferenceLine)) {
                    this.grid_SnapGrid.Children.Add(this.ReferenceLine);
                }
                if (!this.grid_SnapGrid.Children.Contains(this.ReferenceText)) {
                    this.grid_SnapGrid.Children.Add(this.ReferenceText);
                }
                
                System.Windows.Point startPoint = PipeCAD.Drawings.Snapgrid.Singleton.GetMouseFromCoordinate(startPosition);
                System.Windows.Vector span = PipeCAD.Drawings.Snapgrid.Singleton.GetMouseFromCoordinate(endPosition) - startPoint;
                if (span.Length == 0d) {
                    return;
                }
                
                // Offset the line perpendicular to the span, always towards the top of the screen.
                System.Windows.Vector offset = new System.Windows.Vector(span.Y, -span.X);
                offset.Normalize();
                if (offset.Y > 0d) {
                    offset.Y = -offset.Y;
                }
                
                System.Windows.Point lineStart = startPoint + offset * 15d;
                System.Windows.Point lineEnd = lineStart + span;
                this.ReferenceLine.X1 = lineStart.X;
                this.ReferenceLine.Y1 = lineStart.Y;
                this.ReferenceLine.X2 = lineEnd.X;
                this.ReferenceLine.Y2 = lineEnd.Y;
                
                double metres = startPosition.GetDistance(endPosition) / 10000d;
                this.ReferenceText.Content = metres.ToString("0.00") + " " + PipeCAD.Languages.Translator.GetString("COMMON_METRES", "m");
                
                double middleX = this.ReferenceLine.X1 + (this.ReferenceLine.X2 - this.ReferenceLine.X1) / 2d;
                double middleY = this.ReferenceLine.Y1 + (this.ReferenceLine.Y2 - this.ReferenceLine.Y1) / 2d;
                double textTop = offset.Y < 0d ? middleY - 22d : middleY + 22d;
                this.ReferenceText.Margin = new System.Windows.Thickness(middleX, textTop, 0d, 0d);
            }
            catch {
            }
        }
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/PipeCAD;component/mainwindow.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\MainWindow.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            
            #line 8 "..\..\MainWindow.xaml"
            ((PipeCAD.MainWindow)(target)).PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.RibbonWindow_PreviewKeyDown);
            
            #line default
            #line hidden
            
            #line 8 "..\..\MainWindow.xaml"
            ((PipeCAD.MainWindow)(target)).Closing += new System.ComponentModel.CancelEventHandler(this.Window_Closing);
            
            #line default
            #line hidden
            
            #line 8 "..\..\MainWindow.xaml"
            ((PipeCAD.MainWindow)(target)).Closed += new System.EventHandler(this.Window_Closed);
            
            #line default
            #line hidden
            
            #line 8 "..\..\MainWindow.xaml"
            ((PipeCAD.MainWindow)(target)).Loaded += new System.Windows.RoutedEventHandler(this.RibbonWindow_Loaded);
            
            #line default
            #line hidden
            return;
            case 2:
            this.grid_MainGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 3:
            this.Ribbon = ((Microsoft.Windows.Controls.Ribbon.Ribbon)(target));
            return;
            case 4:
            this.menuItem_Btn_Close = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
            
            #line 20 "..\..\MainWindow.xaml"
            this.menuItem_Btn_Close.Click += new System.Windows.RoutedEventHandler(this.menuItem_Close_Click);
            
            #line default
            #line hidden
            return;
            case 5:
            this.menuItem_File = ((Microsoft.Windows.Controls.Ribbon.RibbonApplicationMenu)(target));
            return;
            case 6:
            this.lbx_recentItems = ((Microsoft.Windows.Controls.Ribbon.RibbonGalleryCategory)(target));
            return;
            case 7:
            
            #line 32 "..\..\MainWindow.xaml"
            this.menuItem_FastSetup = ((Microsoft.Windows.Controls.Ribbon.RibbonApplicationMenuItem)(target));
            
            #line default
            #line hidden
            
            #line 32 "..\..\MainWindow.xaml"
            this.menuItem_FastSetup.Click += new System.Windows.RoutedEventHandler(this.menuItem_FastSetup_Click);
            
            #line default
            #line hidden
            return;
            case 8:
            
            #line 33 "..\..\MainWindow.xaml"
            this.menuItem_New = ((Microsoft.Windows.Controls.Ribbon.RibbonApplicationMenuItem)(target));
            
            #line default
            #line hidden
            
            #line 33 "..\..\MainWindow.xaml"
            this.menuItem_New.Click += new System.Windows.RoutedEventHandler(this.menuItem_New_Click);
            
            #line default
            #line hidden
            return;
            case 9:
            
            #line 34 "..\..\MainWindow.xaml"
            this.menuItem_Save = ((Microsoft.Windows.Controls.Ribbon.RibbonApplicationMenuItem)(target));
            
            #line default
            #line hidden
            
            #line 34 "..\..\MainWindow.xaml"
            this.menuItem_Save.Click += new System.Windows.RoutedEventHandler(this.menuItem_Save_Click);
            
            #line default
            #line hidden
            return;
            case 10:
            
            #line 35 "..\..\MainWindow.xaml"
            this.menuItem_SaveAs = ((Microsoft.Windows.Controls.Ribbon.RibbonApplicationMenuItem)(target));
            
            #line default
            #line hidden
            
            #line 35 "..\..\MainWindow.xaml"
            this.menuItem_SaveAs.Click += new System.Windows.RoutedEventHandler(this.menuItem_SaveAs_Click);
            
            #line default
            #line hidden
            return;
            case 11:
            
            #line 36 "..\..\MainWindow.xaml"
            this.menuItem_Open = ((Microsoft.Windows.Controls.Ribbon.RibbonApplicationMenuItem)(target));
            
            #line default
            #line hidden
            
            #line 36 "..\..\MainWindow.xaml"
            this.menuItem_Open.Click += new System.Windows.RoutedEventHandler(this.menuItem_Open_Click);
            
            #line default
            #line hidden
            return;
            case 12:
            
            #line 37 "..\..\MainWindow.xaml"
            this.menuItem_Close = ((Microsoft.Windows.Controls.Ribbon.RibbonApplicationMenuItem)(target));
            
            #line default
            #line hidden
            
            #line 37 "..\..\MainWindow.xaml"
            this.menuItem_Close.Click += new System.Windows.RoutedEventHandler(this.menuItem_Close_Click);
            
            #line default
            #line hidden
            return;
            case 13:
            
            #line 38 "..\..\MainWindow.xaml"
            this.menuItem_Print = ((Microsoft.Windows.Controls.Ribbon.RibbonApplicationMenuItem)(target));
            
            #line default
            #line hidden
            
            #line 38 "..\..\MainWindow.xaml"
            this.menuItem_Print.Click += new System.Windows.RoutedEventHandler(this.menuItem_Print_Click);
            
            #line default
            #line hidden
            return;
            case 14:
            
            #line 39 "..\..\MainWindow.xaml"
            this.menuItem_Report = ((Microsoft.Windows.Controls.Ribbon.RibbonApplicationMenuItem)(target));
            
            #line default
            #line hidden
            
            #line 39 "..\..\MainWindow.xaml"
            this.menuItem_Report.Click += new System.Windows.RoutedEventHandler(this.menuItem_Report_Click);
            
            #line default
            #line hidden
            return;
            case 15:
            
            #line 40 "..\..\MainWindow.xaml"
            this.menuItem_ProjectProperties = ((Microsoft.Windows.Controls.Ribbon.RibbonApplicationMenuItem)(target));
            
            #line default
            #line hidden
            
            #line 40 "..\..\MainWindow.xaml"
            this.menuItem_ProjectProperties.Click += new System.Windows.RoutedEventHandler(this.menuItem_ProjectProperties_Click);
            
            #line default
            #line hidden
            return;
            case 16:
            
            #line 41 "..\..\MainWindow.xaml"
            this.menuItem_ImportDxf = ((Microsoft.Windows.Controls.Ribbon.RibbonApplicationMenuItem)(target));
            
            #line default
            #line hidden
            
            #line 41 "..\..\MainWindow.xaml"
            this.menuItem_ImportDxf.Click += new System.Windows.RoutedEventHandler(this.menuItem_ImportDxf_Click);
            
            #line default
            #line hidden
            return;
            case 17:
            
            #line 42 "..\..\MainWindow.xaml"
            this.menuItem_ExportDxf = ((Microsoft.Windows.Controls.Ribbon.RibbonApplicationMenuItem)(target));
            
            #line default
            #line hidden
            
            #line 42 "..\..\MainWindow.xaml"
            this.menuItem_ExportDxf.Click += new System.Windows.RoutedEventHandler(this.menuItem_ExportDxf_Click);
            
            #line default
            #line hidden
            return;
            case 18:
            
            #line 43 "..\..\MainWindow.xaml"
            this.menuItem_ExportFDS = ((Microsoft.Windows.Controls.Ribbon.RibbonApplicationMenuItem)(target));
            
            #line default
            #line hidden
            
            #line 43 "..\..\MainWindow.xaml"
            this.menuItem_ExportFDS.Click += new System.Windows.RoutedEventHandler(this.menuItem_ExportFDS_Click);
            
            #line default
            #line hidden
            return;
            case 19:
            
            #line 45 "..\..\MainWindow.xaml"
            this.menuItem_Exit = ((Microsoft.Windows.Controls.Ribbon.RibbonApplicationMenuItem)(target));
            
            #line default
            #line hidden
            
            #line 45 "..\..\MainWindow.xaml"
            this.menuItem_Exit.Click += new System.Windows.RoutedEventHandler(this.menuItem_Exit_Click);
            
            #line default
            #line hidden
            return;
            case 20:
            this.menuItem_Draw = ((Microsoft.Windows.Controls.Ribbon.RibbonTab)(target));
            return;
            case 21:
            this.menuMainGroup_New = ((Microsoft.Windows.Controls.Ribbon.RibbonGroup)(target));
            return;
            case 22:
            
            #line 52 "..\..\MainWindow.xaml"
            this.menuGroup_New = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
            
            #line default
            #line hidden
            
            #line 52 "..\..\MainWindow.xaml"
            this.menuGroup_New.Click += new System.Windows.RoutedEventHandler(this.menuItem_New_Click);
            
            #line default
            #line hidden
            return;
            case 23:
            this.menuGroup_Draw = ((Microsoft.Windows.Controls.Ribbon.RibbonGroup)(target));
            return;
            case 24:
            
            #line 55 "..\..\MainWindow.xaml"
            this.menuItem_Cursor = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
            
            #line default
            #line hidden
            
            #line 55 "..\..\MainWindow.xaml"
            this.menuItem_Cursor.Click += new System.Windows.RoutedEventHandler(this.button_Cursor_Click);
            
            #line default
            #line hidden
            return;
            case 25:
            
            #line 56 "..\..\MainWindow.xaml"
            this.menuItem_Devices = ((Microsoft.Windows.Controls.Ribbon.RibbonSplitButton)(target));
            
            #line default
            #line hidden
            
            #line 56 "..\..\MainWindow.xaml"
            this.menuItem_Devices.Click += new System.Windows.RoutedEventHandler(this.button_Detector_Click);
            
            #line default
            #line hidden
            return;
            case 26:
            
            #line 57 "..\..\MainWindow.xaml"
            this.menuItem_Detector = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
            
            #line default
            #line hidden
            
            #line 57 "..\..\MainWindow.xaml"
            this.menuItem_Detector.Click += new System.Windows.RoutedEventHandler(this.button_Detector_Click);
            
            #line default
            #line hidden
            return;
            case 27:
            
            #line 58 "..\..\MainWindow.xaml"
            this.menuItem_Display = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
            
            #line default
            #line hidden
            
            #line 58 "..\..\MainWindow.xaml"
            this.menuItem_Display.Click += new System.Windows.RoutedEventHandler(this.button_Display_Click);
            
            #line default
            #line hidden
            return;
            case 28:
            
            #line 59 "..\..\MainWindow.xaml"
            this.menuItem_Pipe = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
            
            #line default
            #line hidden
            
            #line 59 "..\..\MainWindow.xaml"
            this.menuItem_Pipe.Click += new System.Windows.RoutedEventHandler(this.button_Pipe_Click);
            
            #line default
            #line hidden
            return;
            case 29:
            
            #line 60 "..\..\MainWindow.xaml"
            this.menuItem_Hole = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
            
            #line default
            #line hidden
            
            #line 60 "..\..\MainWindow.xaml"
            this.menuItem_Hole.Click += new System.Windows.RoutedEventHandler(this.button_Hole_Click);
            
            #line default
            #line hidden
            return;
            case 30:
            
            #line 62 "..\..\MainWindow.xaml"
            this.menuItem_Capillary = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
            
            #line default
            #line hidden
            
            #line 62 "..\..\MainWindow.xaml"
            this.menuItem_Capillary.Click += new System.Windows.RoutedEventHandler(this.button_Capillary_Click);
            
            #line default
            #line hidden
            return;
            case 31:
            
            #line 64 "..\..\MainWindow.xaml"
            this.menuItem_Endcap = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
            
            #line default
            #line hidden
            
            #line 64 "..\..\MainWindow.xaml"
            this.menuItem_Endcap.Click += new System.Windows.RoutedEventHandler(this.button_Endcap_Click);
            
            #line default
            #line hidden
            return;
            case 32:
            
            #line 65 "..\..\MainWindow.xaml"
            this.menuItem_Outline = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
            
            #line default
            #line hidden
            
            #line 65 "..\..\MainWindow.xaml"
            this.menuItem_Outline.Click += new System.Windows.RoutedEventHandler(this.button_Outline_Click);
            
            #line default
            #line hidden
            return;
            case 33:
            
            #line 67 "..\..\MainWindow.xaml"
            this.menuItem_Bezier = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
            
            #line default
            #line hidden
            
            #line 67 "..\..\MainWindow.xaml"
            this.menuItem_Bezier.Click += new System.Windows.RoutedEventHandler(this.button_Bezier_Click);
            
            #line default
            #line hidden
            return;
            case 34:
            
            #line 69 "..\..\MainWindow.xaml"
            this.menuItem_Label = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
            
            #line default
            #line hidden
            
            #line 69 "..\..\MainWindow.xaml"
            this.menuItem_Label.Click += new System.Windows.RoutedEventHandler(this.button_Label_Click);
            
            #line default
            #line hidden
            return;
            case 35:
            this.menuItem_Ancillaries = ((Microsoft.Windows.Controls.Ribbon.RibbonMenuButton)(target));
            return;
            case 36:
            
            #line 74 "..\..\MainWindow.xaml"
            this.menuItem_HeaterBox = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
            
            #line default
            #line hidden
            
            #line 74 "..\..\MainWindow.xaml"
            this.menuItem_HeaterBox.Click += new System.Windows.RoutedEventHandler(this.button_HeaterBox_Click);
            
            #line default
            #line hidden
            return;
            case 37:
            
            #line 75 "..\..\MainWindow.xaml"
            this.menuItem_CondensationTrap = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
            
            #line default
            #line hidden
            
            #line 75 "..\..\MainWindow.xaml"
            this.menuItem_CondensationTrap.Click += new System.Windows.RoutedEventHandler(this.button_CondensationTrap_Click);
            
            #line default
            #line hidden
            return;
            case 38:
            
            #line 76 "..\..\MainWindow.xaml"
            this.menuItem_ExternalFilter = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
            
            #line default
            #line hidden
            
            #line 76 "..\..\MainWindow.xaml"
            this.menuItem_ExternalFilter.Click += new System.Windows.RoutedEventHandler(this.button_ExternalFilter_Click);
            
            #line default
            #line hidden
            return;
            case 39:
            
            #line 77 "..\..\MainWindow.xaml"
            this.menuItem_PSU = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
            
            #line default
            #line hidden
            
            #line 77 "..\..\MainWindow.xaml"
            this.menuItem_PSU.Click += new System.Windows.RoutedEventHandler(this.button_PSU_Click);
            
            #line default
            #line hidden
            return;
            case 40:
            
            #line 78 "..\..\MainWindow.xaml"
            this.menuItem_Battery = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
            
            #line default
            #line hidden
            
            #line 78 "..\..\MainWindow.xaml"
            this.menuItem_Battery.Click += new System.Windows.RoutedEventHandler(this.button_Battery_Click);
            
            #line default
            #line hidden
            return;
            case 41:
            
            #line 79 "..\..\MainWindow.xaml"
            this.menuItem_Burner = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
            
            #line default
            #line hidden
            
            #line 79 "..\..\MainWindow.xaml"
            this.menuItem_Burner.Click += new System.Windows.RoutedEventHandler(this.menuItem_Burner_Click);
            
            #line default
            #line hidden
            return;
            case 42:
            this.menuGroup_Tools = ((Microsoft.Windows.Controls.Ribbon.RibbonGroup)(target));
            return;
            case 43:
            
            #line 83 "..\..\MainWindow.xaml"
            this.menuItem_Move = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
            
            #line default
            #line hidden
            
            #line 83 "..\..\MainWindow.xaml"
            this.menuItem_Move.Click += new System.Windows.RoutedEventHandler(this.menuItem_Move_Click);
            
            #line default
            #line hidden
            return;
            case 44:
            
            #line 84 "..\..\MainWindow.xaml"
            this.menuItem_Autohole = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
            
            #line default
            #line hidden
            
            #line 84 "..\..\MainWindow.xaml"
            this.menuItem_Autohole.Click += new System.Windows.RoutedEventHandler(this.button_Autohole_Click);
            
            #line default
            #line hidden
            return;
            case 45:
            this.menuGroup_Clipboard = ((Microsoft.Windows.Controls.Ribbon.RibbonGroup)(target));
            return;
            case 46:
            
            #line 90 "..\..\MainWindow.xaml"
            this.menuItem_Paste = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
            
            #line default
            #line hidden
            
            #line 90 "..\..\MainWindow.xaml"
            this.menuItem_Paste.Click += new System.Windows.RoutedEventHandler(this.menuItem_Paste_Click);
            
            #line default
            #line hidden
            return;
            case 47:
            
            #line 91 "..\..\MainWindow.xaml"
            this.menuItem_Cut = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
            
            #line default
            #line hidden
            
            #line 91 "..\..\MainWindow.xaml"
            this.menuItem_Cut.Click += new System.Windows.RoutedEventHandler(this.menuItem_Cut_Click);
            
            #line default
            #line hidden
            return;
            case 48:
            
            #line 92 "..\..\MainWindow.xaml"
            this.menuItem_Copy = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
            
            #line default
            #line hidden
            
            #line 92 "..\..\MainWindow.xaml"
            this.menuItem_Copy.Click += new System.Windows.RoutedEventHandler(this.menuItem_Copy_Click);
            
            #line default
            #line hidden
            return;
            case 49:
            this.menuGroup_Edit = ((Microsoft.Windows.Controls.Ribbon.RibbonGroup)(target));
            return;
            case 50:
            
            #line 96 "..\..\MainWindow.xaml"
            this.menuItem_Undo = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
            
            #line default
            #line hidden
            
            #line 96 "..\..\MainWindow.xaml"
            this.menuItem_Undo.Click += new System.Windows.RoutedEventHandler(this.menuItem_Undo_Click);
            
            #line default
            #line hidden
            return;
            case 51:
            
            #line 97 "..\..\MainWindow.xaml"
            this.menuItem_Redo = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
            
            #line default
            #line hidden
            
            #line 97 "..\..\MainWindow.xaml"
            this.menuItem_Redo.Click += new System.Windows.RoutedEventHandler(this.menuItem_Redo_Click);
            
            #line default
            #line hidden
            return;
            case 52:
            
            #line 98 "..\..\MainWindow.xaml"
            this.menuItem_Select = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
            
            #line default
            #line hidden
            
            #line 98 "..\..\MainWindow.xaml"
            this.menuItem_Select.Click += new System.Windows.RoutedEventHandler(this.button_Cursor_Click);
            
            #line default
            #line hidden
            return;
            case 53:
            
            #line 99 "..\..\MainWindow.xaml"
            this.menuItem_SelectAll = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
            
            #line default
            #line hidden
            
            #line 99 "..\..\MainWindow.xaml"
            this.menuItem_SelectAll.Click += new System.Windows.RoutedEventHandler(this.menuItem_SelectAll_Click);
            
            #line default
            #line hidden
            return;
            case 54:
            this.menuGroup_View = ((Microsoft.Windows.Controls.Ribbon.RibbonGroup)(target));
            return;
            case 55:
            
            #line 101 "..\..\MainWindow.xaml"
            this.menuItem_ThreeDView = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
            
            #line default
            #line hidden
            
            #line 101 "..\..\MainWindow.xaml"
            this.menuItem_ThreeDView.Click += new System.Windows.RoutedEventHandler(this.menuItem_ThreeDView_Click);
            
            #line default
            #line hidden
            return;
            case 56:
            
            #line 102 "..\..\MainWindow.xaml"
            this.menuItem_Real3D = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
            
            #line default
            #line hidden
            
            #line 102 "..\..\MainWindow.xaml"
            this.menuItem_Real3D.Click += new System.Windows.RoutedEventHandler(this.menuItem_Real3D_Click);
            
            #line default
            #line hidden
            return;
            case 57:
            
            #line 103 "..\..\MainWindow.xaml"
            this.menuItem_PlanView = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
            
            #line default
            #line hidden
            
            #line 103 "..\..\MainWindow.xaml"
            this.menuItem_PlanView.Click += new System.Windows.RoutedEventHandler(this.menuItem_PlanView_Click);
            
            #line default
            #line hidden
            return;
            case 58:
            
            #line 104 "..\..\MainWindow.xaml"
            this.menuItem_FrontView = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
            
            #line default
            #line hidden
            
            #line 104 "..\..\MainWindow.xaml"
            this.menuItem_FrontView.Click += new System.Windows.RoutedEventHandler(this.menuItem_FrontView_Click);
            
            #line default
            #line hidden
            return;
            case 59:
            
            #line 105 "..\..\MainWindow.xaml"
            this.menuItem_SideView = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
            
            #line default
            #line hidden
            
            #line 105 "..\..\MainWindow.xaml"
            this.menuItem_SideView.Click += new System.Windows.RoutedEventHandler(this.menuItem_SideView_Click);
            
            #line default
            #line hidden
            return;
            case 60:
            this.menuItem_Options = ((Microsoft.Windows.Controls.Ribbon.RibbonTab)(target));
            return;
            case 61:
            this.menuGroup_Results = ((Microsoft.Windows.Controls.Ribbon.RibbonGroup)(target));
            return;
            case 62:
            
            #line 110 "..\..\MainWindow.xaml"
            this.menuItem_PipeSchedule = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
            
            #line default
            #line hidden
            
            #line 110 "..\..\MainWindow.xaml"
            this.menuItem_PipeSchedule.Click += new System.Windows.RoutedEventHandler(this.menuItem_PipeSchedule_Click);
            
            #line default
            #line hidden
            return;
            case 63:
            
            #line 111 "..\..\MainWindow.xaml"
            this.menuItem_DrillSchedule = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
            
            #line default
            #line hidden
            
            #line 111 "..\..\MainWindow.xaml"
            this.menuItem_DrillSchedule.Click += new System.Windows.RoutedEventHandler(this.menuItem_DrillSchedule_Click);
            
            #line default
            #line hidden
            return;
            case 64:
            
            #line 112 "..\..\MainWindow.xaml"
            this.menuItem_Results = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
            
            #line default
            #line hidden
            
            #line 112 "..\..\MainWindow.xaml"
            this.menuItem_Results.Click += new System.Windows.RoutedEventHandler(this.menuItem_Results_Click);
            
            #line default
            #line hidden
            return;
            case 65:
            
            #line 113 "..\..\MainWindow.xaml"
            this.menuItem_BOM = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
            
            #line default
            #line hidden
            
            #line 113 "..\..\MainWindow.xaml"
            this.menuItem_BOM.Click += new System.Windows.RoutedEventHandler(this.menuItem_BOM_Click);
            
            #line default
            #line hidden
            return;
            case 66:
            this.menuGroup_CalcOptions = ((Microsoft.Windows.Controls.Ribbon.RibbonGroup)(target));
            return;
            case 67:
            
            #line 117 "..\..\MainWindow.xaml"
            this.menuItem_Calculate = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
            
            #line default
            #line hidden
            
            #line 117 "..\..\MainWindow.xaml"
            this.menuItem_Calculate.Click += new System.Windows.RoutedEventHandler(this.button_Calculator_Click);
            
            #line default
            #line hidden
            return;
            case 68:
            
            #line 118 "..\..\MainWindow.xaml"
            this.menuItem_CalcOptions = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
            
            #line default
            #line hidden
            
            #line 118 "..\..\MainWindow.xaml"
            this.menuItem_CalcOptions.Click += new System.Windows.RoutedEventHandler(this.menuItem_CalcOptions_Click);
            
            #line default
            #line hidden
            return;
            case 69:
            this.menuItem_AspiratorSpeed = ((Microsoft.Windows.Controls.Ribbon.RibbonMenuButton)(target));
            return;
            case 70:
            
            #line 122 "..\..\MainWindow.xaml"
            this.menuItem_PipeType = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
            
            #line default
            #line hidden
            
            #line 122 "..\..\MainWindow.xaml"
            this.menuItem_PipeType.Click += new System.Windows.RoutedEventHandler(this.menuItem_PipeType_Click);
            
            #line default
            #line hidden
            return;
            case 71:
            
            #line 123 "..\..\MainWindow.xaml"
            this.menuItem_HoleSizes = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
            
            #line default
            #line hidden
            
            #line 123 "..\..\MainWindow.xaml"
            this.menuItem_HoleSizes.Click += new System.Windows.RoutedEventHandler(this.menuItem_HoleSizes_Click);
            
            #line default
            #line hidden
            return;
            case 72:
            this.menuGroup_Properties = ((Microsoft.Windows.Controls.Ribbon.RibbonGroup)(target));
            return;
            case 73:
            
            #line 127 "..\..\MainWindow.xaml"
            this.menuItem_Properties = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
            
            #line default
            #line hidden
            
            #line 127 "..\..\MainWindow.xaml"
            this.menuItem_Properties.Click += new System.Windows.RoutedEventHandler(this.menuItem_Properties_Click);
            
            #line default
            #line hidden
            return;
            case 74:
            this.menuGroup_Options = ((Microsoft.Windows.Controls.Ribbon.RibbonGroup)(target));
            return;
            case 75:
            
            #line 132 "..\..\MainWindow.xaml"
            this.menuItem_PointRadius = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
            
            #line default
            #line hidden
            
            #line 132 "..\..\MainWindow.xaml"
            this.menuItem_PointRadius.Click += new System.Windows.RoutedEventHandler(this.menuItem_PointRadius_Click);
            
            #line default
            #line hidden
            return;
            case 76:
            
            #line 133 "..\..\MainWindow.xaml"
            this.menuItem_References = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
            
            #line default
            #line hidden
            
            #line 133 "..\..\MainWindow.xaml"
            this.menuItem_References.Click += new System.Windows.RoutedEventHandler(this.menuItem_References_Click);
            
            #line default
            #line hidden
            return;
            case 77:
            
            #line 134 "..\..\MainWindow.xaml"
            this.menuItem_SnapGrid = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
            
            #line default
            #line hidden
            
            #line 134 "..\..\MainWindow.xaml"
            this.menuItem_SnapGrid.Click += new System.Windows.RoutedEventHandler(this.menuItem_SnapGrid_Click);
            
            #line default
            #line hidden
            return;
            case 78:
            
            #line 136 "..\..\MainWindow.xaml"
            this.menuItem_Colors = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
            
            #line default
            #line hidden
            
            #line 136 "..\..\MainWindow.xaml"
            this.menuItem_Colors.Click += new System.Windows.RoutedEventHandler(this.menuItem_Colors_Click);
            
            #line default
            #line hidden
            return;
            case 79:
            
            #line 137 "..\..\MainWindow.xaml"
            this.menuItem_Language = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
            
            #line default
            #line hidden
            
            #line 137 "..\..\MainWindow.xaml"
            this.menuItem_Language.Click += new System.Windows.RoutedEventHandler(this.menuItem_Language_Click);
            
            #line default
            #line hidden
            return;
            case 80:
            this.menuTab_Help = ((Microsoft.Windows.Controls.Ribbon.RibbonTab)(target));
            return;
            case 81:
            this.menuGroup_Help = ((Microsoft.Windows.Controls.Ribbon.RibbonGroup)(target));
            return;
            case 82:
            
            #line 140 "..\..\MainWindow.xaml"
            this.menuButton_Contents = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
            
            #line default
            #line hidden
            
            #line 140 "..\..\MainWindow.xaml"
            this.menuButton_Contents.Click += new System.Windows.RoutedEventHandler(this.menuItem_Contents_Click);
            
            #line default
            #line hidden
            return;
            case 83:
            
            #line 141 "..\..\MainWindow.xaml"
            this.menuButton_About = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
            
            #line default
            #line hidden
            
            #line 141 "..\..\MainWindow.xaml"
            this.menuButton_About.Click += new System.Windows.RoutedEventHandler(this.menuItem_About_Click);
            
            #line default
            #line hidden
            return;
            case 84:
            this.gridRow = ((System.Windows.Controls.Grid)(target));
            return;
            case 85:
            this.column_TreeView = ((System.Windows.Controls.ColumnDefinition)(target));
            return;
            case 86:
            this.grid_TreeWindow = ((System.Windows.Controls.Grid)(target));
            return;
            case 87:
            this.dockPanel1 = ((System.Windows.Controls.DockPanel)(target));
            return;
            case 88:
            this.mainTreeView = ((System.Windows.Controls.TreeView)(target));
            
            #line 148 "..\..\MainWindow.xaml"
            this.mainTreeView.SelectedItemChanged += new System.Windows.RoutedPropertyChangedEventHandler<object>(this.mainTreeView_SelectedItemChanged);
            
            #line default
            #line hidden
            
            #line 150 "..\..\MainWindow.xaml"
            this.mainTreeView.MouseRightButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.mainTreeView_MouseRightButtonDown);
            
            #line default
            #line hidden
            
            #line 151 "..\..\MainWindow.xaml"
            this.mainTreeView.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.mainTreeView_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            
            #line 154 "..\..\MainWindow.xaml"
            this.mainTreeView.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.mainTreeView_PreviewKeyDown);
            
            #line default
            #line hidden
            return;
            case 89:
            
            #line 167 "..\..\MainWindow.xaml"
            ((System.Windows.Controls.GridSplitter)(target)).MouseEnter += new System.Windows.Input.MouseEventHandler(this.GridSplitter_MouseEnter);
            
            #line default
            #line hidden
            
            #line 167 "..\..\MainWindow.xaml"
            ((System.Windows.Controls.GridSplitter)(target)).MouseLeave += new System.Windows.Input.MouseEventHandler(this.GridSplitter_MouseLeave);
            
            #line default
            #line hidden
            return;
            case 90:
            this.scrollBar_gridScroll = ((System.Windows.Controls.ScrollViewer)(target));
            return;
            case 91:
            this.grid_SnapGrid = ((System.Windows.Controls.Canvas)(target));
            
            #line 171 "..\..\MainWindow.xaml"
            this.grid_SnapGrid.MouseMove += new System.Windows.Input.MouseEventHandler(this.grid_SnapGrid_MouseMove);
            
            #line default
            #line hidden
            
            #line 172 "..\..\MainWindow.xaml"
            this.grid_SnapGrid.MouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.RibbonWindow_MouseWheel);
            
            #line default
            #line hidden
            
            #line 173 "..\..\MainWindow.xaml"
            this.grid_SnapGrid.MouseRightButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.grid_SnapGrid_MouseRightButtonDown);
            
            #line default
            #line hidden
            
            #line 174 "..\..\MainWindow.xaml"
            this.grid_SnapGrid.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.grid_SnapGrid_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 92:
            this.dockManager = ((Xceed.Wpf.AvalonDock.DockingManager)(target));
            return;
            case 93:
            this._layoutRoot = ((Xceed.Wpf.AvalonDock.Layout.LayoutRoot)(target));
            return;
            case 94:
            this.paneGroup = ((Xceed.Wpf.AvalonDock.Layout.LayoutDocumentPaneGroup)(target));
            return;
            case 95:
            this.docPanel = ((Xceed.Wpf.AvalonDock.Layout.LayoutDocumentPane)(target));
            return;
            case 96:
            this.layout3DView = ((Xceed.Wpf.AvalonDock.Layout.LayoutDocument)(target));
            
            #line 189 "..\..\MainWindow.xaml"
            this.layout3DView.Closing += new System.EventHandler<System.ComponentModel.CancelEventArgs>(this.layout3DView_Closing);
            
            #line default
            #line hidden
            return;
            case 97:
            this.mainViewPort = ((HelixToolkit.Wpf.HelixViewport3D)(target));
            return;
            case 98:
            this.perspectiveCamera = ((System.Windows.Media.Media3D.OrthographicCamera)(target));
            return;
            case 99:
            this.btn_ZoomIn = ((System.Windows.Controls.Primitives.RepeatButton)(target));
            
            #line 213 "..\..\MainWindow.xaml"
            this.btn_ZoomIn.Click += new System.Windows.RoutedEventHandler(this.btn_ZoomIn_Click);
            
            #line default
            #line hidden
            return;
            case 100:
            this.btn_ZoomOut = ((System.Windows.Controls.Primitives.RepeatButton)(target));
            
            #line 214 "..\..\MainWindow.xaml"
            this.btn_ZoomOut.Click += new System.Windows.RoutedEventHandler(this.btn_ZoomOut_Click);
            
            #line default
            #line hidden
            return;
            case 101:
            this.btn_CameraLeft = ((System.Windows.Controls.Primitives.RepeatButton)(target));
            
            #line 216 "..\..\MainWindow.xaml"
            this.btn_CameraLeft.Click += new System.Windows.RoutedEventHandler(this.btn_CameraLeft_Click);
            
            #line default
            #line hidden
            return;
            case 102:
            this.btn_CameraRight = ((System.Windows.Controls.Primitives.RepeatButton)(target));
            
            #line 217 "..\..\MainWindow.xaml"
            this.btn_CameraRight.Click += new System.Windows.RoutedEventHandler(this.btn_CameraRight_Click);
            
            #line default
            #line hidden
            return;
            case 103:
            this.btn_center = ((System.Windows.Controls.Primitives.RepeatButton)(target));
            
            #line 218 "..\..\MainWindow.xaml"
            this.btn_center.Click += new System.Windows.RoutedEventHandler(this.btn_center_Click);
            
            #line default
            #line hidden
            return;
            case 104:
            this.btn_CameraUp = ((System.Windows.Controls.Primitives.RepeatButton)(target));
            
            #line 219 "..\..\MainWindow.xaml"
            this.btn_CameraUp.Click += new System.Windows.RoutedEventHandler(this.btn_CameraUp_Click);
            
            #line default
            #line hidden
            return;
            case 105:
            this.btn_CameraDown = ((System.Windows.Controls.Primitives.RepeatButton)(target));
            
            #line 220 "..\..\MainWindow.xaml"
            this.btn_CameraDown.Click += new System.Windows.RoutedEventHandler(this.btn_CameraDown_Click);
            
            #line default
            #line hidden
            return;
            case 106:
            this.status_BottomBar = ((System.Windows.Controls.Primitives.StatusBar)(target));
            return;
            case 107:
            this.text_Position = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 108:
            this.text_2ptLength = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 109:
            this.slider_ZoomLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 110:
            this.button_minus = ((System.Windows.Controls.Primitives.RepeatButton)(target));
            
            #line 238 "..\..\MainWindow.xaml"
            this.button_minus.Click += new System.Windows.RoutedEventHandler(this.button_minus_Click);
            
            #line default
            #line hidden
            return;
            case 111:
            this.slider_Zoomer = ((System.Windows.Controls.Slider)(target));
            
            #line 240 "..\..\MainWindow.xaml"
            this.slider_Zoomer.ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<double>(this.slider_Zoomer_ValueChanged);
            
            #line default
            #line hidden
            return;
            case 112:
            this.button_plus = ((System.Windows.Controls.Primitives.RepeatButton)(target));
            
            #line 242 "..\..\MainWindow.xaml"
            this.button_plus.Click += new System.Windows.RoutedEventHandler(this.button_plus_Click);
            
            #line default
            #line hidden
            return;
            case 113:
            this.imgStatusBarIcon = ((System.Windows.Controls.Image)(target));
            return;
            }
            this._contentLoaded = true;
        }
        
        public enum CloseReason : int {
            EndTask = 0,
            Logoff = 1,
            User = 2,
        }
        
        public enum ObjectType : int {
            DETECTOR_OBJECT_TYPE = 0,
            PIPE_OBJECT_TYPE = 1,
            HOLE_OBJECT_TYPE = 2,
            CAPILLARY_OBJECT_TYPE = 3,
            ENDCAP_OBJECT_TYPE = 4,
            OUTLINE_OBJECT_TYPE = 5,
            BEZIER_OBJECT_TYPE = 6,
            LABEL_OBJECT_TYPE = 7,
            CURSOR_OBJECT_TYPE = 8,
            AUTOHOLE_OBJECT_TYPE = 9,
            CALCULATOR_OBJECT_TYPE = 10,
            MOVE_OBJECT_TYPE = 11,
            HEATERBOX_OBJECT_TYPE = 12,
            CONDENSATIONTRAP_OBJECT_TYPE = 13,
            EXTERNALFILTER_OBJECT_TYPE = 14,
            PSU_OBJECT_TYPE = 15,
            BATTERY_OBJECT_TYPE = 16,
            DISPLAY_OBJECT_TYPE = 17,
            BURNER_OBJECT_TYPE = 18,
            END_OF_TYPES = 19,
        }
    }
}

#pragma warning restore 1591
