/*
 * Manages the main tree view, which organises a drawing into three levels: floors at the top,
 * detector items under each floor, and pipe-run items under each detector, with items matched by
 * an int identifier stored in their Tag. One shared instance, reached through Singleton, holds the
 * selected item in CurrentPipe. SelectPipeRun sets that item from an identifier, repaints the
 * highlight, redraws the objects and switches the menus. Identifiers come from a static counter in
 * GetNextIdentifier that skips any Tag already in the tree, and ResetTagIdentifier restarts it.
 * GetFloor and IsDrawableObject relate drawing objects to the floor, detector or pipe run of a
 * tree item.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using static PipeCAD.Core.Common;
using PipeCAD.CadObjects;

namespace PipeCAD.Drawings
{
    public class PiperunManager
    {
        #region Attributes

        /// <summary>
        /// Selected tree item. SelectPipeRun may set it to a floor, detector or pipe-run item, or
        /// to null when the identifier is not found. AddDetectorTreeView and RefreshBackground read
        /// it.
        /// </summary>
        public TreeViewItem CurrentPipe;

        public View CurrentView;

        /// <summary>
        /// Identifier for the creation of treeViewItems
        /// </summary>
        private static int _treeViewIdentifier;

        #endregion

        #region Singleton

        /// <summary>
        /// Shared instance. The getter creates one on first use, and the constructor also
        /// overwrites it, so the most recently constructed manager becomes the shared one.
        /// </summary>
        private static PiperunManager _singleton;

        public static PiperunManager Singleton
        {
            get
            {
                if (_singleton == null)
                {
                    _singleton = new PiperunManager();
                }

                return _singleton;
            }
            set
            {
                if (_singleton != value)
                {
                    _singleton = value;
                }
            }
        }

        /// <summary>
        /// The top-level items of the main tree view are the floors.
        /// </summary>
        public ItemCollection GetListOfFloors()
        {
            return MainWindow.Singleton.mainTreeView.Items;
        }

        public ItemCollection GetListOfItemsInParent(TreeViewItem parent)
        {
            return parent.Items;
        }

        public PiperunManager()
        {
            Singleton = this;

            CurrentPipe = null;
            CurrentView = View.FRONT_VIEW;
        }

        /// <summary>
        /// Resets the identifier of the Tags that are used for the treeview items
        /// </summary>
        public void ResetTagIdentifier()
        {
            // GetNextIdentifier pre-increments and skips Tags already in use, so after a reset it
            // returns the lowest unused value from 1 upward.
            _treeViewIdentifier = 0;
        }

        /// <summary>
        /// Empties the tree from the bottom level up (pipe runs, then detectors, then floors), then
        /// drops the shared instance so the next Singleton access builds a new manager. Any
        /// exception is swallowed, and the remaining steps are then left undone.
        /// </summary>
        public void Dispose()
        {
            try
            {
                foreach (TreeViewItem myTvi in MainWindow.Singleton.mainTreeView.Items)
                {
                    if (myTvi.HasItems)
                    {
                        foreach (TreeViewItem myTvi2 in myTvi.Items)
                        {
                            if (myTvi2.HasItems)
                            {
                                myTvi2.Items.Clear();
                            }
                        }
                        myTvi.Items.Clear();
                    }
                }
                MainWindow.Singleton.mainTreeView.Items.Clear();

                Singleton = null;
                CurrentPipe = null;
            }
            catch { }
        }

        #endregion Singleton

        #region Methods

        /// <summary>
        /// Shows the first N children of the detector's layer, where N is the detector's pipe
        /// count, and collapses the rest, except index 4, which always stays visible. For example,
        /// with 2 pipes and 6 children, indexes 0, 1 and 4 show while 2, 3 and 5 collapse.
        /// </summary>
        public static void EnablePipeRunMenus(DetectorObject detector)
        {
            try
            {
                TreeViewItem layer = detector.Layer;
                if (layer != null)
                {
                    for (int i = 0; i < layer.Items.Count; i++)
                    {
                        if (i + 1 > detector.GetNumberOfPipes() && i != 4)
                        {
                            ((TreeViewItem)layer.Items[i]).Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            ((TreeViewItem)layer.Items[i]).Visibility = Visibility.Visible;
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Searches the three tree levels depth-first and returns the first item whose Tag equals
        /// the identifier as a boxed int. No match gives null. Any exception, such as a null Tag,
        /// also ends the search with null.
        /// </summary>
        public static TreeViewItem GetTreeViewItemFromIdentifier(int identifier)
        {
            try
            {
                foreach (TreeViewItem myTvi in MainWindow.Singleton.mainTreeView.Items)
                {
                    if (myTvi.Tag.Equals(identifier))
                    {
                        return myTvi;
                    }

                    foreach (TreeViewItem myTvi1 in myTvi.Items)
                    {
                        if (myTvi1.Tag.Equals(identifier))
                        {
                            return myTvi1;
                        }

                        foreach (TreeViewItem myTvi2 in myTvi1.Items)
                        {
                            if (myTvi2.Tag.Equals(identifier))
                            {
                                return myTvi2;
                            }
                        }
                    }
                }
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Returns the zero-based index of the item among its parent's children. An item that has
        /// children gives 0, and so does an item whose parent is not a tree item, such as a floor.
        /// Errors are shown in a message box and also give 0.
        /// </summary>
        public static int GetPipePosition(TreeViewItem piperun)
        {
            try
            {
                int i = 0;

                if (piperun.HasItems)
                {
                    return i;
                }

                if (piperun.Parent is TreeViewItem)
                {
                    foreach (TreeViewItem myTvi in ((TreeViewItem)piperun.Parent).Items)
                    {
                        if (myTvi == piperun)
                        {
                            return i;
                        }
                        i++;
                    }
                }

                return i;
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// Returns the child at index i under the detector's layer. An out-of-range index or a null
        /// layer gives null.
        /// </summary>
        public static TreeViewItem GetTreeViewFromPosition(DetectorObject detector, int i)
        {
            TreeViewItem tvi = detector.Layer;

            try
            {
                return (TreeViewItem)tvi.Items[i];
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Climbs parent links until it reaches the item directly under the tree view, which is the
        /// floor. Null input gives null. A parent that is not a tree item makes the cast fail,
        /// which also gives null.
        /// </summary>
        public static TreeViewItem GetFloor(TreeViewItem tvi)
        {
            try
            {
                if (tvi == null)
                {
                    return null;
                }
                if (tvi.Parent is TreeView)
                {
                    return tvi;
                }

                return GetFloor((TreeViewItem)tvi.Parent);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Select the pipe run with the passed identifier, also set the menu visibilities
        /// </summary>
        /// <param name="piperun">identifier for pipe run</param>
        /// <param name="highlightMenu">should highlight menu be set?</param>
        public void SelectPipeRun(int piperun, bool highlightMenu = true)
        {
            try
            {
                SolidColorBrush _transparentColor = Brushes.Transparent;
                SolidColorBrush _highlightColor = Brushes.PeachPuff;
                // An unknown identifier sets CurrentPipe to null, so the loop below clears every
                // highlight and nothing is reselected.
                CurrentPipe = GetTreeViewItemFromIdentifier(piperun);

                // Clears the highlight on every floor, detector and pipe-run item before the new
                // selection is painted.
                foreach (TreeViewItem myTvi in MainWindow.Singleton.mainTreeView.Items)
                {
                    foreach (TreeViewItem myTvi1 in myTvi.Items)
                    {
                        foreach (TreeViewItem myTvi2 in myTvi1.Items)
                        {
                            myTvi2.Background = _transparentColor;
                        }
                        myTvi1.Background = _transparentColor;
                    }
                    myTvi.Background = _transparentColor;
                }

                if (CurrentPipe != null)
                {
                    Core.PipecadObjectDatabase myDb = Core.Pipecad.Singleton.ObjectsDatabase;

                    CurrentPipe.Background = _highlightColor;
                    CurrentPipe.Foreground = Brushes.Black;
                    if (!CurrentPipe.IsSelected)
                    {
                        CurrentPipe.IsSelected = true;
                    }
                    Core.Pipecad.Singleton.RedrawAllObjects(false);

                    // Pipe-object menus are enabled only for items that have no children and are
                    // not floors. A floor, or any item with children, disables them.
                    if (CurrentPipe.HasItems || CurrentPipe.Parent is TreeView)
                    {
                        MainWindow.Singleton.EnablePipeObjects(false);
                    }
                    else
                    {
                        MainWindow.Singleton.EnablePipeObjects(true);
                    }
                    MainWindow.Singleton.AddMenuAspiratorSpeed(myDb.GetDetectorFromPipeRun(Singleton.CurrentPipe));
                }
            }
            catch { }
        }

        /// <summary>
        /// Decides whether an object belongs with the given tree item. It matches objects on the
        /// item's own layer (except DrawingObject), detectors whose layer is the item's parent, and
        /// labels on the item's parent or floor. It also matches the listed floor-level types and
        /// DrawingObject when they sit on the item's floor, and cursors always. Otherwise it
        /// recurses into the children, so an item matches anything any of its descendants matches.
        /// Any exception gives false.
        /// </summary>
        public bool IsDrawableObject(CadObject cadObject, TreeViewItem tvi)
        {
            try
            {
                if (cadObject.Layer == tvi && !(cadObject is DrawingObject))
                {
                    return true;
                }
                if (cadObject is DetectorObject && tvi.Parent == cadObject.Layer)
                {
                    return true;
                }
                if (cadObject is LabelObject)
                {
                    if (tvi.Parent == cadObject.Layer || cadObject.Layer == GetFloor(tvi))
                    {
                        return true;
                    }
                }
                if (cadObject is OutlineObject || cadObject is BezierObject 
                         || cadObject is PSUObject || cadObject is BatteriesObject 
                         || cadObject is BurnerObject|| cadObject is DxfObject
                         || cadObject is DisplayObject)
                {
                    if (cadObject.Layer == GetFloor(tvi))
                    {
                        return true;
                    }
                }
                if (cadObject is DrawingObject)
                {
                    if (cadObject.Layer == GetFloor(tvi))
                    {
                        return true;
                    }
                }
                if (cadObject is CursorObject)
                {
                    return true;
                }

                // Example: for a floor item, an object whose Layer is a pipe run under that floor
                // fails the direct checks at the floor but matches once the recursion reaches that
                // pipe run.
                foreach (TreeViewItem tviChild in tvi.Items)
                {
                    if (IsDrawableObject(cadObject, tviChild))
                    {
                        return true;
                    }
                }

                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// creates a new floor treeviewItem
        /// </summary>
        /// <returns>treeviewItem</returns>
        public TreeViewItem CreateFloor()
        {
            TreeViewItem tviFloor = new TreeViewItem();
            tviFloor.Header = Languages.Translator.GetString("MENUITEM_FLOOR", "Floor");
            tviFloor.IsExpanded = true;
            // The tag is taken before the item is added, so GetNextIdentifier does not yet see
            // this new item in the tree.
            tviFloor.Tag = GetNextIdentifier();

            MainWindow.Singleton.mainTreeView.Items.Add(tviFloor);
            return tviFloor;
        }

        /// <summary>
        /// Puts the detector item under the floor of the current selection. With no selection, or
        /// no floor found for it, a new floor is created to hold it.
        /// </summary>
        public void AddDetectorTreeView(TreeViewItem tvi)
        {
            TreeViewItem tviFloor = GetFloor(CurrentPipe);
            if (tviFloor == null)
            {
                CreateFloor().Items.Add(tvi);
            }
            else
            {
                tviFloor.Items.Add(tvi);
            }
        }

        /// <summary>
        /// increments the identifier until no treeview item uses it and returns it
        /// </summary>
        public int GetNextIdentifier()
        {
            // Every Tag in the three levels must be a boxed int, because the casts below throw
            // otherwise and nothing here catches the exception.
            bool exists = true;
            while (exists)
            {
                exists = false;
                // Example: with Tags 1, 2 and 4 in use and the counter at 0, values 1 and 2 are
                // found and skipped, so 3 is returned. A later call then skips 4 and returns 5.
                _treeViewIdentifier++;

                foreach (TreeViewItem tvi in MainWindow.Singleton.mainTreeView.Items)
                {
                    if ((int)tvi.Tag == System.Math.Abs(_treeViewIdentifier))
                    {
                        exists = true; //test for floor parents
                        // continue only moves on to the next sibling, so the scan still finishes.
                        // Because exists is set, the outer while then retries with the next value.
                        continue;
                    }
                    foreach (TreeViewItem tvi1 in tvi.Items)
                    {
                        if ((int)tvi1.Tag == System.Math.Abs(_treeViewIdentifier))
                        {
                            exists = true;
                            continue;
                        }
                        foreach (TreeViewItem tvi2 in tvi1.Items)
                        {
                            if ((int)tvi2.Tag == System.Math.Abs(_treeViewIdentifier))
                            {
                                exists = true;
                                continue;
                            }
                        }
                    }
                }
            }
            return _treeViewIdentifier;
        }

        /// <summary>
        /// Shows each detector-level item only if some detector in the object database uses it as
        /// its Layer, and collapses the rest. Floors and pipe-run items keep their current
        /// visibility.
        /// </summary>
        public void RedrawAllTvis()
        {
            try
            {
                System.Collections.Generic.List<DetectorObject> listDetectors = Core.Pipecad.Singleton.ObjectsDatabase.GetDetectorsList();
                foreach (TreeViewItem tviFloor in MainWindow.Singleton.mainTreeView.Items)
                {
                    foreach (TreeViewItem tviDetector in tviFloor.Items)
                    {
                        bool tviShouldShow = false;
                        foreach (DetectorObject detector in listDetectors)
                        {
                            if (detector.Layer == tviDetector)
                            {
                                tviDetector.Visibility = Visibility.Visible;
                                tviShouldShow = true;
                                break;
                            }
                        }
                        if (!tviShouldShow)
                        {
                            tviDetector.Visibility = Visibility.Collapsed;
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// CurrentPipe must be set before this call, because a null selection throws here.
        /// </summary>
        public void RefreshBackground()
        {
            CurrentPipe.Background = Brushes.PeachPuff;
        }

        #endregion
    }
}
