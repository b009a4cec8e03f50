/*
 * Stand-in for Xceed.Wpf.AvalonDock's DockingManager (the package is not served): a plain host
 * that shows its LayoutRoot, with the DocumentContextMenu PipeCAD hides.
 */
using System.Windows.Controls;
using System.Windows.Markup;
using Xceed.Wpf.AvalonDock.Layout;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/avalondock", "Xceed.Wpf.AvalonDock")]
[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/avalondock", "Xceed.Wpf.AvalonDock.Layout")]

namespace Xceed.Wpf.AvalonDock
{
    [ContentProperty("Layout")]
    public class DockingManager : Decorator
    {
        public DockingManager()
        {
            DocumentContextMenu = new ContextMenu();
        }

        public LayoutRoot Layout
        {
            get { return Child as LayoutRoot; }
            set { Child = value; }
        }

        public ContextMenu DocumentContextMenu { get; set; }
    }
}
