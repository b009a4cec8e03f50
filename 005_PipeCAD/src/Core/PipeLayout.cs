/*
 * Captures the live drawing, project settings and calculation results as plain record objects, and
 * later rebuilds the drawing from those records. The constructor walks the floors in the pipe-run
 * tree. For each floor it copies outlines, labels, detectors (with their pipe runs, pipes, holes
 * and ancillaries), images, displays, PSUs, batteries, a burner and a DXF into a Floor, and hands
 * out sequential identifiers that are written back onto the live objects. It captures the results
 * databases afterwards, so that they refer to objects by those identifiers. LoadValues reverses
 * the process: it resets the application, restores settings with an optional metric or imperial
 * conversion, recreates tree items and CAD objects, and relinks the saved results by identifier.
 * Most steps catch and discard their own exceptions, so a failure drops only the part being
 * processed.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows.Threading;

using PipeCAD.Misc;
using PipeCAD.CadObjects;
using PipeCAD.Drawings;
using PipeCAD.Core;
using PipeCAD.Languages;
using System.Reflection;

using HelixToolkit.Wpf;
using System.Windows.Media.Media3D;
using CustomDXF;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace PipeCAD.Core
{
    /// <summary>
    /// Holds a whole project as public fields of record types. Building one reads the current
    /// application state. Calling LoadValues on one writes it back into the application, replacing
    /// what is there.
    /// </summary>
    public class PipeLayout
    {
        /// <summary>
        /// Filled with the shared ProjProperties instance itself, not a copy made here. LoadValues
        /// puts it back as the shared instance.
        /// </summary>
        public ProjProperties properties;
        public String pipecadVersion;
        /// <summary>
        /// Set to "1" when the translator reports the US language and "0" otherwise. Nothing in
        /// this class reads it back during LoadValues.
        /// </summary>
        public String unit;
        /// <summary>
        /// Refers to the shared Zoomer. LoadValues copies its granularity, snap visibility, area
        /// and zoom onto the live Zoomer, converting the area when asked.
        /// </summary>
        public Zoomer snapGrid;

        /// <summary>
        /// Copy of the current pipe type's fields, taken from PipeTypeManager at save time.
        /// LoadValues writes it back and registers it in the internal XML pipe list.
        /// </summary>
        public PipeType pipeType;
        /// <summary>
        /// Refers to the shared CalcOptions. LoadValues reinstalls it and then converts four of its
        /// values in place when a unit conversion is requested.
        /// </summary>
        public CalcOptions options;

        /// <summary>
        /// One entry per floor tree item, in the order GetListOfFloors returned them. LoadValues
        /// recreates entries starting from index 1.
        /// </summary>
        public List<Floor> floorDatabase;
        /// <summary>
        /// Stays null when the application had no results list at save time. LoadValues only
        /// rebuilds results when this is non-null and no unit conversion is requested.
        /// </summary>
        public List<SavedDatabase> resultsDatabase;
        /// <summary>
        /// Counter shared by all instances, because it is static. The constructor resets it to 0,
        /// and each stored detector, pipe, hole and ancillary takes the next value. The same value
        /// is written to the live object's Identifier, so saved results can refer to objects by
        /// number.
        /// </summary>
        private static int id;    // Unique Id of each object

        /// <summary>
        /// Builds the snapshot in a fixed order. Settings come first, then every floor with its
        /// nested objects, which assigns identifiers. Results come last, because they refer to the
        /// identifiers just assigned. If an exception escapes the floor loop, the fields filled
        /// before it keep their values and the rest stay null.
        /// </summary>
        public PipeLayout()
        {
            try
            {
                PipecadObjectDatabase pcad = Pipecad.Singleton.ObjectsDatabase;
                // With no object database there is nothing to capture. Every field is left null,
                // including floorDatabase, and LoadValues on such an instance fails at its floor
                // loop and returns null.
                if (pcad == null)
                    return;
                
                // Restarts numbering at 0 for each snapshot. For example, a floor with one
                // detector, one pipe and two holes gives the detector 0, the pipe 1 and the holes
                // 2 and 3.
                id = 0;
                // project settings
                properties = ProjProperties.Singleton;
                pipecadVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                // Stores a flag for the unit system that was active, taken from the translator's
                // language setting.
                unit = (Translator.Singleton.IsUSLanguage) ? "1" : "0";
                snapGrid = Zoomer.Singleton;
                options = CalcOptions.Singleton;
                
                // Copies the six pipe-type properties field by field into a new PipeType, so later
                // changes in PipeTypeManager do not alter this stored pipe type.
                pipeType = new PipeType();
                pipeType.name = PipeTypeManager.pipeTypeManager.Name;
                pipeType.material = PipeTypeManager.pipeTypeManager.Material;
                pipeType.innerDiameter = PipeTypeManager.pipeTypeManager.InsideDiameter;
                pipeType.outerDiameter = PipeTypeManager.pipeTypeManager.OutsideDiameter;
                pipeType.length = PipeTypeManager.pipeTypeManager.Length;
                pipeType.partNumber = PipeTypeManager.pipeTypeManager.PartNumber;

                floorDatabase = new List<Floor>();
                // Each floor tree item carries an int in its Tag that identifies its layer. Most
                // per-floor collectors match CAD objects against that tag. Labels and detectors
                // are found from the tree item itself instead.
                foreach (TreeViewItem floor in PiperunManager.Singleton.GetListOfFloors())
                {
                    Floor storedFloor = new Floor();
                    // The cast throws if a floor's Tag is not a boxed int. The outer catch then
                    // ends the whole capture.
                    storedFloor.layerTag = (int)floor.Tag;
                    storedFloor.name = floor.Header.ToString();
                    // Outlines, labels and detectors are collected before the floor is appended,
                    // and the remaining object kinds after. Detectors here include their pipe
                    // runs, pipes, holes and ancillaries, and that is where identifiers are
                    // assigned.
                    StoreOutlinesInFloor(pcad, storedFloor);
                    StoreLabelsInFloor(pcad, floor, storedFloor);
                    StoreDetectorsInFloor(pcad, floor, storedFloor);
                    floorDatabase.Add(storedFloor);
                    StoreImagesInFloor(pcad, storedFloor);
                    StoreDisplaysInFloor(pcad, storedFloor);
                    StorePSUsInFloor(pcad, storedFloor);
                    StoreBatteriesInFloor(pcad, storedFloor);
                    StoreBurnerInFloor(pcad, storedFloor);
                    StoreDxfInFloor(pcad, storedFloor);
                }
                
                // Captured only after every floor has been walked. Each result refers to
                // detectors, pipes, holes and ancillaries by the Identifier values set during the
                // floor walk above.
                List<ResultsObjectDatabase> results = Pipecad.Singleton.ResultsDatabaseList;
                if (results != null)
                {
                    resultsDatabase = new List<SavedDatabase>();
                    foreach (ResultsObjectDatabase rodb in results)
                    {
                        // Each results database is turned into one SavedDatabase. An entry that
                        // fails part-way is not added, so the list may be shorter than the source
                        // list.
                        StoreResults(resultsDatabase, rodb);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Store result's database
        /// </summary>
        /// <param name="resultsDatabase">db of results</param>
        /// <param name="resultsObjectDatabase">a result</param>
        private void StoreResults(List<SavedDatabase> resultsDatabase, ResultsObjectDatabase resultsObjectDatabase)
        {
            // Flattens one results database into a SavedDatabase. It keeps detector-level values,
            // four-slot per-pipe arrays and five-slot per-run counts. It also records the objects
            // in each run as identifier lists, except T-pieces, which are stored by position. The
            // record is appended only if every step succeeds.
            try
            {
                SavedDatabase saveResults = new SavedDatabase();
                
                // Relies on the detector's Identifier having been renumbered during the floor
                // walk. On load, AddResultsDatabase finds the detector again through this number.
                saveResults.detectorId = resultsObjectDatabase.GetDetector().Identifier;
                saveResults.resultsValid = resultsObjectDatabase.GetResultsValid();
                saveResults.totalFlow = resultsObjectDatabase.GetDetectorFlowRate();
                saveResults.pipeBalance = resultsObjectDatabase.GetPipeFlowBalance();
                saveResults.aspiratorSpeed = resultsObjectDatabase.GetAspiratorSpeed();
                saveResults.temperature = resultsObjectDatabase.GetDetectorTemperature();
                saveResults.pressure = resultsObjectDatabase.GetDetectorPressure();
                // Four slots per pipe-level array, filled by index 0 to 3 in the first loop below.
                // AddResultsDatabase reads back exactly the same four indices.
                saveResults.flowRate = new Double[4];
                saveResults.holeBalance = new Double[4];
                saveResults.transitTime = new Double[4];
                saveResults.meanHoleFlow = new double[4];

                // Five slots per run-level array, filled for runs 0 to 4 in the second loop below.
                saveResults.bends45 = new int[5];
                saveResults.bends90 = new int[5];
                saveResults.sockets = new int[5];
                saveResults.clips = new int[5];

                saveResults.objectsList = new SavedList[5];


                // Reads pipe-level results for indices 0 to 3 through the results database
                // getters, one call per value and index.
                for (int i = 0; i < 4; ++i)
                {
                    saveResults.flowRate[i] = resultsObjectDatabase.GetPipeFlowRate(i);
                    saveResults.holeBalance[i] = resultsObjectDatabase.GetPipeHoleBalance(i);
                    saveResults.transitTime[i] = resultsObjectDatabase.GetPipeTransitTime(i);
                    saveResults.meanHoleFlow[i] = resultsObjectDatabase.GetMeanHoleFlow(i);
                }

                // For each run, stores the fitting counts and builds a SavedList of four empty
                // lists. Pipes, holes and ancillaries are then added to it by Identifier, and
                // T-pieces are added as separate records.
                for (int run = 0; run < 5; ++run)
                {
                    saveResults.bends45[run] = resultsObjectDatabase.GetBends45(run);
                    saveResults.bends90[run] = resultsObjectDatabase.GetBends90(run);
                    saveResults.sockets[run] = resultsObjectDatabase.GetSockets(run);
                    saveResults.clips[run] = resultsObjectDatabase.GetClips(run);
                    saveResults.objectsList[run] = new SavedList();
                    saveResults.objectsList[run].pipeIds = new List<int>();
                    saveResults.objectsList[run].holeIds = new List<int>();
                    saveResults.objectsList[run].ancillaryIds = new List<int>();
                    saveResults.objectsList[run].tPieceList = new List<TPiece>();
                    
                    // Records pipes by Identifier only. On load they are looked up with
                    // GetObjectById, so a pipe whose identifier does not resolve to a PipeObject
                    // is dropped then.
                    foreach (CadObject pipe in resultsObjectDatabase.GetPipeDatabase(run))
                    {
                        saveResults.objectsList[run].pipeIds.Add(pipe.Identifier);
                    }
                    
                    // A T-piece in the hole list is stored as a TPiece record, because it has no
                    // assigned identifier. Every other entry is stored by its Identifier.
                    foreach (CadObject hole in resultsObjectDatabase.GetHoleDatabase(run))
                    {
                        if (hole is TpieceObject)
                        {
                            TpieceObject tPiece = (TpieceObject)hole;
                            StoreTpiece(tPiece, saveResults.objectsList[run].tPieceList);
                        }
                        else
                            saveResults.objectsList[run].holeIds.Add(hole.Identifier);
                    }

                    // Reads the ancillary list for the run directly from the public
                    // _ancillaryDatabase field. Each element is cast to AncillaryObject by the
                    // foreach, which throws on any other type and drops this whole result.
                    foreach (AncillaryObject ancillary in resultsObjectDatabase._ancillaryDatabase[run])
                    {
                        saveResults.objectsList[run].ancillaryIds.Add(ancillary.Identifier);
                    }
                }
                // Appended only after every array and list is filled. A failure above skips this
                // line and leaves the target list unchanged.
                resultsDatabase.Add(saveResults);
            }
            catch { }
        }
        
        /// <summary>
        /// Fetchs object's tpiece details
        /// </summary>
        /// <param name="tPieceObject">The tpiece object</param>
        /// <param name="tPieceList">The collection box of tpieces</param>
        private void StoreTpiece(TpieceObject tPieceObject, List<TPiece> tPieceList)
        {
            // Stores one T-piece as its start position plus two pairs of identifier lists, one for
            // each branch. A nested T-piece found in either hole list is stored through a
            // recursive call as its own entry in the same flat list, not inside this one.
            try
            {
                TPiece tPiece = new TPiece();
                tPiece.holeDatabase1 = new List<int>();
                tPiece.pipeDatabase1 = new List<int>();
                tPiece.holeDatabase2 = new List<int>();
                tPiece.pipeDatabase2 = new List<int>();
                tPiece.startX = tPieceObject.StartPosition.X;
                tPiece.startY = tPieceObject.StartPosition.Y;
                tPiece.startZ = tPieceObject.StartPosition.Z;

                // Added before the branches are walked, so a parent T-piece always appears in the
                // list ahead of any T-pieces nested under it. Its identifier lists are filled
                // afterwards.
                tPieceList.Add(tPiece);

                foreach (CadObject cadObject in tPieceObject.PipeDatabase1)
                    tPiece.pipeDatabase1.Add(cadObject.Identifier);

                foreach (CadObject cadObject in tPieceObject.HoleDatabase1)
                {
                    // Nested T-pieces go into tPieceList through recursion. The parent's
                    // holeDatabase1 therefore holds only identifiers of ordinary holes. Recursion
                    // depth equals the nesting depth of the T-pieces.
                    if(cadObject is TpieceObject) {
                        TpieceObject t = (TpieceObject)cadObject;
                        StoreTpiece(t,tPieceList);
                    }
                    else
                        tPiece.holeDatabase1.Add(cadObject.Identifier);
                }
                
                foreach (CadObject cadObject in tPieceObject.PipeDatabase2)
                    tPiece.pipeDatabase2.Add(cadObject.Identifier);

                foreach (CadObject cadObject in tPieceObject.HoleDatabase2)
                {
                    if(cadObject is TpieceObject) {
                        TpieceObject t = (TpieceObject)cadObject;
                        StoreTpiece(t,tPieceList);
                    }
                    else
                        tPiece.holeDatabase2.Add(cadObject.Identifier);
                }
            }
            catch { }
        }

        /// <summary>
        /// Fetch the labels from its parent
        /// </summary>
        /// <param name="pcad">The database of objects</param>
        /// <param name="parent">The parent</param>
        /// <param name="floor">The container box to store</param>
        private void StoreLabelsInFloor(PipecadObjectDatabase pcad, TreeViewItem parent, Floor floor)
        {
            // Collects the text labels whose Layer is the given floor tree item. Labels on
            // detector or pipe-run items are handled by the detector and pipe-run collectors
            // instead.
            try
            {
                floor.labelDatabase = new List<TextLabel>();
                foreach (CadObject cadObject in pcad.CadObjectsDatabase)
                {
                    // Compares tree-item references, not Tag values. A label is stored here only
                    // when its Layer is this exact floor item.
                    if (cadObject is LabelObject && cadObject.Layer == parent)
                    {
                        LabelObject label = (LabelObject)cadObject;
                        TextLabel storedLabel = new TextLabel();
                        storedLabel.startX = label.StartPosition.X;
                        storedLabel.startY = label.StartPosition.Y;
                        storedLabel.startZ = label.StartPosition.Z;
                        storedLabel.endX = label.EndPosition.X;
                        storedLabel.endY = label.EndPosition.Y;
                        storedLabel.endZ = label.EndPosition.Z;
                        // Stores the alignment as its int value. AddLabels casts it back to
                        // LabelObject.alignment on load.
                        storedLabel.alignment = (int)label.GetAlignment();
                        storedLabel.fontSize = label.GetFontSize();
                        storedLabel.showBorder = label.GetBackground();
                        storedLabel.bold = label.GetBold();
                        storedLabel.italic = label.GetItalic();
                        storedLabel.underline = label.GetUnderline();
                        // Stores the colour as Color.ToString() text, such as "#FFFF0000" for
                        // opaque red. AddLabels parses that text back with ColorConverter.
                        storedLabel.color = label.GetColor().ToString();
                        storedLabel.text = label.GetText();
                        floor.labelDatabase.Add(storedLabel);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Fetch outline's details
        /// </summary>
        /// <param name="pcad">The collection of objects</param>
        /// <param name="floor">The container box to store</param>
        private void StoreOutlinesInFloor(PipecadObjectDatabase pcad, Floor floor)
        {
            // Resets both the straight-outline and curve lists for the floor. It then keeps the
            // OutlineObject and BezierObject items whose layer tag equals the floor's tag, storing
            // start and end points, plus the middle point for curves.
            try
            {
                floor.outlineDatabase = new List<Outline>();
                floor.curveDatabase = new List<Curve>();
                foreach (CadObject cadObject in pcad.CadObjectsDatabase)
                {
                    if (cadObject is OutlineObject)
                    {
                        // Compares the object's layer tag with the floor's tag. The cast throws if
                        // an outline's layer has a non-int Tag, which ends collection for this
                        // floor and leaves the lists partly filled.
                        if((int)cadObject.Layer.Tag==floor.layerTag)
                        {
                            OutlineObject outline = (OutlineObject)cadObject;
                            Outline storedOutline = new Outline();
                            storedOutline.startX = outline.StartPosition.X;
                            storedOutline.startY = outline.StartPosition.Y;
                            storedOutline.startZ = outline.StartPosition.Z;
                            storedOutline.endX = outline.EndPosition.X;
                            storedOutline.endY = outline.EndPosition.Y;
                            storedOutline.endZ = outline.EndPosition.Z;

                            floor.outlineDatabase.Add(storedOutline);
                        }
                    }
                    else if (cadObject is BezierObject)
                    {
                        if ((int)cadObject.Layer.Tag == floor.layerTag)
                        {
                            BezierObject bezier = (BezierObject)cadObject;
                            Curve storedBezier = new Curve();
                            storedBezier.startX = bezier.StartPosition.X;
                            storedBezier.startY = bezier.StartPosition.Y;
                            storedBezier.startZ = bezier.StartPosition.Z;
                            // A curve needs its MiddlePoint as well as its ends. AddOutlines
                            // passes all three to the BezierObject constructor in start, middle,
                            // end order.
                            storedBezier.midX = bezier.MiddlePoint.X;
                            storedBezier.midY = bezier.MiddlePoint.Y;
                            storedBezier.midZ = bezier.MiddlePoint.Z;
                            storedBezier.endX = bezier.EndPosition.X;
                            storedBezier.endY = bezier.EndPosition.Y;
                            storedBezier.endZ = bezier.EndPosition.Z;

                            floor.curveDatabase.Add(storedBezier);
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Fetch the displays in a floor
        /// </summary>
        /// <param name="pcad">The database of objects</param>
        /// <param name="floor">The container to store</param>
        private void StoreDisplaysInFloor(PipecadObjectDatabase pcad, Floor floor)
        {
            // Stores each display on this floor's layer as a start position plus its part number.
            // Nothing else about the display is kept.
            try
            {
                floor.displayDatabase = new List<Display>();
                foreach (CadObject cadObject in pcad.CadObjectsDatabase)
                {
                    if (cadObject is DisplayObject)
                    {
                        if ((int)cadObject.Layer.Tag == floor.layerTag)
                        {
                            DisplayObject disp = (DisplayObject)cadObject;
                            Display storedDisp = new Display();
                            storedDisp.startX = disp.StartPosition.X;
                            storedDisp.startY = disp.StartPosition.Y;
                            storedDisp.startZ = disp.StartPosition.Z;
                            storedDisp.partNumber = disp.PartNumber;
                            floor.displayDatabase.Add(storedDisp);
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Fetch the burner in the scene
        /// </summary>
        /// <param name="pcad">The object database</param>
        /// <param name="floor">The conatiner box to store the burner</param>
        private void StoreBurnerInFloor(PipecadObjectDatabase pcad, Floor floor)
        {
            // Only one burner is kept per floor. Each BurnerObject on the floor's layer overwrites
            // floor.burner, so the last one in database order wins. When no burner is found, the
            // field is not assigned here.
            try
            {
                foreach (CadObject cadObject in pcad.CadObjectsDatabase)
                {
                    if (cadObject is BurnerObject)
                    {
                        if ((int)cadObject.Layer.Tag == floor.layerTag)
                        {
                            BurnerObject burn = (BurnerObject)cadObject;
                            Burner storedBurner = new Burner();
                            storedBurner.startX = burn.StartPosition.X;
                            storedBurner.startY = burn.StartPosition.Y;
                            storedBurner.startZ = burn.StartPosition.Z;
                            // Size, fuel and HRRPUA are saved. AddBurners restores only the
                            // burner's position.
                            storedBurner.size = burn.Size;
                            storedBurner.fuel = burn.Fuel;
                            storedBurner.hrrpua = burn.HRRPUA;
                            floor.burner = storedBurner;
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Fetch the dxf renderings
        /// </summary>
        /// <param name="pcad">The database of objects</param>
        /// <param name="floor">The container to store</param>
        private void StoreDxfInFloor(PipecadObjectDatabase pcad, Floor floor)
        {
            // Keeps at most one DXF per floor. A later DxfObject on the same layer replaces the
            // earlier one, and a floor without one leaves floor.dxf unassigned.
            try
            {
                foreach (CadObject cadObject in pcad.CadObjectsDatabase)
                {
                    if (cadObject is DxfObject)
                    {
                        if ((int)cadObject.Layer.Tag == floor.layerTag)
                        {
                            DxfObject dxf = (DxfObject)cadObject;
                            Dxf storedDxf = new Dxf();
                            storedDxf.startX = dxf.StartPosition.X;
                            storedDxf.startY = dxf.StartPosition.Y;
                            storedDxf.startZ = dxf.StartPosition.Z;
                            storedDxf.endX = dxf.EndPosition.X;
                            storedDxf.endY = dxf.EndPosition.Y;
                            storedDxf.endZ = dxf.EndPosition.Z;
                            storedDxf.scale = dxf.Scale;
                            storedDxf.width = dxf.Width;
                            storedDxf.height = dxf.Height;
                            storedDxf.opacity = dxf.Opacity;
                            storedDxf.drawingWidth = dxf.DrawingWidth;
                            storedDxf.drawingHeight = dxf.DrawingHeight;
                            storedDxf.drawingDepth = dxf.DrawingDepth;
                            // The whole DXF document object graph is binary-serialized into a byte
                            // array. AddDxfs turns it back into a DxfDocument with a
                            // BinaryFormatter that is limited by DxfDocumentBinder.
                            BinaryFormatter binFormatter = new BinaryFormatter();
                            using (MemoryStream memStream = new MemoryStream())
                            {
                                binFormatter.Serialize(memStream, dxf.Document);
                                storedDxf.document = memStream.ToArray();
                            }

                            // Assigned only after serialization succeeds. If Serialize throws, the
                            // catch leaves any earlier DXF for this floor in place.
                            floor.dxf = storedDxf;
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Fetch the psu's in the floor
        /// </summary>
        /// <param name="pcad">The database of objects</param>
        /// <param name="floor">The container to store</param>
        private void StorePSUsInFloor(PipecadObjectDatabase pcad, Floor floor)
        {
            // Stores only the start position of each PSU on the floor's layer. AddPSUs rebuilds
            // each one from that position alone.
            try
            {
                floor.psuDatabase = new List<PSU>();
                foreach (CadObject cadObject in pcad.CadObjectsDatabase)
                {
                    if (cadObject is PSUObject)
                    {
                        if ((int)cadObject.Layer.Tag == floor.layerTag)
                        {
                            PSUObject psu = (PSUObject)cadObject;
                            PSU storedPSU = new PSU();
                            storedPSU.startX = psu.StartPosition.X;
                            storedPSU.startY = psu.StartPosition.Y;
                            storedPSU.startZ = psu.StartPosition.Z;

                            floor.psuDatabase.Add(storedPSU);
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Fetch the batteries in the floor
        /// </summary>
        /// <param name="pcad">The database of objects</param>
        /// <param name="floor">The container to store</param>
        private void StoreBatteriesInFloor(PipecadObjectDatabase pcad, Floor floor)
        {
            // Stores only the start position of each battery object on the floor's layer. The
            // record holds nothing else.
            try
            {
                floor.batteryDatabase = new List<Battery>();
                foreach (CadObject cadObject in pcad.CadObjectsDatabase)
                {
                    if (cadObject is BatteriesObject)
                    {
                        if ((int)cadObject.Layer.Tag == floor.layerTag)
                        {
                            BatteriesObject battery = (BatteriesObject)cadObject;
                            Battery storedBattery = new Battery();
                            storedBattery.startX = battery.StartPosition.X;
                            storedBattery.startY = battery.StartPosition.Y;
                            storedBattery.startZ = battery.StartPosition.Z;

                            floor.batteryDatabase.Add(storedBattery);
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Fetch the images in the floor
        /// </summary>
        /// <param name="pcad">The database of the objects</param>
        /// <param name="floor">The container to save</param>
        private void StoreImagesInFloor(PipecadObjectDatabase pcad, Floor floor)
        {
            // Saves each drawing object on the floor's layer. It keeps both corner points, the
            // scale, the DXF flag and the selected view, and re-encodes the drawing's bitmap as
            // PNG bytes.
            try
            {
                floor.imagesDatabase = new List<UriImage>();
                foreach (CadObject cadObject in pcad.CadObjectsDatabase)
                {
                    if (cadObject is DrawingObject)
                    {
                        if ((int)cadObject.Layer.Tag == floor.layerTag)
                        {
                            DrawingObject drawing = (DrawingObject)cadObject;
                            UriImage storedImage = new UriImage();
                            storedImage.startX = drawing.StartPosition.X;
                            storedImage.startY = drawing.StartPosition.Y;
                            storedImage.startZ = drawing.StartPosition.Z;
                            storedImage.endX = drawing.EndPosition.X;
                            storedImage.endY = drawing.EndPosition.Y;
                            storedImage.endZ = drawing.EndPosition.Z;
                            storedImage.scale = drawing.Scale;
                            storedImage.isDXF = drawing.IsDxf;
                            storedImage.view = drawing.SelectedView;
                            
                            // Encodes the bitmap as a single-frame PNG, whatever the source image
                            // format was. ArrayToImage decodes these bytes on load.
                            BitmapEncoder encoder = new PngBitmapEncoder();
                            encoder.Frames.Add(BitmapFrame.Create(drawing.GetBitmapImage()));

                            using (MemoryStream ms = new MemoryStream())
                            {
                                encoder.Save(ms);
                                // ToArray copies the bytes out of the stream, so the array stays
                                // valid after the using block disposes the stream.
                                storedImage.bitmap = ms.ToArray();
                            }

                            floor.imagesDatabase.Add(storedImage);
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Fetch detector details in a floor
        /// </summary>
        /// <param name="pcad">The database of objects</param>
        /// <param name="parent">The parent of the detector</param>
        /// <param name="floor">The container to store</param>
        private void StoreDetectorsInFloor(PipecadObjectDatabase pcad, TreeViewItem parent, Floor floor)
        {
            // Walks the detector tree items directly under the floor item and stores each one that
            // maps to a DetectorObject. Each stored detector gets the next identifier, then its
            // labels and its pipe runs, which number their own pipes, holes and ancillaries in
            // turn.
            try
            {
                floor.detectorDatabase = new List<Detector>();
                foreach (TreeViewItem detectorTvi in PiperunManager.Singleton.GetListOfItemsInParent(parent))
                {
                    // Tree items under a floor that do not map to a detector return null and are
                    // skipped, so only real detectors are stored.
                    DetectorObject detectorObj = pcad.GetDetectorFromPipeRun(detectorTvi);
                    if (detectorObj != null)
                    {
                        Detector storedDetector = new Detector();
                        storedDetector.startX = detectorObj.StartPosition.X;
                        storedDetector.startY = detectorObj.StartPosition.Y;
                        storedDetector.startZ = detectorObj.StartPosition.Z;
                        // The same number goes into the record and onto the live object. The
                        // object's previous Identifier is overwritten, so results captured after
                        // this line use the new numbering.
                        storedDetector.id = id;
                        detectorObj.Identifier = id;
                        id++;
                        storedDetector.aspiratorSpeed = detectorObj.AspiratorSpeed;
                        storedDetector.balanceMinLimit = detectorObj.BalanceMinLimit;
                        storedDetector.changeHoleSizeBy = detectorObj.ChangeHoleSizeBy;
                        storedDetector.minHoleSize = detectorObj.MinHoleSize;
                        storedDetector.maxHoleSize = detectorObj.MaxHoleSize;
                        storedDetector.maxTransitTime = detectorObj.MaxTransitTime;
                        storedDetector.alarmFactor = detectorObj.AlarmFactor;
                        storedDetector.alarmFactorActivated = detectorObj.AlarmFactorActivated;
                        storedDetector.sensitivity = detectorObj.Sensitivity;
                        storedDetector.pressure = detectorObj.Pressure;
                        storedDetector.temperature = detectorObj.Temperature;
                        storedDetector.type = detectorObj.GetDetectorType();
                        // The layer tag and name come from the detector's own layer tree item.
                        // AddDetectors uses them to rebuild that tree item.
                        storedDetector.layerTag = (int)detectorObj.Layer.Tag;
                        storedDetector.name = detectorObj.Layer.Header.ToString();
                        storedDetector.isOblique = detectorObj.IsOblique;
                        storedDetector.partNumber = detectorObj.PartNumber;
                        // Labels come before pipe runs. Identifiers are assigned inside
                        // StorePiperunsInDetector, so a detector's pipes and holes get numbers
                        // higher than the detector's own.
                        StoreLabelsInDetector(pcad, detectorTvi, storedDetector);
                        StorePiperunsInDetector(pcad, detectorTvi, storedDetector);

                        floor.detectorDatabase.Add(storedDetector);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Fetch text labels in a detector
        /// </summary>
        /// <param name="pcad">The database of objects</param>
        /// <param name="parent">The parent of the label</param>
        /// <param name="detector">The container to store</param>
        private void StoreLabelsInDetector(PipecadObjectDatabase pcad, TreeViewItem parent, Detector detector)
        {
            // Collects the labels whose Layer is exactly this detector's tree item. They are
            // stored with the same fields as floor labels.
            try
            {
                detector.labelDatabase = new List<TextLabel>();
                foreach (CadObject cadObject in pcad.CadObjectsDatabase)
                {
                    if (cadObject is LabelObject && cadObject.Layer == parent)
                    {
                        LabelObject label = (LabelObject)cadObject;
                        TextLabel storedLabel = new TextLabel();
                        storedLabel.startX = label.StartPosition.X;
                        storedLabel.startY = label.StartPosition.Y;
                        storedLabel.startZ = label.StartPosition.Z;
                        storedLabel.endX = label.EndPosition.X;
                        storedLabel.endY = label.EndPosition.Y;
                        storedLabel.endZ = label.EndPosition.Z;
                        storedLabel.alignment = (int)label.GetAlignment();
                        storedLabel.fontSize = label.GetFontSize();
                        storedLabel.showBorder = label.GetBackground();
                        storedLabel.bold = label.GetBold();
                        storedLabel.italic = label.GetItalic();
                        storedLabel.underline = label.GetUnderline();
                        storedLabel.color = label.GetColor().ToString();
                        storedLabel.text = label.GetText();
                        detector.labelDatabase.Add(storedLabel);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Fetch pipe run in a detector
        /// </summary>
        /// <param name="pcad">The database of objects</param>
        /// <param name="parent">The parent of the piperun</param>
        /// <param name="detector">The container to store</param>
        private void StorePiperunsInDetector(PipecadObjectDatabase pcad, TreeViewItem parent, Detector detector)
        {
            // Each child tree item of the detector becomes a Piperun record. It takes the item's
            // int Tag and header text, then its pipes and labels.
            try
            {
                detector.piperunDatabase = new List<Piperun>();
                foreach (TreeViewItem tvi in PiperunManager.Singleton.GetListOfItemsInParent(parent))
                {
                    Piperun storedPiperun = new Piperun();
                    // Throws if the child's Tag is not an int. The catch then stops the pipe-run
                    // walk for this detector, keeping the runs already stored.
                    storedPiperun.layerTag = (int)tvi.Tag;
                    storedPiperun.name = tvi.Header.ToString();
                    StorePipesInPiperun(pcad, tvi, storedPiperun);
                    StoreLabelsInPiperun(pcad, tvi, storedPiperun);

                    detector.piperunDatabase.Add(storedPiperun);
                }
            }
            catch { }
        }

        /// <summary>
        /// Fetch pipes in the piperun
        /// </summary>
        /// <param name="pcad">The database of objects</param>
        /// <param name="parent">The parent of the pipe</param>
        /// <param name="piperun">The container to save</param>
        private void StorePipesInPiperun(PipecadObjectDatabase pcad, TreeViewItem parent, Piperun piperun)
        {
            // Stores every PipeObject in the run's object set, with its end points, reference
            // offset and section. Each pipe gets the next identifier before its holes and
            // ancillaries are stored, so each one's number is lower than those of its children.
            try
            {
                piperun.pipeDatabase = new List<Pipe>();
                // A null object set means the run has no objects. The pipe list then stays empty
                // rather than null.
                PipecadObjectDatabase piperunDatabase = pcad.GetObjectsInPipeRun(parent);
                if (piperunDatabase != null)
                {
                    foreach (CadObject cadObject in piperunDatabase.CadObjectsDatabase)
                    {
                        if (cadObject is PipeObject)
                        {
                            PipeObject pipe = (PipeObject)cadObject;
                            Pipe storedPipe = new Pipe();
                            storedPipe.startX = pipe.StartPosition.X;
                            storedPipe.startY = pipe.StartPosition.Y;
                            storedPipe.startZ = pipe.StartPosition.Z;
                            storedPipe.endX = pipe.EndPosition.X;
                            storedPipe.endY = pipe.EndPosition.Y;
                            storedPipe.endZ = pipe.EndPosition.Z;
                            storedPipe.referenceX = pipe.ReferenceDelta.X;
                            storedPipe.referenceY = pipe.ReferenceDelta.Y;
                            storedPipe.section = pipe.Section;
                            // The pipe's number is assigned to the record and to the live object
                            // at once. Results saved later refer to this pipe through it.
                            storedPipe.id = id;
                            pipe.Identifier = id;
                            id++;

                            // Holes and ancillaries are looked up in the full object database by
                            // their parent pipe, not within the run's object set.
                            StoreHolesInPipe(pcad, pipe, storedPipe);
                            StoreAncillariesInPipe(pcad, pipe, storedPipe);
                            piperun.pipeDatabase.Add(storedPipe);

                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Fetch text labels in a piperun
        /// </summary>
        /// <param name="pcad">The database of objects</param>
        /// <param name="parent">The parent of the piperun</param>
        /// <param name="piperun">The container to store</param>
        private void StoreLabelsInPiperun(PipecadObjectDatabase pcad, TreeViewItem parent, Piperun piperun)
        {
            // Stores the labels found in the run's object set, rather than matching by layer. The
            // fields kept are the same as for floor labels.
            try
            {
                piperun.labelDatabase = new List<TextLabel>();
                PipecadObjectDatabase piperunDatabase = pcad.GetObjectsInPipeRun(parent);
                if (piperunDatabase != null)
                {
                    foreach (CadObject cadObject in piperunDatabase.CadObjectsDatabase)
                    {
                        if (cadObject is LabelObject)
                        {
                            LabelObject label = (LabelObject)cadObject;
                            TextLabel storedLabel = new TextLabel();
                            storedLabel.startX = label.StartPosition.X;
                            storedLabel.startY = label.StartPosition.Y;
                            storedLabel.startZ = label.StartPosition.Z;
                            storedLabel.endX = label.EndPosition.X;
                            storedLabel.endY = label.EndPosition.Y;
                            storedLabel.endZ = label.EndPosition.Z;
                            storedLabel.alignment = (int)label.GetAlignment();
                            storedLabel.fontSize = label.GetFontSize();
                            storedLabel.showBorder = label.GetBackground();
                            storedLabel.bold = label.GetBold();
                            storedLabel.italic = label.GetItalic();
                            storedLabel.underline = label.GetUnderline();
                            storedLabel.color = label.GetColor().ToString();
                            storedLabel.text = label.GetText();
                            piperun.labelDatabase.Add(storedLabel);
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Fetch holes in a pipe
        /// </summary>
        /// <param name="pcad">The database of objects</param>
        /// <param name="parent">The parent of the holes</param>
        /// <param name="pipe">The container to store</param>
        private void StoreHolesInPipe(PipecadObjectDatabase pcad, PipeObject parent, Pipe pipe)
        {
            // Stores each hole on the pipe as one of three record kinds, checked in order:
            // capillary, end cap, then plain hole. Null entries are skipped. Each stored hole
            // takes the next identifier, which is also written back to the live object.
            try
            {
                pipe.holeDatabase = new List<Hole>();
                foreach (HoleObject holeObject in pcad.GetHolesOnPipe(parent))
                {
                    // The first matching branch wins. Only capillaries also keep their part
                    // number, length and diameter.
                    if (holeObject is CapillaryObject)
                    {
                        CapillaryObject proportionalValve = (CapillaryObject)holeObject;
                        Capillary storedCapillary = new Capillary();
                        storedCapillary.startX = proportionalValve.StartPosition.X;
                        storedCapillary.startY = proportionalValve.StartPosition.Y;
                        storedCapillary.startZ = proportionalValve.StartPosition.Z;
                        storedCapillary.referenceX = proportionalValve.ReferenceDelta.X;
                        storedCapillary.referenceY = proportionalValve.ReferenceDelta.Y;
                        // The identifier is set from the shared counter. The same number is
                        // written to the object's Identifier a few lines below.
                        storedCapillary.id = id;
                        storedCapillary.index = proportionalValve.Index;
                        storedCapillary.partNumber = proportionalValve.PartNumber;
                        proportionalValve.Identifier = id;
                        id++;
                        storedCapillary.holeSize = proportionalValve.HoleSize;
                        storedCapillary.length = proportionalValve.Length;
                        storedCapillary.diameter = proportionalValve.Diameter;
                        storedCapillary.holeFlowRate = proportionalValve.FlowRate;
                        storedCapillary.holeSensitivity = proportionalValve.HoleSensitivity;
                        storedCapillary.transitTime = proportionalValve.HoleTransitTime;
                        pipe.holeDatabase.Add(storedCapillary);
                    }
                    else if (holeObject is EndcapObject)
                    {
                        // End caps keep the same fields as plain holes. They are stored as Endcap
                        // records so that AddPiperunHoles rebuilds them as EndcapObject.
                        Endcap storedEndCap = new Endcap();
                        storedEndCap.startX = holeObject.StartPosition.X;
                        storedEndCap.startY = holeObject.StartPosition.Y;
                        storedEndCap.startZ = holeObject.StartPosition.Z;
                        storedEndCap.referenceX = holeObject.ReferenceDelta.X;
                        storedEndCap.referenceY = holeObject.ReferenceDelta.Y;
                        storedEndCap.id = id;
                        storedEndCap.index = holeObject.Index;
                        holeObject.Identifier = id;
                        id++;
                        storedEndCap.holeSize = holeObject.HoleSize;
                        storedEndCap.holeFlowRate = holeObject.FlowRate;
                        storedEndCap.holeSensitivity = holeObject.HoleSensitivity;
                        storedEndCap.transitTime = holeObject.HoleTransitTime;
                        pipe.holeDatabase.Add(storedEndCap);
                    }
                    else if (holeObject != null)
                    {
                        // Any other non-null hole is stored as a plain Hole. That keeps its size
                        // and the flow, sensitivity and transit-time values from the last
                        // calculation.
                        Hole storedHole = new Hole();
                        storedHole.startX = holeObject.StartPosition.X;
                        storedHole.startY = holeObject.StartPosition.Y;
                        storedHole.startZ = holeObject.StartPosition.Z;
                        storedHole.referenceX = holeObject.ReferenceDelta.X;
                        storedHole.referenceY = holeObject.ReferenceDelta.Y;
                        storedHole.id = id;
                        storedHole.index = holeObject.Index;
                        holeObject.Identifier = id;
                        id++;
                        storedHole.holeSize = holeObject.HoleSize;
                        storedHole.holeFlowRate = holeObject.FlowRate;
                        storedHole.holeSensitivity = holeObject.HoleSensitivity;
                        storedHole.transitTime = holeObject.HoleTransitTime;
                        pipe.holeDatabase.Add(storedHole);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Fetch ancillaries in the pipe
        /// </summary>
        /// <param name="pcad">The databae of objects</param>
        /// <param name="parent">The parent box of the ancillary</param>
        /// <param name="pipe">The container box to store</param>
        private void StoreAncillariesInPipe(PipecadObjectDatabase pcad, PipeObject parent, Pipe pipe)
        {
            // Stores heater boxes, condensation traps and external filters on the pipe by
            // position, and gives each the next identifier. Ancillaries of any other type match no
            // branch and are not saved.
            try
            {
                pipe.ancillaryDatabase = new List<Ancillary>();
                foreach (AncillaryObject ancillaryObject in pcad.GetAncillariesOnPipe(parent))
                {
                    // The foreach casts every entry to AncillaryObject. A non-ancillary entry
                    // throws, and the catch ends collection for this pipe.
                    if (ancillaryObject is HeaterBoxObject)
                    {
                        HeaterBoxObject heaterBox = (HeaterBoxObject)ancillaryObject;
                        HeaterBox storedHeaterBox = new HeaterBox();
                        storedHeaterBox.startX = heaterBox.StartPosition.X;
                        storedHeaterBox.startY = heaterBox.StartPosition.Y;
                        storedHeaterBox.startZ = heaterBox.StartPosition.Z;
                        storedHeaterBox.id = id;
                        heaterBox.Identifier = id;
                        id++;
                        pipe.ancillaryDatabase.Add(storedHeaterBox);
                    }
                    else if (ancillaryObject is CondensationTrapObject)
                    {
                        CondensationTrapObject condensationTrap = (CondensationTrapObject)ancillaryObject;
                        CondensationTrap storedCondensationTrap = new CondensationTrap();
                        storedCondensationTrap.startX = condensationTrap.StartPosition.X;
                        storedCondensationTrap.startY = condensationTrap.StartPosition.Y;
                        storedCondensationTrap.startZ = condensationTrap.StartPosition.Z;
                        storedCondensationTrap.id = id;
                        condensationTrap.Identifier = id;
                        id++;
                        pipe.ancillaryDatabase.Add(storedCondensationTrap);
                    }
                    else if (ancillaryObject is ExternalFilterObject)
                    {
                        ExternalFilterObject externalFilter = (ExternalFilterObject)ancillaryObject;
                        ExternalFilter storedExternalFilter = new ExternalFilter();
                        storedExternalFilter.startX = externalFilter.StartPosition.X;
                        storedExternalFilter.startY = externalFilter.StartPosition.Y;
                        storedExternalFilter.startZ = externalFilter.StartPosition.Z;
                        storedExternalFilter.id = id;
                        externalFilter.Identifier = id;
                        id++;
                        pipe.ancillaryDatabase.Add(storedExternalFilter);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Retore the saved layout
        /// </summary>
        /// <param name="convert">Any unit conversion</param>
        public TreeViewItem LoadValues(Save.ConvertUnits convert)
        {
            // Replaces the current project with this snapshot. It starts a new project, restores
            // settings (converting units when asked), recreates floors with all their objects,
            // relinks results only when no conversion is requested, and redraws. It returns the
            // first recreated floor tree item, or null on any escaped exception.
            try
            {
                TreeViewItem first = null;

                // Clears the application state first, then empties the tree view, so the objects
                // added below are the only ones present.
                Pipecad.Singleton.New(true);
                MainWindow.Singleton.mainTreeView.Items.Clear();

                // project settings
                ProjProperties.Singleton = properties;
                // Keeps the saved snap granularity only without conversion. Either conversion sets
                // it to 0.1 instead of converting the stored value.
                if (convert == Save.ConvertUnits.NO_CONVERSION)
                {
                    Zoomer.Singleton.Granularity = snapGrid.Granularity;
                }
                else
                {
                    Zoomer.Singleton.Granularity = 0.1;
                }
                Zoomer.Singleton.SnapVisibility = snapGrid.SnapVisibility;
                // The area is converted with the linear feet-to-metres factor. For example, a
                // saved area of 32.8 gives 32.8 / 3.2808399 = 9.997, rounded to one decimal as
                // 10.0.
                if (convert == Save.ConvertUnits.CONVERT_2_METRIC)
                {
                    Zoomer.Singleton.Area = Math.Round(snapGrid.Area / 3.2808399, 1); // Feet to meters
                }
                else if (convert == Save.ConvertUnits.CONVERT_2_IMPERIAL)
                {
                    Zoomer.Singleton.Area = Math.Round(snapGrid.Area * 3.2808399, 1); // Meters to feet
                }
                else
                {
                    Zoomer.Singleton.Area = snapGrid.Area;
                }
                Zoomer.Singleton.Zoom = snapGrid.Zoom;
                // Called after area, zoom and visibility are all set, so the snap grid is rebuilt
                // from the restored values.
                Zoomer.Singleton.ResizeSnap();

                // xml pipe db
                PipeTypeManager.pipeTypeManager.Name = pipeType.name;
                // The pipe type is written back into PipeTypeManager, with diameters and length
                // converted to the target units.
                PipeTypeManager.pipeTypeManager.Material = pipeType.material;
                // For example, an inside diameter of 1.05 inch becomes 1.05 / 0.0393700787 = 26.67
                // mm, rounded to 26.7. A 3 ft length becomes 0.91 m at two decimals.
                if (convert == Save.ConvertUnits.CONVERT_2_METRIC)
                {
                    PipeTypeManager.pipeTypeManager.InsideDiameter = Math.Round(pipeType.innerDiameter / 0.0393700787, 1); // Inch to mm
                    PipeTypeManager.pipeTypeManager.OutsideDiameter = Math.Round(pipeType.outerDiameter / 0.0393700787, 1); // Inch to mm
                    PipeTypeManager.pipeTypeManager.Length = Math.Round(pipeType.length / 3.2808399, 2); // Feet to meters
                }
                else if (convert == Save.ConvertUnits.CONVERT_2_IMPERIAL)
                {
                    PipeTypeManager.pipeTypeManager.InsideDiameter = Math.Round(pipeType.innerDiameter * 0.0393700787, 3); // mm to Inch
                    PipeTypeManager.pipeTypeManager.OutsideDiameter = Math.Round(pipeType.outerDiameter * 0.0393700787, 3); // mm to Inch
                    PipeTypeManager.pipeTypeManager.Length = Math.Round(pipeType.length * 3.2808399, 1); // Meters to feet
                }
                else
                {
                    PipeTypeManager.pipeTypeManager.InsideDiameter = pipeType.innerDiameter;
                    PipeTypeManager.pipeTypeManager.OutsideDiameter = pipeType.outerDiameter;
                    PipeTypeManager.pipeTypeManager.Length = pipeType.length;
                }
                // temporary altered part number
                if (pipeType.name.ToLower().Contains("pipe 3/4") &&
                    pipeType.partNumber == "10900")
                {
                   // Changes this instance's own pipeType.partNumber as well as what is written
                   // below. The change applies only when the name contains "pipe 3/4" in any
                   // letter case and the part number is exactly "10900".
                   pipeType.partNumber = "9-10900";
                }
                PipeTypeManager.pipeTypeManager.PartNumber = pipeType.partNumber;
                // Runs after PipeTypeManager has its final values, because UpdateXmlPipeType reads
                // them to write the internal pipe list entry.
                UpdateXmlPipeType();
                
                // calc options
                CalcOptions.Singleton = options;
                // CalcOptions was just replaced by the stored instance, so these lines convert its
                // values in place. For example, 0.4 mm hole change under CONVERT_2_IMPERIAL
                // becomes 0.016 inch.
                if (convert == Save.ConvertUnits.CONVERT_2_METRIC)
                {
                    CalcOptions.Singleton.HoleSizeChange = Math.Round(options.HoleSizeChange / 0.0393700787, 1); // Inch to mm
                    CalcOptions.Singleton.MinHoleSize = Math.Round(options.MinHoleSize / 0.0393700787, 1); // Inch to mm
                    CalcOptions.Singleton.MaxHoleSize = Math.Round(options.MaxHoleSize / 0.0393700787, 1); // Inch to mm
                    CalcOptions.Singleton.Sensitivity = Math.Round(options.Sensitivity * 3.2808399, 3); // 1 / ft to 1 / meters
                }
                else if (convert == Save.ConvertUnits.CONVERT_2_IMPERIAL)
                {
                    CalcOptions.Singleton.HoleSizeChange = Math.Round(options.HoleSizeChange * 0.0393700787, 3); // mm to Inch
                    CalcOptions.Singleton.MinHoleSize = Math.Round(options.MinHoleSize * 0.0393700787, 3); // mm to Inch
                    CalcOptions.Singleton.MaxHoleSize = Math.Round(options.MaxHoleSize * 0.0393700787, 3); // mm to Inch
                    CalcOptions.Singleton.Sensitivity = Math.Round(options.Sensitivity / 3.2808399, 3); // 1 / meters to 1 / ft
                }

                // Starts at index 1, so floorDatabase[0] is not recreated by this loop. Each later
                // floor gets a new floor item from PiperunManager, with its stored header and int
                // Tag.
                for (int i = 1; i < floorDatabase.Count; ++i)
                {
                    Floor storedFloor = floorDatabase[i];
                    TreeViewItem tvi = PiperunManager.Singleton.CreateFloor();
                    tvi.Header = storedFloor.name;
                    tvi.Tag = storedFloor.layerTag;
                    // Remembers the first floor created, which becomes the return value. It stays
                    // null when the snapshot holds one floor or none.
                    if (first == null) first = tvi;
                    // Objects are added in this order: images, DXF, outlines, labels, detectors
                    // (with runs, pipes, holes, ancillaries), displays, PSUs, batteries, burner.
                    AddImages(storedFloor, tvi, convert);
                    AddDxfs(storedFloor, tvi, convert);
                    AddOutlines(storedFloor, tvi, convert);
                    AddLabels(storedFloor, tvi, convert);
                    AddDetectors(storedFloor, tvi, convert);
                    AddDisplays(storedFloor, tvi, convert);
                    AddPSUs(storedFloor, tvi, convert);
                    AddBatteries(storedFloor, tvi, convert);
                    AddBurners(storedFloor, tvi, convert);
                }
                // Results are relinked only for an unconverted load, and only after every floor
                // exists, because relinking finds objects by the identifiers restored above.
                if ((resultsDatabase != null) && (convert==Save.ConvertUnits.NO_CONVERSION))
                {
                    AddResultsDatabase();
                }
                

                // Runs once after all objects and results are in place, rather than once per
                // object.
                Pipecad.Singleton.RedrawAllObjects(true);
                return (first);
            }
            catch { return null; }
        }

        /// <summary>
        /// Store a copy in the local xml database
        /// </summary>
        private void UpdateXmlPipeType()
        {
            // Makes the restored pipe type the default pipe in the internal XML data. If an entry
            // with the same name (ignoring spaces and letter case) exists, that entry is
            // overwritten. Otherwise a new node is added under the next free number.
            try
            {
                // update internal pipes db
                String pipeNodeName = "pipe_";
                // Each entry is a comma-separated string in the order inside diameter, outside
                // diameter, length, name, material, part number. That is the same layout that is
                // written below.
                List<String> pipesData = XmlReader.Singleton.GetInternalNodes(XmlReader.InternalTitle.PIPES);
                for (int i = 0; i < pipesData.Count; ++i)
                {
                    String[] values = pipesData[i].Split(','); // gets all the items to check database for the pipe name
                    // Entries with fewer than four fields are ignored. For example, "Pipe 3/4"
                    // matches a stored name of "pipe3/4" because spaces are removed and case is
                    // ignored.
                    if (values.Count() >= 4 && values[3].Replace(" ", string.Empty).Equals(PipeTypeManager.pipeTypeManager.Name.Replace(" ", string.Empty), StringComparison.InvariantCultureIgnoreCase))
                    {
                        // it exists, so simply update the current pipe
                        XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.PIPE, XmlReader.InternalNode.DEFAULT, PipeTypeManager.pipeTypeManager.Name);
                        // Decimal commas are turned into dots so the stored values use one
                        // separator whatever the culture. For example, 21,5 is written as 21.5.
                        String pipeValues = PipeTypeManager.pipeTypeManager.InsideDiameter.ToString().Replace(",", ".") + "," + PipeTypeManager.pipeTypeManager.OutsideDiameter.ToString().Replace(",", ".") + ","  +
                            PipeTypeManager.pipeTypeManager.Length.ToString().Replace(",", ".") + "," + PipeTypeManager.pipeTypeManager.Name + "," + PipeTypeManager.pipeTypeManager.Material + "," + PipeTypeManager.pipeTypeManager.PartNumber;
                        // Node names are numbered from 1 while the list index starts at 0. A match
                        // at index 2 is therefore written to node "pipe_3". The return skips the
                        // new-node path.
                        ++i;
                        XmlReader.Singleton.SetInternalPipeData(XmlReader.InternalTitle.PIPES, pipeNodeName + i, pipeValues);
                        return;
                    }
                }

                // it doesnt exists
                int count = 0;
                
                // Reached only when no entry matched. The new node number is one more than the
                // highest numeric suffix among the existing node names.
                List<String> pipeNodes = XmlReader.Singleton.GetInternalNodeNames(XmlReader.InternalTitle.PIPES);
                pipeNodes.Sort();
                for (int i = 0; i < pipeNodes.Count; ++i)
                {
                    int nodeNumber;
                    // Names whose part after the first underscore is not a number are ignored. A
                    // name without any underscore makes the index throw, and the outer catch ends
                    // the update.
                    if (Int32.TryParse(pipeNodes[i].Split('_')[1], out nodeNumber) && nodeNumber > count)
                        count = nodeNumber;
                }

                // For example, existing nodes pipe_1, pipe_2 and pipe_10 give a highest suffix of
                // 10, so the new node is "pipe_11". With no nodes at all, it is "pipe_1".
                pipeNodeName = pipeNodeName + (count + 1);
                String newPipeValues = PipeTypeManager.pipeTypeManager.InsideDiameter.ToString().Replace(",", ".") + "," + PipeTypeManager.pipeTypeManager.OutsideDiameter.ToString().Replace(",", ".") + "," + 
                    PipeTypeManager.pipeTypeManager.Length.ToString().Replace(",", ".") + "," + PipeTypeManager.pipeTypeManager.Name + "," + PipeTypeManager.pipeTypeManager.Material + "," + PipeTypeManager.pipeTypeManager.PartNumber;
                
                XmlReader.Singleton.SetInternalPipeData(XmlReader.InternalTitle.PIPES, pipeNodeName, newPipeValues);
                // The default pipe is set after the new node exists, so it names an entry already
                // present in the list.
                XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.PIPE, XmlReader.InternalNode.DEFAULT, PipeTypeManager.pipeTypeManager.Name);
            }
            catch { }
        }

        /// <summary>
        /// Adding all the shapes in the floor plan
        /// </summary>
        /// <param name="floor">The container of the outlines to add</param>
        /// <param name="tvi">The UI</param>
        private void AddOutlines(Floor floor, TreeViewItem tvi, Save.ConvertUnits convert)
        {
            // Rebuilds straight outlines and then Bezier curves on the floor item. Each stored
            // point is converted through the translator, and each object is added with Identifier
            // -1.
            try
            {
                foreach (Outline outline in floor.outlineDatabase)
                {
                    // Conversion of the coordinates is left to TranslateCoordinate, which receives
                    // the same convert mode as the rest of the load.
                    Coordinate startPosition = Translator.Singleton.TranslateCoordinate(outline.startX, outline.startY, outline.startZ, convert);
                    Coordinate endPosition = Translator.Singleton.TranslateCoordinate(outline.endX, outline.endY, outline.endZ, convert);
                    OutlineObject outlineObject = new OutlineObject(startPosition, endPosition, tvi);
                    // Outlines and the other floor-level objects are given -1, because they were
                    // not numbered at save time and results never refer to them.
                    outlineObject.Identifier = -1;
                    Pipecad.Singleton.AddObject(outlineObject);
                }

                foreach (Curve bezier in floor.curveDatabase)
                {
                    Coordinate startPosition = Translator.Singleton.TranslateCoordinate(bezier.startX, bezier.startY, bezier.startZ, convert);
                    Coordinate middlePoint = Translator.Singleton.TranslateCoordinate(bezier.midX, bezier.midY, bezier.midZ, convert);
                    Coordinate endPosition = Translator.Singleton.TranslateCoordinate(bezier.endX, bezier.endY, bezier.endZ, convert);
                    BezierObject bezierObject = new BezierObject(startPosition, middlePoint, endPosition, tvi);
                    bezierObject.Identifier = -1;
                    Pipecad.Singleton.AddObject(bezierObject);
                }
            }
            catch { }
        }

        /// <summary>
        /// Add displays to the floor
        /// </summary>
        /// <param name="floor">The storage of the display</param>
        /// <param name="tvi">The UI</param>
        private void AddDisplays(Floor floor, TreeViewItem tvi, Save.ConvertUnits convert)
        {
            try
            {
                // Recreates each display at its converted position and restores its part number.
                // The object is added with Identifier -1.
                foreach (Display disp in floor.displayDatabase)
                {
                    Coordinate startPosition;
                    startPosition = Translator.Singleton.TranslateCoordinate(disp.startX, disp.startY, disp.startZ, convert);
                    DisplayObject displayObject = new DisplayObject(startPosition, tvi);
                    displayObject.PartNumber = disp.partNumber;
                    displayObject.Identifier = -1;
                    Pipecad.Singleton.AddObject(displayObject);
                }
            }
            catch { }
        }

        /// <summary>
        /// Add psu to the floor
        /// </summary>
        /// <param name="floor">The storage of the psu</param>
        /// <param name="tvi">The UI</param>
        private void AddPSUs(Floor floor, TreeViewItem tvi, Save.ConvertUnits convert)
        {
            try
            {
                // Recreates each PSU from its converted position alone, with Identifier -1.
                foreach (PSU pcu in floor.psuDatabase)
                {
                    Coordinate startPosition;
                    startPosition = Translator.Singleton.TranslateCoordinate(pcu.startX, pcu.startY, pcu.startZ, convert);
                    PSUObject PSUObject = new PSUObject(startPosition, tvi);
                    PSUObject.Identifier = -1;
                    Pipecad.Singleton.AddObject(PSUObject);
                }
            }
            catch { }
        }

        /// <summary>
        /// Add battery to the floor
        /// </summary>
        /// <param name="floor">The storage of the battery</param>
        /// <param name="tvi">The UI</param>
        private void AddBatteries(Floor floor, TreeViewItem tvi, Save.ConvertUnits convert)
        {
            try
            {
                // Recreates each battery object from its converted position alone, with Identifier
                // -1.
                foreach (Battery battery in floor.batteryDatabase)
                {
                    Coordinate startPosition;
                    startPosition = Translator.Singleton.TranslateCoordinate(battery.startX, battery.startY, battery.startZ, convert);
                    BatteriesObject batteryObject = new BatteriesObject(startPosition, tvi);
                    batteryObject.Identifier = -1;
                    Pipecad.Singleton.AddObject(batteryObject);
                }
            }
            catch { }
        }

        /// <summary>
        /// Add burner to the floor
        /// </summary>
        /// <param name="floor">The storage of the burner</param>
        /// <param name="tvi">The UI</param>
        private void AddBurners(Floor floor, TreeViewItem tvi, Save.ConvertUnits convert)
        {
            try
            {
                // A floor without a saved burner is skipped. Only the position is restored, so the
                // saved size, fuel and HRRPUA are not applied to the new object.
                if (floor.burner != null)
                {
                    Coordinate startPosition;
                    startPosition = Translator.Singleton.TranslateCoordinate(floor.burner.startX, floor.burner.startY, floor.burner.startZ, convert);
                    BurnerObject burnerObject = new BurnerObject(startPosition, tvi);
                    burnerObject.Identifier = -1;
                    Pipecad.Singleton.AddObject(burnerObject);
                }
            }
            catch { }
        }

        /// <summary>
        /// Add dxf to the floor
        /// </summary>
        /// <param name="floor">The storage of the dxf</param>
        /// <param name="tvi">The UI</param>
        private void AddDxfs(Floor floor, TreeViewItem tvi, Save.ConvertUnits convert)
        {
            try
            {
                // Restores the DXF's corners, scale, size and opacity. It then rebuilds its
                // document from the stored bytes, and the object is added only if deserialization
                // succeeds.
                if (floor.dxf != null)
                {
                    
                    Coordinate startPosition;
                    Coordinate endPosition;

                    startPosition = Translator.Singleton.TranslateCoordinate(floor.dxf.startX, floor.dxf.startY, floor.dxf.startZ, convert);
                    endPosition = Translator.Singleton.TranslateCoordinate(floor.dxf.endX, floor.dxf.endY, floor.dxf.endZ, convert);

                    DxfObject dxfObject = new DxfObject(startPosition, tvi);
                    dxfObject.Identifier = -1;
                    dxfObject.Scale = floor.dxf.scale;
                    dxfObject.EndPosition = endPosition;
                    dxfObject.Width = floor.dxf.width;
                    dxfObject.Height = floor.dxf.height;
                    dxfObject.Opacity = floor.dxf.opacity;
                    dxfObject.DrawingWidth = floor.dxf.drawingWidth;
                    dxfObject.DrawingHeight = floor.dxf.drawingHeight;
                    dxfObject.DrawingDepth = floor.dxf.drawingDepth;
                    BinaryFormatter binFormatter = new BinaryFormatter();
                    // The binder rejects any type outside the DXF library, generic collections,
                    // primitives and strings. A rejected type throws, so the DXF is not added.
                    binFormatter.Binder = new DxfDocumentBinder();
                    using (MemoryStream memStream = new MemoryStream(floor.dxf.document))
                    {
                        // The cast throws if the stored root object is not a DxfDocument. The
                        // catch then skips this DXF as well.
                        dxfObject.Document = (DxfDocument)binFormatter.Deserialize(memStream);
                    }
                    
                    Pipecad.Singleton.AddObject(dxfObject);
                }
            }
            catch { }
        }

        /// <summary>
        /// Add labels to a floor
        /// </summary>
        /// <param name="floor">The storage of the label</param>
        /// <param name="tvi">The UI</param>
        private void AddLabels(Floor floor, TreeViewItem tvi, Save.ConvertUnits convert)
        {
            try
            {
                // Rebuilds each floor label on the floor item with its text, style, colour,
                // alignment and font size, and adds it with Identifier -1.
                foreach (TextLabel label in floor.labelDatabase)
                {
                    Coordinate startPosition = Translator.Singleton.TranslateCoordinate(label.startX, label.startY, label.startZ, convert);
                    Coordinate endPosition = Translator.Singleton.TranslateCoordinate(label.endX, label.endY, label.endZ, convert);
                    LabelObject labelObject = new LabelObject(startPosition, endPosition, tvi);
                    labelObject.Identifier = -1;
                    labelObject.SetText(label.text);
                    labelObject.SetBackground(label.showBorder);
                    labelObject.SetBold(label.bold);
                    labelObject.SetItalic(label.italic);
                    labelObject.SetUnderline(label.underline);
                    // Parses the text saved from Color.ToString(). Text that ColorConverter cannot
                    // read throws, which stops the loop and skips the remaining labels on this
                    // floor.
                    labelObject.SetColor((Color)ColorConverter.ConvertFromString(label.color));
                    labelObject.SetAlignment((LabelObject.alignment)label.alignment);
                    labelObject.SetFontSize(label.fontSize);
                    Pipecad.Singleton.AddObject(labelObject);
                }
            }
            catch { }
        }

        /// <summary>
        /// Add detectors to the floorplan
        /// </summary>
        /// <param name="floor">The storage of the detector</param>
        /// <param name="tvi">The UI</param>
        private void AddDetectors(Floor floor, TreeViewItem tvi, Save.ConvertUnits convert)
        {
            try
            {
                // For each saved detector, creates a new tree item under the floor and a
                // DetectorObject on it. It restores the saved identifier and settings, then adds
                // labels and pipe runs, enables the run menus and expands the item.
                foreach (Detector detector in floor.detectorDatabase)
                {
                    // Detector and pipe-run tree items are built here directly. Floor items come
                    // from PiperunManager.CreateFloor.
                    TreeViewItem detectorTvi = new TreeViewItem();
                    detectorTvi.Header = detector.name;
                    detectorTvi.Tag = detector.layerTag;
                    tvi.Items.Add(detectorTvi);
                    Coordinate startPosition = Translator.Singleton.TranslateCoordinate(detector.startX, detector.startY, detector.startZ, convert);
                    DetectorObject detectorObject = new DetectorObject(startPosition, detectorTvi);
                    // The saved identifier is restored, so AddResultsDatabase can find this
                    // detector by the number stored in the results.
                    detectorObject.Identifier = detector.id;
                    detectorObject.SetDetectorType(detector.type);
                    detectorObject.AspiratorSpeed = detector.aspiratorSpeed;
                    detectorObject.BalanceMinLimit = detector.balanceMinLimit;
                    detectorObject.ChangeHoleSizeBy = detector.changeHoleSizeBy;
                    detectorObject.MinHoleSize = detector.minHoleSize;
                    detectorObject.MaxHoleSize = detector.maxHoleSize;
                    detectorObject.MaxTransitTime = detector.maxTransitTime;
                    detectorObject.AlarmFactor = detector.alarmFactor;
                    detectorObject.AlarmFactorActivated = detector.alarmFactorActivated;
                    detectorObject.IsOblique = detector.isOblique;
                    detectorObject.PartNumber = detector.partNumber;

                    detectorObject.Sensitivity = detector.sensitivity;
                    detectorObject.Temperature = detector.temperature;
                    detectorObject.Pressure = detector.pressure;
                    // The object is added with the saved values first. The conversion block below
                    // then overwrites the hole-size limits and sensitivity on the same object.
                    Pipecad.Singleton.AddObject(detectorObject);
                    // For example, a minimum hole size of 0.1 inch becomes 0.1 / 0.0393700787 =
                    // 2.54 mm, rounded to 2.5. Temperature and pressure are not converted.
                    if (convert == Save.ConvertUnits.CONVERT_2_METRIC)
                    {
                        detectorObject.ChangeHoleSizeBy = Math.Round(detector.changeHoleSizeBy / 0.0393700787, 1); // Inch to mm
                        detectorObject.MinHoleSize = Math.Round(detector.minHoleSize / 0.0393700787, 1); // Inch to mm
                        detectorObject.MaxHoleSize = Math.Round(detector.maxHoleSize / 0.0393700787, 1); // Inch to mm
                        detectorObject.Sensitivity = Math.Round(detector.sensitivity * 3.2808399, 3); // 1 / ft to 1 / meters
                    }
                    else if (convert == Save.ConvertUnits.CONVERT_2_IMPERIAL)
                    {
                        detectorObject.ChangeHoleSizeBy = Math.Round(detector.changeHoleSizeBy * 0.0393700787, 3); // mm to Inch
                        detectorObject.MinHoleSize = Math.Round(detector.minHoleSize * 0.0393700787, 3); // mm to Inch
                        detectorObject.MaxHoleSize = Math.Round(detector.maxHoleSize * 0.0393700787, 3); // mm to Inch
                        detectorObject.Sensitivity = Math.Round(detector.sensitivity / 3.2808399, 3); // 1 / meters to 1 / ft
                    }
                    // Labels go on the detector item. Pipe runs are created as child items of it,
                    // and their pipes record this object as their parent detector.
                    AddDetectorLabels(detector, detectorTvi, convert);
                    AddDetectorPiperuns(detector, tvi, detectorTvi, detectorObject, convert);
                    // Called once the detector's pipe runs and pipes exist, after both helpers
                    // above have returned.
                    PiperunManager.EnablePipeRunMenus(detectorObject);
                    detectorTvi.IsExpanded = true;
                }
            }
            catch { }
        }

        /// <summary>
        /// Add text labels to the detector
        /// </summary>
        /// <param name="detector">The storage of the text label</param>
        /// <param name="tvi">The UI</param>
        private void AddDetectorLabels(Detector detector, TreeViewItem tvi, Save.ConvertUnits convert)
        {
            try
            {
                // Rebuilds the detector's labels on its tree item. Unlike floor labels, their
                // Identifier is left at whatever LabelObject sets.
                foreach (TextLabel label in detector.labelDatabase)
                {
                    Coordinate startPosition = Translator.Singleton.TranslateCoordinate(label.startX, label.startY, label.startZ, convert);
                    Coordinate endPosition = Translator.Singleton.TranslateCoordinate(label.endX, label.endY, label.endZ, convert);
                    LabelObject labelObject = new LabelObject(startPosition, endPosition, tvi);
                    labelObject.SetText(label.text);
                    labelObject.SetBackground(label.showBorder);
                    labelObject.SetAlignment((LabelObject.alignment)label.alignment);
                    labelObject.SetFontSize(label.fontSize);
                    labelObject.SetBold(label.bold);
                    labelObject.SetItalic(label.italic);
                    labelObject.SetUnderline(label.underline);
                    labelObject.SetColor((Color)ColorConverter.ConvertFromString(label.color));
                    Pipecad.Singleton.AddObject(labelObject);
                }
            }
            catch { }
        }

        /// <summary>
        /// Add pipe runs to the floor
        /// </summary>
        /// <param name="detector">The storage of the piperun</param>
        /// <param name="tvi">The UI</param>
        /// <param name="detectorTvi">The UI for detector</param>
        /// <param name="detectorObject">The parnt detector</param>
        private void AddDetectorPiperuns(Detector detector, TreeViewItem tvi, TreeViewItem detectorTvi, DetectorObject detectorObject, Save.ConvertUnits convert)
        {
            try
            {
                // Each saved run becomes a child tree item of the detector, carrying its name and
                // tag. Its labels are added before its pipes, and each pipe is followed by its
                // holes and ancillaries.
                foreach (Piperun piperun in detector.piperunDatabase)
                {
                    TreeViewItem piperunTvi = new TreeViewItem(); 
                    piperunTvi.Header = piperun.name;
                    piperunTvi.Tag = piperun.layerTag;
                    detectorTvi.Items.Add(piperunTvi);
                    // Run labels are added to the run's own tree item, before any pipe is created
                    // on it.
                    AddPiperunLabels(piperun, piperunTvi, convert);
                    foreach (Pipe pipe in piperun.pipeDatabase)
                    {
                        Coordinate startPosition = Translator.Singleton.TranslateCoordinate(pipe.startX, pipe.startY, pipe.startZ, convert);
                        Coordinate endPosition = Translator.Singleton.TranslateCoordinate(pipe.endX, pipe.endY, pipe.endZ, convert);
                        PipeObject pipeObject = new PipeObject(startPosition, endPosition, piperunTvi, false);
                        // The reference offset is passed through the translator as a coordinate
                        // with Z 0, and only its converted X and Y are kept.
                        Coordinate referenceDelta = Translator.Singleton.TranslateCoordinate(pipe.referenceX, pipe.referenceY, 0, convert); // z
                        Point referenceDeltaPoint = new Point(referenceDelta.X, referenceDelta.Y);
                        pipeObject.Section = pipe.section;
                        // The saved identifier is restored, so results and T-pieces can find this
                        // pipe again by number.
                        pipeObject.Identifier = pipe.id;
                        pipeObject.ParentDetector = detectorObject;
                        pipeObject.ReferenceDelta = referenceDeltaPoint;
                        Pipecad.Singleton.AddObject(pipeObject);
                        // holes and ancillaries
                        AddPiperunHoles(pipe, pipeObject, convert);
                        // Called after the pipe is added, so its holes and ancillaries attach to a
                        // pipe that is already in the database.
                        AddPiperunAncillaries(pipe, pipeObject, convert);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Add holes to the piperun
        /// </summary>
        /// <param name="pipe">The storage of the hole</param>
        /// <param name="pipeObject">The parent pipe container</param>
        private void AddPiperunHoles(Pipe pipe, PipeObject pipeObject, Save.ConvertUnits convert)
        {
            try
            {
                // Rebuilds each hole as the object type matching its record: capillary, end cap or
                // plain hole. Each gets the saved identifier, the pipe's layer and its reference
                // offset. Size fields are converted after the object is added when a conversion is
                // requested.
                foreach (Hole hole in pipe.holeDatabase)
                {
                    Coordinate startPosition = Translator.Singleton.TranslateCoordinate(hole.startX, hole.startY, hole.startZ, convert);
                    Coordinate referenceDelta = Translator.Singleton.TranslateCoordinate(hole.referenceX, hole.referenceY, 0, convert); // z
                    Point referenceDeltaPoint = new Point(referenceDelta.X, referenceDelta.Y);
                    // The record type chosen in StoreHolesInPipe decides the object type here. A
                    // record that is neither Capillary nor Endcap becomes a plain HoleObject.
                    if (hole is Capillary)
                    {
                        Capillary proportionalValve = (Capillary)hole;
                        CapillaryObject proportionalValveObject = new CapillaryObject(startPosition, pipeObject);
                        proportionalValveObject.Identifier = proportionalValve.id;
                        proportionalValveObject.Index = proportionalValve.index;
                        proportionalValveObject.HoleSize = proportionalValve.holeSize;
                        proportionalValveObject.Diameter = proportionalValve.diameter;
                        proportionalValveObject.Length = proportionalValve.length;
                        proportionalValveObject.PartNumber = proportionalValve.partNumber;
                        proportionalValveObject.Layer = pipeObject.Layer;
                        proportionalValveObject.FlowRate = proportionalValve.holeFlowRate;
                        proportionalValveObject.HoleSensitivity = proportionalValve.holeSensitivity;
                        proportionalValveObject.HoleTransitTime = proportionalValve.transitTime;
                        proportionalValveObject.ReferenceDelta = referenceDeltaPoint;
                        // The saved values are applied first. The conversion block then replaces
                        // the size fields with converted values.
                        Pipecad.Singleton.AddObject(proportionalValveObject);

                        if (convert == Save.ConvertUnits.CONVERT_2_METRIC)
                        {
                            proportionalValveObject.HoleSize = Math.Round(proportionalValve.holeSize / 0.0393700787, 1); // Inch to mm
                            proportionalValveObject.Diameter = Math.Round(proportionalValve.diameter / 0.0393700787, 1); // Inch to mm
                            proportionalValveObject.Length = Math.Round(proportionalValve.length / 3.2808399, 2); // Feet to meters
                            // After a unit conversion, the saved flow, sensitivity and transit
                            // time are cleared to 0. Results are also not restored on a converted
                            // load.
                            proportionalValveObject.FlowRate = 0.0;
                            proportionalValveObject.HoleSensitivity = 0.0;
                            proportionalValveObject.HoleTransitTime = 0.0;
                        }
                        else if (convert == Save.ConvertUnits.CONVERT_2_IMPERIAL)
                        {
                            proportionalValveObject.HoleSize = Math.Round(proportionalValve.holeSize * 0.0393700787, 3); // mm to Inch
                            proportionalValveObject.Diameter = Math.Round(proportionalValve.diameter * 0.0393700787, 3); // mm to Inch
                            proportionalValveObject.Length = Math.Round(proportionalValve.length * 3.2808399, 2); // Meters to feet
                            proportionalValveObject.FlowRate = 0.0;
                            proportionalValveObject.HoleSensitivity = 0.0;
                            proportionalValveObject.HoleTransitTime = 0.0;
                        }
                    }
                    else if (hole is Endcap)
                    {
                        // End caps convert only their hole size. For example, 3.0 mm becomes 0.118
                        // inch under CONVERT_2_IMPERIAL.
                        Endcap endCap = (Endcap)hole;
                        EndcapObject endCapObject = new EndcapObject(startPosition, pipeObject);
                        endCapObject.Identifier = endCap.id;
                        endCapObject.Index = endCap.index;
                        endCapObject.HoleSize = endCap.holeSize;
                        endCapObject.FlowRate = endCap.holeFlowRate;
                        endCapObject.Layer = pipeObject.Layer;
                        endCapObject.HoleSensitivity = endCap.holeSensitivity;
                        endCapObject.HoleTransitTime = endCap.transitTime;
                        endCapObject.ReferenceDelta = referenceDeltaPoint;
                        Pipecad.Singleton.AddObject(endCapObject);

                        if (convert == Save.ConvertUnits.CONVERT_2_METRIC)
                        {
                            endCapObject.HoleSize = Math.Round(endCap.holeSize / 0.0393700787, 1); // Inch to mm
                            endCapObject.FlowRate = 0.0;
                            endCapObject.HoleSensitivity = 0.0;
                            endCapObject.HoleTransitTime = 0.0;
                        }
                        else if (convert == Save.ConvertUnits.CONVERT_2_IMPERIAL)
                        {
                            endCapObject.HoleSize = Math.Round(endCap.holeSize * 0.0393700787, 3); // mm to Inch
                            endCapObject.FlowRate = 0.0;
                            endCapObject.HoleSensitivity = 0.0;
                            endCapObject.HoleTransitTime = 0.0;
                        }
                    }
                    else
                    {
                        // The fallback for plain holes. It is set up the same way as an end cap
                        // but built as a HoleObject.
                        HoleObject holeObject = new HoleObject(startPosition, pipeObject);
                        holeObject.Identifier = hole.id;
                        holeObject.Index = hole.index;
                        holeObject.HoleSize = hole.holeSize;
                        holeObject.FlowRate = hole.holeFlowRate;
                        holeObject.Layer = pipeObject.Layer;
                        holeObject.HoleSensitivity = hole.holeSensitivity;
                        holeObject.HoleTransitTime = hole.transitTime;
                        holeObject.ReferenceDelta = referenceDeltaPoint;
                        Pipecad.Singleton.AddObject(holeObject);

                        if (convert == Save.ConvertUnits.CONVERT_2_METRIC)
                        {
                            holeObject.HoleSize = Math.Round(hole.holeSize / 0.0393700787, 1); // Inch to mm
                            holeObject.FlowRate = 0.0;
                            holeObject.HoleSensitivity = 0.0;
                            holeObject.HoleTransitTime = 0.0;
                        }
                        else if (convert == Save.ConvertUnits.CONVERT_2_IMPERIAL)
                        {
                            holeObject.HoleSize = Math.Round(hole.holeSize * 0.0393700787, 3); // mm to Inch
                            holeObject.FlowRate = 0.0;
                            holeObject.HoleSensitivity = 0.0;
                            holeObject.HoleTransitTime = 0.0;
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Add ancillary to the floor
        /// </summary>
        private void AddPiperunAncillaries(Pipe pipe, PipeObject pipeObject, Save.ConvertUnits convert)
        {
            try
            {
                // Recreates heater boxes, condensation traps and external filters on the pipe.
                // Each gets its saved identifier and the pipe's layer, so results can list them by
                // number.
                foreach (Ancillary ancillary in pipe.ancillaryDatabase)
                {
                    Coordinate startPosition = Translator.Singleton.TranslateCoordinate(ancillary.startX, ancillary.startY, ancillary.startZ, convert);
                    if (ancillary is HeaterBox)
                    {
                        HeaterBox heaterBox = (HeaterBox)ancillary;
                        HeaterBoxObject heaterBoxObject = new HeaterBoxObject(startPosition, pipeObject);
                        heaterBoxObject.Identifier = heaterBox.id;
                        heaterBoxObject.Layer = pipeObject.Layer;
                        Pipecad.Singleton.AddObject(heaterBoxObject);
                    }
                    else if (ancillary is CondensationTrap)
                    {
                        CondensationTrap condensationTrap = (CondensationTrap)ancillary;
                        CondensationTrapObject condensationTrapObject = new CondensationTrapObject(startPosition, pipeObject);
                        condensationTrapObject.Identifier = condensationTrap.id;
                        condensationTrapObject.Layer = pipeObject.Layer;
                        Pipecad.Singleton.AddObject(condensationTrapObject);
                    }
                    else if (ancillary is ExternalFilter)
                    {
                        ExternalFilter externalFilter = (ExternalFilter)ancillary;
                        ExternalFilterObject externalFilterObject = new ExternalFilterObject(startPosition, pipeObject);
                        externalFilterObject.Identifier = externalFilter.id;
                        externalFilterObject.Layer = pipeObject.Layer;
                        Pipecad.Singleton.AddObject(externalFilterObject);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Add text labels to the piperun
        /// </summary>
        private void AddPiperunLabels(Piperun piperun, TreeViewItem tvi, Save.ConvertUnits convert)
        {
            try
            {
                // Rebuilds the run's labels with the same fields as floor labels. Their Identifier
                // is left unset here.
                foreach (TextLabel label in piperun.labelDatabase)
                {
                    Coordinate startPosition = Translator.Singleton.TranslateCoordinate(label.startX, label.startY, label.startZ, convert);
                    Coordinate endPosition = Translator.Singleton.TranslateCoordinate(label.endX, label.endY, label.endZ, convert);
                    LabelObject labelObject = new LabelObject(startPosition, endPosition, tvi);
                    labelObject.SetText(label.text);
                    labelObject.SetBackground(label.showBorder);
                    labelObject.SetBold(label.bold);
                    labelObject.SetItalic(label.italic);
                    labelObject.SetUnderline(label.underline);
                    labelObject.SetColor((Color)ColorConverter.ConvertFromString(label.color));
                    labelObject.SetAlignment((LabelObject.alignment)label.alignment);
                    labelObject.SetFontSize(label.fontSize);
                    Pipecad.Singleton.AddObject(labelObject);
                }
            }
            catch { }
        }

        /// <summary>
        /// Add images to the floor
        /// </summary>
        private void AddImages(Floor floor, TreeViewItem tvi, Save.ConvertUnits convert)
        {
            try
            {
                // Recreates each image at its converted corners. The bitmap is decoded from the
                // stored PNG bytes, then the DXF flag, view, scale and an Identifier of -1 are
                // restored.
                foreach (UriImage uriImage in floor.imagesDatabase)
                {
                    Coordinate startPosition = Translator.Singleton.TranslateCoordinate(uriImage.startX, uriImage.startY, uriImage.startZ, convert);
                    Coordinate endPosition = Translator.Singleton.TranslateCoordinate(uriImage.endX, uriImage.endY, uriImage.endZ, convert);
                    DrawingObject drawingObject = new DrawingObject(startPosition, endPosition, tvi);
                    // A null or unreadable byte array throws inside ArrayToImage. That stops the
                    // loop and skips the remaining images on the floor.
                    drawingObject.SetBitmapImage(ArrayToImage(uriImage.bitmap), false);
                    drawingObject.IsDxf = uriImage.isDXF;
                    drawingObject.SelectedView = uriImage.view;
                    drawingObject.Scale = uriImage.scale;
                    drawingObject.Identifier = -1;
                    Pipecad.Singleton.AddObject(drawingObject);
                }
            }
            catch { }
        }

        /// <summary>
        /// Decodes a PNG byte array from StorePngImage data back into a BitmapImage. There is no
        /// catch here, so a bad array throws to the caller.
        /// </summary>
        public BitmapImage ArrayToImage(byte[] array)
        {
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream(array))
            {  
                BitmapImage returnImage = new BitmapImage();

                returnImage.BeginInit();
                // OnLoad makes the image read the whole stream during EndInit, so the returned
                // image stays usable after the using block disposes the stream.
                returnImage.CacheOption = BitmapCacheOption.OnLoad;
                returnImage.StreamSource = ms;
                returnImage.EndInit();

                return returnImage;
            }
        }

        /// <summary>
        /// Rebuilds the results databases from the saved records. Each object is found by the
        /// identifier restored during the load, and any entry whose detector cannot be found is
        /// skipped. It then installs the list and enables the external windows when at least one
        /// result was restored.
        /// </summary>
        private void AddResultsDatabase()
        {
            try
            {
                List<ResultsObjectDatabase> results = new List<ResultsObjectDatabase>();
                foreach (SavedDatabase savedDB in resultsDatabase)
                {
                    ResultsObjectDatabase resultsObjectDatabase = new ResultsObjectDatabase();

                    // Reads the object database refilled by LoadValues. The object lookups below
                    // only succeed because identifiers were restored onto the recreated objects.
                    PipecadObjectDatabase pcad = Pipecad.Singleton.ObjectsDatabase;
                    CadObject obj = pcad.GetObjectById(savedDB.detectorId);
                    // A record whose detector id no longer resolves to a DetectorObject is dropped
                    // whole, including its pipe results.
                    if (obj != null && obj is DetectorObject)
                    {
                        resultsObjectDatabase.SetDetector((DetectorObject)obj);
                        resultsObjectDatabase.SetResultsValid(savedDB.resultsValid);
                        resultsObjectDatabase.SetDetectorFlowRate(savedDB.totalFlow);
                        resultsObjectDatabase.SetPipeFlowBalance(savedDB.pipeBalance);
                        resultsObjectDatabase.SetAspiratorSpeed(savedDB.aspiratorSpeed);
                        resultsObjectDatabase.SetDetectorPressure(savedDB.pressure);
                        resultsObjectDatabase.SetDetectorTemperature(savedDB.temperature);
                        
                        for (int i = 0; i < 4; ++i)
                        {
                            resultsObjectDatabase.SetPipeFlowRate(i, savedDB.flowRate[i]);
                            resultsObjectDatabase.SetPipeHoleBalance(i, savedDB.holeBalance[i]);
                            resultsObjectDatabase.SetTransitTime(i, savedDB.transitTime[i]);
                            // Unlike the other setters in this loop, this one takes the value
                            // first and the index second.
                            resultsObjectDatabase.SetMeanHoleFlow(savedDB.meanHoleFlow[i], i);
                        }

                        for (int run = 0; run < 5; ++run)
                        {
                            resultsObjectDatabase.SetBends45(run, savedDB.bends45[run]);
                            resultsObjectDatabase.SetBends90(run, savedDB.bends90[run]);
                            resultsObjectDatabase.SetSockets(run, savedDB.sockets[run]);
                            resultsObjectDatabase.SetClips(run, savedDB.clips[run]);

                            // Each saved identifier is looked up and kept only if it resolves to
                            // an object of the expected kind. Missing objects are skipped
                            // silently.
                            foreach (int i in savedDB.objectsList[run].pipeIds)
                            {
                                CadObject obj1 = pcad.GetObjectById(i);
                                if (obj1 != null && obj1 is PipeObject)
                                {
                                    resultsObjectDatabase.GetPipeDatabase(run).Add(obj1);
                                }
                            }
                            foreach (int i in savedDB.objectsList[run].ancillaryIds)
                            {
                                CadObject obj1 = pcad.GetObjectById(i);
                                if (obj1 != null && obj1 is AncillaryObject)
                                {
                                    resultsObjectDatabase._ancillaryDatabase[run].Add(obj1);
                                }
                            }
                            foreach (int i in savedDB.objectsList[run].holeIds)
                            {
                                CadObject obj1 = pcad.GetObjectById(i);
                                if (obj1 != null && obj1 is HoleObject)
                                {
                                    resultsObjectDatabase.GetHoleDatabase(run).Add(obj1);
                                }
                            }

                            // Each saved T-piece becomes a new TpieceObject at its stored
                            // position, with its branch lists refilled by identifier. Nested
                            // T-pieces were stored as separate entries, so each is added to the
                            // run's hole list on its own.
                            foreach (TPiece tp in savedDB.objectsList[run].tPieceList)
                            {
                                TpieceObject tpieceObject = new TpieceObject(new Coordinate(tp.startX, tp.startY, tp.startZ));

                                foreach (int i in tp.pipeDatabase1)
                                {
                                    CadObject obj1 = pcad.GetObjectById(i);
                                    if (obj1 != null && obj1 is PipeObject)
                                    {
                                        tpieceObject.PipeDatabase1.Add(obj1);
                                        // The T-piece's layer is taken from a matched branch-1
                                        // pipe. With several pipes, the last one matched sets it,
                                        // and with none the layer is left unset.
                                        tpieceObject.Layer = obj1.Layer;
                                    }
                                }
                                foreach (int i in tp.holeDatabase1)
                                {
                                    CadObject obj1 = pcad.GetObjectById(i);
                                    if (obj1 != null && obj1 is HoleObject)
                                    {
                                        tpieceObject.HoleDatabase1.Add(obj1);
                                    }
                                }

                                foreach (int i in tp.pipeDatabase2)
                                {
                                    CadObject obj1 = pcad.GetObjectById(i);
                                    if (obj1 != null && obj1 is PipeObject)
                                    {
                                        tpieceObject.PipeDatabase2.Add(obj1);
                                    }
                                }
                                foreach (int i in tp.holeDatabase2)
                                {
                                    CadObject obj1 = pcad.GetObjectById(i);
                                    if (obj1 != null && obj1 is HoleObject)
                                    {
                                        tpieceObject.HoleDatabase2.Add(obj1);
                                    }
                                }

                                // T-pieces are appended after the ordinary holes, so the rebuilt
                                // hole list need not match the order it had when saved.
                                resultsObjectDatabase.GetHoleDatabase(run).Add(tpieceObject);
                            }
                        }
                        results.Add(resultsObjectDatabase);
                    }
                }
                // The list is assigned even when it is empty, so results from before the load are
                // always replaced.
                Pipecad.Singleton.ResultsDatabaseList = results;
                // External windows are only switched on when at least one result was restored.
                // Otherwise they are left as they are.
                if (results.Count > 0)
                {
                    MainWindow.Singleton.EnableExternalWindows(true);
                }
            }
            catch { }
        }

        /// <summary>
        /// A stored drawing may name only the DXF library's own types and the lists, arrays and plain
        /// values that hold them, so a project file can't have the formatter build any other type.
        /// </summary>
        private class DxfDocumentBinder : SerializationBinder
        {
            /// <summary>
            /// Called by the formatter for each type named in the stored data. The type is resolved
            /// from its assembly-qualified name, and anything unresolved or not allowed throws
            /// SerializationException, which ends Deserialize.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                // For example, typeName "System.Int32" with assembly "mscorlib" resolves to int. A
                // name that does not resolve gives null and is rejected.
                Type type = Type.GetType(typeName + ", " + assemblyName);
                if (type == null || !IsDxfType(type))
                    throw new SerializationException(typeName);
                return type;
            }

            /// <summary>
            /// Decides recursively whether a type and every type inside it may be built. That
            /// covers array or other element types and every generic argument.
            /// </summary>
            private static bool IsDxfType(Type type)
            {
                // Arrays, pointers and by-ref types are judged by their element type. For example,
                // int[] is allowed because int is primitive.
                if (type.HasElementType)
                    return IsDxfType(type.GetElementType());
                // The type itself must pass, and so must all of its generic arguments. For
                // example, List<string> passes because string passes, while a generic collection
                // with an argument from another assembly fails.
                return (type.Assembly == typeof(DxfDocument).Assembly || type.Namespace == "System.Collections.Generic" || type.IsPrimitive || type == typeof(string))
                    && type.GetGenericArguments().All(IsDxfType);
            }
        }
    }
}
