/*
 * Prints a stress-test report for one device from a window backed by the locator's stress-test
 * chart view model. The constructor initializes that model and gives it the device address before
 * the XAML is built. The report menu item asks for a printer, builds a flow document sized to the
 * printable width and sends it. Closing the window disposes the model and clears a window
 * reference on the locator.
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
  public partial class StressTestChartWindow : BaseWindow
  {
    public StressTestChartWindow(ViewModelLocator locator, Byte deviceAddress, Languages.ITranslator translator)
        : base(translator)
    {
      // The shared view model is initialized and given its device address before
      // InitializeComponent, so anything the XAML creates finds it ready.
      _viewModel = locator.StressTestChartViewModel;
      ((StressTestChartViewModel)_viewModel).Initialize();
      ((StressTestChartViewModel)_viewModel).CurrentDeviceAddress = deviceAddress;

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

          // The report width is the printer's imageable width minus 40 units, so an 800-unit
          // imageable width gives a 760-unit report.
          FlowDocument contentToPrint = ((StressTestChartViewModel)_viewModel).Report.CreateReport(capabilities.PageImageableArea.ExtentWidth - 40, ((StressTestChartViewModel)_viewModel).CurrentDeviceStr);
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

    /// <summary>
    /// OnDispose runs on the shared view model each time this window closes.
    /// </summary>
    private void BaseWindow_Closing(object sender, CancelEventArgs e)
    {
      ((StressTestChartViewModel)_viewModel).OnDispose();
      _locator.StressTestChartWin = null;            
    }
  }
}
