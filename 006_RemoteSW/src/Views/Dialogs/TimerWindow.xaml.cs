/*
 * Dialog that starts or stops the sampling timer of the histogram view model it is given, which is
 * also its data context.
 */
using System;
using System.Windows;
using System.Windows.Input;
using RemoteSW.Languages;
using RemoteSW.ViewModels;

namespace RemoteSW.Views.Dialogs
{
    public partial class TimerWindow : BaseWindow
    {
        public TimerWindow(HistogramViewModel histoViewModel, ITranslator translator) : base(translator)
        {
            InitializeComponent();

            _viewModel = histoViewModel;
            this.DataContext = _viewModel;
        }

        protected override void Window_Closing(object sender, EventArgs e)
        {
            ((HistogramViewModel)_viewModel).OnDisposeTimer();// vm is a Singleton !
        }

        protected override void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Return is consumed even when the timer cannot toggle, so the Escape check below only
            // sees other keys.
            if (e.Key == Key.Return)
            {
                if (((HistogramViewModel)_viewModel).CanStartStopTimer())
                {
                    ((HistogramViewModel)_viewModel).StartStopTimer();
                }
                return;
            }

            if (e.Key == Key.Escape)
            {
                this.Close();
            } 
        }
    }
}
