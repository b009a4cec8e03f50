/*
 * Shows the program version and the registered user and company from Settings.xml, through the
 * locator's AboutViewModel. OK closes it; closing clears the locator's reference.
 */
using System.ComponentModel;
using RemoteSW.Languages;
using RemoteSW.ViewModels;

namespace RemoteSW.Views
{
    public partial class AboutWindow : BaseWindow
    {
        public AboutWindow(ViewModelLocator locator, ITranslator translator)
            : base(locator, translator)
        {
            _viewModel = locator.AboutViewModel;

            InitializeComponent();
            DataContext = _viewModel;
        }

        private void BaseWindow_Closing(object sender, CancelEventArgs e)
        {
            _locator.AboutWin = null;
        }
    }
}
