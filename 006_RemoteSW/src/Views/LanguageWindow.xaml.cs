/*
 * Lets the user choose the interface language through the locator's LanguageViewModel, which is
 * initialized before the window's components are built. Enter runs DoOK only when CanDoOK allows
 * it, and Escape closes the window. Closing clears the locator's LanguageWin reference after the
 * base closing logic.
 */
using RemoteSW.Languages;
using RemoteSW.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace RemoteSW.Views
{
    /// <summary>
    /// Lógica de interacción para LanguageWindow.xaml
    /// </summary>
    public partial class LanguageWindow : BaseWindow
    {
        #region Constructor LanguageWindow
        /// <summary>
        /// Operation Initialize a new instance of the class LanguageWindow.
        /// </summary>
        public LanguageWindow(ViewModelLocator locator, ITranslator translator) : base(locator, translator)
        {
            _viewModel = locator.LanguageViewModel;
            _viewModel.Initialize();

            InitializeComponent();
        }
        #endregion


        #region Window_Closing(object sender, EventArgs e)
        #region Protected Methods
        protected override void Window_Closing(object sender, EventArgs e)
        {
            base.Window_Closing(sender, e);
            // The base closing logic runs first; only then is the locator's reference cleared.
            _locator.LanguageWin = null;            
        }
        #endregion
        #endregion


        #region Window_PreviewKeyDown(object sender, KeyEventArgs e)
        #region Protected Methods
        protected override void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter confirms only when the view model's CanDoOK returns true; otherwise the key
            // does nothing here.
            if (e.Key == Key.Return)
            {
                if (((LanguageViewModel)_viewModel).CanDoOK())
                {
                    ((LanguageViewModel)_viewModel).DoOK();
                }
            }
            else if (e.Key == Key.Escape)
            {
                Close();
            }
        }
        #endregion
        #endregion
    }
}
