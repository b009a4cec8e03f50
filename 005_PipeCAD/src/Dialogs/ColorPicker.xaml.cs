/*
 * Backs a WPF dialog for editing the stroke color, highlighted color, fill, highlighted fill,
 * stroke thickness and width of each drawable object type. Values flow between the shared
 * ObjectColors singleton and the dialog's color combos and text boxes. RefreshData loads the
 * singleton's current values into the controls. UpdateDrawing writes the control values back into
 * the singleton and redraws, which gives a live preview while the thickness and width buttons are
 * clicked. OK validates the numeric boxes, stores one comma-joined record per object type through
 * XmlReader, applies the values and closes. Closing always reloads ObjectColors through
 * FillDataFromXML and redraws.
 */
#pragma warning disable 1591

namespace PipeCAD.Dialogs {
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using PipeCAD.Core;
    using PipeCAD.Helpers;
    using PipeCAD.Languages;
    using PipeCAD.Misc;

    
    /// <summary>
    /// Dialog to choose the colors, stroke thickness and width of each drawn object type.
    /// </summary>
    public partial class ColorPicker : CustomWindow {
        

        /// <summary>
        /// The controls start out showing whatever ObjectColors.Instance holds when the dialog is
        /// constructed.
        /// </summary>
        public ColorPicker() {
            // This must run before RefreshData, because the combos and text boxes it fills are
            // created by the XAML initialization.
            this.InitializeComponent();
            this.RefreshData();

            // Pressing Enter right after opening then acts on the OK button.
            this.btn_OK.Focus();
        }

        /// <summary>
        /// Stores the colors, stroke thickness and width of a node in the internal XML data.
        /// </summary>
        private void SetColorToXML (XmlReader.InternalNode node, string defaultColor, string highlightColor, string strokeThickness, string fillColor = "#00FFFFFF", string highlightBrush = "#00FFFFFF", string width = "0") {
            try {
                // The record order is default, highlight, fill, highlighted fill, thickness,
                // width, which differs from the parameter order because thickness is the fourth
                // argument. For example, a default of black, a highlight of red, a thickness of
                // "2" and the optional defaults give
                // "#FF000000,#FFFF0000,#00FFFFFF,#00FFFFFF,2,0".
                string info = defaultColor + "," + highlightColor + "," + fillColor + "," + highlightBrush + "," + strokeThickness + "," + width;
                // Each call replaces the DEFAULTCOLORS entry for one node. Any exception here is
                // swallowed, so a failed store does not stop the caller from writing the remaining
                // object types.
                XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.DEFAULTCOLORS, node, info);
            } catch { }
        }

