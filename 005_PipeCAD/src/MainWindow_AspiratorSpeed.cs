/*
 * Handles a click on one of the numbered aspirator speed entries that AddMenuAspiratorSpeed
 * builds. The entry's position in the menu becomes the speed of the detector that owns the current
 * pipe run. For the HSSD2 and MULTISENSE detector types, the speed is also written to the internal
 * hole-calculation options under that type's node. Only the clicked entry is left checked.
 */
using System;
using System.Windows;
using PipeCAD.Misc;
using PipeCAD.CadObjects;
using PipeCAD.Drawings;
using Microsoft.Win32;
using PipeCAD.Core;
using PipeCAD.Languages;
using PipeCAD.Dialogs;
using HelixToolkit.Wpf;
using System.Windows.Controls;

namespace PipeCAD
{
    public partial class MainWindow
    {
        #region menuItem_AspiratorSpeed_Click
        /// <summary>
        /// Change the aspirator speed of the current pipe run's detector and store it in the settings
        /// </summary>
        private void menuItem_AspiratorSpeed_Click(Object sender, RoutedEventArgs e)
        {
            try
            {
                // Counts entries 1-based because it is increased before the comparison: the first
                // entry gives speed 1 and the third gives 3, matching the headers "1", "2", "3"
                // that AddMenuAspiratorSpeed writes.
                int i = 0;
                if (sender is MenuItem)
                {
                    foreach (MenuItem item in menuItem_AspiratorSpeed.Items)
                    {
                        i++;
                        // The loop does not stop at the match, so every entry is unchecked,
                        // including those after the clicked one; the clicked entry is then checked
                        // again below.
                        item.IsChecked = false;

                        if (item == sender)
                        {
                            item.IsChecked = true;
                            PipecadObjectDatabase db = Pipecad.Singleton.ObjectsDatabase;
                            if (db != null)
                            {
                                // The detector comes from the current pipe run, not from the menu,
                                // so the speed goes to whichever detector owns that run at click
                                // time.
                                DetectorObject detector = db.GetDetectorFromPipeRun(PiperunManager.Singleton.CurrentPipe);
                                if (detector != null)
                                {
                                    detector.AspiratorSpeed = i;

                                    switch (detector.GetDetectorType())
                                    {
                                        case DetectorObject.detectorType.HSSD2:
                                            {
                                                // Add results to XML 
                                                XmlReader.Singleton.SetInternalData(
                                                    XmlReader.InternalTitle.HOLECALCOPTIONS,
                                                    XmlReader.Node.HSSD2,
                                                    XmlReader.InternalNode.SPEED,
                                                    detector.AspiratorSpeed.ToString());
                                            }
                                            break;
                                        case DetectorObject.detectorType.MULTISENSE:
                                            {
                                                // Add results to XML 
                                                XmlReader.Singleton.SetInternalData(
                                                    XmlReader.InternalTitle.HOLECALCOPTIONS,
                                                    XmlReader.Node.MODULASER,
                                                    XmlReader.InternalNode.SPEED,
                                                    detector.AspiratorSpeed.ToString());
                                            }
                                            break;
                                        // Other detector types keep the new speed on the object
                                        // only.
                                        default:
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is shown in a message box; entries unchecked before it stay
                // unchecked.
                MessageBox.Show(ex.Message);
            }
        }
        #endregion
    }
}
