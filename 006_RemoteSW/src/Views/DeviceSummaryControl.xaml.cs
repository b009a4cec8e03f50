/*
 * Keeps the log and act expanders mutually exclusive.
 */
using System.Windows;
using System.Windows.Controls;

namespace RemoteSW.Views
{
    /// <summary>
    /// Interaction logic for DeviceSummaryControl.xaml
    /// </summary>
    public partial class DeviceSummaryControl : UserControl
    {
        public DeviceSummaryControl()
        {
            InitializeComponent();
        }

        private void OnExpanded_Log(object sender, RoutedEventArgs e)
        {
            // Expanding the log collapses act, and collapsing the log in OnCollapsed_Log reopens
            // act, so after either handler exactly one of the two is open.
            expanded_log.IsExpanded = true;
            expanded_act.IsExpanded = false;
        }

        private void OnCollapsed_Log(object sender, RoutedEventArgs e)
        {
            expanded_log.IsExpanded = false;
            expanded_act.IsExpanded = true;
        }
    }
}