        /// <summary>
        /// Updates the controls with the new data loaded
        /// by the XML Reader.
        /// </summary>
        private void RefreshData() {

            // Outline, Pipe and Capillary have no fill combos, so only five object types appear in
            // the fill and highlighted-fill groups below.
            this.comboDetector.SelectedColor = ObjectColors.Instance.Detector.DefaultColor.Color;
            this.comboOutline.SelectedColor = ObjectColors.Instance.Outline.DefaultColor.Color;
            this.comboPipe.SelectedColor = ObjectColors.Instance.Pipe.DefaultColor.Color;
            this.comboHole.SelectedColor = ObjectColors.Instance.Hole.DefaultColor.Color;
            this.comboCapillary.SelectedColor = ObjectColors.Instance.Capillary.DefaultColor.Color;
            this.comboEndcap.SelectedColor = ObjectColors.Instance.Endcap.DefaultColor.Color;
            this.comboPointRadius.SelectedColor = ObjectColors.Instance.PointRadius.DefaultColor.Color;
            this.comboAncillary.SelectedColor = ObjectColors.Instance.Ancillary.DefaultColor.Color;

            
            // The "H" combos hold each type's highlighted stroke color.
            this.comboHDetector.SelectedColor = ObjectColors.Instance.Detector.Highlighted.Color;
            this.comboHOutline.SelectedColor = ObjectColors.Instance.Outline.Highlighted.Color;
            this.comboHPipe.SelectedColor = ObjectColors.Instance.Pipe.Highlighted.Color;
            this.comboHHole.SelectedColor = ObjectColors.Instance.Hole.Highlighted.Color;
            this.comboHCapillary.SelectedColor = ObjectColors.Instance.Capillary.Highlighted.Color;
            this.comboHEndcap.SelectedColor = ObjectColors.Instance.Endcap.Highlighted.Color;
            this.comboHPointRadius.SelectedColor = ObjectColors.Instance.PointRadius.Highlighted.Color;
            this.comboHAncillary.SelectedColor = ObjectColors.Instance.Ancillary.Highlighted.Color;


            // The "F" and "HF" combos carry the Color of the fill brushes, and the "HF" combos are
            // the highlighted fill.
            this.comboFDetector.SelectedColor = ObjectColors.Instance.Detector.DefaultBrush.Color;
            this.comboFHole.SelectedColor = ObjectColors.Instance.Hole.DefaultBrush.Color;
            this.comboFEndcap.SelectedColor = ObjectColors.Instance.Endcap.DefaultBrush.Color;
            this.comboFPointRadius.SelectedColor = ObjectColors.Instance.PointRadius.DefaultBrush.Color;
            this.comboFAncillary.SelectedColor = ObjectColors.Instance.Ancillary.DefaultBrush.Color;


            this.comboHFDetector.SelectedColor = ObjectColors.Instance.Detector.HighlightedBrush.Color;
            this.comboHFHole.SelectedColor = ObjectColors.Instance.Hole.HighlightedBrush.Color;
            this.comboHFEndcap.SelectedColor = ObjectColors.Instance.Endcap.HighlightedBrush.Color;
            this.comboHFPointRadius.SelectedColor = ObjectColors.Instance.PointRadius.HighlightedBrush.Color;
            this.comboHFAncillary.SelectedColor = ObjectColors.Instance.Ancillary.HighlightedBrush.Color;

            // Numbers are shown through ToString, and FindInvalidNumberBox and the up/down
            // handlers later parse this text back as int.
            this.tbxOutlineThickness.Text = ObjectColors.Instance.Outline.StrokeThickness.ToString();
            this.tbxDetectorThickness.Text = ObjectColors.Instance.Detector.StrokeThickness.ToString();
            this.tbxPipeThickness.Text = ObjectColors.Instance.Pipe.StrokeThickness.ToString();
            this.tbxHoleThickness.Text = ObjectColors.Instance.Hole.StrokeThickness.ToString();
            this.tbxCapillaryThickness.Text = ObjectColors.Instance.Capillary.StrokeThickness.ToString();
            this.tbxEndcapThickness.Text = ObjectColors.Instance.Endcap.StrokeThickness.ToString();
            this.tbxPointRadiusThickness.Text = ObjectColors.Instance.PointRadius.StrokeThickness.ToString();
            this.tbxAncillaryThickness.Text = ObjectColors.Instance.Ancillary.StrokeThickness.ToString();

            // Only five types have a width box, and Outline, Pipe and PointRadius have none.
            this.tbxDetectorWidth.Text = ObjectColors.Instance.Detector.Width.ToString();
            this.tbxCapillaryWidth.Text = ObjectColors.Instance.Capillary.Width.ToString();
            this.tbxHoleWidth.Text = ObjectColors.Instance.Hole.Width.ToString();
            this.tbxEndcapWidth.Text = ObjectColors.Instance.Endcap.Width.ToString();
            this.tbxAncillaryWidth.Text = ObjectColors.Instance.Ancillary.Width.ToString();

        }

