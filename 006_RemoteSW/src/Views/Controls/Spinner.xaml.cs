/*
 * Spinner control whose code-behind only loads its markup; it keeps no state and handles no
 * events.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace RemoteSW.Views.Controls
{
    /// <summary>
    /// Logique d'interaction pour Spinner.xaml
    /// </summary>
    public partial class Spinner : UserControl
    {
        public Spinner()
        {
            InitializeComponent();
        }
    }
}
