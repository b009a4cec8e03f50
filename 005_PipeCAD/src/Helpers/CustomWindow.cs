using System;
using System.Windows;
using System.Windows.Input;

using PipeCAD.Languages;

namespace PipeCAD.Helpers
{
    public abstract class CustomWindow : Window
    {
        #region Methods

        public CustomWindow()
        {
            try
            {
                SizeToContent = SizeToContent.WidthAndHeight;
                ResizeMode = ResizeMode.NoResize;
                WindowStartupLocation = WindowStartupLocation.CenterScreen;

                Loaded += Window_Loaded;
                Closing += Window_Closing;
                PreviewKeyDown += Window_PreviewKeyDown;

                Translator.Singleton.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(Translator_PropertyChanged);
            }
            catch { }
        }

        #region Event Handlers

        private void Translator_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            UpdateStrings();
        }


        /// <param name="e">event params</param>
        protected virtual void Window_Closing(object sender, EventArgs e)
        {
            Translator.Singleton.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(Translator_PropertyChanged);

            Loaded -= Window_Loaded;
            Closing -= Window_Closing;
            PreviewKeyDown -= Window_PreviewKeyDown;
        }

        protected void Window_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateStrings();
        }

        protected void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            //ESCAPE key press
            if (e.Key == Key.Escape)
            {
                Close();
            }
            if (e.Key == Key.F1)
            {
                btn_Help_Click(sender, e);
            }
        }

        /// <summary>
        /// radio button key press event handler.
        /// when user hits the RETURN key during a radio button selection
        /// set the isChecked and run the accept event
        /// </summary>
        /// <param name="sender">Event Sender</param>
        /// <param name="e">event params</param>
        protected void radioBtn_KeyDown(object sender, KeyEventArgs e)
        {
            //RETURN key press
            if (e.Key == Key.Return)
            {
                if (sender is System.Windows.Controls.RadioButton)
                {
                    System.Windows.Controls.RadioButton RadioButton = (System.Windows.Controls.RadioButton)sender;
                    RadioButton.IsChecked = true;
                }

                btn_OK_Click(this, null);
            }
        }

        /// <summary>
        /// handler for numeric keys pressed on a text box.
        /// only allows numeric values to go in the box.
        /// </summary>
        /// <param name="sender">Event Sender</param>
        /// <param name="e">event params</param>
        protected void ValidateDigitKeypress(object sender, KeyEventArgs e)
        {
            //RETURN key press
            if (e.Key == Key.Return)
            {
                btn_OK_Click(this, null);
                e.Handled = true;
            }

            if (!e.Handled)
            {
                // not a number
                if ((e.Key < Key.D0 || e.Key > Key.D9) && //this is the top row of digits
                    (e.Key < Key.NumPad0 || e.Key > Key.NumPad9) && //this is the keypad numpad
                    (e.Key != Key.OemComma) && //Comma
                    (e.Key != Key.OemPeriod) && //Period
                    (e.Key != Key.Back) && //Backspace
                    (e.Key != Key.Left) && //Arrows
                    (e.Key != Key.Right) &&
                    (e.Key != Key.Home) && //Home & End
                    (e.Key != Key.End) && 
                    (e.Key != Key.OemCopy) && //Copy
                    (e.Key != Key.Decimal) && //Dcimals
                    (e.Key != Key.Tab) && //Tabs
                    (e.Key != Key.OemBackTab) && //Back tab
                    (e.Key != Key.Delete) && //Delete
                    (e.Key != Key.Divide) && //Division
                    (e.Key != Key.OemMinus) && //Minus Sign on standard numpad
                    (e.Key != Key.Subtract) && //Minus Sign on keypad numpad
                    (e.Key != Key.Space) && //Spaces
                    (e.Key != Key.Oem2)) //?
                {
                    e.Handled = true;
                }
            }
        }

        #endregion Event Handlers

        protected abstract void UpdateStrings();

        #region Buttons

        #region Help

        /// <summary>
        /// virtual function that derived classes may override.
        /// This function handle invoking the help button event handler.
        /// </summary>
        /// <param name="e">event params</param>
        protected virtual void btn_Help_Click(object sender, RoutedEventArgs e)
        { }

        #endregion Help

        #region Ok

        /// <summary>
        /// abstract function to be filled by derived classes.
        /// This function handle invoking the OK button event handler.
        /// </summary>
        /// <param name="e">event params</param>
        protected abstract void btn_OK_Click(object sender, RoutedEventArgs e);

        #endregion Ok

        #region Cancel

        /// <summary>
        /// virtual function that derived classes may override.
        /// This function handle invoking the cancel button event handler.
        /// </summary>
        /// <param name="e">event params</param>
        protected virtual void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #endregion Cancel

        #endregion Buttons

        #endregion
    }
}
