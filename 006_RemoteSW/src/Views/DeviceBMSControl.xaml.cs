/*
 * Code-behind for the building-management settings control; the constructor only loads the markup
 * and adds no behaviour.
 */
using RemoteSW.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace RemoteSW.Views
{
    /// <summary>
    /// Interaction logic for DeviceBMSControl.xaml
    /// </summary>
    public partial class DeviceBMSControl : UserControl
    {
        public DeviceBMSControl()
        {
            InitializeComponent();
        }
    }
}
