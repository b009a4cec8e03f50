/*
 * Code-behind for a display-only control: the constructor loads its XAML layout, and the class
 * holds no logic or state of its own.
 */
using System.Windows.Controls;


namespace RemoteSW.Views
{
    /// <summary>
    /// Interaction logic for DeviceMiscellaneousDisplayControl.xaml
    /// </summary>
    public partial class DeviceMiscellaneousDisplayControl : UserControl
    {
        public DeviceMiscellaneousDisplayControl()
        {
            InitializeComponent();
        }

    }
}
