/*
 * Code-behind for the e-mail view; it only loads the XAML, an empty grid.
 */
using System.Windows.Controls;

namespace RemoteSW.Views
{
    public partial class DeviceEmailControl : UserControl
    {
        public DeviceEmailControl()
        {
            InitializeComponent();
        }
    }
}
