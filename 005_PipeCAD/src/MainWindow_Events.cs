/*
 * Fills the main tree view from the auto-hole list and handles the context-menu and double-click
 * events on its items. AutoHoleTreeTree rebuilds the tree, expands both levels and aligns any
 * nested list box to the left with the help of FindChildControl. The click handlers read the first
 * number in the selected item's header and select that item. The double-click handler keeps the
 * highlighted child in treeSelectedItem and swaps the colors of the old and new items.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using PipeCAD.Misc;
using Microsoft.Win32;
using PipeCAD.CadObjects;
using PipeCAD.Drawings;
using PipeCAD.Core;
using System.Windows.Media.Media3D;
using PipeCAD.Languages;
using PipeCAD.ControlForms;
using Xceed.Wpf.AvalonDock.Layout;
using System.Windows.Threading;
using System.Text.RegularExpressions;

namespace PipeCAD
{
    public partial class MainWindow
    {
        /// <summary>
        /// Child item currently highlighted by a double-click. Its colors are reset when another
        /// child is chosen.
        /// </summary>
        private TreeViewItem treeSelectedItem;
        /// <summary>
        /// While true, double-clicks do not change the highlighted item.
        /// </summary>
        private bool popUpchecked;

        #region AutoHole TreeView
        private void AutoHoleTreeTree()
        {
            if (mainTreeView != null && mainTreeView.Items != null)
            {
                // Clear old items
                mainTreeView.Items.Clear();

                // Add AutoHoleList
                foreach (TreeViewItem newAHintem in TreeView_AutoList.Singleton().getAllItems())
                {
                    newAHintem.IsExpanded = true;
                    mainTreeView.Items.Add(newAHintem);

                    
                    foreach (TreeViewItem myItem in newAHintem.Items)
                    {
                        myItem.IsExpanded = true;
                        // Returns null until the item's template has produced visual children,
                        // which is why the result is checked before use.
                        ListBox nestedListBox = FindChildControl<ListBox>(myItem);
                        if (nestedListBox != null)
                            nestedListBox.HorizontalAlignment = HorizontalAlignment.Left;
                    }
                }
            }
        }
        /// <summary>
        /// Finds a Child of a given item in the visual tree.
        /// </summary>
        /// <param name="parent">A direct parent of the queried item.</param>
        /// <typeparam name="T">The type of the queried item.</typeparam>
        /// <returns>The first child item that matches the submitted type parameter.
        /// If not matching item can be found, null is being returned.</returns>
        public static T FindChildControl<T>(DependencyObject parent) where T : DependencyObject
        {
            // Depth-first search: each child is tested, then its whole subtree is searched before
            // the next sibling, so the first match in that order is returned. The parent itself is
            // never tested. For example, a ListBox inside a Grid inside a Border is found through
            // two recursive calls.
            int count = VisualTreeHelper.GetChildrenCount(parent);

            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);

                if (child != null && child is T)
                {
                    return (T)child;
                }
                else
                {
                    T hit = FindChildControl<T>(child);
                    if (hit != null)
                        return hit;
                }
            }
            return null;
        }
        private void TreeView_AutoHole_Click(Object sender, RoutedEventArgs e)
        {
                if (sender is MenuItem)
                {
                    TreeViewItem item = (TreeViewItem)mainTreeView.SelectedItem;
                    if (item == null)
                        return;

                    // Reads the first run of digits in the header, for example 12 from "Hole 12
                    // (3)". Convert.ToInt16 throws OverflowException for numbers above 32767.
                    string txt = item.Header.ToString();
                    System.Text.RegularExpressions.Regex rgx = new System.Text.RegularExpressions.Regex(@"\d+");
                    var result = rgx.Matches(txt);
                    if(result.Count > 0)
                    {
                        int HoleIndex = Convert.ToInt16(result[0].ToString());

                        item.IsSelected = true;
                    }
                }
        }

        private void TreeView_AutoHoleSection_Click(Object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem)
            {
                TreeViewItem item = (TreeViewItem)mainTreeView.SelectedItem;
                if (item == null)
                    return;

                string txt = item.Header.ToString();
                System.Text.RegularExpressions.Regex rgx = new System.Text.RegularExpressions.Regex(@"\d+");
                var result = rgx.Matches(txt);
                if (result.Count > 0)
                {
                    int HoleIndex = Convert.ToInt16(result[0].ToString());
                    item.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// treeveiw DoubleClick Event
        /// </summary>
        private void TreeView_DoubleClick(Object sender, RoutedEventArgs e)
        {
            TreeViewItem focusedItem;
            // The sender is the clicked item when the event comes from a TreeViewItem. Otherwise
            // the tree's current selection is used.
            if(sender is TreeViewItem)
                focusedItem = (TreeViewItem)sender;
            else
                focusedItem = (TreeViewItem)mainTreeView.SelectedItem;
            if (focusedItem == null)
                return;

            string txt = focusedItem.Header.ToString();
            
            // Highlights only children of the auto-hole list, only when a different child is
            // chosen, and only while popUpchecked is false.
            if (TreeView_AutoList.Singleton().isChild(focusedItem) && treeSelectedItem != focusedItem && !popUpchecked)
            {
                // Puts the previous item back to a transparent background with white text before
                // highlighting the new one.
                if (treeSelectedItem != null)
                {
                    treeSelectedItem.Background = Brushes.Transparent;
                    treeSelectedItem.Foreground = Brushes.White;
                }
                treeSelectedItem = focusedItem;
                mainTreeView.BorderThickness = new Thickness(1);
                treeSelectedItem.Background = Brushes.DarkGray;
                treeSelectedItem.Foreground = Brushes.Black;

                // Stays -999 when the header is "STILT" or contains no digits.
                int HoleIndex = -999;
                if (txt != "STILT")
                {
                    System.Text.RegularExpressions.Regex rgx = new System.Text.RegularExpressions.Regex(@"\d+");
                    var result = rgx.Matches(txt);
                    if (result.Count > 0)
                        HoleIndex = Convert.ToInt16(result[0].ToString());
                }
            }
            // Marking the event handled keeps the double-click from bubbling up to parent tree
            // items and running this handler again for them.
            e.Handled = true;
        }
        #endregion
    }
}
