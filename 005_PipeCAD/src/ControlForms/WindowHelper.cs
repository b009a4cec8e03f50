/*
 * Builds and navigates a three-level results tree of layers, detectors and holes. FillTreeView
 * copies the visible items of the main window's tree into the given tree. It keeps a detector only
 * when a results database matches it, and a hole only when that database holds entries for it.
 * HighlightTreeView then finds an item by Tag and focuses it; the copies reuse the originals' Tag
 * values, so tags match across both trees.
 */
using PipeCAD.CadObjects;
using PipeCAD.Core;
using PipeCAD.Languages;
using PipeCAD.Misc;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using PipeCAD.Drawings;
using System.Windows.Media.Media3D;

namespace PipeCAD.ControlForms
{
    public class WindowHelper
    {
        /// <summary>
        /// A linear search that returns the first database whose detector's layer Tag equals the
        /// item's Tag. It compares with Equals, so boxed values match by value, and returns null
        /// when nothing matches or the lookup throws.
        /// </summary>
        private static ResultsObjectDatabase GetDatabaseFromDetectorItem(object detectorTag, List<ResultsObjectDatabase> resultsDatabase)
        {
            try
            {
                for (int i = 0; i < resultsDatabase.Count; i++)
                {
                    if (resultsDatabase[i].GetDetector() != null)
                        if (resultsDatabase[i].GetDetector().Layer.Tag.Equals(detectorTag))
                        {
                            return resultsDatabase[i];
                        }
                }
            }
            catch { }
            return null;
        }

        public static void FillTreeView(TreeView mainTreeView, List<ResultsObjectDatabase> resultsDatabase)
        {            
            try
            {
                // Clearing first lets the method be called repeatedly without duplicating entries.
                mainTreeView.Items.Clear();
                foreach (TreeViewItem layer in MainWindow.Singleton.mainTreeView.Items)
                {
                    TreeViewItem newObject;

                    if (layer.Visibility == System.Windows.Visibility.Visible)
                    {
                        // Layers and detectors are created non-focusable, so among the copied
                        // items only holes can take focus.
                        newObject = new TreeViewItem
                        {
                            Header = layer.Header,
                            Tag = layer.Tag,
                            Focusable = false
                        };

                        foreach (TreeViewItem detector in layer.Items)
                        {
                            if (detector.Visibility == System.Windows.Visibility.Visible)
                            {
                                TreeViewItem newObject2 = new TreeViewItem
                                {
                                    Header = detector.Header,
                                    Tag = detector.Tag,
                                    Focusable = false
                                };
                                ResultsObjectDatabase database = GetDatabaseFromDetectorItem(detector.Tag, resultsDatabase);
                                if (database != null)
                                {
                                    foreach (TreeViewItem holeItem in detector.Items)
                                    {
                                        if (holeItem.Visibility == System.Windows.Visibility.Visible)
                                        {
                                            // A hole is listed only if its result list is
                                            // non-empty and its Tag is positive. The Tag must be a
                                            // boxed int, or the cast throws into the outer catch
                                            // and ends the build.
                                            if (database.GetHoleDatabase(holeItem).Count > 0 && (int)holeItem.Tag > 0)
                                            {
                                                TreeViewItem newObject3 = new TreeViewItem
                                                {
                                                    Header = holeItem.Header,
                                                    Tag = holeItem.Tag,
                                                };

                                                newObject2.Items.Add(newObject3);
                                                newObject2.IsExpanded = true;
                                            }
                                        }
                                    }
                                    // A detector is added once a database matches it, even when
                                    // none of its holes qualified.
                                    newObject.Items.Add(newObject2);
                                    newObject.IsExpanded = true;
                                }
                            }
                        }

                        // Every visible layer is added, whether or not any detector under it had
                        // results.
                        mainTreeView.Items.Add(newObject);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Searches depth-first, checking each item before its children, and focuses the first item
        /// whose Tag equals the given one. It returns false when nothing matches or when an item
        /// without a Tag makes Equals throw.
        /// </summary>
        public static bool HighlightTreeView(TreeView mainTreeView, object tag)
        {
            try
            {
                foreach (TreeViewItem layer in mainTreeView.Items)
                {
                    if (layer.Tag.Equals(tag))
                    {
                        layer.Focus();
                        return true;
                    }
                    if (layer.HasItems)
                    {
                        foreach (TreeViewItem detector in layer.Items)
                        {
                            if (detector.Tag.Equals(tag))
                            {
                                detector.Focus();
                                return true;
                            }
                            if (detector.HasItems)
                            {
                                foreach (TreeViewItem hole in detector.Items)
                                {
                                    if (hole.Tag.Equals(tag))
                                    {
                                        hole.Focus();
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
                return false;
            }
            catch { return false; }
        }
    }
}
