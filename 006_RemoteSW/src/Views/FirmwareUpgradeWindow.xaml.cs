/*
 * Upgrades the firmware of a display and its detectors from an unpacked release folder, through
 * the locator's FirmwareUpgradeViewModel. The view model's confirmations become Yes/No boxes whose
 * answer goes back through UserRequestResponse; its information messages are shown in a box.
 * Closing disposes the view model (cancelling a cancellable step) and clears the locator's
 * reference.
 */
using System.ComponentModel;
using RemoteSW.Languages;
using RemoteSW.ViewModels;

namespace RemoteSW.Views
{
    public partial class FirmwareUpgradeWindow : BaseWindow
    {
        public FirmwareUpgradeWindow(ViewModelLocator locator, string folderPath, ITranslator translator)
            : base(locator, translator)
        {
            FirmwareUpgradeViewModel viewModel = locator.FWUpgradeViewModel;
            _viewModel = viewModel;
            viewModel.UpgradeFolderPath = folderPath;
            viewModel.UserRequest += ViewModel_UserRequest;
            viewModel.Information += ViewModel_Information;
            viewModel.Initialize();

            InitializeComponent();
            DataContext = _viewModel;
        }

        private void ViewModel_UserRequest(object sender, UserRequestEventArgs e)
        {
            MessageBoxWindow messageBox = new MessageBoxWindow(_translator, e.UserMessage, MessageBoxWindow.ButtonType.YesNo, MessageBoxWindow.MessageBoxType.Question);
            bool answer = false;
            messageBox.WinResponse += (s, args) => answer = args.Result;
            messageBox.ShowModal();
            ((FirmwareUpgradeViewModel)_viewModel).UserRequestResponse(answer, e.UserRequest);
        }

        private void ViewModel_Information(object sender, MessageEventArgs e)
        {
            new MessageBoxWindow(_translator, e.Message, MessageBoxWindow.ButtonType.Ok, MessageBoxWindow.MessageBoxType.Information).ShowModal();
        }

        private void BaseWindow_Closing(object sender, CancelEventArgs e)
        {
            FirmwareUpgradeViewModel viewModel = (FirmwareUpgradeViewModel)_viewModel;
            viewModel.UserRequest -= ViewModel_UserRequest;
            viewModel.Information -= ViewModel_Information;
            viewModel.OnDispose();
            _locator.FWUpgradeWin = null;
        }
    }
}
