/*
 * Code-behind for the actions control of one device type; the constructor only loads the markup
 * and adds no behaviour.
 */
using System.Windows;
using System.Windows.Controls;
using RemoteSW.ViewModels;

namespace RemoteSW.Views
{
    /// <summary>
    /// Interaction logic for DeviceActionsTelrovexControl.xaml
    /// </summary>
    public partial class DeviceActionsTelrovexControl : UserControl
    {

        public DeviceActionsTelrovexControl()
        {
            InitializeComponent();
        }

    }
}
