/*
 * Shows a detector histogram for one device address, prints it scaled to the page and copies it to
 * the clipboard as an image. The constructor takes the shared HistogramViewModel from the locator,
 * initializes it, sets the address and language flag, and binds the window to it. The view model
 * opens and closes the timer window through ExecuteWindowAction, which keeps the current
 * TimerWindow so it can be closed later. Closing disposes the view model, clears the locator's
 * HistogramWin and asks the main view model to refresh its view.
 */
using Microsoft.Win32;
using RemoteSW.HelpSystem;
using RemoteSW.Languages;
using RemoteSW.ViewModels;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using RemoteSW.Views.Dialogs;
using System.Printing;

namespace RemoteSW.Views
{
    /// <summary>
    /// Interaction logic for HistogramWindow.xaml
    /// </summary>
    public partial class HistogramWindow : BaseWindow
    {
        #region Public attributes
        /// <summary>
        /// Histogram's window for stablish Timer's parameters.
        /// </summary>
        public TimerWindow TimerWin { get; set; }
        #endregion

        #region Public Methods
        #region Histogram Window Constructor
        /// <summary>
        /// Operation Initialize a new instance of the class HistogramWindow.
        /// </summary>
        public HistogramWindow(ViewModelLocator locator, byte deviceAddress, ITranslator translator)
            : base(translator)
        {
            _locator = locator;
            _viewModel = locator.HistogramViewModel;
            _viewModel.Initialize();

            ((HistogramViewModel)_viewModel).CurrentDeviceAddress = deviceAddress;

            // ReadLanguageFromSettings is called on the locator's HistogramViewModel, the same
            // instance as _viewModel. If it throws, IsUSLanguage keeps the value it already had
            // and the window still opens.
            try
            {
                ((HistogramViewModel)_viewModel).IsUSLanguage = locator.HistogramViewModel.ReadLanguageFromSettings();
            }
            catch (Exception)
            {
            }

            InitializeComponent();
            // Bindings in the window read the histogram view model through this DataContext.
            this.DataContext = _viewModel;
            Loaded += (sender, e) => _viewModel.LoadedCommand.Execute();
        }
        #endregion
        #endregion

        #region MENU EVENTS
        #region MenuItem_Print_Click(object sender, RoutedEventArgs e)
        #region Private Methods
        private void MenuItem_Print_Click(object sender, RoutedEventArgs e)
        {
            // Any exception during printing is caught and its message is shown to the user.
            try
            {
                PrintDialog printDialog = new PrintDialog();
                if (printDialog.ShowDialog() == true)
                {
                    System.Printing.PrintCapabilities capabilities = printDialog.PrintQueue.GetPrintCapabilities(printDialog.PrintTicket);
                    // Get the size for printing that will fit on a page.
                    double scale = Math.Min(capabilities.PageImageableArea.ExtentWidth - 100, this.ActualWidth);
                    double scale_y = Math.Min(capabilities.PageImageableArea.ExtentHeight - 100, this.ActualHeight);
                    Size sizePage = new Size(scale, scale_y);

                    // The whole window, not only the graph grid, is rendered to a bitmap at 96
                    // dpi, at its actual size truncated to whole pixels.
                    System.Windows.Media.Imaging.RenderTargetBitmap bmp = new RenderTargetBitmap((int)this.ActualWidth, (int)this.ActualHeight, 96, 96, PixelFormats.Pbgra32);
                    bmp.Render(this);

                    DrawingVisual dv = new DrawingVisual();
                    DrawingContext dc = dv.RenderOpen();
                    // The bitmap is drawn into a rectangle of sizePage placed at 85, 100, so it is
                    // scaled to that size and offset from the page's top left corner.
                    System.Windows.Rect rect = new System.Windows.Rect(sizePage);
                    rect.Location = new Point(85, 100);
                    dc.DrawImage(bmp, rect);
                    dc.Close();

                    // Print the document.
                    printDialog.PrintVisual(dv, _translator["COMMON_HIST_TITLE"]);
                }
            }
            catch (Exception ex)
            {
                ShowMessageError(this, new ErrorMessageEventArgs(ex.Message));
            }
        }
        #endregion
        #endregion

