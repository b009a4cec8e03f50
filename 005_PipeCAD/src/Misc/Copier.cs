/*
 * Keeps a private list of cloned CAD objects as a clipboard and rebuilds objects from it for the
 * floor, detector and free-selection copy, cut and paste commands. Each copy or cut first disposes
 * the previous list, which also clears the main window's paste flags, and then fills a new list
 * with clones. Cut also removes the originals from the database, together with the pipes and holes
 * that depend on them. Pastes never add list entries directly: they clone them again, shift the
 * clones by a delta and add those, so the same list can be pasted many times. Each cut and paste
 * calls the undo manager before it changes the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PipeCAD.CadObjects;
using PipeCAD.Drawings;
using PipeCAD.Languages;
using PipeCAD.Core;
using System.Windows.Controls;
using System.Windows;

namespace PipeCAD.Misc
{
    /// <summary>
    /// Copier
    /// 
    /// Reponsible for the copy/cut/paste of a set of CAD objects
    /// </summary>
    public class Copier
    {
        /// <summary>
        /// List of CAD objects to be copied
        /// </summary>
        List<CadObject> _copyList;        

        /// <summary>
        /// Constructor
        /// </summary>
        public Copier()
        {

        }

        /// <summary>
        /// Dispose all objects that are in the copy list
        /// </summary>
        private void DisposeCopyList()
        {
            // The list is null until the first copy or cut, so disposal is skipped then;
            // afterwards every clone from the previous copy is disposed and the list is emptied.
            if (_copyList != null)
            {
                foreach (CadObject cadObject in _copyList)
                {
                    cadObject.Dispose();
                }
                _copyList.Clear();
            }

            // Both paste flags are cleared here, so any flag a copy sets must be set after this
            // call; Copy and Cut raise the detector flag only later.
            MainWindow.Singleton.isDetectorPasteAvailable = false;
            MainWindow.Singleton.isFloorPasteAvailable = false;
        }
        
        /// <summary>
        /// Copy Function
        /// Create the list of Objects to be copied
        /// </summary>
        public void FloorCopy(TreeViewItem layer)
        {
            PipecadObjectDatabase objectsDatabase = Pipecad.Singleton.ObjectsDatabase;

            DisposeCopyList();
            _copyList = new List<CadObject>();

            // Scans every object in the database and keeps a clone of each one the pipe-run
            // manager reports as drawable on the given layer; the originals stay in place.
            foreach (CadObject cadObject in objectsDatabase.CadObjectsDatabase)
            {
                if (PiperunManager.Singleton.IsDrawableObject(cadObject, layer))
                { 
                    _copyList.Add(cadObject.Clone());
                }              
            }
        }

        /// <summary>
        /// Fills the clipboard with clones of the objects the database returns for the given
        /// pipe-run item, leaving out drawing objects. No paste flag is set here, and the
        /// DisposeCopyList call clears both.
        /// </summary>
        public void DetectorCopy(TreeViewItem layer)
        {
            PipecadObjectDatabase objectsDatabase = Pipecad.Singleton.ObjectsDatabase.GetObjectsInPipeRun(layer);
            DisposeCopyList();
            _copyList = new List<CadObject>();

            foreach (CadObject cadObject in objectsDatabase.CadObjectsDatabase.Where(s => !(s is DrawingObject)))
            {
                _copyList.Add(cadObject.Clone());             
            }
        }


        /// <summary>
        /// Copy Function
        /// Create the list of Objects to be copied
        /// </summary>
        public void Copy()
        {
            PipecadObjectDatabase objectsDatabase = Pipecad.Singleton.ObjectsDatabase;

            DisposeCopyList();
            _copyList = new List<CadObject>();

            foreach (CadObject cadObject in objectsDatabase.GetSelectedObjects())
            {
                // The detector paste flag goes up as soon as any selected object is a detector;
                // the detector itself is still cloned below like any other non-drawing object.
                if (cadObject is DetectorObject)
                {
                    MainWindow.Singleton.isDetectorPasteAvailable = true;
                }
                // Drawing objects are never put on the clipboard, in Copy or in Cut.
                if (!(cadObject is DrawingObject))
                { 
                    _copyList.Add(cadObject.Clone());
                }              
            }
        }

        /// <summary>
        /// Cut Function
        /// Create the list of Objects to be copied and delete the objects from the database
        /// </summary>
        public void Cut()
        {
            PipecadObjectDatabase objectsDatabase = Pipecad.Singleton.ObjectsDatabase;

            DisposeCopyList();
            _copyList = new List<CadObject>();

            // The undo manager is called before any object is removed or cloned.
            Undoer.undoer.ManageUndo(false);

            foreach (CadObject cadObject in objectsDatabase.GetSelectedObjects())
            {
                if (cadObject is DetectorObject)
                {
                    MainWindow.Singleton.isDetectorPasteAvailable = true;
                }
                if (!(cadObject is DrawingObject))
                {
                    //Only items within the space
                    if (cadObject.StartPosition != null)
                    {
                        _copyList.Add(cadObject.Clone());
                    }

                    // A cut detector takes its whole pipe network with it: each pipe on it is
                    // cloned and removed, and so is each hole on each of those pipes.
                    if (cadObject is DetectorObject)
                    {
                        //all pipes associated to the detector are copied into the paste list
                        foreach (PipeObject currentPipeObject in objectsDatabase.GetPipeOnDetector((DetectorObject)cadObject))
                        {
                            // The pipe is cloned before it is removed, and its holes are looked up
                            // after the removal call.
                            _copyList.Add(currentPipeObject.Clone());
                            Pipecad.Singleton.RemoveObject(currentPipeObject);

                            foreach (HoleObject hole in objectsDatabase.GetHolesOnPipe(currentPipeObject))
                            {
                                _copyList.Add(hole.Clone());
                                Pipecad.Singleton.RemoveObject(hole);
                            }                                                        
                        }
                    }

                    // A cut pipe takes its holes with it: each is cloned into the list and removed
                    // from the database.
                    if (cadObject is PipeObject)
                    {
                        //all holes associated to the pipes are copied into the paste list
                        foreach (HoleObject hole in objectsDatabase.GetHolesOnPipe((PipeObject)cadObject))
                        {
                            _copyList.Add(hole.Clone());
                            Pipecad.Singleton.RemoveObject(hole);
                        }
                    }

                    // Every non-drawing selected object is removed here, including one that was
                    // not copied above because it has no start position.
                    Pipecad.Singleton.RemoveObject(cadObject);
                }
            }

            // The redraw happens once, after all removals.
            Pipecad.Singleton.RedrawAllObjects(false);
        }

        /// <summary>
        /// Returns true only when the start point, and for two-point objects the end point, stay
        /// within plus or minus the Zoomer area on all three axes after adding delta; it returns
        /// false as soon as any coordinate passes a bound. Callers reset their delta to zero on
        /// false. Example: area 1000, start X 950 and delta X 100 give 1050 &gt; 1000, so the
        /// result is false.
        /// </summary>
        public static bool IsObjectOutsideTheValidArea(Coordinate delta, CadObject cadObject)
        {
            double area = Zoomer.Singleton.Area;
            Coordinate startPosition = cadObject.StartPosition;

            // An object without a start position gives false, which callers treat the same as an
            // out-of-range point.
            if (startPosition == null)
            {
                return false;
            }

            if ((startPosition.X + delta.X > area) || (startPosition.Y + delta.Y > area) || (startPosition.Z + delta.Z > area) ||
                (startPosition.X + delta.X < -area) || (startPosition.Y + delta.Y < -area) || (startPosition.Z + delta.Z < -area))                
            {
                return false;
            }

            // Two-point objects must keep their end point in range as well.
            if (cadObject is Cad2ptObject)
            { 
                Coordinate endPosition = ((Cad2ptObject)cadObject).EndPosition;

                if ((endPosition.X + delta.X > area) || (endPosition.Y + delta.Y > area) || (endPosition.Z + delta.Z > area) ||
                    (endPosition.X + delta.X < -area) || (endPosition.Y + delta.Y < -area) || (endPosition.Z + delta.Z < -area))
                {
                    return false;
                }
            }
            
            return true;
        }
      
        /// <summary>
        /// Paste Function
        /// Paste a floor
        /// </summary>
        public void FloorPaste()
        {
            PipecadObjectDatabase objectsDatabase = Pipecad.Singleton.ObjectsDatabase;

            // Nothing happens until some copy has filled the list.
            if (objectsDatabase == null || _copyList == null)
            {
                return;
            }

            Undoer.undoer.ManageUndo(false);

            // A new floor is created, selected and made the active pipe run; every floor-level
            // clone below is assigned to its tree item.
            TreeViewItem treeViewItem = PiperunManager.Singleton.CreateFloor();
            treeViewItem.IsSelected = true;
            PiperunManager.Singleton.SelectPipeRun((int)treeViewItem.Tag, true);
            // Each floor-level type gets its own pass, so clones are added grouped by type:
            // outlines, Bezier curves, PSUs, batteries, burners, labels, then displays.
            foreach (OutlineObject outlineObject in _copyList.Where(s => s is OutlineObject))
            {
                // The list entry is cloned again rather than added, so the clipboard stays intact
                // for further pastes.
                OutlineObject copy = (OutlineObject)outlineObject.Clone();
                copy.Layer = treeViewItem;
                objectsDatabase.Add(copy);
                copy.IsSelected = true;
            }

            foreach (BezierObject outlineObject in _copyList.Where(s => s is BezierObject))
            {
                BezierObject copy = (BezierObject)outlineObject.Clone();
                copy.Layer = treeViewItem;
                objectsDatabase.Add(copy);
                copy.IsSelected = true;
            }

            foreach (PSUObject outlineObject in _copyList.Where(s => s is PSUObject))
            {
                PSUObject copy = (PSUObject)outlineObject.Clone();
                copy.Layer = treeViewItem;
                objectsDatabase.Add(copy);
                copy.IsSelected = true;
            }

            foreach (BatteriesObject outlineObject in _copyList.Where(s => s is BatteriesObject))
            {
                BatteriesObject copy = (BatteriesObject)outlineObject.Clone();
                copy.Layer = treeViewItem;
                objectsDatabase.Add(copy);
                copy.IsSelected = true;
            }

            foreach (BurnerObject outlineObject in _copyList.Where(s => s is BurnerObject))
            {
                BurnerObject copy = (BurnerObject)outlineObject.Clone();
                copy.Layer = treeViewItem;
                objectsDatabase.Add(copy);
                copy.IsSelected = true;
            }

            foreach (LabelObject outlineObject in _copyList.Where(s => s is LabelObject))
            {
                LabelObject copy = (LabelObject)outlineObject.Clone();
                copy.Layer = treeViewItem;
                objectsDatabase.Add(copy);
                copy.IsSelected = true;
            }

            foreach (DisplayObject outlineObject in _copyList.Where(s => s is DisplayObject))
            {
                DisplayObject copy = (DisplayObject)outlineObject.Clone();
                copy.Layer = treeViewItem;
                copy.PartNumber = outlineObject.PartNumber;
                objectsDatabase.Add(copy);
                copy.IsSelected = true;
            }

            // Each detector is rebuilt through CreateClonedDetector at its original position, then
            // its pipes, holes and ancillaries are copied onto the new detector's runs with a zero
            // offset.
            foreach (DetectorObject detector in _copyList.Where(s => s is DetectorObject))
            {
                DetectorObject clonedDetector = CreateClonedDetector(detector);

                // If no detector can be added, the whole paste stops here: clones already added
                // stay in the database and the final redraw is skipped.
                if (clonedDetector == null)
                {
                    return;
                }

                Coordinate delta = new Coordinate(0, 0, 0);

                foreach (PipeObject pipe in _copyList.Where(s => s is PipeObject))
                {
                    // An object belongs to this detector when its layer's parent is the detector's
                    // layer, that is, it sits on one of the detector's child runs.
                    if (pipe.Layer.Parent == detector.Layer)
                    {
                        CopyObjectToDatabase(objectsDatabase, pipe, clonedDetector, delta);
                    }
                }

                foreach (HoleObject hole in _copyList.Where(s => s is HoleObject))
                {
                    if (hole.Layer.Parent == detector.Layer)
                    {
                        CopyObjectToDatabase(objectsDatabase, hole, clonedDetector, delta);
                    }
                }

                foreach (AncillaryObject ancillary in _copyList.Where(s => s is AncillaryObject))
                {
                    if (ancillary.Layer.Parent == detector.Layer)
                    {
                        CopyObjectToDatabase(objectsDatabase, ancillary, clonedDetector, delta);
                    }
                }

                clonedDetector.IsSelected = true;
            }

            Pipecad.Singleton.RedrawAllObjects(false);
        }

        /// <summary>
        /// Creates a new detector from the data of another detector
        /// </summary>
        /// <param name="detector">Detector to copy data from</param>
        /// <returns>Cloned detector</returns>
        private DetectorObject CreateClonedDetector(DetectorObject detector, Coordinate delta = null)
        {
            // Without delta the clone uses the source's start position; with delta a new
            // Coordinate is built, so the source's position is not changed.
            Coordinate position = detector.StartPosition;
            if (delta != null)
            {
                position = new Coordinate(position.X + delta.X, position.Y + delta.Y, position.Z + delta.Z);
            }

            // The detector is created through the main window rather than cloned; a null result is
            // handed back to the caller, which then aborts its paste.
            DetectorObject clonedDetector = MainWindow.Singleton.AddDetector(position);

            if (clonedDetector == null)
            {
                return null;
            }
            
            // The type is copied first because the alarm-factor rule below reads the clone's type.
            clonedDetector.SetDetectorType(detector.GetDetectorType());
            clonedDetector.AlarmFactor = detector.AlarmFactor;
            clonedDetector.BalanceMinLimit = detector.BalanceMinLimit;
            clonedDetector.Sensitivity = detector.Sensitivity;
            clonedDetector.Pressure = detector.Pressure;
            clonedDetector.Temperature = detector.Temperature;
            clonedDetector.AspiratorSpeed = detector.AspiratorSpeed;
            clonedDetector.AlarmFactorActivated = detector.AlarmFactorActivated;
            clonedDetector.ChangeHoleSizeBy = detector.ChangeHoleSizeBy;
            clonedDetector.MaxHoleSize = detector.MaxHoleSize;
            clonedDetector.MinHoleSize = detector.MinHoleSize;
            clonedDetector.IsOblique = detector.IsOblique;
            clonedDetector.MaxTransitTime = detector.MaxTransitTime;
            // Alarm factor stays on only for MULTISENSE detectors; for any other type it is forced
            // off even when the source had it on.
            if (clonedDetector.GetDetectorType() != DetectorObject.detectorType.MULTISENSE)
            {
                clonedDetector.AlarmFactorActivated = false;
            }
            
            // Once the settings are copied, the clone gets its aspirator-speed menu entry and its
            // pipe-run menus are enabled.
            MainWindow.Singleton.AddMenuAspiratorSpeed(clonedDetector);
            PiperunManager.EnablePipeRunMenus(clonedDetector);
            
            return clonedDetector;
        }

        /// <summary>
        /// Paste Function
        /// Paste a detector and all of its child objects
        /// </summary>
        public void DetectorPaste(Coordinate delta, DetectorObject detector = null, List<CadObject> clonedList = null)
        {
            PipecadObjectDatabase objectsDatabase = Pipecad.Singleton.ObjectsDatabase;

            if (objectsDatabase == null)
            {
                // Both of these early exits still redraw, unlike the later return when no detector
                // is found.
                Pipecad.Singleton.RedrawAllObjects(false);
                return;
            }

            // Everything is deselected first so that only the pasted objects end up selected.
            objectsDatabase.DeselectAllItems();

            if (_copyList == null)
            {
                Pipecad.Singleton.RedrawAllObjects(false);
                return;
            }

            Undoer.undoer.ManageUndo(false);

            // If any clipboard entry, shifted by delta, would leave the valid area, delta becomes
            // zero for the whole paste and the copy lands on the originals' coordinates. Later
            // entries are tested against the zero delta, so one failure is enough.
            foreach (CadObject cadObject in _copyList)
            {
                if (!IsObjectOutsideTheValidArea(delta, cadObject))
                {
                    delta = new Coordinate(0, 0, 0);
                }
            }

            // Paste passes a specific detector; otherwise the first detector in the clipboard is
            // used.
            if (detector == null)
            {
                detector = (DetectorObject)_copyList.FirstOrDefault(space => space is DetectorObject);
            }

            if (detector == null)
            {
                return;
            }


            // Delta is cloned before the nudging loop, so the caller's Coordinate, which Paste
            // passes unchanged for every detector, does not grow.
            delta = delta.Clone();
            bool validCoordinate = false;
            // Steps the target diagonally in X and Z by the snap granularity until no detector
            // occupies it on the source detector's floor. Example: granularity 10, source at
            // (100,0,50), delta zero and that spot taken: delta becomes (10,0,10) and the test
            // point (110,0,60). The same delta then shifts every child object.
            while (!validCoordinate)
            {
                Coordinate testCoordinate = detector.StartPosition;
                testCoordinate = new Coordinate(testCoordinate.X + delta.X, testCoordinate.Y + delta.Y, testCoordinate.Z + delta.Z);
                if (!Pipecad.Singleton.ObjectsDatabase.IsDetectorInCoordinate(testCoordinate, PiperunManager.GetFloor(detector.Layer)))
                {
                    validCoordinate = true;
                }
                else
                {
                    delta.X += Zoomer.Singleton.Granularity;
                    delta.Z += Zoomer.Singleton.Granularity;
                }
            }
            DetectorObject clonedDetector = CreateClonedDetector(detector, delta);

            if (clonedDetector == null)
            {
                return;
            }

            // The caller's list collects every clone so that Paste can select them all at the end.
            if (clonedList != null)
            {
                clonedList.Add(clonedDetector);
            }
            // The cloned detector's parent item is made the active pipe run when it exists.
            TreeViewItem treeViewItem = (TreeViewItem)clonedDetector.Layer.Parent;
            if (treeViewItem != null)
            {
                PiperunManager.Singleton.SelectPipeRun((int)treeViewItem.Tag, true);
            }

            // Pipes on the source detector's child runs, or whose layer has no parent, are copied;
            // clearing IsSelected on the clipboard entry keeps Paste's generic pass from pasting
            // it a second time.
            foreach (PipeObject pipe in _copyList.Where(s => s is PipeObject))
            {
                if (pipe.Layer.Parent == detector.Layer || pipe.Layer.Parent == null)
                {
                    CopyObjectToDatabase(objectsDatabase, pipe, clonedDetector, delta, clonedList);
                    pipe.IsSelected = false;
                }
            }

            // Holes, ancillaries and other child-run objects come after the pipes, so a pasted
            // hole can find its new parent pipe by position in CopyObjectToDatabase.
            foreach (CadObject cadObject in _copyList.Where(s => !(s is DetectorObject) && !(s is PipeObject) &&
                                                           !(s is DisplayObject) && !(s is PSUObject) && !(s is BatteriesObject)))
            {
                if (cadObject.Layer.Parent == detector.Layer)
                {
                    CopyObjectToDatabase(objectsDatabase, cadObject, clonedDetector, delta, clonedList);
                    cadObject.IsSelected = false;
                }
            }

            // Displays, PSUs and batteries sit one level up: they are copied when their own layer
            // is the item above the source detector's layer.
            foreach (CadObject cadObject in _copyList.Where(s => s is DisplayObject || s is PSUObject || s is BatteriesObject))
            {
                if (cadObject.Layer == detector.Layer.Parent)
                {
                    CopyObjectToDatabase(objectsDatabase, cadObject, clonedDetector, delta, clonedList);
                    cadObject.IsSelected = false;
                }
            }

            clonedDetector.IsSelected = true;

            // The view is centred on the new detector once all its objects exist.
            Snapgrid.Singleton.CenterAxisToPosition(clonedDetector.StartPosition);

            Pipecad.Singleton.RedrawAllObjects(false);
        }

     
        /// <summary>
        /// Clones one clipboard entry onto the matching run of a cloned detector, shifts it by
        /// delta and adds it to the database selected; a null input, a failed clone or a detector
        /// without a layer skips the object without any message.
        /// </summary>
        private void CopyObjectToDatabase(
            PipecadObjectDatabase objectsDatabase, CadObject cadObject, DetectorObject clonedDetector, Coordinate delta, List<CadObject> clonedList = null)
        {
            if (objectsDatabase == null || cadObject == null || clonedDetector == null)
            {
                return;
            }

            CadObject clonedObject = cadObject.Clone();

            if (clonedObject == null)
            {
                return;
            }

            // The clone still carries the source's layer here, so the index found is that of the
            // source run; the clone then moves to the child at the same index under the new
            // detector. Example: an object on index 1 of the source detector's runs goes to
            // Items[1] of the cloned detector.
            int position = objectsDatabase.GetPiperunPosition(clonedObject.Layer);
            TreeViewItem layer = clonedDetector.Layer;

            if (layer == null)
            {
                return;
            }

            clonedObject.Layer = (TreeViewItem)layer.Items[position];

            // Start, end (two-point objects) and middle (Bezier) points all move by the same
            // delta, so the shape keeps its form.
            Coordinate p1 = clonedObject.StartPosition;
            clonedObject.MoveStartPosition(new Coordinate(p1.X + delta.X, p1.Y + delta.Y, p1.Z + delta.Z));

            if (clonedObject is Cad2ptObject)
            {
                Cad2ptObject cad2ptObject = (Cad2ptObject)clonedObject;
                Coordinate p2 = cad2ptObject.EndPosition;
                cad2ptObject.MoveEndPosition(new Coordinate(p2.X + delta.X, p2.Y + delta.Y, p2.Z + delta.Z));
            }

            if (clonedObject is BezierObject)
            {
                BezierObject bezierObject = (BezierObject)clonedObject;
                Coordinate p2 = bezierObject.MiddlePoint;
                bezierObject.MoveMiddlePosition(new Coordinate(p2.X + delta.X, p2.Y + delta.Y, p2.Z + delta.Z));
            }

            // A hole is relinked to the pipe under its new position in its new run; if none is
            // found, its parent pipe is left as the clone had it.
            if (clonedObject is HoleObject)
            {
                HoleObject hole = (HoleObject)clonedObject;
                PipeObject parentPipe = objectsDatabase.GetPipeOnPos(hole.StartPosition, hole.Layer, false);

                if (parentPipe != null)
                {
                    hole.ParentPipe = parentPipe;
                }
            }

            clonedObject.IsSelected = true;

            objectsDatabase.Add(clonedObject);

            // The clone is recorded for the caller only after it is in the database.
            if (clonedList != null)
            { 
                clonedList.Add(clonedObject);
            }
        }

        /// <summary>
        /// Paste Function
        /// Paste a set of objects already in a pipe
        /// </summary>
        public void Paste(Coordinate delta, ref Coordinate oldPosition, Coordinate currentPosition = null)
        {
            // Limit shared by displays, PSUs and batteries, read from the application settings
            // with a default of 12.
            int maxNumOfObjects = Convert.ToInt32(XmlReader.Singleton.GetData(XmlReader.Title.APP_SETTINGS, XmlReader.Node.MAXDETECTORS, "12"));

            PipecadObjectDatabase objectsDatabase = Pipecad.Singleton.ObjectsDatabase;
            
            if (objectsDatabase != null)
            {
                objectsDatabase.DeselectAllItems();

                DetectorObject clonedDetector = null;

                // Gathers every object created during this paste, including those made by
                // DetectorPaste, for the final selection.
                List<CadObject> pasteList = new List<CadObject>();

                if (_copyList != null)
                {
                    Undoer.undoer.ManageUndo(false);

                    // Entries that stay in range are marked selected, and the later pass pastes
                    // only selected entries. When any entry would leave the valid area, delta and
                    // the caller's oldPosition are reset to zero, and later entries are tested
                    // against the zero delta.
                    foreach (CadObject cadObject in _copyList)
                    {
                        if (!IsObjectOutsideTheValidArea(delta, cadObject))
                        {
                            delta = new Coordinate(0, 0, 0);
                            oldPosition = new Coordinate(0, 0, 0);
                        }
                        else
                        {
                            cadObject.IsSelected = true;
                        }
                    }

                    //detector are all pasted first
                    foreach (DetectorObject detector in _copyList.Where(s => s is DetectorObject).ToList())
                    {
                        // Each detector goes through DetectorPaste together with its children, and
                        // its clones go into pasteList.
                        this.DetectorPaste(delta, detector, pasteList);

                        // Clearing the template's selection keeps the generic pass below from
                        // pasting the detector again.
                        detector.IsSelected = false;
                    }

                    // Only entries still selected are left: those that passed the area test and
                    // were not already used by DetectorPaste.
                    foreach (CadObject cadObject in _copyList.Where(s => s.IsSelected))
                    {
                        // T-pieces are never pasted; the clipboard entry is passed to the
                        // database's Remove instead.
                        if (cadObject is TpieceObject)
                        {
                            objectsDatabase.Remove(cadObject);
                        }
                        else
                        {
                            TreeViewItem layer;
                            if (clonedDetector != null)
                            {
                                layer = clonedDetector.Layer;
                            }
                            else
                            {
                                layer = PiperunManager.Singleton.CurrentPipe;
                            }

                            CadObject clonedObject = cadObject.Clone();
                            // The clone is used when the target layer is a leaf run that does not
                            // sit directly under the tree root, or when the object is neither a
                            // pipe nor a hole; a pipe or hole aimed at a layer with children is
                            // dropped.
                            if ((!layer.HasItems && !(layer.Parent is TreeView)) ||
                                (!(clonedObject is PipeObject) && !(clonedObject is HoleObject)))
                            {
                                clonedObject.Layer = layer;

                                // Points are read from the clipboard entry and cloned before
                                // shifting, so the entry keeps its own coordinates.
                                Coordinate p1 = cadObject.StartPosition.Clone();
                                p1.X += delta.X;
                                p1.Y += delta.Y;
                                p1.Z += delta.Z;
                                clonedObject.MoveStartPosition(p1);

                                if (cadObject is Cad2ptObject)
                                {
                                    Coordinate p2 = ((Cad2ptObject)cadObject).EndPosition.Clone();
                                    p2.X += delta.X;
                                    p2.Y += delta.Y;
                                    p2.Z += delta.Z;
                                    ((Cad2ptObject)clonedObject).MoveEndPosition(p2);
                                }

                                // The Bezier test and the endcap, hole, ancillary and pipe tests
                                // form one chain, so each object gets at most one placement
                                // branch.
                                if (cadObject is BezierObject)
                                {
                                    Coordinate p2 = ((BezierObject)cadObject).MiddlePoint.Clone();
                                    p2.X += delta.X;
                                    p2.Y += delta.Y;
                                    p2.Z += delta.Z;
                                    ((BezierObject)clonedObject).MoveMiddlePosition(p2);
                                }
                                else if (clonedObject is EndcapObject)
                                {
                                    // Endcaps, holes, ancillaries and pipes are all skipped when
                                    // the target layer has children.
                                    if (layer.HasItems)
                                    {
                                        continue;
                                    }

                                    EndcapObject newEndcap = (EndcapObject)clonedObject;

                                    // A layer that already holds 11 or more endcaps takes no more.
                                    if (objectsDatabase.GetTotalNumOfEndcaps(layer) >= 11)
                                    {
                                        ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_MAXTOTALENDCAPS, MessageBoxImage.Hand);
                                        continue;
                                    }

                                    // A position given by the caller is tried first; without one,
                                    // the shifted start point is used.
                                    if (currentPosition == null)
                                    {
                                        currentPosition = new Coordinate(p1.X, p1.Y, p1.Z);
                                    }

                                    // If the preferred position fails its check, the shifted start
                                    // point is tried; this fallback writes into currentPosition
                                    // itself, so a Coordinate passed in by the caller is changed.
                                    ErrorMsg.ErrorType newPositionCoordinate = newEndcap.CheckNewCoordinate(currentPosition, layer);
                                    if (newPositionCoordinate != ErrorMsg.ErrorType.ERR_NOERROR)
                                    {
                                        currentPosition.X = p1.X;
                                        currentPosition.Y = p1.Y;
                                        currentPosition.Z = p1.Z;
                                        newPositionCoordinate = newEndcap.CheckNewCoordinate(currentPosition, layer);
                                        if (newPositionCoordinate != ErrorMsg.ErrorType.ERR_NOERROR)
                                        {
                                            ErrorMsg.ShowError(newPositionCoordinate, MessageBoxImage.Hand);
                                            continue;
                                        }
                                    }
                                    // The endcap must lie on a pipe in the target layer, and again
                                    // the shifted start point is the fallback.
                                    PipeObject thePipe = objectsDatabase.GetPipeOnPos(currentPosition, layer, false);
                                    if (thePipe == null)
                                    {
                                        currentPosition.X = p1.X;
                                        currentPosition.Y = p1.Y;
                                        currentPosition.Z = p1.Z;
                                        thePipe = objectsDatabase.GetPipeOnPos(currentPosition, layer, false);
                                        if (thePipe == null)
                                        {
                                            ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_BADHOLEPOSITION, MessageBoxImage.Hand);
                                            continue;
                                        }
                                    }
                                    // A pipe whose layer Tag is negative is refused with the
                                    // exhaust error.
                                    if ((int)thePipe.Layer.Tag < 0)
                                    {
                                        ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_EXHAUST, MessageBoxImage.Hand);
                                        continue;
                                    }

                                    newEndcap.MoveStartPosition(currentPosition);
                                    // The endcap is moved before counting so that the count sees
                                    // its new position; a positive count means too many endcaps
                                    // and a negative one a bad position.
                                    int count = objectsDatabase.GetNumOfEndcaps(newEndcap, false);
                                    if (count > 0)
                                    {
                                        ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_MAXENDCAPS, MessageBoxImage.Hand);
                                        continue;
                                    }
                                    else if (count < 0)
                                    {
                                        ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_ENDCAPPOSITION, MessageBoxImage.Hand);
                                        continue;
                                    }

                                    newEndcap.ParentPipe = thePipe;
                                }
                                else if (clonedObject is HoleObject)
                                {
                                    if (layer.HasItems)
                                    {
                                        continue;
                                    }

                                    HoleObject newHole = (HoleObject)clonedObject;

                                    if (currentPosition == null)
                                    {
                                        currentPosition = new Coordinate(p1.X, p1.Y, p1.Z);
                                    }

                                    // Holes use the same two-step position fallback and pipe
                                    // lookup as endcaps.
                                    ErrorMsg.ErrorType newPositionCoordinate = newHole.CheckNewCoordinate(currentPosition, layer);
                                    if (newPositionCoordinate != ErrorMsg.ErrorType.ERR_NOERROR)
                                    {
                                        currentPosition.X = p1.X;
                                        currentPosition.Y = p1.Y;
                                        currentPosition.Z = p1.Z;
                                        newPositionCoordinate = newHole.CheckNewCoordinate(currentPosition, layer);
                                        if (newPositionCoordinate != ErrorMsg.ErrorType.ERR_NOERROR)
                                        {
                                            ErrorMsg.ShowError(newPositionCoordinate, MessageBoxImage.Hand);
                                            continue;
                                        }
                                    }

                                    PipeObject thePipe = objectsDatabase.GetPipeOnPos(currentPosition, layer, false);
                                    if (thePipe == null)
                                    {
                                        currentPosition.X = p1.X;
                                        currentPosition.Y = p1.Y;
                                        currentPosition.Z = p1.Z;
                                        thePipe = objectsDatabase.GetPipeOnPos(currentPosition, layer, false);
                                        if (thePipe == null)
                                        {
                                            ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_BADHOLEPOSITION, MessageBoxImage.Hand);
                                            continue;
                                        }
                                    }
                                    if ((int)thePipe.Layer.Tag < 0)
                                    {
                                        ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_EXHAUST, MessageBoxImage.Hand);
                                        continue;
                                    }

                                    // When the run belongs to a detector, the hole count may not
                                    // reach the number that detector reports for argument 0.
                                    DetectorObject parentDetector = objectsDatabase.GetDetectorFromPipeRun(layer);
                                    if (parentDetector != null)
                                    {
                                        if (objectsDatabase.GetNumOfHoles(layer) >= parentDetector.GetNumberOfHoles(0))
                                        {
                                            ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_MAXHOLES, MessageBoxImage.Hand);
                                            continue;
                                        }
                                    }

                                    newHole.MoveStartPosition(currentPosition);
                                    newHole.ParentPipe = thePipe;
                                }
                                else if (clonedObject is AncillaryObject)
                                {
                                    if (layer.HasItems)
                                    {
                                        continue;
                                    }

                                    AncillaryObject newAncillary = (AncillaryObject)clonedObject;

                                    if (currentPosition == null)
                                    {
                                        currentPosition = new Coordinate(p1.X, p1.Y, p1.Z);
                                    }

                                    // Ancillaries use the same position fallback, pipe lookup and
                                    // exhaust check as holes, without the hole limit.
                                    ErrorMsg.ErrorType newPositionCoordinate = newAncillary.CheckNewCoordinate(currentPosition, layer);
                                    if (newPositionCoordinate != ErrorMsg.ErrorType.ERR_NOERROR)
                                    {
                                        currentPosition.X = p1.X;
                                        currentPosition.Y = p1.Y;
                                        currentPosition.Z = p1.Z;
                                        newPositionCoordinate = newAncillary.CheckNewCoordinate(currentPosition, layer);
                                        if (newPositionCoordinate != ErrorMsg.ErrorType.ERR_NOERROR)
                                        {
                                            ErrorMsg.ShowError(newPositionCoordinate, MessageBoxImage.Hand);
                                            continue;
                                        }
                                    }

                                    PipeObject thePipe = objectsDatabase.GetPipeOnPos(currentPosition, layer, false);
                                    if (thePipe == null)
                                    {
                                        currentPosition.X = p1.X;
                                        currentPosition.Y = p1.Y;
                                        currentPosition.Z = p1.Z;
                                        thePipe = objectsDatabase.GetPipeOnPos(currentPosition, layer, false);
                                        if (thePipe == null)
                                        {
                                            ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_BADHOLEPOSITION, MessageBoxImage.Hand);
                                            continue;
                                        }
                                    }

                                    if ((int)thePipe.Layer.Tag < 0)
                                    {
                                        ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_EXHAUST, MessageBoxImage.Hand);
                                        continue;
                                    }

                                    newAncillary.MoveStartPosition(currentPosition);
                                    newAncillary.ParentPipe = thePipe;
                                }
                                else if (clonedObject is PipeObject)
                                {
                                    if (layer.HasItems)
                                    {
                                        continue;
                                    }
                                }

                                // Per-type limits are checked after placement: displays, PSUs and
                                // batteries against the settings limit, burners at one per floor
                                // of the current pipe run, pipes at 100 and ancillaries at 12 on
                                // the current pipe run. Example: with the default limit of 12 and
                                // 12 displays present, a pasted display is refused with an error.
                                if (clonedObject is DisplayObject)
                                {
                                    if (Pipecad.Singleton.ObjectsDatabase.GetNumberOfDisplays() >= maxNumOfObjects)
                                    {
                                        ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_MAXDISPLAYS, MessageBoxImage.Hand);
                                        continue;
                                    }
                                }
                                else if (clonedObject is PSUObject)
                                {
                                    if (Pipecad.Singleton.ObjectsDatabase.GetNumberOfPSUs() >= maxNumOfObjects)
                                    {
                                        ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_MAXPSUS, MessageBoxImage.Hand);
                                        continue;
                                    }
                                }
                                else if (clonedObject is BatteriesObject)
                                {
                                    if (Pipecad.Singleton.ObjectsDatabase.GetNumberOfBatteries() >= maxNumOfObjects)
                                    {
                                        ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_MAXBATTERIES, MessageBoxImage.Hand);
                                        continue;
                                    }
                                }
                                else if (clonedObject is BurnerObject)
                                {
                                    if (Pipecad.Singleton.ObjectsDatabase.GetNumberOfBurners(PiperunManager.GetFloor(PiperunManager.Singleton.CurrentPipe)) >= 1)
                                    {
                                        ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_MAXBURNERS, MessageBoxImage.Hand);
                                        continue;
                                    }
                                }
                                else if (clonedObject is PipeObject)
                                {
                                    if (Pipecad.Singleton.ObjectsDatabase.GetNumOfPipes(PiperunManager.Singleton.CurrentPipe) >= 100)
                                    {
                                        ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_MAXPIPES, MessageBoxImage.Hand);
                                        continue;
                                    }
                                }
                                else if (clonedObject is AncillaryObject)
                                {
                                    if (Pipecad.Singleton.ObjectsDatabase.GetNumOfAncillaries(PiperunManager.Singleton.CurrentPipe) >= 12)
                                    {
                                        ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_MAXANCILLARIES, MessageBoxImage.Hand);
                                        continue;
                                    }
                                }

                                // After a successful add, currentPosition is cleared, so the
                                // objects that follow fall back to their own shifted start points.
                                Pipecad.Singleton.AddObject(clonedObject);
                                pasteList.Add(clonedObject);
                                currentPosition = null;
                            }
                        }
                    }
                }

                // Everything created, including the clones made by DetectorPaste, ends up
                // selected.
                foreach (CadObject cadObject in pasteList)
                {
                    cadObject.IsSelected = true;
                }

                Pipecad.Singleton.RedrawAllObjects(false);
            }
        }
      
    }  
}
