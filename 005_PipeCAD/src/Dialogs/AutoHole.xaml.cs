/*
 * Places holes or capillaries along the current pipe run: the first at a chosen distance from the
 * detector's start, then one at a fixed spacing after that. The OK handler checks both values,
 * clears earlier holes, orders the pipes outward from the detector and starts the walk. The two
 * PlaceHole overloads call each other. The one without a pipe looks for pipes not yet visited at a
 * point and places the first hole on each; the one with a pipe steps along that pipe by the
 * spacing and carries any overshoot into the pipes at its end. Visited pipes are marked through
 * IsSelected, which is cleared after placement and when the window closes. The last accepted
 * values are read from and saved to XML settings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Media3D;
using PipeCAD.CadObjects;
using PipeCAD.Core;
using PipeCAD.Drawings;
using PipeCAD.Helpers;
using PipeCAD.Languages;
using PipeCAD.Misc;

namespace PipeCAD.Dialogs
{
    public partial class AutoHole : CustomWindow
    {
        /// <summary>
        /// Controls whether the bad-position error is shown; it is reset on each OK click and
        /// cleared after the first pipe lookup, so at most one such error shows per run.
        /// </summary>
        private bool _nullPipe = true;
        /// <summary>
        /// First-hole distance and spacing. FillDataFromXML may set them, and they are overwritten
        /// only when the user's input passes validation.
        /// </summary>
        private double _distance, _every;

        public AutoHole()
        {
            InitializeComponent();

            // default for auto add
            _distance = 0;
            _every = 0;

            // read previous value from xml
            FillDataFromXML();

            radioBtn_Hole.IsChecked = true;

            // N2 uses the current culture, so the text may use a comma separator; the values saved
            // to XML are normalised to dots.
            tbx_distance.Text = String.Format("{0:N2}", _distance);
            tbx_every.Text = String.Format("{0:N2}", _every);

            btn_OK.Focus();
        }

        protected override void UpdateStrings()
        {
            Title = Translator.GetString("AUTOHOLE_TITLE", "Auto hole placement");
            groupBox_HoleType.Header = Translator.GetString("AUTOHOLE_TYPE", "Hole type");
            radioBtn_Hole.Content = Translator.GetString("MENUITEM_HOLE", "Hole");
            radioBtn_Capillary.Content = Translator.GetString("MENUITEM_CAPILLARY", "Capillary");
            lbl_distance.Content = Translator.GetString("AUTOHOLE_DISTANCE", "Distance");
            lbl_every.Content = Translator.GetString("AUTOHOLE_EVERY", "Every hole after that");
            lbl_meters.Content = Translator.GetString("COMMON_METRES", "m");
            lbl_metersEvery.Content = Translator.GetString("COMMON_METRES", "m");
            btn_OK.Content = Translator.GetString("COMMON_OK", "OK");
            btn_Cancel.Content = Translator.GetString("COMMON_CANCEL", "Cancel");
            btn_Help.Content = Translator.GetString("COMMON_HELP", "Help");
        }

        private void FillDataFromXML()
        {
            // Either value may be missing. A null makes Replace throw, the catch below handles it,
            // and both fields keep their defaults.
            string sDistance = XmlReader.Singleton.GetInternalData(XmlReader.InternalTitle.AUTOADD, XmlReader.InternalNode.DISTANCE);
            string sEvery = XmlReader.Singleton.GetInternalData(XmlReader.InternalTitle.AUTOADD, XmlReader.InternalNode.EVERY);
            
            double tempDistance, tempEvery;
            try
            {
                // Commas become dots so that values written with either decimal separator parse
                // under the invariant culture, e.g. "1,50" becomes 1.5.
                sDistance = sDistance.Replace(',', '.');
                tempDistance = Double.Parse(sDistance, System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture);

                sEvery = sEvery.Replace(',', '.');
                tempEvery = Double.Parse(sEvery, System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture);
            }
            catch
            {
                // If either value fails to parse, neither is applied, even when the other one was
                // valid.
                return;
            }

            // Zero or negative stored values are ignored and the default stays.
            if (tempDistance > 0)
                _distance = tempDistance;

            if (tempEvery > 0)
                _every = tempEvery;
        }

        /// <summary>
        /// This method place hole on pipe after first hole
        /// </summary>
        /// <param name="database">Database for all objects</param>
        /// <param name="position">Position of new hole</param>
        /// <param name="layer">Layer where object is</param>
        /// <param name="pipe">New pipe after old pipe</param>
        /// <returns>If place is success</returns>
        private bool PlaceHole(PipecadObjectDatabase database, Coordinate position, double distance, TreeViewItem layer, PipeObject pipe, ref PipeObject lastPipe)
        {
            // Moves one spacing step along this pipe from a hole just placed at position. It
            // either adds the next hole and recurses, or hands the overshoot to the pipes at the
            // end.
            Coordinate sCoord = pipe.StartPosition;
            Coordinate eCoord = pipe.EndPosition;

            //Direction vector
            var dir = new Vector3D(eCoord.X - sCoord.X, eCoord.Y - sCoord.Y, eCoord.Z - sCoord.Z);
            dir.Normalize();

            var newPos = new Vector3D(dir.X * distance, dir.Y * distance, dir.Z * distance);
            var newCoord = new Coordinate(position.X + newPos.X, position.Y + newPos.Y, position.Z + newPos.Z);

            // This is the distance from the pipe start to the candidate point, scaled down by
            // 10000 before it is compared with pipe.Length. Because it is measured from the pipe
            // start and not from position, the overshoot below covers the whole pipe.
            var len = newCoord.GetDistance(pipe.StartPosition) / 10000.0;

            if (pipe.Length > len)
            {
                var detector = database.GetDetector(layer);
                if (detector == null) return false;

                // Stops the entire walk once the current run already holds as many holes as the
                // detector allows. Returning false unwinds every recursive caller.
                if (database.GetNumOfHoles(PiperunManager.Singleton.CurrentPipe) >= detector.GetNumberOfHoles(0))
                {
                    ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_MAXHOLES, MessageBoxImage.Hand);
                    return false;
                }

                // The hole is added only when the point lies on the pipe and the pipe's layer tag
                // is positive. Otherwise this branch ends quietly and still returns true.
                if (pipe.IsPointOnPipe(newCoord) && (int)pipe.Layer.Tag > 0)
                {
                    CadObject newObj;
                    if (radioBtn_Capillary.IsChecked == true)
                        newObj = new CapillaryObject(newCoord, pipe);
                    else
                        newObj = new HoleObject(newCoord, pipe);

                    database.Add(newObj);
                    // Recursion continues from the new hole with the spacing. Each call moves
                    // further along, so the depth grows with the number of holes on this pipe.
                    if (!PlaceHole(database, newCoord, _every, layer, pipe, ref lastPipe))
                        return false;
                }

            }
            else
            {
                // The pipe is marked visited before the search at its end, so the overload without
                // a pipe cannot find it again and loop back.
                pipe.IsSelected = true;
                // This stays null only when no unvisited pipe starts at the end point, which means
                // this pipe ends the run and gets a cap.
                PipeObject last = null;

                /* Not for capillary, there is no limitation on capi */
                if (PlaceHole(database, pipe.EndPosition, len - pipe.Length, layer, ref last)
                    && last == null)
                {
                    CadObject bnObj;
                    if (radioBtn_Capillary.IsChecked == true)
                    {
                        bnObj = new CapillaryObject(pipe.EndPosition, pipe);
                        database.Add(bnObj);
                    }
                    else
                    {
                        bnObj = new EndcapObject(pipe.EndPosition, pipe);
                        // This endcap is still added when the hole limit is already reached, but
                        // with a hole size of zero. The same path in the overload without a pipe
                        // does not check the limit.
                        var detector = database.GetDetector(layer);
                        if (database.GetNumOfHoles(PiperunManager.Singleton.CurrentPipe) >= detector.GetNumberOfHoles(0))
                        {
                            (bnObj as EndcapObject).HoleSize = 0.0;
                        }
                        database.Add(bnObj);
                    }
                }
            }
            return true;
        }


        /// <summary>
        /// This method place hole on pipe if it is first hole
        /// </summary>
        /// <param name="database">Database for all objects</param>
        /// <param name="position">Position of new hole</param>
        /// <param name="layer">Layer where object is</param>
        /// <returns>If place is success</returns>
        private bool PlaceHole(PipecadObjectDatabase database, Coordinate position, double distance, TreeViewItem layer, ref PipeObject lastPipe)
        {
            // Get pipe which is between endcap and detector
            var pipe = database.GetNotSelectedPipeOnPos(position, layer);
            // The caller gets back the first pipe found here; a null result tells it that the
            // point ends the run.
            lastPipe = pipe;

            if (pipe == null && _nullPipe)
                ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_BADHOLEPOSITION, MessageBoxImage.Hand);

            _nullPipe = false;

            // Each visited pipe is selected and the search is repeated at the same point, so every
            // branch leaving this point is handled once. The loop ends when no unselected pipe is
            // left there.
            while (pipe != null)
            {

                Coordinate sCoord = pipe.StartPosition;
                Coordinate eCoord = pipe.EndPosition;
                Coordinate holeCoordinate = new Coordinate(sCoord.X, sCoord.Y, sCoord.Z);

                // Example: with distance 3 and a pipe of length 2, the else branch runs and calls
                // itself at the pipe's end with 1. With a pipe of length 5, the hole goes 3 along
                // this pipe from its start.
                if (pipe.Length > distance)
                {
                    pipe.IsSelected = true;

                    //Direction vector
                    var dir = new Vector3D(eCoord.X - sCoord.X, eCoord.Y - sCoord.Y, eCoord.Z - sCoord.Z);
                    dir.Normalize();

                    var newPos = new Vector3D(dir.X * distance, dir.Y * distance, dir.Z * distance);
                    holeCoordinate = new Coordinate(sCoord.X + newPos.X, sCoord.Y + newPos.Y, sCoord.Z + newPos.Z);

                    // Unlike the other overload, this looks up the detector without the layer, and
                    // a missing detector skips the limit check instead of failing.
                    var detector = database.GetDetector();
                    if (detector != null && database.GetNumOfHoles(PiperunManager.Singleton.CurrentPipe) >= detector.GetNumberOfHoles(0))
                    {
                        ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_MAXHOLES, MessageBoxImage.Hand);
                        return false;
                    }

                    if (pipe.IsPointOnPipe(holeCoordinate) && (int)pipe.Layer.Tag > 0)
                    {
                        CadObject newObj;
                        if (radioBtn_Capillary.IsChecked == true)
                            newObj = new CapillaryObject(holeCoordinate, pipe);
                        else
                            newObj = new HoleObject(holeCoordinate, pipe);

                        database.Add(newObj);
                        if (!PlaceHole(database, holeCoordinate, _every, layer, pipe, ref lastPipe))
                            return false;
                    }
                }
                else
                {
                    pipe.IsSelected = true;
                    PipeObject last = null;
                    // The cap is placed only when the walk from the end succeeded and found no
                    // further pipe there. The remaining distance shrinks by this pipe's length
                    // each time it is carried on.
                    if (PlaceHole(database, pipe.EndPosition, distance - pipe.Length, layer, ref last) && last == null)
                    {
                        if (radioBtn_Capillary.IsChecked == true)
                        {
                            var _capillary = new CapillaryObject(pipe.EndPosition, pipe);
                            database.Add(_capillary);
                        }
                        else
                        {
                            var _endcap = new EndcapObject(pipe.EndPosition, pipe);
                            database.Add(_endcap);
                        }
                    }
                }

                // The query repeats at the original position, not at this pipe's end, to pick up
                // the next unvisited pipe that shares this starting point.
                pipe = database.GetNotSelectedPipeOnPos(position, layer);
            }
            return true;
        }


        protected override void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Re-arms the one-time bad-position error for this run.
                _nullPipe = true;
                double distance = 0.0;
                double every = 0.0;

                if (Translator.Singleton.ParseTextBox(ref distance, tbx_distance, ErrorMsg.ErrorType.ERR_SNAPGRID_DISTANCE) &&
                    Translator.Singleton.ParseTextBox(ref every, tbx_every, ErrorMsg.ErrorType.ERR_SNAPGRID_DISTANCE))
                {
                    // Both values must lie between the feet equivalents of 0.1 and 50 and be whole
                    // multiples of the zoom granularity. Decimal is used because double modulo is
                    // inexact: with granularity 0.05 and distance 0.15, double gives a remainder
                    // near 0.05, while decimal gives 0.
                    if (distance >= Translator.Singleton.Convert2Feet(0.1) &&
                        distance <= Translator.Singleton.Convert2Feet(50) &&
                        every >= Translator.Singleton.Convert2Feet(0.1) &&
                        every <= Translator.Singleton.Convert2Feet(50) &&
                        Convert.ToDecimal(distance) % Convert.ToDecimal(Zoomer.Singleton.Granularity) == 0 &&
                        Convert.ToDecimal(every) % Convert.ToDecimal(Zoomer.Singleton.Granularity) == 0)
                    {
                        _distance = distance;
                        _every = every;

                        var pipe = PiperunManager.Singleton.CurrentPipe;

                        // A negative tag on the current run stops the operation with the exhaust
                        // error before anything is changed.
                        if ((int)pipe.Tag < 0)
                        {
                            ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_EXHAUST, MessageBoxImage.Hand);
                            return;
                        }

                        var database = Pipecad.Singleton.ObjectsDatabase;

                        if (database != null)
                        {
                            // If the run already has ordinary holes (endcaps do not count), the
                            // user must confirm before they are replaced.
                            if (!DoYouWantToContinue(pipe, database)) return;

                            // Undo handling and the project-changed flag come before the
                            // deletions, so they run while the old holes still exist.
                            Undoer.undoer.ManageUndo(false);
                            Common.ProjectChanged = true;

                            // Endcaps are kept. Caps placed by the walk at run ends can land on
                            // the same positions, and RemoveDuplicateHole cleans those up
                            // afterwards.
                            database.DeleteAllHolesExceptEndcaps(pipe);

                            var detector = database.GetDetectorFromPipeRun(pipe);

                            if (detector != null)
                            {
                                var startLocation = detector.StartPosition;
                                // The pipes are ordered from the detector's start before the walk,
                                // because the walk measures distances from each pipe's start
                                // toward its end.
                                database.ReorderPipes(startLocation, pipe, true);

                                PipeObject lastPipe = null;
                                // The current run is passed as the layer. The result is ignored: a
                                // failure leaves whatever holes were placed before it.
                                PlaceHole(database, startLocation, _distance, pipe, ref lastPipe);
                                RemoveDuplicateHole(database, pipe);

                                // Clears the IsSelected marks that the walk used to track visited
                                // pipes.
                                database.DeselectAllItems();
                            }
                        }

                        Pipecad.Singleton.RedrawAllObjects();

                        // Saved with "0.00" and dot separators, the same form FillDataFromXML
                        // reads back.
                        XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.AUTOADD, XmlReader.InternalNode.DISTANCE, _distance.ToString("0.00").Replace(',', '.'));
                        XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.AUTOADD, XmlReader.InternalNode.EVERY, _every.ToString("0.00").Replace(',', '.'));
                        Populate3D.Singleton.RefreshDrawing();
                    }
                    else
                    {
                        ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_SNAPGRID_DISTANCE, MessageBoxImage.Hand);
                        return;
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                // Any exception is shown to the user and the dialog stays open.
                MessageBox.Show(ex.Message, Title, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // The dialog closes only after a successful run; every error path returns earlier.
            Close();
        }


        /// <summary>
        /// Removes holes on the given layer whose own position check fails. A message is shown only
        /// if one of them failed because another object already sits at that position.
        /// </summary>
        private void RemoveDuplicateHole(PipecadObjectDatabase database, TreeViewItem layer)
        {
            Boolean _atleastOneRemoved = false;
            try
            {
                // The scan runs backward so that removing an entry does not shift the entries
                // still to be visited.
                for (int i = database.CadObjectsDatabase.Count - 1; i >= 0; i--)
                {
                    var tHole = database.CadObjectsDatabase[i];
                    HoleObject holeObj;
                    if (tHole is HoleObject)
                    {
                        holeObj = (HoleObject)tHole;
                        if (layer != holeObj.Layer)
                        {
                            continue;
                        }
                        // Any error result, not only a shared position, removes the hole. Only the
                        // shared-position case sets the flag for the message.
                        var errResult = holeObj.CheckNewCoordinate(holeObj.StartPosition, layer);

                        if (errResult != ErrorMsg.ErrorType.ERR_NOERROR)
                        {
                            if (errResult == ErrorMsg.ErrorType.ERR_CADOBJECT_ONEOBJECTONPOS )
                                _atleastOneRemoved = true;

                            database.Remove(holeObj);
                        }
                    }
                }
            }
            catch { }

            // An exception ends the scan early without a message of its own, but holes removed
            // before it still trigger this message.
            if (_atleastOneRemoved)
                ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_ONEOBJECTONPOS, MessageBoxImage.Hand);
        }

        private Boolean DoYouWantToContinue(TreeViewItem layer, PipecadObjectDatabase database)
        {
            Boolean result = false;

            // Returns true at once when the layer has no hole other than endcaps. Otherwise the
            // user is asked, so the question is shown only when existing holes would be replaced.
            if (database.CadObjectsDatabase.FirstOrDefault(s =>
                s is HoleObject &&
                !(s is EndcapObject) &&
                s.Layer == layer) == null
                || ErrorMsg.ShowQuestion(ErrorMsg.ErrorType.ERR_AUTOADD_WARNING))
            {
                result = true;
            }

            return result;
        }

        protected override void btn_Help_Click(object sender, RoutedEventArgs e)
        {
            Translator.ShowHelp("/Topics_CSH/Auto_Hole_Placement.htm");
        }

        protected override void Window_Closing(object sender, EventArgs e)
        {
            // Clears selections that may be left over from the walk's visited marks when the
            // dialog closes without finishing.
            Pipecad.Singleton.ObjectsDatabase.DeselectAllItems();
            base.Window_Closing(sender, e);
        }
    }
}