        #region MenuItem_Copy_Click(object sender, RoutedEventArgs e)
        #region Private Methods
        private void MenuItem_Copy_Click(object sender, RoutedEventArgs e)
        {
            // Unlike printing, only mainGrid is rendered, at its actual size truncated to whole
            // pixels and 96 dpi. The result is placed on the clipboard as an image.
            RenderTargetBitmap bm = new RenderTargetBitmap((int)mainGrid.ActualWidth, (int)mainGrid.ActualHeight, 96, 96, PixelFormats.Pbgra32);

            bm.Render(mainGrid);

            Clipboard.SetImage(bm);
        }
        #endregion
        #endregion

        #region Window_Closing(object sender, EventArgs e)
        #region Protected Methods
        /// <summary>
        /// Disposes the histogram view model before the base closing logic runs.
        /// </summary>
        protected override void Window_Closing(object sender, EventArgs e)
        {
            (_viewModel as HistogramViewModel).OnDispose();

            base.Window_Closing(sender, e);
        }
        #endregion
        #endregion

        #region BaseWindow_Closing(object sender, CancelEventArgs e)
        #region Private Methods
        private void BaseWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Clears the locator's HistogramWin reference and, when a main view model exists,
            // updates its view. A null MainViewModel skips the update.
            _locator.HistogramWin = null;
            if (_locator.MainViewModel != null)
            {
                _locator.MainViewModel.UpdateView();
            }
        }
        #endregion
        #endregion

        #region MenuItem_Help_Click(object sender, RoutedEventArgs e)
        #region Private Methods
        private void MenuItem_Help_Click(object sender, RoutedEventArgs e)
        {
            HelpSystemManager.ShowHelpContent(HelpSystemManager.HelpContentTopic.Histogram);
        }
        #endregion
        #endregion
        #endregion

        #region ExecuteAction(object sender, WindowActionEventArgs e)
        #region Public Methods
        /// <summary>
        /// Operation to execute an action of a specific window.
        /// </summary>
        public override void ExecuteWindowAction(object sender, WindowActionEventArgs e)
        {
            Window win = null;
            switch (e.Action)
            {
                case WindowAction.Open:
                    switch (e.WindowType)
                    {
                        // A new TimerWindow is made on every Open request, even when one is
                        // already shown, so the window and the view model it shares stay matched.
                        // The property then points at the new window.
                        case RemoteWindowType.Timer:
                            // Instance a window even when it is already opened, because we need Viewmodel and Window are correlative.
                            if (TimerWin != null)
                                TimerWin = null;

                            win = new TimerWindow((HistogramViewModel)_viewModel, _translator);
                            TimerWin = win as TimerWindow;
                            break;
                    }

                    // The new window is owned by this one and centered on it. DialogMode picks a
                    // modal or a modeless show.
                    win.Owner = this;
                    win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    if (e.DialogMode)
                    {
                        win.ShowDialog();
                    }
                    else
                    {
                        win.Show();
                    }
                    break;
                case WindowAction.Close:
                    switch (e.WindowType)
                    {

                        // Histogram and every type not listed here dispose the view model and
                        // close this window.
                        case RemoteWindowType.Histogram:
                        default:
                            (_viewModel as HistogramViewModel).OnDispose();
                            Close();
                            break;
                        case RemoteWindowType.Timer:
                            // The timer window is closed only when one is stored, but the
                            // reference is cleared in both cases.
                            if (TimerWin != null)
                                TimerWin.Close();
                            TimerWin = null;
                            break;
                    }
                    break;
            }
        }
        #endregion
        #endregion
    }
}
