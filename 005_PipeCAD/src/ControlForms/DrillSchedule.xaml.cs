/*
 * Shows a drill schedule for one pipe run: a data grid listing each hole, capillary and endcap
 * with its size, distance along the run, section and position, a summary text, and a scaled flat
 * sketch of the detector, outlines, pipes and holes. The constructor and language changes go
 * through RefreshDatagrid, which reloads the results list from Pipecad.Singleton, fills the
 * window's tree view and picks the results database whose detector layer matches the selection.
 * FillScheduleInformation then builds the table through CalculateHoleSizes and the recursive
 * PrintDataTable, and DrawPipes redraws the sketch. PrintDataTable fills _holeList in the same
 * order as the table rows, so the grid's selected index maps straight to a hole. _i and _layer
 * remember the last drawn database and layer so resizing and expanding can redraw. Every 3D
 * position is flattened the same way, to (X + Z, -Y - Z).
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media;

using PipeCAD.Misc;
using PipeCAD.Core;
using PipeCAD.Drawings;

using PipeCAD.Languages;
using PipeCAD.CadObjects;

namespace PipeCAD.ControlForms
{
    /// <summary>
    /// Interaction logic for DrillSchedule.xaml
    /// </summary>
    public partial class DrillSchedule : Window
    {
        /// <summary>
        /// Holes in the same order as the rows added to the table; the selection and double-click
        /// handlers index it with the grid's SelectedIndex. CalculateHoleSizes replaces it before
        /// each rebuild.
        /// </summary>
        private List<HoleObject> _holeList;
        private const int NUM_COLUMNS = 7;
        /// <summary>
        /// Placeholder shown in the capillary length column for rows that are not capillaries.
        /// </summary>
        private const string NOTHING = "---";
        /// <summary>
        /// Reloaded from Pipecad.Singleton on every refresh; _i indexes into it.
        /// </summary>
        private List<ResultsObjectDatabase> _resultsDatabase;
        /// <summary>
        /// Tree item whose holes the table currently shows. FillScheduleInformation sets it and may
        /// swap it for one of its child items. Its null state tells a language change whether
        /// anything has been shown yet, and printing uses its header and its parent's header.
        /// </summary>
        private TreeViewItem Layer;
        /// <summary>
        /// Table behind the grid, rebuilt on each fill and also passed to the printer.
        /// </summary>
        private System.Data.DataTable _dataTable;
        /// <summary>
        /// Index into _resultsDatabase of the run last drawn; resize and expand redraw from it.
        /// </summary>
        private int _i;
        /// <summary>
        /// Layer index into the pipe and hole database arrays; -1 until DrawPipes first runs, and
        /// resize and expand redraw only once it is set.
        /// </summary>
        private int _layer = -1;

        /// <summary>
        /// Constructor for the DrillSchedule class
        /// </summary>
        public DrillSchedule()
        {
            // Creates the named XAML controls; every later step uses them.
            InitializeComponent();
            try
            {
                // A null list leaves nothing to show, so the window closes and returns before it
                // subscribes to language changes or draws the legend.
                _resultsDatabase = Pipecad.Singleton.ResultsDatabaseList;
                if(_resultsDatabase == null)
                {
                    Close();
                    return;
                }
                Title = Translator.GetString("MENUITEM_DRILLSCHEDULE", "Drill Schedule");
                // RefreshDatagrid reads element 0 as a fallback, so an empty list skips it and
                // leaves the grid empty.
                if (_resultsDatabase.Count > 0)
                {
                    RefreshDatagrid();
                }
                // Keeps the title and table in step with the current language; Window_Closed
                // removes the handler again, which works with a fresh delegate because delegates
                // compare equal by target and method.
                Translator.Singleton.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(Translator_PropertyChanged);
                // The legend is drawn whether or not any results exist.
                DrawLegend();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Draw the legend
        /// </summary>
        private void DrawLegend()
        {
            // Builds a fixed legend in gridLegend with a sample shape and a translated label for
            // each object type, stacked about 20 units apart. The detector sample is a closed 10
            // by 10 square at (15, 15); its fifth point repeats the first to close the outline.
            Polygon detector = new Polygon();
            Point position = new Point(15, 15);
            detector.Points.Add(new Point(position.X, position.Y));
            detector.Points.Add(new Point(position.X, position.Y + 10));
            detector.Points.Add(new Point(position.X + 10, position.Y + 10));
            detector.Points.Add(new Point(position.X + 10, position.Y));
            detector.Points.Add(new Point(position.X, position.Y));
            detector.Stroke = ObjectColors.Instance.Detector.DefaultColor;
            // Clone gives the legend its own brush rather than the shared instance from
            // ObjectColors.
            detector.Fill = ObjectColors.Instance.Detector.DefaultBrush.Clone();
            detector.StrokeThickness = 2;
            gridLegend.Children.Add(detector);
            TextBlock textDetector = new TextBlock();
            textDetector.Text = Translator.GetString("MENUITEM_DETECTOR", "Detector");
            textDetector.Margin = new Thickness(40, 10, 0, 0);
            textDetector.HorizontalAlignment = HorizontalAlignment.Left;
            textDetector.VerticalAlignment = VerticalAlignment.Top;
            gridLegend.Children.Add(textDetector);        
        
            // The outline and pipe samples are horizontal lines from x 10 to 30, at y 38 and 58;
            // each label's top margin sits 8 units above its line so the text lines up with it.
            Line outline = new Line();
            outline.X1 = 10;
            outline.X2 = 30;
            outline.Y1 = 38;
            outline.Y2 = 38;
            outline.Stroke = ObjectColors.Instance.Outline.DefaultColor;
            outline.StrokeThickness = 2;
            gridLegend.Children.Add(outline);
            TextBlock textOutline = new TextBlock();
            textOutline.Text = Translator.GetString("MENUITEM_OUTLINE", "Outline");
            textOutline.Margin = new Thickness(40, 30, 0, 0);
            textOutline.HorizontalAlignment = HorizontalAlignment.Left;
            textOutline.VerticalAlignment = VerticalAlignment.Top;
            gridLegend.Children.Add(textOutline);                  
            
            Line pipe = new Line();
            pipe.X1 = 10;
            pipe.X2 = 30;
            pipe.Y1 = 58;
            pipe.Y2 = 58;
            pipe.Stroke = ObjectColors.Instance.Pipe.DefaultColor;
            pipe.StrokeThickness = 2;
            gridLegend.Children.Add(pipe);
            TextBlock textPipe = new TextBlock();
            textPipe.Text = Translator.GetString("MENUITEM_PIPE", "Pipe");
            textPipe.Margin = new Thickness(40, 50, 0, 0);
            textPipe.HorizontalAlignment = HorizontalAlignment.Left;
            textPipe.VerticalAlignment = VerticalAlignment.Top;
            gridLegend.Children.Add(textPipe);        
            
            // Ellipse has no position properties, so the hole and endcap circles are placed by
            // their margin instead, 8 units wide beside labels at y 70 and 90.
            Ellipse hole = new Ellipse();
            hole.Width = 8;
            hole.Height = 8;
            hole.Margin = new Thickness(16, 72, 0, 0);
            hole.Stroke = ObjectColors.Instance.Hole.DefaultColor;
            hole.StrokeThickness = 2;
            hole.Fill = ObjectColors.Instance.Hole.DefaultBrush.Clone();
            gridLegend.Children.Add(hole);
            TextBlock textHole = new TextBlock();
            textHole.Text = Translator.GetString("MENUITEM_HOLE", "Hole");
            textHole.Margin = new Thickness(40, 70, 0, 0);
            textHole.HorizontalAlignment = HorizontalAlignment.Left;
            textHole.VerticalAlignment = VerticalAlignment.Top;
            gridLegend.Children.Add(textHole); 
            
            Ellipse endcap = new Ellipse();
            endcap.Width = 8;
            endcap.Height = 8;
            endcap.Margin = new Thickness(16, 94, 0, 0);
            endcap.Stroke = ObjectColors.Instance.Endcap.DefaultColor;
            endcap.StrokeThickness = 2;
            endcap.Fill = ObjectColors.Instance.Endcap.DefaultBrush.Clone();
            gridLegend.Children.Add(endcap);
            TextBlock textEndcap = new TextBlock();
            textEndcap.Text = Translator.GetString("MENUITEM_ENDCAP", "Endcap");
            textEndcap.Margin = new Thickness(40, 90, 0, 0);
            textEndcap.HorizontalAlignment = HorizontalAlignment.Left;
            textEndcap.VerticalAlignment = VerticalAlignment.Top;
            gridLegend.Children.Add(textEndcap);                      
        }

        /// <summary>
        /// Managing when the language changes
        /// </summary>
        /// <param name="sender"> Sender object </param>
        /// <param name="e"> Event arguments </param>
        void Translator_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Re-translates the title, since it was set from the old language.
            Title = Translator.GetString("MENUITEM_DRILLSCHEDULE", "Drill Schedule");
            if(_resultsDatabase.Count > 0)
            {
                // When Layer is null nothing has been shown yet, so the selection comes from the
                // main window and the sketch is drawn. Otherwise the current Layer is kept and
                // only the table and text are rebuilt with the new headers.
                RefreshDatagrid(Layer == null);
            }
        }

        /// <summary>
        /// Refresh window - update treeview and content of the datagrid if needed
        /// </summary>
        /// <param name="updateLayer"> If true the layer is taken from the main window selection and the layout is redrawn </param>
        public void RefreshDatagrid(bool updateLayer = true)
        {
            try
            {
                // Reloads the list because results may have changed since the window opened.
                _resultsDatabase = Pipecad.Singleton.ResultsDatabaseList;                           //Load new resultsDatabase
                WindowHelper.FillTreeView(mainTreeView, _resultsDatabase);                          //Fill treeView
                TreeViewItem treeViewItem;
                if (updateLayer)
                {
                    // Uses the main window's tree selection, not this window's, so the schedule
                    // opens on the run already chosen there.
                    treeViewItem = (TreeViewItem)MainWindow.Singleton.mainTreeView.SelectedItem;
                }
                else
                {
                    treeViewItem = Layer; 
                }
                int result = 0;
                ResultsObjectDatabase resultsObjectDatabase;
                // Finds the first database whose detector layer tag matches the chosen item or its
                // parent. A null selection or a top-level item, whose Parent is the TreeView
                // itself, breaks on the first pass and leaves result at 0.
                foreach (ResultsObjectDatabase resultsObjectDatabaseSearching in _resultsDatabase)
                {
                    DetectorObject det = resultsObjectDatabaseSearching.GetDetector();
                    if (treeViewItem == null || treeViewItem.Parent is TreeView || det.Layer.Tag.Equals(treeViewItem.Tag) || det.Layer.Tag.Equals(((TreeViewItem)treeViewItem.Parent).Tag))
                        break;
                    result++;
                }
                // No match leaves result equal to Count; it falls back to the first database, so
                // with three databases and no match 3 becomes 0.
                if (result >= _resultsDatabase.Count)
                {
                    result = 0;
                }
                // An empty list throws here, and the catch below ends the refresh quietly.
                resultsObjectDatabase = _resultsDatabase[result];
                if (updateLayer)
                {
                    // Passes the detector's own layer item, not the selected item. The returned
                    // index of the highlighted child becomes the layer index DrawPipes uses in the
                    // pipe and hole arrays, and _i records which database was drawn.
                    int pos = FillScheduleInformation(resultsObjectDatabase, resultsObjectDatabase.GetDetector().Layer);
                    DrawPipes(_resultsDatabase[result], pos);
                    _i = result;
                }
                else
                {
                    // The current Layer is kept and the sketch is not redrawn.
                    FillScheduleInformation(resultsObjectDatabase, treeViewItem);                  //Fill DataGrid and textbox
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Gets Minimum or maximum
        /// </summary>
        /// <param name="value">  value </param>
        /// <param name="minimum">  minimum </param>
        /// <param name="maximum">  maximum </param>
        private void GetMargins(double value, ref double minimum, ref double maximum)
        {
            // Widens the range [minimum, maximum] to include value. Starting from minimum =
            // double.MaxValue and maximum = double.MinValue, a first value of 5 sets both to 5,
            // and a later 8 moves only the maximum.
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
        /// Adds hole to grid
        /// </summary>
        /// <param name="hole">  hole </param>
        /// <param name="scale">  scale </param>
        /// <param name="left">  left </param>
        /// <param name="up">  up </param>   
        private void AddHoleToGrid(HoleObject hole, double scale, double left, double up)
        {
            try
            {
                Ellipse ellipse = new Ellipse();
                // Same flattening as the rest of the window: Y is negated because screen Y grows
                // downward, and Z shifts the point diagonally.
                Point position = new Point(hole.StartPosition.X + hole.StartPosition.Z, -hole.StartPosition.Y - hole.StartPosition.Z);
                // One granularity step wide at the current scale, but never under 4 pixels so tiny
                // layouts still show the hole.
                ellipse.Width = Math.Max(Zoomer.Singleton.Granularity * scale, 4);
                ellipse.Height = Math.Max(Zoomer.Singleton.Granularity * scale, 4);
                ellipse.VerticalAlignment = VerticalAlignment.Top;
                ellipse.HorizontalAlignment = HorizontalAlignment.Left;
                // Offsets the top-left corner by 1.5 granularity. With a width of one granularity,
                // the circle's centre lands at 2 granularity, the same offset DrawPipes gives pipe
                // ends, so holes sit on their lines.
                ellipse.Margin = new Thickness((position.X - left + 1.5 * Zoomer.Singleton.Granularity) * scale, (position.Y - up + 1.5 * Zoomer.Singleton.Granularity) * scale, 0, 0);
                ellipse.Stroke = hole.DrawingFigure.Stroke;
                ellipse.StrokeThickness = 2;
                ellipse.Fill = hole.DrawingFigure.Fill;
                gridLayout.Children.Add(ellipse);
                TextBlock textBlock = new TextBlock();
                // Prefix by type with the hole's Index: E for endcaps and C for capillaries, both
                // checked before the plain H case.
                if (hole is EndcapObject)
                {
                    textBlock.Text = "E : " + hole.Index;
                }
                else if (hole is CapillaryObject)
                {
                    textBlock.Text = "C : " + hole.Index;
                }
                else
                {
                    textBlock.Text = "H : " + hole.Index;
                }
                // At 2.5 granularity the label starts half a step below and to the right of the
                // circle's centre.
                textBlock.Margin = new Thickness((position.X - left + 2.5 * Zoomer.Singleton.Granularity) * scale, (position.Y - up + 2.5 * Zoomer.Singleton.Granularity) * scale, 0, 0);
                textBlock.HorizontalAlignment = HorizontalAlignment.Left;
                textBlock.VerticalAlignment = VerticalAlignment.Top;
                textBlock.FontSize = 10;
                // The label takes the circle's stroke colour so each label matches its marker.
                textBlock.Foreground = ellipse.Stroke;
                gridLayout.Children.Add(textBlock);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Draw pipes on with spesific databases
        /// </summary>
        /// <param name="pipeDatabase"> PipeDatabase </param>
        /// <param name="holeDatabase">  holeDatabase </param>
        /// <param name="scale"> Drawing scale </param>
        /// <param name="left"> left margin </param>
        /// <param name="up"> up margin </param>
        private void DrawPipes(List<CadObject> pipeDatabase, List<CadObject> holeDatabase, double scale, double left, double up)
        {
            // Draws one T-piece branch: each pipe as a labelled line, then each hole, recursing
            // into nested T-pieces through both of their branches. It uses the scale and origin
            // already worked out by the layer-level DrawPipes.
            try
            {
                foreach (CadObject cadObject in pipeDatabase)
                {
                    if (cadObject is PipeObject)
                    {
                        PipeObject pipe = (PipeObject)cadObject;
                        Point begin = new Point(pipe.StartPosition.X + pipe.StartPosition.Z, -pipe.StartPosition.Y - pipe.StartPosition.Z);
                        Point end = new Point(pipe.EndPosition.X + pipe.EndPosition.Z, -pipe.EndPosition.Y - pipe.EndPosition.Z);
                        Line line = new Line();
                        // Ends are offset by 2 granularity to match the padding added when the
                        // bounds were measured.
                        line.X1 = (begin.X - left + 2 * Zoomer.Singleton.Granularity) * scale;
                        line.X2 = (end.X - left + 2 * Zoomer.Singleton.Granularity) * scale;
                        line.Y1 = (begin.Y - up + 2 * Zoomer.Singleton.Granularity) * scale;
                        line.Y2 = (end.Y - up + 2 * Zoomer.Singleton.Granularity) * scale;
                        line.Stroke = ObjectColors.Instance.Pipe.DefaultColor;
                        line.StrokeThickness = 2;
                        gridLayout.Children.Add(line);
                        TextBlock textBlock = new TextBlock();
                        textBlock.Text = "P : " + pipe.Section;
                        // The label starts 5 pixels past the line's midpoint; for X1 = 10 and X2 =
                        // 50 its left margin is 30 + 5 = 35.
                        textBlock.Margin = new Thickness((line.X2 - line.X1) / 2 + line.X1 + 5, (line.Y2 - line.Y1) / 2 + line.Y1 + 5, 0, 0);
                        textBlock.HorizontalAlignment = HorizontalAlignment.Left;
                        textBlock.VerticalAlignment = VerticalAlignment.Top;
                        textBlock.FontSize = 10;
                        textBlock.Foreground = ObjectColors.Instance.Pipe.DefaultColor;
                        gridLayout.Children.Add(textBlock);
                    }
                }
                foreach (CadObject cadObject in holeDatabase)
                {
                    if (cadObject is HoleObject)
                    {
                        AddHoleToGrid((HoleObject)cadObject, scale, left, up);
                    }
                    else if (cadObject is TpieceObject)
                    {
                        TpieceObject tpiece = (TpieceObject)cadObject;
                        DrawPipes(tpiece.PipeDatabase1, tpiece.HoleDatabase1, scale, left, up);
                        DrawPipes(tpiece.PipeDatabase2, tpiece.HoleDatabase2, scale, left, up);
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Gets Margins
        /// </summary>
        /// <param name="pipeDatabase">  pipeDatabase </param>
        /// <param name="holeDatabase">  holeDatabase </param>
        /// <param name="left">  left </param>
        /// <param name="right">  right </param>
        /// <param name="up">  up </param>
        /// <param name="down">  down </param>
        private void GetMargins(List<CadObject> pipeDatabase, List<CadObject> holeDatabase, 
                                ref double left, ref double right,
                                ref double up, ref double down)
        {
            // Grows the bounds by both ends of every pipe in a T-piece branch and recurses into
            // nested T-pieces. Plain holes add nothing to the bounds; only pipe ends count.
            try
            {
                foreach (CadObject cadObject in pipeDatabase)
                {
                    if (cadObject is PipeObject)
                    {
                        PipeObject pipe = (PipeObject)cadObject;
                        Point begin = new Point(pipe.StartPosition.X + pipe.StartPosition.Z, -pipe.StartPosition.Y - pipe.StartPosition.Z);
                        GetMargins(begin.X, ref left, ref right);
                        GetMargins(begin.Y, ref up, ref down);
                        begin = new Point(pipe.EndPosition.X + pipe.EndPosition.Z, -pipe.EndPosition.Y - pipe.EndPosition.Z);
                        GetMargins(begin.X, ref left, ref right);
                        GetMargins(begin.Y, ref up, ref down);
                    }
                }
                foreach (CadObject cadObject in holeDatabase)
                {
                    if (cadObject is TpieceObject)
                    {
                        TpieceObject tpiece = (TpieceObject)cadObject;
                        GetMargins(tpiece.PipeDatabase1, tpiece.HoleDatabase1, ref left, ref right, ref up, ref down);
                        GetMargins(tpiece.PipeDatabase2, tpiece.HoleDatabase2, ref left, ref right, ref up, ref down);
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Draws the pipes
        /// </summary>
        /// <param name="resultsDatabase"> Results database </param>
        /// <param name="layer">  layer </param>
        private void DrawPipes(ResultsObjectDatabase resultsDatabase, int layer)
        {
            try
            {
                // Saved so resize and expand can redraw the same layer.
                _layer = layer;
                // Each call rebuilds the sketch from scratch.
                gridLayout.Children.Clear();
                // Bounds start inverted so the first point sets them. Left and right bound the
                // flattened X, while up and down bound the flattened Y, where up is the smaller
                // value.
                double left = double.MaxValue, right = double.MinValue, up = double.MaxValue, down = double.MinValue;
                // The sketch's width follows the scroll viewer that Window_SizeChanged sizes, less
                // 20 pixels.
                gridLayout.Width = layoutScroll.Width - 20;
                DetectorObject detector = resultsDatabase.GetDetector();
                // The detector's start point is in the bounds even if the layer has no pipes.
                Point begin = new Point(detector.StartPosition.X + detector.StartPosition.Z, -detector.StartPosition.Y - detector.StartPosition.Z);
                GetMargins(begin.X, ref left, ref right);
                GetMargins(begin.Y, ref up, ref down);

                // GetPipeDatabase returns one list per layer; the layer argument indexes it, as it
                // does the hole array below.
                List<CadObject>[] pipeDatabase = resultsDatabase.GetPipeDatabase();
                foreach (CadObject cadObject in pipeDatabase[layer])
                {
                    if (cadObject is PipeObject)
                    {
                        PipeObject pipe = (PipeObject)cadObject;
                        begin = new Point(pipe.StartPosition.X + pipe.StartPosition.Z, -pipe.StartPosition.Y - pipe.StartPosition.Z);
                        GetMargins(begin.X, ref left, ref right);
                        GetMargins(begin.Y, ref up, ref down);
                        begin = new Point(pipe.EndPosition.X + pipe.EndPosition.Z, -pipe.EndPosition.Y - pipe.EndPosition.Z);
                        GetMargins(begin.X, ref left, ref right);
                        GetMargins(begin.Y, ref up, ref down);
                    }
                }
                List<CadObject>[] holeDatabase = resultsDatabase.GetHoleDatabase();
                           
                foreach (CadObject cadObject in holeDatabase[layer])
                {
                    if (cadObject is TpieceObject)
                    {
                        TpieceObject tpiece = (TpieceObject)cadObject;
                        GetMargins(tpiece.PipeDatabase1, tpiece.HoleDatabase1, ref left, ref right, ref up, ref down);
                        GetMargins(tpiece.PipeDatabase2, tpiece.HoleDatabase2, ref left, ref right, ref up, ref down);
                    }
                }


                // Outlines come from the whole object database, kept only when PiperunManager says
                // they can be drawn on the detector's layer, and widen the bounds with both ends.
                foreach (CadObject cadObject in Pipecad.Singleton.ObjectsDatabase.CadObjectsDatabase) 
                {
                    if (cadObject is OutlineObject && PiperunManager.Singleton.IsDrawableObject(cadObject, detector.Layer))
                    {
                        OutlineObject outline = (OutlineObject)cadObject;
                        begin = new Point(outline.StartPosition.X + outline.StartPosition.Z, -outline.StartPosition.Y - outline.StartPosition.Z);
                        GetMargins(begin.X, ref left, ref right);
                        GetMargins(begin.Y, ref up, ref down);
                        begin = new Point(outline.EndPosition.X + outline.EndPosition.Z, -outline.EndPosition.Y - outline.EndPosition.Z);
                        GetMargins(begin.X, ref left, ref right);
                        GetMargins(begin.Y, ref up, ref down);
                    }
                }
                // Pads the extent by 6 granularity before the scale fits it into the width both
                // ways, then moves the origin back by 3. For example, with width 400, X from 0 to
                // 100, Y from 0 to 50 and granularity 1: right 106, down 56, scale = min(400/106,
                // 400/56) ≈ 3.77. Then left = up = -3 and height = 400 × 59/109 ≈ 216.5.
                down += 6 * Zoomer.Singleton.Granularity;
                right += 6 * Zoomer.Singleton.Granularity;
                double scale = Math.Min(gridLayout.Width / (right - left), gridLayout.Width / (down - up));
                left -= 3 * Zoomer.Singleton.Granularity;
                up -= 3 * Zoomer.Singleton.Granularity;
                gridLayout.Height = gridLayout.Width * ((down - up) / (right - left));
                // Small scales with sub-unit granularity are tripled and the height is fixed at
                // half the width.
                if (scale < 20 && Zoomer.Singleton.Granularity < 1)
                {
                    scale = scale * 3;
                    gridLayout.Height = gridLayout.Width / 2;
                }
                // Caps the scale so one granularity step never exceeds 10 pixels.
                scale = Math.Min(scale, 10 / Zoomer.Singleton.Granularity);
                // The detector is drawn only when its drawing figure is a Polygon. The copy is a
                // square from 1 to 3 granularity past its start, centred on the 2 granularity
                // offset that lines use, with the figure's stroke and fill.
                if (detector.DrawingFigure is Polygon)
                {
                    Polygon polygon = (Polygon)detector.DrawingFigure;
                    Polygon back = new Polygon();
                    begin = new Point(detector.StartPosition.X + detector.StartPosition.Z, -detector.StartPosition.Y - detector.StartPosition.Z);
                    back.Points.Add(new Point((begin.X - left + 1 * Zoomer.Singleton.Granularity) * scale, (begin.Y - up + 1 * Zoomer.Singleton.Granularity) * scale));
                    back.Points.Add(new Point((begin.X - left + 1 * Zoomer.Singleton.Granularity) * scale, (begin.Y - up + 3 * Zoomer.Singleton.Granularity) * scale));
                    back.Points.Add(new Point((begin.X - left + 3 * Zoomer.Singleton.Granularity) * scale, (begin.Y - up + 3 * Zoomer.Singleton.Granularity) * scale));
                    back.Points.Add(new Point((begin.X - left + 3 * Zoomer.Singleton.Granularity) * scale, (begin.Y - up + 1 * Zoomer.Singleton.Granularity) * scale));
                    back.Points.Add(new Point((begin.X - left + 1 * Zoomer.Singleton.Granularity) * scale, (begin.Y - up + 1 * Zoomer.Singleton.Granularity) * scale));
                    back.Stroke = polygon.Stroke;
                    back.Fill = polygon.Fill;
                    back.StrokeThickness = 2;
                    gridLayout.Children.Add(back);
                }

                // Outlines are drawn unlabelled. They come after the detector and before pipes and
                // holes, and because later Grid children render on top, holes end up topmost.
                foreach (CadObject cadObject in Pipecad.Singleton.ObjectsDatabase.CadObjectsDatabase)
                {
                    if (cadObject is OutlineObject && PiperunManager.Singleton.IsDrawableObject(cadObject, detector.Layer))
                    {
                        OutlineObject outline = (OutlineObject)cadObject;  
                        Point begin2 = new Point(outline.StartPosition.X + outline.StartPosition.Z, -outline.StartPosition.Y - outline.StartPosition.Z);
                        Point end = new Point(outline.EndPosition.X + outline.EndPosition.Z, -outline.EndPosition.Y - outline.EndPosition.Z);
                        Line line = new Line();
                        line.X1 = (begin2.X - left + 2 * Zoomer.Singleton.Granularity) * scale;
                        line.X2 = (end.X - left + 2 * Zoomer.Singleton.Granularity) * scale;
                        line.Y1 = (begin2.Y - up + 2 * Zoomer.Singleton.Granularity) * scale;
                        line.Y2 = (end.Y - up + 2 * Zoomer.Singleton.Granularity) * scale;
                        line.Stroke = ObjectColors.Instance.Outline.DefaultColor;
                        line.StrokeThickness = 2;
                        gridLayout.Children.Add(line);
                    }
                }

                // The layer's pipes are drawn with the same offset and label rules as the branch
                // DrawPipes.
                foreach (CadObject cadObject in pipeDatabase[layer])
                {
                    if (cadObject is PipeObject)
                    {
                        PipeObject pipe = (PipeObject)cadObject;
                        Point begin2 = new Point(pipe.StartPosition.X + pipe.StartPosition.Z, -pipe.StartPosition.Y - pipe.StartPosition.Z);
                        Point end = new Point(pipe.EndPosition.X + pipe.EndPosition.Z, -pipe.EndPosition.Y - pipe.EndPosition.Z);
                        Line line = new Line();
                        line.X1 = (begin2.X - left + 2 * Zoomer.Singleton.Granularity) * scale;
                        line.X2 = (end.X - left + 2 * Zoomer.Singleton.Granularity) * scale;
                        line.Y1 = (begin2.Y - up + 2 * Zoomer.Singleton.Granularity) * scale;
                        line.Y2 = (end.Y - up + 2 * Zoomer.Singleton.Granularity) * scale;
                        line.Stroke = ObjectColors.Instance.Pipe.DefaultColor;
                        line.StrokeThickness = 2;
                        gridLayout.Children.Add(line);
                        TextBlock textBlock = new TextBlock();
                        textBlock.Text = "P : " + pipe.Section;
                        textBlock.Margin = new Thickness((line.X2 - line.X1) / 2 + line.X1 + 5, (line.Y2 - line.Y1) / 2 + line.Y1 + 5, 0, 0);
                        textBlock.HorizontalAlignment = HorizontalAlignment.Left;
                        textBlock.VerticalAlignment = VerticalAlignment.Top;
                        textBlock.FontSize = 10;
                        textBlock.Foreground = ObjectColors.Instance.Pipe.DefaultColor;
                        gridLayout.Children.Add(textBlock);
                    }
                }                
                // T-pieces go through the recursive DrawPipes so their branch pipes and holes are
                // drawn at the same scale and origin.
                foreach (CadObject cadObject in holeDatabase[layer])
                {
                    if (cadObject is HoleObject)
                    {
                        AddHoleToGrid((HoleObject)cadObject, scale, left, up);
                    }
                    else if (cadObject is TpieceObject)
                    {
                        TpieceObject tpiece = (TpieceObject)cadObject;
                        DrawPipes(tpiece.PipeDatabase1, tpiece.HoleDatabase1, scale, left, up);
                        DrawPipes(tpiece.PipeDatabase2, tpiece.HoleDatabase2, scale, left, up);
                    }
                }                
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Prints cad information to specific database
        /// </summary>
        /// <param name="cadList"> List of cad objects </param>
        /// <param name="cadDatabase"> Cad database </param>
        /// <param name="dataTable"> Database for datagrid </param>
        /// <param name="holes"> number of holes in the list </param>
        /// <param name="capillaries"> number of capillaries in the list</param>
        /// <param name="endcaps"> number of endcaps in the list </param>
        /// <param name="i"> index </param>
        /// <param name="layer"> layer </param>
        private void PrintDataTable(List<CadObject> cadList, ResultsObjectDatabase cadDatabase, System.Data.DataTable dataTable, ref int holes, ref int capillaries, ref int endcaps, ref int i, TreeViewItem layer)
        {
            // Walks a hole list depth first, keeping objects whose Layer is the given tree item or
            // one of its child items. Each kept hole adds one row and one _holeList entry in the
            // same order. The ref counters and i carry across the recursion into T-piece branches,
            // so the totals cover the whole run.
            try
            {
                foreach (CadObject cadObject in cadList)
                {
                    if (cadObject.Layer == layer || layer.Items.Contains(cadObject.Layer))
                    {
                        if (cadObject is HoleObject)
                        {
                            HoleObject hole = (HoleObject)cadObject;
                            _holeList.Add(hole);

                            PipeObject pipe = hole.ParentPipe;
                            // Plain decimal hole size, or a fraction from the translator when it
                            // reports a US language.
                            String diameter = hole.HoleSize.ToString();
                            if (Translator.Singleton.IsUSLanguage)
                            {
                                diameter = Translator.Singleton.DoubleToFraction(hole.HoleSize);
                            }
                            // The row must follow the column order CalculateHoleSizes sets up:
                            // index, size, distance along the run, capillary length, section,
                            // distance from the parent pipe's start (divided by 10000 and rounded
                            // to two places) and translated type. The capillary length slot holds
                            // NOTHING until a capillary fills it.
                            Object[] objectList = {hole.Index, diameter, CalculateHolePlace(hole)
                                            , NOTHING, pipe.Section
                                            , Math.Round(pipe.StartPosition.GetDistance(hole.StartPosition) / 10000, 2), Translator.GetString("MENUITEM_HOLE", "Hole") + "  "};
                            // Capillaries are checked first; they fill the length slot, change the
                            // type and count as capillaries. Endcaps count separately, and
                            // everything else counts as a plain hole.
                            if (hole is CapillaryObject)
                            {
                                objectList[3] = ((CapillaryObject)hole).Length;
                                objectList[6] = Translator.GetString("MENUITEM_CAPILLARY", "Capillary") + "  ";
                                capillaries++;
                            }
                            else if (cadObject is EndcapObject)
                            {
                                objectList[6] = Translator.GetString("MENUITEM_ENDCAP", "Endcap") +"  ";
                                endcaps++;
                            }
                            else if (cadObject is HoleObject)
                            {
                                holes++;
                            }
                            dataTable.Rows.Add(objectList);
                            i++;
                        }
                        else if (cadObject is TpieceObject)
                        {
                            // A T-piece must pass the layer filter itself before both of its hole
                            // lists are walked with the same filter and counters.
                            TpieceObject tpiece = (TpieceObject)cadObject;
                            PrintDataTable(tpiece.HoleDatabase1, cadDatabase, dataTable, ref holes, ref capillaries, ref endcaps, ref i, layer);
                            PrintDataTable(tpiece.HoleDatabase2, cadDatabase, dataTable, ref holes, ref capillaries, ref endcaps, ref i, layer);
                        }
                    }
                }
            }
            catch (Exception) { }

        }

        /// <summary>
        /// Checks if pipe is on a path with certain hole
        /// </summary>
        /// <param name="hole"> Which hole does it have to pass on the path </param>
        /// <param name="pipe"> Which pipe does it have to pass on the path </param>
        /// <returns> true if pipe is on path from hole to detector </returns>
        private bool IsPipeOnHolePath(HoleObject hole, PipeObject pipe)
        {
            // Walks upstream from the hole's parent pipe and returns true once it meets the given
            // pipe. Each step asks the database for the pipe on the same layer that ends where the
            // current one starts. The walk stops when none is found or when the lookup returns the
            // current pipe again. Any exception gives false.
            try
            {
                PipecadObjectDatabase cadDatabase = Pipecad.Singleton.ObjectsDatabase;
                PipeObject pipeObject = hole.ParentPipe;
                while (pipeObject!=null)
                {
                    if (pipeObject == pipe)
                    {
                        return true;
                    }
                    PipeObject check = cadDatabase.GetPipeOnEndingPoint(pipeObject.StartPosition, pipeObject.Layer);
                    if (pipeObject != check)
                    {
                        pipeObject = check;
                    }
                    else pipeObject = null;
                }
            }
            catch (Exception) { }
            return false;
        }

        /// <summary>
        /// Calculates hole place
        /// </summary>
        /// <param name="hole"> Hole </param>
        /// <returns> Distance of the hole along the pipe run </returns>
        private double CalculateHolePlace(HoleObject hole)
        {
            // Distance of a hole along its run: the summed Length of every pipe on the hole's
            // layer that has a lower section number and lies upstream of the hole, plus the hole's
            // distance from its own pipe's start divided by 10000. For example, upstream lengths
            // 1.2 and 0.8 with a hole 5000 from its pipe start give 2.0 + 0.5 = 2.5. Any exception
            // gives 0.
            try
            {
                PipeObject pipe = hole.ParentPipe;
                int section = pipe.Section;

                double length = 0;

                // foreach casts each filtered item to PipeObject, so only pipes reach the loop
                // body.
                foreach (PipeObject pipeObj in Pipecad.Singleton.ObjectsDatabase.CadObjectsDatabase.Where(s => s is PipeObject)) //Search all pipes
                {
                    if (pipeObj.Layer == hole.Layer && pipeObj.Section < section && IsPipeOnHolePath(hole, pipeObj))
                    {
                        length += pipeObj.Length;
                    }
                }

                length += pipe.StartPosition.GetDistance(hole.StartPosition) / 10000;
                return Math.Round(length, 2);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Calculate hole sizes
        /// </summary>
        /// <param name="cadDatabase"> Cad database </param>
        /// <param name="layer"> Layer </param>
        /// <param name="dataTable"> Database for datagrid</param>
        private void CalculateHoleSizes(ResultsObjectDatabase cadDatabase, TreeViewItem layer, System.Data.DataTable dataTable)
        {
            // Adds seven translated columns, a count that must match NUM_COLUMNS and the row
            // layout in PrintDataTable. It then fills the rows for the layer and writes the
            // summary text.
            try
            {
                if (cadDatabase == null) return;

                dataTable.Columns.Add(Translator.GetString("DRILLSCHEDULE_HOLENUMBER", "Hole number"));
                string holeSize = Translator.GetString("EDIT_HOLE_HOLESIZE", "Hole Size");
                holeSize += " (" + Translator.GetString("COMMON_MM", "mm") + ")";
                dataTable.Columns.Add(holeSize);
                string length = Translator.GetString("COMMON_LENGTH", "length");
                length += " (" + Translator.GetString("COMMON_METRES", "m") + ")";
                dataTable.Columns.Add(length);
                dataTable.Columns.Add(Translator.GetString("DRILLSCHEDULE_CAPILLARYLENGTH", "Capillary length"));
                dataTable.Columns.Add(Translator.GetString("PIPESCHEDULE_SECTION", "Section"));
                dataTable.Columns.Add(Translator.GetString("DRILLSCHEDULE_POSITION", "Position"));
                dataTable.Columns.Add(Translator.GetString("COMMON_TYPE", "Type"));

                // i starts at 1 and ends one past the number of rows added.
                int i = 1, holes = 0, capillaries = 0, endcaps = 0;

                List<CadObject> holeDatabase = cadDatabase.GetHoleDatabase(layer);
                // With no hole list the table keeps its headers but no rows, and _holeList is
                // replaced only after this check.
                if (holeDatabase == null) return;
                _holeList = new List<HoleObject>();
                PrintDataTable(holeDatabase, cadDatabase, dataTable, ref holes, ref capillaries, ref endcaps, ref i, layer);

                // The hole line appears only when plain holes exist, with an endcap note when any
                // endcap was counted. The capillary line is appended after it, to a text box
                // FillScheduleInformation has just cleared.
                if (holes > 0)
                {
                    tbx_drillsText.Text = holes + " " + Translator.GetString("DRILLSCHEDULE_HOLES", "Holes in this pipe run");
                    if (endcaps > 0)
                    {
                        tbx_drillsText.Text += " " + Translator.GetString("DRILLSCHEDULE_EXCLUDINGENDCAP", "excluding the endcap hole");
                    }
                    tbx_drillsText.Text += Environment.NewLine;
                }
                if (capillaries > 0)
                {
                    tbx_drillsText.Text += capillaries + " " + Translator.GetString("DRILLSCHEDULE_CAPILLARIES", "Capillaries on this pipe run") + Environment.NewLine;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Fill DataGrid and Textbox
        /// </summary>
        /// <param name="pcadDatabase"> Database </param>
        /// <param name="layer"> Layer </param>
        /// <returns> returns position </returns>
        private int FillScheduleInformation(ResultsObjectDatabase pcadDatabase, TreeViewItem layer)
        {
            // Returns 0 without touching the grid when the database or its detector is null.
            // Otherwise it returns the index of the child item highlighted, which callers use as
            // the layer index into the pipe and hole arrays.
            try
            {
                int layerNum = 0;
                if (pcadDatabase == null)
                {
                    return layerNum;
                }
                if (pcadDatabase.GetDetector() == null)
                {
                    return layerNum;
                }
                Layer = layer;
                // For an item with children, the first child that HighlightTreeView finds in this
                // window's tree becomes Layer, and its position is returned. An item without
                // children is highlighted as it is, and the index stays 0.
                if (Layer.HasItems)
                {
                    int count = Layer.Items.Count;
                    for (int j = 0; j < count; j++)
                    {
                        TreeViewItem temp = (TreeViewItem)Layer.Items[j];
                        if (WindowHelper.HighlightTreeView(mainTreeView, temp.Tag))
                        {
                            Layer = temp;
                            layerNum = j;
                            break;
                        }
                    }
                }
                else
                    WindowHelper.HighlightTreeView(mainTreeView, Layer.Tag);
                // Cleared here because CalculateHoleSizes appends its summary lines.
                tbx_drillsText.Text = "";

                try {
                    // A fresh table each time, so headers follow the current language and old rows
                    // do not remain.
                    _dataTable = new System.Data.DataTable();
                    CalculateHoleSizes(pcadDatabase, Layer, _dataTable);
                    datagrid_DrillSchedule.ItemsSource = _dataTable.AsDataView();
                    // Sorting stays off so the rows keep _holeList's order, which the selection
                    // and double-click handlers rely on.
                    datagrid_DrillSchedule.CanUserSortColumns = false;
                }
                catch { }
                return layerNum;
            } 
            catch (Exception) { }
            return 0;
        }

        /// <summary>
        /// Change the style of the DG cells to make later columns right-aligned
        /// </summary>
        /// <param name="sender"> Sender object </param>
        /// <param name="e"> Event arguments </param>
        private void datagrid_DrillSchedule_AutoGeneratedColumns(object sender, EventArgs e)
        {
            try
            {
                // Runs after the grid generates columns from the table. Only a full set of seven
                // is restyled, with one shared style that right-aligns the cells of every column.
                if (datagrid_DrillSchedule.Columns.Count == NUM_COLUMNS)
                {
                    Style style = new Style(typeof(DataGridCell));
                    style.Setters.Add(new Setter(HorizontalAlignmentProperty, HorizontalAlignment.Right));
                    for (int j = 0; j < NUM_COLUMNS; j++)
                    {
                        datagrid_DrillSchedule.Columns[j].CellStyle = style;
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Closes selection window
        /// </summary>
        /// <param name="sender"> Sender object </param>
        /// <param name="e"> Event arguments </param>
        private void Window_Closed(object sender, EventArgs e)
        {
            // Unbinds the table, clears the main window's reference to this window and removes the
            // language handler added in the constructor.
            datagrid_DrillSchedule.ItemsSource = null;
            MainWindow.Singleton.DrillScheduleWin = null;
            Translator.Singleton.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(Translator_PropertyChanged);
        }


        /// <summary>
        /// If we select new layer with this window open
        /// </summary>
        /// <param name="sender"> Sender object </param>
        /// <param name="e"> Event arguments </param>
        private void mainTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Redraws for an item chosen in this window's own tree. Null and top-level items are
            // ignored. The database search matches as in RefreshDatagrid but has no fallback: an
            // unmatched item leaves result at Count, the indexer throws, and the catch leaves the
            // window as it was.
            try
            {
                TreeViewItem treeViewItem = (TreeViewItem)mainTreeView.SelectedItem;
                if (treeViewItem == null) return;
                if (treeViewItem.Parent is TreeView) return;
               
                int result = 0;
                DetectorObject detector = null;
                foreach (ResultsObjectDatabase resultsObjectDatabase in _resultsDatabase)
                {
                    detector = resultsObjectDatabase.GetDetector();
                    if (detector.Layer.Tag.Equals(treeViewItem.Tag) || detector.Layer.Tag.Equals(((TreeViewItem)treeViewItem.Parent).Tag))
                        break;
                    result++;
                }
                // The item's Tag is cast to int and resolved by PiperunManager to the layer item,
                // and GetPipePosition gives the layer index DrawPipes needs.
                TreeViewItem layer = PiperunManager.GetTreeViewItemFromIdentifier((int)treeViewItem.Tag);
                FillScheduleInformation(_resultsDatabase[result], layer);
                DrawPipes(_resultsDatabase[result], PiperunManager.GetPipePosition(layer));
                _i = result;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Print it! 
        /// </summary>
        /// <param name="sender"> Sender object </param>
        /// <param name="e"> Event arguments </param>
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Nothing has been shown until Layer is set, so nothing prints.
                if (Layer != null)
                {
                    Printer printer = new Printer();
                    // The footer is the summary, a blank line and the warnings text; the header is
                    // the parent item's header, a dash and the layer's header.
                    string bottom = tbx_drillsText.Text + Environment.NewLine + Environment.NewLine + tbx_WarningsText.Text;
                    string top = ((TreeViewItem)Layer.Parent).Header + " - " + Layer.Header;
                    // The sketch is printed only while it is expanded.
                    if(gridLayout.Visibility == Visibility.Visible)
                    {
                        printer.PrintResults(_dataTable, bottom, top, null, gridLayout);
                    } else {
                        printer.PrintResults(_dataTable, bottom, top, null, null);
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Select hole when selecting row
        /// </summary>
        /// <param name="sender"> Sender object </param>
        /// <param name="e"> Event arguments </param>
        private void datagrid_DrillSchedule_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // SelectedIndex is -1 when the selection clears, and that throws in the list
                // indexer; the catch ignores it. Otherwise the row's hole becomes the only
                // selected object in the main database.
                HoleObject hole = _holeList[((DataGrid)sender).SelectedIndex];
                if (hole != null)
                {
                    PipecadObjectDatabase database = Pipecad.Singleton.ObjectsDatabase;
                    database.DeselectAllItems();
                    hole.IsSelected = true;
                    //All of this can be heavy at complex drawings, so it has the set to be updated just once
                    Pipecad.Singleton.RedrawAllObjects(false);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Edit hole on double click
        /// </summary>
        /// <param name="sender"> Sender object </param>
        /// <param name="e"> Event arguments </param>
        private void datagrid_DrillSchedule_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // Opens the capillary or hole properties dialog for the row's hole as a modal
                // dialog with ShouldCalculate set, so this handler waits until it closes.
                HoleObject hole = _holeList[((DataGrid)sender).SelectedIndex];
                if (hole != null)
                {
                    if (hole is CapillaryObject)
                    {
                        Dialogs.CapillaryProperties capillary = new Dialogs.CapillaryProperties((CapillaryObject)hole);
                        capillary.ShouldCalculate = true;
                        capillary.ShowDialog();
                    }
                    else
                    {
                        Dialogs.HoleProperties holeProp = new Dialogs.HoleProperties(hole);
                        holeProp.ShouldCalculate = true;
                        holeProp.ShowDialog();
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Resize drill part of the window
        /// </summary>
        /// <param name="sender"> Sender object </param>
        /// <param name="e"> Event arguments </param>
        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The grid's maximum height is the window height less 150, never under 100; a
            // 600-pixel window gives 450.
            double size = this.ActualHeight - 150;
            if (size < 100) size = 100;
            datagrid_DrillSchedule.MaxHeight = size;

            // The sketch's scroll viewer follows the grid's width less 20, at least 100; DrawPipes
            // sizes the sketch from this width.
            double sizeLayout = datagrid_DrillSchedule.ActualWidth - 20;
            if (sizeLayout < 100) sizeLayout = 100;
            layoutScroll.Width = sizeLayout;

            e.Handled = true; //This shouldnt propagate

            // Redraws only once a layer has been drawn, since _layer stays -1 until then.
            if (_layer != -1)
            {
                DrawPipes(_resultsDatabase[_i], _layer);
            }
        }

        /// <summary>
        /// Contract layout
        /// </summary>
        /// <param name="sender"> Sender object </param>
        /// <param name="e"> Event arguments </param>
        private void ContractButton_Click(object sender, RoutedEventArgs e)
        {
            // Hides the sketch, legend and contract button and shows the expand button; the drawn
            // shapes are kept.
            ContractButton.Visibility = Visibility.Hidden;
            gridLayout.Visibility = Visibility.Hidden;
            borderLegend.Visibility = Visibility.Hidden;
            ExpandButton.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Expand layout
        /// </summary>
        /// <param name="sender"> Sender object </param>
        /// <param name="e"> Event arguments </param>
        private void ExpandButton_Click(object sender, RoutedEventArgs e)
        {
            // Shows the sketch again and redraws it, because the width may have changed while it
            // was hidden.
            ContractButton.Visibility = Visibility.Visible;
            gridLayout.Visibility = Visibility.Visible;
            borderLegend.Visibility = Visibility.Visible;
            ExpandButton.Visibility = Visibility.Hidden;
            if (gridLayout.Visibility == Visibility.Visible && _layer != -1)
            {
                DrawPipes(_resultsDatabase[_i], _layer);
            }
        }
    }
}
