/*
 * Shows, for one detector's pipe run, a table of pipe sections and lengths, a text summary of
 * stock pipe lengths, clips, sockets and run and total lengths, limit warnings, and a scaled 2D
 * sketch of the detector, outlines and pipes beside a fixed legend. RefreshDatagrid or a tree
 * selection picks a results database and a layer item, then FillScheduleInformation builds a
 * DataTable through CalculatePipeLengths and the recursive PrintDataTable, which also fill
 * _pipeList, and DrawPipes sketches from that same list. Grid row indexes match _pipeList indexes
 * because both are filled in one loop, and the selection and double-click handlers rely on this.
 * Layer and _detector keep the current choice so that language changes, resizing and expanding can
 * refill or redraw it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Data;
using PipeCAD.Languages;
using PipeCAD.Misc;
using PipeCAD.CadObjects;
using PipeCAD.Drawings;
using PipeCAD.Core;
using PipeCAD.Dialogs;
using System.Windows.Shapes;

namespace PipeCAD.ControlForms
{
    /// <summary>
    /// Interaction logic for PipeSchedule.xaml
    /// </summary>
    public partial class PipeSchedule : Window
    {
        #region "Members and Properties"

        private const int _numColumns = 2;
        /// <summary>
        /// Reloaded from Pipecad.Singleton on every RefreshDatagrid; the lookups below index into
        /// it by position.
        /// </summary>
        private List<ResultsObjectDatabase> _resultsDatabase; // results databases list
        /// <summary>
        /// Pipes in the same order as the data table rows, so grid row i is pipe i; rebuilt from
        /// empty on each CalculatePipeLengths call.
        /// </summary>
        private List<PipeObject> _pipeList;
        /// <summary>
        /// Tree item whose schedule is shown, possibly narrowed to one of its children; null until
        /// a schedule is first filled, which Translator_PropertyChanged uses to choose how to
        /// refresh.
        /// </summary>
        private TreeViewItem Layer;
        private DataTable _dataTable;
        /// <summary>
        /// Detector of the last sketch, kept so resizing and expanding can redraw it.
        /// </summary>
        private DetectorObject _detector;

        #endregion
        #region "Constructors"

        /// <summary>
        /// Closes at once when there is no results database list; fills the grid only when the list
        /// has entries. The language handler is attached here and detached in Window_Closed. Any
        /// exception is swallowed, so a failure part way leaves the window open with whatever was
        /// built so far.
        /// </summary>
        public PipeSchedule()
        {
            InitializeComponent();
            try
            {
                _resultsDatabase = Pipecad.Singleton.ResultsDatabaseList;
                if (_resultsDatabase == null)
                {
                    // Return right after Close so no handler is attached and no legend is drawn
                    // for a window that is closing.
                    Close();
                    return;
                }
                this.Title = Translator.GetString("MENUITEM_PIPESCHEDULE", "Pipe Schedule");

                if (_resultsDatabase.Count > 0)
                {
                    RefreshDatagrid();
                }

                Translator.Singleton.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(Translator_PropertyChanged);

                DrawLegend();

            }
            catch
            {
            }
        }
        /// <summary>
        /// Draws three fixed legend entries into gridLegend: a detector square, an outline line and
        /// a pipe line, each with a label at left 40 and spaced 20 units apart vertically. The
        /// colours come from ObjectColors, as in DrawPipes, so the legend matches the sketch.
        /// </summary>
        private void DrawLegend()
        {
            #region detector

            //Drawing the symbol
            Polygon polygonCBore = new Polygon();
            // Top-left corner of a 10 by 10 square spanning (15,15) to (25,25); the fifth point
            // repeats the first to close the outline.
            Point polygonCBoreLocation = new Point(15d, 15d);           
            polygonCBore.Points.Add(new Point(polygonCBoreLocation.X, polygonCBoreLocation.Y));
            polygonCBore.Points.Add(new Point(polygonCBoreLocation.X, polygonCBoreLocation.Y + 10));
            polygonCBore.Points.Add(new Point(polygonCBoreLocation.X + 10, polygonCBoreLocation.Y + 10));
            polygonCBore.Points.Add(new Point(polygonCBoreLocation.X + 10, polygonCBoreLocation.Y));
            polygonCBore.Points.Add(new Point(polygonCBoreLocation.X, polygonCBoreLocation.Y));

            polygonCBore.Stroke = ObjectColors.Instance.Detector.DefaultColor;
            // Clone gives this legend square its own copy of the brush rather than sharing the
            // default brush instance.
            polygonCBore.Fill = (Brush)ObjectColors.Instance.Detector.DefaultBrush.Clone();
            polygonCBore.StrokeThickness = 2.0;
            gridLegend.Children.Add(polygonCBore);

            //Drawing the text
            TextBlock txtCounterbore = new TextBlock();
            txtCounterbore.Text = Translator.GetString("MENUITEM_DETECTOR", "Detector");
            // A top margin of 10 sets the label beside the square, whose top edge is at 15.
            txtCounterbore.Margin = new Thickness(40, 10, 0, 0);
            txtCounterbore.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            txtCounterbore.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            gridLegend.Children.Add(txtCounterbore);

            #endregion detector

            #region outline

            //Drawing the symbol
            Line outlineLine = new Line();
            // A 20-unit horizontal stroke at y 38, level with the outline label whose top is at
            // 30.
            outlineLine.X1 = 10;
            outlineLine.X2 = 30;
            outlineLine.Y1 = 38;
            outlineLine.Y2 = 38;
            outlineLine.Stroke = ObjectColors.Instance.Outline.DefaultColor;
            outlineLine.StrokeThickness = 2.0;
            gridLegend.Children.Add(outlineLine);

            //Drawing the text
            TextBlock txtOutline = new TextBlock();
            txtOutline.Text = Translator.GetString("MENUITEM_OUTLINE", "Outline");
            txtOutline.Margin = new Thickness(40, 30, 0, 0);
            txtOutline.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            txtOutline.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            gridLegend.Children.Add(txtOutline);

            #endregion outline

            #region pipe

            //Drawing the symbol
            Line pipeLine = new Line();
            pipeLine.X1 = 10;
            pipeLine.X2 = 30;
            pipeLine.Y1 = 58;
            pipeLine.Y2 = 58;
            pipeLine.Stroke = ObjectColors.Instance.Pipe.DefaultColor;
            pipeLine.StrokeThickness = 2.0;
            gridLegend.Children.Add(pipeLine);

            //Drawing the text
            TextBlock txtPipe = new TextBlock();
            txtPipe.Text = Translator.GetString("MENUITEM_PIPE", "Pipe");
            txtPipe.Margin = new Thickness(40, 50, 0, 0);
            txtPipe.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            txtPipe.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            gridLegend.Children.Add(txtPipe);

            #endregion pipe

        }

        #endregion

        #region "Language translations"

        /// <summary>
        /// Retitles and rebuilds after a language change. Layer == null means nothing has been
        /// shown yet, so the main window selection is read and the sketch drawn; otherwise the
        /// current Layer is kept and only the table and text are refilled, leaving the sketch as it
        /// is.
        /// </summary>
        private void Translator_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
                this.Title = Translator.GetString("MENUITEM_PIPESCHEDULE", "Pipe Schedule");
                if (_resultsDatabase.Count > 0)
                {
                    RefreshDatagrid(Layer == null);
                }
        }

        #endregion
        #region "Methods"

        /// <summary>
        /// Widens the range [minimum, maximum] to include value. Seeded with double.MaxValue and
        /// double.MinValue, the first value sets both ends: with value 4 then 7, the range becomes
        /// [4,4] and then [4,7].
        /// </summary>
        private void GetMargins(double value, ref double minimum, ref double maximum)
        {
            if (value < minimum)
            {
                minimum = value;
            }

            if (value > maximum)
            {
                maximum = value;
            }
        }

        /// <summary>
        /// Finds the bounding box of the projected detector, pipes and outlines, derives a scale
        /// that fits it to the layout width, then draws. Every 3D point (X,Y,Z) is projected to
        /// (X+Z, -Y-Z), so Z shifts points diagonally and Y is negated because screen Y grows
        /// downward; for example (2,1,3) maps to (5,-4). Exceptions are swallowed, leaving whatever
        /// was drawn before the failure.
        /// </summary>
        private void DrawPipes(DetectorObject detector)
        {
            try 
	        {	
                _detector = detector;
                
                // Clearing first keeps repeated calls from resizing and expanding from stacking
                // copies of the sketch.
                gridLayout.Children.Clear();
                double leftMargin = double.MaxValue;
                double rightMargin = double.MinValue;
                double topMargin = double.MaxValue;
                double bottomMargin = double.MinValue;
                // The layout takes the scroll viewer's width less 20; the height is derived
                // further down from the aspect ratio.
                gridLayout.Width = (layoutScroll.Width - 20);
                Point start2DPosition = new Point(detector.StartPosition.X + detector.StartPosition.Z, -detector.StartPosition.Y - detector.StartPosition.Z);
                GetMargins(start2DPosition.X, ref leftMargin, ref rightMargin);
                GetMargins(start2DPosition.Y, ref topMargin, ref bottomMargin);

                foreach (PipeObject pipe in _pipeList)
                {
                    start2DPosition = new Point(pipe.StartPosition.X + pipe.StartPosition.Z, -pipe.StartPosition.Y - pipe.StartPosition.Z);
                    GetMargins(start2DPosition.X, ref leftMargin, ref rightMargin);
                    GetMargins(start2DPosition.Y, ref topMargin, ref bottomMargin);
                    start2DPosition = new Point(pipe.EndPosition.X + pipe.EndPosition.Z, -pipe.EndPosition.Y - pipe.EndPosition.Z);
                    GetMargins(start2DPosition.X, ref leftMargin, ref rightMargin);
                    GetMargins(start2DPosition.Y, ref topMargin, ref bottomMargin);
                }

                // Uses the same outline filter as the drawing loop below, so the bounds cover
                // exactly the outlines that get drawn.
                foreach (CadObject obj in Pipecad.Singleton.ObjectsDatabase.CadObjectsDatabase)
                {
                    if (obj is OutlineObject && PiperunManager.Singleton.IsDrawableObject(obj, detector.Layer))
                    {
                        OutlineObject outline = (OutlineObject)obj;
                        start2DPosition = new Point(outline.StartPosition.X + outline.StartPosition.Z, -outline.StartPosition.Y - outline.StartPosition.Z);
                        GetMargins(start2DPosition.X, ref leftMargin, ref rightMargin);
                        GetMargins(start2DPosition.Y, ref topMargin, ref bottomMargin);
                        start2DPosition = new Point(outline.EndPosition.X + outline.EndPosition.Z, -outline.EndPosition.Y - outline.EndPosition.Z);
                        GetMargins(start2DPosition.X, ref leftMargin, ref rightMargin);
                        GetMargins(start2DPosition.Y, ref topMargin, ref bottomMargin);
                    }
                }
                // Pads the bottom and right by 6 granularity units before the scale is computed,
                // leaving room for the offsets added when drawing (up to 3 units for the detector
                // square, 2 for lines) and for labels.
                bottomMargin = bottomMargin + 6 * Zoomer.Singleton.Granularity;
                rightMargin = rightMargin + 6 * Zoomer.Singleton.Granularity;

                // Set drawing scale
                double drawingScale = Math.Min(gridLayout.Width / (rightMargin - leftMargin), gridLayout.Width / (bottomMargin - topMargin));
                // Left and top are padded after the scale is set, so this padding shifts the
                // origin and adds to the height ratio but does not change the scale.
                leftMargin = leftMargin - 3 * Zoomer.Singleton.Granularity;
                topMargin = topMargin - 3 * Zoomer.Singleton.Granularity;
                // Height follows the box's aspect ratio: width 400 with an x range of 26 and a y
                // range of 13 gives height 200.
                gridLayout.Height = gridLayout.Width * ((bottomMargin - topMargin) / (rightMargin - leftMargin));
                // For small scales at a granularity below 1, the scale is tripled and the height
                // fixed at half the width.
                if (drawingScale < 20 && Zoomer.Singleton.Granularity < 1)
                {
                    drawingScale = drawingScale * 3;
                    gridLayout.Height = gridLayout.Width / 2;
                }
                // Caps the scale so one granularity unit spans at most 10 pixels; granularity 0.5
                // gives a cap of 20.
                drawingScale = Math.Min(drawingScale, 10 / Zoomer.Singleton.Granularity);

                // Draw
                if (detector.DrawingFigure is Polygon)
                {
                    Polygon oldPolygon = (Polygon)detector.DrawingFigure;
                    Polygon newPolygon = new Polygon();
                    start2DPosition = new Point(detector.StartPosition.X + detector.StartPosition.Z, -detector.StartPosition.Y - detector.StartPosition.Z);
                    // The square runs from +1 to +3 granularity units past the projected start on
                    // both axes, so its centre lies 2 units past it; the fifth point closes the
                    // shape.
                    newPolygon.Points.Add(new Point((start2DPosition.X - leftMargin + Zoomer.Singleton.Granularity) * drawingScale, (start2DPosition.Y - topMargin + Zoomer.Singleton.Granularity) * drawingScale));
                    newPolygon.Points.Add(new Point((start2DPosition.X - leftMargin + Zoomer.Singleton.Granularity) * drawingScale, (start2DPosition.Y - topMargin + 3 * Zoomer.Singleton.Granularity) * drawingScale));
                    newPolygon.Points.Add(new Point((start2DPosition.X - leftMargin + 3 * Zoomer.Singleton.Granularity) * drawingScale, (start2DPosition.Y - topMargin + 3 * Zoomer.Singleton.Granularity) * drawingScale));
                    newPolygon.Points.Add(new Point((start2DPosition.X - leftMargin + 3 * Zoomer.Singleton.Granularity) * drawingScale, (start2DPosition.Y - topMargin + Zoomer.Singleton.Granularity) * drawingScale));
                    newPolygon.Points.Add(new Point((start2DPosition.X - leftMargin + Zoomer.Singleton.Granularity) * drawingScale, (start2DPosition.Y - topMargin + Zoomer.Singleton.Granularity) * drawingScale));
                    newPolygon.Stroke = oldPolygon.Stroke;
                    newPolygon.Fill = oldPolygon.Fill;
                    newPolygon.StrokeThickness = 2.0;

                    gridLayout.Children.Add(newPolygon);
                }

                //Outlines
                foreach (CadObject obj in Pipecad.Singleton.ObjectsDatabase.CadObjectsDatabase)
                {
                    if (obj is OutlineObject && PiperunManager.Singleton.IsDrawableObject(obj, detector.Layer))
                    {
                        OutlineObject outline = (OutlineObject)obj;
                        Point sPos = new Point(outline.StartPosition.X + outline.StartPosition.Z, -outline.StartPosition.Y - outline.StartPosition.Z);
                        Point ePos = new Point(outline.EndPosition.X + outline.EndPosition.Z, -outline.EndPosition.Y - outline.EndPosition.Z);
                        Line line = new Line();
                        // The 2-unit offset matches the centre of the detector square, so a line
                        // starting at the detector's position starts in the middle of its square.
                        line.X1 = (sPos.X - leftMargin + 2 * Zoomer.Singleton.Granularity) * drawingScale;
                        line.X2 = (ePos.X - leftMargin + 2 * Zoomer.Singleton.Granularity) * drawingScale;
                        line.Y1 = (sPos.Y - topMargin + 2 * Zoomer.Singleton.Granularity) * drawingScale;
                        line.Y2 = (ePos.Y - topMargin + 2 * Zoomer.Singleton.Granularity) * drawingScale;
                        line.Stroke = ObjectColors.Instance.Outline.DefaultColor;
                        line.StrokeThickness = 2.0;
                        gridLayout.Children.Add(line);
                    }
                }

                // Pipes are drawn in _pipeList order, each with a small label naming its section.
                foreach (PipeObject pipe in _pipeList)
                {
                    //Pipe
                    Point sPos = new Point(pipe.StartPosition.X + pipe.StartPosition.Z, -pipe.StartPosition.Y - pipe.StartPosition.Z);
                    Point ePos = new Point(pipe.EndPosition.X + pipe.EndPosition.Z, -pipe.EndPosition.Y - pipe.EndPosition.Z);
                    Line line = new Line();
                    line.X1 = (sPos.X - leftMargin + 2 * Zoomer.Singleton.Granularity) * drawingScale;
                    line.X2 = (ePos.X - leftMargin + 2 * Zoomer.Singleton.Granularity) * drawingScale;
                    line.Y1 = (sPos.Y - topMargin + 2 * Zoomer.Singleton.Granularity) * drawingScale;
                    line.Y2 = (ePos.Y - topMargin + 2 * Zoomer.Singleton.Granularity) * drawingScale;
                    line.Stroke = ObjectColors.Instance.Pipe.DefaultColor;
                    line.StrokeThickness = 2.0;
                    gridLayout.Children.Add(line);

                    //Add section number label
                    TextBlock lbl = new TextBlock();
                    lbl.Text = "P : " + pipe.Section.ToString();
                    // Places the label at the line's midpoint, moved 5 pixels right and down; a
                    // line from X1 10 to X2 50 gives a left margin of 35.
                    lbl.Margin = new System.Windows.Thickness((line.X2 - line.X1) / 2 + line.X1 + 5, (line.Y2 - line.Y1) / 2 + line.Y1 + 5, 0, 0);
                    lbl.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    lbl.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                    lbl.FontSize = 10;
                    lbl.Foreground = ObjectColors.Instance.Pipe.DefaultColor;
                    gridLayout.Children.Add(lbl);
                }
	        }
	        catch {}		

        }

        /// <summary>
        /// Reloads the results list and refills this window's tree, then picks a tree item: the
        /// main window's selection when updateLayer is true, otherwise the remembered Layer. With
        /// updateLayer the schedule starts from the matching detector's own layer and the sketch is
        /// redrawn; without it the remembered item is refilled and the sketch is left alone.
        /// </summary>
        public void RefreshDatagrid(bool updateLayer = true)
        {
            try
            {
                _resultsDatabase = Pipecad.Singleton.ResultsDatabaseList;

                WindowHelper.FillTreeView(mainTreeView, _resultsDatabase);

                TreeViewItem treeItem0;
                if (updateLayer)
                {
                    treeItem0 = (TreeViewItem)MainWindow.Singleton.mainTreeView.SelectedItem;
                }
                else
                {
                    treeItem0 = Layer;
                }

                int index = 0;
                DetectorObject detector;

                foreach (ResultsObjectDatabase resultsDatabase in _resultsDatabase)
                {
                    detector = resultsDatabase.GetDetector();
                    // Stops at the first database whose detector layer tag equals the item's tag
                    // or its parent's tag; a null or top-level item stops at once on the first
                    // database. Short-circuiting means the parent cast only runs for items that
                    // are not top-level.
                    if (treeItem0 == null || treeItem0.Parent is TreeView || 
                        detector.Layer.Tag.Equals(treeItem0.Tag) ||
                        detector.Layer.Tag.Equals(((TreeViewItem)treeItem0.Parent).Tag))
                        break;
                    index++;
                }
                // No match falls back to the first database. An empty list still makes the indexer
                // below throw, and the catch then leaves the window unchanged.
                if (index >= _resultsDatabase.Count)
                {
                    index = 0;
                }
                ResultsObjectDatabase cadDatabase = _resultsDatabase[index];
                if(updateLayer == true)
                { 
                    // FillScheduleInformation may then narrow this layer to a child that can be
                    // highlighted in the tree.
                    FillScheduleInformation(cadDatabase, cadDatabase.GetDetector().Layer);
                    DrawPipes(_resultsDatabase[index].GetDetector());

                }
                else
                {
                    FillScheduleInformation(cadDatabase, treeItem0);
                }
               
                
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// Gets the results database from the tag of the detector of the database.
        /// </summary>
        /// <param name="detectorTag">The detector tag.</param>
        /// <returns>The results database with the specified detector tag.</returns>
        private ResultsObjectDatabase GetDatabaseFromDetectorItem(object detectorTag)
        {
            try
            {
                
                for (int i = 0; i < _resultsDatabase.Count; i++)
                {
                    if (_resultsDatabase[i].GetDetector().Layer.Tag.Equals(detectorTag))
                    {
                        return _resultsDatabase[i];
                    }
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Adds every pipe that is on layer or one of its direct children to _pipeList and as a
        /// (section, length) row, adding its length to pipeLength and counting the row in i. It
        /// then recurses into both branch lists of each T-piece, so branch pipes follow their
        /// parent run's pipes depth-first. Because rows and _pipeList grow in the same step, their
        /// indexes stay aligned.
        /// </summary>
        private void PrintDataTable(List<CadObject> cadList, List<CadObject> holeList, DataTable dataTable, ref double pipeLength, ref int i, TreeViewItem layer)
        {
            try
            {
                var pipeObjects = cadList.Where(s => s is PipeObject);
                foreach (PipeObject pipe in pipeObjects)
                {
                    // Tree items are compared by reference, and Items.Contains looks only at
                    // direct children, not deeper descendants.
                    if (pipe.Layer == layer || layer.Items.Contains(pipe.Layer))
                    {
                        _pipeList.Add(pipe);
                        pipeLength = pipeLength + pipe.Length;
                        dataTable.Rows.Add(new object[] { pipe.Section, pipe.Length });
                        i++;
                    }
                }

                var h2Objects = holeList.Where(s => s is TpieceObject);
                foreach (TpieceObject h2o in h2Objects)
                {
                    PrintDataTable(h2o.PipeDatabase1, h2o.HoleDatabase1, dataTable, ref pipeLength, ref i, layer);
                    PrintDataTable(h2o.PipeDatabase2, h2o.HoleDatabase2, dataTable, ref pipeLength, ref i, layer);
                }              
            }
            catch
            {
            }
        }

        /// <summary>
        /// Adds the two translated columns, rebuilds _pipeList and the rows, then writes the
        /// summary text and runs the limit checks. The count of stock lengths is the total length
        /// divided by the pipe type's length, rounded up: 25.3 m with 6 m lengths gives ceil(4.22)
        /// = 5.
        /// </summary>
        private void CalculatePipeLengths(ResultsObjectDatabase cadDatabase, TreeViewItem layer, DataTable dataTable)
        {
            try
            {
                if (cadDatabase == null)
                {
                    return;
                }

                // Columns are added before the early returns, so a layer without pipes still shows
                // the headers with no rows.
                dataTable.Columns.Add(Translator.GetString("PIPESCHEDULE_SECTION", "Section"));

                string ColumnName = Translator.GetString("COMMON_LENGTH", "length");
                ColumnName = ColumnName + " (" + Translator.GetString("COMMON_METRES", "m") + ")";
                dataTable.Columns.Add(ColumnName);

                int i = 1;
                double pipeLength = 0;

                List<CadObject> pipeDatabase = cadDatabase.GetPipeDatabase(layer);
                List<CadObject> holeDatabase = cadDatabase.GetHoleDatabase(layer);

                // Reset before the null check so the selection handlers never index pipes left
                // over from an earlier layer.
                _pipeList = new List<PipeObject>();

                if (pipeDatabase == null)
                {
                    return;
                }
                
                PrintDataTable(pipeDatabase, holeDatabase, dataTable, ref pipeLength, ref i, layer);

                var pipeType = PipeTypeManager.pipeTypeManager;
                double maxPipeLength = pipeType.Length;

                int requiredPipeLengths = (int)Math.Ceiling(pipeLength / maxPipeLength);

                //Required pipe lengths
                if (requiredPipeLengths > 0)
                {
                    // Assigns rather than appends, so the summary text restarts here;
                    // FillScheduleInformation has already cleared it as well.
                    tbx_pipeLengths.Text = requiredPipeLengths.ToString() + " " + Translator.GetString("PIPESCHEDULE_PIPELENGTH", "pipe lengths will be required") + Environment.NewLine;
                }

                //Clips
                if (cadDatabase.GetClips(layer) > 0)
                {
                    tbx_pipeLengths.Text += cadDatabase.GetClips(layer).ToString() + " " + Translator.GetString("PIPESCHEDULE_CLIPS", "pipe clips will be required to fasten the pipe run using standard pipe clip spacing.") + Environment.NewLine;
                }
                tbx_pipeLengths.Text += Environment.NewLine;

                //Sockets
                if (cadDatabase.GetSockets(layer) > 0)
                {
                    tbx_pipeLengths.Text += cadDatabase.GetSockets(layer).ToString() + " " + Translator.GetString("PIPESCHEDULE_SOCKETS", "Sockets will be required for this pipe run") + Environment.NewLine;
                }
                tbx_pipeLengths.Text += Environment.NewLine;

                //Pipe run length
                if (pipeLength > 0)
                {
                    tbx_pipeLengths.Text += Translator.GetString("PIPESCHEDULE_PIPERUNLENGTH", "This pipe run length is") + " " + pipeLength + " " + Translator.GetString("COMMON_METRES", "m") + Environment.NewLine;
                }
                // This line uses GetTotalPipeLength(false), while the limit check uses
                // GetTotalPipeLength(true).
                if (cadDatabase.GetTotalPipeLength(false) > 0)
                {
                    tbx_pipeLengths.Text += Translator.GetString("PIPESCHEDULE_TOTALPIPE", "The total pipe length is") + " " + cadDatabase.GetTotalPipeLength(false) + " " + Translator.GetString("COMMON_METRES", "m");
                }

                //Check the Pipe Run and Total Pipe Lengths
                lbl_WarningsText.Visibility = Visibility.Hidden;
                // Warnings are cleared first so that only this layer's checks decide whether the
                // label shows.
                tbx_WarningsText.Text = string.Empty;
                CheckPipeLength(cadDatabase, layer);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Converts the run length and GetTotalPipeLength(true) with Convert2Meters(…, 3) and
        /// compares each with the detector's limit; every exceeded limit appends one warning line
        /// and shows the warnings label.
        /// </summary>
        private void CheckPipeLength(ResultsObjectDatabase cadDatabase, TreeViewItem layer)
        {
            try
            {
                double pipeRunLength = cadDatabase.GetPipeRunLength(layer);
                DetectorObject detector = cadDatabase.GetDetector();
                double pipeTransitTime = cadDatabase.GetPipeTransitTime(layer);

                if (Translator.Singleton.Convert2Meters(pipeRunLength, 3) > detector.GetMaxPipeRunLength())
                {
                    lbl_WarningsText.Visibility = Visibility.Visible;
                    tbx_WarningsText.Text += Translator.GetString("WARNING_PIPERUNLENGTH", "WARNING - this pipe run length exceeds the maximum limit") + Environment.NewLine;
                }
                if (Translator.Singleton.Convert2Meters(cadDatabase.GetTotalPipeLength(true), 3) > detector.GetMaxTotalPipeLength())
                {
                    lbl_WarningsText.Visibility = Visibility.Visible;
                    tbx_WarningsText.Text += Translator.GetString("WARNING_TOTALPIPELENGTH", "WARNING - the total pipe length exceeds the maximum limit") + Environment.NewLine;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Stops without change when there is no database or detector. Otherwise it sets Layer to
        /// the given item or, if that item has children, to the first child that can be highlighted
        /// in this window's tree. It then clears the text, builds a fresh DataTable and binds it.
        /// Turning off column sorting keeps each displayed row at the same index as its pipe in
        /// _pipeList.
        /// </summary>
        private void FillScheduleInformation(ResultsObjectDatabase pcadDatabase, TreeViewItem layer)
        {
            try
            {
                if (pcadDatabase == null)
                {
                    return;
                }
                if (pcadDatabase.GetDetector() == null)
                {
                    return;
                }

                Layer = layer;
                // A null layer throws here, the catch swallows it, and the check after the try
                // skips null, so nothing changes.
                if (Layer.HasItems)
                {
                    int id = Layer.Items.Count;
                    for (int i = 0; i < id; i++)
                    {
                        TreeViewItem newLayer = (TreeViewItem)Layer.Items[i];
                        if (WindowHelper.HighlightTreeView(mainTreeView, newLayer.Tag))
                        {
                            Layer = newLayer;
                            break;
                        }
                    }
                }
                else
                {
                    WindowHelper.HighlightTreeView(mainTreeView, Layer.Tag);
                }
                tbx_pipeLengths.Text = string.Empty;

                _dataTable = new DataTable();
                CalculatePipeLengths(pcadDatabase, Layer, _dataTable);
                datagrid_PipeSchedule.ItemsSource = _dataTable.AsDataView();
                datagrid_PipeSchedule.CanUserSortColumns = false;
            }
            catch
            {
            }
            // Runs after the try, so it also covers an exception thrown before Layer was
            // reassigned. When Layer is neither the requested item nor one of its children, it
            // falls back to that item, or its first child, and highlights it.
            if (layer != null && Layer != layer && !layer.Items.Contains(Layer))
            {
                Layer = layer;
                if(Layer.HasItems)
                {
                    Layer = (TreeViewItem)Layer.Items[0];
                }
                WindowHelper.HighlightTreeView(mainTreeView, Layer.Tag);
            }
        }

        #endregion

        #region "Events"

        /// <summary>
        /// Once the grid has generated its columns, right-aligns the cells of both when exactly two
        /// exist; one style instance is shared by both columns.
        /// </summary>
        private void datagrid_PipeSchedule_AutoGeneratedColumns(object sender, EventArgs e)
        {
            try
            {
                if (datagrid_PipeSchedule.Columns.Count == _numColumns)
                {
                    // set horizontal alignment to right for all cells
                    Style style = new Style(typeof(DataGridCell));
                    style.Setters.Add(new Setter(DataGridCell.HorizontalAlignmentProperty, HorizontalAlignment.Right));

                    for (int i = 0; i < _numColumns; ++i)
                    {
                        datagrid_PipeSchedule.Columns[i].CellStyle = style;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Detaches the grid's data, clears the main window's reference to this window and unhooks
        /// the language handler. Removing a new delegate instance works because delegates compare
        /// equal by target and method.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            datagrid_PipeSchedule.ItemsSource = null;
            MainWindow.Singleton.PipeScheduleWin = null;
            Translator.Singleton.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(Translator_PropertyChanged);
        }

        /// <summary>
        /// Ignores null and top-level items, then finds the database the same way RefreshDatagrid
        /// does but without a fallback. When nothing matches, index equals the count and the
        /// indexer throws into the catch, so no fill or drawing happens.
        /// </summary>
        private void mainTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            try
            {
                TreeViewItem treeItem0 = (TreeViewItem)mainTreeView.SelectedItem;

                if (treeItem0 == null)
                {
                    return;
                }
                if (treeItem0.Parent is TreeView)
                {
                    return;
                }

                int index = 0;
                DetectorObject detector = null;
                foreach (ResultsObjectDatabase resultsDatabase in _resultsDatabase)
                {
                    detector = resultsDatabase.GetDetector();
                    if (detector.Layer.Tag.Equals(treeItem0.Tag) ||
                        detector.Layer.Tag.Equals(((TreeViewItem)treeItem0.Parent).Tag))
                        break;
                    index++;
                }

                // The tag is unboxed as int, so tree item tags must be boxed integers here; any
                // other tag type throws into the catch.
                TreeViewItem treeItem1 = PiperunManager.GetTreeViewItemFromIdentifier((int)treeItem0.Tag);
                FillScheduleInformation(_resultsDatabase[index], treeItem1);
                if (detector != null)
                {
                    DrawPipes(detector);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Prints only after a schedule has been shown. The text block joins the summary and the
        /// warnings, and the title joins the parent item's header and the layer's header. The
        /// sketch is passed only while it is visible, so contracting the view prints without it.
        /// </summary>
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Layer != null)
                {
                    Printer printer = new Printer();
                    string scheduleText = tbx_pipeLengths.Text + Environment.NewLine + Environment.NewLine;
                    scheduleText += tbx_WarningsText.Text;
                    // Needs Layer's parent to be a TreeViewItem; a failed cast lands in the catch
                    // and nothing is printed.
                    string title = ((TreeViewItem)Layer.Parent).Header.ToString() + " - " + Layer.Header.ToString();
                    if (gridLayout.Visibility == Visibility.Visible)
                    {
                        printer.PrintResults(_dataTable, scheduleText, title, null, gridLayout);
                    }
                    else
                    {
                        printer.PrintResults(_dataTable, scheduleText, title, null, null);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Maps the grid's SelectedIndex to _pipeList to select that pipe alone in the main
        /// drawing; a cleared selection (index -1) throws into the catch and is ignored.
        /// </summary>
        private void datagrid_PipeSchedule_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                PipeObject pipe = _pipeList[((DataGrid)sender).SelectedIndex];
                if (pipe != null)
                {
                    Pipecad.Singleton.ObjectsDatabase.DeselectAllItems();
                    pipe.IsSelected = true;
                    Pipecad.Singleton.RedrawAllObjects(false);
                }
            }
            catch 
            {
            }
        }

        /// <summary>
        /// Opens the properties dialog modally for the pipe in the clicked row, with
        /// ShouldCalculate set to true.
        /// </summary>
        private void datagrid_PipeSchedule_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                PipeObject pipe = _pipeList[((DataGrid)sender).SelectedIndex];
                if (pipe != null)
                {
                    PipeProperties pipeProperties = new PipeProperties(pipe);
                    pipeProperties.ShouldCalculate = true;
                    pipeProperties.ShowDialog();
                }
            }
            catch 
            {
            }
        }

        /// <summary>
        /// The grid may grow to the window height less 150, e.g. 350 for a 500-high window, with a
        /// floor of 100. The sketch area takes the grid's width less 20, also with a floor of 100,
        /// and DrawPipes then redraws to match.
        /// </summary>
        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                double  height = (ActualHeight - 150);
                if (height < 100)
                {
                    height = 100;
                }
                datagrid_PipeSchedule.MaxHeight = height;

                double width = (datagrid_PipeSchedule.ActualWidth - 20);
                if (width < 100)
                {
                    width = 100;
                }
                layoutScroll.Width = width;

                e.Handled = true;

                if (_detector != null)
                {
                    DrawPipes(_detector);
                }
            }
            catch 
            {
            }
        }

        /// <summary>
        /// Hides the sketch and legend and swaps the buttons; printing then leaves the sketch out.
        /// </summary>
        private void ContractButton_Click(object sender, RoutedEventArgs e)
        {
            ContractButton.Visibility = Visibility.Collapsed;
            gridLayout.Visibility = Visibility.Collapsed;
            borderLegend.Visibility = Visibility.Collapsed;
            ExpandButton.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Shows the sketch again and redraws it for the current detector so it fits the current
        /// width.
        /// </summary>
        private void ExpandButton_Click(object sender, RoutedEventArgs e)
        {
            ContractButton.Visibility = Visibility.Visible;
            gridLayout.Visibility = Visibility.Visible;
            borderLegend.Visibility = Visibility.Visible;
            ExpandButton.Visibility = Visibility.Collapsed;
            if (gridLayout.Visibility == Visibility.Visible)
            {
                if(_detector != null)
                {
                    DrawPipes(_detector);
                }
            }
        }

        #endregion
    }
}
