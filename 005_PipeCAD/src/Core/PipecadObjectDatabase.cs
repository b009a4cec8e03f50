/*
 * Holds the document's CAD objects in one ordered list and answers every question the editor asks
 * about them: lookups by type, layer, floor, position or identifier, counts, hover and selection,
 * removal and moving. OnMouseOver is the hit-test entry point; it sets at most one object's
 * IsMouseOver flag, writes a status line into MainWindow.Singleton.text_2ptLength, and
 * GetObjectBelow, IsObjectBelow and SelectItemOnClick act on that result afterwards. The
 * IsSelected flags do double duty: besides user selection, ReorderPipes, RecursiveOrder and the
 * endcap walks use them as visited marks, so those calls change the selection. List order matters,
 * because hit tests scan from the end and most lookups return the first match from the start.
 */
using System.Collections.Generic;
using PipeCAD.CadObjects;
using System.Windows.Controls;
using PipeCAD.Misc;
using System.Linq;
using PipeCAD.Drawings;
using System.Windows.Media.Media3D;
using System.Windows;
using PipeCAD.Languages;

namespace PipeCAD.Core
{
    /// <summary>  
    /// Class that stores the document (cadobjects)  
    /// </summary>  
    public class PipecadObjectDatabase
    {
        #region Public Members  

        /// <summary>  
        /// Stores the document CAD objects (pipes, holes, detectors, ancillaries, labels...)  
        /// </summary>  
        public List<CadObject> CadObjectsDatabase;

        /// <summary>  
        /// Clones this PipecadObjectDatabase instance  
        /// </summary>  
        /// <returns>The cloned object</returns>  
        public PipecadObjectDatabase Clone()
        {
            // Each object is cloned and added in list order, so the pipe lookup below only sees
            // objects already copied. A hole is re-linked only when its parent pipe comes earlier
            // in the list than the hole itself.
            var clonedObject = new PipecadObjectDatabase();
            foreach (CadObject cadObject in CadObjectsDatabase)
            {
                CadObject newObject = cadObject.Clone();
                clonedObject.Add(newObject);

                // The hole's ParentPipe is pointed at the pipe found in the clone at the hole's
                // start position on the same layer. This way the copy does not refer to pipes of
                // the source database.
                if (newObject is CadObjects.HoleObject)
                {
                    CadObjects.HoleObject hole = (CadObjects.HoleObject)newObject;
                    CadObjects.PipeObject parentPipe = clonedObject.GetPipeOnPos(hole.StartPosition, hole.Layer);
                    // The link is set only when a pipe was found and its layer's Tag, read as an
                    // int, is zero or more. Otherwise the hole keeps whatever ParentPipe its own
                    // Clone gave it.
                    if (parentPipe != null && (int)parentPipe.Layer.Tag >= 0)
                    {
                        hole.ParentPipe = parentPipe;
                    }
                }
            }
            return clonedObject;
        }

        #endregion  

        /// <summary>  
        /// Constructor for the PipecadObjectDatabase class  
        /// </summary>  
        public PipecadObjectDatabase()
        {
            CadObjectsDatabase = new List<CadObject>();
        }  

        #region Public Methods


        /// <summary>
        /// Builds a bit mask with one bit per pipe slot of the detector. Bit i is set when any pipe
        /// sits on the detector layer's i-th child item. Example: a detector reporting 4 pipes,
        /// with pipes only on children 0 and 2, gives 1 + 4 = 5.
        /// </summary>
        public int GetOccupiedPipes(DetectorObject detector)
        {
            int nDegrees = detector.GetNumberOfPipes();
            int pipesMask = 0;
            // The count comes from detector.GetNumberOfPipes, and each index is used directly on
            // detector.Layer.Items. The detector layer needs at least that many child items.
            for (int i = 0; i < nDegrees; i++)
            {
                foreach (CadObject obj in CadObjectsDatabase.Where(s => s is PipeObject))
                {
                    if (((PipeObject)obj).Layer == (TreeViewItem)detector.Layer.Items[i])
                    {
                        pipesMask += (1 << i);
                        // One matching pipe is enough to mark the slot, so the inner scan stops at
                        // the first hit.
                        break;
                    }
                }
            }

            return pipesMask;
        }

        /// <summary>  
        /// Clear all the data in all the collections.  
        /// </summary>  
        public void ClearAll()
        {
            // Empties the list and then drops it, which leaves the field null. The list must be
            // reassigned before Add, Count or any query that iterates it is called again.
            if (CadObjectsDatabase != null)
            {
                CadObjectsDatabase.Clear();
            }

            CadObjectsDatabase = null;
        }

        /// <summary>
        /// Returns a new list of the selected objects in database order, or an empty list when
        /// nothing is selected.
        /// </summary>
        public List<CadObject> GetSelectedObjects()
        {
            List<CadObject> selectedObjects = new List<CadObject>();

            foreach (CadObject cadObjectsDatabase in this.CadObjectsDatabase)
            {
                if (cadObjectsDatabase.IsSelected)
                    selectedObjects.Add(cadObjectsDatabase);
            }
            return selectedObjects;
        }

        /// <summary>  
        /// Add a new CadObject to the cadObjectsDatabase  
        /// </summary>  
        /// <param name="cadObject">CadObject that you wish to add to the database</param>  
        public void Add(CadObject cadObject)
        {
            CadObjectsDatabase.Add(cadObject);
        }

        /// <summary>  
        /// Remove the specified CadObject cadObject from the cadObjectsDatabase
        /// And free up its resources.  
        /// </summary>  
        /// <param name="cadObject">CadObject to remove from the database</param>  
        public void Remove(CadObject cadObject)
        {
            // Disposes the object before it leaves the list and marks the project as changed. The
            // caller must not reuse the object afterwards.
            cadObject.Dispose();
            Common.ProjectChanged = true;
            CadObjectsDatabase.Remove(cadObject);
        }

        /// <summary>
        /// Same as Remove, including setting the project-changed flag, but without Dispose. The
        /// object stays usable, for example to be added elsewhere.
        /// </summary>
        public void RemoveWithoutDestroy(CadObject cadObject)
        {
            Common.ProjectChanged = true;
            CadObjectsDatabase.Remove(cadObject);
        }

        /// <summary>   
        /// Deselect all items and clear their mouse over state.  
        /// </summary>  
        public void DeselectAllItems()
        {
            // Returns quietly when ClearAll has nulled the list.
            if (CadObjectsDatabase == null)
                return;

            foreach (CadObject cadObject in CadObjectsDatabase)
            {
                // The selected flag is cleared on every object, not only on the ones that were
                // selected.
                cadObject.IsSelected = false;

                //If there is an element marked as OnMouseOver
                //we have to unmark it and repaint it
                if (cadObject.IsMouseOver)
                    cadObject.IsMouseOver = false;

                // Every object is repainted, even when its state did not change. On large
                // documents this makes the call cost one paint per object.
                cadObject.PaintObject();
            }
        }

        /// <summary>  
        /// Gets the number of CadObjects in the collection.  
        /// </summary>  
        /// <returns>Number of CadObjects in the collection.</returns>  
        public int Count()
        {
            return CadObjectsDatabase.Count;
        }

