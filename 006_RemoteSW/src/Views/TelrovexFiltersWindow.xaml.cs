/*
 * Lets the user set filters for TelroVex (legacy) events on the EventLogViewModel it receives. That
 * view model is also the DataContext, so the bindings and the Enter key act on the same instance
 * the event log window shows. Enter applies the filters only when CanApplyFilters allows it, and
 * Escape closes the window.
 */
using RemoteSW.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace RemoteSW.Views
{
    /// <summary>
    /// Interaction logic for TelrovexFiltersWindow.xaml
    /// </summary>
    public partial class TelrovexFiltersWindow : Window
    {
        #region Private attributes
        private EventLogViewModel _viewModel;
        #endregion


        #region TelrovexFiltersWindow Constructor
        public TelrovexFiltersWindow(EventLogViewModel viewModel)
        {
            InitializeComponent();
            this.DataContext = viewModel;
            _viewModel = viewModel;
        }
        #endregion


        #region Window_PreviewKeyDown(object sender, KeyEventArgs e)
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (_viewModel.CanApplyFilters())
                {
                    _viewModel.ApplyFilters();
                }
            }
            else if (e.Key == Key.Escape)
            {
                Close();
            }
        }
        #endregion
    }
}