        /// <summary>
        /// Pushes every control value into ObjectColors.Instance as new SolidColorBrush objects and
        /// parsed ints, then redraws the 2D view. It is the live-preview step shared by the
        /// thickness and width buttons and by OK. The brush assignments run in order, so if an
        /// int.Parse below throws, the color changes already made stay in the singleton. In that
        /// case the exception is swallowed and the redraw at the end is skipped.
        /// </summary>
        private void UpdateDrawing () {

            try {
                ObjectColors.Instance.Outline.DefaultColor = new System.Windows.Media.SolidColorBrush(this.comboOutline.SelectedColor);
                ObjectColors.Instance.Detector.DefaultColor = new System.Windows.Media.SolidColorBrush(this.comboDetector.SelectedColor);
                ObjectColors.Instance.Pipe.DefaultColor = new System.Windows.Media.SolidColorBrush(this.comboPipe.SelectedColor);
                ObjectColors.Instance.Hole.DefaultColor = new System.Windows.Media.SolidColorBrush(this.comboHole.SelectedColor);
                ObjectColors.Instance.Capillary.DefaultColor = new System.Windows.Media.SolidColorBrush(this.comboCapillary.SelectedColor);
                ObjectColors.Instance.Endcap.DefaultColor = new System.Windows.Media.SolidColorBrush(this.comboEndcap.SelectedColor);
                ObjectColors.Instance.PointRadius.DefaultColor = new System.Windows.Media.SolidColorBrush(this.comboPointRadius.SelectedColor);
                ObjectColors.Instance.Ancillary.DefaultColor = new System.Windows.Media.SolidColorBrush(this.comboAncillary.SelectedColor);

                ObjectColors.Instance.Outline.Highlighted = new System.Windows.Media.SolidColorBrush(this.comboHOutline.SelectedColor);
                ObjectColors.Instance.Detector.Highlighted = new System.Windows.Media.SolidColorBrush(this.comboHDetector.SelectedColor);
                ObjectColors.Instance.Pipe.Highlighted = new System.Windows.Media.SolidColorBrush(this.comboHPipe.SelectedColor);
                ObjectColors.Instance.Hole.Highlighted = new System.Windows.Media.SolidColorBrush(this.comboHHole.SelectedColor);
                ObjectColors.Instance.Capillary.Highlighted = new System.Windows.Media.SolidColorBrush(this.comboHCapillary.SelectedColor);
                ObjectColors.Instance.Endcap.Highlighted = new System.Windows.Media.SolidColorBrush(this.comboHEndcap.SelectedColor);
                ObjectColors.Instance.PointRadius.Highlighted = new System.Windows.Media.SolidColorBrush(this.comboHPointRadius.SelectedColor);
                ObjectColors.Instance.Ancillary.Highlighted = new System.Windows.Media.SolidColorBrush(this.comboHAncillary.SelectedColor);

                ObjectColors.Instance.Detector.DefaultBrush = new System.Windows.Media.SolidColorBrush(this.comboFDetector.SelectedColor);
                ObjectColors.Instance.Hole.DefaultBrush = new System.Windows.Media.SolidColorBrush(this.comboFHole.SelectedColor);
                ObjectColors.Instance.Endcap.DefaultBrush = new System.Windows.Media.SolidColorBrush(this.comboFEndcap.SelectedColor);
                ObjectColors.Instance.PointRadius.DefaultBrush = new System.Windows.Media.SolidColorBrush(this.comboFPointRadius.SelectedColor);
                ObjectColors.Instance.Ancillary.DefaultBrush = new System.Windows.Media.SolidColorBrush(this.comboFAncillary.SelectedColor);

                ObjectColors.Instance.Detector.HighlightedBrush = new System.Windows.Media.SolidColorBrush(this.comboHFDetector.SelectedColor);
                ObjectColors.Instance.Hole.HighlightedBrush = new System.Windows.Media.SolidColorBrush(this.comboHFHole.SelectedColor);
                ObjectColors.Instance.Endcap.HighlightedBrush = new System.Windows.Media.SolidColorBrush(this.comboHFEndcap.SelectedColor);
                ObjectColors.Instance.PointRadius.HighlightedBrush = new System.Windows.Media.SolidColorBrush(this.comboHFPointRadius.SelectedColor);
                ObjectColors.Instance.Ancillary.HighlightedBrush = new System.Windows.Media.SolidColorBrush(this.comboHFAncillary.SelectedColor);

                // Each thickness box must hold text that int.Parse accepts. Otherwise the
                // exception ends the whole update at that box.
                ObjectColors.Instance.Outline.StrokeThickness = int.Parse(this.tbxOutlineThickness.Text);
                ObjectColors.Instance.Detector.StrokeThickness = int.Parse(this.tbxDetectorThickness.Text);
                ObjectColors.Instance.Pipe.StrokeThickness = int.Parse(this.tbxPipeThickness.Text);
                ObjectColors.Instance.Hole.StrokeThickness = int.Parse(this.tbxHoleThickness.Text);
                ObjectColors.Instance.Capillary.StrokeThickness = int.Parse(this.tbxCapillaryThickness.Text);
                ObjectColors.Instance.Endcap.StrokeThickness = int.Parse(this.tbxEndcapThickness.Text);
                ObjectColors.Instance.PointRadius.StrokeThickness = int.Parse(this.tbxPointRadiusThickness.Text);
                ObjectColors.Instance.Ancillary.StrokeThickness = int.Parse(this.tbxAncillaryThickness.Text);

                ObjectColors.Instance.Detector.Width  = int.Parse(this.tbxDetectorWidth.Text);
                ObjectColors.Instance.Hole.Width  = int.Parse(this.tbxHoleWidth.Text);
                ObjectColors.Instance.Capillary.Width  = int.Parse(this.tbxCapillaryWidth.Text);
                ObjectColors.Instance.Endcap.Width  = int.Parse(this.tbxEndcapWidth.Text);
                ObjectColors.Instance.Ancillary.Width  = int.Parse(this.tbxAncillaryWidth.Text);

                // This redraw passes false, as do the other redraw calls in this dialog.
                Pipecad.Singleton.RedrawAllObjects(false);
            } catch {; }
        }