        /// <summary>
        /// Matches the layer argument against the object's own Layer directly, unlike the floor
        /// queries below, which go through PiperunManager.GetFloor. Returns the first burner in
        /// list order, or null when there is none or any exception occurs.
        /// </summary>
        public BurnerObject GetBurnerOnFloor(TreeViewItem layer)
        {
            try
            {
                foreach (CadObject obj in CadObjectsDatabase)
                {
                    if (obj is BurnerObject && obj.Layer == layer)
                    {
                        return (BurnerObject)obj;
                    }
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Collects the detectors whose layer resolves to the given floor through
        /// PiperunManager.GetFloor. An empty list means no match, while null means an exception was
        /// thrown, so callers must handle both.
        /// </summary>
        public List<DetectorObject> GetDetectorsOnFloor(TreeViewItem layer)
        {
            try
            {
                List<DetectorObject> detectorsOnFloor = new List<DetectorObject>();
                foreach (DetectorObject detector in CadObjectsDatabase.Where(s => s is DetectorObject))
                {
                    if (PiperunManager.GetFloor(detector.Layer) == layer)
                    {
                        detectorsOnFloor.Add(detector);
                    }
                }
                return detectorsOnFloor;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Same floor test as GetDetectorsOnFloor, applied to pipes. The local names say detector,
        /// but the list holds PipeObject items; null is returned on an exception.
        /// </summary>
        public List<PipeObject> GetPipesOnFloor(TreeViewItem layer)
        {
            try
            {
                List<PipeObject> detectorsOnFloor = new List<PipeObject>();
                foreach (PipeObject detector in CadObjectsDatabase.Where(s => s is PipeObject))
                {
                    if (PiperunManager.GetFloor(detector.Layer) == layer)
                    {
                        detectorsOnFloor.Add(detector);
                    }
                }
                return detectorsOnFloor;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Holes whose layer resolves to the given floor, in list order. An empty list when none
        /// match, null when an exception was thrown.
        /// </summary>
        public List<HoleObject> GetHolesOnFloor(TreeViewItem layer)
        {
            try
            {
                List<HoleObject> holesOnFloor = new List<HoleObject>();
                foreach (HoleObject hole in CadObjectsDatabase.Where(s => s is HoleObject))
                {
                    if (PiperunManager.GetFloor(hole.Layer) == layer)
                    {
                        holesOnFloor.Add(hole);
                    }
                }
                return holesOnFloor;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>  
        /// Marks as mouse over the object found at the specified position.  
        /// </summary>  
        /// <param name="snapPosition">Mouse position</param>  
        /// <param name="layer">Current layer</param>  
        /// <returns>CadObject founded or null if any.</returns>  
        public CadObject OnMouseOver(Coordinate snapPosition, TreeViewItem layer)
        {
            // Hit test in priority order, each pass scanning from the last object to the first so
            // later-added objects win. The passes are: point objects, then two-point objects, then
            // labels, then drawings and DXF objects, then, if shown, pipe or hole reference
            // markers. The first hit is flagged IsMouseOver, a status text is written for it, and
            // it is returned.
            try
            {
                // All hover flags are cleared first, so after this call at most one object carries
                // IsMouseOver.
                foreach (CadObject cad in CadObjectsDatabase)
                {
                    cad.IsMouseOver = false;
                }

                // Pass 1 covers holes, detectors, ancillaries, PSUs, batteries, burners and
                // displays. Only objects that IsDrawableObject reports as drawable on the current
                // layer can be hit.
                for (int i = CadObjectsDatabase.Count - 1; i >= 0; i--)
                {
                    CadObject cadObject = CadObjectsDatabase[i];
                    if (cadObject is HoleObject || cadObject is DetectorObject || cadObject is AncillaryObject || cadObject is PSUObject || cadObject is BatteriesObject || cadObject is BurnerObject || cadObject is DisplayObject)
                    {
                        if (PiperunManager.Singleton.IsDrawableObject(cadObject, layer))
                        {
                            // A hit is either the WPF figure reporting the mouse over it or the
                            // snapped position equal to the object's start coordinate.
                            if (cadObject.DrawingFigure.IsMouseOver || cadObject.StartPosition.AreCoordinatesEqual(snapPosition))
                            {
                                cadObject.IsMouseOver = true;
                                MainWindow.Singleton.text_2ptLength.Visibility = Visibility.Visible;

                                if (cadObject is HoleObject)
                                {
                                    HoleObject hole = (HoleObject)cadObject;
                                    // The hole size is shown through DoubleToFraction when the US
                                    // language is active, and with two decimals otherwise. Both
                                    // branches look up the same COMMON_MM key, differing only in
                                    // the fallback text.
                                    if (Translator.Singleton.IsUSLanguage)
                                    {
                                        MainWindow.Singleton.text_2ptLength.Text = Translator.GetString("EDIT_HOLE_HOLESIZE", "Hole size") + ": " + Translator.Singleton.DoubleToFraction(((HoleObject)cadObject).HoleSize) + " " + Translator.GetString("COMMON_MM", "mm");
                                    }
                                    else
                                    {
                                        MainWindow.Singleton.text_2ptLength.Text = Translator.GetString("EDIT_HOLE_HOLESIZE", "Hole size") + ": " + string.Format("{0:N2}", ((HoleObject)cadObject).HoleSize) + " " + Translator.GetString("COMMON_MM", "inches");
                                    }
                                    int holeNumber = hole.Index;
                                    // Index 0 is treated as "no number", so the hole number is
                                    // appended only for non-zero indexes.
                                    if (holeNumber != 0)
                                    {
                                        MainWindow.Singleton.text_2ptLength.Text += " " + Translator.GetString("DRILLSCHEDULE_HOLENUMBER", "Hole number") + ": " + holeNumber;
                                    }
                                    if (hole.ParentPipe != null)
                                    {
                                        // The straight-line distance from the parent pipe's start
                                        // to the hole is divided by 10000. It is then printed with
                                        // two decimals and the metres label.
                                        double distanceFromPipe = hole.ParentPipe.StartPosition.GetDistance(cadObject.StartPosition) / 10000;
                                        double pipeLength = hole.ParentPipe.Length;
                                        MainWindow.Singleton.text_2ptLength.Text += " " + Translator.GetString("DISTANCE", "Distance") + ": " + string.Format("{0:N2}", distanceFromPipe) + " " + Translator.GetString("COMMON_METRES", "m");
                                    }
                                    // For this type the part number is looked up under the
                                    // SAMPLING_POINT product node, and its description is appended
                                    // after a dash.
                                    if (cadObject is CapillaryObject)
                                    {
                                        MainWindow.Singleton.text_2ptLength.Text += " - " + XmlReader.Singleton.GetProductObject(XmlReader.Singleton.GetIdFromNode(XmlReader.Node.SAMPLING_POINT), cadObject.PartNumber).Description;
                                    }

                                }
                                else if (cadObject is DetectorObject)
                                {
                                    MainWindow.Singleton.text_2ptLength.Text = ((DetectorObject)cadObject).GetTypeName();
                                }
                                else if (cadObject is HeaterBoxObject)
                                {
                                    MainWindow.Singleton.text_2ptLength.Text = XmlReader.Singleton.GetProductObject(XmlReader.Singleton.GetIdFromNode(XmlReader.Node.HEATER_BOX), cadObject.PartNumber).Description;
                                }
                                else if (cadObject is CondensationTrapObject)
                                {
                                    MainWindow.Singleton.text_2ptLength.Text = XmlReader.Singleton.GetProductObject(XmlReader.Singleton.GetIdFromNode(XmlReader.Node.CONDENSATION_TRAP), cadObject.PartNumber).Description;
                                }
                                else if (cadObject is ExternalFilterObject)
                                {
                                    MainWindow.Singleton.text_2ptLength.Text = XmlReader.Singleton.GetProductObject(XmlReader.Singleton.GetIdFromNode(XmlReader.Node.EXTERNAL_FILTER), cadObject.PartNumber).Description;
                                }
                                else if (cadObject is PSUObject)
                                {
                                    MainWindow.Singleton.text_2ptLength.Text = XmlReader.Singleton.GetProductObject(XmlReader.Singleton.GetIdFromNode(XmlReader.Node.PSU), cadObject.PartNumber).Description;
                                }
                                else if (cadObject is BatteriesObject)
                                {
                                    MainWindow.Singleton.text_2ptLength.Text = XmlReader.Singleton.GetProductObject(XmlReader.Singleton.GetIdFromNode(XmlReader.Node.BATTERIES), cadObject.PartNumber).Description;
                                }
                                else if (cadObject is DisplayObject)
                                {
                                    MainWindow.Singleton.text_2ptLength.Text = ((DisplayObject)cadObject).GetTypeName();
                                }
                                else if (cadObject is BurnerObject)
                                {
                                    MainWindow.Singleton.text_2ptLength.Text = Translator.GetString("MENUITEM_BURNER", "Burner");
                                }
                                // The first pass-1 hit ends the search, so a point object always
                                // beats a pipe underneath it.
                                return cadObject;
                            }
                        }
                    }
                }

                // Pass 2 covers two-point objects except DrawingObject, which is left to pass 4.
                // They are hit by figure hover or by IsPointOnPipe with realCoordinate false, so
                // the whole segment counts, not just its ends.
                for (int i = CadObjectsDatabase.Count - 1; i >= 0; i--)
                {
                    CadObject cadObject = CadObjectsDatabase[i];
                    if (PiperunManager.Singleton.IsDrawableObject(cadObject, layer) && cadObject is Cad2ptObject && !(cadObject is DrawingObject))
                    {
                        if (cadObject.DrawingFigure.IsMouseOver || ((Cad2ptObject)cadObject).IsPointOnPipe(snapPosition, false))
                        {
                            Cad2ptObject cadObject2pt = (Cad2ptObject)cadObject;
                            cadObject.IsMouseOver = true;
                            MainWindow.Singleton.text_2ptLength.Visibility = Visibility.Visible;
                            // While a hole, capillary or endcap tool is active, the text shows the
                            // segment length and how far along it the cursor is, to help place the
                            // new item. Otherwise it shows the length alone.
                            if (MainWindow.Singleton.IsSelectedType == MainWindow.ObjectType.HOLE_OBJECT_TYPE || MainWindow.Singleton.IsSelectedType == MainWindow.ObjectType.CAPILLARY_OBJECT_TYPE || MainWindow.Singleton.IsSelectedType == MainWindow.ObjectType.ENDCAP_OBJECT_TYPE)
                            {
                                // The cursor position is snapped relative to the segment start by
                                // Snapgrid.GetXYZPosition. The distance to that point is divided
                                // by 10000 like the hole distance in pass 1.
                                Coordinate referencePoint = Snapgrid.Singleton.GetXYZPosition(cadObject2pt.StartPosition, snapPosition, false);
                                double distance = cadObject2pt.StartPosition.GetDistance(referencePoint) / 10000;
                                double length = ((Cad2ptObject)cadObject).Length;
                                MainWindow.Singleton.text_2ptLength.Text = MainWindow.Singleton.text_2ptLength.Text = Translator.GetString("COMMON_LENGTH", "length") + ": " + string.Format("{0:N2}", length) + " " + Translator.GetString("COMMON_METRES", "m") + " - " + Translator.GetString("DISTANCE", "Distance") + ": " + string.Format("{0:N2}", distance) + " " + Translator.GetString("COMMON_METRES", "m");
                            }
                            else
                            {
                                MainWindow.Singleton.text_2ptLength.Text = Translator.GetString("COMMON_LENGTH", "length") + ": " + string.Format("{0:N2}", ((Cad2ptObject)cadObject).Length) + " " + Translator.GetString("COMMON_METRES", "m");
                                if (cadObject is PipeObject)
                                {
                                    int section = ((PipeObject)cadObject2pt).Section;
                                    // Section 0 is not shown, so only pipes with a non-zero
                                    // section get the extra text.
                                    if (section != 0)
                                    {
                                        MainWindow.Singleton.text_2ptLength.Text += " " + Translator.GetString("PIPESCHEDULE_SECTION", "Section") + ": " + section;
                                    }
                                }
                            }
                            return cadObject;
                        }
                    }
                }

                // Pass 3: labels are hit only through IsPointOnLabel, and the status text is left
                // as pass 1 and 2 would not have touched it. Text visibility is not changed here.
                for (int i = CadObjectsDatabase.Count - 1; i >= 0; i--)
                {
                    CadObject cadObject = CadObjectsDatabase[i];
                    if (PiperunManager.Singleton.IsDrawableObject(cadObject, layer) && cadObject is LabelObject)
                    {
                        if (((LabelObject)cadObject).IsPointOnLabel(snapPosition))
                        {
                            cadObject.IsMouseOver = true;
                            return cadObject;
                        }
                    }
                }

                // Pass 4 checks drawings and DXF objects in a single backward scan, so between the
                // two, the later one in the list wins. Drawings show their width and height, while
                // DXF objects clear the text.
                for (int i = CadObjectsDatabase.Count - 1; i >= 0; i--)
                {
                    CadObject cadObject = CadObjectsDatabase[i];
                    if (cadObject is DrawingObject)
                    {
                        DrawingObject currentObject = (DrawingObject)cadObject;
                        if (PiperunManager.Singleton.IsDrawableObject(cadObject, layer) && currentObject.IsPointOnLabel(snapPosition))
                        {
                            cadObject.IsMouseOver = true;
                            MainWindow.Singleton.text_2ptLength.Text = Translator.GetString("COMMON_WIDTH", "Width") + ": " + currentObject.Width + " " + Translator.GetString("COMMON_METRES", "m") + " " + Translator.GetString("COMMON_HEIGHT", "Height") + ": " + currentObject.Height + " " + Translator.GetString("COMMON_METRES", "m");
                            return cadObject;
                        }
                    }
                    else if (cadObject is DxfObject)
                    {
                        DxfObject currentObject = (DxfObject)cadObject;
                        if (PiperunManager.Singleton.IsDrawableObject(cadObject, layer) && currentObject.IsPointOnLabel(snapPosition))
                        {
                            cadObject.IsMouseOver = true;
                            MainWindow.Singleton.text_2ptLength.Text = "";
                            return cadObject;
                        }
                    }
                }
                // Nothing was hit, so the status line stays visible but empty.
                MainWindow.Singleton.text_2ptLength.Visibility = Visibility.Visible;
                MainWindow.Singleton.text_2ptLength.Text = string.Empty;

                //if some reference point is hovered, select the whole hole or pipe
                if (HoleSizes.Singleton.ReferenceDisplayed)
                {
                    // Reference markers are tested only while HoleSizes reports them displayed.
                    // This scan runs forward, so the first pipe or hole in list order whose marker
                    // is hovered is flagged and returned in place of the marker.
                    foreach (CadObject cadObject in CadObjectsDatabase)
                    {
                        if (cadObject is PipeObject)
                        {
                            PipeObject pipe = (PipeObject)cadObject;
                            if (pipe.Reference.IsMouseOver)
                            {
                                pipe.IsMouseOver = true;
                                return pipe;
                            }
                        }
                        else if (cadObject is HoleObject)
                        {
                            HoleObject hole = (HoleObject)cadObject;
                            if (hole.Reference.IsMouseOver)
                            {
                                hole.IsMouseOver = true;
                                return hole;
                            }
                        }
                    }
                }
            }
            catch { }
            // Reached when nothing was hit or when any exception was swallowed. In both cases
            // hover flags may already have been cleared.
            return null;
        }

        /// <summary>
        /// Finds an exact snap point on an unselected object, usually to snap a dragged item onto
        /// it. Point objects are tried first, then the start and then the end of two-point objects,
        /// each pass from the end of the list. On a hit a copy of the point is written to position
        /// and true is returned. Otherwise, or on an exception, position is left unchanged and
        /// false is returned.
        /// </summary>
        public bool NonSelectedOnMouseOver(Coordinate snapPosition, TreeViewItem layer, ref Coordinate position)
        {
            try
            {
                // Only holes, detectors and ancillaries are considered here. PSUs, batteries,
                // burners and displays can't act as snap targets in this method.
                for (int i = CadObjectsDatabase.Count - 1; i >= 0; i--)
                {
                    CadObject cadObject = CadObjectsDatabase[i];
                    if (cadObject is HoleObject || cadObject is DetectorObject || cadObject is AncillaryObject)
                    {
                        if (PiperunManager.Singleton.IsDrawableObject(cadObject, layer) && !cadObject.IsSelected && cadObject.StartPosition.AreCoordinatesEqual(snapPosition))
                        {
                            position = cadObject.StartPosition.Clone();
                            return true;
                        }
                    }
                }
                // Unlike OnMouseOver, only the two endpoints count, not points along the segment.
                // Drawings are skipped.
                for (int i = CadObjectsDatabase.Count - 1; i >= 0; i--)
                {
                    CadObject cadObject = CadObjectsDatabase[i];
                    if (PiperunManager.Singleton.IsDrawableObject(cadObject, layer) && cadObject is Cad2ptObject && !(cadObject is DrawingObject) && !cadObject.IsSelected)
                    {
                        if (((Cad2ptObject)cadObject).StartPosition.AreCoordinatesEqual(snapPosition))
                        {
                            // A clone is returned, so the caller can change it without moving the
                            // object's own coordinate.
                            position = ((Cad2ptObject)cadObject).StartPosition.Clone();
                            return true;
                        }
                        else if (((Cad2ptObject)cadObject).EndPosition.AreCoordinatesEqual(snapPosition))
                        {
                            position = ((Cad2ptObject)cadObject).EndPosition.Clone();
                            return true;
                        }
                    }
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>  
        /// Retrieve the object that is below cursor.  
        /// </summary>  
        /// <returns>CadObject that is below the mouse cursos.</returns>  
        public CadObject GetObjectBelow(TreeViewItem layer)
        {
            // Reads the hover flag left by OnMouseOver, so that call must run first. The object is
            // returned whether it was already selected or not.
            foreach (CadObject cadObject in CadObjectsDatabase)
            {
                if (PiperunManager.Singleton.IsDrawableObject(cadObject, layer) && cadObject.IsMouseOver)
                {
                    // An unselected hovered object becomes the only selection. An already selected
                    // one keeps any other selected objects, so a multi-selection can be dragged by
                    // any of its members.
                    if (!cadObject.IsSelected)
                    {
                        DeselectAllItems();
                        cadObject.IsSelected = true;
                    }
                    return cadObject;
                }
            }
            return null;
        }

        public bool IsObjectBelow(TreeViewItem layer)
        {
            // Same flag test and selection rule as GetObjectBelow, but a hovered DXF object counts
            // only when it is already selected. An unselected DXF object under the cursor yields
            // false, so the scan moves on to later objects.
            foreach (CadObject cadObject in CadObjectsDatabase)
            {
                if (PiperunManager.Singleton.IsDrawableObject(cadObject, layer) && cadObject.IsMouseOver)
                {
                    //dxf objects aren't selectable
                    if (!(cadObject is DxfObject) || cadObject.IsSelected)
                    {
                        if (!cadObject.IsSelected)
                        {
                            DeselectAllItems();
                            cadObject.IsSelected = true;
                        }
                        return true;
                    }
                }
            }
            return false;
        }

        public bool IsObjectInDatabase(CadObject currentObject)
        {
            // Matching uses the == operator on the stored references. A null argument gives false,
            // because FirstOrDefault then returns null even on a match.
            if (CadObjectsDatabase.FirstOrDefault(s => s == currentObject) != null)
                return true;
            return false;
        }

        /// <summary>  
        /// Change the selected state of the object found at the specified position.  
        /// </summary>  
        /// <param name="snapPosition">Mouse position</param>  
        /// <param name="layer">Current layer</param>
        /// <param name="deselectPrevious">If true, an already selected item below position will be deselected</param>
        public void SelectItemOnClick(Coordinate snapPosition, TreeViewItem layer, bool deselectPrevious = false)
        {
            try
            {
                // Goes through OnMouseOver, so a click also refreshes hover flags and the status
                // text. Other selected objects are never cleared here.
                CadObject cadObject = OnMouseOver(snapPosition, layer);
                if (cadObject != null)
                {
                    // With deselectPrevious set, a click on a selected object toggles it off.
                    // Without it, a click always selects. Only the clicked object is repainted.
                    if(deselectPrevious && cadObject.IsSelected)
                    {
                        cadObject.IsSelected = false;
                    }
                    else
                    {
                        cadObject.IsSelected = true;
                    }
                    cadObject.PaintObject();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the first pipe in list order on exactly this layer whose end coordinate equals
        /// pos under AreEqual. Start points are not checked.
        /// </summary>
        public PipeObject GetPipeOnEndingPoint(Coordinate pos, TreeViewItem layer)
        {
            foreach (PipeObject pipe in CadObjectsDatabase.Where(s => s is PipeObject && layer == s.Layer))
            {
                if (pipe.EndPosition.AreEqual(pos))
                    return pipe;
            }
            return null;
        }

        /// <summary>
        /// First pipe on exactly this layer that IsPointOnPipe reports as containing pos.
        /// realCoordinate is passed through unchanged; null when none match.
        /// </summary>
        public PipeObject GetPipeOnPos(Coordinate pos, TreeViewItem layer, bool realCoordinate = false)
        {
            foreach (PipeObject pipe in CadObjectsDatabase.Where(s => s is PipeObject && layer == s.Layer))
            {
                if (pipe.IsPointOnPipe(pos, realCoordinate))
                    return pipe;
            }
            return null;
        }

        /// <summary>
        /// Same as GetPipeOnPos but skips selected pipes. This lets a search ignore the pipes
        /// currently being moved.
        /// </summary>
        public PipeObject GetNotSelectedPipeOnPos(Coordinate pos, TreeViewItem layer, bool realCoordinate = false)
        {
            foreach (PipeObject pipe in CadObjectsDatabase.Where(s => s is PipeObject && !s.IsSelected && layer == s.Layer))
            {
                if (pipe.IsPointOnPipe(pos, realCoordinate))
                    return pipe;
            }
            return null;
        }

        /// <summary>
        /// Collects pipes on the detector's own layer or on a layer that is a direct child of it.
        /// Deeper descendants are not included.
        /// </summary>
        public List<CadObject> GetPipeOnDetector(DetectorObject detector)
        {
            TreeViewItem layer = detector.Layer;
            List<CadObject> objectList = new List<CadObject>();
            foreach (PipeObject pipe in CadObjectsDatabase.Where(s => s is PipeObject))
            {
                if (pipe.Layer == layer || layer.Items.Contains(pipe.Layer))
                {
                    objectList.Add(pipe);
                }
            }
            return objectList;
        }

        /// <summary>
        /// Counts detectors anywhere in the document, with no layer filter. The cast inside the
        /// loop has no effect on the count.
        /// </summary>
        public int GetNumberOfDetectors()
        {
            int number = 0;
            foreach (CadObject cadObject in CadObjectsDatabase.Where(s => s is DetectorObject))
            {
                DetectorObject detector = (DetectorObject)cadObject;
                number++;
            }
            return number;
        }
        /// <summary>
        /// Counts PSUs in the whole document, regardless of layer.
        /// </summary>
        public int GetNumberOfPSUs()
        {
            int number = 0;
            foreach (CadObject cadObject in CadObjectsDatabase.Where(s => s is PSUObject))
            {
                PSUObject psu = (PSUObject)cadObject;
                number++;
            }
            return number;
        }
        /// <summary>
        /// Counts battery objects in the whole document, regardless of layer.
        /// </summary>
        public int GetNumberOfBatteries()
        {
            int number = 0;
            foreach (CadObject cadObject in CadObjectsDatabase.Where(s => s is BatteriesObject))
            {
                BatteriesObject batteries = (BatteriesObject)cadObject;
                number++;
            }
            return number;
        }

        /// <summary>
        /// Counts condensation traps whose Layer is exactly the given item. Objects on child layers
        /// are not included.
        /// </summary>
        public int GetNumberOfCondensationTraps(TreeViewItem layer)
        {
            int number = 0;
            foreach (CadObject cadObject in CadObjectsDatabase.Where(s => s is CondensationTrapObject && s.Layer == layer))
            {
                CondensationTrapObject trap = (CondensationTrapObject)cadObject;
                number++;
            }
            return number;
        }
        /// <summary>
        /// Heater boxes on exactly this layer.
        /// </summary>
        public int GetNumberOfHeaterBoxes(TreeViewItem layer)
        {
            int number = 0;
            foreach (CadObject cadObject in CadObjectsDatabase.Where(s => s is HeaterBoxObject && s.Layer == layer))
            {
                HeaterBoxObject box = (HeaterBoxObject)cadObject;
                number++;
            }
            return number;
        }

        /// <summary>
        /// External filters on exactly this layer.
        /// </summary>
        public int GetNumberOfExternalFilters(TreeViewItem layer)
        {
            int number = 0;
            foreach (CadObject cadObject in CadObjectsDatabase.Where(s => s is ExternalFilterObject && s.Layer == layer))
            {
                ExternalFilterObject filter = (ExternalFilterObject)cadObject;
                number++;
            }
            return number;
        }

        /// <summary>
        /// Burners on exactly this layer. GetBurnerOnFloor uses the same direct layer test but
        /// returns only the first one.
        /// </summary>
        public int GetNumberOfBurners(TreeViewItem layer)
        {
            int number = 0;
            foreach (CadObject cadObject in CadObjectsDatabase.Where(s => s is BurnerObject && s.Layer == layer))
            {
                BurnerObject burner = (BurnerObject)cadObject;
                number++;
            }
            return number;
        }

        /// <summary>
        /// Counts displays in the whole document, regardless of layer.
        /// </summary>
        public int GetNumberOfDisplays()
        {
            int number = 0;
            foreach (CadObject cadObject in CadObjectsDatabase.Where(s => s is DisplayObject))
            {
                DisplayObject display = (DisplayObject)cadObject;
                number++;
            }
            return number;
        }

        /// <summary>
        /// All detectors in list order, as a new list.
        /// </summary>
        public List<DetectorObject> GetDetectorsList()
        {
            List<DetectorObject> detectorsList = new List<DetectorObject>();
            foreach (DetectorObject cadObject in CadObjectsDatabase.Where(s => s is DetectorObject))
            {
                detectorsList.Add(cadObject);
            }
            return detectorsList;
        }

        public DetectorObject GetDetector()
        {
            // The first detector in list order, or null when there is none.
            return (DetectorObject)CadObjectsDatabase.FirstOrDefault(s => s is DetectorObject);
        }

        /// <summary>
        /// The first detector that IsDrawableObject reports as drawable on the given layer, or
        /// null.
        /// </summary>
        public DetectorObject GetDetector(TreeViewItem layer)
        {
            foreach (DetectorObject detector in CadObjectsDatabase.Where(s => s is DetectorObject))
            {
                if (PiperunManager.Singleton.IsDrawableObject(detector, layer))
                    return detector;
            }
            return null;
        }


        /// <summary>  
        /// Change the selected state of all objects contained within the specified rectangle.  
        /// </summary>  
        /// <param name="startPosition">Real world start point</param>  
        /// <param name="endPosition">Real world end point</param>  
        /// <param name="layer">Current layer</param>  
        public void SelectObjectsInSelection(Coordinate startPosition, Coordinate endPosition, TreeViewItem layer)
        {
            // A zero-size rectangle is also treated as a click at that point. The rectangle scan
            // below still runs afterwards.
            if (startPosition.AreEqual(endPosition))
            {
                SelectItemOnClick(startPosition, layer);
            }

            // Selection only adds: every drawable object inside the rectangle is selected and
            // repainted, and nothing is deselected.
            foreach (CadObject cadObject in CadObjectsDatabase)
            {
                if ((PiperunManager.Singleton.IsDrawableObject(cadObject, layer)) && cadObject.IsWithinRect(startPosition, endPosition))
                {
                    cadObject.IsSelected = true;
                    cadObject.PaintObject();
                }
            }
        }

        public CadObject GetObjectById(int id)
        {
            // First object with a matching Identifier, or null when none has it.
            return CadObjectsDatabase.FirstOrDefault(s => s.Identifier == id);
        }

        /// <summary>
        /// Builds a new database holding the same object instances, not clones, from the layer
        /// itself and its direct children. Calling Remove on the result disposes objects that this
        /// database still holds.
        /// </summary>
        public PipecadObjectDatabase GetObjectsInPipeRun(TreeViewItem layer)
        {
            PipecadObjectDatabase objects = new PipecadObjectDatabase();
            foreach (CadObject cadObject in CadObjectsDatabase)
            {
                if (cadObject.Layer == layer || layer.Items.Contains(cadObject.Layer))
                {
                    objects.Add(cadObject);
                }
            }
            return objects;
        }

        public int GetNumOfHoles(TreeViewItem layer)
        {
            // Endcaps are excluded from the hole count, and only the exact layer is checked.
            return CadObjectsDatabase.Count(s => s is HoleObject && !(s is EndcapObject) && s.Layer == layer);
        }

        public int GetNumOfPipes(TreeViewItem layer)
        {
            return CadObjectsDatabase.Count(s => s is PipeObject && s.Layer == layer);
        }

        public int GetNumOfAncillaries(TreeViewItem layer)
        {
            // Batteries and PSUs are excluded from the ancillary count.
            return CadObjectsDatabase.Count(s => s is AncillaryObject && !(s is BatteriesObject) && !(s is PSUObject) && s.Layer == layer);
        }

        /// <summary>
        /// Unlike GetNumOfHoles, this counts endcaps themselves on the exact layer.
        /// </summary>
        public int GetTotalNumOfEndcaps(TreeViewItem layer)
        {
            return CadObjectsDatabase.Count(s => s is EndcapObject && s.Layer == layer);
        }

        /// <summary>
        /// Gets the number of endcaps that are consecutively in a pipe
        /// </summary>
        public int GetNumOfEndcaps(EndcapObject endcap, bool movedObject = false)
        {
            // First every pipe on the endcap's layer is re-oriented away from each detector's
            // start, so forward and backward walks follow the flow. ReorderPipes clears the
            // selection, so calling this method also clears the user's selection.
            for (int i = 0; i < CadObjectsDatabase.Count; i++)
            {
                CadObject cadObject = CadObjectsDatabase[i];
                if (cadObject is DetectorObject)
                {
                    ReorderPipes(cadObject.StartPosition, endcap.Layer);
                }
            }

            // For each pipe containing the endcap, endcaps on the chain behind it and ahead of it
            // are summed, then the pipe's own endcaps are subtracted once because both walks
            // counted them. Example: pipe A holds the endcap e1 and e2, and the next pipe B holds
            // e3. Backward counts 2, forward counts 2 + 1, total 5, minus 2 gives 3.
            int consecutiveEndcaps = 0;
            try
            {
                if (CadObjectsDatabase != null)
                {
                    for (int i = CadObjectsDatabase.Count - 1; i >= 0; i--)
                    {
                        if (CadObjectsDatabase[i] is PipeObject)
                        {
                            PipeObject pipe = (PipeObject)CadObjectsDatabase[i];
                            if (pipe.Layer == endcap.Layer && pipe.IsPointOnPipe(endcap.StartPosition, false))
                            {
                                // For a moved endcap, the endcap itself is left out of the
                                // top-level walks and out of the subtraction. In the example above
                                // this gives 1 + 2 - 1 = 2, counting only the others.
                                if (movedObject)
                                {
                                    consecutiveEndcaps += GetBackwardPipeEndCaps(pipe, CadObjectsDatabase, endcap);
                                    // The walks mark visited pipes through IsSelected, so marks
                                    // are cleared between and after them.
                                    DeselectAllItems();
                                    consecutiveEndcaps += GetForwardPipeEndCaps(pipe, CadObjectsDatabase, endcap);
                                    DeselectAllItems();
                                    consecutiveEndcaps -= CadObjectsDatabase.Count(s => s is EndcapObject && s != endcap && pipe.Layer == s.Layer && pipe.IsPointOnPipe(s.StartPosition, false));
                                }
                                else
                                {
                                    consecutiveEndcaps += GetBackwardPipeEndCaps(pipe, CadObjectsDatabase);
                                    DeselectAllItems();
                                    consecutiveEndcaps += GetForwardPipeEndCaps(pipe, CadObjectsDatabase);
                                    DeselectAllItems();
                                    consecutiveEndcaps -= CadObjectsDatabase.Count(s => s is EndcapObject && pipe.Layer == s.Layer && pipe.IsPointOnPipe(s.StartPosition, false));
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // Any exception gives -1, distinct from a real count of zero or more.
                return -1;
            }
            return consecutiveEndcaps;
        }

        /// <summary>
        /// Counts endcaps on this pipe, then recurses into every pipe on the same layer whose start
        /// equals this pipe's end. Visited pipes are marked through IsSelected. Reaching a pipe
        /// already marked returns -1 for the whole call, dropping the endcaps counted so far.
        /// </summary>
        private int GetForwardPipeEndCaps(PipeObject pipe, List<CadObject> objectList, EndcapObject actualEndcap = null)
        {
            int nEndcaps = 0;
            for (int i = objectList.Count - 1; i >= 0; i--)
            {
                if (objectList[i] is PipeObject)
                {
                    PipeObject connectedPipe = (PipeObject)objectList[i];
                    if (connectedPipe.StartPosition.AreEqual(pipe.EndPosition) && connectedPipe.Layer == pipe.Layer && connectedPipe != pipe)
                    {
                        if (connectedPipe.IsSelected)
                            return -1;

                        // The mark is set before recursing so a loop of pipes cannot recurse
                        // forever.
                        connectedPipe.IsSelected = true;
                        // actualEndcap is not passed on, so deeper pipes count every endcap they
                        // hold.
                        nEndcaps += GetForwardPipeEndCaps(connectedPipe, objectList);
                    }
                }
                else if (objectList[i] is EndcapObject)
                {
                    EndcapObject endcap = (EndcapObject)objectList[i];
                    if (pipe.Layer == endcap.Layer && pipe.IsPointOnPipe(endcap.StartPosition, false))
                    {
                        // The endcap being placed or moved is excluded only on the pipe where the
                        // walk started.
                        if(endcap != actualEndcap)
                            nEndcaps++;
                    }
                }
            }
            return nEndcaps;
        }

        /// <summary>
        /// Mirror of GetForwardPipeEndCaps, following pipes whose end meets this pipe's start. It
        /// uses the same IsSelected marks and the same -1 on reaching a marked pipe.
        /// </summary>
        private int GetBackwardPipeEndCaps(PipeObject pipe, List<CadObject> objectList, EndcapObject actualEndcap = null)
        {
            int nEndcaps = 0;
            for (int i = objectList.Count - 1; i >= 0; i--)
            {
                if (objectList[i] is PipeObject)
                {
                    PipeObject connectedPipe = (PipeObject)objectList[i];
                    if (connectedPipe.EndPosition.AreEqual(pipe.StartPosition) && connectedPipe.Layer == pipe.Layer && connectedPipe != pipe)
                    {
                        if (connectedPipe.IsSelected)
                            return -1;

                        connectedPipe.IsSelected = true;
                        nEndcaps += GetBackwardPipeEndCaps(connectedPipe, objectList);
                    }
                }
                else if (objectList[i] is EndcapObject)
                {
                    EndcapObject endcap = (EndcapObject)objectList[i];
                    if (pipe.Layer == endcap.Layer && pipe.IsPointOnPipe(endcap.StartPosition, false))
                    {
                        if (endcap != actualEndcap)
                            nEndcaps++;
                    }
                }
            }
            return nEndcaps;
        }

        /// <summary>
        /// Matches by the ParentPipe reference, not by geometry, so an ancillary lying on the pipe
        /// but linked to another is not returned.
        /// </summary>
        public List<AncillaryObject> GetAncillariesOnPipe(PipeObject pipe)
        {
            List<AncillaryObject> ancillaries = new List<AncillaryObject>();
            foreach (AncillaryObject ancillary in CadObjectsDatabase.Where(s => s is AncillaryObject))
            {
                if (ancillary.ParentPipe == pipe)
                    ancillaries.Add(ancillary);
            }
            return ancillaries;
        }

        /// <summary>
        /// Holes are matched by ParentPipe reference as well. MoveSelectedObjects uses this list to
        /// carry holes along with their pipe.
        /// </summary>
        public List<HoleObject> GetHolesOnPipe(PipeObject pipe)
        {
            List<HoleObject> holes = new List<HoleObject>();
            foreach (HoleObject hole in CadObjectsDatabase.Where(s => s is HoleObject))
            {
                if (hole.ParentPipe == pipe)
                    holes.Add(hole);
            }
            return holes;
        }

        /// <summary>
        /// Returns true as soon as any start coordinate, or any end coordinate of a two-point
        /// object, has an X, Y or Z greater than area. A value equal to area still counts as
        /// inside. A null or empty list gives false.
        /// </summary>
        public bool GetObjectsOutsideArea(double area)
        {
            if (CadObjectsDatabase != null)
            {
                foreach (CadObject cadObject in CadObjectsDatabase)
                {
                    if (cadObject.StartPosition.X > area || cadObject.StartPosition.Y > area || cadObject.StartPosition.Z > area)
                        return true;
                    if (cadObject is Cad2ptObject)
                    {
                        Cad2ptObject cad2ptObject = (Cad2ptObject)cadObject;
                        if (cad2ptObject.EndPosition.X > area || cad2ptObject.EndPosition.Y > area || cad2ptObject.EndPosition.Z > area)
                            return true;
                    }
                }
            }
            return false;
        }

        public void DeleteAllHolesExceptEndcaps(TreeViewItem layer)
        {
            for (int i = 0; i < CadObjectsDatabase.Count; i++)
            {
                CadObject currentObject = CadObjectsDatabase[i];
                // Endcaps are kept, and so are capillaries that IsAnEndingCapillary reports as
                // sitting on a dead end. Every other hole on exactly this layer is disposed and
                // removed.
                if (currentObject.Layer == layer && currentObject is HoleObject && !(currentObject is EndcapObject) && !IsAnEndingCapillary(currentObject, layer))
                {
                    Remove(currentObject);
                    // Remove shifts the following items down by one, so the index is stepped back
                    // to test the item that moved into this slot.
                    i--;
                }
            }
        }

        public void DeleteAllHoles(TreeViewItem layer)
        {
            // Removes every hole on exactly this layer, endcaps and capillaries included, stepping
            // the index back after each removal as above.
            for (int i = 0; i < CadObjectsDatabase.Count; i++)
            {
                CadObject currentObject = CadObjectsDatabase[i];
                if (currentObject.Layer == layer && currentObject is HoleObject)
                {
                    Remove(currentObject);
                    i--;
                }
            }
        }

        /// <summary>
        /// A capillary is "ending" when it sits on its parent pipe's start or end point and no
        /// other pipe on the layer starts or ends there. Example: at a point where pipe A ends and
        /// pipe B starts, the answer is false, while at A's free end it is true. Capillaries need a
        /// non-null ParentPipe.
        /// </summary>
        private bool IsAnEndingCapillary(CadObject cadObject, TreeViewItem layer)
        {
            //if the hole is a capillary
            if (cadObject is CapillaryObject)
            {
                CapillaryObject capillary = (CapillaryObject)cadObject;

                //if it's in the endpoints of the pipe
                if (capillary.StartPosition.AreCoordinatesEqual(capillary.ParentPipe.StartPosition) || capillary.StartPosition.AreCoordinatesEqual(capillary.ParentPipe.EndPosition))
                {
                    // Only pipes on the given layer are checked, and the parent pipe is skipped
                    // since it always touches the point.
                    foreach (PipeObject pipe in CadObjectsDatabase.Where(s => s is PipeObject && s.Layer == layer))
                    {
                        if (pipe != capillary.ParentPipe)
                        {
                            if (capillary.StartPosition.AreCoordinatesEqual(pipe.StartPosition) || capillary.StartPosition.AreCoordinatesEqual(pipe.EndPosition))
                            {
                                return false;
                            }
                        }
                    }
                    // No other pipe shares the point, so the capillary closes the line.
                    return true;
                }
            }
            return false;
        }

        public void DeleteAllObjectsInLayer(TreeViewItem layer)
        {
            // Disposes and removes every object whose layer is exactly this item. Objects on child
            // layers stay.
            for (int i = 0; i < CadObjectsDatabase.Count; i++)
            {
                CadObject currentObject = CadObjectsDatabase[i];
                if (currentObject.Layer == layer)
                {
                    Remove(currentObject);
                    i--;
                }
            }
        }

        /// <summary>
        /// Walks the pipes outward from position, using IsSelected as the "not yet visited" mark
        /// that ReorderPipes sets beforehand. A marked pipe touching position is unmarked and
        /// followed from its far end. If it touched by its end, start and end are swapped first so
        /// it points away from position.
        /// </summary>
        public void RecursiveOrder(Coordinate position, TreeViewItem layer)
        {
            for (int i = 0; i < CadObjectsDatabase.Count; i++)
            {
                CadObject cadObject = CadObjectsDatabase[i];
                if (cadObject is PipeObject && cadObject.Layer == layer && cadObject.IsSelected)
                {
                    PipeObject pipe = (PipeObject)cadObject;
                    // Example: starting at detector point P, a pipe drawn from Q to P is flipped
                    // to run P to Q, and the walk then continues from Q.
                    if (cadObject.StartPosition.AreEqual(position))
                    {
                        cadObject.IsSelected = false;
                        RecursiveOrder(pipe.EndPosition, layer);
                    }
                    else if (pipe.EndPosition.AreEqual(position))
                    {
                        // aux copies the old start's values before the start is overwritten, so
                        // the swap does not lose them.
                        Coordinate aux = new Coordinate(pipe.StartPosition.X, pipe.StartPosition.Y, pipe.StartPosition.Z);
                        pipe.MoveStartPosition(pipe.EndPosition);
                        pipe.MoveEndPosition(aux);
                        cadObject.IsSelected = false;
                        RecursiveOrder(pipe.EndPosition, layer);
                    }
                }
            }
        }

        /// <summary>
        /// Marks every pipe on the layer and runs RecursiveOrder from position. Pipes reached from
        /// there end up unmarked and oriented outward, while unreached pipes keep their mark and
        /// direction. The whole selection is cleared first.
        /// </summary>
        public void ReorderPipes(Coordinate position, TreeViewItem layer, bool deselect = true)
        {
            DeselectAllItems();
            foreach (PipeObject pipe in CadObjectsDatabase.Where(s => s is PipeObject && s.Layer == layer))
            {
                pipe.IsSelected = true;
            }

            RecursiveOrder(position, layer);

            // By default the selection is cleared again. With deselect false the marks on this
            // layer's pipes are inverted, so exactly the pipes reached from position are left
            // selected.
            if (deselect)
            {
                DeselectAllItems();
            }
            else
            {
                foreach (PipeObject pipe in CadObjectsDatabase.Where(s => s is PipeObject && s.Layer == layer))
                {
                    pipe.IsSelected = !pipe.IsSelected;
                }
            }
        }

        /// <summary>  
        /// Moves each selected CadObject by the specified vector.  
        /// </summary>  
        /// <param name="delta">Real world delta</param>  
        public bool MoveSelectedObjects(Coordinate delta)
        {
            // Moves each selected object by delta, returning false at the first hole or ancillary
            // whose new spot CheckNewCoordinate rejects, and true otherwise. Two-point objects
            // move both ends, and a moved pipe carries all holes and ancillaries linked to it.
            for (int i = 0; i < CadObjectsDatabase.Count(); i++)
            {
                if (CadObjectsDatabase[i].IsSelected)
                {
                    Coordinate initialStartPosition = CadObjectsDatabase[i].StartPosition;
                    Coordinate currentStartPosition = new Coordinate(initialStartPosition.X + delta.X, initialStartPosition.Y + delta.Y, initialStartPosition.Z + delta.Z);

                    if (CadObjectsDatabase[i] is HoleObject)
                    {
                        HoleObject hole = (HoleObject)CadObjectsDatabase[i];
                        // A hole whose parent pipe is also selected is skipped here, because the
                        // pipe branch below moves it. Handling it twice would shift it by 2 ×
                        // delta.
                        if (hole.ParentPipe != null && hole.ParentPipe.IsSelected)
                            continue;

                        // The hole may only land on a pipe of its layer whose layer Tag, read as
                        // an int, is above zero. It is then re-linked to that pipe, which may
                        // differ from the old parent.
                        PipeObject pipeObject = GetPipeOnPos(currentStartPosition, hole.Layer);
                        if (pipeObject != null && (int)pipeObject.Layer.Tag > 0)
                        {
                            // Any non-zero result from CheckNewCoordinate aborts the whole move
                            // with false.
                            if (hole.CheckNewCoordinate(currentStartPosition, hole.Layer) != 0)
                            {
                                return false;
                            }
                            else
                            {
                                hole.ParentPipe = pipeObject;
                            }
                        }
                        else
                        {
                            // With no valid pipe under the new spot, the hole is put back at its
                            // old start, so it stays where it was.
                            currentStartPosition = initialStartPosition;
                        }
                    }
                    else if (CadObjectsDatabase[i] is AncillaryObject)
                    {
                        AncillaryObject ancillary = (AncillaryObject)CadObjectsDatabase[i];
                        // Same rules as for holes, but ParentPipe is read without a null check, so
                        // every selected ancillary needs a parent pipe.
                        if (ancillary.ParentPipe.IsSelected)
                            continue;

                        PipeObject pipeObject = GetPipeOnPos(currentStartPosition, ancillary.Layer);
                        if (pipeObject != null && (int)pipeObject.Layer.Tag > 0)
                        {
                            if (ancillary.CheckNewCoordinate(currentStartPosition, ancillary.Layer) != 0)
                            {
                                return false;
                            }
                            else
                            {
                                ancillary.ParentPipe = pipeObject;
                            }
                        }
                        else
                        {
                            currentStartPosition = initialStartPosition;
                        }
                    }

                    // The start is moved for every selected object, including holes and
                    // ancillaries that were kept in place above.
                    CadObjectsDatabase[i].MoveStartPosition(currentStartPosition);
                    if (CadObjectsDatabase[i] is Cad2ptObject)
                    {
                        var end = ((Cad2ptObject)CadObjectsDatabase[i]).EndPosition;
                        Coordinate endPosition = new Coordinate(end.X + delta.X, end.Y + delta.Y, end.Z + delta.Z);
                        ((Cad2ptObject)CadObjectsDatabase[i]).MoveEndPosition(endPosition);

                        // Linked holes and ancillaries are moved by the same delta whether or not
                        // they are selected themselves. The skip rules above keep selected ones
                        // from moving twice.
                        if (CadObjectsDatabase[i] is PipeObject)
                        {
                            PipeObject pipeObject = (PipeObject)CadObjectsDatabase[i];
                            foreach (HoleObject hole in GetHolesOnPipe(pipeObject))
                            {
                                var start = hole.StartPosition;
                                Coordinate newStartPosition = new Coordinate(start.X + delta.X, start.Y + delta.Y, start.Z + delta.Z);
                                hole.MoveStartPosition(newStartPosition);
                            }
                            foreach (AncillaryObject ancillary in GetAncillariesOnPipe(pipeObject))
                            {
                                var start = ancillary.StartPosition;
                                Coordinate newStartPosition = new Coordinate(start.X + delta.X, start.Y + delta.Y, start.Z + delta.Z);
                                ancillary.MoveStartPosition(newStartPosition);
                            }
                        }
                    }
                    // Bezier objects also shift their middle control point so the curve keeps its
                    // shape.
                    if (CadObjectsDatabase[i] is BezierObject)
                    {
                        var middlePoint = ((BezierObject)CadObjectsDatabase[i]).MiddlePoint;
                        Coordinate pos = new Coordinate(middlePoint.X + delta.X, middlePoint.Y + delta.Y, middlePoint.Z + delta.Z);
                        ((BezierObject)CadObjectsDatabase[i]).MoveMiddlePosition(pos);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Zero-based index of tvi among its parent's items. 0 is also returned when the parent is
        /// not a TreeViewItem or tvi is not found, which looks the same as the first position.
        /// </summary>
        public int GetPiperunPosition(TreeViewItem tvi)
        {
            int position = 0;
            if (tvi.Parent is TreeViewItem)
            {
                foreach (TreeViewItem item in ((TreeViewItem)tvi.Parent).Items)
                {
                    if (item == tvi)
                        return position;
                    position++;
                }
            }
            return 0;
        }


        public PipeCAD.CadObjects.DetectorObject GetDetectorFromPipeRun(TreeViewItem tvi)
        {
            // A null or parentless item gives null. Otherwise the first detector in list order
            // whose layer is tvi or tvi's parent is returned.
            if (tvi == null || tvi.Parent == null)
                return null;
            return (DetectorObject)CadObjectsDatabase.FirstOrDefault(s => s is DetectorObject && (s.Layer == tvi || s.Layer == tvi.Parent));
        }

        /// <summary>
        /// Disposes and removes every object whose layer is tvi, a child of tvi or a grandchild of
        /// tvi. Objects deeper than two levels below tvi stay. After each removal the index is
        /// stepped back so the next object is not skipped.
        /// </summary>
        public void RemoveObjectsInPipeRun(TreeViewItem tvi, Canvas gridView)
        {
            for (int i = 0; i < CadObjectsDatabase.Count; i++)
            {
                TreeViewItem layer = CadObjectsDatabase[i].Layer;
                if (layer == tvi)
                {
                    Remove(CadObjectsDatabase[i]);
                    i--;
                }

                else if (layer.Parent != null && layer.Parent is TreeViewItem)
                {
                    // Moving one level up the tree, the same test is repeated against the parent
                    // and then the grandparent.
                    layer = (TreeViewItem)layer.Parent;
                    if (layer == tvi)
                    {
                        Remove(CadObjectsDatabase[i]);
                        i--;
                    }

                    else if (layer.Parent != null && layer.Parent is TreeViewItem)
                    {
                        layer = (TreeViewItem)layer.Parent;
                        if (layer == tvi)
                        {
                            Remove(CadObjectsDatabase[i]);
                            i--;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// True when any detector on the given floor, resolved through PiperunManager.GetFloor,
        /// starts exactly at coordinate. Detectors on other floors may share the point.
        /// </summary>
        public bool IsDetectorInCoordinate(Coordinate coordinate, TreeViewItem floor)
        {
            foreach (DetectorObject detector in CadObjectsDatabase.Where(s => s is DetectorObject))
            {
                if (PiperunManager.GetFloor(detector.Layer) == floor)
                {
                    if (detector.StartPosition.AreEqual(coordinate))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same test, but currentDetector is ignored, so a detector being moved or edited does not
        /// collide with its own position.
        /// </summary>
        public bool IsDetectorInCoordinate(Coordinate coordinate, TreeViewItem floor, DetectorObject currentDetector)
        {
            foreach (DetectorObject detector in CadObjectsDatabase.Where(s => s is DetectorObject))
            {
                if (PiperunManager.GetFloor(detector.Layer) == floor)
                {
                    if (detector.StartPosition.AreEqual(coordinate) && detector != currentDetector)
                        return true;
                }
            }
            return false;
        }

        public void DeleteTPiecesOnPiperun(TreeViewItem piperun)
        {
            // Scanning from the end means a removal only shifts items already checked, so no index
            // step-back is needed. Only T-pieces whose layer is exactly this item are removed.
            for(int i = CadObjectsDatabase.Count - 1; i >= 0; i--)
            {
                if (CadObjectsDatabase[i] is TpieceObject && CadObjectsDatabase[i].Layer == piperun)
                    Remove(CadObjectsDatabase[i]);
            }
        }

        #endregion Public Methods
    }
}
