/*
 * Hosts the relay dialog for one device. The constructor initializes the locator's relays view
 * model and gives it the device address before loading the markup. Closing disposes that view
 * model, drops the locator's window reference and refreshes the main view if one exists. Escape
 * closes the window, and Return runs OK only when the view model allows it.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using RemoteSW.Languages;
using RemoteSW.ViewModels;

namespace RemoteSW.Views
{
    public partial class RelaysWindow : BaseWindow
    {
        public RelaysWindow(ViewModelLocator locator, byte deviceAddress, ITranslator translator) : base(translator)
        {
            _locator = locator;
            _viewModel = locator.RelaysViewModel;
            _viewModel.Initialize();

            ((RelaysViewModel)_viewModel).CurrentDeviceAddress = deviceAddress;

            InitializeComponent();
        }

        void BaseWindow_Closing(object sender, CancelEventArgs e)
        {
            Mouse.OverrideCursor = null;

            (_viewModel as RelaysViewModel).OnDispose();

            _locator.RelaysWin = null;

            if (_locator.MainViewModel != null)
            {
                _locator.MainViewModel.UpdateView();
            }

        }

        void OK_Click(object sender, RoutedEventArgs e)
        {
            // OK only shows the wait cursor; the closing handler clears it.
            Mouse.OverrideCursor = Cursors.Wait;
        }

        protected override void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.Close();
                return;
            }

            if (e.Key == Key.Return && ((RelaysViewModel)_viewModel).CanDoOK())
            {
                OK_Click(this, null);
                return;
            }
        }
    }
}