        /// <summary>
        /// Returns the first thickness or width box whose text is not a whole number, or null.
        /// </summary>
        private TextBox FindInvalidNumberBox() {
            // The array order decides which bad box is reported first: thickness boxes are checked
            // before width boxes, and within each group the order shown here applies.
            TextBox[] boxes = new TextBox[] {
                this.tbxOutlineThickness, this.tbxDetectorThickness, this.tbxPipeThickness, this.tbxHoleThickness,
                this.tbxCapillaryThickness, this.tbxEndcapThickness, this.tbxPointRadiusThickness, this.tbxAncillaryThickness,
                this.tbxDetectorWidth, this.tbxHoleWidth, this.tbxCapillaryWidth, this.tbxEndcapWidth, this.tbxAncillaryWidth
            };
            foreach (TextBox box in boxes) {
                int value;
                // TryParse only checks that the text is an int, so any int passes, including 0,
                // negative values and values above the 1..10 range the buttons keep. Empty text or
                // text such as "2.5" fails, and that box is returned.
                if (!int.TryParse(box.Text, out value))
                    return box;
            }
            // A null result means every box parses and OK can proceed to store the values.
            return null;
        }

        /// <summary>
        /// Storing happens only after all thirteen numeric boxes parse. When one does not, that box
        /// is focused with its text selected and the dialog stays open with nothing written.
        /// </summary>
        protected override void btn_OK_Click(object sender, RoutedEventArgs e) {
            try {
                TextBox invalidBox = this.FindInvalidNumberBox();
                if (invalidBox != null) {
                    invalidBox.Focus();
                    invalidBox.SelectAll();
                    return;
                }

                // Outline and Pipe pass only three arguments, so their records get transparent
                // fills and a width of "0".
                this.SetColorToXML(XmlReader.InternalNode.OUTLINE, this.comboOutline.SelectedColor.ToString(), this.comboHOutline.SelectedColor.ToString(), this.tbxOutlineThickness.Text);
                
                this.SetColorToXML(XmlReader.InternalNode.DETECTOR, this.comboDetector.SelectedColor.ToString(), this.comboHDetector.SelectedColor.ToString(),
                    this.tbxDetectorThickness.Text, this.comboFDetector.SelectedColor.ToString(), this.comboHFDetector.SelectedColor.ToString(), this.tbxDetectorWidth.Text);

                this.SetColorToXML(XmlReader.InternalNode.PIPE, this.comboPipe.SelectedColor.ToString(), this.comboHPipe.SelectedColor.ToString(), this.tbxPipeThickness.Text);

                this.SetColorToXML(XmlReader.InternalNode.HOLE, this.comboHole.SelectedColor.ToString(), this.comboHHole.SelectedColor.ToString(),
                    this.tbxHoleThickness.Text, this.comboFHole.SelectedColor.ToString(), this.comboHFHole.SelectedColor.ToString(), this.tbxHoleWidth.Text);

                // Capillary has no fill combos, so transparent fills are passed explicitly to make
                // room for its width argument.
                this.SetColorToXML(XmlReader.InternalNode.CAPILLARY, this.comboCapillary.SelectedColor.ToString(), this.comboHCapillary.SelectedColor.ToString(),
                    this.tbxCapillaryThickness.Text, "#00FFFFFF", "#00FFFFFF", this.tbxCapillaryWidth.Text);

                this.SetColorToXML(XmlReader.InternalNode.ENDCAP, this.comboEndcap.SelectedColor.ToString(), this.comboHEndcap.SelectedColor.ToString(),
                    this.tbxEndcapThickness.Text, this.comboFEndcap.SelectedColor.ToString(), this.comboHFEndcap.SelectedColor.ToString(), this.tbxEndcapWidth.Text);

                // PointRadius has fill colors but no width box, so its record takes the default
                // width "0".
                this.SetColorToXML(XmlReader.InternalNode.POINTRADIUS, this.comboPointRadius.SelectedColor.ToString(), this.comboHPointRadius.SelectedColor.ToString(),
                    this.tbxPointRadiusThickness.Text, this.comboFPointRadius.SelectedColor.ToString(), this.comboHFPointRadius.SelectedColor.ToString());

                this.SetColorToXML(XmlReader.InternalNode.ANCILLARY, this.comboAncillary.SelectedColor.ToString(), this.comboHAncillary.SelectedColor.ToString(),
                    this.tbxAncillaryThickness.Text, this.comboFAncillary.SelectedColor.ToString(), this.comboHFAncillary.SelectedColor.ToString(), this.tbxAncillaryWidth.Text);

                // The XML entries are written before the in-memory values are applied, so the
                // FillDataFromXML reload during closing reads back what was just stored.
                this.UpdateDrawing();

                Pipecad.Singleton.RedrawAllObjects(false);

                // Besides the 2D redraw, the 3D view is refreshed so it picks up the new colors.
                Populate3D.Singleton.RefreshDrawing();

                // Close raises Window_Closing, which reloads ObjectColors from the stored data.
                this.Close();
            } catch {; }
        }

