/*
 * Models the airflow through a detector's sampling pipe network and searches for hole sizes that
 * balance it. Calculate first explodes the drawn runs into per-run hole lists in the results
 * database. CalcUsingHoleSizes then searches for the inlet speed at which the head reaching each
 * run's end matches the end-cap loss, passing speeds, losses and hole speeds down through holes
 * and T-piece branches. Per-run layout passes turn those into flow rates, transit times, balance
 * percentages and sensitivities, and the optional searches resize holes, re-solve and keep the
 * best-scoring snapshot. Air density, viscosity and pipe diameter are set at the start of every
 * solve and read by every loss formula, and pipe runs are passed as a bitmask in which bit i
 * selects pipe i.
 */
namespace PipeCAD.Core
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using PipeCAD.CadObjects;
    using PipeCAD.Drawings;
    using PipeCAD.Languages;
    using PipeCAD.Misc;
    using System.ComponentModel;

    /// <summary>
    /// Air sampling calculations
    /// </summary>
    public class Calculator
    {
        /// <summary>
        /// Type of calculation
        /// </summary>
        public enum OptionsType
        {
            /// <summary>
            /// Calculate skips the hole-size search for this value: the sizes already on the holes
            /// are used as drawn, and only the final per-run layout pass runs.
            /// </summary>
            USE_DEFINED_HOLES,
            /// <summary>
            /// Runs BestFlowBalance from the minimum size. If the best score it reaches is still
            /// negative, every hole is then set to the next uniform size and the search repeats.
            /// </summary>
            HOLE_SIZE_REDUCTION,
            /// <summary>
            /// Runs BestTransitTime, which sweeps uniform starting sizes and then enlarges the
            /// holes with the longest transit time. Candidates are scored with CalcBestTransit.
            /// </summary>
            MAX_TRANSIT_TIME,
            /// <summary>
            /// Calculate does not test for this value, so passing it behaves like USE_DEFINED_HOLES
            /// and only the final per-run pass runs.
            /// </summary>
            END_OF_TYPES
        }

        /// <summary>
        /// Hole size reduction
        /// </summary>
        private enum HoleSizeReduction
        {
            HOLESIZE_REDUCTION,
            NO_HOLESIZE_REDUCTION
        }
            
        /// <summary>
        /// Gravity
        /// </summary>
        private const double GRAVITY = 9.807;

        /// <summary>
        /// Zero temperature
        /// </summary>
        private const double ZERO_TEMP = 273;

        /// <summary>
        /// Zero viscosity
        /// </summary>
        private const double ZERO_VISCOSITY = 0.0000171;

        /// <summary>
        /// Air constant
        /// </summary>
        private const double R_AIR = 287;

        /// <summary>
        /// Hole constant
        /// </summary>
        private const double K_HOLE = 1.05;

        /// <summary>
        /// 45º Elbow constant
        /// </summary>
        private const double K_ELBOW45 = 0.6;

        /// <summary>
        /// Pipe input constant
        /// </summary>
        private const double K_INLET = 0.13;

        /// <summary>
        /// Capillary area constant
        /// </summary>
        private const double A_CAPILLARY = 0.25;

        /// <summary>
        /// Maximum number of iterations
        /// </summary>
        private const int MAX_ITERATIONS = 100;

        /// <summary>
        /// Set by CalcUsingHoleSizes from the ideal gas law ρ = P/(R·T). Every Reynolds number and
        /// every pressure-to-head conversion ΔP/(ρ·g) reads it, so loss helpers depend on a solve
        /// having started first.
        /// </summary>
        private double _airDensity;
        /// <summary>
        /// Set by CalcUsingHoleSizes from a 0.7 power law in absolute temperature. It is only read
        /// as the divisor of the Reynolds number.
        /// </summary>
        private double _airViscosity;
        /// <summary>
        /// Pipe bore in metres, from the pipe type's inside diameter converted to millimetres and
        /// divided by 1000. It is D in every Darcy–Weisbach term, and its square serves as the pipe
        /// area in speed and area ratios, where π cancels on both sides.
        /// </summary>
        private double _pipeInnerDiameter;
        /// <summary>
        /// Head that arrives at a branch's last object before the end-cap loss is applied. Together
        /// with _newEndcapLost it forms the residual that the inlet-speed search drives below
        /// 0.0001. The pair 1e20 and 0 marks a failed trial, which makes that residual huge.
        /// </summary>
        private double _endcapLost = 1.0;
        /// <summary>
        /// End-cap loss plus height at the last object for the current trial speed. IterateVZero
        /// lowers the speed when this exceeds _endcapLost and raises it otherwise.
        /// </summary>
        private double _newEndcapLost;
        /// <summary>
        /// Counts passes of the inlet-speed search. IterateVZero resets it to 0 whenever the search
        /// changes direction, so the MAX_ITERATIONS cap counts only the steps since the last
        /// halving.
        /// </summary>
        private int _iterations;
        /// <summary>
        /// Supplies the detector, the per-run hole and pipe lists and the result setters. Every
        /// calculation here reads and writes through it, and Calculate refuses to run when it is
        /// null.
        /// </summary>
        private ResultsObjectDatabase _resultsDatabase;
        private double[] _meanHoleFlow;
        /// <summary>
        /// Flattened hole sizes of the selected runs in the depth-first order of BackupHoleSizes,
        /// holding the best layout accepted so far. RecoverHoleSizes consumes it in the same order,
        /// so the hole trees must keep their shape between a backup and its recovery.
        /// </summary>
        private List<double> _bestFlowHoleSizes;
        /// <summary>
        /// Snapshot of the selected runs' sizes that BestTransitTime refreshes after each
        /// enlargement of the longest-transit holes.
        /// </summary>
        private List<double> _bestTransitHoleSizes;
        /// <summary>
        /// Optional worker. When it is set, each resize step first returns ERR_CALC_CANCELLED if
        /// cancellation is pending and otherwise reports the hole index and new size. When it is
        /// null the searches run without progress or cancellation.
        /// </summary>
        private BackgroundWorker _bw = null;

        /// <summary>
        /// Default constructor
        /// </summary>
        private Calculator()
        {

        }

        /// <summary>
        /// Calculator with results database
        /// </summary>
        /// <param name="resultsDatabase">Results database to store calculation values</param>
        public Calculator(ResultsObjectDatabase resultsDatabase, BackgroundWorker bw = null)
        {
            try
            {
                // The worker may be null, and every use of it below checks for that first.
                _bw = bw;
                _meanHoleFlow = new double[4];
                for (int i = 0; i < 4; i++)
                {
                    _meanHoleFlow[i] = 0;
                }

                // Stored without a check; Calculate returns ERR_CALC_INTERNAL when it is null.
                _resultsDatabase = resultsDatabase;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Explodes all-piperuns
        /// </summary>
        /// <param name="exploder">Exploder</param>
        /// <returns></returns>
        private ErrorMsg.ErrorType ExplodeAllPipeRuns(Exploder exploder, int piperuns)
        {
            // Holds the latest Exploder result, which is returned as soon as it is anything other
            // than ERR_NOERROR.
            ErrorMsg.ErrorType error;

            // The detector fixes how many pipe indices exist; each index is exploded only when its
            // bit is set in piperuns.
            DetectorObject detector = this._resultsDatabase.GetDetector();
            for (int i = 0; i < detector.GetNumberOfPipes(); ++i)
            {
                // Bit test: with piperuns = 0b0101, pipes 0 and 2 are exploded and pipes 1 and 3
                // are skipped.
                if ( (piperuns & (1 << i)) ==  (1 << i) )
                {
                    try
                    {
                         
                        // Each run is exploded from its node in the piperun tree view together
                        // with its index. The first error code returned stops the whole method, so
                        // later runs are not exploded.
                        error = exploder.Explode(PiperunManager.GetTreeViewFromPosition(detector, i), i);
                        if (error != ErrorMsg.ErrorType.ERR_NOERROR)
                        {
                            return error;
                        }
                    }
                    catch
                    {
                        // An exception from the first attempt triggers exactly one identical
                        // retry. An exception on the retry becomes ERR_CALC_INTERNAL, while a
                        // non-success code from the retry is returned as it is.
                        try
                        {
                              
                            error = exploder.Explode(PiperunManager.GetTreeViewFromPosition(detector, i), i);
                            if (error != ErrorMsg.ErrorType.ERR_NOERROR)
                            {
                                return error;
                            }
                        }
                        catch (System.Exception)
                        {
                            return ErrorMsg.ErrorType.ERR_CALC_INTERNAL;
                        }
                    }
                }
            }

            try
            {
               
                // The exhaust run P4_PIPERUN is exploded after the sampling runs whatever the mask
                // says. An exception here is ignored and the method still reports success, but a
                // returned error code is passed on.
                error = exploder.Explode(PiperunManager.GetTreeViewFromPosition(this._resultsDatabase.GetDetector(), (int)PipeRun.P4_PIPERUN), (int)PipeRun.P4_PIPERUN);
                if (error != ErrorMsg.ErrorType.ERR_NOERROR)
                {
                    return error;
                }
            }
            catch { }

            return ErrorMsg.ErrorType.ERR_NOERROR;
        }

        /// <summary>
        /// Set hole sizes
        /// </summary>
        /// <param name="holeDatabase">Hole database</param>
        /// <param name="size">Hole size</param>
        public void SetHoleSizes(List<CadObject> holeDatabase, double size)
        {
            try
            {
                // Recurses into both branches of every T-piece, so every hole anywhere below the
                // list ends up with the same size, and other object types are left untouched. An
                // exception stops the walk silently, leaving the holes visited before it already
                // resized.
                foreach (CadObject cadObject in holeDatabase)
                {
                    if (cadObject is TpieceObject)
                    {
                        // The T-piece test comes first, so a T-piece is never resized itself, only
                        // the holes in its two branch lists.
                        TpieceObject tpiece = (TpieceObject)cadObject;
                        this.SetHoleSizes(tpiece.HoleDatabase1, size);
                        this.SetHoleSizes(tpiece.HoleDatabase2, size);
                    }
                    else if (cadObject is HoleObject)
                    {
                        ((HoleObject)cadObject).HoleSize = size;
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Backup hole sizes
        /// </summary>
        /// <param name="holeList">Hole list</param>
        /// <returns>A list of backupped hole sizes</returns>
        private List<double> BackupHoleSizes(List<CadObject> holeList)
        {
            // Produces sizes in depth-first order: each T-piece contributes all of branch 1 and
            // then all of branch 2 at its own position in the list. Example: [h1, T(h2, h3 | h4),
            // h5] yields the sizes of h1, h2, h3, h4, h5.
            List<double> values = new List<double>();
            // On an exception the sizes collected so far are returned, so the snapshot may be
            // shorter than the number of holes.
            try
            {
                foreach (CadObject hole in holeList)
                {
                    if (hole is HoleObject)
                    {
                        // Only holes add entries; T-pieces add nothing for themselves, which keeps
                        // this walk index-aligned with RecoverHoleSizes.
                        values.Add(((HoleObject)hole).HoleSize);
                    }
                    else if (hole is TpieceObject)
                    {
                        values.AddRange(this.BackupHoleSizes(((TpieceObject)hole).HoleDatabase1));
                        values.AddRange(this.BackupHoleSizes(((TpieceObject)hole).HoleDatabase2));
                    }
                }
            }
            catch
            {

            }
            return values;
        }

        /// <summary>
        /// Recover saved hole sizes
        /// </summary>
        /// <param name="values">Saved ole sizes</param>
        /// <param name="holeList">Hole list</param>
        /// <param name="i">Iterator of the recovering process</param>
        private void RecoverHoleSizes(List<double> values, List<CadObject> holeList, ref int i)
        {
            // i is shared by reference across the recursion and across calls for several runs.
            // Callers start it at 0 once and pass the same variable for each selected run, in the
            // same ascending run order used for the backup. If values runs out, the index
            // exception is swallowed and the remaining holes keep their current sizes.
            try
            {
                foreach (CadObject hole in holeList)
                {
                    if (hole is HoleObject)
                    {
                        ((HoleObject)hole).HoleSize = values[i++];
                    }
                    else if (hole is TpieceObject)
                    {
                        this.RecoverHoleSizes(values, ((TpieceObject)hole).HoleDatabase1, ref i);
                        this.RecoverHoleSizes(values, ((TpieceObject)hole).HoleDatabase2, ref i);
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Calculate flow rate difference 
        /// </summary>
        /// <param name="cadList"></param>
        /// <param name="numHoles"></param>
        /// <returns></returns>
        private double CalcBestFlow(List<CadObject> cadList, ref int numHoles)
        {
            // Adds up FlowRate over every hole below the list and counts them in numHoles. The
            // piperuns overload divides the two to get the mean hole flow. Every object that is
            // not a T-piece is cast to HoleObject.
            double difference = 0;
            foreach (CadObject cadObject in cadList)
            {
                if (cadObject is TpieceObject)
                {
                    difference += this.CalcBestFlow(((TpieceObject)cadObject).HoleDatabase1, ref numHoles);
                    difference += this.CalcBestFlow(((TpieceObject)cadObject).HoleDatabase2, ref numHoles);
                }
                else 
                {
                    difference += ((HoleObject)cadObject).FlowRate;
                    // numHoles is incremented rather than set, so the caller's count covers all
                    // lists visited with the same variable.
                    ++numHoles;
                }
            }
            return difference;
        }

        /// <summary>
        /// Calculate flow rate difference 
        /// </summary>
        /// <param name="cadList"></param>
        /// <param name="meanFlowRate"></param>
        /// <returns></returns>
        private double CalcBestFlow(List<CadObject> cadList, double meanFlowRate)
        {
            // Sums the relative deviation |flow − mean| / mean of every hole below the list.
            // Example: holes with 2.0 and 3.0 and a mean of 2.5 give 0.2 + 0.2 = 0.4.
            double difference = 0;
            foreach (CadObject cadObject in cadList)
            {
                if (cadObject is TpieceObject)
                {
                    difference += this.CalcBestFlow(((TpieceObject)cadObject).HoleDatabase1, meanFlowRate);
                    difference += this.CalcBestFlow(((TpieceObject)cadObject).HoleDatabase2, meanFlowRate);
                }
                else 
                {
                    // A mean of zero makes each term NaN or infinite.
                    difference += Math.Abs((((HoleObject)cadObject).FlowRate - meanFlowRate) / meanFlowRate);
                }
            }
            return difference;
        }

        /// <summary>
        /// Score for the transit-time search, where higher is better. It returns the flow score
        /// while the slowest pipe is under MaxTransitTime, and otherwise the non-positive margin
        /// itself. Example: MaxTransitTime 120 and slowest pipe 130 returns −10.
        /// </summary>
        private double CalcBestTransit(int piperuns)
        {
            // The flow score already includes its own transit penalty for the selected runs, so a
            // layout within the limit keeps that score unchanged here.
            double difference = this.CalcBestFlow(piperuns);
            double transitTime = 0;

            for (int i = 0; i < this._resultsDatabase.GetDetector().GetNumberOfPipes(); i++)
            {
                // This maximum is taken over every pipe index of the detector, selected or not,
                // using the transit times currently stored for them.
                transitTime = Math.Max(transitTime, this._resultsDatabase.GetPipeTransitTime(i));
            }

            double transitDiference = CalcOptions.Singleton.MaxTransitTime - transitTime;

            if (transitDiference > 0)
            {
                return difference;
            }
            else
            {
                return transitDiference;
            }

        }

        /// <summary>
        /// Calculate flow rate difference for a piperun
        /// </summary>
        /// <param name="cadList"></param>
        /// <returns></returns>
        private double CalcBestFlow(int piperuns)
        {
            // cálculos do maior caudal e caudal médio

            double difference = 0;
            // Walks the selected runs twice: the first pass gets the mean hole flow and the second
            // the mean relative deviation from it. numholes counts every hole, including those
            // inside T-piece branches.
            int numholes = 0;
            for (int i = 0; i < this._resultsDatabase.GetDetector().GetNumberOfPipes(); i++)
            {
                if ((piperuns & (1 << i)) == (1 << i))
                {
                    foreach (CadObject cadObject in this._resultsDatabase.GetHoleDatabase(i))
                    {
                        if (cadObject is TpieceObject)
                        {
                            difference += this.CalcBestFlow(((TpieceObject)cadObject).HoleDatabase1, ref numholes);
                            difference += this.CalcBestFlow(((TpieceObject)cadObject).HoleDatabase2, ref numholes);
                        }
                        else
                         
                        {
                            difference += ((HoleObject)cadObject).FlowRate;
                            numholes++;
                        }
                    }
                }
            }
                 
            // The first pass reuses difference to hold the plain sum of flows before it is turned
            // into the mean.
            double meanFlowRate = difference / numholes;

            // A total hole flow above 400 or below zero scores −1e20, which any valid layout beats
            // in the searches' comparisons. 400 is also the highest detector flow SanityCheck
            // accepts.
            if (difference > 400 || difference < 0)
            {
                return -1e20;
            }

            // The accumulator is reset and now holds the sum of relative deviations from
            // meanFlowRate.
            difference = 0;

            // Normalized flow-rate

            for (int i = 0; i < this._resultsDatabase.GetDetector().GetNumberOfPipes(); i++)
            {
                if ((piperuns & (1 << i)) == (1 << i))
                {
                    foreach (CadObject cadObject in this._resultsDatabase.GetHoleDatabase(i))
                    {
                        if (cadObject is TpieceObject)
                        {
                            difference += this.CalcBestFlow(((TpieceObject)cadObject).HoleDatabase1, meanFlowRate);
                            difference += this.CalcBestFlow(((TpieceObject)cadObject).HoleDatabase2, meanFlowRate);
                        }
                        else 
                        {
                            difference += Math.Abs((((HoleObject)cadObject).FlowRate - meanFlowRate) / meanFlowRate);
                        }
                    }
                }
            }

            double transitTime = 0;

            for (int i = 0; i < this._resultsDatabase.GetDetector().GetNumberOfPipes(); i++)
            {
                // Only the selected runs count toward the transit penalty here.
                if ((piperuns & (1 << i)) == (1 << i))
                {
                    transitTime = Math.Max(transitTime, this._resultsDatabase.GetPipeTransitTime(i));
                }
            }

            double transitdifference = CalcOptions.Singleton.MaxTransitTime - transitTime;

            // 1 minus the mean relative deviation. Example: four holes whose deviations add up to
            // 0.4 give 1 − 0.1 = 0.9.
            double bestflow = 1.0 - difference / numholes;
            if (transitdifference > 0)
            {
                return bestflow;
            }
            else
            {
                // If the slowest selected run exceeds MaxTransitTime, the score is divided by 1 +
                // overshoot / MaxTransitTime. Example: maximum 120 s and slowest 150 s give a
                // difference of −30 and a divisor of 1.25, so 0.9 becomes 0.72.
                return bestflow / (1 - transitdifference / CalcOptions.Singleton.MaxTransitTime); 
            }
        }


        /// <summary>
        /// Calculate
        /// </summary>
        /// <returns>Error</returns>
        public ErrorMsg.ErrorType Calculate(Calculator.OptionsType how)
        {
            try
            {

                // A Calculator built without a results database cannot run, and the caller gets an
                // internal error instead of an exception.
                if (this._resultsDatabase == null)
                {
                    return ErrorMsg.ErrorType.ERR_CALC_INTERNAL;
                }

                ErrorMsg.ErrorType error = ErrorMsg.ErrorType.ERR_NOERROR;

                DetectorObject detector = this._resultsDatabase.GetDetector();
                if (detector == null)
                {
                    return ErrorMsg.ErrorType.ERR_CALC_UNDEFINEDDETECTOR;
                }

                int piperuns;
                // Explosion is repeated from a reset database with a new Exploder for as long as
                // it reports ERR_INTERNAL_UNASSIGNED. Results are marked invalid at the start of
                // each attempt, so they stay invalid unless the whole calculation succeeds.
                do
                {
                    this._resultsDatabase.SetResultsValid(false);
                    this._resultsDatabase.ResetObjectsLists();

                    PipecadObjectDatabase pipecadObject = Pipecad.Singleton.ObjectsDatabase;
                    Exploder exploder = new Exploder(this._resultsDatabase);
                    // The occupied-pipe mask is read again from the drawing on each attempt, and
                    // every later step uses this value.
                    piperuns = pipecadObject.GetOccupiedPipes(detector);

                    error = this.ExplodeAllPipeRuns(exploder, piperuns);
                }
                while (error == ErrorMsg.ErrorType.ERR_INTERNAL_UNASSIGNED);

                // Any other explosion error redraws all objects and returns that error unchanged.
                if (error != ErrorMsg.ErrorType.ERR_NOERROR)
                {
                    Pipecad.Singleton.RedrawAllObjects(false);
                    return error;
                }

                int numPieces = 0;
                // Counts the pieces in pipe lists 0 to 4. The exhaust pieces included in that
                // count are subtracted below.
                for (int i = 0; i < 5; i++)
                {
                    List<CadObject> pipeList = this._resultsDatabase.GetPipeDatabase(i);
                    numPieces += pipeList.Count;
                }

                if (numPieces == 0)
                {
                    // With nothing drawn, the detector is selected, and the dispatcher is asked to
                    // select its run and center the view on its start position. The method returns
                    // ERR_CALC_NOPIPES without waiting for that UI work.
                    detector.IsSelected = true;


                    Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        PiperunManager.Singleton.SelectPipeRun((int)detector.Layer.Tag, true);
                        Snapgrid.Singleton.CenterAxisToPosition(detector.StartPosition);
                        detector.IsSelected = true;
                    }), null);
                        
                    

                    detector.IsSelected = true;
                    return ErrorMsg.ErrorType.ERR_CALC_NOPIPES;
                }

                // Erase value of the exhaust pipe
                foreach (CadObject cadObject in this._resultsDatabase.GetPipeDatabase((int)PipeRun.P4_PIPERUN))
                {
                    // Exhaust pipes are taken off the count, so a drawing that holds only an
                    // exhaust also ends with ERR_CALC_NOPIPES.
                    if (cadObject is PipeObject)
                    {
                        numPieces--;
                    }
                }

                if (numPieces <= 0)
                {
                    return ErrorMsg.ErrorType.ERR_CALC_NOPIPES;
                }

                // Best flow 
                if (how == Calculator.OptionsType.HOLE_SIZE_REDUCTION ||
                    how == Calculator.OptionsType.MAX_TRANSIT_TIME)
                {
                    // The detector's Layer node holds one child item per pipe index; the code
                    // below reads its Items[i] as the tree node for run i.
                    TreeViewItem treeViewDetector = detector.Layer;
                    if (treeViewDetector == null)
                    {
                        return ErrorMsg.ErrorType.ERR_CALC_INTERNAL;
                    }

                    // Collects the top-level lists of all selected runs so that one SetHoleSizes
                    // call resizes every hole, including those inside T-piece branches.
                    List<CadObject> bestholeSizesAblesToMove = new List<CadObject>();

                    for (int i = 0; i < detector.GetNumberOfPipes(); ++i)
                    {
                        if ((piperuns & (1 << i)) == (1 << i))
                        {
                            bestholeSizesAblesToMove.AddRange(_resultsDatabase.GetHoleDatabase(i));
                        }
                    }

                    // Set the smallest hole size for all piperuns
                    this.SetHoleSizes(bestholeSizesAblesToMove, CalcOptions.Singleton.MinHoleSize);

                    // One layout pass per selected run at the minimum size stores flows, balances
                    // and transit times before any scoring. Each CalcLayout call also re-solves
                    // the whole network.
                    for (int i = 0; i < detector.GetNumberOfPipes(); ++i)
                    {
                        if ((piperuns & (1 << i)) == (1 << i))
                        {

                            TreeViewItem piperun = (TreeViewItem)treeViewDetector.Items[i];
                            this.CalcLayout(this._resultsDatabase.GetHoleDatabase(i), detector, i, piperuns, piperun);

                        }
                    }





                    // Re-solves at the current sizes. Its error decides whether an initial score
                    // is computed; if there is none, bestFlow stays 0 as the threshold to beat.
                    ErrorMsg.ErrorType calcError = this.CalcUsingHoleSizes(piperuns, detector);
                    double bestFlow = 0;

                    if (how == Calculator.OptionsType.HOLE_SIZE_REDUCTION)
                    {
                        // calculo do melhor caudal
                        if (calcError == ErrorMsg.ErrorType.ERR_NOERROR)
                        {
                            // Starting score for the search, from the layout just solved at the
                            // minimum size.
                            bestFlow = this.CalcBestFlow(piperuns);
                        }
                        // BestFlowBalance treats bestFlow as the score to beat and raises it in
                        // place whenever it accepts a better layout.
                        calcError = this.BestFlowBalance(piperuns, ref bestFlow);

                        // While the score stays negative, every hole is set to the next uniform
                        // size and the search runs again. Example: minimum 2, step 0.5 and maximum
                        // 4 try 2.5, 3.0, 3.5 and 4.0, stopping early once the score is
                        // non-negative.
                        for (double currentHoleSize = CalcOptions.Singleton.MinHoleSize +
                            CalcOptions.Singleton.HoleSizeChange;
                            bestFlow < 0 && currentHoleSize <= CalcOptions.Singleton.MaxHoleSize;
                            currentHoleSize += CalcOptions.Singleton.HoleSizeChange)
                        {
                            this.SetHoleSizes(bestholeSizesAblesToMove, currentHoleSize);
                            
                            // Re-solve at the new uniform size so that BestFlowBalance starts from
                            // consistent speeds and flows.
                            this.CalcUsingHoleSizes(piperuns, detector);
                            this.BestFlowBalance(piperuns, ref bestFlow);
                        }

                    }
                    else
                    {
                        // calculo do melhor tempo de transito
                        if (calcError == ErrorMsg.ErrorType.ERR_NOERROR)
                        {
                            // The starting transit score comes from the network as solved at the
                            // minimum size.
                            bestFlow = this.CalcBestTransit(piperuns);
                        }
                        calcError = this.BestTransitTime(piperuns, ref bestFlow);
                    }

                    // Only cancellation aborts here; any other search error falls through to the
                    // per-run pass with whatever sizes the search left.
                    if (calcError == ErrorMsg.ErrorType.ERR_CALC_CANCELLED)
                    {
                        return calcError;
                    }
                }

                // i runs up to the mask value, and only indices whose bit is set are processed.
                // Example: mask 5 (0b0101) visits i = 0 to 4 and processes runs 0 and 2.
                for (int i = 0; i < piperuns; ++i)
                {
                    if ((piperuns & (1 << i)) == (1 << i))
                    {
                        ErrorMsg.ErrorType warningError = ErrorMsg.ErrorType.ERR_NOERROR;

                        TreeViewItem treeViewDetector = detector.Layer;
                        if (treeViewDetector == null)
                        {
                            return ErrorMsg.ErrorType.ERR_CALC_INTERNAL;
                        }

                        TreeViewItem piperun;
                        try
                        {
                            // A selected index without a matching tree item ends the calculation
                            // with ERR_CALC_INTERNAL.
                            piperun = (TreeViewItem)treeViewDetector.Items[i];
                        }
                        catch
                        {
                            return ErrorMsg.ErrorType.ERR_CALC_INTERNAL;
                        }
                        // Calculate parameters for each hole in the pipe
                         
                        try
                        {
                            // CalcLayout re-solves the network and refreshes this run's stored
                            // flow, mean hole flow, balance and sensitivity. Aspirator flows are
                            // summed afterwards so that the detector flow matches this pass.
                            warningError = this.CalcLayout(this._resultsDatabase.GetHoleDatabase(i), detector, i, piperuns, piperun);
                            if (warningError != ErrorMsg.ErrorType.ERR_NOERROR)
                            {
                                return warningError;
                            }

                            // Detector and per-run flow totals must be stored before the
                            // sensitivity below, which reads the detector flow.
                            this.CalculateAspiratorFlowRates(detector, piperuns);
                        }
                        catch
                        {
                            warningError = ErrorMsg.ErrorType.ERR_CALC_INTERNAL;
                            return warningError;
                        }

                        if (warningError != ErrorMsg.ErrorType.ERR_NOERROR)
                        {
                            switch (warningError)
                            {
                                case ErrorMsg.ErrorType.ERR_NOERROR:
                                    break;
                                case ErrorMsg.ErrorType.ERR_CALC_NOCLOSER:
                                case ErrorMsg.ErrorType.ERR_CALC_NOFASTER:
                                    error = warningError;
                                    break;
                                default:
                                    return warningError;
                            }
                        }

                        // numberOfHoles counts only this run's holes with a non-zero size,
                        // including those in T-piece branches; with none of them the mean below is
                        // NaN.
                        List<CadObject> holeDatabase = this._resultsDatabase.GetHoleDatabase(i);
                        int numberOfHoles = 0;

                        // The mean per-hole flow is the run's total flow divided by its count of
                        // non-zero holes.
                        double flowRate = this.CalculateTotalFlowRate(holeDatabase, piperun, ref numberOfHoles) / numberOfHoles;

                        // Save mean flow rate for future balancing of holes
                        this._resultsDatabase.SetMeanHoleFlow(flowRate, i);

                        // The balance uses the mean just computed and the run flow already stored
                        // by CalculateAspiratorFlowRates.
                        this.CalculateHoleBalance(holeDatabase, piperun, flowRate, i);
                         

                        // Sensitivity reads the detector and run flows stored above, so it must
                        // follow CalculateAspiratorFlowRates.
                        this.CalcHoleSensitivity(holeDatabase, detector, piperun, i);

                         
                        // Calculate pipe balance
                        this.CalculatePipeBalance();

                    }
                }

                if (error != ErrorMsg.ErrorType.ERR_NOERROR)
                {
                    // The cursor is set to the arrow before the informational message is shown.
                    Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
                    ErrorMsg.ShowInfo(error);
                }

                // Results are marked valid only when every sanity limit passes; any failure is
                // reported as ERR_CALC_RESULTS instead of the specific check's code.
                if (SanityCheck() != ErrorMsg.ErrorType.ERR_NOERROR)
                {
                    return ErrorMsg.ErrorType.ERR_CALC_RESULTS;
                }

                this._resultsDatabase.SetResultsValid(true);
            }
            catch (Exception)
            {
                // Any exception maps to ERR_CALC_INTERNAL and leaves the results flagged invalid,
                // because SetResultsValid(true) is only reached at the end.
                return ErrorMsg.ErrorType.ERR_CALC_INTERNAL;
                 
            }

            return ErrorMsg.ErrorType.ERR_NOERROR;
        }

        /// <summary>
        /// Calculate friction loses for a straight pipe
        /// </summary>
        /// <param name="length">in metres</param>
        /// <param name="v_zero">in mts/s</param>
        /// <returns>Friction loses in metres</returns>
        private double CalculateFrictionLoses(double length, double v_zero)
        {
            // Darcy–Weisbach head loss h = f·(L/D)·v²/(2g), where 19.614 is 2 × GRAVITY. Example:
            // v = 2 m/s, f = 0.03, L = 1 m and D = 0.02 m give 0.2039 × 0.03 × 50 ≈ 0.306 m.
            double reynolds = this.CalculateReynolds(v_zero);
            double friction = this.CalculateFriction(reynolds);

            return (v_zero * v_zero / 19.614) * friction * length / this._pipeInnerDiameter;
        }

        /// <summary>
        /// Calculate friction loses for T pieces
        /// </summary>
        /// <param name="tPiece"></param>
        /// <param name="v_zero"></param>
        /// <returns></returns>
        private double CalculateFrictionLoses(TpieceObject tPiece, double v_zero)
        {
            // Same Darcy–Weisbach form for the section leading to a T-piece.
            double reynolds = this.CalculateReynolds(v_zero);
            double friction = this.CalculateFriction(reynolds);

            // The T-piece section length passes through Convert2Meters and then the same division
            // by 10000 used for hole sections.
            double length = (
                Translator.Singleton.Convert2Meters(tPiece.SectionLength, 3) / 10000);

            return (v_zero * v_zero / 19.614) * friction * length / this._pipeInnerDiameter;
        }

        /// <summary>
        /// Friction over the whole exhaust run at the inlet speed. The lengths of all its entries
        /// are summed, each entry being cast to PipeObject, so the exhaust is treated as one
        /// straight pipe.
        /// </summary>
        private double CalcExhaustLost(double v_zero)
        {
            double reynolds = this.CalculateReynolds(v_zero);
            double friction = this.CalculateFriction(reynolds);

            double total_length = 0;

            List<CadObject> excahustDatabase = _resultsDatabase.GetPipeDatabase((int)PipeRun.P4_PIPERUN);
            for (int i = 0; i < excahustDatabase.Count; i++)
            {
                total_length += Translator.Singleton.Convert2Meters(((PipeObject)excahustDatabase[i]).Length, 3);
            }

            return (v_zero * v_zero / 19.614) * friction * total_length / this._pipeInnerDiameter;
        }
        

        /// <summary>
        /// Calculate friction loses for a hole section
        /// </summary>
        /// <param name="hole">Hole object</param>
        /// <param name="v_zero">in mts/s</param>
        /// <returns>Friction loses in metres</returns>
        private double CalculateFrictionLoses(HoleObject hole, double v_zero)
        {
            // Reynolds number and friction factor come from the trial speed in this section and
            // the shared pipe diameter.
            double reynolds = this.CalculateReynolds(v_zero);
            double friction = this.CalculateFriction(reynolds);

            double length = hole.SectionLength / 10000;

            double afl = (v_zero * v_zero / 19.614) * friction * length / this._pipeInnerDiameter;

            // Below Reynolds 2000 the laminar factor 64/Re replaces the rough-pipe factor.
            // Example: Re = 1000 gives f = 0.064.
            if (reynolds < 2000)
            {
                afl = (v_zero * v_zero / 19.614) * (64 / reynolds) * length / this._pipeInnerDiameter;
            }

            // Each 90° elbow adds the fitted elbow loss and each 45° elbow adds 0.6 velocity
            // heads; the hole's Elbow90 and Elbow45 counts act as multipliers.
            double elbowLost = this.CalculateElbowLost(v_zero);
            double elbow45Lost = this.CalculateElbow45Lost(v_zero);

            elbowLost *= hole.Elbow90;
            elbow45Lost *= hole.Elbow45;

            afl += elbowLost;
            afl += elbow45Lost;

            // At zero speed, 64/Re is infinite and multiplying it by a zero velocity head gives
            // NaN. Such a result, or any speed under 0.01, returns a fixed 1000.
            if ((double.IsNaN(afl)) || (v_zero < 0.01))
            {
                return 1000;
            }

            return afl;
        }

        private double CalculateCapillaryLoses(CapillaryObject capillary, double vCapillary)
        {
            // Reynolds number and friction factor come from the shared helpers at the tube speed,
            // and those helpers use _pipeInnerDiameter.
            double reynolds = this.CalculateReynolds(vCapillary);
            double friction = this.CalculateFriction(reynolds);
            double length = Translator.Singleton.Convert2Meters(capillary.Length, 3);

            // Darcy–Weisbach over the capillary tube, with its own length in metres and its
            // diameter converted from millimetres to metres.
            return (vCapillary * vCapillary / 19.614) * friction * length /
                (Translator.Singleton.Convert2Millimeters(capillary.Diameter, 3) / 1000);
        }

        /// <summary>
        /// Calculates the 45º elbow loses
        /// </summary>
        /// <param name="speed"></param>
        /// <returns></returns>
        private double CalculateElbow45Lost(double speed)
        {
            // Fixed-coefficient loss of K = 0.6 velocity heads. Example: v = 2 m/s gives 0.2039 ×
            // 0.6 ≈ 0.122 m.
            return (speed * speed / 19.614) * Calculator.K_ELBOW45;
        }

        /// <summary>
        /// Calculate elbow loses
        /// </summary>
        /// <param name="speed">in mts/s</param>
        /// <returns>Loses</returns>
        private double CalculateElbowLost(double speed)
        {
            // A power-law fit in speed instead of a fixed K. Example: v = 2 m/s gives 2^1.355 ≈
            // 2.558, and 0.0757 × 2.558 ≈ 0.194.
            return 0.07572142347302947 * Math.Pow(speed, 1.355);
        }

        /// <summary>
        /// Calculate air speed entering the pipe
        /// </summary>
        /// <param name="h01">in metres</param>
        /// <param name="deltaP">in mmbar</param>
        /// <param name="firstHole"></param>
        /// <param name="v_zero"></param>
        /// <returns>air speed in metres</returns>
        private double CalculateNewVZero(double h01, double deltaP, CadObject firstHole, double v_zero)
        {
            double reynolds = this.CalculateReynolds(v_zero);
            
            double friction = this.CalculateFriction(reynolds);
            double length = 0;
            
            if(firstHole is HoleObject)
            {
                length = Translator.Singleton.Convert2Meters(((HoleObject)firstHole).SectionLength, 3) / 10000;
            }
            else if(firstHole is TpieceObject)
            {
                length = Translator.Singleton.Convert2Meters(((TpieceObject)firstHole).SectionLength, 3) / 10000;
            }

            double denominator = 19.614 / (K_HOLE + friction * length / this._pipeInnerDiameter);
            double correctDelta = deltaP / (this._airDensity * GRAVITY) - h01;
            double result = Math.Pow(Math.Max(0, denominator * (correctDelta)), 0.5);

            return result;
        }

        /// <summary>
        /// Calculate air speed entering the pipe
        /// </summary>
        /// <param name="h01">in metres</param>
        /// <param name="deltaP">in mmbar</param>
        /// <param name="length">in metres</param>
        /// <param name="v_zero"></param>
        /// <returns>air speed in metres</returns>
        private double CalculateNewVZero(double h01, double deltaP, double length, double v_zero)
        {
            double reynolds = this.CalculateReynolds(v_zero);
            double friction = this.CalculateFriction(reynolds);

            double result1 = 19.614 / (1.06 + friction * length / _pipeInnerDiameter);
            double result2 = deltaP / (_airDensity * GRAVITY) - h01;
            double result = Math.Pow( Math.Max(0, result1 * result2), 0.5);

            return result;
        }

        private double CalculateEndcapLost(HoleObject endcap, double speed, double height)
        {
            // Areas here are squared diameters converted from millimetres to metres, so π cancels
            // in every ratio.
            double holeSectionArea = Translator.Singleton.Convert2Millimeters(endcap.HoleSize , 3 ) /1000 * ( Translator.Singleton.Convert2Millimeters(endcap.HoleSize , 3 ) /1000);
            double pipeSectionArea = this._pipeInnerDiameter * this._pipeInnerDiameter;

            // Capillary end: velocity head × [(Ap/Ah)²·((1 − Ah/Ac)² + K_INLET) + (Ap/Ac)²·(1 −
            // Ac/Ap)²]. Friction in the tube and the height term are then added.
            if (endcap is CapillaryObject)
            {
                CapillaryObject capillary = (CapillaryObject)endcap;
                double capillarySectionArea = Translator.Singleton.Convert2Millimeters(capillary.Diameter , 3) / 1000 * (Translator.Singleton.Convert2Millimeters(capillary.Diameter , 3) / 1000);

                double factor1 = Math.Pow(pipeSectionArea / holeSectionArea, 2);
                double factor2 = Math.Pow(1 - holeSectionArea / capillarySectionArea, 2) + K_INLET;
                double factor3 = Math.Pow(pipeSectionArea / capillarySectionArea, 2);
                double factor4 = Math.Pow(1 - capillarySectionArea / pipeSectionArea, 2);

                // The second term of the bracket is the change from pipe area to capillary area;
                // it vanishes when the two areas are equal.
                double result = (speed * speed / 19.614) * (factor1 * factor2 + factor3 * factor4);

                // Calculate capillary next speed
                capillary.TubeSpeed = speed * pipeSectionArea / capillarySectionArea; // Next speed in mm/s
                
                // The tube speed follows from continuity, pipe speed × Ap/Ac, and is stored on the
                // capillary before its friction is computed at that speed.
                return result + this.CalculateCapillaryLoses(capillary, capillary.TubeSpeed) + height;
            }

            // Plain end cap: (Ap/Ah)² × ((1 − Ah/Ap)² + K_INLET) velocity heads. Example: a 25 mm
            // pipe with a 5 mm hole gives 625 × 1.0516, about 33.5 m at 1 m/s, before the height
            // is added.
            double factor5 = Math.Pow(1 - holeSectionArea / pipeSectionArea, 2) + K_INLET;

            // is no endcapObject then it is a diabolo
            if (!(endcap is EndcapObject))
            {
                // Any hole that is neither a capillary nor an EndcapObject uses a factor of 1,
                // leaving velocity head × (Ap/Ah)².
                factor5 = 1.0;
            }

            double result2 = (speed * speed / 19.614) * Math.Pow(pipeSectionArea / holeSectionArea, 2) * factor5;

            return result2 + height;
        }

        private double CalculateTpieceLost(double currentSpeed, double segmentSpeed)
        {
            // Branch-entry loss as a quadratic in the branch speed and the parent segment speed.
            // Example: branch 2 and parent 4 give 12 − 24 + 32 = 20, and 20 × 0.05098 ≈ 1.02.
            return (0.050983991026817575 *
                (3 * currentSpeed * currentSpeed - 3 * segmentSpeed * currentSpeed + 2 * segmentSpeed * segmentSpeed));
        }

        /// <summary>
        /// Calculate delta h for any piece of pipe
        /// </summary>
        /// <param name="deltaP">in mmbar</param>
        /// <param name="speed">in mts/s</param>
        /// <param name="frictionLoses">in metres</param>
        /// <param name="exhaustLost">in metres</param>
        /// <param name="height">in metres</param>
        /// <returns>deltaH</returns>
        private double CalculateHoleLost(double deltaP, double speed, double frictionLoses, double exhaustLost, double height)
        {
            // Turns detector pressure into head ΔP/(ρ·g), subtracts friction and exhaust losses
            // and adds height; speed is not used. Example: ΔP = 100 and ρ = 1.2 give 8.50 before
            // the subtractions.
            return deltaP /(this._airDensity * GRAVITY) - frictionLoses - exhaustLost + height;
        }

        /// <summary>
        /// Calculate delta h for any piece of pipe
        /// </summary>
        /// <param name="previousLost">in metres</param>
        /// <param name="frictionLoses">in metres</param>
        /// <param name="height">in metres</param>
        /// <returns>deltaH</returns>
        private double CalculateHoleLost(double previousLost, double frictionLoses, double height)
        {
            // Head at the next object = head at the previous one − this section's friction +
            // height, which chains the head along a run.
            return previousLost - frictionLoses + height;
        }

        /// <summary>
        /// Calculate air speed entering the hole
        /// </summary>
        /// <param name="holeLost">in metres</param>
        /// <returns>air speed in mts/s</returns>
        private double CalculateHoleSpeed(double holeLost)
        {
            // Orifice speed v = √(2g·h / K_HOLE). Example: h = 1.05 m gives √19.614 ≈ 4.43 m/s.
            double result = 2 * GRAVITY * holeLost / K_HOLE;

            // Non-positive heads clamp the radicand to 0.0001, so the speed never falls below 0.01
            // m/s, the stall threshold checked elsewhere.
            return Math.Pow(Math.Max(0.0001, result), 0.5);
        }

        private double CalculateCapillarySpeed(CapillaryObject capillary)
        {
            double holeSectionArea = Translator.Singleton.Convert2Millimeters(capillary.HoleSize , 3 ) /1000 * ( Translator.Singleton.Convert2Millimeters(capillary.HoleSize , 3 ) /1000);
            double pipeSectionArea = this._pipeInnerDiameter * this._pipeInnerDiameter;
            double capillarySectionArea = Translator.Singleton.Convert2Millimeters(capillary.Diameter , 3)/1000 * (Translator.Singleton.Convert2Millimeters(capillary.Diameter , 3 )/1000);

            double factor1 = Math.Pow(pipeSectionArea / holeSectionArea, 2);
            double factor2 = Math.Pow(1 - holeSectionArea / capillarySectionArea, 2) + K_INLET;
            double factor3 = Math.Pow(pipeSectionArea / capillarySectionArea, 2);
            double factor4 = Math.Pow(1 - capillarySectionArea / pipeSectionArea, 2);

            double factor5 = factor1 * factor2 + factor3 * factor4;

            double delta = capillary.HoleLost * 2 * GRAVITY/ (factor5 * Math.Pow(holeSectionArea / pipeSectionArea, 2) + A_CAPILLARY);

            double result = Math.Pow(Math.Max( 0.0001, delta), 0.5) *
                Translator.Singleton.Convert2Millimeters(capillary.Diameter , 3) * 0.11;
            capillary.TubeSpeed = result * holeSectionArea / capillarySectionArea ; // speed in mm/s
            return result;
        }

        /// <summary>
        /// Calculate air speed entering the new segment
        /// </summary>
        /// <param name="currentSpeed">in mts/s</param>
        /// <param name="hole">hole object</param>
        /// <returns>air speed in mts/s</returns>
        private double CalculateNewSegmentSpeed(double currentSpeed, HoleObject hole)
        {
            // Continuity at a hole: downstream flow = upstream flow − hole flow, using squared
            // diameters on both sides. Example: D = 20 mm at 3 m/s and a 4 mm hole at 10 m/s give
            // (0.0012 − 0.00016) / 0.0004 = 2.6 m/s.
            double currentSpeedFlow = currentSpeed * this._pipeInnerDiameter * this._pipeInnerDiameter;
            double holeSpeedFlow = hole.HoleSpeed * (Translator.Singleton.Convert2Millimeters( hole.HoleSize , 3 ) / 1000) * ( Translator.Singleton.Convert2Millimeters(hole.HoleSize , 3 )  /1000);

            double result = (currentSpeedFlow - holeSpeedFlow) / (this._pipeInnerDiameter * this._pipeInnerDiameter);

            // The floor keeps downstream speeds positive for the Reynolds numbers and for the
            // transit-time divisions by SegmentSpeed.
            result = Math.Max(0.0001, result);

            return result; // in mts/s
        }

        /// <summary>
        /// Calculate friction value
        /// </summary>
        /// <param name="reynolds"></param>
        /// <returns>adim friction value</returns>
        private double CalculateFriction(double reynolds)
        {
            // Haaland's explicit friction factor, f = (−1.8·log10((ε/(3.7D))^1.11 + 6.9/Re))^−2,
            // with the roughness ε taken from the pipe type.
            double factor1 = Math.Pow(PipeTypeManager.pipeTypeManager.PipeRugosity / (this._pipeInnerDiameter * 3.7), 1.11);
            double factor2 = 6.9 / reynolds;

            double factor3 = Math.Log10(factor1 + factor2);

            // Example for a smooth pipe at Re = 10000: log10(0.00069) = −3.161, times −1.8 gives
            // 5.69, and f = 1/5.69² ≈ 0.031.
            return Math.Pow(-1.8 * factor3, -2);
        }

        /// <summary>
        /// Calculate reynolds number
        /// </summary>
        /// <param name="v_zero">in mts/s</param>
        /// <returns>adim reynolds number</returns>
        private double CalculateReynolds(double v_zero)
        {
            // Re = ρ·v·D/μ. Example: ρ = 1.2, v = 2 m/s, D = 0.02 m and μ = 1.8e-5 give about
            // 2667.
            return _airDensity * v_zero * _pipeInnerDiameter / _airViscosity;
        }

        /// <summary>
        /// Calculate delta h for a list of holes
        /// </summary>
        /// <param name="holeDatabase"></param>
        /// <param name="currentSpeed">in mts/s</param>
        /// <returns></returns>
        private double CalculateDeltaH(List<CadObject> holeDatabase, double currentSpeed, double previousLost, double tPieceSegmentSpeed, Coordinate yCoord)
        {
            // Walks one branch list downstream. currentSpeed is the speed entering the branch and
            // previousLost the head available at its start. Speeds, losses and hole speeds are
            // written onto each object, nested T-pieces are split through EquilibrateDeltaH, and
            // the branch's total loss is returned for comparison with its sibling.
            HoleObject previousHole = null;

            int numberOfHoles = 0;
            numberOfHoles = holeDatabase.Count();

            // An index loop is needed because the last position in the list is treated as the end
            // of the branch.
            for (int i = 0; i < numberOfHoles; i++)
            {
                CadObject cadObject = holeDatabase[i];

                if (cadObject is HoleObject)
                {
                    HoleObject hole = (HoleObject)cadObject;

                    // SegmentSpeed records the speed in the section leading to this object;
                    // transit times are later computed from it.
                    hole.SegmentSpeed = currentSpeed;

                    hole.FrictionLost = this.CalculateFrictionLoses(hole, currentSpeed);

                    // Only the first object of a branch pays the T-piece entry loss, computed
                    // against the parent segment speed in tPieceSegmentSpeed.
                    if (previousHole == null)      // If it's the first hole
                    {
                        hole.FrictionLost += this.CalculateTpieceLost(currentSpeed, tPieceSegmentSpeed);
                    }

                    // Is the hole the endcap
                    if (((cadObject is HoleObject) && (i == numberOfHoles - 1)))
                    {
                        // The last hole closes the branch. Its head after friction goes into
                        // _endcapLost, its HoleLost is replaced by the end-cap loss and that value
                        // is copied to _newEndcapLost. Each branch visited overwrites both fields,
                        // so the last branch evaluated sets the residual.
                        double height;

                        if (previousHole == null)
                        {
                            // Height for the first object is measured from yCoord. With true,
                            // CalcHeight measures from the end of the exhaust's last pipe whenever
                            // an exhaust exists.
                            height = this.CalcHeight(yCoord, hole.StartPosition, true);

                            hole.HoleLost = this.CalculateHoleLost(previousLost, hole.FrictionLost, height);
                        }
                        else
                        {
                            height = this.CalcHeight(previousHole.StartPosition, hole.StartPosition, false);

                            hole.HoleLost = this.CalculateHoleLost(previousHole.HoleLost, hole.FrictionLost, height);
                        }

                        // endcaps heigth
                        height = Translator.Singleton.Convert2Meters(height, 3);

                        this._endcapLost = hole.HoleLost;

                        hole.HoleLost = this.CalculateEndcapLost(hole, currentSpeed, height);

                        _newEndcapLost = hole.HoleLost;

                        // A stalled end, a negative head or a NaN head marks the trial as failed
                        // with the pair 1e20 and 0, keeping the inlet-speed search from converging
                        // on it.
                        if (currentSpeed <= 0.01 || this._endcapLost < 0 || double.IsNaN(this._endcapLost))
                        {
                            this._endcapLost = 1e20;
                            this._newEndcapLost = 0;
                        }
                    }
                    else
                    {   
                        if (previousHole == null)
                        {
                            double height = this.CalcHeight(yCoord, hole.StartPosition, true);

                            hole.HoleLost = this.CalculateHoleLost(previousLost, hole.FrictionLost, height);
                        }
                        else
                        {
                            double height = this.CalcHeight(previousHole.StartPosition, hole.StartPosition, false);

                            hole.HoleLost = this.CalculateHoleLost(previousHole.HoleLost, hole.FrictionLost, height);
                        }
                    }

                    // Every hole's inlet speed comes from the head at that hole; the last hole's
                    // speed is replaced just below.
                    hole.HoleSpeed = this.CalculateHoleSpeed(hole.HoleLost);

                    if (cadObject is CapillaryObject)
                    {
                        CapillaryObject capillary = (CapillaryObject)cadObject;
                        double ahole = Translator.Singleton.Convert2Millimeters(capillary.HoleSize , 3) / 1000 * 
                            (Translator.Singleton.Convert2Millimeters(capillary.HoleSize , 3) / 1000);
                        double acap = Translator.Singleton.Convert2Millimeters(capillary.Diameter , 3) / 1000 * 
                            (Translator.Singleton.Convert2Millimeters(capillary.Diameter , 3 ) / 1000);
                        // The capillary tube speed follows from continuity, hole speed × hole area
                        // / tube area.
                        capillary.TubeSpeed = capillary.HoleSpeed * ahole / acap;
                    }

                    if (i < numberOfHoles - 1)  // Because the last section has no length
                    {
                        // Flow drawn by this hole is taken out of the speed used for the next
                        // section.
                        currentSpeed = this.CalculateNewSegmentSpeed(currentSpeed, hole);
                    }
                    else
                    {
                        // The last hole's speed is recomputed from the head that arrived before
                        // the end-cap loss.
                        hole.HoleSpeed = this.CalculateHoleSpeed(this._endcapLost);
                    }

                    // Only holes update previousHole. A hole after a T-piece therefore takes its
                    // head and height from the hole before that T-piece, or from the branch start.
                    previousHole = hole;
                }
                else if (cadObject is TpieceObject)
                {
                    TpieceObject tpieceObject = (TpieceObject)cadObject;

                    tpieceObject.SegmentSpeed = currentSpeed;

                    tpieceObject.FrictionLost = this.CalculateFrictionLoses(tpieceObject, currentSpeed);

                    if (previousHole == null)    //If tPiece is the first piece
                    {
                        double height = this.CalcHeight(yCoord, tpieceObject.StartPosition, true);

                        tpieceObject.TpieceLost = this.CalculateHoleLost(previousLost, tpieceObject.FrictionLost, height);
                    }
                    else
                    {
                        double height = this.CalcHeight(previousHole.StartPosition, tpieceObject.StartPosition, false);

                        tpieceObject.TpieceLost = this.CalculateHoleLost(previousHole.HoleLost, tpieceObject.FrictionLost, height);
                    }

                    // Both branches start at half the incoming speed. EquilibrateDeltaH resets
                    // them to the same split, moves speed between them and writes the final split
                    // back through V1 and V2.
                    tpieceObject.V1 = currentSpeed / 2;
                    tpieceObject.V2 = currentSpeed / 2;
                    // DeltaH1 receives branch 1's balanced loss. currentSpeed is not reduced after
                    // a T-piece, so a later object in this list sees the speed from before it.
                    tpieceObject.DeltaH1 = this.EquilibrateDeltaH(tpieceObject.HoleDatabase1,
                        tpieceObject.HoleDatabase2,
                        currentSpeed,
                        ref tpieceObject.V1,
                        ref tpieceObject.V2,
                        tpieceObject.TpieceLost,
                        tpieceObject.StartPosition);
                }
            }

            // Sum of the friction loses and secondary loses of both sections, first hole and last hole 
            double result = CalcH01(holeDatabase);
            // Any total above 1000 returns −1e20. A stalled section, whose friction is set to
            // 1000, pushes the total there once any other positive loss is added.
            if (result > 1000)
            {
                return -1e20;
            }
            return result;
        }


        /// <summary>
        /// Collects the hole or holes with the extreme FlowRate among objects on the given layer.
        /// With biggest set it wants the largest flow, otherwise the smallest; in both modes a
        /// replacement or tie must still be able to shrink one step. Ties within 0.00001 are kept
        /// so they can be resized together.
        /// </summary>
        public List<HoleObject> GetSmallestFlow(List<CadObject> holeDatabase, TreeViewItem piperun, bool biggest)
        {
            // cálculos do maior caudal e caudal médio

            List<HoleObject> smallestHoles = new List<HoleObject>();

            foreach (CadObject cadObject in holeDatabase)
            {
                // T-piece branches are searched through SmallestHole, which applies no layer test
                // and keeps no ties.
                if (cadObject.Layer == piperun && cadObject is TpieceObject)
                {
                    TpieceObject tpieceObject = (TpieceObject)cadObject;
                    SmallestHole(tpieceObject.HoleDatabase1, ref smallestHoles, biggest);
                    SmallestHole(tpieceObject.HoleDatabase2, ref smallestHoles, biggest);

                }
                if ((cadObject is HoleObject) && (cadObject.Layer == piperun))
                {
                    HoleObject holeObject = (HoleObject)cadObject;

                    if (biggest)
                    {
                        // The first hole seen is added unconditionally, so it can be returned even
                        // when it cannot be resized.
                        if (smallestHoles.Count() == 0)
                        {
                            smallestHoles.Add(holeObject);
                        }
                        else if (holeObject.FlowRate > smallestHoles[0].FlowRate && holeObject.HoleSize - CalcOptions.Singleton.HoleSizeChange>= CalcOptions.Singleton.MinHoleSize)
                        {
                            smallestHoles.Clear();
                            smallestHoles.Add(holeObject);
                        }
                        else if (Math.Abs(holeObject.FlowRate - smallestHoles[0].FlowRate) < 0.00001 && holeObject.HoleSize - CalcOptions.Singleton.HoleSizeChange >= CalcOptions.Singleton.MinHoleSize)
                        {
                            smallestHoles.Add(holeObject);
                        }
                    }
                    else
                    {
                        if (smallestHoles.Count() == 0)
                        {
                            smallestHoles.Add(holeObject);
                        }
                        else if (holeObject.FlowRate < smallestHoles[0].FlowRate && holeObject.HoleSize - CalcOptions.Singleton.HoleSizeChange >= CalcOptions.Singleton.MinHoleSize)
                        {
                            smallestHoles.Clear();
                            smallestHoles.Add(holeObject);
                        }
                        else if (Math.Abs(holeObject.FlowRate - smallestHoles[0].FlowRate) < 0.00001 && holeObject.HoleSize - CalcOptions.Singleton.HoleSizeChange >= CalcOptions.Singleton.MinHoleSize)
                        {
                            smallestHoles.Add(holeObject);
                        }

                    }


                }
            }

            return smallestHoles;
        }

        /// <summary>
        /// Scans every pipe index of the detector whatever the mask says. With biggest set,
        /// candidates can shrink one step without passing MinHoleSize; otherwise they need a
        /// positive HoleLost and can grow one step without passing MaxHoleSize. Ties within 0.00001
        /// are all returned.
        /// </summary>
        public List<HoleObject> GetSmallestFlow(int piperuns, bool biggest)
        {
            // cálculos do maior caudal e caudal médio

            List<HoleObject> smallestHoles = new List<HoleObject>();

            for (int i = 0; i < this._resultsDatabase.GetDetector().GetNumberOfPipes(); i++)
            {
                foreach (CadObject cadObject in _resultsDatabase.GetHoleDatabase(i))
                {
                    if (cadObject is TpieceObject)
                    {
                        TpieceObject tpieceObject = (TpieceObject)cadObject;
                        SmallestHole(tpieceObject.HoleDatabase1, ref smallestHoles, biggest);
                        SmallestHole(tpieceObject.HoleDatabase2, ref smallestHoles, biggest);

                    }
                    if (cadObject is HoleObject)
                    {

                        HoleObject holeObject = (HoleObject)cadObject;

                        if (biggest)
                        {
                            // The first hole found is kept unconditionally. Callers compute the
                            // new size from element 0 and stop their loop once it falls outside
                            // the limits; with no holes at all, indexing the empty result throws
                            // and the caller's catch returns ERR_CALC_INTERNAL.
                            if (smallestHoles.Count() == 0)
                            {
                                smallestHoles.Add(holeObject);
                            }
                            else if (holeObject.FlowRate > smallestHoles[0].FlowRate &&
                                holeObject.HoleSize - CalcOptions.Singleton.HoleSizeChange >= CalcOptions.Singleton.MinHoleSize)
                            {
                                smallestHoles.Clear();
                                smallestHoles.Add(holeObject);
                            }
                            else if (Math.Abs(holeObject.FlowRate - smallestHoles[0].FlowRate) < 0.00001 &&
                                holeObject.HoleSize - CalcOptions.Singleton.HoleSizeChange >= CalcOptions.Singleton.MinHoleSize)
                            {
                                smallestHoles.Add(holeObject);
                            }
                        }
                        else
                        {
                            if (smallestHoles.Count() == 0)
                            {
                                smallestHoles.Add(holeObject);
                            }
                            else if (holeObject.FlowRate < smallestHoles[0].FlowRate && holeObject.HoleLost>0 &&
                                holeObject.HoleSize + CalcOptions.Singleton.HoleSizeChange <= CalcOptions.Singleton.MaxHoleSize)
                            {
                                smallestHoles.Clear();
                                smallestHoles.Add(holeObject);
                            }
                            else if (Math.Abs(holeObject.FlowRate - smallestHoles[0].FlowRate) < 0.00001 && holeObject.HoleLost > 0 &&
                                holeObject.HoleSize + CalcOptions.Singleton.HoleSizeChange <= CalcOptions.Singleton.MaxHoleSize)
                            {
                                smallestHoles.Add(holeObject);
                            }

                        }


                    }
                }
            }

            return smallestHoles;
        }

        /// <summary>
        /// Finds the hole or holes with the largest HoleTransitTime in the selected runs that can
        /// still grow one step without passing MaxHoleSize. Ties within 0.00001 are kept so that
        /// they grow together.
        /// </summary>
        public List<HoleObject> GetLongestHole(int piperuns)
        {
            List<HoleObject> longestHoles = new List<HoleObject>();

            for (int i = 0; i < this._resultsDatabase.GetDetector().GetNumberOfPipes(); i++)
            {
                if ((piperuns & (1 << i)) == (1 << i))
                {
                    foreach (CadObject cadObject in _resultsDatabase.GetHoleDatabase(i))
                    {
                        if (cadObject is TpieceObject)
                        {
                            TpieceObject tpieceObject = (TpieceObject)cadObject;
                            // T-piece branches go through LongestHole, which keeps only exact
                            // ties.
                            LongestHole(tpieceObject.HoleDatabase1, ref longestHoles);
                            LongestHole(tpieceObject.HoleDatabase2, ref longestHoles);

                        }
                        if (cadObject is HoleObject)
                        {
                            HoleObject holeObject = (HoleObject)cadObject;
                            if (longestHoles.Count() == 0)
                            {
                                // The first hole is kept even if it is already at the maximum
                                // size; the caller's size check then ends its enlargement loop.
                                longestHoles.Add(holeObject);
                            }
                            else if (holeObject.HoleTransitTime > longestHoles[0].HoleTransitTime &&
                                holeObject.HoleSize + CalcOptions.Singleton.HoleSizeChange <= CalcOptions.Singleton.MaxHoleSize)
                            {
                                longestHoles.Clear();
                                longestHoles.Add(holeObject);
                            }
                            else if(Math.Abs(holeObject.HoleTransitTime - longestHoles[0].HoleTransitTime)<0.00001 &&
                                holeObject.HoleSize + CalcOptions.Singleton.HoleSizeChange <= CalcOptions.Singleton.MaxHoleSize)
                            {
                                longestHoles.Add(holeObject);
                            }
                        }
                    }
                }
            }

            return longestHoles;
        }

        /// <summary>
        /// Calculates all layout parameters
        /// </summary>
        /// <param name="treeView"></param>
        private ErrorMsg.ErrorType CalcLayout(List<CadObject> holeDatabase, DetectorObject detector, int intCount, int piperuns, TreeViewItem piperun)
        {
            // Re-solves the whole network for all selected runs, although the statistics below are
            // for run intCount only. An error is returned before any of this run's stored results
            // change.
            ErrorMsg.ErrorType warningError = this.CalcUsingHoleSizes(piperuns, detector);
            if (warningError != ErrorMsg.ErrorType.ERR_NOERROR)
            {
                return warningError;
            }

            int numberOfHoles = 0;

            // Stores the run's summed hole flow, with a negative sum stored as 0.
            double totalflowRate = this.CalculateTotalFlowRate(holeDatabase, piperun, ref numberOfHoles);

            if (totalflowRate < 0)
            {
                this._resultsDatabase.SetPipeFlowRate(intCount, 0);
            }
            else
            {
                this._resultsDatabase.SetPipeFlowRate(intCount, totalflowRate);
            }

            // CalculateTotalFlowRate adds to numberOfHoles rather than setting it, so the counter
            // is reset before the second pass that produces the hole count.
            numberOfHoles = 0;

            var totalFlowRate = this.CalculateTotalFlowRate(holeDatabase, piperun, ref numberOfHoles);
            // Calculates flow rate for each hole
            var meanHoleFlow = totalFlowRate / numberOfHoles;

            // Save mean flow rate for future balancing of holes
            this._resultsDatabase.SetMeanHoleFlow(meanHoleFlow, intCount);
            // _totalFlow is overwritten by every run's call, so after a loop over runs it holds
            // the total of the last run computed.
            this._resultsDatabase._totalFlow = totalFlowRate;

            // Calculate hole balance
            this.CalculateHoleBalance(holeDatabase, piperun, meanHoleFlow, intCount);

            // Calculate hole sensitivity
            this.CalcHoleSensitivity(holeDatabase, detector, piperun, intCount);

            // Calculate balance
            this.CalculatePipeBalance();

            return warningError;
        }

        public double CalcFlowBalance(List<CadObject> holeDatabase, DetectorObject detector, int intCount, int piperuns, TreeViewItem piperun)
        {
            // Recomputes the layout and returns the hole-balance percentage stored for run
            // intCount.
            this.CalcLayout(holeDatabase, detector, intCount, piperuns, piperun);

            return this._resultsDatabase.GetPipeHoleBalance(intCount);

        }

        public double CalcTransitTime(List<CadObject> holeDatabase, DetectorObject detector, int intCount, int piperuns, TreeViewItem piperun)
        {
            // Recomputes the layout, then scores the run as its hole balance while its transit
            // time is below the maximum and as the negative overshoot otherwise.
            this.CalcLayout(holeDatabase, detector, intCount, piperuns, piperun);

            double flowBalance = this._resultsDatabase.GetPipeHoleBalance(intCount);
            double transitTime = this._resultsDatabase.GetPipeTransitTime(intCount);
            double transitTimeDifference = CalcOptions.Singleton.MaxTransitTime - transitTime;

            // Example: MaxTransitTime 120 and a run transit of 100 return the balance; a transit
            // of 135 returns −15.
            if (transitTimeDifference > 0)
            {
                return flowBalance;
            }
            else
            {
                return transitTimeDifference;
            }

        }

        public bool AreHolesBalanced(List<CadObject> holeDatabase, double holeSize)
        {

            // Passes only when sizes never decrease in walk order, each hole being at least as
            // large as the last one seen. holeSize is passed by value, so each T-piece branch is
            // checked against the size before the T-piece. Example: 2, 2.5, 2 fails at the third
            // hole.
            foreach (CadObject cadObject in holeDatabase)
            {
                if (cadObject is TpieceObject)
                {
                    TpieceObject tpieceObject = (TpieceObject)cadObject;
                    if (!AreHolesBalanced(tpieceObject.HoleDatabase1, holeSize))
                    {
                        return false;
                    }
                    if (!AreHolesBalanced(tpieceObject.HoleDatabase2, holeSize))
                    {
                        return false;
                    }

                }
                if (cadObject is HoleObject)
                {

                    HoleObject holeObject = (HoleObject)cadObject;

                    // if some hole is bigger then the hole size
                    if (holeObject.HoleSize < holeSize)
                    {
                        return false;
                    }
                    // The running minimum becomes the current hole's size, so the next hole may
                    // only be equal or larger.
                    holeSize = holeObject.HoleSize;
                }
            }

            return true;

        } 

        public bool AreHolesBalanced(int piperuns)
        {
            // Each selected run starts from 0, so its first hole always passes; one failing run
            // makes the whole result false. The searches accept a layout only when this holds.
            for (int i = 0; i < this._resultsDatabase.GetDetector().GetNumberOfPipes(); i++)
            {
                if ((piperuns & (1 << i)) == (1 << i))
                {
                    double holeSize = 0;

                    foreach (CadObject cadObject in _resultsDatabase.GetHoleDatabase(i))
                    {
                        if (cadObject is TpieceObject)
                        {
                            TpieceObject tpieceObject = (TpieceObject)cadObject;
                            if(!AreHolesBalanced(tpieceObject.HoleDatabase1, holeSize))
                            {
                                return false;
                            }
                            if (!AreHolesBalanced(tpieceObject.HoleDatabase2, holeSize))
                            {
                                return false;
                            }

                        }
                        if (cadObject is HoleObject)
                        {

                            HoleObject holeObject = (HoleObject)cadObject;

                            // if some hole is bigger then the hole size
                            if (holeObject.HoleSize < holeSize)
                            {
                                return false;
                            }
                            holeSize = holeObject.HoleSize;
                        }
                    }
                }
            }
            return true;


        }

        public ErrorMsg.ErrorType BestFlowBalance(int piperuns, ref double bestFlowBalance)
        {
            try
            {
                DetectorObject detector = this._resultsDatabase.GetDetector();
                if (detector == null)
                {
                    return ErrorMsg.ErrorType.ERR_CALC_INTERNAL;
                }
                // bestFlow holds the latest candidate's score, while bestFlowBalance, passed by
                // reference, holds the best accepted score and is the caller's threshold.
                double bestFlow = bestFlowBalance;

                    // The starting sizes are saved first, so the restore after the enlarge phase
                    // returns to the input layout when no candidate is accepted.
                    this._bestFlowHoleSizes = new List<double>();
                    for (int i = 0; i < detector.GetNumberOfPipes(); i++)
                    {
                        if ((piperuns & (1 << i)) == (1 << i))
                        {
                            this._bestFlowHoleSizes.AddRange(this.BackupHoleSizes(this._resultsDatabase.GetHoleDatabase(i)));
                        }
                    }
                
                // Enlarge the hole/s with the smallest flow
                bool ableToReduceHoleSize = true;
                // Enlarge phase: the lowest-flow hole or holes grow one step and the network is
                // re-solved and scored, until that hole would pass MaxHoleSize. Sizes are never
                // undone inside the loop, so it follows one greedy path and remembers its best
                // point.
                while (ableToReduceHoleSize)
                {
                    List<HoleObject> biggestHoles = this.GetSmallestFlow(piperuns, false);
                    // Tied holes all take the size derived from element 0, even if their own sizes
                    // differ.
                    double newHoleSize = biggestHoles[0].HoleSize + CalcOptions.Singleton.HoleSizeChange;

                    if (newHoleSize <= CalcOptions.Singleton.MaxHoleSize)
                    {
                        if (this._bw != null)
                        {
                            // Cancellation returns at once and leaves the last candidate sizes on
                            // the holes rather than the best snapshot.
                            if (_bw.CancellationPending)
                            {
                                return ErrorMsg.ErrorType.ERR_CALC_CANCELLED;
                            }
                            this._bw.ReportProgress(1, String.Format( Translator.GetString("CALCULATING_WAIT", "Hole Index {0:000}, New hole size {1:0.0}. Calculating... "), biggestHoles[0].Index, newHoleSize));

                        }
                         
                        foreach (HoleObject smallestHole in biggestHoles)
                        {
                            smallestHole.HoleSize = newHoleSize;
                        }
                        
                       
                        for (int i = 0; i < detector.GetNumberOfPipes(); i++)
                        {
                            if ((piperuns & (1 << i)) == (1 << i))
                            {
                                // Every selected run is recomputed after a resize, since the
                                // change alters speeds and heads in all runs that share the inlet.
                                this.CalcLayout(this._resultsDatabase.GetHoleDatabase(i), detector, i, piperuns, (TreeViewItem)detector.Layer.Items[i]);
                            }
                        }
                        bestFlow = this.CalcBestFlow(piperuns);

                        // A candidate is accepted only if it scores higher, the detector flow
                        // stays above the low-flow warning for this detector type and sizes are
                        // non-decreasing along every selected run.
                        if (bestFlow > bestFlowBalance && this._resultsDatabase.GetDetectorFlowRate() > DetectorObject.LowFlowWarning[(int)detector.GetDetectorType()]
                            && AreHolesBalanced(piperuns))
                        {
                            bestFlowBalance = bestFlow;
                            this._bestFlowHoleSizes = new List<double>();
                            // This loop runs up to the mask value, and the bit test keeps only
                            // selected runs, in ascending order as the recovery expects.
                            for (int i = 0; i < piperuns; i++)
                            {
                                if ((piperuns & (1 << i)) == (1 << i))
                                {
                                    this._bestFlowHoleSizes.AddRange(this.BackupHoleSizes(this._resultsDatabase.GetHoleDatabase(i)));
                                }
                            }
                        }
                        
                    }
                    else
                    {
                         
                        ableToReduceHoleSize = false;
                    }
                }

                // The best snapshot is restored before the shrink phase and balances are
                // refreshed. i_temp walks the flattened snapshot across runs in ascending run
                // order, matching the backup.
                int i_temp = 0;
                for (int i = 0; i < detector.GetNumberOfPipes(); i++)
                {
                    if ((piperuns & (1 << i)) == (1 << i))
                    {
                        this.RecoverHoleSizes(this._bestFlowHoleSizes, this._resultsDatabase.GetHoleDatabase(i), ref i_temp);
                        this.CalcFlowBalance(this._resultsDatabase.GetHoleDatabase(i), detector, i, piperuns, (TreeViewItem)detector.Layer.Items[i]);
                    }
                }

                ableToReduceHoleSize = true;
                 
                bool needToRecover = false;

                // Reduce the biggest hole in all pipe runs
                while (ableToReduceHoleSize)
                {
                    // Shrink phase: the highest-flow hole or holes that can still shrink lose one
                    // step, until the chosen hole would fall below MinHoleSize.
                    List<HoleObject> smallestHoles = this.GetSmallestFlow(piperuns, true);

                    double newHoleSize = smallestHoles[0].HoleSize - CalcOptions.Singleton.HoleSizeChange;

                    if (newHoleSize >= CalcOptions.Singleton.MinHoleSize)
                    {
                        if (this._bw != null)
                        {
                            if (_bw.CancellationPending)
                            {
                                return ErrorMsg.ErrorType.ERR_CALC_CANCELLED;
                            }
                            this._bw.ReportProgress(1, String.Format(Translator.GetString("CALCULATING_WAIT", "Hole Index {0:000}, New hole size {1:0.0}. Calculating... "), smallestHoles[0].Index, newHoleSize));
                        }

                        foreach (HoleObject biggestHole in smallestHoles)
                        {
                            biggestHole.HoleSize = newHoleSize;
                        }

                        for (int i = 0; i < detector.GetNumberOfPipes(); i++)
                        {
                            if ((piperuns & (1 << i)) == (1 << i))
                            {
                                this.CalcLayout(this._resultsDatabase.GetHoleDatabase(i), detector, i, piperuns, (TreeViewItem)detector.Layer.Items[i]);
                            }
                        }
                        bestFlow = this.CalcBestFlow(piperuns);

                        

                        // The same acceptance rules as the enlarge phase; an accepted shrink also
                        // requests the recursive repeat below.
                        if (bestFlow > bestFlowBalance && this._resultsDatabase.GetDetectorFlowRate() > DetectorObject.LowFlowWarning[(int)detector.GetDetectorType()] &&
                            AreHolesBalanced(piperuns))
                        {
                            bestFlowBalance = bestFlow;
                             
                            this._bestFlowHoleSizes = new List<double>();
                            for (int i = 0; i < detector.GetNumberOfPipes(); i++)
                            {
                                if ((piperuns & (1 << i)) == (1 << i))
                                {
                                    this._bestFlowHoleSizes.AddRange(this.BackupHoleSizes(this._resultsDatabase.GetHoleDatabase(i)));
                                }
                            }
                            // Set only when shrinking beat the best score, which means the enlarge
                            // phase may find more from the new layout.
                            needToRecover = true;
                        }
                        
                    }
                    else
                    {
                        ableToReduceHoleSize = false;
                    }
                     
                }

                // After a successful shrink, the best sizes are restored and the whole search runs
                // again from them with the raised threshold. Each round must strictly beat the
                // previous score, and a round without a successful shrink does not recurse.
                if (needToRecover)
                {
                    int i = 0;
                    for (int pipe = 0; pipe < detector.GetNumberOfPipes(); pipe++)
                    {
                        if ((piperuns & (1 << pipe)) == (1 << pipe))
                        {
                            this.RecoverHoleSizes(this._bestFlowHoleSizes, this._resultsDatabase.GetHoleDatabase(pipe), ref i);
                        }
                    }

                        BestFlowBalance(piperuns, ref bestFlowBalance);


                }

                
                // The snapshot field is shared with any nested call, so this restore applies the
                // best sizes found at any depth before the final balances are computed.
                i_temp = 0;
                for (int i = 0; i < detector.GetNumberOfPipes(); i++)
                {
                    if ((piperuns & (1 << i)) == (1 << i))
                    {
                        this.RecoverHoleSizes(this._bestFlowHoleSizes, this._resultsDatabase.GetHoleDatabase(i), ref i_temp);
                        this.CalcFlowBalance(this._resultsDatabase.GetHoleDatabase(i), detector, i, piperuns, (TreeViewItem)detector.Layer.Items[i]); 
                    }
                }

                // Calc air speed for each pipe run
                this.CalculateAspiratorFlowRates(detector, piperuns);

            }
            catch (Exception)
            {
                // Any exception, including an empty candidate list, returns ERR_CALC_INTERNAL and
                // leaves the holes at whatever sizes they had at that moment.
                return ErrorMsg.ErrorType.ERR_CALC_INTERNAL;
                
            }

            return ErrorMsg.ErrorType.ERR_NOERROR;
        }

        public ErrorMsg.ErrorType BestTransitTime(int piperuns, ref double bestTransitTime)
        {
            try
            {
                DetectorObject detector = this._resultsDatabase.GetDetector();
                if (detector == null)
                {
                    return ErrorMsg.ErrorType.ERR_CALC_INTERNAL;
                }
                // bestTransit holds the latest candidate's score, while bestTransitTime, passed by
                // reference, is the best accepted score and the caller's threshold.
                double bestTransit = bestTransitTime;


                // Both snapshots start as the current sizes of the selected runs, in ascending run
                // order.
                this._bestFlowHoleSizes = new List<double>();
                this._bestTransitHoleSizes = new List<double>();

                for (int i = 0; i < detector.GetNumberOfPipes() ; i++)
                {
                    if ((piperuns & (1 << i)) == (1 << i))
                    {
                        this._bestFlowHoleSizes.AddRange(this.BackupHoleSizes(this._resultsDatabase.GetHoleDatabase(i)));
                        this._bestTransitHoleSizes.AddRange(this.BackupHoleSizes(this._resultsDatabase.GetHoleDatabase(i)));
                    }
                }


                
                // The top-level lists of all selected runs are gathered so that one SetHoleSizes
                // call sets a uniform size everywhere.
                List<CadObject> holeDatabase = new List<CadObject>();
                for (int i = 0; i < detector.GetNumberOfPipes(); i++)
                {
                    if ((piperuns & (1 << i)) == (1 << i))
                    {
                        holeDatabase.AddRange(_resultsDatabase.GetHoleDatabase(i));
                    }
                }
                 

                // Outer sweep: every uniform size from MinHoleSize to MaxHoleSize in
                // HoleSizeChange steps is tried as a starting layout. Example: 2 to 3 in steps of
                // 0.5 tries 2, 2.5 and 3.
                for (double currentHoleSize = CalcOptions.Singleton.MinHoleSize;
                    currentHoleSize <= CalcOptions.Singleton.MaxHoleSize;
                    currentHoleSize += CalcOptions.Singleton.HoleSizeChange)
                {
                    

                    this.SetHoleSizes(holeDatabase, currentHoleSize);
                    // Each uniform size is solved and scored before any individual hole is grown.
                    ErrorMsg.ErrorType problem = this.CalcUsingHoleSizes(piperuns, detector);

                    if (problem == ErrorMsg.ErrorType.ERR_NOERROR)
                    {

                        bestTransit = this.CalcBestTransit(piperuns);

                        // Same acceptance rule as the flow search: a higher score, enough detector
                        // flow and non-decreasing sizes.
                        if (bestTransit > bestTransitTime && this._resultsDatabase.GetDetectorFlowRate() > DetectorObject.LowFlowWarning[(int)detector.GetDetectorType()] &&
                            AreHolesBalanced(piperuns))
                        {
                            bestTransitTime = bestTransit;
                            this._bestFlowHoleSizes = new List<double>();
                            for (int i = 0; i < piperuns; i++)
                            {
                                this._bestFlowHoleSizes.AddRange(this.BackupHoleSizes(this._resultsDatabase.GetHoleDatabase(i)));
                            }
                        }
                    }


                    bool ableToReduceHoleSize = true;
                    // Inner loop: the longest-transit hole or holes grow one step at a time until
                    // one would pass MaxHoleSize. After a growth that improves the score, a nested
                    // loop also grows the lowest-flow holes up to their limit, and every further
                    // improvement is accepted along the way.
                    while (ableToReduceHoleSize)
                    {
                        List<HoleObject> smallestHoles = this.GetLongestHole(piperuns);
                        double newHoleSize = smallestHoles[0].HoleSize + CalcOptions.Singleton.HoleSizeChange;

                        if (newHoleSize <= CalcOptions.Singleton.MaxHoleSize)
                        {
                            if (this._bw != null)
                            {
                                if (_bw.CancellationPending)
                                {
                                    return ErrorMsg.ErrorType.ERR_CALC_CANCELLED;
                                }
                                this._bw.ReportProgress(1, String.Format(Translator.GetString("CALCULATING_WAIT", "Hole Index {0:000}, New hole size {1:0.0}. Calculating... "), smallestHoles[0].Index, newHoleSize));
                            }



                            foreach (HoleObject smallestHole in smallestHoles)
                            {
                                smallestHole.HoleSize = newHoleSize;
                            }



                            // Snapshot of the sizes taken right after each growth of the
                            // longest-transit holes.
                            this._bestTransitHoleSizes = new List<double>();
                            for (int i = 0; i < detector.GetNumberOfPipes(); i++)
                            {
                                if ((piperuns & (1 << i)) == (1 << i))
                                {
                                    this._bestTransitHoleSizes.AddRange(this.BackupHoleSizes(this._resultsDatabase.GetHoleDatabase(i)));
                                }
                            }

                            // A solve error skips scoring for this candidate, but the growth is
                            // kept and the loop continues.
                            problem = this.CalcUsingHoleSizes(piperuns, detector);

                            if (problem == ErrorMsg.ErrorType.ERR_NOERROR)
                            { 
                                bestTransit = this.CalcBestTransit(piperuns);

                                if (bestTransit > bestTransitTime && this._resultsDatabase.GetDetectorFlowRate() > DetectorObject.LowFlowWarning[(int)detector.GetDetectorType()] &&
                                    AreHolesBalanced(piperuns))
                                {
                                    bestTransitTime = bestTransit;
                                    
                                    this._bestFlowHoleSizes = new List<double>();
                                    for (int i = 0; i < detector.GetNumberOfPipes(); i++)
                                    {
                                        if ((piperuns & (1 << i)) == (1 << i))
                                        {
                                            this._bestFlowHoleSizes.AddRange(this.BackupHoleSizes(this._resultsDatabase.GetHoleDatabase(i)));
                                        }
                                    }


                                    // Enlarge the holes with the smallest flow in all pipe runs
                                    bool ableToReduceHoleSize2 = true;
                                    while (ableToReduceHoleSize2)
                                    {
                                        // Grows the lowest-flow holes toward MaxHoleSize; unlike
                                        // the outer steps, these growths continue whether or not
                                        // they improve the score.
                                        List<HoleObject> smallestHoles2 = this.GetSmallestFlow(piperuns, false);
                                        double newHoleSize2 = smallestHoles2[0].HoleSize + CalcOptions.Singleton.HoleSizeChange;

                                        if (newHoleSize2 <= CalcOptions.Singleton.MaxHoleSize)
                                        {
                                            foreach (HoleObject biggestHole in smallestHoles2)
                                            {
                                                biggestHole.HoleSize = newHoleSize2;
                                            }
                                            problem = this.CalcUsingHoleSizes(piperuns, detector);

                                            if (problem == ErrorMsg.ErrorType.ERR_NOERROR)
                                            {
 
                                                bestTransit = this.CalcBestTransit(piperuns);

                                                if (bestTransit > bestTransitTime && this._resultsDatabase.GetDetectorFlowRate() > DetectorObject.LowFlowWarning[(int)detector.GetDetectorType()] &&
                                                    AreHolesBalanced(piperuns))
                                                {
                                                    bestTransitTime = bestTransit;
                                      
                                                        this._bestFlowHoleSizes = new List<double>();
                                                        for (int i = 0; i < detector.GetNumberOfPipes(); i++)
                                                        {
                                                            if ((piperuns & (1 << i)) == (1 << i))
                                                            {
                                                                this._bestFlowHoleSizes.AddRange(this.BackupHoleSizes(this._resultsDatabase.GetHoleDatabase(i)));
                                                            }
                                                        }
                                                    
                                                }
                                            }
                                        }
                                        else
                                        {
 
                                            ableToReduceHoleSize2 = false;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            ableToReduceHoleSize = false;
                        }
                    }


                 }


                // The best accepted sizes are restored and the network is re-solved. Balances are
                // not refreshed here, because Calculate's per-run pass does that next.
                int i_temp = 0;
                for (int i = 0; i < detector.GetNumberOfPipes(); i++)
                {
                    if ((piperuns & (1 << i)) == (1 << i))
                    {
                        this.RecoverHoleSizes(this._bestFlowHoleSizes, this._resultsDatabase.GetHoleDatabase(i), ref i_temp);
                    }
                }
                this.CalcUsingHoleSizes(piperuns, detector);


                // Calc air speed for each pipe run
                this.CalculateAspiratorFlowRates(detector, piperuns);

            }
            catch
            {
                return ErrorMsg.ErrorType.ERR_CALC_INTERNAL;
                
            }


            return ErrorMsg.ErrorType.ERR_NOERROR;
        }

        private ErrorMsg.ErrorType SanityCheck()
        {
            try
            {
                // Returns the first failed limit: detector flow NaN, at most 0 or above 400, then
                // pipe flow balance outside 0 to 100. For runs 0 to 3 it checks transit time below
                // 0 or above 960, hole balance outside 0 to 100 and run flow below 0 or above 400.
                double totalFlow = this._resultsDatabase.GetDetectorFlowRate();

                if (double.IsNaN(totalFlow))
                {
                    return ErrorMsg.ErrorType.ERR_CALC_INTERNAL;
                }

                if (totalFlow <= 0)
                {
                    return ErrorMsg.ErrorType.ERR_CALC_LOWFLOW;
                }

                if (totalFlow > 400)
                {
                    return ErrorMsg.ErrorType.ERR_CALC_HIGHFLOW;
                }

                if (this._resultsDatabase.GetPipeFlowBalance() < 0)
                {
                    return ErrorMsg.ErrorType.ERR_CALC_FLOWBALANCE;
                }

                if (this._resultsDatabase.GetPipeFlowBalance() > 100)
                {
                    return ErrorMsg.ErrorType.ERR_CALC_FLOWBALANCE;
                }

                // Indices 0 to 3 are checked from stored values whether or not the run is
                // selected.
                for (int i = 0; i < 4; i++)
                {
                    if (this._resultsDatabase.GetPipeTransitTime(i) < 0)
                    {
                        return ErrorMsg.ErrorType.ERR_CALC_LOWTRANSITTIME;
                    }

                    if (_resultsDatabase.GetPipeTransitTime(i) > 960)
                    {
                        return ErrorMsg.ErrorType.ERR_CALC_HIGHTRANSITTIME;
                    }

                    if (_resultsDatabase.GetPipeHoleBalance(i) < 0)
                    {
                        return ErrorMsg.ErrorType.ERR_CALC_HOLEBALANCE;
                    }

                    if (_resultsDatabase.GetPipeHoleBalance(i) > 100)
                    {
                        return ErrorMsg.ErrorType.ERR_CALC_HOLEBALANCE;
                    }

                    if (_resultsDatabase.GetPipeFlowRate(i) < 0)
                    {
                        return ErrorMsg.ErrorType.ERR_CALC_PIPEFLOWRATE;
                    }

                    if (_resultsDatabase.GetPipeFlowRate(i) > 400)
                    {
                        return ErrorMsg.ErrorType.ERR_CALC_PIPEFLOWRATE;
                    }
                }
            }
            catch
            {

            }

            // An exception while reading the results ends the checks and returns ERR_NOERROR.
            return ErrorMsg.ErrorType.ERR_NOERROR;
        }

        private bool CheckHoles(List<CadObject> holeDatabase, bool fix, DetectorObject detector)
        {
            bool retValue = true;

            try
            {
                if (holeDatabase == null || CalcOptions.Singleton == null)
                {
                    return false;
                }

                foreach (TpieceObject tpiece in holeDatabase.Where(s => s is TpieceObject))
                {
                    retValue = this.CheckHoles(tpiece.HoleDatabase1, fix, detector);
                    if (!retValue)
                    {
                        return false;
                    }

                    retValue = this.CheckHoles(tpiece.HoleDatabase2, fix, detector);
                    if (!retValue)
                    {
                        return false;
                    }
                }

                foreach (HoleObject hole in holeDatabase.Where(s => s is HoleObject))
                {
                    // Endcap is always 0 
                 
                    if (!(hole is EndcapObject) || hole.HoleSize != 0)
                    { 
                        // Values are always converted to millimeters to make all the comparisons evenly
                        double holeSize = Translator.Singleton.Convert2Millimeters(hole.HoleSize , 3);

                        if (holeSize > Translator.Singleton.Convert2Millimeters(detector.MaxHoleSize , 3))
                        {
                            retValue = false;

                            if (fix)
                            {
                                hole.HoleSize = detector.MaxHoleSize;
                            }
                        }

                        if (holeSize < Translator.Singleton.Convert2Millimeters(detector.MinHoleSize , 3 ))
                        {
                            retValue = false;

                            if (fix)
                            {
                                hole.HoleSize = detector.MinHoleSize;
                            }
                        }

                        if (holeSize > 8)
                        {
                            retValue = false;
                      
                            if (fix)
                            {
                                hole.HoleSize = Translator.Singleton.Convert2Inches(8, 3); 
                            }
                        }

                        if (holeSize < 1)
                        {
                            retValue = false;

                            if (fix)
                            {
                                hole.HoleSize = Translator.Singleton.Convert2Inches(1 , 3);                                
                            }
                        }
                    }
                }
            }
            catch
            {
                
            }

            return retValue;
        }

        /// <summary>
        /// Helper for the T-piece branches of GetSmallestFlow. retValue is shared and accumulates
        /// across calls; a hole replaces its contents only on a strictly better flow, and ties are
        /// never added. The first hole put into an empty list is taken unconditionally.
        /// </summary>
        public void SmallestHole(List<CadObject> holeDatabase, ref List<HoleObject> retValue, bool biggest)
        {
            try
            {
                foreach (CadObject cadObject in holeDatabase)
                {
                    if (cadObject is TpieceObject)
                    {
                        TpieceObject tpieceObject = (TpieceObject)cadObject;
                        SmallestHole(tpieceObject.HoleDatabase1, ref retValue, biggest);
                        SmallestHole(tpieceObject.HoleDatabase2, ref retValue, biggest);

                    }
                    if (cadObject is HoleObject)
                    {
                        HoleObject holeObject = (HoleObject)cadObject;

                        if (biggest)
                        {
                            if (retValue.Count() == 0)
                            {
                                retValue.Add(holeObject);
                            }
                            else if (holeObject.FlowRate > retValue[0].FlowRate && holeObject.HoleSize - CalcOptions.Singleton.HoleSizeChange >= CalcOptions.Singleton.MinHoleSize)
                            {
                                retValue.Clear();
                                retValue.Add(holeObject);
                            }
                        }
                        else
                        {
                            if (retValue.Count() == 0)
                            {
                                retValue.Add(holeObject);
                            }
                            else if (holeObject.FlowRate < retValue[0].FlowRate && holeObject.HoleSize + CalcOptions.Singleton.HoleSizeChange <= CalcOptions.Singleton.MaxHoleSize)
                            {
                                retValue.Clear();
                                retValue.Add(holeObject);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Helper for the T-piece branches of GetLongestHole. It applies the same growth limit but
        /// keeps only exactly equal transit times as ties, and the shared list accumulates across
        /// calls.
        /// </summary>
        public void LongestHole(List<CadObject> holeDatabase, ref List<HoleObject> longest)
        {
            try
            {
                foreach (CadObject cadObject in holeDatabase)
                {
                    if (cadObject is TpieceObject)
                    {
                        TpieceObject tpieceObject = (TpieceObject)cadObject;
                        LongestHole(tpieceObject.HoleDatabase1, ref longest);
                        LongestHole(tpieceObject.HoleDatabase2, ref longest);

                    }
                    if (cadObject is HoleObject)
                    {
                        HoleObject holeObject = (HoleObject)cadObject;
                        if (longest.Count() == 0)
                        {
                            longest.Add(holeObject);
                        }
                        else if (holeObject.HoleTransitTime > longest[0].HoleTransitTime &&
                            holeObject.HoleSize + CalcOptions.Singleton.HoleSizeChange <= CalcOptions.Singleton.MaxHoleSize )
                            
                        {
                            longest.Clear();
                            longest.Add(holeObject);
                        }
                        else if (holeObject.HoleTransitTime == longest[0].HoleTransitTime &&
                            holeObject.HoleSize + CalcOptions.Singleton.HoleSizeChange <= CalcOptions.Singleton.MaxHoleSize)

                        {
                            longest.Add(holeObject);
                        }
                    }
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Leaves in longest the hole with the highest HoleTransitTime below the list, keeping the
        /// first one seen on ties. Start with null to search from scratch, or pass a hole that must
        /// be beaten.
        /// </summary>
        public void CalcMaxTransit(List<CadObject> holeDatabase, ref HoleObject longest)
        {
            try
            {
                foreach (CadObject cadObject in holeDatabase)
                {
                    if (cadObject is TpieceObject)
                    {
                        TpieceObject tpieceObject = (TpieceObject)cadObject;
                        CalcMaxTransit(tpieceObject.HoleDatabase1, ref longest);
                        CalcMaxTransit(tpieceObject.HoleDatabase2, ref longest);

                    }
                    if (cadObject is HoleObject)
                    {
                        HoleObject holeObject = (HoleObject)cadObject;
                        if (longest == null)
                        {
                            longest = holeObject;
                        }
                        else if (holeObject.HoleTransitTime > longest.HoleTransitTime)
                        {
                            longest = holeObject;
                        }
                    }
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Calculate values using existing holes
        /// </summary>
        private ErrorMsg.ErrorType CalcUsingHoleSizes(int piperuns, DetectorObject detector)
        {
            try
            {
                // Air properties are refreshed from the options on every solve, with the
                // temperature offset by 273 and the pressure scaled by 100. Example: 20 and 1013
                // give T = 293 and P = 101300, so ρ = 101300/(287·293) ≈ 1.205.
                double T = CalcOptions.Singleton.Temperature + Calculator.ZERO_TEMP;
                double PCazul = CalcOptions.Singleton.Pressure * 100;

                this._airDensity = PCazul / (Calculator.R_AIR * T);
                // Example at T = 293: (293/273)^0.7 ≈ 1.051, so μ ≈ 1.80e-5.
                this._airViscosity = Math.Pow(T / Calculator.ZERO_TEMP, 0.7) * Calculator.ZERO_VISCOSITY;
                // The diameter is read on every solve, so a change of pipe type takes effect on
                // the next calculation.
                this._pipeInnerDiameter = Translator.Singleton.Convert2Millimeters(PipeTypeManager.pipeTypeManager.InsideDiameter , 3 ) / 1000;


                ErrorMsg.ErrorType error = ErrorMsg.ErrorType.ERR_NOERROR;

                // alpha is the trial inlet speed, starting at 1, and beta is its step, starting at
                // 0.1. IterateVZero halves the step on every change of direction.
                double alpha = 1;
                double beta = 0.1;
                double endcapLostOld = alpha;
                double endcapLostOldBigger = 0;
                bool begining = true;
                bool sign = true;
                this._iterations = 0;
                _newEndcapLost = 0;
                // The pair 1e20 and 0 makes the first residual huge, so the loop always runs at
                // least once.
                this._endcapLost = 1e20;

                double firstCase = 0;
                double firstVZero = 1e20;

                // Equilibrate the pressure drop (must stabilize deltaP difference)
                while (Math.Abs(this._newEndcapLost - this._endcapLost) > 0.0001 && beta > 0.000001 && error == ErrorMsg.ErrorType.ERR_NOERROR)
                {
                    // Remembers the trial speed with the smallest residual so far, which is the
                    // fallback if the search does not converge.
                    if (Math.Abs(this._newEndcapLost - this._endcapLost) < firstVZero)
                    {
                        firstVZero = Math.Abs(this._newEndcapLost - this._endcapLost);
                        firstCase = alpha;
                    }

                    // More than MAX_ITERATIONS steps since the last change of direction ends the
                    // search with ERR_CALC_RESULTS.
                    if (this._iterations > Calculator.MAX_ITERATIONS)
                    {
                        error = ErrorMsg.ErrorType.ERR_CALC_RESULTS;
                    }

                    // A trial speed above what the detector allows at its aspirator speed ends the
                    // search with ERR_CALC_LOWFLOW.
                    if (alpha > detector.GetMaxVZeroValue( detector.AspiratorSpeed ))
                    {
                        error = ErrorMsg.ErrorType.ERR_CALC_LOWFLOW;
                    }

                    if (error == ErrorMsg.ErrorType.ERR_NOERROR)
                    {
                        this._iterations++;

                        // The first pass evaluates the starting speed without stepping.
                        if (!begining)
                        {
                            this.IterateVZero(ref alpha, ref beta, endcapLostOldBigger, ref sign, this._endcapLost, this._newEndcapLost);
                        }
                        begining = false;

                       
                        // Propagates the trial speed through all selected runs and refreshes
                        // _endcapLost and _newEndcapLost; the return value is the trial speed
                        // itself.
                        endcapLostOld = this.EnergyConservationCalc(piperuns, detector, alpha, endcapLostOld);
                        

                    }
                }

                // useZero stays true until the restart gets its first non-failed trial or a new
                // best residual.
                bool useZero = true;


                // When the step has collapsed without converging, the search restarts from the
                // detector's maximum speed with the direction flag reversed.
                if (beta <= 0.000001)
                {
                    alpha = detector.GetMaxVZeroValue(detector.AspiratorSpeed);

                    beta = 0.1;
                    endcapLostOld = alpha;
                    endcapLostOldBigger = 0;
                    begining = true;
                    sign = false;
                    this._iterations = 0;
                    _newEndcapLost = 0;
                    _endcapLost = 1e20;
                    error = ErrorMsg.ErrorType.ERR_NOERROR;

                    while (Math.Abs(this._newEndcapLost - this._endcapLost) > 0.0001 && beta > 0.000001 && error == ErrorMsg.ErrorType.ERR_NOERROR)
                    {
                        // While useZero holds, a failed trial's 1e20 is turned into −1e20, which
                        // makes IterateVZero step the speed down from the maximum instead of up.
                        if (useZero)
                        {
                            if (_endcapLost == 1e20)
                            {

                                _endcapLost = -1e20;
                            }
                            else
                            {
                                useZero = false;
                            }
                        }

                        if (Math.Abs(this._newEndcapLost - this._endcapLost) < firstVZero)
                        {
                            useZero = false;

                            firstVZero = Math.Abs(this._newEndcapLost - this._endcapLost);
                            firstCase = alpha;
                        }

                        if (this._iterations > Calculator.MAX_ITERATIONS)
                        {
                            error = ErrorMsg.ErrorType.ERR_CALC_RESULTS;
                        }

                        if (alpha > detector.GetMaxVZeroValue(detector.AspiratorSpeed))
                        {
                            error = ErrorMsg.ErrorType.ERR_CALC_LOWFLOW;
                        }

                        if (error == ErrorMsg.ErrorType.ERR_NOERROR)
                        {
                            this._iterations++;

                            if (!begining)
                            {
                                this.IterateVZero(ref alpha, ref beta, endcapLostOldBigger, ref sign, this._endcapLost, this._newEndcapLost);
                            }
                            begining = false;


                            endcapLostOld = this.EnergyConservationCalc(piperuns, detector, alpha, endcapLostOld);


                        }
                    }
                    

                    // The best-residual speed from either search is solved once more, so the
                    // stored state matches it, and any error from the restart is cleared.
                    if (firstCase != 0)
                    {

                        error = ErrorMsg.ErrorType.ERR_NOERROR;

                        alpha = firstCase;
                        endcapLostOld = this.EnergyConservationCalc(piperuns, detector, alpha, endcapLostOld);
                    }

                    if (error != ErrorMsg.ErrorType.ERR_NOERROR)
                    {
                        return error;
                    }

                    if (beta <= 0.000001)
                    {
                        alpha = firstCase;
                        endcapLostOld = this.EnergyConservationCalc(piperuns, detector, alpha, endcapLostOld);

                    }

                }

                
                if (error != ErrorMsg.ErrorType.ERR_NOERROR)
                {
                    return error;
                }

                // Calc flow rates and transit time for each pipe run
                for (int i = 0; i < detector.GetNumberOfPipes(); i++)
                {
                    if ((piperuns & (1 << i)) == (1 << i))
                    {
                        // Once the network is solved, each selected run's top-level holes get flow
                        // rates and cumulative transit times; each T-piece carries the transit on
                        // into both branches and the run continues with the slower one.
                        List<CadObject> holeDatabase = this._resultsDatabase.GetHoleDatabase(i);

                        double transit = 0;
                        foreach (CadObject cadObject in holeDatabase)
                        {
                            if (cadObject is HoleObject)
                            {
                                HoleObject hole = (HoleObject)cadObject;
                                // A stalled hole adds 1000 to the running transit, which also
                                // carries into every later hole in the run.
                                if (hole.HoleSpeed <= 0.01)
                                {
                                    transit += 1000;
                                }

                                // Flow rate is hole speed × π × the squared hole diameter in
                                // metres, times a fixed scale factor.
                                hole.FlowRate = hole.HoleSpeed * Math.PI *
                                    (Translator.Singleton.Convert2Millimeters(hole.HoleSize , 3) / 1000) * 
                                    (Translator.Singleton.Convert2Millimeters(hole.HoleSize , 3 )/1000) * 15000;

                                // Transit accumulates section by section from the detector
                                // outward, so each hole's value is the sum of the section times
                                // between it and the start of the run.
                                transit += hole.SectionLength / 10000 / hole.SegmentSpeed;
                                hole.HoleTransitTime = transit;

                                if (hole is CapillaryObject)
                                {
                                    CapillaryObject capillary = (CapillaryObject)hole;
                                    // A capillary adds the travel time through its tube, length /
                                    // TubeSpeed.
                                    hole.HoleTransitTime += Translator.Singleton.Convert2Meters(capillary.Length, 3) / capillary.TubeSpeed;
                                }
                            }
                            else if (cadObject is TpieceObject)
                            {
                                TpieceObject tpiece = (TpieceObject)cadObject;
                                transit += Translator.Singleton.Convert2Meters(tpiece.SectionLength, 3) / 10000 / tpiece.SegmentSpeed;

                                double transit1 = transit;
                                double transit2 = transit;

                                this.CalcTpieceFlowRates(tpiece.HoleDatabase1, ref transit1);
                                this.CalcTpieceFlowRates(tpiece.HoleDatabase2, ref transit2);

                                // The run continues with the slower branch, so the run's transit
                                // is its longest path.
                                transit = Math.Max(transit1, transit2);
                            }
                        }

                        this._resultsDatabase.SetTransitTime(i, transit);
                    }
                }
            }
            catch
            {
                return ErrorMsg.ErrorType.ERR_CALC_INTERNAL;
            }

            return ErrorMsg.ErrorType.ERR_NOERROR;
        }

        /// <summary>
        /// Calculate air speed
        /// </summary>
        /// <param name="detector"></param>
        /// <param name="piperuns"></param>
        /// <param name="v_zero"></param>
        /// <param name="currentSpeed"></param>
        private double EnergyConservationCalc(int piperuns, DetectorObject detector, double v_zero, double currentSpeed)
        {
            // Calculates deltaP
            double deltaP = detector.GetPressureFromAirSpeed(v_zero , detector.AspiratorSpeed);

            // The exhaust loss is computed at the full inlet speed, since all sampled air leaves
            // through it.
            double exhaustLost = this.CalcExhaustLost(v_zero);
            currentSpeed = v_zero;

            int numOfPipes = 0;
            int onlyRunPipe = 0;
            // Counts the selected runs; onlyRunPipe ends up holding the last selected index, which
            // is the only one when the count is 1.
            for (int i = 0; i < detector.GetNumberOfPipes(); i++)
            {
                if ((piperuns & (1 << i)) == (1 << i))
                {
                    onlyRunPipe = i;
                    numOfPipes++;
                }
            }

            // A single run is walked like CalculateDeltaH, except that the first object starts
            // from detector pressure head minus exhaust loss instead of an upstream head.
            if (numOfPipes == 1)
            {
                List<CadObject> holeList = this._resultsDatabase.GetHoleDatabase(onlyRunPipe);
                HoleObject lastHole = null;

                if (this._resultsDatabase.HasExternalFilter(onlyRunPipe))
                {
                    // Filter and heater drops are taken off the pressure before it is converted to
                    // head. Example: at v_zero = 0 the filter term is 34.78 and the heater term
                    // 2.61.
                    deltaP -= this.ReduceDeltaPFromFilter(v_zero);
                }
                if (this._resultsDatabase.HasHeaterBox(onlyRunPipe))
                {
                    deltaP -= this.ReduceDeltaPFromHeater(v_zero);
                }

                int arraySize = holeList.Count();
                for (int i = 0; i < arraySize; i++)
                {
                    CadObject cadObject = holeList[i];

                    if (cadObject is HoleObject)
                    {
                        HoleObject hole = (HoleObject)cadObject;

                        hole.SegmentSpeed = currentSpeed;

                        hole.FrictionLost = this.CalculateFrictionLoses(hole,currentSpeed);

                        // Is the hole the endcap
                        if (((cadObject is HoleObject) && (i == arraySize - 1)))
                        {

                            double height;

                            if (lastHole == null)
                            {
                                height = this.CalcHeight(detector.StartPosition, hole.StartPosition, true);
                                // The first object's head comes straight from detector pressure,
                                // minus its own friction and the exhaust loss, plus the height
                                // from the exhaust end.
                                hole.HoleLost = this.CalculateHoleLost(deltaP, currentSpeed, hole.FrictionLost, exhaustLost, height);
                            }
                            else
                            {
                                height = this.CalcHeight(lastHole.StartPosition, hole.StartPosition, false);
                                hole.HoleLost = this.CalculateHoleLost(lastHole.HoleLost, hole.FrictionLost, height);
                            }
                            // endcaps heigth
                            height = Translator.Singleton.Convert2Meters(height, 3);


                            this._endcapLost = hole.HoleLost;

                            hole.HoleLost = this.CalculateEndcapLost(hole, currentSpeed, height);

                            _newEndcapLost = hole.HoleLost;


                            // Unlike CalculateDeltaH, only a stalled speed marks failure here; a
                            // negative or NaN head is left in the residual as computed.
                            if (currentSpeed <= 0.01)
                            {
                                this._endcapLost = 1e20;
                                this._newEndcapLost = 0;
                            }


                        }
                        else
                        {
                            if (lastHole == null)
                            {
                                double height = this.CalcHeight(detector.StartPosition, hole.StartPosition, true);
                                hole.HoleLost = this.CalculateHoleLost(deltaP, currentSpeed, hole.FrictionLost, exhaustLost, height);
                            }
                            else
                            {
                                double height = this.CalcHeight(lastHole.StartPosition, hole.StartPosition, false);
                                hole.HoleLost = this.CalculateHoleLost(lastHole.HoleLost, hole.FrictionLost, height);
                            }
                        }


                        hole.HoleSpeed = this.CalculateHoleSpeed(hole.HoleLost);

                        if (cadObject is CapillaryObject)
                        {

                            CapillaryObject capillary = (CapillaryObject)cadObject;
                            double ahole = Translator.Singleton.Convert2Millimeters(capillary.HoleSize , 3 ) / 1000 * ( Translator.Singleton.Convert2Millimeters(capillary.HoleSize , 3 ) /1000);
                            double acap = Translator.Singleton.Convert2Millimeters(capillary.Diameter , 3) / 1000 * ( Translator.Singleton.Convert2Millimeters(capillary.Diameter , 3 )/1000);
                            capillary.TubeSpeed = hole.HoleSpeed * ahole / acap;
                        }

                        if (i < arraySize - 1)  // Because the last section has no length
                        {

                                currentSpeed = this.CalculateNewSegmentSpeed(currentSpeed, hole);

                        }
                        else
                        {
                            hole.HoleSpeed = this.CalculateHoleSpeed(this._endcapLost);
                        }


                        lastHole = hole;
                    }
                    else if (cadObject is TpieceObject)
                    {
                        TpieceObject tpieceObject = (TpieceObject)cadObject;

                        tpieceObject.SegmentSpeed = currentSpeed;

                        tpieceObject.FrictionLost = this.CalculateFrictionLoses(tpieceObject, currentSpeed);

                        // If tPiece is the first piece
                        if (lastHole == null)
                        {
                            double height = this.CalcHeight(detector.StartPosition, tpieceObject.StartPosition, true);
                            tpieceObject.TpieceLost = this.CalculateHoleLost(deltaP, currentSpeed, tpieceObject.FrictionLost, exhaustLost, height);
                        }
                        else
                        {
                            double height = this.CalcHeight(lastHole.StartPosition, tpieceObject.StartPosition, false);
                            tpieceObject.TpieceLost = this.CalculateHoleLost(lastHole.HoleLost, tpieceObject.FrictionLost, height);
                        }


                        // A T-piece in the single run splits currentSpeed between its branches and
                        // stores branch 1's loss in DeltaH1.
                        tpieceObject.DeltaH1 = this.EquilibrateDeltaH(tpieceObject.HoleDatabase1,
                            tpieceObject.HoleDatabase2,
                            currentSpeed,
                            ref tpieceObject.V1,
                            ref tpieceObject.V2,
                            tpieceObject.TpieceLost,
                            tpieceObject.StartPosition);

                    }
                }

            }
            else
            {
                // With several runs, the shared part uses friction over a fixed length of 1 at the
                // inlet speed, height from the exhaust end to the detector, and filter or heater
                // drops when any run has one.
                double frictionLost = this.CalculateFrictionLoses(1.0, currentSpeed);
                double totalLength = 0;

                List<CadObject> exhaustPipe = this._resultsDatabase.GetPipeDatabase((int)PipeRun.P4_PIPERUN);

                if (exhaustPipe.Count > 0)
                {
                    totalLength = CalcHeight(((PipeObject)exhaustPipe.Last()).EndPosition, detector.StartPosition, false);
                }

                if (this._resultsDatabase.GetTotalExternalFilters() > 0)
                {
                    deltaP -= this.ReduceDeltaPFromFilter(currentSpeed);
                }
                if (this._resultsDatabase.GetTotalHeaterBoxes() > 0)
                {
                    deltaP -= this.ReduceDeltaPFromHeater(currentSpeed);
                }


                // This head is what every run starts from, so the runs are balanced against a
                // common manifold head.
                double multiplePipeLost = this.CalculateHoleLost(deltaP, currentSpeed, frictionLost, exhaustLost, totalLength );
                // Two runs are balanced with the two-list EquilibrateDeltaH; three or more use the
                // iterative multi-run version.
                if (numOfPipes == 2)
                {
                    double v1 = 0;
                    double v2 = 0;
                    int numberPipe = -1;
                    int numberPipe2 = -1;
                    // Finds the first and second selected indices in ascending order.
                    for (int i = 0; i < detector.GetNumberOfPipes(); i++)
                    {
                        if ((piperuns & (1 << i)) == (1 << i))
                        {
                            if (numberPipe == -1)
                            {
                                numberPipe = i;
                            }
                            else
                            {
                                numberPipe2 = i;
                            }
                        }
                    }
                    this.EquilibrateDeltaH(this._resultsDatabase.GetHoleDatabase(numberPipe),
                        this._resultsDatabase.GetHoleDatabase(numberPipe2), currentSpeed,
                        ref v1, ref v2, multiplePipeLost, detector.StartPosition);
                }
                else
                {
                    this.EquilibrateDeltaH(currentSpeed, multiplePipeLost, detector, piperuns);              
                }




            }

            return currentSpeed;
        }

        /// <summary>
        /// Pressure drop of an external filter
        /// </summary>
        private double ReduceDeltaPFromFilter(double v_zero)
        {
            // Quartic fit in v_zero subtracted from detector pressure. Example: at v = 1 it gives
            // 0.0533 − 0.8325 + 5.7462 + 7.2046 + 34.7760 ≈ 46.95.
            return 0 + 0.05327585 * Math.Pow(v_zero, 4) - 0.83251068 * Math.Pow(v_zero, 3) + 5.74620199 * Math.Pow(v_zero, 2) + 7.20463055 * v_zero + 34.77599285;
        }
        
        /// <summary>
        /// Pressure drop of a heater box
        /// </summary>
        private double ReduceDeltaPFromHeater(double v_zero)
        {
            // Quartic fit for a heater box. Example: at v = 1 it gives 0.0159 − 0.3436 + 4.6239 −
            // 6.0681 + 2.6075 ≈ 0.84.
            return 0 + 0.0159446 * Math.Pow(v_zero, 4) - 0.34357231 * Math.Pow(v_zero, 3) + 4.62387679 * Math.Pow(v_zero, 2) - 6.06812151 * v_zero + 2.60750372;
        }

        /// <summary>
        /// Calculate deltaP difference for two piperuns
        /// </summary>
        /// <param name="currentSpeed">in mts/s</param>
        private double EquilibrateDeltaH(List<CadObject> database1, List<CadObject> database2, double currentSpeed, ref double v1, ref double v2, double multiplePipeLost, Coordinate startPosition)
        {
            // Splits currentSpeed between two branches until their total losses match within
            // 0.001, starting 50/50. Each step scales v1 by (1 − V) and gives v2 the rest, so v1 +
            // v2 always equals currentSpeed.
            v1 = currentSpeed / 2;
            v2 = currentSpeed / 2;

            // Both branches start from the same head multiplePipeLost and use the parent speed for
            // their entry loss.
            double Hp1_before = CalculateDeltaH(database1, v1, multiplePipeLost, currentSpeed, startPosition);
            double Hp2_before = CalculateDeltaH(database2, v2, multiplePipeLost, currentSpeed, startPosition);

            double beta = 10;
            bool positive = true;

            int iterations = 0;

            // The loop stops at MAX_ITERATIONS, on a match or once beta passes 1e6. IterateTPiece
            // resets the counter on each change of direction.
            while (iterations < Calculator.MAX_ITERATIONS &&
                Math.Abs(Hp1_before - Hp2_before) > 0.001 && beta < 1000000)
            {
                iterations++;

                double V = Calculator.IterateTPiece(Hp1_before, Hp2_before, ref beta, ref positive, ref iterations);

                // Example: currentSpeed 4, v1 = 2 and V = 0.1 give v1 = 1.8 and v2 = 2.2, moving
                // speed toward the branch with the smaller loss.
                v1 = v1 * (1 - V);
                v2 = currentSpeed - v1;



                Hp1_before = CalculateDeltaH(database1, v1, multiplePipeLost, currentSpeed, startPosition);
                Hp2_before = CalculateDeltaH(database2, v2, multiplePipeLost, currentSpeed, startPosition);
            }


            // A mismatch still above 1 marks the trial as failed, so the inlet-speed search does
            // not settle on it.
            if (Math.Abs(Hp1_before - Hp2_before) > 1)
            {
                _endcapLost = 1e20;
                _newEndcapLost = 0;
            }
            

            // Returns branch 1's loss, which the T-piece callers store as DeltaH1.
            return Hp1_before;
        }

        /// <summary>
        /// Calculate deltaP difference for several piperuns
        /// </summary>
        /// <param name="currentSpeed">in mts/s</param>
        private double EquilibrateDeltaH(double currentSpeed, double multiplePipeLost, DetectorObject detector, int pipes)
        {
            // Initialize all the variables for the iteration process
            double[] v = new double[detector.GetNumberOfPipes()];
            // The arrays are indexed by pipe number, and entries of unselected runs stay zero so
            // that they add nothing to the sums.
            double[] deltah = new double[detector.GetNumberOfPipes()];
            double[] deltahV = new double[detector.GetNumberOfPipes()];
            double lowestErrorToStable = 1e20;
            double[] vToStable = new double[detector.GetNumberOfPipes()];
            int pipesCounter = 0;

            //Calculate number of the piperuns
            for (int i = 0; i < detector.GetNumberOfPipes(); i++)
            {
                if ((pipes & (1 << i)) == (1 << i))
                {
                    pipesCounter++;
                }
            }

            // Calculate all the deltah
            for (int i = 0; i < detector.GetNumberOfPipes(); i++)
            {
                if ((pipes & (1 << i)) == (1 << i))
                {
                    // Every selected run starts with an equal share of the inlet speed.
                    v[i] = currentSpeed / pipesCounter;
                    deltah[i] = this.CalculateDeltaH(this._resultsDatabase.GetHoleDatabase(i), v[i], multiplePipeLost, currentSpeed, detector.StartPosition);
                }
            }

            // Calculate incremental factor and iteration boolean
            double alpha = 0.1;
            // alpha is the amount of speed moved per round; sign tracks whether the worst run was
            // above the mean.
            bool sign = true;

            //Calc the meanDeltaH
            double meanDeltaH = deltah.Sum() / pipesCounter;
            // maxDeltaHIndex starts at 0 even when run 0 is not selected; that run's deviation
            // stays 0 and is replaced by any nonzero one.
            int maxDeltaHIndex = 0;
            // Calculate all deltah-meandeltah and the maximum difference pipe
            for (int i = 0; i < detector.GetNumberOfPipes(); i++)
            {
                if ((pipes & (1 << i)) == (1 << i))
                {
                    deltahV[i] = deltah[i] - meanDeltaH;
                    if (Math.Abs(deltahV[i]) > Math.Abs(deltahV[maxDeltaHIndex]))
                    {
                        maxDeltaHIndex = i;
                    }
                }
            }
            int j = 0;
            // Each round takes alpha of speed from the runs above the mean loss and gives it to
            // those below, shared equally within each group. Example: three runs, one above: it
            // loses 0.1 and the other two gain 0.05 each.
            while (j < Calculator.MAX_ITERATIONS && Math.Abs(deltahV[maxDeltaHIndex]) > 0.001 && alpha > 0.000001)
            {
                j++;
               
                // A change in sign of the worst run's deviation halves alpha and restarts the
                // round counter.
                if (deltahV[maxDeltaHIndex] < 0)
                {
                    if (sign)
                    {
                        j = 0;
                        alpha /= 2.0;
                    }
                    sign = false;
                }
                else
                {
                    if (!sign)
                    {
                        j = 0;
                        alpha /= 2.0;
                    }
                    sign = true;
                }
                int countBiggerZero = 0;
                for (int i = 0; i < detector.GetNumberOfPipes(); i++)
                {
                    if ((pipes & (1 << i)) == (1 << i))
                    {
                        if (deltahV[i] > 0)
                        {
                            countBiggerZero++;
                        }
                    }
                }

                for (int i = 0; i < detector.GetNumberOfPipes(); i++)
                {
                    if ((pipes & (1 << i)) == (1 << i))
                    {
                        if (deltahV[i] > 0)
                        {
                            v[i] = v[i] - alpha / countBiggerZero;
                        }
                        else
                        {
                            v[i] = v[i] + alpha / (pipesCounter - countBiggerZero);
                        }
                        deltah[i] = this.CalculateDeltaH(this._resultsDatabase.GetHoleDatabase(i), v[i], multiplePipeLost, currentSpeed, detector.StartPosition);
                    }
                }
                meanDeltaH = deltah.Sum() / pipesCounter;
                maxDeltaHIndex = 0;
                for (int i = 0; i < detector.GetNumberOfPipes(); i++)
                {
                    if ((pipes & (1 << i)) == (1 << i))
                    {
                        deltahV[i] = deltah[i] - meanDeltaH;
                        if (Math.Abs(deltahV[i]) > Math.Abs(deltahV[maxDeltaHIndex]))
                        {
                            maxDeltaHIndex = i;
                        }
                    }
                }

                // Remembers the split with the smallest worst deviation, which is used if the step
                // collapses.
                if (Math.Abs(deltahV[maxDeltaHIndex]) < lowestErrorToStable)
                {
                    lowestErrorToStable = Math.Abs(deltahV[maxDeltaHIndex]);
                    for (int i = 0; i < detector.GetNumberOfPipes(); i++)
                    {
                        if ((pipes & (1 << i)) == (1 << i))
                        {
                            vToStable[i] = v[i];
                        }

                    }
                }
            }
            
            // Reaching the round limit marks the trial as failed for the inlet-speed search.
            if (j >= Calculator.MAX_ITERATIONS)
            { 
                _endcapLost = 1e20;
                _newEndcapLost = 0;

            }

            // When the step has collapsed, the best split is evaluated again, and whichever end
            // value is larger is scaled by 1 + the smallest error, widening the residual the outer
            // search sees.
            if (alpha < 0.000001)
            {
                //ajustar v
                for (int i = 0; i < detector.GetNumberOfPipes(); i++)
                {
                    if ((pipes & (1 << i)) == (1 << i))
                    {
                        deltah[i] = this.CalculateDeltaH(this._resultsDatabase.GetHoleDatabase(i), vToStable[i], multiplePipeLost, currentSpeed, detector.StartPosition);
                    }
                }
                if (_newEndcapLost > _endcapLost)
                {
                    _newEndcapLost *= (1 + Math.Abs(lowestErrorToStable));
                }
                else
                {
                    _endcapLost *= (1 + Math.Abs(lowestErrorToStable));
                }
                
            }
            // Returns the mean loss over the selected runs.
            return deltah.Sum() / pipesCounter;
        }

        /// <summary>
        /// Calculate H01 delta value
        /// </summary>
        /// <param name="cadList">List of holes</param>
        /// <returns>delta value in metres</returns>
        private static double CalcH01(List<CadObject> cadList)
        {
            // Total branch loss: the FrictionLost of every top-level object, plus the last
            // object's end term. That term is HoleLost for a hole, or FrictionLost again plus
            // DeltaH1 for a T-piece.
            double result = 0;

            for (int i = 0; i < cadList.Count; i++)
            {
                if (cadList[i] is TpieceObject)
                {
                    result += ((TpieceObject)cadList[i]).FrictionLost;
                }
                else if (cadList[i] is HoleObject)
                {
                    result += ((HoleObject)cadList[i]).FrictionLost;
                }
            }

            // An empty list throws here, at the lookup of its last element.
            if (cadList[cadList.Count - 1] is HoleObject)
            {
                result += ((HoleObject)cadList[cadList.Count - 1]).HoleLost;
            }
            else if (cadList[cadList.Count - 1] is TpieceObject)
            {
                result += ((TpieceObject)cadList[cadList.Count - 1]).FrictionLost +
                    ((TpieceObject)cadList[cadList.Count - 1]).DeltaH1;
            }

            return result;
        }

        /// <summary>
        /// Calculate difference in height between two positions
        /// </summary>
        /// <param name="position1">First position</param>
        /// <param name="position2">Second position</param>
        /// <returns>Height difference in metres</returns>
        private double CalcHeight(Coordinate position1, Coordinate position2, bool exhaustPipe)
        {
            // Vertical difference position2.Y − position1.Y, converted by the Translator and
            // divided by a fixed 50. With exhaustPipe true and an exhaust present, the end of the
            // exhaust's last pipe replaces position1.
            if (exhaustPipe)
            {
                List<CadObject> excahustDatabase = _resultsDatabase.GetPipeDatabase((int)PipeRun.P4_PIPERUN);

                if (excahustDatabase.Count > 0)
                {
                    return (Translator.Singleton.Convert2Meters((position2.Y - ((PipeObject)(excahustDatabase.Last())).EndPosition.Y)
                  , 3) / 50);
                }
            }

            return Translator.Singleton.Convert2Meters((position2.Y - position1.Y), 3) / 50;
        }

        /// <summary>
        /// Iterate air speed
        /// Change increment factor and sign too
        /// </summary>
        private void IterateVZero(ref double v_zero, ref double alpha, double newVZero, ref bool isPositive, double endcapSpeed, double newEndcapSpeed)
        {
            // Callers pass their trial speed as v_zero and their step as alpha. If the end-cap
            // loss exceeds the head reaching it, the speed goes down, otherwise up; each change of
            // direction halves the step and resets the iteration count.
            if (newEndcapSpeed > endcapSpeed)
            {
                if (!isPositive)
                {
                    this._iterations = 0;
                    isPositive = true;

                    // Example: after steps of +0.1, a reversal makes the step 0.05 and the speed
                    // drops by 0.05.
                    alpha = alpha / 2.0;
                }

                v_zero = v_zero - alpha;

            }
            else
            {
                if (isPositive)
                {
                    this._iterations = 0;
                    isPositive = false;

                    alpha = alpha / 2.0;
                }

                v_zero = v_zero + alpha;
            }
        }

        /// <summary>
        /// Iterate tPiece value
        /// </summary>
        /// <param name="deltaH1">current delta H value</param>
        /// <param name="deltaH2">current delta H value</param>
        /// <param name="beta"></param>
        /// <param name="sign"></param>
        /// <param name="iterations"></param>
        /// <returns></returns>
        private static double IterateTPiece(double deltaH1, double deltaH2, ref double beta, ref bool sign, ref int iterations)
        {
            // Se o deltaH1 for maior que o deltaH2 tenho que reduzir o sentido do meu incremento (v1 = v1 - incremento)

            double V = (deltaH1 > deltaH2 ? 1.0 / beta : -1.0 / beta);

            // Returns V = ±1/beta, capped at ±0.1. Each change of sign doubles beta for later
            // steps and resets the caller's counter. Example: beta 10 gives 0.1, a reversal gives
            // −0.1 and sets beta to 20, and the next step is ±0.05.
            if (V < 0)
            {
                V = Math.Max(-0.1, V);
                if (sign)
                {
                    iterations = 0;
                    beta = beta * 2;
                }
                sign = false;
            }
            else
            {
                V = Math.Min(0.1, V);
                if (!sign)
                {
                    iterations = 0;
                    beta = beta * 2;
                }
                sign = true;
            }

            return V;
        }

        /// <summary>
        /// Calculate pipe flow balance
        /// </summary>
        private void CalculatePipeBalance()
        {
            try
            {
                // Reads the occupied-pipe mask again from the drawing instead of taking one from
                // the caller.
                PipecadObjectDatabase pipecadObject = Pipecad.Singleton.ObjectsDatabase;
                double meanFlowRate = 0;

                DetectorObject detector = this._resultsDatabase.GetDetector();

                if (detector != null)
                {
                    int piperuns = pipecadObject.GetOccupiedPipes(detector);

                    int numberOfPipeRuns = detector.GetNumberOfPipes();
                    int numOfOccuppiedPipes = 0;

                    for (int i = 0; i < numberOfPipeRuns; ++i)
                    {
                        if ((piperuns & (1 << i)) == (1 << i))
                        {
                            // Only positive run flows add to the sum, but every occupied run
                            // counts in the divisor.
                            if (_resultsDatabase.GetPipeFlowRate(i) > 0)
                            {
                                meanFlowRate += _resultsDatabase.GetPipeFlowRate(i);
                            }

                            numOfOccuppiedPipes++;
                        }
                    }

                    // mean flow rate
                    meanFlowRate = meanFlowRate / numOfOccuppiedPipes;

                    double totalDifference = 0;
                    for (int i = 0; i < numberOfPipeRuns; ++i)
                    {
                        if ((piperuns & (1 << i)) == (1 << i))
                        {

                            totalDifference += Math.Abs(meanFlowRate - _resultsDatabase.GetPipeFlowRate(i));
                        }
                    }

                    // Balance = 100 − (Σ|mean − run flow|) / detector flow × 100, floored at 0.
                    // Example: runs of 20 and 30 with a detector flow of 50 give a mean of 25,
                    // deviations of 10 and a balance of 80.
                    meanFlowRate = 100 - totalDifference / _resultsDatabase.GetDetectorFlowRate() * 100;

                    if (meanFlowRate < 0)
                    {
                        meanFlowRate = 0;
                    }

                    this._resultsDatabase.SetPipeFlowBalance(meanFlowRate);
                }
            }
            catch
            {
                
            }
        }

        /// <summary>
        /// Calculate transit time for each section of one pipe
        /// </summary>
        /// <param name="treeView">Tree view item</param>
        private void CalculateSectionFlowRates(List<CadObject> holeDatabase, ref double sectionFlowRate, ref double lastHoleFlowRate, TreeViewItem layer)
        {
            try
            {
                foreach (CadObject cadObject in holeDatabase)
                {
                    if (cadObject.Layer == layer)
                    {
                        if (cadObject is HoleObject)
                        {
                            HoleObject hole = (HoleObject)cadObject;
                            if (!(cadObject is EndcapObject) || hole.HoleSize != 0)
                            {
                                hole.HoleTransitTime = sectionFlowRate - lastHoleFlowRate;

                                sectionFlowRate = hole.HoleTransitTime;
                                lastHoleFlowRate = hole.FlowRate;
                            }
                        }
                        else if (cadObject is TpieceObject)
                        {
                            ((TpieceObject)cadObject).HoleTransitTime = sectionFlowRate - lastHoleFlowRate;
                        }
                    }
                }
            }
            catch
            {
                
            }
        }

        /// <summary>
        /// Calculate flow rate and transit time for tpieces
        /// </summary>
        /// <param name="holeDatabase">hole list</param>
        /// <param name="transit">transit time to send to the next T piece</param>
        private void CalcTpieceFlowRates(List<CadObject> holeDatabase, ref double transit)
        {
            // Computes flow rates and cumulative transit for a branch, recursing into nested
            // T-pieces. transit comes in as the time at the branch start and goes out as its
            // slowest path.
            foreach (CadObject cadObject in holeDatabase)
            {
                if (cadObject is HoleObject)
                {
                    HoleObject hole = (HoleObject)cadObject;
                    hole.FlowRate = hole.HoleSpeed * Math.PI *
                        (Translator.Singleton.Convert2Millimeters(hole.HoleSize , 3 ) /1000) * 
                        (Translator.Singleton.Convert2Millimeters(hole.HoleSize , 3 ) /1000 ) * 15000;

                    transit = transit + hole.SectionLength / 10000 / hole.SegmentSpeed;

                    hole.HoleTransitTime = transit;
                }
                else if (cadObject is TpieceObject)
                {
                    TpieceObject tpiece = (TpieceObject)cadObject;
                    transit = transit + tpiece.SectionLength / 10000 / tpiece.SegmentSpeed;

                    double transit2 = transit;
                    double transit3 = transit;

                    this.CalcTpieceFlowRates(tpiece.HoleDatabase1, ref transit2);
                    this.CalcTpieceFlowRates(tpiece.HoleDatabase2, ref transit3);

                    // The branch continues with the slower of the two sub-branches.
                    transit = Math.Max(transit2, transit3);
                }
            }
        }

        /// <summary>
        /// Calculate hole flow balance of a T pice
        /// </summary>
        /// <param name="holeDatabase">T pice hole database</param>
        /// <param name="layer">layer number</param>
        /// <param name="meanholeflow">mean hole flow</param>
        private double CalculateTpieceHoleBalance(List<CadObject> holeDatabase, TreeViewItem layer, double meanholeflow)
        {
            // Sums |mean − flow| over the branch's holes on this layer that have a non-zero size,
            // recursing into nested T-pieces.
            double totalDifference = 0;
            try
            {
                foreach (CadObject cadObject in holeDatabase)
                {
                    if (cadObject.Layer == layer && cadObject is TpieceObject)
                    {
                        TpieceObject tpieceObject = (TpieceObject)cadObject;
                        totalDifference += this.CalculateTpieceHoleBalance(tpieceObject.HoleDatabase1, layer, meanholeflow);
                        totalDifference += this.CalculateTpieceHoleBalance(tpieceObject.HoleDatabase2, layer, meanholeflow);

                    }


                    if (cadObject.Layer == layer && cadObject is HoleObject)
                    {
                        HoleObject hole = (HoleObject)cadObject;
                        if (hole.HoleSize != 0)
                        {
                            totalDifference += Math.Abs(meanholeflow - hole.FlowRate);
                        }
                    }
                }
            }
            catch
            {

            }

            return totalDifference;
        }

        /// <summary>
        /// Calculate hole flow balance
        /// </summary>
        /// <param name="holeDatabase">Hole list</param>
        /// <param name="layer">Layer number</param>
        /// <param name="meanholeflow">Mean hole flow</param>
        private void CalculateHoleBalance(List<CadObject> holeDatabase, TreeViewItem layer, double meanholeflow, int intCount)
        {
            try
            {
                // Balance = 100 − Σ|mean − hole flow| / run flow × 100, floored at 0. Example:
                // holes of 4, 5 and 6 (mean 5, run 15) deviate by 2 in total, giving about 86.7.
                double totalDifference = 0;
                foreach (CadObject cadObject in holeDatabase)
                {
                    if (cadObject.Layer == layer && cadObject is TpieceObject)
                    {
                        TpieceObject tpieceObject = (TpieceObject)cadObject;
                        totalDifference += this.CalculateTpieceHoleBalance(tpieceObject.HoleDatabase1, layer, meanholeflow);
                        totalDifference += this.CalculateTpieceHoleBalance(tpieceObject.HoleDatabase2, layer, meanholeflow);

                    }


                    if (cadObject.Layer == layer && cadObject is HoleObject)
                    {
                        HoleObject hole = (HoleObject)cadObject;
                        // At the top level only end caps of size 0 are left out, while in branches
                        // any zero-size hole is left out.
                        if (!(cadObject is EndcapObject) || hole.HoleSize != 0)
                        {
                            totalDifference += Math.Abs(meanholeflow - hole.FlowRate);
                        }
                    }
                }
                // A run with zero stored flow gets a balance of 0 instead of a division by zero.
                if (_resultsDatabase.GetPipeFlowRate(intCount) == 0)
                {
                    totalDifference = 0;
                }
                else
                {
                    totalDifference = 100 - totalDifference / _resultsDatabase.GetPipeFlowRate(intCount) * 100;

                    if (totalDifference < 0)
                    {
                        totalDifference = 0;
                    }
                }

                this._resultsDatabase.SetPipeHoleBalance(intCount, totalDifference);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Calculate total flow rate
        /// </summary>
        /// <param name="holeDatabase">Hole list</param>
        /// <param name="layer">Layer number</param>
        /// <param name="numOfHoles">Number of holes</param>
        /// <returns>total flow rate value</returns>
        private double CalculateTotalFlowRate(List<CadObject> holeDatabase, TreeViewItem layer, ref int numOfHoles)
        {
            // Adds the FlowRate of every hole on the layer with a non-zero size, recursing into
            // that layer's T-pieces. numOfHoles is incremented, not reset, so callers must set it
            // to 0 first.
            double totalFlowRate = 0;

            try
            {
                foreach (CadObject cadObject in holeDatabase)
                {
                    if ((cadObject is TpieceObject) && cadObject.Layer == layer)
                    {
                        TpieceObject tpieceObject = (TpieceObject)cadObject;
                        totalFlowRate += this.CalculateTotalFlowRate(tpieceObject.HoleDatabase1, layer, ref numOfHoles);
                        totalFlowRate += this.CalculateTotalFlowRate(tpieceObject.HoleDatabase2, layer, ref numOfHoles);
                    }


                    if ((cadObject is HoleObject) && cadObject.Layer == layer)
                    {
                        HoleObject hole = (HoleObject)cadObject;
                        if (hole.HoleSize != 0)
                        {
                            totalFlowRate += hole.FlowRate;
                            numOfHoles++;
                        }
                    }
                }
            }
            catch
            {
            }

            return totalFlowRate;
        }

        /// <summary>
        /// Calculate aspirator flow rates
        /// </summary>
        /// <param name="detector">DetectorObject</param>
        /// <param name="piperuns"></param>
        private void CalculateAspiratorFlowRates(DetectorObject detector, int piperuns)
        {
            try
            {
                double totalFlowRate = 0;
                // problems stays true while every selected run's total is non-negative; one
                // negative total stores 0 as the detector flow.
                bool problems = true;

                for (int i = 0; i < detector.GetNumberOfPipes(); i++)
                {
                    if ((piperuns & (1 << i)) == (1 << i))
                    {
                        List<CadObject> holeDatabase = this._resultsDatabase.GetHoleDatabase(i);

                        int numberOfHoles = 0;
                        TreeViewItem piperun = (TreeViewItem)detector.Layer.Items[i];

                        double flowRate = this.CalculateTotalFlowRate(holeDatabase, piperun, ref numberOfHoles);
                        if (flowRate < 0)
                        {
                            problems = false;
                        }


                        // Each selected run's total is stored, and the detector's temperature and
                        // pressure are copied into the results alongside it.
                        this._resultsDatabase.SetPipeFlowRate(i, flowRate);
                        this._resultsDatabase.SetDetectorTemperature(detector.Temperature);
                        this._resultsDatabase.SetDetectorPressure(detector.Pressure);

                        totalFlowRate += flowRate;
                    }
                }

                if (problems)
                {
                    this._resultsDatabase.SetDetectorFlowRate(totalFlowRate);
                }
                else
                {
                    this._resultsDatabase.SetDetectorFlowRate(0);
                }
            }
            catch
            {
                
            }
        }

        /// <summary>
        /// Calculate hole sensitivity
        /// </summary>
        /// <param name="holeList">Cad objects in scroll list</param>
        /// <param name="detector">Detector object</param>
        private void CalcHoleSensitivity(List<CadObject> holeList,
            DetectorObject detector,
            TreeViewItem piperun,
            int intCount)
        {
            try
            {
                // flow rate do detector
                double detectorFlowRate = this._resultsDatabase.GetDetectorFlowRate();

                if (holeList != null)
                {
                    foreach (CadObject cadObject in holeList)
                    {
                        if (cadObject is HoleObject)
                        {
                            // flow rate da pipe

                            double pipeFlowRate = this._resultsDatabase.GetPipeFlowRate(intCount);
                            // Top-level holes get their sensitivity from the run's stored flow,
                            // the detector flow and the detector's sensitivity.
                            double sensibilidade = ((HoleObject)cadObject).CalcHoleSensitivity(pipeFlowRate, detectorFlowRate, detector.Sensitivity);
                            ((HoleObject)cadObject).HoleSensitivity = sensibilidade;
                        }
                        if (cadObject is TpieceObject)
                        {
                            TpieceObject tpieceObject = (TpieceObject)cadObject;
                            // Branch holes go through the other overload, which passes the
                            // detector flow as both of its first two arguments.
                            this.CalcHoleSensitivity(tpieceObject.HoleDatabase1, detector, detectorFlowRate);
                            this.CalcHoleSensitivity(tpieceObject.HoleDatabase2, detector, detectorFlowRate);

                        }
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Calculate hole sensitivity
        /// </summary>
        /// <param name="holeDatabase">Cad objects in scroll list</param>
        /// <param name="detector">Detector object</param>
        /// <param name="detectorFlowRate">Detector flow rate</param>
        private void CalcHoleSensitivity(List<CadObject> holeDatabase, DetectorObject detector, double detectorFlowRate)
        {
            try
            {
                if (holeDatabase != null)
                {
                    foreach (CadObject cadObject in holeDatabase)
                    {
                        if (cadObject is HoleObject)
                        {
                            // The detector flow is read again for each hole here, while
                            // detectorFlowRate is the value captured by the caller.
                            double sensibilidade = ((HoleObject)cadObject).CalcHoleSensitivity(this._resultsDatabase.GetDetectorFlowRate(), detectorFlowRate, detector.Sensitivity);
                            ((HoleObject)cadObject).HoleSensitivity = sensibilidade;
                        }
                        if (cadObject is TpieceObject)
                        {
                            TpieceObject tpieceObject = (TpieceObject)cadObject;
                            this.CalcHoleSensitivity(tpieceObject.HoleDatabase1, detector, detectorFlowRate);
                            this.CalcHoleSensitivity(tpieceObject.HoleDatabase2, detector, detectorFlowRate);

                        }
                    }
                }
            }
            catch
            {
            }
        }
    }
}
