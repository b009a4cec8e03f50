/*
 * Code-behind for the device events view: the constructor takes its view model and makes it the
 * data context, with no other logic.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Connection;
using Microsoft.Win32;
using RemoteSW.ViewModels;
using System.Printing;
using System.Windows.Documents.Serialization;
using System.Windows.Xps;

namespace RemoteSW.Views
{
    public partial class DeviceEventsControl
    {
        #region Fields
        #endregion

        #region Privates Properties

        #endregion

        #region Constructors
        #endregion

        #region Public Properties
        public DeviceEventsControl(EventLogViewModel dataContext)
        {
            // Assigned before InitializeComponent so the elements it creates inherit this view
            // model as their data context while they are built.
            DataContext = dataContext;
            InitializeComponent();
        }
        #endregion


    }//end of class
}
