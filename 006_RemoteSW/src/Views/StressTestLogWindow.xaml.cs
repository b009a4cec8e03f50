/*
 * Prints a stress-test report for one device, using the locator's stress-test log view model. The
 * constructor prepares that model and sets its device address before the XAML is built. The report
 * menu item picks a printer, lays a flow document out to the printable width and prints it.
 * Closing disposes the model and drops the locator's reference to this window.
 */
using System;
using System.ComponentModel;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using RemoteSW.ViewModels;


namespace RemoteSW.Views
{
  public partial class StressTestLogWindow : BaseWindow
  {
    public StressTestLogWindow(ViewModelLocator locator, Byte deviceAddress, Languages.ITranslator translator)
      : base(translator)
    {
      // The model is initialized and told which device it serves before InitializeComponent runs,
      // so the XAML never meets an unprepared model.
      _viewModel = locator.StressTestLogViewModel;
      ((StressTestLogViewModel)_viewModel).Initialize();
      ((StressTestLogViewModel)_viewModel).CurrentDeviceAddress = deviceAddress;

      InitializeComponent();

      _locator = locator;
    }

    private void ReportClick(object sender, System.Windows.RoutedEventArgs e)
    {
      try
      {
        PrintDialog printDlg = new PrintDialog();

        if (printDlg.ShowDialog() == true)
        {
          PrintCapabilities capabilities = printDlg.PrintQueue.GetPrintCapabilities(printDlg.PrintTicket);

          // The document is 40 units narrower than the page's imageable width, so a 700-unit width
          // yields a 660-unit report.
          FlowDocument contentToPrint = ((StressTestLogViewModel)_viewModel).Report.CreateReport(capabilities.PageImageableArea.ExtentWidth - 40, ((StressTestLogViewModel)_viewModel).CurrentDeviceStr);
          contentToPrint.Name = "TestReport";
          IDocumentPaginatorSource idocument = contentToPrint as IDocumentPaginatorSource;

          //send content to printer
          printDlg.PrintDocument(idocument.DocumentPaginator, "Stress Test Report");
        }
      }
      catch (Exception ex)
      {
        ShowMessageError(this, new ErrorMessageEventArgs(ex.Message));
      }
    }

    private void BaseWindow_Closing(object sender, CancelEventArgs e)
    {
      ((StressTestLogViewModel)_viewModel).OnDispose();
      // Clearing the locator's field means it no longer refers to this closing window.
      _locator.StressTestLogWin = null;
    }
  }
}
