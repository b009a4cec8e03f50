/*
 * Shows a recorded detector session in three stacked DynamicDataDisplay plotters (percentage
 * levels, flow and temperature) that share one vertical cursor. Either constructor prepares the
 * view model from the locator: one for a connected device address, the other for a recording file
 * opened offline. The Loaded handler limits each y axis, attaches a cursor graph to each plotter
 * and wires the mouse and viewport events. Moving the mouse over any plotter puts all three
 * cursors at the same x and fills the value labels from each named line; a click pins the cursor,
 * and the arrow keys then step it. Print and copy briefly hide FTV1 and lay chartsPanel out again
 * before rendering it.
 */
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.Charts;
using Microsoft.Research.DynamicDataDisplay.Charts.Axes.DateTime;
using Microsoft.Research.DynamicDataDisplay.Charts.Axes.Numeric;
using Microsoft.Research.DynamicDataDisplay.Charts.Navigation;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using Microsoft.Research.DynamicDataDisplay.ViewportRestrictions;
using Microsoft.Win32;
using RemoteSW.HelpSystem;
using RemoteSW.Languages;
using RemoteSW.ViewModels;
using RemoteSW.Views.Dialogs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace RemoteSW.Views {
    /// <summary>
    /// Interaction logic for ChartRecordWindow.xaml
    /// </summary>
    public partial class ChartRecordWindow : BaseWindow {
        #region Constructors
        /// <summary>
        /// Opens the window for a live device. The view model is initialised and given the device
        /// address before InitializeComponent builds the XAML elements. Only the Information event
        /// is subscribed here.
        /// </summary>
        public ChartRecordWindow(ViewModelLocator locator, byte deviceAddress, ITranslator translator)
            : base(translator) {
            _locator = locator;
            _viewModel = locator.ChartRecordViewModel;
            _viewModel.Information += ShowMessageInformation;

            ((ChartRecordViewModel)_viewModel).Initialize();
            ((ChartRecordViewModel)_viewModel).CurrentDeviceAddress = deviceAddress;

            InitializeComponent();
            Loaded += this.ChartWindow_Loaded;
        }

        /// <summary>
        /// Opens a saved recording offline. InitializeOffline runs before OpenChartRecordFile loads
        /// the path, and both happen before the controls are built. Close requests and errors from
        /// the view model are routed to this window; Information is not subscribed on this path.
        /// </summary>
        public ChartRecordWindow(ViewModelLocator locator, string filePath, ITranslator translator)
            : base(translator) {
            _locator = locator;
            _viewModel = locator.ChartRecordViewModel;
            _viewModel.WindowActionRequested += this.ExecuteWindowAction;
            _viewModel.Error += this.ShowMessageError;

            ((ChartRecordViewModel)_viewModel).InitializeOffline();
            ((ChartRecordViewModel)_viewModel).OpenChartRecordFile(filePath);

            InitializeComponent();
            Loaded += this.ChartWindow_Loaded;
        }
        #endregion

        #region Events
        /// <summary>
        /// Detaches the information handler, has the view model release its resources through
        /// OnDispose and clears ChartRecordWin on the locator. Removing a handler that was never
        /// added, as on the file path, has no effect on a C# event.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e) {
            _viewModel.Information -= ShowMessageInformation;
            ((ChartRecordViewModel)_viewModel).OnDispose();
            _locator.ChartRecordWin = null;
        }

        /// <summary>
        /// F1 opens help through the same handler as the menu item. The arrow keys act only while
        /// the cursor is pinned by a click.
        /// </summary>
        void Remote_ChartRecording_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            if (e.Key == Key.F1) {
                MenuItem_Contents_Click(sender, e);
            }

            // Each press moves the stored cursor x by one data unit and redraws all three cursors.
            // FillChartInformation is not called, so the value labels keep showing the values from
            // the last mouse position.
            if (_isLineBlocked && e.Key == System.Windows.Input.Key.Right) {
                _lastXLine += 1;
                MoveCursorsToX(_lastXLine);
            }
            if (_isLineBlocked && e.Key == System.Windows.Input.Key.Left) {
                _lastXLine -= 1;
                MoveCursorsToX(_lastXLine);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Fixed y ranges for the three plotters. FitPlotterYAxis widens each range by Offset on
        /// both sides, so temperature -127..128 becomes -132..133.
        /// </summary>
        private const double MinTemperatureValueRange = -127;
        private const double MaxTemperatureValueRange = 128;
        private const double MinFlowValueRange = 0;
        private const double MaxFlowValueRange = 1500;

        /// <summary>
        /// Range of the percentage plotter, 0..100, padded to -5..105.
        /// </summary>
        private const double MaxPercentageValueRange = 100;
        private const double MinPercentageValueRange = 0;

        /// <summary>
        /// Padding added below the minimum and above the maximum of every y range.
        /// </summary>
        private const double Offset = 5;

        /// <summary>
        /// True while the cursor is pinned by a click. While it is set, mouse moves are ignored and
        /// the arrow keys step the cursor instead.
        /// </summary>
        bool _isLineBlocked = false;

        /// <summary>
        /// Set only at the end of ChartWindow_Loaded. It keeps resize and mouse handlers from
        /// touching the cursor graphs before they exist.
        /// </summary>
        bool _isLoaded = false;

        /// <summary>
        /// Cursor position in x data coordinates. Resizes and viewport changes alter the screen
        /// mapping, so the cursors are redrawn from this value rather than from a screen position.
        /// </summary>
        double _lastXLine = 0;

        /// <summary>
        /// One cursor graph per plotter. MoveCursorsToX always gives all three the same x.
        /// </summary>
        CursorCoordinateGraph _cursorGraph1;
        CursorCoordinateGraph _cursorGraph2;
        CursorCoordinateGraph _cursorGraph3;


        /// <summary>
        /// Applies the y restrictions first, then sets up each plotter the same way. The cursor
        /// graph stays visible (AutoHide off) and shows only its vertical line. The plotter's
        /// KeyboardNavigation child is removed, so its own key handling does not act alongside the
        /// window's arrow-key stepping. The mouse handlers are attached at plotter level, so the
        /// window decides where the cursors go.
        /// </summary>
        private void ChartWindow_Loaded(object sender, RoutedEventArgs e) {
            _viewModel.LoadedCommand.Execute();
            FitPlotterYAxis();

            _cursorGraph1 = new CursorCoordinateGraph();
            _cursorGraph1.AutoHide = false;
            _cursorGraph1.ShowHorizontalLine = false;
            plotter1.Children.Add(_cursorGraph1);
            plotter1.Children.Remove(plotter1.KeyboardNavigation);
            _cursorGraph1.disable_MouseMove();
            plotter1.MouseDown += this.ToogleLineBlock;
            plotter1.MouseMove += this.Plotter_MouseMove;
            plotter1.Loaded += this.OnPlotterLoaded;
            plotter1.Viewport.PropertyChanged += this.ViewportChanged;

            _cursorGraph2 = new CursorCoordinateGraph();
            _cursorGraph2.AutoHide = false;
            // Cursor text on plotters 2 and 3 converts x through that plotter's own date axis and
            // shows day/month/year with 24-hour time. Plotter 1 keeps the default text.
            _cursorGraph2.XTextMapping = (double xvalue) => ((dateAxis2.ConvertFromDouble(xvalue)).ToString("dd/MM/yyyy HH:mm:ss"));
            _cursorGraph2.ShowHorizontalLine = false;
            plotter2.Children.Add(_cursorGraph2);
            plotter2.Children.Remove(plotter2.KeyboardNavigation);
            _cursorGraph2.disable_MouseMove();            
            plotter2.MouseDown += this.ToogleLineBlock;
            plotter2.MouseMove += this.Plotter_MouseMove;
            plotter2.Loaded += this.OnPlotterLoaded;
            plotter2.Viewport.PropertyChanged += this.ViewportChanged;

            _cursorGraph3 = new CursorCoordinateGraph();
            _cursorGraph3.AutoHide = false;
            _cursorGraph3.XTextMapping = (double xvalue) => ((dateAxis3.ConvertFromDouble(xvalue)).ToString("dd/MM/yyyy HH:mm:ss"));
            _cursorGraph3.ShowHorizontalLine = false;
            plotter3.Children.Add(_cursorGraph3);
            plotter3.Children.Remove(plotter3.KeyboardNavigation);
            _cursorGraph3.disable_MouseMove();            
            plotter3.MouseDown += this.ToogleLineBlock;
            plotter3.MouseMove += this.Plotter_MouseMove;
            plotter3.Loaded += this.OnPlotterLoaded;
            plotter3.Viewport.PropertyChanged += this.ViewportChanged;
            
            // Set last, so the handlers wired above only start acting once all three cursor graphs
            // exist.
            _isLoaded = true;
        }

        /// <summary>
        /// Shared by all three plotters. When any of them loads, the scroll viewer returns to the
        /// top.
        /// </summary>
        private void OnPlotterLoaded(object sender, RoutedEventArgs e) {
            scrollViewer.ScrollToTop();
        }

        private void ScrollViewer_ContextMenuOpening(object sender, ContextMenuEventArgs e) {
            // disable scrollviewer context menu
            e.Handled = true;
        }

        /// <summary>
        /// A resize changes the data-to-screen mapping, so the cursors are placed again at the
        /// stored x.
        /// </summary>
        private void ScrollViewer_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e) {
            UpdateCursor();
        }

        /// <summary>
        /// Does nothing until the window has loaded, because the cursor graphs are null before
        /// then.
        /// </summary>
        private void UpdateCursor() {
            if (_isLoaded) {
                MoveCursorsToX(_lastXLine);
            }
        }

        /// <summary>
        /// Stores x, then for each plotter builds a data point at x and the vertical middle of its
        /// visible range, converts it to screen coordinates and moves that cursor there. Only the
        /// vertical line is drawn, so the middle y just keeps the point inside the plot. For
        /// example, a visible y range of -5..105 gives y = 50.
        /// </summary>
        private void MoveCursorsToX(double x) {
            _lastXLine = x;

            Viewport2D v1 = plotter1.Viewport;
            double coordY1 = v1.Visible.Top + (v1.Visible.Bottom - v1.Visible.Top) / 2;
            Point cursorCenter1 = new Point(x, coordY1);
            Point cursorScreenPoint1 = plotter1.Viewport.Transform.DataToScreen(cursorCenter1);
            _cursorGraph1.moveCursorToPoint(cursorScreenPoint1);

            Viewport2D v2 = plotter2.Viewport;
            double coordY2 = v2.Visible.Top + (v2.Visible.Bottom - v2.Visible.Top) / 2;
            Point cursorCenter2 = new Point(x, coordY2);
            Point cursorScreenPoint2 = plotter2.Viewport.Transform.DataToScreen(cursorCenter2);
            _cursorGraph2.moveCursorToPoint(cursorScreenPoint2);

            Viewport2D v3 = plotter3.Viewport;
            double coordY3 = v3.Visible.Top + (v3.Visible.Bottom - v3.Visible.Top) / 2;
            Point cursorCenter3 = new Point(x, coordY3);
            Point cursorScreenPoint3 = plotter3.Viewport.Transform.DataToScreen(cursorCenter3);
            _cursorGraph3.moveCursorToPoint(cursorScreenPoint3);
        }

        /// <summary>
        /// Puts the cursors at the middle of plotter1's visible x range. For example, Left 100 and
        /// Right 300 give x = 200, which MoveCursorsToX then applies to all three plotters.
        /// </summary>
        private void CenterCursor() {
            Viewport2D v = plotter1.Viewport;
            double coordX = v.Visible.Left + (v.Visible.Right - v.Visible.Left) / 2;
            MoveCursorsToX(coordX);
        }

        /// <summary>
        /// Panning or zooming any plotter raises this. All three cursors are then redrawn at the
        /// stored x, so they stay on the same time.
        /// </summary>
        private void ViewportChanged(object sender, ExtendedPropertyChangedEventArgs e) {
            UpdateCursor();
        }

        /// <summary>
        /// Writes the time and date at the cursor, using dateAxis1 and the current culture's long
        /// time ("T") and short date ("d") formats, then fills one label per named line. The point
        /// index is found once, from the first LineGraph met, and reused for every line on all
        /// three plotters. So every line must have its points at the same x positions. Lines whose
        /// names match no case are ignored.
        /// </summary>
        void FillChartInformation(double currentDateAsADouble) {
            // -1 means the index has not been computed yet. It is set by whichever LineGraph is
            // found first.
            int startIndex = -1;

            DateTime currentDate = dateAxis1.ConvertFromDouble(currentDateAsADouble);
            TimeText.Text = currentDate.ToString("T");
            DateText.Text = currentDate.ToString("d");

            LineGraph line;
            foreach (IPlotterElement item in plotter1.Children) {
                if (item is LineGraph) {
                    line = (LineGraph)item;

                    if (startIndex == -1)
                        startIndex = GetNearestIndex(line, currentDateAsADouble);

                    switch (line.Name) {
                        case "DetectorLevelLine":
                            DetectorLevelText.Text = GetValue(line, startIndex, currentDateAsADouble) + " " + _translator["COMMON_LEVEL_UNITS_PERCENTAGE"];
                            break;
                        case "Fire1LevelLine":
                            AlarmLevelText.Text = GetValue(line, startIndex, currentDateAsADouble) + " " + _translator["COMMON_LEVEL_UNITS_PERCENTAGE"];
                            break;
                        case "Flow1Line":
                            Flow1Text.Text = GetValue(line, startIndex, currentDateAsADouble) + " " + _translator["COMMON_LEVEL_UNITS_PERCENTAGE"];
                            break;
                        case "Fire2LevelLine":
                            Fire2Text.Text = GetValue(line, startIndex, currentDateAsADouble) + " " + _translator["COMMON_LEVEL_UNITS_PERCENTAGE"];
                            break;
                        case "PreAlarmLevelLine":
                            PreAlarmText.Text = GetValue(line, startIndex, currentDateAsADouble) + " " + _translator["COMMON_LEVEL_UNITS_PERCENTAGE"];
                            break;
                        case "AuxAlarmLevelLine":
                            AuxAlarmText.Text = GetValue(line, startIndex, currentDateAsADouble) + " " + _translator["COMMON_LEVEL_UNITS_PERCENTAGE"];
                            break;
                        case "Flow2Line":
                            Flow2Text.Text = GetValue(line, startIndex, currentDateAsADouble) + " " + _translator["COMMON_LEVEL_UNITS_PERCENTAGE"];
                            break;
                        case "Flow3Line":
                            Flow3Text.Text = GetValue(line, startIndex, currentDateAsADouble) + " " + _translator["COMMON_LEVEL_UNITS_PERCENTAGE"];
                            break;
                        case "Flow4Line":
                            Flow4Text.Text = GetValue(line, startIndex, currentDateAsADouble) + " " + _translator["COMMON_LEVEL_UNITS_PERCENTAGE"];
                            break;
                    }
                }
            }

            // Plotter 2 also has a line named Flow1Line. Here it fills FlowText with the flow
            // unit, while plotter 1's Flow1Line fills Flow1Text with the percentage unit.
            foreach (IPlotterElement item in plotter2.Children) {
                if (item is LineGraph) {
                    var line1 = (LineGraph)item;

                    if (startIndex == -1)
                        startIndex = GetNearestIndex(line1, currentDateAsADouble);

                    switch (line1.Name) {
                        case "Flow1Line":
                            FlowText.Text = GetValue(line1, startIndex, currentDateAsADouble) + " " + _translator["COMMON_FLOW_UNIT_LPM"]; ;
                            break;
                    }
                }
            }

            // On the temperature plotter only TemperatureLevelLine is read, with the degree unit.
            foreach (IPlotterElement item in plotter3.Children) {
                if (item is LineGraph) {
                    var line2 = (LineGraph)item;

                    if (startIndex == -1)
                        startIndex = GetNearestIndex(line2, currentDateAsADouble);

                    switch (line2.Name) {
                        case "TemperatureLevelLine":
                            TemperatureText.Text = GetValue(line2, startIndex, currentDateAsADouble) + " " + _translator["COMMON_TEMPERATURE_UNITS_DEGREE"]; ;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// current and check are the same CheckBox. Its IsChecked is inverted first, and the
        /// resulting value sets the visibility of the value label(s) named by the checkbox Tag.
        /// Flow1Line controls both Flow1Label and FlowLabel, because that line name exists on two
        /// plotters. Handled stops the event from routing further.
        /// </summary>
        private void LineVisibilityCommand(object sender, RoutedEventArgs e) {
            CheckBox current = sender as CheckBox;
            CheckBox check = sender as CheckBox;
            check.IsChecked = !check.IsChecked;

            Visibility visibility = current.IsChecked.Value ? Visibility.Visible : Visibility.Collapsed;

            switch ((string)current.Tag) {
                case "DetectorLevelLine":
                    DetectorLevelLabel.Visibility = visibility;
                    break;
                case "Fire1LevelLine":
                    AlarmLevelLabel.Visibility = visibility;
                    break;
                case "Flow1Line":
                    Flow1Label.Visibility = visibility;
                    FlowLabel.Visibility = visibility;
                    break;
                case "Fire2LevelLine":
                    Fire2Label.Visibility = visibility;
                    break;
                case "PreAlarmLevelLine":
                    PreAlarmLabel.Visibility = visibility;
                    break;
                case "AuxAlarmLevelLine":
                    AuxAlarmLabel.Visibility = visibility;
                    break;
                case "Flow2Line":
                    Flow2Label.Visibility = visibility;
                    break;
                case "Flow3Line":
                    Flow3Label.Visibility = visibility;
                    break;
                case "Flow4Line":
                    Flow4Label.Visibility = visibility;
                    break;
                case "TemperatureLevelLine":
                    TemperatureLabel.Visibility = visibility;
                    break;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Any mouse button on any plotter toggles the pin. When unpinning, the move handler runs
        /// straight away, so the cursor jumps to the pointer without waiting for the mouse to move.
        /// Pinning leaves the cursor where it was.
        /// </summary>
        private void ToogleLineBlock(object sender, MouseEventArgs e) {
            if (_isLineBlocked) {
                _isLineBlocked = false;
                Plotter_MouseMove(sender, e);
            }
            else
                _isLineBlocked = true;
        }

        /// <summary>
        /// Ignored while pinned or before load. The pointer is read relative to the cursor graph of
        /// the plotter that raised the event, matched by element name; any other name leaves p at
        /// (0, 0). The position is converted to data coordinates through that plotter's viewport.
        /// </summary>
        private void Plotter_MouseMove(object sender, MouseEventArgs e) {
            if (!_isLineBlocked && _isLoaded) {
                Point p = new Point();
                BindableChartPlotter currentPlot = sender as BindableChartPlotter;
                switch (currentPlot.Name) {
                    case "plotter1": p = Mouse.GetPosition(_cursorGraph1); break;
                    case "plotter2": p = Mouse.GetPosition(_cursorGraph2); break;
                    case "plotter3": p = Mouse.GetPosition(_cursorGraph3); break;
                }
                
                Viewport2D v = currentPlot.Viewport;
                Point scaledPoint = v.Transform.ScreenToData(p);

                // The comparisons are strict, so a pointer on the edge or over the axes changes
                // neither the cursors nor the labels.
                if (scaledPoint.X > v.Visible.Left && scaledPoint.X < v.Visible.Right && scaledPoint.Y < v.Visible.Bottom && scaledPoint.Y > v.Visible.Top) {
                    MoveCursorsToX(scaledPoint.X);
                    this.FillChartInformation(scaledPoint.X);
                }
            }
        }

        /// <summary>
        /// Also called by MenuItem_OpenFile_Click with a null RoutedEventArgs, which is never read
        /// here.
        /// </summary>
        private void FitToView_Click(object sender, RoutedEventArgs e) {
            plotter1.FitToView();
            plotter2.FitToView();
            plotter3.FitToView();
        }

        /// <summary>
        /// Each plotter gets its own y label provider and two viewport restrictions built from its
        /// padded range. The bounds are: percentage -5..105 (height 110), flow -5..1505 (height
        /// 1510) and temperature -132..133 (height 265). The x sides are passed as null; minWidth
        /// and hmin are the same for all three.
        /// </summary>
        private void FitPlotterYAxis() {
            CustomExponentialLabelProvider numericLabelsPlot1 = new CustomExponentialLabelProvider();
            yAxisPlot1.LabelProvider = numericLabelsPlot1;

            double yMin = MinPercentageValueRange - Offset;
            double yMax = MaxPercentageValueRange + Offset;
            double hmin = 0.5;
            double minWidth = 0.002;
            plotter1.Viewport.Restrictions.Add(new HWZoomRestriction(minWidth, hmin, null, yMax - yMin));
            plotter1.Viewport.Restrictions.Add(new BordersRestriction(null, yMin, null, yMax));

            CustomExponentialLabelProvider numericLabelsPlot2 = new CustomExponentialLabelProvider();
            yAxisPlot2.LabelProvider = numericLabelsPlot2;

            yMin = MinFlowValueRange - Offset;
            yMax = MaxFlowValueRange + Offset;
            hmin = 0.5;
            minWidth = 0.002;
            plotter2.Viewport.Restrictions.Add(new HWZoomRestriction(minWidth, hmin, null, yMax - yMin));
            plotter2.Viewport.Restrictions.Add(new BordersRestriction(null, yMin, null, yMax));

            CustomExponentialLabelProvider numericLabelsPlot3 = new CustomExponentialLabelProvider();
            yAxisPlot3.LabelProvider = numericLabelsPlot3;

            yMin = MinTemperatureValueRange - Offset;
            yMax = MaxTemperatureValueRange + Offset;
            hmin = 0.5;
            minWidth = 0.002;
            plotter3.Viewport.Restrictions.Add(new HWZoomRestriction(minWidth, hmin, null, yMax - yMin));
            plotter3.Viewport.Restrictions.Add(new BordersRestriction(null, yMin, null, yMax));
        }

        /// <summary>
        /// Hides FTV1 while printing. chartsPanel is scaled to fit the printable area less 100
        /// units in each direction, and each scale is capped at 1 so it never grows. Width and
        /// height are scaled separately, so the aspect ratio can change. For example, an imageable
        /// width of 816 and a panel width of 1432 give (816 - 100) / 1432 = 0.5. Any exception
        /// restores FTV1 and the panel transform and is shown in a message box.
        /// </summary>
        private void MenuItem_Print_Click(object sender, RoutedEventArgs e) {
            Transform originalTransform = this.chartsPanel.LayoutTransform;
            try {
                this.FTV1.Visibility = Visibility.Hidden;
                PrintDialog pdlg = new PrintDialog();
                if (pdlg.ShowDialog() == true) {
                    FrameworkElement aux = this.chartsPanel;

                    System.Printing.PrintCapabilities capabilities = pdlg.PrintQueue.GetPrintCapabilities(pdlg.PrintTicket);
                    double scale = (capabilities.PageImageableArea.ExtentWidth - 100) / aux.ActualWidth;
                    double scale1 = (capabilities.PageImageableArea.ExtentHeight - 100) / aux.ActualHeight;
                    if (scale > 1) {
                        scale = 1;
                    }
                    if (scale1 > 1) {
                        scale1 = 1;
                    }
                    aux.LayoutTransform = new ScaleTransform(scale, scale1);

                    Size sz = new Size(capabilities.PageImageableArea.ExtentWidth - 100, capabilities.PageImageableArea.ExtentHeight - 100);
                    aux.Measure(sz);
                    // Placing the panel 50 units in from the imageable origin splits the 100-unit
                    // margin evenly on both sides.
                    aux.Arrange(new Rect(new Point(capabilities.PageImageableArea.OriginWidth + 50, capabilities.PageImageableArea.OriginHeight + 50), sz));

                    pdlg.PrintVisual(this.chartsPanel, _translator["COMMON_CHARTRECORDER"]);
                    // Restores the earlier layout transform after printing, so the window shows
                    // the panel unscaled again.
                    aux.LayoutTransform = originalTransform;
                }
                this.FTV1.Visibility = Visibility.Visible;
            }
            catch (Exception ex) {
                this.chartsPanel.LayoutTransform = originalTransform;
                this.FTV1.Visibility = Visibility.Visible;
                ShowMessageError(this, new ErrorMessageEventArgs(ex.Message));
            }
        }

        /// <summary>
        /// Renders chartsPanel at its current size, with width and height truncated to whole
        /// pixels, into a 96 DPI bitmap and puts it on the clipboard. A white rectangle is rendered
        /// first, so areas the panel leaves transparent come out white. All exceptions are caught
        /// and shown in a message box.
        /// </summary>
        private void MenuItem_CopyClick(object sender, RoutedEventArgs e) {
            try {
                this.FTV1.Visibility = Visibility.Hidden;
                Size size = new Size(0, 0);
                size = this.chartsPanel.RenderSize;
                RenderTargetBitmap rtb = new RenderTargetBitmap((int)size.Width, (int)size.Height, 96, 96, PixelFormats.Default);
                Rectangle rec = new Rectangle() {
                    Width = size.Width,
                    Height = size.Height,
                    Fill = Brushes.White
                };
                rec.Measure(size);
                rec.Arrange(new Rect(size));
                rtb.Render(rec);
                // Measure and Arrange at its own size with a rectangle starting at (0, 0). This
                // places the panel at the bitmap origin before it is rendered.
                this.chartsPanel.Measure(size);
                this.chartsPanel.Arrange(new Rect(size));
                rtb.Render(this.chartsPanel);
                Clipboard.SetImage(rtb);
                this.FTV1.Visibility = Visibility.Visible;
            }
            catch (ArgumentOutOfRangeException ex) {
                this.FTV1.Visibility = Visibility.Visible;
                ShowMessageError(this, new ErrorMessageEventArgs(ex.Message));
            }
            catch (Exception ex) {
                this.FTV1.Visibility = Visibility.Visible;
                ShowMessageError(this, new ErrorMessageEventArgs(ex.Message));
            }
        }

        private void MenuItem_Exit_Click(object sender, RoutedEventArgs e) {
            this.Close();
        }

        /// <summary>
        /// e is checked for null, so the method can be called directly without event arguments.
        /// </summary>
        private void MenuItem_Contents_Click(object sender, RoutedEventArgs e) {
            HelpSystemManager.ShowHelpContent(HelpSystemManager.HelpContentTopic.ChartRecording);
            if(e != null) {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Only .rcw files are offered. After the view model loads the file, all three plotters fit
        /// their view to the data and the path is passed to the base window's recent-files request.
        /// </summary>
        private void MenuItem_OpenFile_Click(object sender, RoutedEventArgs e) {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "Chart (*.rcw) | *.rcw";

            if (openFileDialog.ShowDialog() == true) {
                ((ChartRecordViewModel)_viewModel).OpenChartRecordFile(openFileDialog.FileName);

                this.FitToView_Click(this, null);
                base.OnRecentFilesRequest(new RecentFilesEventArgs(openFileDialog.FileName));
            }
        }

        /// <summary>
        /// The filter offers .rcw and .csv. The chosen path, extension included, is the only thing
        /// passed to SaveChartRecordFile; the selected filter index is not passed.
        /// </summary>
        private void MenuItem_SaveFile_Click(object sender, RoutedEventArgs e) {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.DefaultExt = ".rcw";
            saveFileDialog.Filter = _translator["SAVE_CHART"] + " (*.rcw)|*.rcw|" + _translator["SAVE_CSV"] + " (*.csv)|*.csv";

            if (saveFileDialog.ShowDialog() == true) {
                string format = saveFileDialog.FileName;
                ((ChartRecordViewModel)_viewModel).SaveChartRecordFile(format);
                base.OnRecentFilesRequest(new RecentFilesEventArgs(saveFileDialog.FileName));
            }
        }
        
        /// <summary>
        /// Sorts the points by X and counts those with X &lt;= xValue. The count is the index of
        /// the first point beyond the cursor. Example: X = 10, 20, 30 and xValue = 25 give 2, which
        /// points at X = 30. A value below all points gives 0, and a value at or past the last
        /// gives the count.
        /// </summary>
        private int GetNearestIndex(LineGraph line, double xValue) {
            int startIndex = 0;
            foreach (var item in line.DataSource.GetPoints().OrderBy(p => p.X)) {
                if (item.X > xValue)
                    break;
                else
                    startIndex++;
            }
            return startIndex;
        }
        
        /// <summary>
        /// Returns an empty string unless 0 &lt; index &lt;= count, so a cursor before the first
        /// point shows no value. Otherwise q1 is the last point at or before the cursor, the one
        /// before index, and its Y, rounded to one decimal, is written in the current culture.
        /// Example: index 2 from the sample above picks X = 20, and Y 42.37 is shown as 42.4. The
        /// points are sorted again on every call.
        /// </summary>
        private string GetValue(LineGraph line, int index, double xValue) {
            var orderedList = line.DataSource.GetPoints().OrderBy(p => p.X);
            string philoValue = "";

            if (index > 0 && index <= orderedList.Count()) {
                Point q1 = orderedList.ElementAt(index - 1);
                Point q2 = orderedList.Last();
                if (index != orderedList.Count())
                    q2 = orderedList.ElementAt(index);

                DateTime pointDate = dateAxis1.ConvertFromDouble(xValue);
                DateTime q1Date = dateAxis1.ConvertFromDouble(q1.X);
                var DateRange = dateAxis1.ConvertFromDouble(q2.X) - q1Date;

                philoValue = (Math.Round(q1.Y, 1)).ToString();
            }
            return philoValue;
        }
        #endregion

        #region IWindow
        /// <summary>
        /// Closes the window only for a Close action aimed at the ChartRecord window type. All
        /// other actions and window types are ignored.
        /// </summary>
        public override void ExecuteWindowAction(object sender, WindowActionEventArgs e) {
            switch (e.Action) {
                case WindowAction.Close:
                    RemoteWindowType windowType = e.WindowType;
                    switch (windowType) {
                        case RemoteWindowType.ChartRecord:
                            Close();
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Shows the message in a modal information box. After it closes, the mouse override cursor
        /// is cleared.
        /// </summary>
        public virtual void ShowMessageInformation(object sender, MessageEventArgs e) {
            MessageBoxWindow messageBoxWin = new MessageBoxWindow(_translator, e.Message, MessageBoxWindow.ButtonType.Ok, MessageBoxWindow.MessageBoxType.Information);
            messageBoxWin.ShowModal();
            System.Windows.Input.Mouse.OverrideCursor = null;

        }
        #endregion

    }
}
