/*
 * Lets the user choose how the event log is viewed for one device, then opens the event log
 * window. The locator's shared event log view model is put into mode-selection state and given the
 * device address. Once the window has loaded, it handles that model's window-action and error
 * events, so the model decides when the log window opens and when this window closes. Enter
 * triggers the model's OK step and Escape closes the window.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using RemoteSW.ViewModels;


namespace RemoteSW.Views
{
  public partial class SelectEventLogModeWindow : BaseWindow
  {
    /// <summary>
    /// This is kept so the event log window opened later is built for the same device.
    /// </summary>
    private Byte _deviceAddress;

    public SelectEventLogModeWindow(ViewModelLocator locator, Byte deviceAddress, Languages.ITranslator translator)
        : base(translator)
    {
      _viewModel = locator.EventLogViewModel;
      ((EventLogViewModel)_viewModel).InitializeMode();
      ((EventLogViewModel)_viewModel).CurrentDeviceAddress = deviceAddress;

      InitializeComponent();

      _locator = locator;
      _deviceAddress = deviceAddress;
    }

    protected override void Window_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      switch (e.Key)
      {
        case Key.Return:
            // Enter calls DoOK only when CanDoOK returns true. Otherwise the key does nothing.
            if (((EventLogViewModel)_viewModel).CanDoOK())
             ((EventLogViewModel)_viewModel).DoOK();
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
            case RemoteWindowType.EventLog:
              // An event log window that is already open is closed first, so the locator holds
              // only the newest one.
              if (_locator.EventLogWin != null)
              {
                _locator.EventLogWin.Close();
              }
              _locator.EventLogWin = new EventLogWindow(_locator, _deviceAddress, _translator);
              newWindow = _locator.EventLogWin;             
              break;
          }

          if (newWindow != null)
          {
            // DialogMode picks between ShowDialog, which blocks here until the log window closes,
            // and Show, which returns at once.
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
            // Only a close request tagged SelectedEventLogMode closes this window. Any other
            // window type is ignored.
            case RemoteWindowType.SelectedEventLogMode:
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
        // These handlers are attached only after loading, and only when a view model is present.
        // Events raised earlier are not handled by this window.
        _viewModel.WindowActionRequested += ExecuteWindowAction;
        _viewModel.Error += ShowMessageError;
      }
    }

    private void BaseWindow_Closing(object sender, CancelEventArgs e)
    {
      // The locator stops referring to this window as soon as it starts closing.
      _locator.SelectEventLogModeWin = null;      
    }
  }
}
