/*
 * Runs the device scan dialog on the locator's scan view model, which is initialized in the
 * constructor and set as the data context. Closing fires two handlers: one cancels any running
 * scan, and the other disposes the view model and clears the locator's window reference. Numeric
 * text boxes refuse keystrokes that would not parse as an integer. Scan is told whether every
 * element in the window passes validation.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RemoteSW.Languages;
using RemoteSW.ViewModels;

namespace RemoteSW.Views
{
    public partial class ScanWindow : BaseWindow
    {
        public ScanWindow(ViewModelLocator locator, ITranslator translator) : base(translator)
        {
            _locator = locator;
            _viewModel = locator.ScanViewModel;
            _viewModel.Initialize();

            InitializeComponent();

            // because when window_closing vm is disposed : we have to cancel scan...
            this.Closing += new CancelEventHandler(ScanWindow_Closing);

            this.DataContext = _viewModel;
        }

        void ScanWindow_Closing(object sender, CancelEventArgs e)
        {
            ((ScanViewModel)_viewModel).CancelScan();
        }

        void BaseWindow_Closing(object sender, CancelEventArgs e)
        {
            (_viewModel as ScanViewModel).OnDispose();

            // to be able to reopen it...
            _locator.ScanWin = null;
        }

        void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (sender is TextBox)
            {
                TextBox tb = (TextBox)sender;

                // The selection is left in place; the check uses the text as it would be without
                // it, so nothing is lost when the key is refused.
                string rest = tb.Text.Remove(tb.SelectionStart, tb.SelectionLength);
                int number;
                // The new text is appended to the whole text wherever the caret is. "12" plus "3"
                // tests "123" and passes. "12" plus "a" is refused, and so is a digit that would
                // go past int.MaxValue.
                if (!int.TryParse(rest + e.Text, out number))
                {
                    e.Handled = true;
                    return;
                }
            }

            base.OnPreviewTextInput(e);
        }

        private void ButtonScan_Click(object sender, RoutedEventArgs e)
        {
            if (IsValid(this)) // to check that all fields are correct
            {
                ((ScanViewModel)_viewModel).Scan(true);
            }
            else
            {
                ((ScanViewModel)_viewModel).Scan(false);
            }
        }

        /// <summary>
        /// Walks the logical tree recursively, so one element with a validation error anywhere
        /// makes the whole window invalid.
        /// </summary>
        private bool IsValid(DependencyObject obj)
        {
            // The dependency object is valid if it has no errors and all
            // of its children (that are dependency objects) are error-free.
            return !Validation.GetHasError(obj) &&
            LogicalTreeHelper.GetChildren(obj)
            .OfType<DependencyObject>()
            .All(IsValid);
        }

        protected override void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return && ((ScanViewModel)_viewModel).CanStartScan())
            {
                ButtonScan_Click(this, null);
                return;
            }
        }
    }
}
