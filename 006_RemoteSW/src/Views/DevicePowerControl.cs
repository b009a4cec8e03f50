/*
 * Code-behind for the power screen: the constructor only loads its XAML layout, and the class has
 * no logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace RemoteSW.Views
{
    /// <summary>
    /// Interaction logic for DevicePowerControl.xaml
    /// </summary>
    public partial class DevicePowerControl : UserControl
    {
        #region Methods
        public DevicePowerControl()
        {
            InitializeComponent();
        }
        #endregion
    }
}