        /// <summary>
        /// Opens the help topic for this dialog through Translator.ShowHelp. Any exception from it
        /// is swallowed.
        /// </summary>
        protected override void btn_Help_Click (object sender, RoutedEventArgs e) {
            try {
                Translator.ShowHelp("/Topics_CSH/Colours.htm");
                // Marking the event handled stops the click from routing further up the element
                // tree, and the null check lets this handler be called directly with no event
                // args.
                if (e != null)
                    e.Handled = true;
            } catch {; }
        }

        /// <summary>
        /// This runs on every close, including OK, Cancel and the window's close box. Preview
        /// changes that OK did not store are replaced by the reloaded values, and then the base
        /// closing logic runs.
        /// </summary>
        protected override void Window_Closing(object sender, System.EventArgs e) {
            try {
                // After OK this reloads the values just written. After a cancel it discards
                // whatever UpdateDrawing previewed.
                ObjectColors.Instance.FillDataFromXML();
                Pipecad.Singleton.RedrawAllObjects(false);
                // If the reload or redraw throws, the catch swallows the exception and
                // base.Window_Closing is never reached.
                base.Window_Closing(sender, e);
            } catch {; }
        }

        /// <summary>
        /// Each up/down pair below follows one pattern: parse the box, step by one within 1..10,
        /// write the text back and preview with UpdateDrawing. The text must parse as an int,
        /// because int.Parse throws before anything changes otherwise. Up only acts below 10, so
        /// "10" stays at 10, and a typed "12" also stays unchanged.
        /// </summary>
        private void btn_OutlineThicknessUp_Click(object sender, RoutedEventArgs e) {
            int num = int.Parse(this.tbxOutlineThickness.Text);
            if (num < 10) {
                num++;
                this.tbxOutlineThickness.Text = num.ToString();
                this.UpdateDrawing();
            }
        }
        
        /// <summary>
        /// Down only acts above 1, so "1" stays at 1, while a typed "12" drops to 11 and then keeps
        /// stepping down.
        /// </summary>
        private void btn_OutlineThicknessDown_Click(object sender, RoutedEventArgs e)
        {
            int num = int.Parse(this.tbxOutlineThickness.Text);
            if (num > 1) {
                num--;
                this.tbxOutlineThickness.Text = num.ToString();
                this.UpdateDrawing();
            }
        }

