/*
 * Lays out an off-screen page of results, a StackPanel inside a Canvas, and hands the canvas and
 * its bounds to PrinterWindow. The page is never shown in a window, so it is measured and arranged
 * by hand before printing. Tables become Grids of TextBlocks, and the layout canvas is copied into
 * a bitmap at its current size.
 */
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using PipeCAD.Dialogs;

namespace PipeCAD.Misc
{
    /// <summary>
    /// Prints the contents of a results window: the page is laid out on a canvas and handed to the
    /// print preview (PrinterWindow), which asks for the printer and prints it.
    /// </summary>
    public class Printer
    {
        private const double PAGE_WIDTH = 720;   // 7.5 inches at 96 dpi
        private const double MARGIN = 6;

        /// <summary>
        /// Prints a title, then the project properties (two columns, no headers) if given, the results
        /// table with its column names, the text under the table and the layout drawing if given.
        /// </summary>
        public void PrintResults(DataTable dataTable, string text, string title, DataTable propertiesTable, Canvas layout)
        {
            StackPanel page = new StackPanel { Width = PAGE_WIDTH, Background = Brushes.White };
            page.Children.Add(new TextBlock
            {
                Text = title,
                FontSize = 18,
                FontWeight = FontWeights.Bold,
                Margin = new Thickness(MARGIN),
                TextWrapping = TextWrapping.Wrap
            });
            if (propertiesTable != null)
            {
                page.Children.Add(CreateTable(propertiesTable, false));
            }
            if (dataTable != null)
            {
                page.Children.Add(CreateTable(dataTable, true));
            }
            if (!string.IsNullOrEmpty(text))
            {
                page.Children.Add(new TextBlock { Text = text, Margin = new Thickness(MARGIN), TextWrapping = TextWrapping.Wrap });
            }
            // The bitmap is sized from ActualWidth and ActualHeight, which stay at 0 for a canvas
            // that has not been laid out, so such a canvas is skipped.
            if (layout != null && layout.ActualWidth > 0 && layout.ActualHeight > 0)
            {
                page.Children.Add(new Image
                {
                    Source = Render(layout),
                    MaxWidth = PAGE_WIDTH - 2 * MARGIN,
                    Stretch = Stretch.Uniform,
                    Margin = new Thickness(MARGIN)
                });
            }

            Canvas canvas = new Canvas { Background = Brushes.White };
            canvas.Children.Add(page);
            // The width is fixed so the text wraps, and the height is unbounded so the page takes
            // its natural height.
            page.Measure(new Size(PAGE_WIDTH, double.PositiveInfinity));
            canvas.Width = page.DesiredSize.Width;
            canvas.Height = page.DesiredSize.Height;
            // Measure and Arrange are needed because the canvas is not in any visual tree; without
            // them it would have no size and nothing would be drawn.
            canvas.Measure(new Size(canvas.Width, canvas.Height));
            canvas.Arrange(new Rect(0, 0, canvas.Width, canvas.Height));

            // The bounds passed are the whole page, from 0 to its width and from 0 to its height.
            PrinterWindow window = new PrinterWindow(canvas, 0, canvas.Width, 0, canvas.Height);
            // The dialog opens only if the window has not already been marked as closing by its
            // constructor.
            if (!window.isClosing)
            {
                window.ShowDialog();
            }
        }

        private static Grid CreateTable(DataTable table, bool withHeaders)
        {
            Grid grid = new Grid { Margin = new Thickness(MARGIN), ShowGridLines = true, HorizontalAlignment = HorizontalAlignment.Left };
            for (int column = 0; column < table.Columns.Count; column++)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                if (withHeaders)
                {
                    AddCell(grid, 0, column, table.Columns[column].Caption, true);
                }
            }

            int firstRow = withHeaders ? 1 : 0;
            // With headers there is one more row than there are data rows, since row 0 holds the
            // captions.
            for (int row = 0; row < table.Rows.Count + firstRow; row++)
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            for (int row = 0; row < table.Rows.Count; row++)
            {
                for (int column = 0; column < table.Columns.Count; column++)
                {
                    // Cells are converted with ToString, so a DBNull value prints as an empty
                    // cell.
                    AddCell(grid, row + firstRow, column, table.Rows[row][column].ToString(), false);
                }
            }
            return grid;
        }

        private static void AddCell(Grid grid, int row, int column, string text, bool bold)
        {
            TextBlock cell = new TextBlock
            {
                Text = text,
                Margin = new Thickness(4, 1, 4, 1),
                FontWeight = bold ? FontWeights.Bold : FontWeights.Normal
            };
            Grid.SetRow(cell, row);
            Grid.SetColumn(cell, column);
            grid.Children.Add(cell);
        }

        /// <summary>
        /// A picture of the layout drawing as it is shown
        /// </summary>
        private static BitmapSource Render(Canvas layout)
        {
            // At 96 dpi, one pixel equals one device-independent unit; casting to int drops any
            // fractional size.
            RenderTargetBitmap bitmap = new RenderTargetBitmap((int)layout.ActualWidth, (int)layout.ActualHeight, 96, 96, PixelFormats.Pbgra32);
            DrawingVisual drawing = new DrawingVisual();
            using (DrawingContext context = drawing.RenderOpen())
            {
                // Painting through a VisualBrush into a rectangle at the origin draws the canvas
                // at the bitmap's top left, whatever its position in its parent.
                context.DrawRectangle(new VisualBrush(layout), null, new Rect(0, 0, layout.ActualWidth, layout.ActualHeight));
            }
            bitmap.Render(drawing);
            return bitmap;
        }
    }
}
