/*
 * Saves and opens pipe layout projects, and exports the layout tree to DXF. Saving writes a newly
 * built PipeLayout as XML. Opening first tries that XML format, where a unit mismatch with the
 * interface language must be accepted as a conversion or the open is aborted. Any other failure in
 * that step makes the file be re-read as a line-based legacy text format. The legacy parsers fill
 * shared fields and application singletons in a fixed line order, and objects are only added to
 * the drawing after every line has been read.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Win32;
using PipeCAD.CadObjects;
using PipeCAD.Drawings;
using PipeCAD.Languages;
using PipeCAD.Misc;
using PipeCAD.Properties;
using System.Xml.Serialization;
using System.IO;

#endregion

namespace PipeCAD.Core
{
    /// <summary>
    /// Holds the state of one legacy-format read. The private fields are reset or overwritten by
    /// OpenPreviousPipeCAD and its parsers, so an instance should not be shared by concurrent
    /// opens.
    /// </summary>
    public class Save
    {
        #region Members

        /// <summary>
        /// Set by ParseDetector. Its Layer is the parent under which pipes and holes are placed,
        /// and its StartPosition centres the view after loading.
        /// </summary>
        private DetectorObject _detector;
        /// <summary>
        /// Objects parsed from legacy object lines are buffered in these lists and added to the
        /// drawing only after the whole file has been read.
        /// </summary>
        private List<PipeObject> _pipeList;
        private List<HoleObject> _holeList;
        private List<LabelObject> _labelList;
        private List<OutlineObject> _outlineList;
        /// <summary>
        /// Field separator of every legacy text line.
        /// </summary>
        private char _comma = ',';
        /// <summary>
        /// Read from the hole calculation options line. It is applied to the detector only after
        /// objects exist, because no detector has been created when that line is parsed.
        /// </summary>
        private int _aspirationspeed;
        /// <summary>
        /// Legacy format version from the second line. If that line does not parse, it stays at the
        /// value from the previous call, which starts at 0, and the 0 selects the coarse coordinate
        /// scale in GetCoordFromFile.
        /// </summary>
        private int _version;

        #endregion

        #region Methods

        /// <summary>
        /// Shows the save file dialog.
        /// </summary>
        /// <returns>True if file has saved succesfull. False if cancel or error.</returns>
        public bool SaveDialog(bool dxf = false)
        {
            SaveFileDialog sfd = new SaveFileDialog();

            // The flag only chooses the dialog's default extension and filter. The branch taken
            // below depends on the extension the user actually picked.
            if (dxf)
            {
                sfd.DefaultExt = ".dxf";
                sfd.Filter = "DXF file (*.dxf)|*.dxf";
            }
            else
            {
                sfd.DefaultExt = ".pl";
                sfd.Filter = "Pipe layout (*.pl) | *.pl";
            }

            if (sfd.ShowDialog() == true)
            {
                string fileName = sfd.FileName;
                // The extension check ignores case, so "plan.DXF" is also exported as DXF.
                if (string.Equals(Path.GetExtension(fileName), ".dxf", StringComparison.OrdinalIgnoreCase))
                {
                    try
                    {
                        // One DXF file is written per top-level tree item.
                        for (int i = 0; i < MainWindow.Singleton.mainTreeView.Items.Count; i++)
                        {
                            TreeViewItem item = (TreeViewItem)MainWindow.Singleton.mainTreeView.Items[i];
                            // With more than one item, a zero-padded index replaces the extension.
                            // For example, "plan.dxf" with three items becomes plan000.dxf,
                            // plan001.dxf and plan002.dxf. The project file name ends up as the
                            // last of these.
                            if (MainWindow.Singleton.mainTreeView.Items.Count > 1)
                            {

                                string positionIndicator = i.ToString("000") + ".dxf";
                                fileName = sfd.FileName.Replace(Path.GetExtension(sfd.FileName), positionIndicator);
                                ProjProperties.Singleton.FileName = fileName;
                            }
                            PipeCAD.Misc.DxfExport dxfExport = new PipeCAD.Misc.DxfExport();
                            dxfExport.Export(fileName, item);
                        }
                    }
                    catch
                    {
                        // An exception in any export stops the loop, so files written before it
                        // remain on disk.
                        return false;
                    }
                }
                else
                {
                    // The project file name is set before the write, so it holds the chosen path
                    // even if SaveFile then fails.
                    ProjProperties.Singleton.FileName = fileName;
                    if (!SaveFile(fileName))
                    {
                        return false;
                    }
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Save file.
        /// </summary>
        /// <param name="file">File path.</param>
        /// <returns>True if the file was written.</returns>
        public bool SaveFile(string file)
        {
            // The wait cursor is cleared both in the catch block, before the message box appears,
            // and at the end on every path.
            Mouse.OverrideCursor = Cursors.Wait;
            bool saved = false;

            TextWriter tw = null;
            try
            {
                tw = new StreamWriter(file);
                // Serializes a PipeLayout made with its default constructor. Whatever that
                // constructor gathers is what ends up in the file.
                XmlSerializer XmlSer = new XmlSerializer(typeof(PipeLayout));
                PipeLayout PLayout = new PipeLayout();
                XmlSer.Serialize(tw, PLayout);
                // The file is recorded as recent and the changed flag is cleared only after
                // serialization has completed without an exception.
                XmlReader.Singleton.AddFileToRecentFiles(file);
                Common.ProjectChanged = false;
                saved = true;
            }
            catch (Exception e)
            {
                Mouse.OverrideCursor = Cursors.Arrow;
                MessageBox.Show(e.Message);
            }
            finally
            {
                if (tw != null)
                {
                    // Closing in finally flushes the writer and releases the file, even when
                    // serialization throws.
                    tw.Close();
                }
            }
            Mouse.OverrideCursor = Cursors.Arrow;
            return saved;
        }

        /// <summary>
        /// Shows the open file dialog.
        /// </summary>
        /// <returns>True if file opened succesfully. False if cancel or error.</returns>
        public bool OpenFileDialog(MainWindow window)
        {
            // The filter lists DXF files, but OpenFile reads them through the XML path and then
            // through the legacy text fallback.
            OpenFileDialog ofd = new OpenFileDialog
            {
                Filter = "Pipe layout (*.pl) | *.pl| DXF file (*.dxf)|*.dxf",
            };

            if (ofd.ShowDialog() == true)
            {
                string fileName = ofd.FileName;
                // The workspace is reset to a new project before loading, so objects from the file
                // are not merged into the current layout.
                window.menuItem_New_Click(null, null);
                if (OpenFile(fileName))
                {
                    return true;
                }
                else
                {
                    // After a failed or declined open, the partly loaded project is closed so no
                    // half state remains.
                    MainWindow.Singleton.menuItem_Close_Click(null, null);
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Open file.
        /// </summary>
        /// <param name="file">File path.</param>
        public bool OpenFile(string file)
        {
            Mouse.OverrideCursor = Cursors.Wait;

            // activeLayer is set only when the XML load succeeds. It picks the pipe run that is
            // selected last.
            TextReader tr = null;
            TreeViewItem activeLayer = null;
            bool invalidFormat = false;
            try
            {
                // A file that cannot be opened is reported here and never reaches the legacy
                // fallback.
                tr = new StreamReader(file);
            }
            catch
            {
                Mouse.OverrideCursor = Cursors.Arrow;
                ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_SAVE_OPENFILE, MessageBoxImage.Error);
                return false;
            }

            try
            {
                XmlSerializer XmlSer = new XmlSerializer(typeof(PipeLayout));
                PipeLayout PLayout = new PipeLayout();
                PLayout = (PipeLayout)XmlSer.Deserialize(tr);

                #region view settings

                // View settings have their own silent catch, so a failure here does not mark the
                // file as invalid.
                try
                {
                    // Perspective turns on the 3D menu highlight, stores "1" in internal settings
                    // and opens the floating 3D view. Otherwise the highlight is cleared, "0" is
                    // stored and an open 3D view is closed.
                    if (PLayout.snapGrid.Perspective)
                    {
                        MainWindow.Singleton.menuItem_Real3D.Background = MainWindow.Singleton.menuItem_Detector.MouseOverBackground;
                        XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.VIEW, XmlReader.InternalNode.PERSPECTIVE, "1");
                        MainWindow.Singleton.ThreeD_float();
                    }
                    else
                    {
                        MainWindow.Singleton.menuItem_Real3D.Background = Brushes.Transparent;
                        XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.VIEW, XmlReader.InternalNode.PERSPECTIVE, "0");
                        if (MainWindow.Singleton.layout3DView.IsActive)
                        {
                            MainWindow.Singleton.layout3DView.Close();
                        }
                    }
                }
                catch
                {
                }
                #endregion

                ProjProperties.Singleton.FileName = file;

                #region Unit conversion
                string sFileUnit = PLayout.unit;
                ConvertUnits iSaveNeeded = ConvertUnits.NO_CONVERSION;

                // Any answer other than Yes, including Cancel, aborts the open. The finally block
                // below still closes the reader, and the legacy fallback is not tried.
                if (sFileUnit == "1" && !Translator.Singleton.IsUSLanguage)         // metric-file and imperial gui
                {
                    if (ErrorMsg.YesNoCancelQuestion(Translator.GetString("ERR_OPEN_METRIC_CHANGED",
                        "Application units and project units are different. Do you want to transform the project layout to metric units?"))
                        == MessageBoxResult.Yes)
                    {
                        iSaveNeeded = ConvertUnits.CONVERT_2_METRIC;
                    }
                    else
                    {
                        Mouse.OverrideCursor = Cursors.Arrow;
                        return false;
                    }
                }
                else if (sFileUnit == "0" && Translator.Singleton.IsUSLanguage)    // imperial-file and metric gui
                {
                    if (ErrorMsg.YesNoCancelQuestion(Translator.GetString("ERR_OPEN_IMPERIAL_CHANGED",
                        "Application units and project units are different. Do you want to transform the project layout to imperial units?"))
                        == MessageBoxResult.Yes)
                    {
                        iSaveNeeded = ConvertUnits.CONVERT_2_IMPERIAL;
                    }
                    else
                    {
                        Mouse.OverrideCursor = Cursors.Arrow;
                        return false;
                    }
                }
                #endregion
                // Any exception from deserializing or loading jumps to the catch, which sends the
                // file to the legacy text reader instead of reporting an error right away.
                activeLayer = PLayout.LoadValues(iSaveNeeded);
                Zoomer.Singleton.ResizeSnap();
                XmlReader.Singleton.AddFileToRecentFiles(file);
                Common.ProjectChanged = false;
            }
            catch
            {
                invalidFormat = true;
            }
            finally
            {
                if (tr != null)
                {
                    tr.Close();
                }
            }

            // The file is reopened from the start, because the XML attempt has already consumed
            // the first reader.
            if (invalidFormat)
            {
                StreamReader sr = null;

                try
                {
                    sr = new StreamReader(file);
                    // The error is shown only if the legacy reader also rejects the file.
                    if (!OpenPreviousPipeCAD(sr))
                    {
                        Mouse.OverrideCursor = Cursors.Arrow;
                        ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_SAVE_OPENFILE, MessageBoxImage.Error);
                        Mouse.OverrideCursor = Cursors.Arrow;
                        return false;
                    }

                    Zoomer.Singleton.ResizeSnap();
                    ProjProperties.Singleton.FileName = file;
                    XmlReader.Singleton.AddFileToRecentFiles(file);
                    Common.ProjectChanged = false;
                }
                catch
                {
                }
                finally
                {
                    if (sr != null)
                    {
                        sr.Close();
                    }
                }
            }

            // Add to pipe layouts
            foreach (TreeViewItem current in MainWindow.Singleton.mainTreeView.Items)
            {
                PiperunManager.Singleton.SelectPipeRun((int)current.Tag, true);
            }

            // The layer returned by LoadValues is selected last, so it stays as the current pipe
            // run.
            if (activeLayer != null)
            {
                PiperunManager.Singleton.SelectPipeRun((int)activeLayer.Tag, true);
            }

            Mouse.OverrideCursor = Cursors.Arrow;
            return true;
        }

        /// <summary>
        /// Open file in the previous text format.
        /// </summary>
        /// <param name="textReader">File text reader.</param>
        /// <returns>Returns true if the file was read in the old format, false if not.</returns>
        private bool OpenPreviousPipeCAD(StreamReader textReader)
        {
            // Expected line order: the header, the version, view info, pipe info, pipe defaults,
            // hole calculation options, two unused lines, then one object per line up to an empty
            // line or end of file. Each parser reads its line from the singletons it updates, so
            // this order must match the file.
            try
            {
                // The header must be exactly "PipeCAD2". Otherwise the method returns false before
                // any state is touched.
                if (textReader.ReadLine() != "PipeCAD2")
                {
                    return false;
                }
                _pipeList = new List<PipeObject>();
                _holeList = new List<HoleObject>();
                _labelList = new List<LabelObject>();
                _outlineList = new List<OutlineObject>();
                // A non-numeric version line is not rejected here.
                Int32.TryParse(textReader.ReadLine(), out _version);

                string viewInfo = textReader.ReadLine();
                if (!ParseViewInfo(viewInfo))
                {
                    return false;
                }

                string pipeInfo = textReader.ReadLine();
                if (!ParsePipeInfo(pipeInfo))
                {
                    return false;
                }

                // This line is read after the view line, so its point radius overwrites the one
                // set by ParseViewInfo.
                string pipeDefault = textReader.ReadLine();       // Pipe default values
                if (!ParsePipeDefault(pipeDefault))
                {
                    return false;
                }

                // This line must come before the object lines. ParseDetector reads the detector
                // type that it sets.
                string holeCalcOptions = textReader.ReadLine();
                if (!ParseHoleCalcOptions(holeCalcOptions))
                {
                    return false;
                }

                textReader.ReadLine(); // Object id
                textReader.ReadLine(); //coords

                string objectLine = textReader.ReadLine();
                // ReadLine returns null at end of file, so the loop ends either at an empty line
                // or at end of file. A single bad object line aborts the whole open.
                while (!String.IsNullOrEmpty(objectLine))
                {
                    if (!ParseObjectLine(objectLine))
                    {
                        return false;
                    }
                    objectLine = textReader.ReadLine();
                }

                // Paste objects without assignment
                MainWindow.Singleton.AddDetector(_detector.StartPosition);
                foreach (PipeObject ToAdd in _pipeList)
                {
                    TreeViewItem firstitem = (TreeViewItem)_detector.Layer.Items[0];
                    // Index selects the child layer. For example, Index 2 puts the pipe under the
                    // third child of the detector layer's first item. An index beyond that range
                    // throws, and the catch returns false.
                    ToAdd.Layer = (TreeViewItem)firstitem.Items[ToAdd.Index];
                    Pipecad.Singleton.AddObject(ToAdd);
                }
                // Pipes are added before this loop so holes can find their parent pipe. The hole
                // list also holds capillaries and endcaps.
                foreach (HoleObject ToAdd in _holeList)
                {
                    TreeViewItem firstitem = (TreeViewItem)_detector.Layer.Items[0];
                    ToAdd.Layer = (TreeViewItem)firstitem.Items[ToAdd.Index];
                    PipeObject parentPipe = Pipecad.Singleton.ObjectsDatabase.GetPipeOnPos(ToAdd.StartPosition, ToAdd.Layer, false);
                    // A hole with no pipe at its start position, or whose pipe's layer tag is
                    // negative, is dropped without an error.
                    if (parentPipe != null && (int)parentPipe.Layer.Tag >= 0)
                    {
                        ToAdd.ParentPipe = parentPipe;
                        Pipecad.Singleton.AddObject(ToAdd);
                    }
                }
                foreach (LabelObject ToAdd in _labelList)
                {
                    Pipecad.Singleton.AddObject(ToAdd);
                }
                foreach (OutlineObject ToAdd in _outlineList)
                {
                    Pipecad.Singleton.AddObject(ToAdd);
                }
                // The aspiration speed from the options line is applied to the detector of the
                // current pipe run, which now exists.
                var ObjDatabase = Pipecad.Singleton.ObjectsDatabase;
                if (ObjDatabase != null)
                {
                    DetectorObject didetector = ObjDatabase.GetDetectorFromPipeRun(PiperunManager.Singleton.CurrentPipe);
                    if (didetector != null)
                    {
                        didetector.AspiratorSpeed = _aspirationspeed;
                        MainWindow.Singleton.AddMenuAspiratorSpeed(didetector);
                    }
                }
                Pipecad.Singleton.RedrawAllObjects(false);
                // The view is centred on the detector position once all objects have been redrawn.
                Snapgrid.Singleton.CenterAxisToPosition(_detector.StartPosition);
            }
            catch
            {
                // Any exception during the legacy read returns false. Objects already added before
                // the exception stay in the drawing.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Parse view options line.
        /// </summary>
        /// <param name="viewInfo">View options line.</param>
        /// <returns>True if parsed is successfull, false if not.</returns>
        private bool ParseViewInfo(string viewInfo)
        {
            try
            {
                // Uses token 6 as granularity, 7 as area, 8 as the snap visibility flag and 13 as
                // point radius. An index past the end throws, and the catch returns false.
                string[] viewTokens = viewInfo.Split(_comma);
                Double gran = 0.0;
                Double area = 0.0;
                Double pointRadius = 0.0;
                bool visible = false;

                if (viewTokens.Count() < 9)
                {
                    return false;
                }

                // With only AllowDecimalPoint, a sign or surrounding spaces make TryParse fail.
                // For example, "0.5" parses but "-0.5" or " 0.5" does not.
                if (!Double.TryParse(viewTokens[6], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out gran) ||
                    !Double.TryParse(viewTokens[7], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out area) ||
                    !Double.TryParse(viewTokens[13], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out pointRadius))
                {
                    return false;
                }

                // Only the exact text "1" makes the snap grid visible. Any other value hides it.
                if (viewTokens[8] == "1")
                {
                    visible = true;
                }
                else
                {
                    visible = false;
                }

                // The singletons are written only after all three numbers have parsed, so a
                // rejected line leaves the zoom and snap settings unchanged.
                Zoomer.Singleton.Area = area;
                Zoomer.Singleton.Granularity = gran;
                Zoomer.Singleton.SnapVisibility = visible;
                HoleSizes.Singleton.PointRadius = pointRadius;
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Parse pipe info line.
        /// </summary>
        /// <param name="pipeInfo">Pipe info line.</param>
        /// <returns>True if parsed is successfull, false if not.</returns>
        private bool ParsePipeInfo(string pipeInfo)
        {
            Double id = 0;
            Double od = 0;
            Double len = 0;
            string newpipename = "pipe_";

            try
            {
                #region Parse line

                // Token 0 is the pipe type name. Tokens 1 to 3 are inside diameter, outside
                // diameter and length, as plain decimals.
                string[] pipeTokens = pipeInfo.Split(_comma);

                if (pipeTokens.Count() < 4)
                {
                    return false;
                }

                if (!Double.TryParse(pipeTokens[1], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out id) ||
                    !Double.TryParse(pipeTokens[2], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out od) ||
                    !Double.TryParse(pipeTokens[3], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out len))
                {
                    return false;
                }

                PipeTypeManager.pipeTypeManager.Name = pipeTokens[0];
                PipeTypeManager.pipeTypeManager.InsideDiameter = id;
                PipeTypeManager.pipeTypeManager.OutsideDiameter = od;
                PipeTypeManager.pipeTypeManager.Length = len;

                #endregion

                #region Search for equal pipe

                // Each stored pipe entry has the form "id,od,len,name". Field 3, the name, is
                // compared with the file's name, ignoring spaces and case. For example, "PVC 25"
                // matches "pvc25".
                List<string> pipeListValues = XmlReader.Singleton.GetInternalNodes(
                   XmlReader.InternalTitle.PIPES);
                for (int i = 0; i < pipeListValues.Count; i++)
                {
                    if (pipeListValues[i].Split(_comma)[3].
                        Replace(" ", string.Empty).Equals(pipeTokens[0].Replace(" ", string.Empty),
                        StringComparison.InvariantCultureIgnoreCase))
                    {
                        XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.PIPE,
                        XmlReader.InternalNode.DEFAULT, pipeTokens[0]);
                        // On a match, the existing entry becomes the default and the pipe type is
                        // reloaded from the settings. No new entry is created.
                        PipeTypeManager.pipeTypeManager.FillDataFromXml();
                        return true;
                    }
                }

                #endregion

                #region Get new name
                int num = 0;
                List<string> pipeListNames = XmlReader.Singleton.GetInternalNodeNames(
                   XmlReader.InternalTitle.PIPES);

                // Finds the highest numeric suffix among "pipe_N" node names. For example, pipe_1
                // and pipe_4 give the new name pipe_5. A node name without an underscore throws,
                // and the catch returns false.
                for (int i = 0; i < pipeListNames.Count; i++)
                {
                    int parsed;
                    if (Int32.TryParse(pipeListNames[i].Split('_')[1], out parsed) && parsed > num)
                    {
                        num = parsed;
                    }
                }

                newpipename += (num + 1);
                // Builds the new entry in the same "id,od,len,name" layout the search above reads.
                // A comma decimal separator from the current culture is turned into a dot. For
                // example, 21,5 becomes 21.5.
                string newvalue = id.ToString().Replace(",", ".") + ","
                               + od.ToString().Replace(",", ".") + ","
                               + len.ToString().Replace(",", ".") + ","
                               + pipeTokens[0];

                #endregion

                #region add to pipelist
                // The default pipe is set to the new name before the entry is stored, and
                // FillDataFromXml then reloads the pipe type from these settings.
                XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.PIPE,
                                                    XmlReader.InternalNode.DEFAULT,
                                                    pipeTokens[0]);
                XmlReader.Singleton.SetInternalPipeData(XmlReader.InternalTitle.PIPES,
                                                        newpipename, newvalue);
                #endregion

                PipeTypeManager.pipeTypeManager.FillDataFromXml();
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Parse pipe default line.
        /// </summary>
        /// <param name="pipeDefault">Pipe default line.</param>
        /// <returns>True if parsed is successfull, false if not.</returns>
        private bool ParsePipeDefault(string pipeDefault)
        {
            Double sizeHole = 0;
            Double sizeEndcap = 0;
            Double sizeCapillary = 0;
            Double sizeCapillaryLength = 0;
            Double sizeCapillaryBore = 0;
            Double sizeBend = 0;
            Double sizePoint = 0;

            try
            {
                // Seven fields, in order: hole, endcap, capillary size, capillary length,
                // capillary bore, bend radius and point radius. Extra fields are ignored.
                string[] defaultTokens = pipeDefault.Split(_comma);

                if (defaultTokens.Count() < 7)
                {
                    return false;
                }

                if (!Double.TryParse(defaultTokens[0], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out sizeHole) ||
                    !Double.TryParse(defaultTokens[1], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out sizeEndcap) ||
                    !Double.TryParse(defaultTokens[2], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out sizeCapillary) ||
                    !Double.TryParse(defaultTokens[3], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out sizeCapillaryLength) ||
                    !Double.TryParse(defaultTokens[4], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out sizeCapillaryBore) ||
                    !Double.TryParse(defaultTokens[5], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out sizeBend) ||
                    !Double.TryParse(defaultTokens[6], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out sizePoint))
                {
                    return false;
                }


                // Update HoleSizes singleton
                HoleSizes.Singleton.HoleSize = sizeHole;
                HoleSizes.Singleton.EndcapSize = sizeEndcap;
                HoleSizes.Singleton.CapillarySize = sizeCapillary;
                HoleSizes.Singleton.CapillaryLength = sizeCapillaryLength;
                HoleSizes.Singleton.CapillaryBore = sizeCapillaryBore;
                HoleSizes.Singleton.BendRadius = sizeBend;
                HoleSizes.Singleton.PointRadius = sizePoint;

                // Update xml settings
                XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLES,
                    XmlReader.InternalNode.HOLESIZE, HoleSizes.Singleton.HoleSize.ToString("0.00").Replace(",", "."));
                XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLES,
                    XmlReader.InternalNode.ENDCAPSIZE, HoleSizes.Singleton.EndcapSize.ToString("0.00").Replace(",", "."));
                XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLES,
                    XmlReader.InternalNode.CAPILLARYSIZE, HoleSizes.Singleton.CapillarySize.ToString("0.00").Replace(",", "."));
                XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLES,
                    XmlReader.InternalNode.CAPILLARYLENGTH, HoleSizes.Singleton.CapillaryLength.ToString("0.00").Replace(",", "."));
                XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLES,
                    XmlReader.InternalNode.CAPILLARYBORE, HoleSizes.Singleton.CapillaryBore.ToString("0.00").Replace(",", "."));
                XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLES,
                    XmlReader.InternalNode.BENDRADIUS, HoleSizes.Singleton.BendRadius.ToString("0.00").Replace(",", "."));
                XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLES,
                    XmlReader.InternalNode.POINTRADIUS, HoleSizes.Singleton.PointRadius.ToString("0.00").Replace(",", "."));
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Parse hole calculation options line.
        /// </summary>
        /// <param name="holeCalcOptions">Hole calculation options line.</param>
        /// <returns>True if parsed is successfull, false if not.</returns>
        private bool ParseHoleCalcOptions(string holeCalcOptions)
        {
            Double tolerance = 0;
            Double change = 0;
            Double min = 0;
            Double max = 0;
            Double transit = 0;
            int alarm = 0;
            Double sensitivity = 0;
            int detectortype = 0;
            int aspirationspeed = 0;

            try
            {
                // Fields 0 to 7 are tolerance, hole size change, min size, max size, transit time,
                // sensitivity, detector type and aspiration speed.
                string[] calcTokens = holeCalcOptions.Split(_comma);

                if (calcTokens.Count() < 8)
                {
                    return false;
                }

                if (!Double.TryParse(calcTokens[0], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out tolerance) ||
                    !Double.TryParse(calcTokens[1], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out change) ||
                    !Double.TryParse(calcTokens[2], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out min) ||
                    !Double.TryParse(calcTokens[3], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out max) ||
                    !Double.TryParse(calcTokens[4], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out transit) ||
                    !Double.TryParse(calcTokens[5], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out sensitivity) ||
                    !Int32.TryParse(calcTokens[6], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out detectortype) ||
                    !Int32.TryParse(calcTokens[7], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out aspirationspeed))
                {
                    return false;
                }

                // Codes 2 to 6 select specific detector types. Any other value, including 0 or 1,
                // falls back to MICRA100.
                switch (detectortype)
                {
                    case 2:
                        CalcOptions.Singleton.DetectorType = DetectorObject.detectorType.HSSD2;
                        break;
                    case 3:
                        CalcOptions.Singleton.DetectorType = DetectorObject.detectorType.MICRA25;
                        break;
                    case 4:
                        CalcOptions.Singleton.DetectorType = DetectorObject.detectorType.MICRA100;
                        break;
                    case 5:
                        CalcOptions.Singleton.DetectorType = DetectorObject.detectorType.EX;
                        break;
                    case 6:
                        CalcOptions.Singleton.DetectorType = DetectorObject.detectorType.NANO;
                        break;
                    default:
                        CalcOptions.Singleton.DetectorType = DetectorObject.detectorType.MICRA100;
                        break;
                }

                _aspirationspeed = aspirationspeed;

                CalcOptions.Singleton.BalanceMinLimit = tolerance;
                CalcOptions.Singleton.AlarmFactor = alarm;
                CalcOptions.Singleton.HoleSizeChange = change;
                CalcOptions.Singleton.MaxHoleSize = max;
                CalcOptions.Singleton.MinHoleSize = min;
                CalcOptions.Singleton.MaxTransitTime = transit;
                CalcOptions.Singleton.Sensitivity = sensitivity;
                CalcOptions.Singleton.AlarmFactorActivated = false;

                // The options are also written into internal settings, formatted as "0.00" with a
                // dot, so they remain the current settings after loading.
                XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS,
                      XmlReader.InternalNode.TOLERANCE, CalcOptions.Singleton.BalanceMinLimit.ToString("0.00").Replace(",", "."));
                XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS,
                    XmlReader.InternalNode.CHANGE, CalcOptions.Singleton.HoleSizeChange.ToString("0.00").Replace(",", "."));
                XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS,
                    XmlReader.InternalNode.MIN, CalcOptions.Singleton.MinHoleSize.ToString("0.00").Replace(",", "."));
                XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS,
                    XmlReader.InternalNode.MAX, CalcOptions.Singleton.MaxHoleSize.ToString("0.00").Replace(",", "."));
                XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS,
                    XmlReader.InternalNode.TRANSIT, CalcOptions.Singleton.MaxTransitTime.ToString("0.00").Replace(",", "."));
                XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS,
                    XmlReader.InternalNode.ALARMFACTOR, ((int)CalcOptions.Singleton.AlarmFactor).ToString());
                XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS,
                    XmlReader.InternalNode.SENSITIVITY, CalcOptions.Singleton.Sensitivity.ToString("0.00").Replace(",", "."));
                XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS,
                    XmlReader.InternalNode.TYPE, ((int)CalcOptions.Singleton.DetectorType).ToString());
                XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS,
                        XmlReader.InternalNode.SPEED, _aspirationspeed.ToString());
                if (CalcOptions.Singleton.AlarmFactorActivated)
                {
                    XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS,
                        XmlReader.InternalNode.ALARMFACTORACTIVATED, "1");
                }
                else
                {
                    XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS,
                        XmlReader.InternalNode.ALARMFACTORACTIVATED, "0");
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Parse object line from file.
        /// </summary>
        /// <param name="objectLine">Object line.</param>
        /// <returns>True if parsed was succesful.</returns>
        private bool ParseObjectLine(string objectLine)
        {
            try
            {
                Int32 objectType;
                string[] tokens = objectLine.Split(_comma);

                // Token 0 is the numeric object type from the ObjectType enum. A non-numeric first
                // token rejects the line.
                if (!Int32.TryParse(tokens[0], out objectType))
                {
                    return false;
                }

                switch (objectType)
                {
                    case (int)ObjectType.HOLE_OBJECT:
                        if (!ParseHole(tokens))
                        {
                            return false;
                        }
                        break;
                    case (int)ObjectType.CAPILLARY_OBJECT:
                        if (!ParseCapillary(tokens))
                        {
                            return false;
                        }
                        break;
                    case (int)ObjectType.ENDCAP_OBJECT:
                        if (!ParseEndcap(tokens))
                        {
                            return false;
                        }
                        break;
                    case (int)ObjectType.DETECTOR_OBJECT:
                        if (!ParseDetector(tokens))
                        {
                            return false;
                        }
                        break;
                    case (int)ObjectType.PIPE_OBJECT:
                        if (!ParsePipe(tokens))
                        {
                            return false;
                        }
                        break;
                    case (int)ObjectType.OUTLINE_OBJECT:
                        if (!ParseOutline(tokens))
                        {
                            return false;
                        }
                        break;
                    case (int)ObjectType.LABEL_OBJECT:
                        if (!ParseLabel(tokens))
                        {
                            return false;
                        }
                        break;
                    // BOM lines carry their text in token 10. A shorter line is accepted and
                    // leaves the property unchanged.
                    case (int)ObjectType.BOMLOCATION_OBJECT:
                        if (tokens.Length > 10)
                            ProjProperties.Singleton.Location = tokens[10];
                        break;
                    case (int)ObjectType.BOMDESIGNER_OBJECT:
                        if (tokens.Length > 10)
                            ProjProperties.Singleton.Designer = tokens[10];
                        break;
                    case (int)ObjectType.BOMINSTALLER_OBJECT:
                        if (tokens.Length > 10)
                            ProjProperties.Singleton.Installer = tokens[10];
                        break;
                    case (int)ObjectType.COMPANYINFO_OBJECT:
                        if (!ParseCompany(tokens))
                        {
                            return false;
                        }
                        break;
                    case (int)ObjectType.PROJECTINFO_OBJECT:
                        if (!ParseProject(tokens))
                        {
                            return false;
                        }
                        break;
                    // Types without a case, such as arcs, T-pieces or elbows, are skipped and the
                    // line still counts as parsed.
                    default:
                        break;
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Parse hole.
        /// </summary>
        /// <param name="tokens">Line tokens.</param>
        /// <returns>True if parsed was succesful.</returns>
        private bool ParseHole(string[] tokens)
        {
            // Tokens 1 to 3 are the position, token 5 is the layer index used by
            // OpenPreviousPipeCAD, and token 6 is the hole size. Token 4 is not read.
            Coordinate tempStartPos = GetCoordFromFile(tokens, 1);

            if (tempStartPos == null)
            {
                return false;
            }

            try
            {
                HoleObject holeObject = new HoleObject(tempStartPos, null);
                // Int32.Parse uses the current culture. A missing token or bad number throws, and
                // the catch returns false.
                int index = Int32.Parse(tokens[5]);
                double size = Double.Parse(tokens[6], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture);

                holeObject.Index = index;
                holeObject.HoleSize = size;
                _holeList.Add(holeObject);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Parse capillary.
        /// </summary>
        /// <param name="tokens">Line tokens.</param>
        /// <returns>True if parsed was succesful.</returns>
        private bool ParseCapillary(string[] tokens)
        {
            // Uses the same layout as a hole, plus capillary length in token 29 and diameter in
            // token 30. A line with fewer than 31 tokens is rejected.
            Coordinate tempStartPos = GetCoordFromFile(tokens, 1);

            if (tempStartPos == null)
            {
                return false;
            }

            try
            {
                // Capillaries are stored in the hole list, so they need a parent pipe at their
                // position when added.
                CapillaryObject capObject = new CapillaryObject(tempStartPos, null);
                int index = Int32.Parse(tokens[5]);
                double size = Double.Parse(tokens[6], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture);
                double length = Double.Parse(tokens[29], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture);
                double diameter = Double.Parse(tokens[30], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture);

                capObject.Index = index;
                capObject.HoleSize = size;
                capObject.Diameter = diameter;
                capObject.Length = length;
                _holeList.Add(capObject);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Parse endcap.
        /// </summary>
        /// <param name="tokens">Line tokens.</param>
        /// <returns>True if parsed was succesful.</returns>
        private bool ParseEndcap(string[] tokens)
        {
            // Uses the same token layout as a hole. Endcaps also go into the hole list.
            Coordinate tempStartPos = GetCoordFromFile(tokens, 1);

            if (tempStartPos == null)
            {
                return false;
            }

            try
            {
                EndcapObject endObject = new EndcapObject(tempStartPos, null);
                int index = Int32.Parse(tokens[5]);
                double size = Double.Parse(tokens[6], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture);

                endObject.Index = index;
                endObject.HoleSize = size;
                _holeList.Add(endObject);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Parse detector.
        /// </summary>
        /// <param name="tokens">Line tokens.</param>
        /// <returns>True if parsed was succesful.</returns>
        private bool ParseDetector(string[] tokens)
        {
            Coordinate tempStartPos = GetCoordFromFile(tokens, 1);

            if (tempStartPos == null)
            {
                return false;
            }

            try
            {
                // A later detector line replaces the earlier one. It always sits on the first
                // top-level tree item.
                _detector = new DetectorObject(tempStartPos, null);
                _detector.Layer = (TreeViewItem)MainWindow.Singleton.mainTreeView.Items[0];

                // The detector type comes from CalcOptions, which ParseHoleCalcOptions set from an
                // earlier line.
                _detector.SetDetectorType(CalcOptions.Singleton.DetectorType);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Parse pipe.
        /// </summary>
        /// <param name="tokens">Line tokens.</param>
        /// <returns>True if parsed was succesful.</returns>
        private bool ParsePipe(string[] tokens)
        {
            // Tokens 1 to 3 are the start point and tokens 6 to 8 the end point. Token 5 between
            // them is the layer index.
            Coordinate tempStartPos = GetCoordFromFile(tokens, 1);
            Coordinate tempEndPos = GetCoordFromFile(tokens, 6);

            if (tempStartPos == null || tempEndPos == null)
            {
                return false;
            }

            try
            {
                PipeObject pipeObject = new PipeObject(tempStartPos, tempEndPos, null, false);
                int index = Int32.Parse(tokens[5]);

                pipeObject.Index = index;
                _pipeList.Add(pipeObject);

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Parse outline.
        /// </summary>
        /// <param name="tokens">Line tokens.</param>
        /// <returns>True if parsed was succesful.</returns>
        private bool ParseOutline(string[] tokens)
        {
            // Uses the same start and end token layout as a pipe. Token 5 is not read, and the
            // outline goes onto the first top-level tree item.
            Coordinate tempStartPos = GetCoordFromFile(tokens, 1);
            Coordinate tempEndPos = GetCoordFromFile(tokens, 6);

            if (tempStartPos == null || tempEndPos == null)
            {
                return false;
            }

            try
            {
                OutlineObject outlObject = new OutlineObject(tempStartPos, tempEndPos, null);

                outlObject.Layer = (TreeViewItem)MainWindow.Singleton.mainTreeView.Items[0];
                _outlineList.Add(outlObject);

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Parse label.
        /// </summary>
        /// <param name="tokens">Line tokens.</param>
        /// <returns>True if parsed was succesful.</returns>
        private bool ParseLabel(string[] tokens)
        {
            // The label's Z is forced to 0, so labels lie in the drawing plane whatever the file
            // holds.
            Coordinate tempStartPos = GetCoordFromFile(tokens, 1);
            tempStartPos.Z = 0;

            if (tempStartPos == null)
            {
                return false;
            }

            try
            {
                double x1;
                double y1;

                // Tokens 6 and 7 give the label's extent relative to its start point, always
                // scaled by 1/10000 whatever the version. The minus sign is stripped from y. For
                // example, start (2, 3) with tokens "5000" and "-2500" gives the end (2.5, 3.25).
                x1 = Double.Parse(tokens[6], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture);
                y1 = Double.Parse(tokens[7].Replace("-", ""), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture);

                x1 /= 10000;
                y1 /= 10000;

                Coordinate endPos = new Coordinate(tempStartPos.X + x1, tempStartPos.Y + y1, 0);

                LabelObject labelObject = new LabelObject(tempStartPos, endPos, null);

                labelObject.Layer = (TreeViewItem)MainWindow.Singleton.mainTreeView.Items[0];
                // Token 10 is the label text. Since lines are split on commas, the text cannot
                // contain a comma.
                labelObject.SetText(tokens[10]);

                _labelList.Add(labelObject);

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Parse company.
        /// </summary>
        /// <param name="tokens">Line tokens.</param>
        /// <returns>True if parsed was succesful.</returns>
        private bool ParseCompany(string[] tokens)
        {
            try
            {
                // Values sit in the odd tokens from 7 to 21. Each is assigned only if the line is
                // long enough, so a short line keeps the remaining properties as they were.
                if (tokens.Length > 7)
                    ProjProperties.Singleton.CompanyName = tokens[7];
                if (tokens.Length > 9)
                    ProjProperties.Singleton.Address1 = tokens[9];
                if (tokens.Length > 11)
                    ProjProperties.Singleton.Address2 = tokens[11];
                if (tokens.Length > 13)
                    ProjProperties.Singleton.Address3 = tokens[13];
                if (tokens.Length > 15)
                    ProjProperties.Singleton.Address4 = tokens[15];
                if (tokens.Length > 17)
                    ProjProperties.Singleton.PhoneNumber = tokens[17];
                if (tokens.Length > 19)
                    ProjProperties.Singleton.ContactName = tokens[19];
                if (tokens.Length > 21)
                    ProjProperties.Singleton.ContactTitle = tokens[21];

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Parse project.
        /// </summary>
        /// <param name="tokens">Line tokens.</param>
        /// <returns>True if parsed was succesful.</returns>
        private bool ParseProject(string[] tokens)
        {
            try
            {
                // Project name, number, account and description sit in tokens 7, 9, 11 and 13.
                // Missing ones are left unchanged.
                if (tokens.Length > 7)
                    ProjProperties.Singleton.ProjectName = tokens[7];
                if (tokens.Length > 9)
                    ProjProperties.Singleton.ProjectNumber = tokens[9];
                if (tokens.Length > 11)
                    ProjProperties.Singleton.ProjectAccount = tokens[11];
                if (tokens.Length > 13)
                    ProjProperties.Singleton.Description = tokens[13];

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Create Coordinate object from file tokens.
        /// </summary>
        /// <param name="tokens">Line tokens.</param>
        /// <param name="startPos">Initial index where to parse from.</param>
        /// <returns>A Coordinate object, or null if error ocurred.</returns>
        private Coordinate GetCoordFromFile(string[] tokens, int startPos)
        {
            // Reads three consecutive tokens as x, y and z. These use the current culture, unlike
            // the invariant-culture fields in the other parsers.
            Double x, y, z;

            if (!Double.TryParse(tokens[startPos], out x))
            {
                return null;
            }

            if (!Double.TryParse(tokens[startPos + 1], out y))
            {
                return null;
            }

            if (!Double.TryParse(tokens[startPos + 2], out z))
            {
                return null;
            }

            // Files after version 12 store coordinates in units of 1/10000, and earlier ones in
            // tenths. For example, "125000" in version 13 and "125" in version 12 both give 12.5.
            if (_version > 12)
            {
                x /= 10000;
                y /= 10000;
                z /= 10000;
            }
            else
            {
                x /= 10;
                y /= 10;
                z /= 10;
            }
            return new Coordinate(x, y, z);
        }

        #endregion

        #region Enums

        /// <summary>
        /// The numeric codes are the first token of legacy object lines, and ParseObjectLine
        /// handles only some of them.
        /// </summary>
        private enum ObjectType
        {
            HOLE_OBJECT = 1,
            CAPILLARY_OBJECT = 2,
            ENDCAP_OBJECT = 3,
            DETECTOR_OBJECT = 4,
            PIPE_OBJECT = 5,
            OUTLINE_OBJECT = 6,
            EDIT_OBJECT = 7,
            LABEL_OBJECT = 8,
            ARC_OBJECT = 9,
            TPIECE_OBJECT = 10,
            BURNER_OBJECT = 11,
            BOMLOCATION_OBJECT = 12,
            BOMDESIGNER_OBJECT = 13,
            BOMINSTALLER_OBJECT = 14,
            COMPANYINFO_OBJECT = 15,
            PROJECTINFO_OBJECT = 16,
            ELBOW45_OBJECT = 17,
            HEATERBOX_OBJECT = 18,
            CONDENSATIONTRAP_OBJECT = 19,
            EXTERNALFILTER_OBJECT = 20,
            UNKNOWN = 255
        }

        /// <summary>
        /// Passed to PipeLayout.LoadValues to pick the unit conversion that OpenFile chose after
        /// asking the user.
        /// </summary>
        public enum ConvertUnits
        {
            NO_CONVERSION,
            CONVERT_2_METRIC,
            CONVERT_2_IMPERIAL
        }
        #endregion
    }
}
