/*
 * Represents a rectangular text label spanning two coordinates. CreateFigure sizes a Rectangle
 * from the two positions, AddText builds a TextBlock laid over it with the stored text and style,
 * and PaintObject colours the rectangle by selection state and background flag. The style fields
 * are plain state behind Get/Set pairs and are read only when AddText runs. AddText reads
 * DrawingFigure's margin and size, so it needs the figure to exist first. Moving either corner
 * recomputes the rectangle's margin and size through GetDrawPositions, and IsPointOnLabel
 * hit-tests against that same margin and size.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Media.Media3D;
using PipeCAD.Core;
using static PipeCAD.Core.Common;
using PipeCAD.Misc;
using PipeCAD.Drawings;

namespace PipeCAD.CadObjects
{
    public class LabelObject : Cad2ptObject
    {
        /// <summary>
        /// Sets the horizontal text alignment. AddText maps each value to the matching
        /// TextAlignment, and LEFT is also the fallback.
        /// </summary>
        public enum alignment
        {
            LEFT = 0,
            CENTER,
            RIGHT,
        }

        private string _text;
        private int _fontSize;
        private alignment _alignment;
        private bool _background;
        private bool _bold;
        private bool _italic;
        private bool _underline;
        private Color _color;
        /// <summary>
        /// Holds the TextBlock last built by AddText. It keeps its previous value when AddText
        /// returns early for empty text.
        /// </summary>
        private TextBlock _textBlock;

        Point _startPoint;
        Point _endPoint;

        private LabelObject()
        {
        }

        /// <summary>
        /// A new label starts left-aligned with font size 12, background on, no bold, italic or
        /// underline, and black text. _text stays null until SetText is called.
        /// </summary>
        public LabelObject(Coordinate startPos, Coordinate endPos, TreeViewItem layer)
        {
            StartPosition = startPos;
            EndPosition = endPos;
            Layer = layer;
            _startPoint = StartPosition.GetCoordinateFromView(true);
            _endPoint = EndPosition.GetCoordinateFromView(true);
            _alignment = alignment.LEFT;
            _fontSize = 12;
            _background = true;
            _bold = false;
            _italic = false;
            _underline = false;
            _color = Colors.Black;
        }

        public override CadObject Clone()
        {
            // Every style field is copied through its setter, but the TextBlock is not, so the
            // clone has no text block until AddText runs for it.
            LabelObject temp = new LabelObject(StartPosition.Clone(), EndPosition.Clone(), Layer);
            temp.SetText(_text);
			temp.SetBackground(_background);
            temp.SetFontSize(_fontSize);
            temp.SetAlignment(_alignment);
            temp.SetBold(_bold);
            temp.SetItalic(_italic);
            temp.SetUnderline(_underline);
            temp.SetColor(_color);
            return temp;
        }

        /// <summary>
        /// The Get/Set pairs only read or write fields and never touch an existing TextBlock. Style
        /// changes appear only after AddText rebuilds it.
        /// </summary>
        public String GetText()
        {
            return _text;
        }

        public void SetText(string text)
        {
            _text = text;
        }

        public int GetFontSize()
        {
            return _fontSize;
        }

        public void SetFontSize(int fontSize)
        {
            _fontSize = fontSize;
        }

        public alignment GetAlignment()
        {
            return _alignment;
        }

        public void SetAlignment(alignment align)
        {
            _alignment = align;
        }

        public bool GetBackground()
        {
            return _background;
        }

        public void SetBackground(bool background)
        {
            _background = background;
        }

        public bool GetBold()
        {
            return _bold;
        }

        public void SetBold(bool bold)
        {
            _bold = bold;
        }

        public bool GetItalic()
        {
            return _italic;
        }

        public void SetItalic(bool italic)
        {
            _italic = italic;
        }

        public bool GetUnderline()
        {
            return _underline;
        }

        public void SetUnderline(bool underline)
        {
            _underline = underline;
        }

        public Color GetColor()
        {
            return _color;
        }

        public void SetColor(Color color)
        {
            _color = color;
        }

        public TextBlock GetTextBlock()
        {
            return _textBlock;
        }

        /// <summary>
        /// Gives the base class the TextBlock built from the current text and style. It is null
        /// when the text is empty.
        /// </summary>
        protected override UIElement AddAuxControl()
        {
            return AddText();
        }

        protected override UIElement GetAuxControl()
        {
            return GetTextBlock();
        }

        protected override Shape CreateFigure(Coordinate startPosition, Coordinate endPosition)
        {
            try
            {
                Rectangle rect = new Rectangle();
                rect.VerticalAlignment = VerticalAlignment.Top;
                rect.HorizontalAlignment = HorizontalAlignment.Left;

                double sizeWidth = 0;
                double sizeHeight = 0;
                double rangeWidth = 0;
                double rangeHeight = 0;

                // GetDrawPositions fills the size and the top-left offset through the ref
                // arguments. A size left at 0 falls back to the raw coordinate differences below.
                GetDrawPositions(startPosition, endPosition, ref sizeWidth, ref sizeHeight, ref rangeWidth, ref rangeHeight);

                if (sizeWidth == 0)
                {
                    // The fallback axis depends on the view: front view takes width from Z, side
                    // view from X, and any other view from Y. In front view with start Z 10 and
                    // end Z 40, the width becomes 30.
                    switch (PiperunManager.Singleton.CurrentView)
                    {
                        case View.FRONT_VIEW:
                            sizeWidth = Math.Abs(endPosition.Z - startPosition.Z);
                            break;
                        case View.SIDE_VIEW:
                            sizeWidth = Math.Abs(endPosition.X - startPosition.X);
                            break;
                        default:
                            sizeWidth = Math.Abs(endPosition.Y - startPosition.Y);
                            break;
                    }
                }
                if (sizeHeight == 0)
                {
                    // Height comes from Y in front view and from Z in side view and every other
                    // view.
                    switch (PiperunManager.Singleton.CurrentView)
                    {
                        case View.FRONT_VIEW:
                            sizeHeight = Math.Abs(endPosition.Y - startPosition.Y);
                            break;
                        case View.SIDE_VIEW:
                            sizeHeight = Math.Abs(endPosition.Z - startPosition.Z);
                            break;
                        default:
                            sizeHeight = Math.Abs(endPosition.Z - startPosition.Z);
                            break;
                    }
                }
                // The rectangle is placed by its top-left margin, matching the Top/Left alignment
                // set above. Width and Height take absolute values because WPF rejects negative
                // sizes.
                rect.Margin = new Thickness(rangeWidth, rangeHeight, 0, 0);
                rect.Width = Math.Abs(sizeWidth);
                rect.Height = Math.Abs(sizeHeight);
                
                return rect;
            }
            catch
            {
                return null;
            }
        }

        public override void PaintObject()
        {
            try
            {
                SolidColorBrush color;
                // Selection or hover outlines the label in red. Otherwise the outline is green
                // with a background and transparent without one.
                if (IsSelected || IsMouseOver)
                {
                    color = new SolidColorBrush(Colors.Red);
                }
                else
                {
                    if (_background)
                        color = new SolidColorBrush(Colors.Green);
                    else
                        color = new SolidColorBrush(Colors.Transparent);
                }

                if (DrawingFigure != null)
                {
                    DrawingFigure.StrokeThickness = 2;
                    DrawingFigure.Stroke = color;
                    // The white fill makes the whole rectangle opaque and hit-testable. With a
                    // null fill, WPF lets only the outline take mouse hits.
                    if (_background)
                        DrawingFigure.Fill = Brushes.White;
                    else
                        DrawingFigure.Fill = null;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Both corners go through Snapgrid's MousePosition before GetDrawPositions, and the
        /// rectangle is moved and resized in place from those results. EndPosition keeps the value
        /// passed in. The TextBlock is not repositioned here.
        /// </summary>
        public override void MoveEndPosition(Coordinate endPos)
        {
            try {
                Common.ProjectChanged = true;
                EndPosition = endPos.Clone();

                double sizeWidth = 0;
                double sizeHeight = 0;
                double rangeWidth = 0;
                double rangeHeight = 0;
                Coordinate point1 = Snapgrid.Singleton.MousePosition(StartPosition);
                Coordinate point2 = Snapgrid.Singleton.MousePosition(EndPosition);
                GetDrawPositions(point1, point2, ref sizeWidth, ref sizeHeight, ref rangeWidth, ref rangeHeight);

                if (DrawingFigure != null) {
                    DrawingFigure.Margin = new Thickness(rangeWidth, rangeHeight, 0, 0);
                    DrawingFigure.Width = Math.Abs(sizeWidth);
                    DrawingFigure.Height = Math.Abs(sizeHeight);
                }
            } catch {
            }
        }

        /// <summary>
        /// Works the same way as MoveEndPosition, but for the first corner.
        /// </summary>
        public override void MoveStartPosition(Coordinate startPos)
        {
            try {
                Common.ProjectChanged = true;
                StartPosition = startPos.Clone();
                Coordinate point1 = Snapgrid.Singleton.MousePosition(StartPosition);
                Coordinate point2 = Snapgrid.Singleton.MousePosition(EndPosition);
                double sizeWidth = 0;
                double sizeHeight = 0;
                double rangeWidth = 0;
                double rangeHeight = 0;
                GetDrawPositions(point1, point2, ref sizeWidth, ref sizeHeight, ref rangeWidth, ref rangeHeight);

                if (DrawingFigure != null) {
                    DrawingFigure.Margin = new Thickness(rangeWidth, rangeHeight, 0, 0);
                    DrawingFigure.Width = Math.Abs(sizeWidth);
                    DrawingFigure.Height = Math.Abs(sizeHeight);
                }
            } catch {
            }
        }

        /// <summary>
        /// Converts the position to a canvas point and subtracts the rectangle's top-left margin.
        /// The point is on the label when it lies inside the rectangle, edges included. With margin
        /// (100,50), size 200 × 40 and a point at (150,60), the local point (50,10) is inside.
        /// </summary>
        public bool IsPointOnLabel(Coordinate snapPosition)
        {
            try {
                if (DrawingFigure != null) {
                    Point p = Snapgrid.Singleton.GetMouseFromCoordinate(snapPosition);
                    Point pInLabel = new Point(p.X - DrawingFigure.Margin.Left, p.Y - DrawingFigure.Margin.Top);

                    if (0 <= pInLabel.X && pInLabel.X <= DrawingFigure.Width && 0 <= pInLabel.Y && pInLabel.Y <= DrawingFigure.Height) {
                        return true;
                    }
                }
            } catch {
            }

            // Also reached when there is no figure or the conversion throws.
            return false;
        }

        public TextBlock AddText()
        {
            try
            {
                // Null or empty text yields no TextBlock.
                if ((this._text == null || this._text.Equals("")))
                {
                    return null;
                }
                _textBlock = new TextBlock();
                // Insets the text 5 units from the rectangle's top-left corner. With the zero
                // right and bottom margins that CreateFigure and the Move methods set, the right
                // and bottom margins become -5.
                _textBlock.Margin = new Thickness(DrawingFigure.Margin.Left+5, DrawingFigure.Margin.Top+5, 
                    DrawingFigure.Margin.Right-5, DrawingFigure.Margin.Bottom-5);
                // Width and height shrink by 5 to match the inset, but a zero size stays zero.
                if (DrawingFigure.Width != 0)
                    _textBlock.Width = DrawingFigure.Width-5;
                else
                    _textBlock.Width = DrawingFigure.Width;

                if (DrawingFigure.Height != 0)
                    _textBlock.Height = DrawingFigure.Height-5;
                else
                    _textBlock.Height = DrawingFigure.Height;
                _textBlock.VerticalAlignment = VerticalAlignment.Top;
                _textBlock.HorizontalAlignment = HorizontalAlignment.Left;
                _textBlock.Text = _text;
                _textBlock.FontSize = _fontSize;
                int width = Convert.ToInt32(_textBlock.Width);
                // Derives a size bound from the text width: a width of 245 gives 245 / 50 = 4 in
                // integer division, so 8 + 2 * 4 = 16. Above zoom 100 a smaller chosen size is
                // raised to this bound, and below zoom 100 a larger one is lowered to it. At
                // exactly 100 the chosen size is kept.
                int objectFontSize = 8 + 2 * (width / 50);
                if (Zoomer.Singleton.Zoom > 100 && _fontSize < objectFontSize)
                    _textBlock.FontSize = objectFontSize;
                else if (Zoomer.Singleton.Zoom < 100 && _fontSize > objectFontSize)
                    _textBlock.FontSize = objectFontSize;
                switch (_alignment)
                {
                    case alignment.CENTER:
                        _textBlock.TextAlignment = TextAlignment.Center;
                        break;
                    case alignment.RIGHT:
                        _textBlock.TextAlignment = TextAlignment.Right;
                        break;
                    default:// LEFT
                        _textBlock.TextAlignment = TextAlignment.Left;
                        break;
                }
                if (_bold)
                    _textBlock.FontWeight = FontWeights.Bold;
                else
                    _textBlock.FontWeight = FontWeights.Normal;
                if (_italic)
                    _textBlock.FontStyle = FontStyles.Italic;
                else
                    _textBlock.FontStyle = FontStyles.Normal;
                if (_underline)
                    _textBlock.TextDecorations = TextDecorations.Underline;
                else
                    _textBlock.TextDecorations = null;
                // Builds a new brush from the stored colour, so this label does not share a brush
                // with other labels.
                _textBlock.Foreground = new SolidColorBrush(_color);
                return _textBlock;
            }
            catch
            {
                // Any failure, including a missing DrawingFigure, yields null.
                return null;
            }
        }
    }
}
