/*
 * Abstract base for dialog windows that are fixed-size and centred on, and owned by, the
 * application's main window. When a subclass has set _viewModel before Loaded, Window_Loaded
 * subscribes to its WindowActionRequested and Error events. Through these the view model can close
 * the window or raise error and warning boxes, and Window_Closing undoes that wiring. A static
 * RecentFilesRequest event lets any window ask for a file to be opened.
 */
using System;

using System.Windows;
using RemoteSW.ViewModels;
using System.Windows.Interop;
using System.Windows.Input;
using System.Windows.Controls;
using RemoteSW.Languages;


namespace RemoteSW.Views
{
    public abstract class BaseWindow : Window
    {
        protected BaseViewModel _viewModel;
        protected ViewModelLocator _locator;
        protected ITranslator _translator;

        /// <summary>
        /// Chains to the translator constructor, so window setup runs before the locator is stored.
        /// </summary>
        public BaseWindow(ViewModelLocator locator, ITranslator translator) :
            this(translator)
        {
            _locator = locator;
        }

        public BaseWindow(ITranslator translator)
        {
            try
            {
                ResizeMode = System.Windows.ResizeMode.NoResize;
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                // Owning by the main window gives CenterOwner its reference point.
                Window mainWindow = System.Windows.Application.Current.MainWindow;
                if ( mainWindow != null && mainWindow != this && new WindowInteropHelper( mainWindow ).Handle != IntPtr.Zero )
                    Owner = mainWindow;
                Loaded += Window_Loaded;
                Closing += Window_Closing;
                PreviewKeyDown += Window_PreviewKeyDown;
                _translator = translator;
            }
            catch ( Exception e )
            {
            }
        }

        /// <summary>
        /// Raised when the window request for open a file
        /// </summary>
        public static event EventHandler<RecentFilesEventArgs> RecentFilesRequest;

        // Define the protected method to invoke the event
        protected void OnRecentFilesRequest(RecentFilesEventArgs args)
        {
            // The event is static, so one subscriber hears from every window; the sender tells
            // which window raised it.
            if (RecentFilesRequest != null)
                RecentFilesRequest(this, args);
        }

        protected virtual void Window_Closing(object sender, EventArgs e )
        {
            try
            {
                Owner = null;
            }
            catch(InvalidOperationException o)
            {

            }

            // Dropping these handlers and the view-model subscriptions stops the view model from
            // keeping the closed window reachable.
            Loaded -= Window_Loaded;
            Closing -= Window_Closing;
            PreviewKeyDown -= Window_PreviewKeyDown;

            if ( _viewModel != null )
            {
                _viewModel.WindowActionRequested -= ExecuteWindowAction;
                _viewModel.Error -= ShowMessageError;
            }
        }

        protected virtual void Window_Loaded( object sender, RoutedEventArgs e )
        {
            if ( _viewModel != null )
            {
                // Removing before adding keeps a single subscription if Loaded fires more than
                // once.
                _viewModel.WindowActionRequested -= ExecuteWindowAction;
                _viewModel.Error -= ShowMessageError;
                _viewModel.WindowActionRequested += ExecuteWindowAction;
                _viewModel.Error += ShowMessageError;

                _viewModel.UpdateStrings();
            }
        }

        protected virtual void Window_PreviewKeyDown( object sender, KeyEventArgs e )
        {
        }

        /// <summary>
        /// Skips all setup: there is no owner, centring or fixed size, and no Loaded, Closing or
        /// key handlers, so view-model events never get wired.
        /// </summary>
        public BaseWindow()
        {
        }

        /// <summary>
        /// Only Close is acted on; closing raises Closing, which runs the unsubscribing in
        /// Window_Closing.
        /// </summary>
        public virtual void ExecuteWindowAction( object sender, WindowActionEventArgs e )
        {
            if ( e.Action == WindowAction.Close )
            {
                Close();
            }
        }

        /// <summary>
        /// IsError picks an Error box, otherwise a Warning box, both with one OK button; any
        /// exception while creating or showing it is caught and dropped.
        /// </summary>
        public virtual void ShowMessageError( object sender, ErrorMessageEventArgs e )
        {
            try
            {
                if ( e.IsError )
                {
                    MessageBoxWindow errorMessage = new MessageBoxWindow( _translator, e.Message, MessageBoxWindow.ButtonType.Ok, MessageBoxWindow.MessageBoxType.Error );
                    errorMessage.ShowModal();
                }
                else
                {
                    MessageBoxWindow warningMessage = new MessageBoxWindow( _translator, e.Message, MessageBoxWindow.ButtonType.Ok, MessageBoxWindow.MessageBoxType.Warning );
                    warningMessage.ShowModal();
                }
            }
            catch ( Exception ex )
            {
            }
        }
    }
}
