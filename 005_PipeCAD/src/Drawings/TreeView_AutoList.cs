using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace PipeCAD.Drawings
{
    /// <summary>
    /// The tree items of the auto hole list shown by MainWindow.AutoHoleTreeTree.
    /// </summary>
    public class TreeView_AutoList
    {
        private static TreeView_AutoList _singleton;

        private readonly List<TreeViewItem> _items = new List<TreeViewItem>();

        public static TreeView_AutoList Singleton()
        {
            if (_singleton == null)
                _singleton = new TreeView_AutoList();
            return _singleton;
        }

        public List<TreeViewItem> getAllItems()
        {
            return _items;
        }

        /// <summary>
        /// True when the item is a child of one of the list's items.
        /// </summary>
        public bool isChild(TreeViewItem item)
        {
            return _items.Any(parent => parent.Items.Contains(item));
        }
    }
}
