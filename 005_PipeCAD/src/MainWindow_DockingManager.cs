/*
 * When the docked 3D view is hidden while the main window is visible, highlights the Real3D button
 * in perspective mode and the 3D View button otherwise.
 */
using System;
using System.Windows;
using PipeCAD.Misc;
using PipeCAD.CadObjects;
using PipeCAD.Drawings;
using PipeCAD.Core;
using PipeCAD.ControlForms;
using HelixToolkit.Wpf;
using System.Windows.Media.Media3D;
using Xceed.Wpf.AvalonDock.Layout;


namespace PipeCAD
{
    public partial class MainWindow
    {
        private void layout3DView_Hidden(object sender, EventArgs e)
        {
            if (this.Visibility == Visibility.Visible)
            {
                if (Zoomer.Singleton.Perspective)
                {
                    menuItem_Real3D.Background = menuItem_PipeType.MouseOverBackground;
                }
                else
                {
                    menuItem_ThreeDView.Background = menuItem_Outline.MouseOverBackground;
                }
            }
        }
    }
}
