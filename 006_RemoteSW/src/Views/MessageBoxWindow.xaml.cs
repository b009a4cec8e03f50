/*
 * The program's own message box: a text with either an OK button or Yes and No buttons, titled by
 * its kind (error, information, warning, question). ShowModal shows it as a dialog; WinResponse
 * tells whether the user answered OK/Yes (true) or No (false)
 * in a MsgBoxEventArgs.
 */
using System;
using System.Windows;
using RemoteSW.Languages;

namespace RemoteSW.Views
{
    public partial class MessageBoxWindow : BaseWindow
    {
        public enum ButtonType
        {
            Ok,
            YesNo
        }

        public enum MessageBoxType
        {
            Error,
            Information,
            Warning,
            Question
        }

        public event EventHandler<MsgBoxEventArgs> WinResponse;

        public MessageBoxWindow(ITranslator translator, string text, ButtonType buttonType, MessageBoxType messageBoxType)
            : base(translator)
        {
            InitializeComponent();

            messageText.Text = text;
            okButton.Content = translator["COMMON_OK"];
            yesButton.Content = translator["COMMON_YES"];
            noButton.Content = translator["COMMON_NO"];
            okButton.Visibility = buttonType == ButtonType.Ok ? Visibility.Visible : Visibility.Collapsed;
            yesButton.Visibility = noButton.Visibility = buttonType == ButtonType.YesNo ? Visibility.Visible : Visibility.Collapsed;
            Title = translator["MSGBOX_" + messageBoxType.ToString().ToUpperInvariant()];
        }

        public void ShowModal()
        {
            ShowDialog();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            Respond(true);
        }

        private void YesButton_Click(object sender, RoutedEventArgs e)
        {
            Respond(true);
        }

        private void NoButton_Click(object sender, RoutedEventArgs e)
        {
            Respond(false);
        }

        private void Respond(bool result)
        {
            if (WinResponse != null)
            {
                WinResponse(this, new MsgBoxEventArgs(result));
            }
            Close();
        }
    }
}
