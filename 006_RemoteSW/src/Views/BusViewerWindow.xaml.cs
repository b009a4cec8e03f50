/*
 * Shows the frames that pass on the link, as the locator's BusViewerViewModel collects them from
 * the communication manager: a list, the selected frame's fields as a tree, and its bytes in hex
 * and ASCII. Closing stops the fast poll and clears the locator's reference; F1 opens its help.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using RemoteModel.Communications;
using RemoteSW.HelpSystem;
using RemoteSW.Languages;
using RemoteSW.ViewModels;

namespace RemoteSW.Views
{
    public partial class BusViewerWindow : BaseWindow
    {
        public BusViewerWindow(ViewModelLocator locator, IComManager comManager, ITranslator translator)
            : base(locator, translator)
        {
            _viewModel = locator.BusViewerViewModel;
            _viewModel.Initialize();

            InitializeComponent();
            DataContext = _viewModel;
            ResizeMode = System.Windows.ResizeMode.CanResize;
        }

        private void BaseWindow_Closing(object sender, CancelEventArgs e)
        {
            ((BusViewerViewModel)_viewModel).Dispose();
            _locator.BusViewerWin = null;
        }

        protected override void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F1)
            {
                HelpSystemManager.ShowHelpContent(HelpSystemManager.HelpContentTopic.BusViewer);
            }
        }
    }
}