        /// <summary>
        /// This follows the same 10 ceiling for the detector stroke thickness. Nothing is redrawn
        /// when the value is already at the limit.
        /// </summary>
        private void btn_DetectorThicknessUp_Click(object sender, RoutedEventArgs e)
        {
            int num = int.Parse(this.tbxDetectorThickness.Text);
            if (num < 10) {
                num++;
                this.tbxDetectorThickness.Text = num.ToString();
                this.UpdateDrawing();
            }
        }

        /// <summary>
        /// Lowers the detector thickness by one and stops at 1.
        /// </summary>
        private void btn_DetectorThicknessDown_Click(object sender, RoutedEventArgs e)
        {
            int num = int.Parse(this.tbxDetectorThickness.Text);
            if (num > 1) {
                num--;
                this.tbxDetectorThickness.Text = num.ToString();
                this.UpdateDrawing();
            }
        }
        /// <summary>
        /// Width boxes use the same 1..10 range as the thickness boxes. Here a detector width of 9
        /// becomes 10, and the next click does nothing.
        /// </summary>
        private void btn_DetectorWidthUp_Click(object sender, RoutedEventArgs e)
        {
            int num = int.Parse(this.tbxDetectorWidth.Text);
            if (num < 10) {
                num++;
                this.tbxDetectorWidth.Text = num.ToString();
                this.UpdateDrawing();
            }
        }
        /// <summary>
        /// Lowers the detector width and stops at 1.
        /// </summary>
        private void btn_DetectorWidthDown_Click(object sender, RoutedEventArgs e)
        {
            int num = int.Parse(this.tbxDetectorWidth.Text);
            if (num > 1) {
                num--;
                this.tbxDetectorWidth.Text = num.ToString();
                this.UpdateDrawing();
            }
        }

        /// <summary>
        /// Raises the pipe thickness and stops at 10. This handler and its Down partner are the
        /// only numeric controls for pipes.
        /// </summary>
        private void btn_PipeThicknessUp_Click(object sender, RoutedEventArgs e)
        {
            int num = int.Parse(this.tbxPipeThickness.Text);
            if (num < 10) {
                num++;
                this.tbxPipeThickness.Text = num.ToString();
                this.UpdateDrawing();
            }
        }

        /// <summary>
        /// Lowers the pipe thickness and stops at 1.
        /// </summary>
        private void btn_PipeThicknessDown_Click(object sender, RoutedEventArgs e)
        {
            int num = int.Parse(this.tbxPipeThickness.Text);
            if (num > 1) {
                num--;
                this.tbxPipeThickness.Text = num.ToString();
                this.UpdateDrawing();
            }
        }

       

        /// <summary>
        /// Lowers the hole width and stops at 1. This handler reads and writes only tbxHoleWidth.
        /// </summary>
        private void btn_HoleWidthDown_Click(object sender, RoutedEventArgs e)
        {
            int num = int.Parse(this.tbxHoleWidth.Text);
            if (num > 1) {
                num--;
                this.tbxHoleWidth.Text = num.ToString();
                this.UpdateDrawing();
            }
        }

        /// <summary>
        /// Raises the hole width and stops at 10.
        /// </summary>
        private void btn_HoleWidthUp_Click(object sender, RoutedEventArgs e)
        {
            int num = int.Parse(this.tbxHoleWidth.Text);
            if (num < 10) {
                num++;
                this.tbxHoleWidth.Text = num.ToString();
                this.UpdateDrawing();
            }
        }

        /// <summary>
        /// Lowers the hole stroke thickness and stops at 1.
        /// </summary>
        private void btn_HoleThicknessDown_Click(object sender, RoutedEventArgs e)
        {
            int num = int.Parse(this.tbxHoleThickness.Text);
            if (num > 1) {
                num--;
                this.tbxHoleThickness.Text = num.ToString();
                this.UpdateDrawing();
            }
        }

        /// <summary>
        /// Raises the hole stroke thickness and stops at 10.
        /// </summary>
        private void btn_HoleThicknessUp_Click(object sender, RoutedEventArgs e)
        {
            int num = int.Parse(this.tbxHoleThickness.Text);
            if (num < 10) {
                num++;
                this.tbxHoleThickness.Text = num.ToString();
                this.UpdateDrawing();
            }
        }

        /// <summary>
        /// Lowers the capillary thickness and stops at 1.
        /// </summary>
        private void btn_CapillaryThicknessDown_Click(object sender, RoutedEventArgs e)
        {
            int num = int.Parse(this.tbxCapillaryThickness.Text);
            if (num > 1) {
                num--;
                this.tbxCapillaryThickness.Text = num.ToString();
                this.UpdateDrawing();
            }
        }

