/*
 * Previews and prints part of a WPF canvas. The canvas constructor asks for a printer, scales the
 * canvas so the requested region fits the page's imageable area, renders that region into a bitmap
 * shown in a preview whose longer side is 400 units, and then restores the canvas's own layout
 * transform. The user can zoom the preview with the slider and drag it with the mouse; the Print
 * handler renders the whole canvas, sizes and offsets it from the preview's height and margin, and
 * sends it to the printer. The window follows language changes from construction until it closes.
 */
using System;
using System.ComponentModel;

namespace PipeCAD.Dialogs {
    
    
    /// <summary>
    /// PrinterWindow
    /// </summary>
    public partial class PrinterWindow : System.Windows.Window {
        #region Variables

        /// <summary>
        /// Mouse position relative to mainGrid when the drag started.
        /// </summary>
        private System.Windows.Point StartPosition;
        /// <summary>
        /// Preview margin (left, top) when the drag started; the drag adds the mouse offset to it.
        /// </summary>
        private System.Windows.Point _currentRectPos;
        
        /// <summary>
        /// Size of the page's imageable area scaled down so its longer side is MAX_WINDOW_HEIGHT;
        /// the zoom slider resizes the preview from these.
        /// </summary>
        private double _maxWidth;
        private double _maxHeight;
        private double _scale;
        private System.Windows.FrameworkElement _fwkElement;
        /// <summary>
        /// Capabilities of the chosen printer for the chosen ticket, read in the constructor and
        /// used again by Print for the page size.
        /// </summary>
        private System.Printing.PrintCapabilities _capabilities;
        private System.Windows.Controls.PrintDialog _prntDlg;
        
        /// <summary>
        /// Set when the print dialog is cancelled, in which case the window closes from inside its
        /// own constructor.
        /// </summary>
        public bool isClosing;

        private const double MAX_WINDOW_HEIGHT = 400.0;

        #endregion
        
        
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public PrinterWindow() {
            this.InitializeComponent();
            UpdateStrings();
            // Removed again in Window_Closing, where a new delegate for the same method and
            // instance removes this one.
            PipeCAD.Languages.Translator.Singleton.PropertyChanged += new PropertyChangedEventHandler(Singleton_OnLanguageChanged);
        }

        private void Singleton_OnLanguageChanged(object sender, PropertyChangedEventArgs e)
        {
            this.UpdateStrings();
        }
        
        /// <summary>
        /// UpdateStrings
        /// </summary>
        private void UpdateStrings() {
            this.btn_Print.Content = PipeCAD.Languages.Translator.GetString("PRINTER_PRINT", "Print");
            this.btnCancel.Content = PipeCAD.Languages.Translator.GetString("COMMON_CANCEL", "Cancel");
        }
        
        
        
        /// <summary>
        /// Constructor for selective view
        /// </summary>
        public PrinterWindow(System.Windows.Controls.Canvas grid, double left, double right, double up, double down) : this()
        {
            this._fwkElement = grid;

            // Without a canvas no print dialog is shown and the preview stays empty.
            if (_fwkElement == null)
                return ;

            _prntDlg = new System.Windows.Controls.PrintDialog();
            if (_prntDlg.ShowDialog() == true)
            {
                System.Windows.Media.Transform transform = _fwkElement.LayoutTransform;
                _capabilities        = _prntDlg.PrintQueue.GetPrintCapabilities(_prntDlg.PrintTicket);

                double width  = right - left;
                double height = down - up;

                // The smaller of the two ratios makes the whole region fit the page, e.g. a page
                // of 816 x 1056 and a region of 400 x 300 give min(2.04, 3.52) = 2.04.
                _scale = Math.Min(_capabilities.PageImageableArea.ExtentWidth / width, _capabilities.PageImageableArea.ExtentHeight / height);

                // The canvas is scaled and laid out on the page size only for rendering; its
                // previous transform was saved above and is put back at the end.
                _fwkElement.LayoutTransform = new System.Windows.Media.ScaleTransform(_scale, _scale);
                System.Windows.Size size = new System.Windows.Size(_capabilities.PageImageableArea.ExtentWidth, _capabilities.PageImageableArea.ExtentHeight);
                _fwkElement.Measure(size);
                _fwkElement.Arrange(new System.Windows.Rect(new System.Windows.Point(_capabilities.PageImageableArea.OriginWidth, _capabilities.PageImageableArea.OriginHeight), size));


                // Bitmap at 96 DPI, sized from the canvas's actual size after the layout above.
                System.Windows.Media.Imaging.RenderTargetBitmap rtb = new System.Windows.Media.Imaging.RenderTargetBitmap((int) _fwkElement.ActualWidth, (int)_fwkElement.ActualHeight, 96, 96, System.Windows.Media.PixelFormats.Default);
                System.Windows.Media.DrawingVisual drawingVisual = new System.Windows.Media.DrawingVisual();
                using (System.Windows.Media.DrawingContext dc = drawingVisual.RenderOpen())
                {
                    System.Windows.Media.VisualBrush activeVB = new System.Windows.Media.VisualBrush(_fwkElement);
                    activeVB.ViewboxUnits = System.Windows.Media.BrushMappingMode.Absolute;
                    // An absolute viewbox makes the brush show just the requested region, in
                    // canvas units.
                    activeVB.Viewbox = new System.Windows.Rect(left, up, width, height);
                    dc.DrawRectangle(activeVB, null, new System.Windows.Rect(new System.Windows.Point(left, up), new System.Windows.Size(width, height)));
                }

                rtb.Render(drawingVisual);
                this.img_renderedBitmap.Source = rtb;
                
                _maxWidth  = _capabilities.PageImageableArea.ExtentWidth;
                _maxHeight = _capabilities.PageImageableArea.ExtentHeight;

                // Scales the page so its longer side becomes 400, e.g. 816 x 1056 gives ratio 2.64
                // and a preview of about 309 x 400.
                double ratio = Math.Max(_maxWidth, _maxHeight) / MAX_WINDOW_HEIGHT;

                _maxHeight /= ratio;
                _maxWidth  /= ratio;

                this.rect_printableArea.Width = _maxWidth;
                this.rect_printableArea.Height= _maxHeight;
                
                this.img_renderedBitmap.Width = _maxWidth;
                this.img_renderedBitmap.Height= _maxHeight;

                _fwkElement.LayoutTransform = transform;
            }
            else
            {
                isClosing = true;
                this.Close();
            }
        }
        #endregion

