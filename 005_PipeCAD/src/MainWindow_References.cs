/*
 * Draws a distance reference on the snap grid: a line parallel to the segment between two
 * coordinates, shifted 15 pixels towards the top of the screen, plus a label giving the distance.
 * The line and label are the window's shared ReferenceLine and ReferenceText, which are added to
 * or removed from grid_SnapGrid's children on each call and reused rather than recreated. The file
 * also declares the close-reason and object-type enums used by the rest of the window.
 */
namespace PipeCAD {
    using System.Windows.Controls.Ribbon;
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
    using Xceed.Wpf.AvalonDock.Layout;
    
    
    
    /// <summary>
    /// MainWindow
    /// </summary>
    public partial class MainWindow : System.Windows.Controls.Ribbon.RibbonWindow {
        
        /// <summary>
        /// Shows or hides the distance reference line and its length label between two positions.
        /// </summary>
        public void DisplayReferences(PipeCAD.Misc.Coordinate startPosition, PipeCAD.Misc.Coordinate endPosition, bool lineDisplay = true, bool shouldDisplay = true) {
            // Any exception below is caught and ignored, so the line and label may keep whatever
            // state they had before the call.
            try {
                // Hiding removes both elements, each only when it is currently a child of the
                // grid.
                if (!shouldDisplay) {
                    if (this.grid_SnapGrid.Children.Contains(this.ReferenceLine)) {
                        this.grid_SnapGrid.Children.Remove(this.ReferenceLine);
                    }
                    if (this.grid_SnapGrid.Children.Contains(this.ReferenceText)) {
                        this.grid_SnapGrid.Children.Remove(this.ReferenceText);
                    }
                    return;
                }
                
                // With lineDisplay false the label is still shown; only the line is taken off the
                // grid.
                if (lineDisplay && !this.grid_SnapGrid.Children.Contains(this.ReferenceLine)) {
                    this.grid_SnapGrid.Children.Add(this.ReferenceLine);
                } else if (!lineDisplay && this.grid_SnapGrid.Children.Contains(this.ReferenceLine)) {
                    this.grid_SnapGrid.Children.Remove(this.ReferenceLine);
                }
                if (!this.grid_SnapGrid.Children.Contains(this.ReferenceText)) {
                    this.grid_SnapGrid.Children.Add(this.ReferenceText);
                }
                
                // Both ends are converted to screen points through the snap grid, so span is a
                // screen-space vector in pixels.
                System.Windows.Point startPoint = PipeCAD.Drawings.Snapgrid.Singleton.GetMouseFromCoordinate(startPosition);
                System.Windows.Vector span = PipeCAD.Drawings.Snapgrid.Singleton.GetMouseFromCoordinate(endPosition) - startPoint;
                // A zero-length span cannot be normalised, so the method returns with the elements
                // added but still at their previous positions.
                if (span.Length == 0d) {
                    return;
                }
                
                // Offset the line perpendicular to the span, always towards the top of the screen.
                System.Windows.Vector offset = new System.Windows.Vector(span.Y, -span.X);
                // (span.Y, -span.X) is the span turned by a right angle. For span (100, 0) it is
                // (0, -100), normalised to (0, -1); for span (-100, 0) it is (0, 100), which is
                // flipped to (0, -1). Screen Y grows downwards, so a negative Y points up. A
                // vertical span (0, 50) gives (50, 0), which has Y = 0 and is not flipped, so the
                // line moves right.
                offset.Normalize();
                if (offset.Y > 0d) {
                    offset = -offset;
                }
                
                // The start is pushed 15 pixels along the offset, and the end adds the unchanged
                // span, so the line stays parallel to and as long as the original segment.
                System.Windows.Point lineStart = startPoint + offset * 15d;
                System.Windows.Point lineEnd = lineStart + span;
                this.ReferenceLine.X1 = lineStart.X;
                this.ReferenceLine.Y1 = lineStart.Y;
                this.ReferenceLine.X2 = lineEnd.X;
                this.ReferenceLine.Y2 = lineEnd.Y;
                
                // The coordinate distance is divided by 10000, formatted with two decimals, and
                // followed by the string looked up under COMMON_METRES, with "m" as the fallback.
                double metres = startPosition.GetDistance(endPosition) / 10000d;
                this.ReferenceText.Content = metres.ToString("0.00") + " " + PipeCAD.Languages.Translator.GetString("COMMON_METRES", "m");
                
                // Midpoint of the offset line, used to anchor the label.
                double middleX = this.ReferenceLine.X1 + (this.ReferenceLine.X2 - this.ReferenceLine.X1) / 2d;
                double middleY = this.ReferenceLine.Y1 + (this.ReferenceLine.Y2 - this.ReferenceLine.Y1) / 2d;
                // The label goes 22 pixels above the midpoint when the offset points up, and 22
                // pixels below it otherwise, which includes the vertical case where offset.Y is 0.
                double textTop = offset.Y < 0d ? middleY - 22d : middleY + 22d;
                this.ReferenceText.Margin = new System.Windows.Thickness(middleX, textTop, 0d, 0d);
            }
            catch {
            }
        }
        
        /// <summary>
        /// Window_Closing skips the save prompt when the reason is EndTask.
        /// </summary>
        public enum CloseReason : int {
            EndTask = 0,
            Logoff = 1,
            User = 2,
        }
        
        /// <summary>
        /// END_OF_TYPES is the initial value of IsSelectedType, before any drawing tool is chosen.
        /// </summary>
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
