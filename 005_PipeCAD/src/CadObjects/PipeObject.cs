/*
 * Represents a pipe segment drawn as a Line between two coordinates, with a TextBlock (Reference)
 * near its midpoint showing its section number as "P : n". The Section setter and the fromCalc
 * constructor path queue their work on the WPF dispatcher with BeginInvoke, so the TextBlock is
 * touched on the UI thread. CreateFigure positions and styles that label, and PaintObject gives it
 * the line's colour. The Move methods update one endpoint, refresh Length and reshape the Line in
 * place.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Media.Media3D;
using PipeCAD.Core;
using PipeCAD.Misc;
using PipeCAD.Drawings;
using static PipeCAD.Core.Common;

namespace PipeCAD.CadObjects
{
    public class PipeObject : Cad2ptObject
    {
        int _section;
        /// <summary>
        /// Setting Section stores the number at once but updates the label text asynchronously. The
        /// queued action uses the captured value, so after Section = 3 the label later reads "P :
        /// 3".
        /// </summary>
        public int Section
        {
            get { return _section; }
            set
            {
                _section = value;
                // update label - this must be run on UI thread
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    // display section value with P identifier ex) P : 1
                    Reference.Text = strSection + value;

                }));
            }
        }
        string strSection = "P : ";
        /// <summary>
        /// Both parent links start null in the layered constructor.
        /// </summary>
        public DetectorObject ParentDetector = null;
        public PipeObject ParentPipe = null;

        public int Index;

        private PipeObject()
        {
        }

        /// <summary>
        /// Sets only the endpoints: there is no layer, no HoleSizes subscription and no Reference
        /// TextBlock.
        /// </summary>
        public PipeObject(Coordinate startPos, Coordinate endPos)
        {
            StartPosition = startPos;
            EndPosition = endPos;
        }

        /// <summary>
        /// Each call subscribes to HoleSizes.Singleton.PropertyChanged, so the singleton's event
        /// holds a reference to every pipe built this way.
        /// </summary>
        public PipeObject(Coordinate startPos, Coordinate endPos, TreeViewItem layer, bool fromCalc = false)
        {
            // create new subscription for HoleSizes [PIPEBURST]
            PipeCAD.Misc.HoleSizes.Singleton.PropertyChanged += new PropertyChangedEventHandler(HoleSizes_PropertyChanged);
            StartPosition = startPos;
            EndPosition = endPos;
            Layer = layer;
            if (Reference == null)
            {
                // With fromCalc, the TextBlock is only queued for creation on the UI thread. It is
                // still unassigned when the constructor returns and stays so until the dispatcher
                // runs the action.
                if( fromCalc )
                {
                    // create object on UI thread
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        Reference = new TextBlock();

                    }));

                } else {
                    Reference = new TextBlock();
                }
            }
            ParentDetector = null;
            ParentPipe = null;
            Length = CalculateObjectLength();
        }
        
        /// <summary>
        /// The constructor builds a Reference, and the initializer then replaces it with another
        /// new TextBlock. _section is not copied, so the clone's label reads "P : 0" until Section
        /// is set.
        /// </summary>
        public override CadObject Clone()
        {
            return new PipeObject(StartPosition.Clone(), EndPosition.Clone(), Layer)
                       {
                           Length = Length,
                           ReferenceDelta = new Point(ReferenceDelta.X, ReferenceDelta.Y),
                           Reference = new TextBlock(),
                       };
        }

        protected override Shape CreateFigure(Coordinate startPosition, Coordinate endPosition)
        {
            try {
                Line figure = new Line();
                Point p1 = startPosition.GetCoordinateFromView(false);
                Point p2 = endPosition.GetCoordinateFromView(false);
                figure.X1 = p1.X;
                figure.Y1 = p1.Y;
                figure.X2 = p2.X;
                figure.Y2 = p2.Y;
                // The label font size steps with zoom. Zoom 100 gives zoomSize 200, 200 / 50 = 4
                // in integer division, so the size is 8 + 2 * 4 = 16. Zoom 30 gives 60, then 1,
                // then 10.
                int zoomSize = Convert.ToInt32(Zoomer.Singleton.Zoom * 2);
                int fontSize = 8 + 2 * (zoomSize / 50);

                // The label sits 5 units right of and below the line's midpoint. A line from (0,0)
                // to (100,40) puts it at (55,25).
                Reference.Margin = new Thickness((figure.X2 - figure.X1) / 2 + figure.X1 + 5,
                    (figure.Y2 - figure.Y1) / 2 + figure.Y1 + 5, 0, 0);
                Reference.VerticalAlignment = VerticalAlignment.Top;
                Reference.HorizontalAlignment = HorizontalAlignment.Left;
                Reference.TextAlignment = TextAlignment.Center;
                Reference.FontSize = fontSize;
                Reference.FontWeight = FontWeights.DemiBold;
                Reference.Text = strSection + _section;

                return figure;
            } catch {
                return null;
            }
        }

        public override void PaintObject()
        {
            try {
                SolidColorBrush color;

                // set flag: selection/highlight
                if (IsSelected || IsMouseOver) {
                    color = ObjectColors.Instance.Pipe.Highlighted;
                }
                else {
                    color = ObjectColors.Instance.Pipe.DefaultColor;
                }

                // apply to figure
                if (DrawingFigure != null) {
                    DrawingFigure.StrokeThickness = ObjectColors.Instance.Pipe.StrokeThickness;
                    DrawingFigure.Stroke = color;
                    // The label uses the same brush as the line, so it highlights together with
                    // the pipe.
                    Reference.Foreground = color;
                }
            } catch {
            }
        }

        public override void MoveEndPosition(Coordinate endPos)
        {
            try{
                Common.ProjectChanged = true;
                EndPosition = endPos.Clone();
                Length = CalculateObjectLength();

                Point endPoint = Snapgrid.Singleton.MousePosition(EndPosition).GetCoordinateFromView(false);

                // A non-Line DrawingFigure makes the cast throw, and the catch returns with
                // EndPosition and Length updated but the figure unchanged. The Reference label is
                // not moved here.
                if ((Line)(object)DrawingFigure != null) {
                    ((Line)(object)DrawingFigure).X2 = endPoint.X;
                    ((Line)(object)DrawingFigure).Y2 = endPoint.Y;
                }
            }
            catch
            {
                return;
            }
        }

        public override void MoveStartPosition(Coordinate startPos)
        {
            try {
                Common.ProjectChanged = true;

                Point startPoint;
                StartPosition = startPos.Clone();
                Length = CalculateObjectLength();
                startPoint = Snapgrid.Singleton.MousePosition(StartPosition).GetCoordinateFromView(false);

                if ((Line)(object)DrawingFigure != null) {
                    ((Line)(object)DrawingFigure).X1 = startPoint.X;
                    ((Line)(object)DrawingFigure).Y1 = startPoint.Y;
                }
            }
            catch
            {
                return;
            }
        }

    }
}