        /// <summary>
        /// Slider Zoomer handlers. These methods will be performed when slider will change value
        /// </summary>
        private void slider_Zoomer_ValueChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<double> e)
        {
            // The slider value acts as a percentage: 0 keeps the fitted size and 50 doubles it.
            this.img_renderedBitmap.Width  = _maxWidth  / ((100.0 - this.slider_Zoomer.Value) / 100);
            this.img_renderedBitmap.Height = _maxHeight / ((100.0 - this.slider_Zoomer.Value) / 100);
        }
        
        /// <summary>
        /// Rect_printableArea_MouseLeftButtonUp
        /// </summary>
        private void rect_printableArea_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Ends the drag by detaching both handlers that the button-down handler attached.
            this.img_renderedBitmap.MouseMove -= new System.Windows.Input.MouseEventHandler(this.rect_printableArea_MouseMove);
            this.img_renderedBitmap.MouseLeftButtonUp -= new System.Windows.Input.MouseButtonEventHandler(this.rect_printableArea_MouseLeftButtonUp);
        }
        
        /// <summary>
        /// Rect_printableArea_MouseMove
        /// </summary>
        #region Manipulation in Canvas
        private void rect_printableArea_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            System.Windows.Point currentPos = System.Windows.Input.Mouse.GetPosition(this.mainGrid);
            
            // The new margin is the margin at button-down plus how far the mouse has moved since
            // then, e.g. margin 10 plus a 25 unit move gives 35.
            double left = _currentRectPos.X + currentPos.X - StartPosition.X;
            double top = _currentRectPos.Y + currentPos.Y - StartPosition.Y;
            
            this.img_renderedBitmap.Margin = new System.Windows.Thickness(left, top, 0.0, 0.0);
        }
        
        /// <summary>
        /// Rect_printableArea_MouseLeftButtonDown
        /// </summary>
        private void rect_printableArea_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            StartPosition = System.Windows.Input.Mouse.GetPosition(this.mainGrid);
            // Start point and margin are captured before the move handler is attached, so the
            // first move already has a base.
            _currentRectPos = new System.Windows.Point(this.img_renderedBitmap.Margin.Left, this.img_renderedBitmap.Margin.Top);
            
            this.img_renderedBitmap.MouseMove += new System.Windows.Input.MouseEventHandler(this.rect_printableArea_MouseMove);
            this.img_renderedBitmap.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.rect_printableArea_MouseLeftButtonUp);
        }
        #endregion
        
        /// <summary>
        /// btnCancel_Click
        /// </summary>
        private void btnCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Detaching has no effect when no drag is active.
            this.img_renderedBitmap.MouseMove -= new System.Windows.Input.MouseEventHandler(this.rect_printableArea_MouseMove);
            this.img_renderedBitmap.MouseLeftButtonUp -= new System.Windows.Input.MouseButtonEventHandler(this.rect_printableArea_MouseLeftButtonUp);
            this.Close();
        }

        /// <summary>
        /// Print button click handler
        /// </summary>
        private void btn_Print_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                this.img_renderedBitmap.MouseMove -= new System.Windows.Input.MouseEventHandler(this.rect_printableArea_MouseMove);
                this.img_renderedBitmap.MouseLeftButtonUp -= new System.Windows.Input.MouseButtonEventHandler(this.rect_printableArea_MouseLeftButtonUp);

                // The whole canvas is rendered as it is laid out now, not only the region shown in
                // the preview.
                System.Windows.Media.Imaging.RenderTargetBitmap rtb = new System.Windows.Media.Imaging.RenderTargetBitmap((int)_fwkElement.ActualWidth, (int)_fwkElement.ActualHeight, 96, 96, System.Windows.Media.PixelFormats.Pbgra32);
                System.Windows.Media.DrawingVisual drawingVisual = new System.Windows.Media.DrawingVisual();
                using (System.Windows.Media.DrawingContext dc = drawingVisual.RenderOpen())
                {
                    System.Windows.Media.VisualBrush activeVB = new System.Windows.Media.VisualBrush(_fwkElement);
                    dc.DrawRectangle(activeVB, null, new System.Windows.Rect(new System.Windows.Point(0, 0), new System.Windows.Size(_fwkElement.ActualWidth, _fwkElement.ActualHeight)));
                }

                rtb.Render(drawingVisual);
                System.Windows.Controls.Image img = new System.Windows.Controls.Image();

                // scale relates the bitmap's height to the shorter page side, and rat relates the
                // preview's zoomed height to 400; e.g. a bitmap height of 1000 on a page whose
                // shorter side is 800 gives scale 1.25, and an unzoomed preview (rat 1) gives a
                // printed height of 800.
                double scale = rtb.Height / Math.Min(_capabilities.PageImageableArea.ExtentWidth, _capabilities.PageImageableArea.ExtentHeight);
                double rat   = this.img_renderedBitmap.Height / MAX_WINDOW_HEIGHT;

                img.Height = rtb.Height * rat / scale;
                img.Width  = rtb.Width  * rat / scale;
                // The preview's drag offset is carried to the page, multiplied by the same zoom
                // factor.
                double left = (this.img_renderedBitmap.Margin.Left) * rat;
                double top = (this.img_renderedBitmap.Margin.Top ) * rat;
                img.Source = rtb;
                img.Margin = new System.Windows.Thickness(left, top, 0.0, 0.0);

                System.Windows.Media.DrawingVisual drawing = new System.Windows.Media.DrawingVisual();
                System.Windows.Media.DrawingContext VisualContext = drawing.RenderOpen();
                System.Windows.Rect recta = new System.Windows.Rect(new System.Windows.Point(left, top), new System.Windows.Size(img.Width, img.Height));
                // The bitmap is drawn into a visual at the offset and size computed above; this
                // visual is what gets printed.
                VisualContext.DrawImage(rtb, recta);
                VisualContext.Close();

                // A page wider than tall is printed in landscape; for a queue whose full name
                // contains "XPS", the visual is written through an XPS document writer with a page
                // size equal to the imageable area, and the window closes without calling
                // PrintVisual.
                if (_capabilities.PageImageableArea.ExtentWidth > _capabilities.PageImageableArea.ExtentHeight)
                {
                    this._prntDlg.PrintTicket.PageOrientation = System.Printing.PageOrientation.Landscape;
                    if (this._prntDlg.PrintQueue.FullName.Contains("XPS"))
                    {
                        System.Windows.Xps.XpsDocumentWriter xdw = System.Printing.PrintQueue.CreateXpsDocumentWriter(this._prntDlg.PrintQueue);
                        System.Printing.PrintTicket pt = new System.Printing.PrintTicket();
                        pt.PageMediaSize = new System.Printing.PageMediaSize(_capabilities.PageImageableArea.ExtentWidth, _capabilities.PageImageableArea.ExtentHeight);
                        xdw.Write(drawing, pt);
                        this.Close();
                        return ;
                    }
                }

                // Every other case prints through the dialog's queue and ticket under the
                // description "PipeCAD print".
                this._prntDlg.PrintVisual(drawing, "PipeCAD print");
            }
            catch (Exception ex)
            {
                // An error is reported in a message box, and the window closes either way.
                System.Windows.MessageBox.Show(ex.Message);
            }
            this.Close();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            PipeCAD.Languages.Translator.Singleton.PropertyChanged -= new PropertyChangedEventHandler(this.Singleton_OnLanguageChanged);
        }
    }
}