        /// <summary>
        /// Raises the capillary thickness and stops at 10.
        /// </summary>
        private void btn_CapillaryThicknessUp_Click(object sender, RoutedEventArgs e)
        {
            int num = int.Parse(this.tbxCapillaryThickness.Text);
            if (num < 10) {
                num++;
                this.tbxCapillaryThickness.Text = num.ToString();
                this.UpdateDrawing();
            }
        }

        /// <summary>
        /// Lowers the endcap width and stops at 1.
        /// </summary>
        private void btn_EndcapWidthDown_Click(object sender, RoutedEventArgs e)
        {
            int num = int.Parse(this.tbxEndcapWidth.Text);
            if (num > 1) {
                num--;
                this.tbxEndcapWidth.Text = num.ToString();
                this.UpdateDrawing();
            }
        }

        /// <summary>
        /// Raises the endcap width and stops at 10.
        /// </summary>
        private void btn_EndcapWidthUp_Click(object sender, RoutedEventArgs e)
        {
            int num = int.Parse(this.tbxEndcapWidth.Text);
            if (num < 10) {
                num++;
                this.tbxEndcapWidth.Text = num.ToString();
                this.UpdateDrawing();
            }
        }

        /// <summary>
        /// Lowers the endcap thickness and stops at 1.
        /// </summary>
        private void btn_EndcapThicknessDown_Click(object sender, RoutedEventArgs e)
        {
            int num = int.Parse(this.tbxEndcapThickness.Text);
            if (num > 1) {
                num--;
                this.tbxEndcapThickness.Text = num.ToString();
                this.UpdateDrawing();
            }
        }

        /// <summary>
        /// Raises the endcap thickness and stops at 10.
        /// </summary>
        private void btn_EndcapThicknessUp_Click(object sender, RoutedEventArgs e)
        {
            int num = int.Parse(this.tbxEndcapThickness.Text);
            if (num < 10) {
                num++;
                this.tbxEndcapThickness.Text = num.ToString();
                this.UpdateDrawing();
            }
        }

        /// <summary>
        /// Lowers the point-radius thickness and stops at 1. Point radius has no width buttons
        /// because it has no width box.
        /// </summary>
        private void btn_PointRadiusThicknessDown_Click(object sender, RoutedEventArgs e)
        {
            int num = int.Parse(this.tbxPointRadiusThickness.Text);
            if (num > 1) {
                num--;
                this.tbxPointRadiusThickness.Text = num.ToString();
                this.UpdateDrawing();
            }
        }

        /// <summary>
        /// Raises the point-radius thickness and stops at 10.
        /// </summary>
        private void btn_PointRadiusThicknessUp_Click(object sender, RoutedEventArgs e)
        {
            int num = int.Parse(this.tbxPointRadiusThickness.Text);
            if (num < 10) {
                num++;
                this.tbxPointRadiusThickness.Text = num.ToString();
                this.UpdateDrawing();
            }
        }

        /// <summary>
        /// Raises the capillary width and stops at 10. This value is stored in the capillary record
        /// even though capillary has no fill colors.
        /// </summary>
        private void btn_CapillaryWidthUp_Click(object sender, RoutedEventArgs e)
        {
            int num = int.Parse(this.tbxCapillaryWidth.Text);
            if (num < 10) {
                num++;
                this.tbxCapillaryWidth.Text = num.ToString();
                this.UpdateDrawing();
            }
        }

        /// <summary>
        /// Lowers the capillary width and stops at 1.
        /// </summary>
        private void btn_CapillaryWidthDown_Click(object sender, RoutedEventArgs e)
        {
            int num = int.Parse(this.tbxCapillaryWidth.Text);
            if (num > 1) {
                num--;
                this.tbxCapillaryWidth.Text = num.ToString();
                this.UpdateDrawing();
            }
        }

        /// <summary>
        /// Raises the ancillary thickness and stops at 10.
        /// </summary>
        private void btn_AncillaryThicknessUp_Click(object sender, RoutedEventArgs e)
        {
            int num = int.Parse(this.tbxAncillaryThickness.Text);
            if (num < 10) {
                num++;
                this.tbxAncillaryThickness.Text = num.ToString();
                this.UpdateDrawing();
            }
        }

