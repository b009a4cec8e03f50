/*
 * Lets the user choose how chart records are viewed for one device, then opens the chart record
 * window. The locator's shared chart record view model is put into mode-selection state and given
 * the device address. After loading, the window handles that model's window-action and error
 * events, so the model drives both opening the chart window and closing this one. Enter maps to
 * the model's OK step and Escape closes the window.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using RemoteSW.ViewModels;


namespace RemoteSW.Views
{
  public partial class SelectChartModeWindow : BaseWindow
  {
    /// <summary>
    /// This is stored so the chart record window opened later targets the same device.
    /// </summary>
    private Byte _deviceAddress;

    public SelectChartModeWindow(ViewModelLocator locator, Byte deviceAddress, Languages.ITranslator translator)
        : base(translator)
    {
      _viewModel = locator.ChartRecordViewModel;
      ((ChartRecordViewModel)_viewModel).InitializeMode();
      ((ChartRecordViewModel)_viewModel).CurrentDeviceAddress = deviceAddress;

      InitializeComponent();

      _locator = locator;
      _deviceAddress = deviceAddress;
    }

    protected override void Window_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      switch (e.Key)
      {
        case Key.Return:
            // Enter calls DoOK only when CanDoOK returns true. Otherwise it is ignored.
            if (((ChartRecordViewModel)_viewModel).CanDoOK())
             ((ChartRecordViewModel)_viewModel).DoOK();
          break;

        case Key.Escape:
            Close();
          break;
      }
    }

    public override void ExecuteWindowAction(object sender, WindowActionEventArgs e)
    {
      Window newWindow = null;

      switch (e.Action)
      {
        case WindowAction.Open:
          switch (e.WindowType)
          {
            case RemoteWindowType.ChartRecord:
              // Any chart record window already open is closed before a new one is made, so the
              // locator holds only one.
              if (_locator.ChartRecordWin != null)
              {
                _locator.ChartRecordWin.Close();
              }
              _locator.ChartRecordWin = new ChartRecordWindow(_locator, _deviceAddress, _translator);
              newWindow = _locator.ChartRecordWin;             
              break;
          }

          if (newWindow != null)
          {
            // With DialogMode, ShowDialog blocks until the chart window closes. Without it, Show
            // returns immediately.
            if (e.DialogMode)
            {
              newWindow.ShowDialog();
            }
            else
            {
              newWindow.Show();
            }
          }
          break;

        case WindowAction.Close:
          switch (e.WindowType)
          {
            // The model closes this window by sending a Close request tagged SelectedChartMode.
            // Other window types are ignored.
            case RemoteWindowType.SelectedChartMode:
              this.Close();
              break;
          }
          break;
      }
    }

    public override void ShowMessageError(object sender, ErrorMessageEventArgs e)
    {
      MessageBoxWindow mb = new MessageBoxWindow(_translator, e.Message, MessageBoxWindow.ButtonType.Ok, MessageBoxWindow.MessageBoxType.Error);
      mb.ShowModal();
    }

    protected override void Window_Loaded(object sender, RoutedEventArgs e)
    {
      if (_viewModel != null)
      {
        // These subscriptions happen only once the window has loaded, and only if a view model
        // exists. Requests raised before then are not handled here.
        _viewModel.WindowActionRequested += ExecuteWindowAction;
        _viewModel.Error += ShowMessageError;
      }
    }

    private void BaseWindow_Closing(object sender, CancelEventArgs e)
    {
      // The locator's reference is cleared when this window starts closing.
      _locator.SelectChartModeWin = null;
    }
  }
}
