/*
 * Lets the user pick one of three calculation types, saves the pick in the stored internal data,
 * and runs the calculation for every detector on a BackgroundWorker so the UI stays responsive.
 * btn_OK_Click records the mode in how and starts the worker. Bw_DoWork fills one results database
 * per detector and stops at the first error code. Bw_ProgressChanged shows progress text in the
 * main window. Bw_RunWorkerCompleted either publishes objectDatabaseList and opens the results
 * window, or closes the dialog and reports errorType. While the worker is busy, closing the window
 * is refused, and Cancel asks for confirmation before requesting cancellation.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PipeCAD.Dialogs
{
    /// <summary>
    /// Interaction logic for Calculate.xaml
    /// </summary>
    public partial class Calculate : PipeCAD.Helpers.CustomWindow
    {
        /// <summary>
        /// Calculation mode chosen in btn_OK_Click on the UI thread before the worker starts;
        /// Bw_DoWork reads it for every detector.
        /// </summary>
        private PipeCAD.Core.Calculator.OptionsType how;

        private BackgroundWorker bw;
        private PipeCAD.Core.ResultsObjectDatabase resultsDatabase;
        /// <summary>
        /// Outcome code from the worker, where 0 means success; Bw_RunWorkerCompleted and
        /// Calculate_Closed pick their path from it.
        /// </summary>
        private PipeCAD.Languages.ErrorMsg.ErrorType errorType;
        /// <summary>
        /// Created anew in Bw_DoWork only when detectors and CAD objects both exist, and holds only
        /// the detectors that calculated without error.
        /// </summary>
        private System.Collections.Generic.List<PipeCAD.Core.ResultsObjectDatabase> objectDatabaseList;

        public Calculate()
        {
            InitializeComponent();

            // The stored value maps "1" to best flow balance and "2" to transit time. A missing or
            // non-numeric value leaves m at 0 after TryParse, so the default branch selects set
            // hole sizes.
            string method = Misc.XmlReader.Singleton.GetInternalData(PipeCAD.Misc.XmlReader.InternalTitle.CALCULATE, PipeCAD.Misc.XmlReader.InternalNode.METHOD);
            int m;
            int.TryParse(method, out m);
            switch (m)
            {
                case 1:
                    radioBtn_BestFlowBalance.IsChecked = true;
                    break;
                case 2:
                    radioBtn_TransitTime.IsChecked = true;
                    break;
                default:
                    radioBtn_SetHoleSizes.IsChecked = true;
                    break;
            }
            btn_Calculate.Focus();
        }

        protected override void UpdateStrings()
        {
            Title = PipeCAD.Languages.Translator.GetString("MENUITEM_CALCULATE", "Calculate");
            groupBox_CalculationType.Header = PipeCAD.Languages.Translator.GetString("CALC_TYPE", "Calculation type");
            radioBtn_SetHoleSizes.Content = PipeCAD.Languages.Translator.GetString("CALC_SETHOLESIZES", "Use set hole sizes");
            radioBtn_BestFlowBalance.Content = PipeCAD.Languages.Translator.GetString("CALC_FLOWBALANCE", "Best flow balance");
            radioBtn_TransitTime.Content = PipeCAD.Languages.Translator.GetString("CALC_TRANSITTIME", "Max.permissible transit time");
            btn_Calculate.Content = PipeCAD.Languages.Translator.GetString("MENUITEM_CALCULATE", "Calculate");
            btn_Options.Content = PipeCAD.Languages.Translator.GetString("MENU_OPTIONS", "Options");
            btn_Cancel.Content = PipeCAD.Languages.Translator.GetString("COMMON_CANCEL", "Cancel");
            btn_Help.Content = PipeCAD.Languages.Translator.GetString("COMMON_HELP", "Help");
        }

        protected override void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Ignores repeated clicks while a run is in progress.
                if (bw != null && bw.IsBusy) return;

                // Marks the project as changed before the run starts, so it stays marked even if
                // the calculation fails or is cancelled.
                PipeCAD.Core.Common.ProjectChanged = true;

                // Writes the same "0"/"1"/"2" codes that the constructor reads, so the dialog
                // reopens with this choice.
                if (radioBtn_BestFlowBalance.IsChecked == true)
                {
                    PipeCAD.Misc.XmlReader.Singleton.SetInternalData(PipeCAD.Misc.XmlReader.InternalTitle.CALCULATE, PipeCAD.Misc.XmlReader.InternalNode.METHOD, "1");
                    this.how = PipeCAD.Core.Calculator.OptionsType.HOLE_SIZE_REDUCTION;
                }
                else if (radioBtn_TransitTime.IsChecked == true)
                {
                    PipeCAD.Misc.XmlReader.Singleton.SetInternalData(PipeCAD.Misc.XmlReader.InternalTitle.CALCULATE, PipeCAD.Misc.XmlReader.InternalNode.METHOD, "2");
                    this.how = PipeCAD.Core.Calculator.OptionsType.MAX_TRANSIT_TIME;
                }
                else
                {
                    PipeCAD.Misc.XmlReader.Singleton.SetInternalData(PipeCAD.Misc.XmlReader.InternalTitle.CALCULATE, PipeCAD.Misc.XmlReader.InternalNode.METHOD, "0");
                    this.how = PipeCAD.Core.Calculator.OptionsType.USE_DEFINED_HOLES;
                }

                bw = new BackgroundWorker();
                bw.WorkerSupportsCancellation = true;
                bw.WorkerReportsProgress = true;
                // The wait cursor is forced globally, so these handlers show the arrow only while
                // the pointer is over Cancel, keeping that button usable during a run.
                btn_Cancel.MouseEnter += Btn_Cancel_MouseEnter;
                btn_Cancel.MouseLeave += Btn_Cancel_MouseLeave;

                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

                // The handlers are attached to this new worker before RunWorkerAsync, so no
                // progress or completion event is missed.
                bw.DoWork += Bw_DoWork;
                bw.ProgressChanged += Bw_ProgressChanged;
                bw.RunWorkerCompleted += Bw_RunWorkerCompleted;
                bw.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                // Undoes the cursor and hover setup if starting the run throws.
                btn_Cancel.MouseEnter -= Btn_Cancel_MouseEnter;
                btn_Cancel.MouseLeave -= Btn_Cancel_MouseLeave;
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
                MessageBox.Show(ex.Message, Title, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void Btn_Cancel_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
        }

        private void Btn_Cancel_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
        }

        private void Bw_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread whether the run succeeded, failed or was cancelled, so cleanup
            // of the cursor and progress text always happens here.
            btn_Cancel.MouseEnter -= Btn_Cancel_MouseEnter;
            btn_Cancel.MouseLeave -= Btn_Cancel_MouseLeave;
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;

            MainWindow.Singleton.text_2ptLength.Text = "";
            MainWindow.Singleton.text_2ptLength.Visibility = Visibility.Hidden;

            // An exception thrown inside Bw_DoWork arrives here as e.Error instead of propagating.
            if (e.Error != null)
            {
                MainWindow.Singleton.EnableExternalWindows(false);
                MessageBox.Show(e.Error.Message, Title, MessageBoxButton.OK, MessageBoxImage.Error);
                this.Close();
                return;
            }
            // A cancelled run closes quietly without a message.
            if (errorType == PipeCAD.Languages.ErrorMsg.ErrorType.ERR_CALC_CANCELLED)
            {
                MainWindow.Singleton.EnableExternalWindows(false);
                this.Close();
                return;
            }
            else if (errorType != 0)
            {
                // Any other error is shown from the Closed handler, so the message box appears
                // after this dialog has gone.
                this.Closed += Calculate_Closed;
                this.Close();
                return;
            }
            else
            {
                // Success path: the per-detector results replace the project's results list before
                // the windows refresh and the results window opens.
                Core.Pipecad.Singleton.ResultsDatabaseList = objectDatabaseList;
                Core.Pipecad.Singleton.RefreshWindows(true);
                MainWindow.Singleton.EnableExternalWindows(true);
                MainWindow.Singleton.OpenResultsWindow();
            }
            this.Close();
        }

        private void Calculate_Closed(object sender, EventArgs e)
        {
            if (errorType != 0)
            {
                MainWindow.Singleton.EnableExternalWindows(false);
                Languages.ErrorMsg.ShowError(errorType, MessageBoxImage.Hand);
            }
            // Detaches itself so the handler does not stay attached after this use.
            this.Closed -= Calculate_Closed;
        }
                
        private void Bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // The calculator receives bw and can report progress through it. The UserState text
            // appears in the main window's text field until completion hides it.
            MainWindow.Singleton.text_2ptLength.Text = e.UserState.ToString();
            MainWindow.Singleton.text_2ptLength.Visibility = Visibility.Visible;
        }

        private void Bw_DoWork(object sender, DoWorkEventArgs e)
        {
            PipeCAD.Core.PipecadObjectDatabase pipecadDatabase = PipeCAD.Core.Pipecad.Singleton.ObjectsDatabase;
            System.Collections.Generic.List<PipeCAD.CadObjects.DetectorObject> detectors = pipecadDatabase.GetDetectorsList();
            // No detectors gives ERR_CALC_UNDEFINEDDETECTOR. Detectors with an empty CAD object
            // database give ERR_CALC_NOPIPES. In both cases objectDatabaseList is not rebuilt.
            if (detectors.Count > 0)
            {
                if (pipecadDatabase.CadObjectsDatabase.Count == 0)
                {
                    errorType = Languages.ErrorMsg.ErrorType.ERR_CALC_NOPIPES;
                    return;
                }
                else
                {
                    this.objectDatabaseList = new System.Collections.Generic.List<Core.ResultsObjectDatabase>();
                    foreach (PipeCAD.CadObjects.DetectorObject detector in detectors)
                    {
                        // Each detector gets its own results database and calculator, and both
                        // share the same worker for progress.
                        this.resultsDatabase = new Core.ResultsObjectDatabase();
                        this.resultsDatabase.SetDetector(detector);
                        Core.Calculator calculator = new Core.Calculator(this.resultsDatabase, bw);
                        this.errorType = calculator.Calculate(how);

                        // Example: with three detectors where the second returns an error, the
                        // list keeps only the first, the loop breaks, and the third is never
                        // calculated.
                        if (errorType == 0)
                        {
                            this.objectDatabaseList.Add(resultsDatabase);
                        }
                        else
                        {
                            // DoWork runs off the UI thread, so the selection and view changes go
                            // through the dispatcher. They highlight the failing detector's pipe
                            // run and centre the view on its start position.
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                Drawings.PiperunManager.Singleton.SelectPipeRun((int)detector.Layer.Tag, true);
                                Drawings.Snapgrid.Singleton.CenterAxisToPosition(detector.StartPosition);
                            }));
                            break;
                        }
                    }
                }
            }
            else
            {
                errorType = Languages.ErrorMsg.ErrorType.ERR_CALC_UNDEFINEDDETECTOR;
            }
        }

        private void btn_Options_Click(object sender, RoutedEventArgs e)
        {
            // Opening the options dialog is blocked while a calculation runs.
            if (bw != null && bw.IsBusy) return;
            CalculationOptions options = new CalculationOptions();
            options.ShowDialog();
        }

        protected override void btn_Help_Click(object sender, RoutedEventArgs e)
        {
            Languages.Translator.ShowHelp("/Topics_CSH/Calculate.htm");
            // e may be null when this handler is called directly rather than from a button event.
            if (e != null) e.Handled = true;
        }

        protected override void Window_Closing(object sender, EventArgs e)
        {
            // The dialog cannot close during a run. It closes from Bw_RunWorkerCompleted once the
            // worker finishes or is cancelled.
            if (bw != null && bw.IsBusy && e is System.ComponentModel.CancelEventArgs)
            {
                ((CancelEventArgs)e).Cancel = true;
                return;
            }
            base.Window_Closing(sender, e);
        }

        protected override void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            if (bw != null && bw.IsBusy)
            {
                // Cancellation is requested only after the user confirms. CancelAsync just sets
                // the worker's pending flag, and the dialog closes later in the completion
                // handler.
                if (Languages.ErrorMsg.ShowQuestion(Languages.ErrorMsg.ErrorType.ERR_CALC_CANCELOPERATION)){
                    e.Handled = true;
                    bw.CancelAsync();
                }
                return;
            }
            // When no run is active, Cancel falls back to the base window behaviour.
            base.btn_Cancel_Click(sender, e);
        }
    }
}