        /// <summary>
        /// Lowers the ancillary thickness and stops at 1.
        /// </summary>
        private void btn_AncillaryThicknessDown_Click(object sender, RoutedEventArgs e)
        {
            int num = int.Parse(this.tbxAncillaryThickness.Text);
            if (num > 1) {
                num--;
                this.tbxAncillaryThickness.Text = num.ToString();
                this.UpdateDrawing();
            }
        }

        /// <summary>
        /// Raises the ancillary width and stops at 10.
        /// </summary>
        private void btn_AncillaryWidthUp_Click(object sender, RoutedEventArgs e)
        {
            int num = int.Parse(this.tbxAncillaryWidth.Text);
            if (num < 10) {
                num++;
                this.tbxAncillaryWidth.Text = num.ToString();
                this.UpdateDrawing();
            }
        }

        /// <summary>
        /// Lowers the ancillary width and stops at 1.
        /// </summary>
        private void btn_AncillaryWidthDown_Click(object sender, RoutedEventArgs e)
        {
            int num = int.Parse(this.tbxAncillaryWidth.Text);
            if (num > 1) {
                num--;
                this.tbxAncillaryWidth.Text = num.ToString();
                this.UpdateDrawing();
            }
        }

        /// <summary>
        /// Restores factory values in the singleton and shows them in the controls. This handler
        /// neither redraws nor writes XML. Only OK stores the reset values, and closing without OK
        /// reloads the stored ones.
        /// </summary>
        private void btn_Reset_Click(object sender, RoutedEventArgs e)
        {
            ObjectColors.Instance.DefaultColors();
            // RefreshData must follow DefaultColors so the controls show the reset values. OK or a
            // later up/down click then applies them from the controls.
            this.RefreshData();
        }

        /// <summary>
        /// Each text comes from Translator by key, and the English literal is the fallback.
        /// </summary>
        protected override void UpdateStrings() {
            this.Title = Translator.GetString("COLORS_TITLE", "Colors");


            this.lblDefault.Text = Translator.GetString("COLORS_DEFAULT", "Default color");
            this.lblFillColor.Text = Translator.GetString("COLORS_FILL", "Fill color");
            this.lblHighlight.Text = Translator.GetString("COLORS_HIGHLIGHT", "Highlighted color");
            this.lblHighlightFill.Text = Translator.GetString("COLORS_HIGHLIGHTFILL", "Highlighted fill");
            this.lblStrokeThickness.Text = Translator.GetString("COLORS_STROKETHICKNESS", "Stroke thickness");
            this.lblObjectWidth.Text = Translator.GetString("COLORS_OBJECTWIDTH", "Object width");

            // Row labels are Label controls set through Content, while the column headers above
            // use Text. A colon is appended to each translated row name.
            this.lblDetector.Content = Translator.GetString("MENUITEM_DETECTOR", "Detector") + ":";
            this.lblOutline.Content = Translator.GetString("MENUITEM_OUTLINE", "Outline") + ":";
            this.lblPipe.Content = Translator.GetString("MENUITEM_PIPE", "Pipe") + ":";
            this.lblHole.Content = Translator.GetString("MENUITEM_HOLE", "Hole") + ":";
            this.lblCapillary.Content = Translator.GetString("MENUITEM_CAPILLARY", "Capillary") + ":";
            this.lblEndcap.Content = Translator.GetString("MENUITEM_ENDCAP", "Endcap") + ":";
            this.lblPointRadius.Content = Translator.GetString("MENUITEM_POINTRADIUS", "Sampling point radius") + ":";
            this.lblAncillary.Content = Translator.GetString("MENUITEM_ANCILLARY", "Ancillary") + ":";

            // The Reset button is captioned with the COMMON_FACTORY string.
            this.btn_OK.Content = Translator.GetString("COMMON_OK", "OK");
            this.btn_Cancel.Content = Translator.GetString("COMMON_CANCEL", "Cancel");
            this.btn_Help.Content = Translator.GetString("COMMON_HELP", "Help");
            this.btn_Reset.Content = Translator.GetString("COMMON_FACTORY", "Factory");
        }
    }
}
#pragma warning restore 1591
