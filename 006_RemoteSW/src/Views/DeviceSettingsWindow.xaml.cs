/*
 * Shows the settings of one device, either online for a device address or offline from a settings
 * file, and guards its tabs and risky operations. Leaving a tab whose TextBoxes or ComboBoxes
 * carry validation errors snaps the selection back and shows an error message. Apply tells the
 * view model whether the current tab is valid. Confirmation and password prompts from the view
 * model are answered through UserRequestResponse, and _modalShown and _currentUserRequestArgs
 * track the confirmation dialog in progress. Win32 style changes replace the minimize and maximize
 * buttons with a help button; clicking it, like pressing F1, opens help for the selected tab's
 * topic.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;

using RemoteSW.ViewModels;
using RemoteSW.Languages;
using RemoteSW.HelpSystem;

namespace RemoteSW.Views
{
    /// <summary>
    /// Interaction logic for DeviceSettingsWindow.xaml
    /// </summary>
    public partial class DeviceSettingsWindow : BaseWindow
    {
        #region Help Button Methods

        // Uses Win32 to kill the minimize and maximize buttons of the Window and add "?" equivalent
        private const uint WS_EX_CONTEXTHELP = 0x400;
        private const uint WS_MINIMIZEBOX = 0x00020000;
        private const uint WS_MAXIMIZEBOX = 0x00010000;

        /// <summary>
        /// Indexes passed to GetWindowLong and SetWindowLong to reach the normal and the extended
        /// window style.
        /// </summary>
        private const int GWL_STYLE = -16;
        private const int GWL_EXSTYLE = -20;
        private const int SWP_NOSIZE = 0x0001;
        private const int SWP_NOMOVE = 0x0002;
        private const int SWP_NOZORDER = 0x0004;
        private const int SWP_FRAMECHANGED = 0x20;
        private const int WM_SYSCOMMAND = 0x112;
        private const int SC_CONTEXTHELP = 0xF180;

        [DllImport("user32.dll")]
        private static extern uint GetWindowLong(IntPtr hwnd, int index);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hwnd, int index, uint newStyle);

        [DllImport("user32.dll")]
        private static extern bool SetWindowPos(IntPtr hwnd, IntPtr hwndInsertAfter, int x, int y,
           int width, int height, uint flags);

        #endregion

        #region Attributes

        /// <summary>
        /// The confirmation dialog that is open and the request it answers. Both are cleared once
        /// the user responds, and a new request overwrites them once no dialog is open.
        /// </summary>
        private MessageBoxWindow _currentMsgBoxWin;
        private UserRequestEventArgs _currentUserRequestArgs;

        /// <summary>
        /// Set while a dialog from this window is up. The tab-validation message and the
        /// confirmation dialogs share this flag.
        /// </summary>
        private bool _modalShown;
        #endregion

        #region Constructor

        /// <summary>
        /// Online mode. The view model is initialized before the device address is set, and both
        /// the window and the levels tab bind to it.
        /// </summary>
        public DeviceSettingsWindow(ViewModelLocator locator, byte deviceAddress, ITranslator translator)
            : base(translator)
        {
            _locator = locator;

            _viewModel = locator.DeviceSettingsViewModel;
            _viewModel.Initialize();
            ((DeviceSettingsViewModel)_viewModel).CurrentDeviceAddress = deviceAddress;

            ((DeviceSettingsViewModel)_viewModel).UserRequest += DeviceSettingsWindow_UserRequest;

            this.InitializeComponent();
            this.DataContext = _viewModel;
            this.Title = translator["COMMON_DEVSETTINGS"];
            deviceLevelsControl.DataContext = _viewModel;
        }

        /// <summary>
        /// Offline mode. WindowActionRequested and Error are hooked before the file is opened, so
        /// problems while loading reach ShowMessageError. Only the levels tab gets the view model
        /// as DataContext here.
        /// </summary>
        public DeviceSettingsWindow(ViewModelLocator locator, string filePath, ITranslator translator)
            : base(translator)
        {
            _locator = locator;

            _viewModel = locator.DeviceSettingsViewModel;
            _viewModel.WindowActionRequested += ExecuteWindowAction;
            _viewModel.Error += ShowMessageError;
            ((DeviceSettingsViewModel)_viewModel).InitializeOffline();

            ((DeviceSettingsViewModel)_viewModel).UserRequest += DeviceSettingsWindow_UserRequest;

            ((DeviceSettingsViewModel)_viewModel).OpenDeviceSettingsFile(filePath);

            this.InitializeComponent();
            this.Title = translator["COMMON_OFFLINE"];
            deviceLevelsControl.DataContext = _viewModel;
        }

        #endregion

        #region Events

        private void BaseWindow_Closing(object sender, CancelEventArgs e)
        {
            ((DeviceSettingsViewModel)_viewModel).UserRequest -= DeviceSettingsWindow_UserRequest;
            (_viewModel as DeviceSettingsViewModel).OnDispose();

            // Clears the locator's reference so it no longer points at this closed window.
            _locator.DeviceSettingsWin = null;
        }

        private void ButtonApply_Click(object sender, RoutedEventArgs e)
        {
            TabItem selectedTabItem = (TabItem)tabControl.SelectedItem;

            // The apply is requested either way; the view model receives the selected tab's
            // validity as its argument.
            if (IsCurrentTabValid(selectedTabItem)) // User is in a valid setting tab
            {
                (_viewModel as DeviceSettingsViewModel).DoApply(true);
            }
            else
            {
                (_viewModel as DeviceSettingsViewModel).DoApply(false);
            }
        }

        #endregion

        #region Methods & Functions
        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged is a bubbling routed event, so changes from ComboBoxes inside the
            // tabs also arrive here and are ignored. Selections made while the control is still
            // loading are ignored as well.
            if ((e.Source) is TabControl)
            {
                if (((TabControl)e.Source).IsLoaded)
                {
                    // The tab that owns SelectedContent is compared with SelectedIndex. When they
                    // differ, that tab is the one being left, and it is the one checked. Each
                    // tab's content must be an AdornerDecorator placed directly in its TabItem, or
                    // the cast below fails.
                    var contentControl = tabControl.SelectedContent;
                    if (contentControl != null)
                    {
                        TabItem tabItem = (TabItem)(contentControl as AdornerDecorator).Parent;
                        if (tabControl.Items.IndexOf(tabItem) != tabControl.SelectedIndex)
                        {
                            // Controls in the new TabItem are not valid. So, don't proceed with it.
                            if (!IsCurrentTabValid(tabItem))
                            {
                                int validTabItemIndex = tabControl.Items.IndexOf(tabItem);
                                // Setting SelectedIndex moves the user back to the invalid tab and
                                // raises SelectionChanged again.
                                tabControl.SelectedIndex = validTabItemIndex;

                                // Avoid a new showDialog return from a previous dispose of the MessageBox
                                if (!_modalShown)
                                {
                                    // The first pass shows the message and sets the flag. The next
                                    // pass that finds an invalid tab skips the message and clears
                                    // the flag, so at most one message appears per pair of passes.
                                    // If showing the message throws, the flag is left unchanged.
                                    try
                                    {
                                        MessageBoxWindow msg = new MessageBoxWindow(_translator, _translator["PUT_ERR_INVALID"], MessageBoxWindow.ButtonType.Ok, MessageBoxWindow.MessageBoxType.Error);
                                        msg.ShowModal();

                                        e.Handled = true;
                                        _modalShown = true;
                                    }
                                    catch (System.Exception)
                                    {
                                    }
                                }
                                else
                                {
                                    _modalShown = false;
                                }
                            }
                        }
                    }
                }
            }
        }
        void DeviceSettingsWindow_UserRequest(object sender, UserRequestEventArgs e)
        {
            switch (e.UserRequest)
            {
                case SettingsUserRequest.DeleteOverheatingTable:
                case SettingsUserRequest.DeleteStudDetectionFix:
                case SettingsUserRequest.SetCoolingStatus:
                case SettingsUserRequest.SaveParameters:
                case SettingsUserRequest.LoadParameters:
                case SettingsUserRequest.RebootDevice:
                case SettingsUserRequest.JaltatoTest:

                    // If a confirmation dialog is still open, the view model is sent a false
                    // response for this request and no new dialog is opened.
                    if (_currentMsgBoxWin != null && _currentMsgBoxWin.IsVisible)
                    {
                        ((DeviceSettingsViewModel)_viewModel).UserRequestResponse(false, e.UserRequest, null);
                        break;
                    }
                    // Stored for the WinResponse handler, which needs the request kind and ExtraData after
                    // the user answers.
                    _currentUserRequestArgs = e;
                    _modalShown = true;
                    (_viewModel as DeviceSettingsViewModel).CanDoOperation = false;
                    _currentMsgBoxWin = new MessageBoxWindow(_translator, e.UserMessage, MessageBoxWindow.ButtonType.YesNo, MessageBoxWindow.MessageBoxType.Question);
                    _currentMsgBoxWin.Closed += _currentMsgBoxWin_Closed;
                    _currentMsgBoxWin.WinResponse += _currentMsgBoxWin_WinResponse;

                    _currentMsgBoxWin.ShowModal();
                    break;

                case SettingsUserRequest.QueryPassword:

                    PasswordWindow passwordDialog = new PasswordWindow(_translator);
                    int? res = passwordDialog.ShowAndRequestPassword();
                    // ExtraData must hold a boxed int with the expected password. The entry is
                    // passed on with true only on an exact match, for example 1234 against 1234.
                    if (res.HasValue && res == (int)e.ExtraData)
                    {
                        (_viewModel as DeviceSettingsViewModel).UserRequestResponse(true, e.UserRequest, res.Value);
                    }
                    else
                    {
                        // A null result shows no error message, but the view model still receives
                        // a false response.
                        if (res != null)
                        {
                            MessageBoxWindow msg = new MessageBoxWindow(_translator, _translator["PASSWORD_INCORRECT"], MessageBoxWindow.ButtonType.Ok, MessageBoxWindow.MessageBoxType.Error);
                            msg.ShowModal();
                        }

                        (_viewModel as DeviceSettingsViewModel).UserRequestResponse(false, e.UserRequest, null);
                    }

                    break;
            }
        }

        void _currentMsgBoxWin_Closed(object sender, EventArgs e)
        {
            // Closed is raised however the dialog closes, so the flag and CanDoOperation are
            // restored even when no answer was given.
            _modalShown = false;
            (_viewModel as DeviceSettingsViewModel).CanDoOperation = true;
        }

        void _currentMsgBoxWin_WinResponse(object sender, MsgBoxEventArgs e)
        {
            // ExtraData, when present, is passed on as an int together with the user's answer.
            if (_currentUserRequestArgs.ExtraData != null)
            {
                (_viewModel as DeviceSettingsViewModel).UserRequestResponse(e.Result, _currentUserRequestArgs.UserRequest, (int)_currentUserRequestArgs.ExtraData);
            }
            else
            {
                (_viewModel as DeviceSettingsViewModel).UserRequestResponse(e.Result, _currentUserRequestArgs.UserRequest, null);
            }

            // The fields are cleared so the next confirmation starts from a fresh request.
            _currentMsgBoxWin.WinResponse -= _currentMsgBoxWin_WinResponse;
            _currentUserRequestArgs = null;
            this._currentMsgBoxWin = null;
        }

        #endregion

        #region HELP Button Methods

        /// <summary>
        /// The window handle exists only after the source is initialized, so the Win32 style
        /// changes are made here.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            try
            {
                base.OnSourceInitialized(e);

                IntPtr hwnd = new WindowInteropHelper(this).Handle;
                // Windows draws the help button only when neither the minimize nor the maximize
                // box is present, so both bits are removed before WS_EX_CONTEXTHELP is added.
                uint styles = GetWindowLong(hwnd, GWL_STYLE);

                // Get rid of the Maximize and Minimize button
                styles = styles & ~WS_MAXIMIZEBOX & ~WS_MINIMIZEBOX;

                // Set changes from before
                SetWindowLong(hwnd, GWL_STYLE, styles);

                // Retrieve current  stylesheet
                styles = GetWindowLong(hwnd, GWL_EXSTYLE);

                // Add the Help Button
                styles |= WS_EX_CONTEXTHELP;

                // Push changes
                SetWindowLong(hwnd, GWL_EXSTYLE, styles);
                // SWP_FRAMECHANGED redraws the frame with the new styles. NOMOVE, NOSIZE and
                // NOZORDER make the call ignore the zero position and size arguments.
                SetWindowPos(hwnd, IntPtr.Zero, 0, 0, 0, 0, SWP_NOMOVE | SWP_NOSIZE | SWP_NOZORDER | SWP_FRAMECHANGED);

                PresentationSource source = PresentationSource.FromVisual(this) as HwndSource;
                HwndSource hwndSource = source as HwndSource;
                // The hook receives the SC_CONTEXTHELP command sent when the help button is
                // clicked. Any failure in this method is swallowed, leaving the window as it was
                // at that point.
                hwndSource.AddHook(HelpHook);
            }
            catch (Exception)
            {
            }
        }

        private IntPtr HelpHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // The system uses the low four bits of wParam, so they are masked off before the
            // comparison with SC_CONTEXTHELP.
            if (msg == WM_SYSCOMMAND && ((int)wParam & 0xFFF0) == SC_CONTEXTHELP)
            {
                try
                {
                    foreach (TabItem tabItem in tabControl.Items)
                    {
                        if (tabItem.IsSelected)
                        {
                            // The Tag of the selected tab's UserControl must name a
                            // HelpContentTopic member. A tag that does not parse opens nothing,
                            // while a null Tag or a different tab layout throws and ends up in the
                            // general help below.
                            string tag = ((UserControl)((AdornerDecorator)tabItem.Content).Child).Tag.ToString();
                            HelpSystemManager.HelpContentTopic topic;
                            if (!string.IsNullOrEmpty(tag) && Enum.TryParse<HelpSystemManager.HelpContentTopic>(tag, out topic))
                            {
                                HelpSystemManager.ShowHelpContent(topic);
                            }
                        }
                    }

                    // Marking the message handled keeps the default help handling from running
                    // after the topic is shown.
                    handled = true;
                }
                catch (Exception ex)
                {
                    HelpSystemManager.ShowHelp(); // If topic is not found or if any other exception occurs, open general help content
                }
            }

            // Zero is returned in every case; only handled tells the window whether the message
            // was consumed.
            return IntPtr.Zero;
        }

        private void Remote_DeviceSettings_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                // F1 uses the same Tag lookup as HelpHook, but any exception here is swallowed
                // without opening general help.
                if (e.Key == Key.F1)
                {
                    foreach (TabItem tabItem in tabControl.Items)
                    {
                        if (tabItem.IsSelected)
                        {
                            string tag = ((UserControl)((AdornerDecorator)tabItem.Content).Child).Tag.ToString(); // Need tag that matches help content topic
                            HelpSystemManager.HelpContentTopic topic;
                            if (!string.IsNullOrEmpty(tag) && Enum.TryParse<HelpSystemManager.HelpContentTopic>(tag, out topic))
                            {
                                HelpSystemManager.ShowHelpContent(topic);
                            }
                        }
                    }
                    if ((object)e != null)
                    {
                        // Marking F1 handled stops it from reaching other key handlers.
                        e.Handled = true;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region Validations

        /// <summary>
        /// Walks the visual tree under the tab content. Every control is checked, because &amp;=
        /// does not stop early. A tab with no TextBoxes or ComboBoxes, or whose content is not yet
        /// in the visual tree, counts as valid.
        /// </summary>
        private bool IsCurrentTabValid(TabItem currentTabItem)
        {
            bool valid = true;
            List<TextBox> textBoxesInCurrentTab = GetAllTabItemsTextBoxChildren(currentTabItem.Content as DependencyObject);
            foreach (TextBox textBox in textBoxesInCurrentTab)
            {
                bool hasError = Validation.GetHasError(textBox);
                valid &= !hasError;    // if any item has an error, return false
            }
            List<ComboBox> comboBoxesInCurrentTab = GetAllTabItemComboBoxChildren(currentTabItem.Content as DependencyObject);
            foreach (ComboBox comboBox in comboBoxesInCurrentTab)
            {
                bool hasError = Validation.GetHasError(comboBox);
                valid &= !hasError;    // if any item has an error, return false
            }
            return valid;
        }

        /// <summary>
        /// Depth-first search of the visual tree below parent, excluding parent itself. TextBoxes
        /// inside other controls' templates are collected too, in tree order.
        /// </summary>
        public List<TextBox> GetAllTabItemsTextBoxChildren(DependencyObject parent)
        {
            var childTextBoxes = new List<TextBox>();
            int childCount = VisualTreeHelper.GetChildrenCount(parent);

            for (int i = 0; i < childCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is TextBox)
                {
                    childTextBoxes.Add(child as TextBox);
                }

                childTextBoxes.AddRange(GetAllTabItemsTextBoxChildren(child));
            }
            return childTextBoxes;
        }

        /// <summary>
        /// Same recursive search as GetAllTabItemsTextBoxChildren, collecting ComboBoxes instead.
        /// </summary>
        public List<ComboBox> GetAllTabItemComboBoxChildren(DependencyObject parent)
        {
            var childComboBoxes = new List<ComboBox>();
            int childCount = VisualTreeHelper.GetChildrenCount(parent);

            for (int i = 0; i < childCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is ComboBox)
                {
                    childComboBoxes.Add(child as ComboBox);
                }

                childComboBoxes.AddRange(GetAllTabItemComboBoxChildren(child));
            }
            return childComboBoxes;
        }
        #endregion
    }
}
