using System.Windows;

namespace PipeCAD
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Constructor: creates and shows the main window, which does the set-up and opens a file named on the command line
        /// </summary>
        public App()
        {
            MainWindow mainWindow = new MainWindow();
            mainWindow.Show();
        }
    }
}
