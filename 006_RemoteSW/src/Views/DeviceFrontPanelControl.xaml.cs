/*
 * Code-behind for the front panel view, which only loads its XAML, an empty grid.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace RemoteSW.Views
{
	/// <summary>
	/// Logica di interazione per DeviceFrontPanelControl.xaml
	/// </summary>
	public partial class DeviceFrontPanelControl : UserControl
	{
		public DeviceFrontPanelControl()
		{
			InitializeComponent();
		}
	}
}
