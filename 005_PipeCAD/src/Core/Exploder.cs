/*
 * Builds the calculation data for one pipe run. The walk starts at the detector, follows the
 * connected pipes to an end cap or capillary and branches at T-pieces. The run is then cut into
 * sections that end at sampling holes. Bends, sockets and clips are counted and written to the
 * results database. The IsSelected flag on each CAD object serves as a "not yet visited" mark:
 * pipes and holes on the run are selected first and then deselected as the walk takes them, so
 * anything still selected afterwards is reported as not connected. Explode drives the order: clear
 * the old T-pieces, collect the pipes, select the holes, section the run, then count fittings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using PipeCAD.CadObjects;
using PipeCAD.Misc;
using System.Windows;
using PipeCAD.Languages;

namespace PipeCAD.Core
{
    /// <summary>
    /// The instance fields are working state for one Explode call; Explode resets the T-piece count
    /// and the result and pipe indices before it uses them.
    /// </summary>
    class Exploder
    {
        private const double MARGIN = 0.01;
        private PipecadObjectDatabase _objectsDatabase;
        private ResultsObjectDatabase _resultsDatabase;
        /// <summary>
        /// Pipe lists per run index, fetched from the results database at the start of each Explode
        /// call; the hole lists below are the same.
        /// </summary>
        private List<CadObject>[] _pipeDatabase;
        private List<CadObject>[] _holeDatabase;
        /// <summary>
        /// T-pieces created during the current Explode call; Explode resets it to zero, and
        /// creating a fourth one aborts with ERR_CALC_MAXTPIECES.
        /// </summary>
        private int _Tcount;
        /// <summary>
        /// Running hole number across the run, including branches. It is incremented before it is
        /// assigned, so the first hole gets 1.
        /// </summary>
        private int _resultIndex;
        /// <summary>
        /// Pipe numbering counter. Each pipe gets its value as Index, and Section gets the value
        /// after the increment, so Section is always Index + 1.
        /// </summary>
        private int _pipeIndex;
        /// <summary>
        /// Sum of all finished section lengths; the private SectionPipeRun overload resets it
        /// before each top-level sectioning.
        /// </summary>
        private double _sumOfSections;

        /// <summary>
        /// Private, so an Exploder can only be built with a results database to read the detector
        /// from and write results to.
        /// </summary>
        private Exploder()
        {
        }
        public Exploder(ResultsObjectDatabase resultsDatabase)
        {
            _resultsDatabase = resultsDatabase;
            // The CAD object database is taken from the application singleton at construction, not
            // passed in.
            _objectsDatabase = Pipecad.Singleton.ObjectsDatabase;
        }
        /// <summary>
        /// Marks every pipe on the run as unvisited. The walk in FindSelectedPipe only considers
        /// selected pipes, so this must run before the walk starts.
        /// </summary>
        private void SelectPipesOnRun(TreeViewItem piperun)
        {
            foreach (CadObject source in _objectsDatabase.CadObjectsDatabase)
                if (source is PipeObject && source.Layer == piperun) source.IsSelected = true;
        }
        /// <summary>
        /// Returns a still-selected pipe on the run that has an end at pos, scanning the database
        /// in order. When pos matches the pipe's end, the pipe is reversed in place, so the
        /// returned pipe always starts at pos and the walk can continue from its EndPosition. With
        /// searchForAnother set, the first match is skipped and the second one is returned; this
        /// detects a third pipe at one junction. A skipped pipe can still have been reversed. Any
        /// exception yields null.
        /// </summary>
        private PipeObject FindSelectedPipe(Coordinate pos, TreeViewItem piperun, bool searchForAnother = false)
        {
            try
            {
                foreach (CadObject cadObject in _objectsDatabase.CadObjectsDatabase)
                {
                    if (cadObject is PipeObject && cadObject.Layer == piperun && cadObject.IsSelected)
                    {
                        PipeObject pipe = (PipeObject)cadObject;
                        if (pos.AreEqual(pipe.StartPosition))
                            if (searchForAnother) {
                                searchForAnother = false;
                            } else {
                                return pipe;
                            }
                        // A pipe matched at its start does not reach this check unless it was
                        // skipped by searchForAnother, and then only if its end also sits at pos.
                        if (pos.AreEqual(pipe.EndPosition))
                        {
                            Coordinate start = pipe.StartPosition;
                            pipe.MoveStartPosition(pipe.EndPosition);
                            pipe.MoveEndPosition(start);
                            if (searchForAnother) {
                                searchForAnother = false;
                            } else {
                                return pipe;
                            }
                        }
                    }
                }
            }
            catch { return null; }
            return null;
        }           // Finds pipes by selection
        /// <summary>
        /// Takes one pipe the walk has reached. When no other selected pipe meets it at currentpos,
        /// the pipe is appended and currentpos moves to its end. When another pipe also starts
        /// there and this is not the first pipe of the run, the junction becomes a T-piece and both
        /// branches are walked recursively. ERR_INTERNAL_UNASSIGNED is then returned as a signal
        /// that the rest of the run now lives inside the T-piece.
        /// </summary>
        private ErrorMsg.ErrorType AddToDatabase(List<CadObject> pipebase, PipeObject pipe, ref Coordinate currentpos, PipeObject lastPipe, int index)
        {
            try
            {
                if (pipe != null)
                {
                    // Deselecting before the next lookup is what makes a second pipe at the same
                    // point visible as a branch, instead of finding this pipe again.
                    pipe.IsSelected = false;
                    PipeObject nexPipe = null;
                    if (lastPipe != null) {
                        nexPipe = FindSelectedPipe(currentpos, pipe.Layer, false);
                    }
                    if (nexPipe != null)
                    {
                        int angleBefore = lastPipe.GetAngle(nexPipe);
                        int angleAfU = pipe.GetAngle(nexPipe);
                        // Both branches must leave the incoming pipe at a multiple of 90 degrees;
                        // for example, an angle of 45 gives 45 % 90 = 45 and rejects the junction.
                        if (angleBefore%90 != 0 || angleAfU%90 != 0)
                        {
                            return ErrorMsg.ErrorType.ERR_CALC_UNSUPPORTEDANGLE;
                        }
                        // Both pipes at this point are now counted, so any further selected pipe
                        // here would be a third outgoing branch.
                        if (FindSelectedPipe(currentpos, pipe.Layer, true) != null)
                        {
                            return ErrorMsg.ErrorType.ERR_CALC_3TS_NOT_ALLOWED;
                        }
                        // The T-piece sits at the junction, and ParentPipe records the incoming
                        // pipe. CountBendsSocketsAndClips later uses it to measure the first angle
                        // of each branch.
                        TpieceObject T = new TpieceObject(pipe.StartPosition, pipe.Layer);
                        T.ParentPipe = lastPipe;
                        _objectsDatabase.Add(T);
                        pipebase.Add(T);
                        _Tcount++;
                        // The T-piece is added to both databases before this limit is checked, so
                        // the fourth T-piece is already stored when the error is returned.
                        if (_Tcount > 3)
                        {
                            return ErrorMsg.ErrorType.ERR_CALC_MAXTPIECES;
                        }
                        // The first branch is walked while the current pipe is still deselected,
                        // so it follows the other pipe found at the junction.
                        ErrorMsg.ErrorType errortype = PutRunFromCoordinateIntoDatabase(T.PipeDatabase1, currentpos, T.Layer, index);
                        if (errortype != ErrorMsg.ErrorType.ERR_NOERROR)
                        {
                            return errortype;
                        }
                        // Reselecting the current pipe lets the second recursive walk start along
                        // it, filling PipeDatabase2.
                        pipe.IsSelected = true;
                        errortype = PutRunFromCoordinateIntoDatabase(T.PipeDatabase2, currentpos, T.Layer, index);
                        if (errortype != ErrorMsg.ErrorType.ERR_NOERROR)
                        {
                            return errortype;
                        }
                        return ErrorMsg.ErrorType.ERR_INTERNAL_UNASSIGNED;
                    }
                    else
                    {
                        if (pipebase != null)
                        {
                            pipebase.Add(pipe);
                        }
                        currentpos = pipe.EndPosition;
                    }
                }
                return ErrorMsg.ErrorType.ERR_NOERROR;
            }
            catch
            {
                return ErrorMsg.ErrorType.ERR_NOERROR;
            }
        }            // Adds pipe to pipebase (recursive function)
        /// <summary>
        /// Walks from currentPosition, taking connected selected pipes one after another until none
        /// is found. The run must end on a capillary or end cap on the same layer at the final
        /// position. Otherwise ERR_CALC_NOENDCAP is returned, and for runs other than RETURN the
        /// last pipe is highlighted. ERR_CALC_NOPIPES means no pipe touched the start position at
        /// all.
        /// </summary>
        private ErrorMsg.ErrorType PutRunFromCoordinateIntoDatabase(List<CadObject> pipebase, Coordinate currentPosition, TreeViewItem piperun, int index)
        {
            PipeObject lastPipe = null;
            PipeObject pipe;
            do
            {
                pipe = FindSelectedPipe(currentPosition, piperun);
                if (pipe != null)
                {
                    ErrorMsg.ErrorType errortype = AddToDatabase(pipebase, pipe, ref currentPosition, lastPipe, index);
                    // A T-piece has taken over both branches, and their own walks already checked
                    // their ends, so this level ends without an end cap check.
                    if (errortype == ErrorMsg.ErrorType.ERR_INTERNAL_UNASSIGNED)
                    {
                        return ErrorMsg.ErrorType.ERR_NOERROR;
                    }
                    else
                    {
                        // lastPipe is updated before the error check, so it always refers to the
                        // pipe just handed to AddToDatabase.
                        lastPipe = pipe;
                        if (errortype != ErrorMsg.ErrorType.ERR_NOERROR)
                        {
                            return errortype;
                        }
                    }
                }
            } while (pipe != null);
            if (lastPipe == null)
            {
                return ErrorMsg.ErrorType.ERR_CALC_NOPIPES;
            }
            foreach (CadObject cadObject in _objectsDatabase.CadObjectsDatabase)
            {
                // Only objects whose start position lies exactly on the final walk position count
                // as the run's terminator.
                if (cadObject.StartPosition.AreEqual(currentPosition) && cadObject.Layer == piperun)
                {
                    if (cadObject is CapillaryObject || cadObject is EndcapObject)
                    {
                        return ErrorMsg.ErrorType.ERR_NOERROR;
                    }
                }
            }
            // For RETURN runs, no highlight is done, but ERR_CALC_NOENDCAP is still returned.
            // Explode then falls back to counting fittings only.
            if (index != ((int)PipeTypes.RETURN))
            {
                lastPipe.IsSelected = true;
                // The pipe is selected at once, and again inside the queued UI callback. That
                // callback selects the run in the pipe run manager and centres the grid on the
                // open end after this method has returned.
                System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    PipeCAD.Drawings.PiperunManager.Singleton.SelectPipeRun((int)lastPipe.Layer.Tag, true);
                    PipeCAD.Drawings.Snapgrid.Singleton.CenterAxisToPosition(lastPipe.EndPosition);
                    lastPipe.IsSelected = true;
                }));
                lastPipe.IsSelected = true;
            }
            return ErrorMsg.ErrorType.ERR_CALC_NOENDCAP;
        }   // Recursive function
        /// <summary>
        /// Walks the run, then reports ERR_CALC_NCPIPES if any pipe on the run is still selected,
        /// meaning the walk never reached it. Only the first such pipe is highlighted, and it stays
        /// selected; GetPipesInRun relies on that when it looks for a split point.
        /// </summary>
        private ErrorMsg.ErrorType PutRunInDatabase(List<CadObject> pipeDatabase, Coordinate currentPosition, TreeViewItem piperun, int index)
        {
            ErrorMsg.ErrorType errortype = PutRunFromCoordinateIntoDatabase(pipeDatabase, currentPosition, piperun, index);
            if (errortype != ErrorMsg.ErrorType.ERR_NOERROR)
            {
                return errortype;
            }

            foreach (CadObject cadObject in _objectsDatabase.CadObjectsDatabase)
            {
                if (cadObject.IsSelected && cadObject.Layer == piperun && cadObject is PipeObject)
                {
                    cadObject.IsSelected = true;
                    System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        PipeCAD.Drawings.PiperunManager.Singleton.SelectPipeRun((int)cadObject.Layer.Tag, true);
                        PipeCAD.Drawings.Snapgrid.Singleton.CenterAxisToPosition(cadObject.StartPosition);
                        cadObject.IsSelected = true;
                    }));
                    cadObject.IsSelected = true;
                    return ErrorMsg.ErrorType.ERR_CALC_NCPIPES;
                }
            }
            return ErrorMsg.ErrorType.ERR_NOERROR;
        }                  // Puts a pipeRun into pipeDatabase
        /// <summary>
        /// Looks for an already walked (deselected) pipe on the same run that has the start or end
        /// of the given stray pipe lying on it. That pipe is replaced by two new pipes split at
        /// that point, and holes are moved to the half that contains them. The start point is
        /// tested before the end point, and true is returned after the first split. If both the
        /// stray pipe and a candidate touch the detector's start, the whole search ends with false
        /// and nothing is split.
        /// </summary>
        private bool DetectTPiece(PipeObject pipe, TreeViewItem piperun)
        {
            try
            {
                foreach (CadObject cadObject in _objectsDatabase.CadObjectsDatabase)
                {
                    if (!cadObject.IsSelected && cadObject.Layer == piperun && cadObject is PipeObject)
                    {
                        PipeObject pipe2 = (PipeObject)cadObject;

                        DetectorObject detector = Pipecad.Singleton.ObjectsDatabase.GetDetectorFromPipeRun(piperun);
                        if (detector != null)
                        {
                            if (pipe2.StartPosition.AreEqual(detector.StartPosition) || pipe2.EndPosition.AreEqual(detector.StartPosition))
                            {
                                if (pipe.StartPosition.AreEqual(detector.StartPosition) || pipe.EndPosition.AreEqual(detector.StartPosition))
                                {
                                    return false;
                                }
                            }
                        }

                        // Splitting turns a pipe that ends in the middle of another into an
                        // end-to-end junction, which a later walk can treat as a T-piece.
                        if (pipe2.IsPointOn3DPipe(pipe.StartPosition))
                        {

                            PipeObject newPipe1 = new PipeObject(pipe2.StartPosition, pipe.StartPosition, piperun, true);
                            PipeObject newPipe2 = new PipeObject(pipe.StartPosition, pipe2.EndPosition, piperun, true);
                            Pipecad.Singleton.ObjectsDatabase.Add(newPipe1);
                            Pipecad.Singleton.ObjectsDatabase.Add(newPipe2);

                            // Each hole that was attached to the removed pipe must point at one of
                            // the new halves. A hole not found on the first half goes to the
                            // second half.
                            foreach (HoleObject h in _objectsDatabase.CadObjectsDatabase.Where(s => s is HoleObject))
                            {
                                if (h.ParentPipe == pipe2)
                                {
                                    if (newPipe1.IsPointOn3DPipe(h.StartPosition))
                                    {
                                        h.ParentPipe = newPipe1;
                                    } else
                                    {
                                        h.ParentPipe = newPipe2;
                                    }
                                }
                            }

                            // The original pipe is removed only after its holes have been moved to
                            // the new halves.
                            Pipecad.Singleton.ObjectsDatabase.Remove(pipe2);

                            System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                            {
                                Pipecad.Singleton.RedrawAllObjects(false);
                            }));

                            return true;
                        }
                        if (pipe2.IsPointOn3DPipe(pipe.EndPosition))
                        {

                            PipeObject newPipe1 = new PipeObject(pipe2.StartPosition, pipe.EndPosition, piperun, true);
                            PipeObject newPipe2 = new PipeObject(pipe.EndPosition, pipe2.EndPosition, piperun, true);
                            Pipecad.Singleton.ObjectsDatabase.Add(newPipe1);
                            Pipecad.Singleton.ObjectsDatabase.Add(newPipe2);

                            foreach (HoleObject h in _objectsDatabase.CadObjectsDatabase.Where(s => s is HoleObject))
                            {
                                if (h.ParentPipe == pipe2)
                                {
                                    if (newPipe1.IsPointOn3DPipe(h.StartPosition))
                                    {
                                        h.ParentPipe = newPipe1;
                                    }
                                    else
                                    {
                                        h.ParentPipe = newPipe2;
                                    }
                                }
                            }

                            Pipecad.Singleton.ObjectsDatabase.Remove(pipe2);

                            System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                            {
                                Pipecad.Singleton.RedrawAllObjects(false);
                            }));

                            return true;
                        }
                    }
                }
                return false;
            }
            catch
            {
                return false;
            }
        }                   // This function detects if a pipe ends on another pipe and splits that pipe there
        /// <summary>
        /// Collects the run starting at the detector. When disconnected pipes remain, it tries to
        /// split an existing pipe where a stray pipe touches it. After a split it returns
        /// ERR_INTERNAL_UNASSIGNED, meaning the geometry changed and the collected lists no longer
        /// reflect it. Otherwise the walk's result is returned unchanged.
        /// </summary>
        private ErrorMsg.ErrorType GetPipesInRun(TreeViewItem piperun, int index)
        {
            DetectorObject detector = _resultsDatabase.GetDetector();
            if (detector == null)
            {
                return ErrorMsg.ErrorType.ERR_CALC_UNDEFINEDDETECTOR;
            }
            Coordinate currentPosition = detector.StartPosition;
            SelectPipesOnRun(piperun);

            ErrorMsg.ErrorType errortype = PutRunInDatabase(this._pipeDatabase[index], currentPosition, piperun, index);
            bool execute = true;
            // execute starts true and is only ever set to false inside the body, so this block
            // runs at most once.
            while (errortype == ErrorMsg.ErrorType.ERR_CALC_NCPIPES & execute)
            {
                execute = false;
                for (int i = 0; i < _objectsDatabase.CadObjectsDatabase.Count; i++)
                {
                    CadObject source = _objectsDatabase.CadObjectsDatabase[i];
                    // Only pipes still selected after the walk, i.e. the unreached ones, are
                    // tested as possible branch ends.
                    if (source.IsSelected && source.Layer == piperun && !execute && (source is PipeObject))
                    {
                        PipeObject pipe = (PipeObject)(source);
                        if (DetectTPiece(pipe, piperun))
                        {
                            return ErrorMsg.ErrorType.ERR_INTERNAL_UNASSIGNED;
                        }
                    }
                }
            }
            return errortype;
        }       // This function gets pipes and T-pieces for pipedatabase for a certain run
        /// <summary>
        /// Marks every hole on the run as not yet assigned to a section; the end of the private
        /// SectionPipeRun treats any hole left selected as not connected.
        /// </summary>
        private void SelectHolesOnRun(TreeViewItem piperun)
        {
            foreach (CadObject source in _objectsDatabase.CadObjectsDatabase)
                if (source.Layer == piperun && (source is HoleObject))
                {
                    source.IsSelected = true;
                }
        }
        /// <summary>
        /// Returns the selected hole on this pipe's layer that lies on the pipe and is nearest to
        /// current, deselects it and appends it to holebase. Because taken holes drop out and the
        /// caller moves current onto each hole, repeated calls return the holes in order from the
        /// pipe start. For example, on a pipe from 0 to 10 with holes at 3 and 7, the first call
        /// from 0 picks 3 and the next call from 3 picks 7. End caps with HoleSize 0 are deselected
        /// and skipped, so they are never sampling points.
        /// </summary>
        private HoleObject GetNextSamplingPoint(List<CadObject> holebase, PipeObject pipe, ref Coordinate current)
        {
            try
            {
                double min = 1e20; // Larger than any pipe length
                HoleObject holeObject = null;

                foreach (CadObject cadObject in _objectsDatabase.CadObjectsDatabase)
                {
                    if (cadObject is HoleObject && cadObject.Layer == pipe.Layer)
                    {
                        HoleObject hole = (HoleObject)cadObject;
                        if (hole.IsSelected && pipe.IsPointOn3DPipe(hole.StartPosition))
                        {
                            if (cadObject is EndcapObject && hole.HoleSize == 0)
                            {
                                cadObject.IsSelected = false;
                            }
                            else
                            {
                                double length = current.GetDistance(hole.StartPosition);
                                if (length < min)
                                {
                                    min = length;
                                    holeObject = hole;
                                }
                            }
                        }
                    }
                }
                if(holeObject != null)
                {
                    holeObject.IsSelected = false;
                    holebase.Add(holeObject);
                }
                return holeObject;
            }
            catch { return null; }
        }    // Finds next sampling point from a coordinate in a pipe
        /// <summary>
        /// Walks the collected pipes in order and splits the length into sections, each ending at a
        /// hole. The length left after a pipe's last hole carries into the next pipe. For example,
        /// with a start value of 0, pipe A of length 5 with no hole adds 5; on pipe B a hole 2 from
        /// its start closes a section of 7, and the length resets to 0. Lengths are converted with
        /// the translator before they are summed. Bends since the previous hole are stored on the
        /// next hole and then reset. T-pieces run their own sectioning for their branches.
        /// </summary>
        public ErrorMsg.ErrorType SectionPipeRun(List<CadObject> holebase, List<CadObject> pipebase, TreeViewItem piperun, double sectionLength, int numHoles)
        {
            PipeObject lastPipe = null;
            int num90Turns = 0;
            int num45Turns = 0;
            foreach (CadObject cadObject in pipebase)
            {
                // A T-piece is always the last entry that AddToDatabase adds to a list. It is
                // moved from the pipe list to the hole list and removed from the object database
                // without being destroyed. It then sections its branches, using the length and
                // 90-degree turn count carried so far, while it restarts at 0.0.
                if (cadObject is TpieceObject)
                {
                    TpieceObject Tobj = (TpieceObject)cadObject;
                    _objectsDatabase.RemoveWithoutDestroy(Tobj);
                    pipebase.Remove(Tobj);
                    holebase.Add(Tobj);
                    Tobj.SectionLength = sectionLength;
                    Tobj.Elbow90 = num90Turns;
                    ErrorMsg.ErrorType errortype = Tobj.SectionPipeRun(this, piperun, 0.0, numHoles);
                    if (errortype != ErrorMsg.ErrorType.ERR_NOERROR)
                    {
                        return errortype;
                    }
                    // The list was just changed, and continuing the foreach would make the
                    // enumerator throw; breaking right away avoids that, and nothing follows the
                    // T-piece anyway.
                    break;
                }
                if (!(cadObject is PipeObject))
                {
                    return ErrorMsg.ErrorType.ERR_CALC_INTERNAL;
                }
                PipeObject pipe = (PipeObject)cadObject;
                // Pipes from another layer are skipped; they set no turn and add no length.
                if (piperun == pipe.Layer)
                {
                    if (lastPipe != null)
                    {
                        int angle = lastPipe.GetAngle(pipe);
                        if (angle == 90)
                        {
                            num90Turns++;
                        }
                        else if (angle == 45)
                        {
                            num45Turns++;
                        }
                        else if (angle == 135)
                        {
                            // A 135-degree turn is counted as one 45-degree and one 90-degree
                            // elbow; CountBendsSocketsAndClips counts it the same way.
                            num45Turns++;
                            num90Turns++;
                        }
                    }
                    lastPipe = pipe;
                    Coordinate position = pipe.StartPosition;
                    pipe.Index = _pipeIndex++;
                    pipe.Section = _pipeIndex;
                    HoleObject hole;
                    do
                    {
                        hole = GetNextSamplingPoint(holebase, pipe, ref position);
                        if (hole == null)
                        {
                            // No more holes on this pipe: the rest of the distance to its end is
                            // kept in sectionLength for the next pipe or T-piece.
                            sectionLength += Languages.Translator.Singleton.Convert2Meters(position.GetDistance(pipe.EndPosition), 3);
                        }
                        else
                        {
                            // numHoles is the count of holes found before this one in the whole
                            // run, including those reached through earlier T-pieces.
                            hole.NumOfPreviousHoles = numHoles;
                            hole.Elbow45 = num45Turns;
                            hole.Elbow90 = num90Turns;
                            num45Turns = num90Turns = 0;
                            numHoles++;
                            sectionLength += Languages.Translator.Singleton.Convert2Meters(position.GetDistance(hole.StartPosition), 3);
                            position = hole.StartPosition;
                            _resultIndex++;
                            hole.Index = _resultIndex;
                            hole.SectionLength = sectionLength;
                            _sumOfSections += sectionLength;
                            sectionLength = 0.0;
                        }
                    } while (hole != null);
                }
            }
            return ErrorMsg.ErrorType.ERR_NOERROR;
        }

        /// <summary>
        /// Sets up the starting length and runs the sectioning. At the top level of a run, the
        /// length starts with the detector's equivalent length plus the extra pipe length of every
        /// ancillary on the run. Afterwards, any hole on the run that is still selected yields
        /// ERR_CALC_NCHOLES, which takes priority over the sectioning result.
        /// </summary>
        private ErrorMsg.ErrorType SectionPipeRun(List<CadObject> holebase, List<CadObject> pipebase, TreeViewItem piperun, bool firstHole, int numHoles)
        {
            double sectionLength = 0;
            _sumOfSections = 0;
            // Add detector equivalent length to beginning of run
            if (firstHole)
            {
                DetectorObject detector = _resultsDatabase.GetDetector();
                sectionLength += detector.GetEquivalentLength();

                // Adds extra pipe length of ancillaries
                foreach( var source in _objectsDatabase.CadObjectsDatabase.Where(s => s is AncillaryObject))
                {
                    if(source.Layer == piperun)
                    {
                        sectionLength += ((AncillaryObject)source).CalculationExtraPipe;
                    }
                }
            }
            ErrorMsg.ErrorType errorType = SectionPipeRun(holebase, pipebase, piperun, sectionLength, numHoles);

            if (firstHole)
            {
                // Check if all holes were detected
                foreach (CadObject source in _objectsDatabase.CadObjectsDatabase)
                {
                    if (source.Layer == piperun && source.IsSelected && (source is HoleObject))
                    {
                        return ErrorMsg.ErrorType.ERR_CALC_NCHOLES;
                    }
                }
            }
            return errorType;
        }
        /// <summary>
        /// Computes and stores all results for one run at the given index. Indices at or above
        /// DUMMY yield ERR_CALC_NOPIPES, and an empty run returns success with nothing stored. Any
        /// error from collecting pipes other than ERR_CALC_INTERNAL is handled for RETURN runs by
        /// counting fittings on whatever was collected and returning success. Other runs pass that
        /// error up. Otherwise holes are selected, numbering restarts and the run is sectioned,
        /// counted and stored together with its ancillaries.
        /// </summary>
        public ErrorMsg.ErrorType Explode(TreeViewItem piperun, int index)
        {
            if(index >= ((int)PipeTypes.DUMMY))
            {
                return ErrorMsg.ErrorType.ERR_CALC_NOPIPES;
            }

            _pipeDatabase = _resultsDatabase.GetPipeDatabase();
            _holeDatabase = _resultsDatabase.GetHoleDatabase();

            // Nothing to do for an empty run
            if (_objectsDatabase.GetObjectsInPipeRun(piperun).Count() == 0)
            {
                return ErrorMsg.ErrorType.ERR_NOERROR;
            }

            // The T-piece limit counts only the T-pieces created by this call.
            _Tcount = 0;

            // Old T-pieces are removed so that the walk below rebuilds the branches from the
            // current geometry.
            _objectsDatabase.DeleteTPiecesOnPiperun(piperun);           // Clear T-pieces
            
            ErrorMsg.ErrorType errortype = GetPipesInRun(piperun, index);
            if (errortype == ErrorMsg.ErrorType.ERR_CALC_INTERNAL)
            {
                return errortype;
            } else if (errortype != ErrorMsg.ErrorType.ERR_NOERROR) {
                if(index == ((int)PipeTypes.RETURN))
                {
                    Counts counts = new Counts();
                    if (CountBendsSocketsAndClips(_holeDatabase[index], _pipeDatabase[index], piperun, ref counts))
                    {
                        return ErrorMsg.ErrorType.ERR_CALC_UNSUPPORTEDANGLE;
                    }
                    _resultsDatabase.SetBends45(index, counts.bends45);
                    _resultsDatabase.SetBends90(index, counts.bends90);
                    _resultsDatabase.SetSockets(index, counts.sockets);
                    _resultsDatabase.SetClips(index, counts.clips);
                    return ErrorMsg.ErrorType.ERR_NOERROR;
                }
                return errortype;
            }

            SelectHolesOnRun(piperun);

            // Hole and pipe numbering restart for each run, so indices are only unique within one
            // index.
            _resultIndex = 0;
            _pipeIndex = 0;

            // Explode the pipeRun
            errortype = SectionPipeRun(_holeDatabase[index], _pipeDatabase[index], piperun, true, 0);
            if (errortype == ErrorMsg.ErrorType.ERR_NOERROR)
            {
                Counts counts = new Counts();
                if (CountBendsSocketsAndClips(_holeDatabase[index], _pipeDatabase[index], piperun, ref counts))
                {
                    return ErrorMsg.ErrorType.ERR_CALC_UNSUPPORTEDANGLE;
                }
                _resultsDatabase.SetBends45(index, counts.bends45);
                _resultsDatabase.SetBends90(index, counts.bends90);
                _resultsDatabase.SetSockets(index, counts.sockets);
                _resultsDatabase.SetClips(index, counts.clips);
                _resultsDatabase.SetPipeDatabase(_pipeDatabase[index], index);
                _resultsDatabase.SetHoleDatabase(_holeDatabase[index],  index);

                // Add ancillary
                foreach( var source in _objectsDatabase.GetObjectsInPipeRun(piperun).CadObjectsDatabase.Where(s => s is AncillaryObject))
                {
                    _resultsDatabase._ancillaryDatabase[index].Add((AncillaryObject)source);
                }  
            }
            return errortype;
        }
        /// <summary>
        /// Adds this list's fittings into counts and then recurses into the branches of every
        /// T-piece found in the hole list. Returns true, after highlighting the pipe involved, when
        /// an unsupported angle is met; otherwise returns false. Pipes at least one standard length
        /// long get ceil(length / clip distance) clips and ceil(length / standard length) - 1
        /// sockets. For example, length 12, standard length 5 and clip distance 1.5 give 8 clips
        /// and 2 sockets. Shorter pipes get 2 clips.
        /// </summary>
        public bool CountBendsSocketsAndClips(List<CadObject> holeDatabase, List<CadObject> pipeDatabase, TreeViewItem piperun, ref Counts counts, PipeObject parentPipe = null)
        {
            PipeObject lastPipe = null;
            foreach (CadObject cadObject in pipeDatabase)
            {
                if (cadObject is PipeObject && cadObject.Layer == piperun)
                {
                    PipeObject pipe = (PipeObject)cadObject;
                    double pipeLength = pipe.Length;
                    if (pipeLength >= PipeCAD.Misc.PipeTypeManager.pipeTypeManager.Length)
                    {
                        counts.clips += (int)Math.Ceiling(pipeLength / PipeCAD.Misc.PipeTypeManager.pipeTypeManager.ClipsDistance);
                        counts.sockets += (int)Math.Ceiling(pipeLength / PipeCAD.Misc.PipeTypeManager.pipeTypeManager.Length) - 1;
                    } else
                    {
                        counts.clips += 2;
                    }

                    if (lastPipe != null)
                    {
                        int angle = lastPipe.GetAngle(pipe);
                        if (angle == 90)
                        {
                            counts.bends90++;
                        }
                        else if (angle == 45)
                        {
                            counts.bends45++;
                        }
                        else if (angle == 135)
                        {
                            counts.bends45++;
                            counts.bends90++;
                        }
                        else if (angle == 0)
                        {
                            // Sockets must be between pipes but not if they are different
                            counts.sockets += 1;
                        } else
                        {
                            lastPipe.IsSelected = true;
                            System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                            {
                                PipeCAD.Drawings.PiperunManager.Singleton.SelectPipeRun((int)lastPipe.Layer.Tag, true);
                                PipeCAD.Drawings.Snapgrid.Singleton.CenterAxisToPosition(lastPipe.StartPosition);
                                lastPipe.IsSelected = true;
                            }));
                            lastPipe.IsSelected = true;
                            return true;
                        }
                    } else if (parentPipe != null)
                    {
                        int angle = parentPipe.GetAngle(pipe);
                        if (angle != 270 && angle != 180 && angle != 90 && angle != 0) {
                            if (angle == 45 || angle == 135)
                            {
                                counts.bends45++;
                            } else
                            {
                                pipe.IsSelected = true;
                                System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    PipeCAD.Drawings.PiperunManager.Singleton.SelectPipeRun((int)pipe.Layer.Tag, true);
                                    PipeCAD.Drawings.Snapgrid.Singleton.CenterAxisToPosition(pipe.StartPosition);
                                    pipe.IsSelected = true;
                                }));
                                pipe.IsSelected = true;
                                return true;
                            }
                        }
                    }

                    lastPipe = pipe;
                }
            }
            // T-pieces are searched in the hole list because SectionPipeRun moved them there from
            // the pipe list.
            foreach(CadObject cadObject in holeDatabase)
            {
                if(cadObject is TpieceObject && cadObject.Layer == piperun)
                {
                    TpieceObject pieceObject = (TpieceObject)cadObject;
                    if(CountBendsSocketsAndClips(pieceObject.HoleDatabase1, pieceObject.PipeDatabase1, piperun, ref counts, pieceObject.ParentPipe))
                    {
                        return true;
                    }
                    if (CountBendsSocketsAndClips(pieceObject.HoleDatabase2, pieceObject.PipeDatabase2, piperun, ref counts, pieceObject.ParentPipe))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
