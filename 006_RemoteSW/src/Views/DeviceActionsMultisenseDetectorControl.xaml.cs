/*
 * Code-behind for a user control whose constructor only loads its markup, so the control adds no
 * behaviour of its own.
 */
using RemoteSW.ViewModels;
using System.Windows;
using System.Windows.Controls;


namespace RemoteSW.Views
{
    /// <summary>
    /// Interaction logic for DeviceActionsMultisenseDetectorControl.xaml
    /// </summary>
    public partial class DeviceActionsMultisenseDetectorControl : UserControl
    {

        public DeviceActionsMultisenseDetectorControl()
        {
            InitializeComponent();
        }
    }
}
