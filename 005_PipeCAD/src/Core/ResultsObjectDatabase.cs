/*
 * Stores a drawing's calculation results and component counts by layer index, and turns them into
 * totals and a bill of materials. Flow, balance, transit time and mean hole flow are four-entry
 * arrays for layers 0 to 3. Bend, socket and clip counts and the pipe, hole and ancillary lists
 * have five entries, index 4 being the exhaust run. TreeViewItem overloads map the item to an
 * index with PiperunManager.GetPipePosition, then range-check it. A TpieceObject in a hole list
 * carries two more hole lists, so counters, flow averages and the BOM walk descend into both.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using PipeCAD.CadObjects;
using PipeCAD.Drawings;
using PipeCAD.Misc;

namespace PipeCAD.Core
{
    /// <summary>
    /// This class holds the calculation results for the 
    /// saved drawings. This class is just like a normal MainObjectDatabase
    /// (the class is very similar to that one even if there is no 
    /// inheritance) which stores cadobjects and other detector info but 
    /// which has all the equations stuff removed and just keeps the results,
    /// so a drawing stored in a file will store one of this ResultsObjectDatabase
    /// instead of one of the original MainObjectDatabase.
    /// 
    /// To be more specific this class holds the number and length of the 
    /// cadobjects, because is used later on the service functionality in
    /// which the user wants to know the BOM of the drawing loaded.
    /// </summary>
    public class ResultsObjectDatabase
    {
        // This is the detector contained for this results,
        // it's the same detector than the original MOD.
        private DetectorObject _detector;
            
        // Self explanatory.
        public bool _resultsValid;
        /// <summary>
        /// The overall detector flow, read and written through GetDetectorFlowRate and
        /// SetDetectorFlowRate.
        /// </summary>
        public double _totalFlow;
        /// <summary>
        /// A single balance figure across pipe runs, stored as given by SetPipeFlowBalance; nothing
        /// in this class computes it.
        /// </summary>
        public double _pipeBalance;

        /// <summary>
        /// Per-run results indexed 0 to 3; these four arrays have four entries, so the fifth list
        /// slot, index 4, has no flow results.
        /// </summary>
        public double[] _flowRate;
        public double[] _holeBalance;
        public double[] _transitTime;
        public double[] _meanHoleFlow;

        /// <summary>
        /// Copied from the detector in SetDetector, so a later SetAspiratorSpeed can make it differ
        /// from the detector's own value.
        /// </summary>
        public int _aspiratorSpeed;

        /// <summary>
        /// Per-layer fitting counts for indices 0 to 4, set from outside and used by
        /// GetAllComponents as BOM quantities; a zero count adds no BOM line.
        /// </summary>
        public int[] _bends45;
        public int[] _bends90;
        public int[] _sockets;
        public int[] _clips;

        // These members hold the objects (the only difference 
        // with the MOD is that these members and list has already been 
        // initialized in the constructor).
        private List<CadObject>[] _pipeDatabase;
        /// <summary>
        /// Hole lists may hold TpieceObject entries whose HoleDatabase1 and HoleDatabase2 hold
        /// further holes, so the counters below walk them as trees.
        /// </summary>
        private List<CadObject>[] _holeDatabase;
        /// <summary>
        /// Public, unlike the other two object arrays, so outside code can change these per-layer
        /// lists directly; heater boxes, condensation traps and external filters are read from
        /// here.
        /// </summary>
        public List<CadObject>[] _ancillaryDatabase;

        // To avoid calculations errors.
        private const double MIN_DIFF = 0.01;

        /// <summary>
        /// The constructor for the ResultsObjectDatabase
        /// </summary>
        public ResultsObjectDatabase()
        {
            // Placeholder speed until SetDetector copies the detector's own value.
            _aspiratorSpeed = 1;

            // News!
            _flowRate = new double[4];
            // Result arrays cover four runs while count and object arrays cover five; each
            // TreeViewItem overload below checks its index against a bound before indexing.
            _meanHoleFlow = new double[4];
            _holeBalance = new double[4];
            _transitTime = new double[4];
            _bends45 = new int[5];
            _bends90 = new int[5];
            _sockets = new int[5];
            _clips = new int[5];
            _pipeDatabase = new List<CadObject>[5];
            _holeDatabase = new List<CadObject>[5];
            _ancillaryDatabase = new List<CadObject>[5];

            // ...and initialization!
            for (var i = 0; i < 4; i++)
            {
                // New numeric arrays already start at zero, so these assignments only restate that
                // state.
                _meanHoleFlow[i] = 0;
                _flowRate[i] = 0;
                _holeBalance[i] = 0;
                _transitTime[i] = 0;
            }

            for (var i = 0; i < 5; i++)
            {
                _bends45[i] = 0;
                _bends90[i] = 0;
                _sockets[i] = 0;
                _clips[i] = 0;
                // Each slot gets its own empty list, so the list getters return a list for indices
                // 0 to 4 until ClearAll runs or a setter stores null.
                _pipeDatabase[i] = new List<CadObject>();
                _holeDatabase[i] = new List<CadObject>();
                _ancillaryDatabase[i] = new List<CadObject>();
            }
        }

        /// <summary>
        /// Get the mean Hole flow which uses the layer as a index to the array
        /// </summary>
        /// <param name="layer">Layer index</param>
        public double GetMeanHoleFlow(int layer)
        {
            // No range check: layer must be 0 to 3 or the array access throws
            // IndexOutOfRangeException.
            return _meanHoleFlow[layer];
        }

        /// <summary>
        /// Get the mean hole flow given a piperun 
        /// </summary>
        /// <param name="piperun">TreeviewItem pointing to piperun</param>
        public double GetMeanHoleFlow(TreeViewItem piperun)
        {
            // Positions 4 and above return 0 instead of indexing the four-entry array.
            var position = PiperunManager.GetPipePosition(piperun);

            if (position < 4)
            {
                var meanFlow = GetMeanHoleFlow(position);
                return meanFlow;
            }

            return 0;
        }

        /// <summary>
        /// Fetch the totalholeflow
        /// </summary>
        public double GetTotalMeanHoleFlow()
        {
            // Averages only runs whose mean hole flow is positive, so unused runs left at 0 don't
            // pull the result down. Example: values 2, 0, 4, 0 give a total of 6 over 2 runs,
            // result 3; all zeros return 0.
            var total = 0.0d;
            var numberPipes = 0;

            for (var i = 0; i < 4; i++)
            {
                if (GetMeanHoleFlow(i) > 0)
                {
                    total += GetMeanHoleFlow(i);
                    numberPipes++;
                }
            }

            if (numberPipes > 0)
            {
                total /= numberPipes;
            }

            return total;
        }

        /// <summary>
        /// Calculates the best flow used by other method working recursively 
        /// applying it to each CadObject in the given list.
        /// </summary>
        /// <param name="cadList">List of CadObject to use</param>
        /// <param name="meanFlowRate">The mean flow rate</param>
        private double CalcBestFlow(List<CadObject> cadList, double meanFlowRate)
        {
            // Sums the relative deviation of each hole's flow from meanFlowRate. A Tpiece adds the
            // sums of both its branches recursively; every other entry is cast to HoleObject, so
            // any other type in the list throws InvalidCastException.
            var totalError = 0d;
            foreach (var cad in cadList)
            {
                if (cad is TpieceObject)
                {
                    totalError += CalcBestFlow(((TpieceObject)cad).HoleDatabase1, meanFlowRate);
                    totalError += CalcBestFlow(((TpieceObject)cad).HoleDatabase2, meanFlowRate);
                }
                else
                {
                    totalError += System.Math.Abs((((HoleObject)cad).FlowRate - meanFlowRate)/meanFlowRate);
                }
            }
            return totalError;
        }

        /// <summary>
        /// Companion overload for the first pass: returns the summed hole flow of a list and its
        /// Tpiece branches, and adds each hole visited to numHoles, which the caller accumulates
        /// across calls.
        /// </summary>
        private double CalcBestFlow(List<CadObject> cadList, ref int numHoles)
        {
            var totalFlow = 0d;
            foreach (var cad in cadList)
            {
                if (cad is TpieceObject)
                {
                    totalFlow += CalcBestFlow(((TpieceObject)cad).HoleDatabase1, ref numHoles);
                    totalFlow += CalcBestFlow(((TpieceObject)cad).HoleDatabase2, ref numHoles);
                }
                else
                {
                    totalFlow += ((HoleObject)cad).FlowRate;
                    ++numHoles;
                }
            }
            return totalFlow;
        }

        /// <summary>
        /// Get the hole flow balance.
        /// </summary>
        /// <returns>The hole flow balance</returns>
        public double GetTotalHoleFlowBalance()
        {
            // Two passes over layers 0 to 3 only: the first finds the mean flow over every hole,
            // nested ones included, and the second sums each hole's relative deviation from that
            // mean.
            var numberHoles = 0;
            var flowSum = 0d;

            for (var i = 0; i < 4; i++)
            {
                foreach (var o in _holeDatabase[i])
                {
                    if (o is TpieceObject)
                    {
                        flowSum += CalcBestFlow(((TpieceObject)o).HoleDatabase1, ref numberHoles);
                        flowSum += CalcBestFlow(((TpieceObject)o).HoleDatabase2, ref numberHoles);
                    }
                    else
                    {
                        flowSum += ((HoleObject)o).FlowRate;
                        ++numberHoles;
                    }
                }
            }

            // With no holes at all, numberHoles is 0 and this double division gives NaN, which
            // then carries through to the returned value.
            var meanFlow = flowSum/numberHoles;

            var totalError = 0d;
            for (var i = 0; i < 4; i++)
            {
                foreach (var o in _holeDatabase[i])
                {
                    if (o is TpieceObject)
                    {
                        totalError += CalcBestFlow(((TpieceObject) o).HoleDatabase1, meanFlow);
                        totalError += CalcBestFlow(((TpieceObject) o).HoleDatabase2, meanFlow);
                    }
                    else
                    {
                        totalError += System.Math.Abs((((HoleObject) o).FlowRate - meanFlow)/meanFlow);
                    }
                }
            }

            // The balance is 100 minus the mean relative deviation in percent. Example: flows 1.0,
            // 1.2 and 0.8 give mean 1.0 and deviations 0, 0.2 and 0.2. That is 0.4 over 3 holes,
            // so 100*(1-0.1333) = 86.7. Equal flows give 100.
            var balanceOffset = 100*(1 - totalError/numberHoles);

            return balanceOffset;
        }

        /// <summary>
        /// Like the other int-indexed setters, this writes without a range check; layer must be 0
        /// to 3.
        /// </summary>
        public void SetMeanHoleFlow(double meanHoleFlow, int layer)
        {
            _meanHoleFlow[layer] = meanHoleFlow;
        }

        public void SetMeanHoleFlow(double meanHoleFlow, TreeViewItem piperun)
        {
            // Positions 4 and up are ignored, so the value is dropped rather than an exception
            // thrown.
            var position = PiperunManager.GetPipePosition(piperun);

            if (position < 4)
            {
                SetMeanHoleFlow(meanHoleFlow, position);
            }
        }

        /// <summary>
        /// Returns the stored list itself, so callers that add or remove entries change this
        /// database.
        /// </summary>
        public List<CadObject> GetHoleDatabase(int layer)
        {
            return _holeDatabase[layer];
        }

        public List<CadObject> GetHoleDatabase(TreeViewItem piperun)
        {
            // Returns null for positions 6 and above, so callers must check before iterating.
            var position = PiperunManager.GetPipePosition(piperun);

            if (position < 6)
            {
                var holeDatabase = GetHoleDatabase(position);
                return holeDatabase;
            }

            return null;
        }

        /// <summary>
        /// Exposes the array itself; replacing an element through it has the same effect as
        /// SetHoleDatabase.
        /// </summary>
        public List<CadObject>[] GetHoleDatabase()
        {
            return _holeDatabase;
        }

        /// <summary>
        /// Stores the given list reference in the slot. Passing null makes the foreach loops in the
        /// counting methods below throw NullReferenceException for that layer.
        /// </summary>
        public void SetHoleDatabase(List<CadObject> holeDatabase, int layer)
        {
            _holeDatabase[layer] = holeDatabase;
        }

        public List<CadObject> GetPipeDatabase(int layer)
        {
            return _pipeDatabase[layer];
        }

        public List<CadObject> GetPipeDatabase(TreeViewItem piperun)
        {
            // Same mapping as the hole overload: null for positions 6 and above.
            var position = PiperunManager.GetPipePosition(piperun);

            if (position < 6)
            {
                var pipeDatabase = GetPipeDatabase(position);
                return pipeDatabase;
            }

            return null;
        }

        public List<CadObject>[] GetPipeDatabase()
        {
            return _pipeDatabase;
        }

        /// <summary>
        /// This list is read by GetTotalPipeLength, which filters for PipeObject, and by
        /// GetPipeRunLength, which casts every entry to PipeObject.
        /// </summary>
        public void SetPipeDatabase(List<CadObject> pipeDatabase, int layer)
        {
            _pipeDatabase[layer] = pipeDatabase;
        }

        public int GetAspiratorSpeed()
        {
            return _aspiratorSpeed;
        }

        public void SetAspiratorSpeed(int aspiratorSpeed)
        {
            // Overrides the speed copied by SetDetector; nothing here writes it back to the
            // detector.
            _aspiratorSpeed = aspiratorSpeed;
        }

        public bool GetResultsValid()
        {
            return _resultsValid;
        }

        public void SetResultsValid(bool resultsValid)
        {
            // Only stored; none of the getters here check this flag before returning results.
            _resultsValid = resultsValid;
        }

        public double GetDetectorFlowRate()
        {
            return _totalFlow;
        }

        public void SetDetectorFlowRate(double totalFlow)
        {
            _totalFlow = totalFlow;
        }

        public double GetPipeFlowRate(int layer)
        {
            return _flowRate[layer];
        }

        public double GetPipeFlowRate(TreeViewItem piperun)
        {
            var position = PiperunManager.GetPipePosition(piperun);

            if (position < 4)
            {
                var flowRate = GetPipeFlowRate(position);
                return flowRate;
            }

            return 0;
        }

        public void SetPipeFlowRate(int layer, double flowRate)
        {
            _flowRate[layer] = flowRate;
        }

        public void SetDetectorTemperature(double temperature)
        {
            // Writes through to the stored DetectorObject, so SetDetector must have run first.
            // After construction or ClearAll, _detector is null and this throws
            // NullReferenceException.
            _detector.Temperature = temperature;
        }

        public void SetDetectorPressure(double pressure)
        {
            _detector.Pressure = pressure;
        }

        public double GetDetectorTemperature()
        {
            // Reads from the detector object rather than from a field of this class, so a detector
            // must be set.
            return _detector.Temperature;
        }

        public double GetDetectorPressure()
        {
            return _detector.Pressure;
        }

        public double GetPipeTransitTime(int layer)
        {
            return _transitTime[layer];
        }

        public double GetPipeTransitTime(TreeViewItem piperun)
        {
            var position = PiperunManager.GetPipePosition(piperun);

            if (position < 4)
            {
                var transitTime = GetPipeTransitTime(position);
                return transitTime;
            }

            return 0;
        }

        public double GetTotalTransitTime()
        {
            // The overall transit time is the slowest run's time, not a sum. Example: 12, 30, 0
            // and 8 give 30; all zeros give 0.
            var totalTransitTime = _transitTime.Max();

            return totalTransitTime;
        }

        public void SetTransitTime(int layer, double transitTime)
        {
            _transitTime[layer] = transitTime;
        }

        public void SetTransitTime(TreeViewItem piperun, double transitTime)
        {
            var position = PiperunManager.GetPipePosition(piperun);

            if (position < 4)
            {
                SetTransitTime(position, transitTime);
            }
        }

        public double GetPipeHoleBalance(int layer)
        {
            return _holeBalance[layer];
        }

        public double GetPipeHoleBalance(TreeViewItem piperun)
        {
            var position = PiperunManager.GetPipePosition(piperun);

            if (position < 4)
            {
                var pipeBalance = GetPipeHoleBalance(position);
                return pipeBalance;
            }

            return 0;
        }

        public void SetPipeHoleBalance(int layer, double holeBalance)
        {
            _holeBalance[layer] = holeBalance;
        }

        public void SetPipeHoleBalance(TreeViewItem piperun, double holeBalance)
        {
            var position = PiperunManager.GetPipePosition(piperun);

            if (position < 4)
            {
                SetPipeHoleBalance(position, holeBalance);
            }
        }

        public double GetPipeFlowBalance()
        {
            return _pipeBalance;
        }

        public void SetPipeFlowBalance(double pipeBalance)
        {
            _pipeBalance = pipeBalance;
        }

        public double GetTotalPipeLength(bool withoutExhaustPipe = false)
        {
            // Adds straight PipeObject lengths from the pipe lists to the pipe held in Tpiece
            // branches. That branch pipe sits in the hole lists and comes from
            // TpieceObject.GetTotalPipeLength.
            var totalPipeLength = 0.0d;

            for (var i = 0; i < 5; i++)
            {
                // just exhaust
                if (i == 4 && withoutExhaustPipe)
                {
                    // Index 4 is the exhaust run, so passing true leaves it out of the total.
                    continue; 
                }

                // Entries that are not PipeObject are skipped rather than cast.
                var pipeLength =
                    from pipe in _pipeDatabase[i]
                    where pipe is PipeObject
                    select pipe;

                foreach (var p in pipeLength)
                {
                    totalPipeLength += ((PipeObject)p).Length;
                }

                var tpiecePipeLength =
                    from tpiece in _holeDatabase[i]
                    where tpiece is TpieceObject
                    select tpiece;

                foreach (var t in tpiecePipeLength)
                {
                    totalPipeLength += ((TpieceObject)t).GetTotalPipeLength();
                }
            }

            return totalPipeLength;
        }

        public double GetTotalCapillaryLength()
        {
            // Only capillaries held directly in each hole list are measured. This loop does not
            // descend into Tpiece branches, whereas GetCapillaries counts nested ones too.
            var totalCapillaryLength = 0.0d;

            for (var i = 0; i < 5; i++)
            {
                var capillaryLength =
                    from capillary in _holeDatabase[i]
                    where capillary is CapillaryObject
                    select capillary;

                foreach (var c in capillaryLength)
                {
                    totalCapillaryLength += ((CapillaryObject)c).Length;
                }
            }

            return totalCapillaryLength;
        }

        public int GetTotalCapillaries()
        {
            var totalCapillaries = 0;

            for (var i = 0; i < 5; i++)
            {
                // GetCapillaries includes capillaries nested under Tpiece entries.
                totalCapillaries += GetCapillaries(i);
            }

            return totalCapillaries;
        }

        public int GetTotalHeaterBoxes()
        {
            var totalHeaterBoxes = 0;

            for (var i = 0; i < 5; i++)
            {
                // Ancillaries are counted only at the top level of each layer's list; nothing here
                // looks for them under Tpieces.
                totalHeaterBoxes += _ancillaryDatabase[i].Count(s => s is HeaterBoxObject);
            }

            return totalHeaterBoxes;
        }

        public int GetTotalCondensationTraps()
        {
            var totalCondensationTraps = 0;

            for (var i = 0; i < 5; i++)
            {
                totalCondensationTraps += _ancillaryDatabase[i].Count(s => s is CondensationTrapObject);
            }

            return totalCondensationTraps;
        }

        public bool HasExternalFilter(int layer)
        {
            // Layer must be 0 to 4; returns true as soon as one matching ancillary is present.
            var hasFilter = _ancillaryDatabase[layer].Count(s => s is ExternalFilterObject);
            return hasFilter > 0;
        }

        public bool HasHeaterBox(int layer)
        {
            var hasHeaterBox = _ancillaryDatabase[layer].Count(s => s is HeaterBoxObject);
            return hasHeaterBox > 0;
        }

        public int GetTotalExternalFilters()
        {
            var totalExternalFilters = 0;

            for (var i = 0; i < 5; i++)
            {
                totalExternalFilters += _ancillaryDatabase[i].Count(s => s is ExternalFilterObject);
            }

            return totalExternalFilters;
        }

        public int GetTotalTpieces()
        {
            var totalTpieces = 0;

            for (var i = 0; i < 5; i++)
            {
                // The per-layer count includes Tpieces nested inside other Tpieces.
                totalTpieces += GetTpieces(i);
            }

            return totalTpieces;
        }

        public double GetPipeRunLength(int piperun)
        {
            var pipeLength = 0.0d;

            // The foreach casts every entry to PipeObject, so this list must hold only PipeObject
            // instances or InvalidCastException is thrown. GetTotalPipeLength filters instead.
            foreach (PipeObject pipe in _pipeDatabase[piperun])
            {
                pipeLength += pipe.Length;
            }

            var tpieces =
                from tpiece in _holeDatabase[piperun]
                where tpiece is TpieceObject
                select tpiece;

            foreach (TpieceObject tpiece in tpieces)
            {
                pipeLength += tpiece.GetTotalPipeLength();
            }

            return pipeLength;
        }

        public double GetPipeRunLength(TreeViewItem piperun)
        {
            var position = PiperunManager.GetPipePosition(piperun);

            // Accepts positions 0 to 4, matching the five pipe lists, so the exhaust run can be
            // measured here; other positions give 0.
            if (position < 5)
            {
                var pipeLength = GetPipeRunLength(position);
                return pipeLength;
            }

            return 0;
        }

        public int GetTotalEndcaps()
        {
            var totalEndcaps = 0;

            for (var i = 0; i < 5; i++)
            {
                totalEndcaps += GetEndcaps(i);
            }

            return totalEndcaps;
        }

        public void SetBends45(int layer, int bends45)
        {
            // Counts are stored as given; they are not derived from the object lists.
            _bends45[layer] = bends45;
        }

        public int GetBends45(int layer)
        {
            var bends45 = _bends45[layer];

            return bends45;
        }

        public void SetBends90(int layer, int bends90)
        {
            _bends90[layer] = bends90;
        }

        public int GetBends90(int layer)
        {
            var bends90 = _bends90[layer];

            return bends90;
        }

        public void SetSockets(int layer, int sockets)
        {
            _sockets[layer] = sockets;
        }

        public int GetSockets(int layer)
        {
            return _sockets[layer];
        }

        public int GetSockets(TreeViewItem piperun)
        {
            var position = PiperunManager.GetPipePosition(piperun);

            // Returns 0 for positions 6 and above.
            if (position < 6)
            {
                var sockets = GetSockets(position);
                return sockets;
            }

            return 0;
        }

        public void SetClips(int layer, int clips)
        {
            _clips[layer] = clips;
        }

        public int GetClips(int layer)
        {
            var clips = _clips[layer];
            return clips;
        }

        public int GetClips(TreeViewItem piperun)
        {
            var position = PiperunManager.GetPipePosition(piperun);

            if (position < 6)
            {
                var clips = GetClips(position);
                return clips;
            }

            return 0;
        }

        public int GetTpieces(int layer)
        {
            var numberTpieces = 0;

            var tpieces =
                from tpiece in _holeDatabase[layer]
                where tpiece is TpieceObject
                select tpiece;

            // Each top-level Tpiece counts itself plus what TpieceObject.GetTpieces reports
            // beneath it. Example: two Tpieces, the first reporting 1 nested, give 1+1 then 1+0,
            // total 3.
            foreach (var t in tpieces)
            {
                ++numberTpieces;
                numberTpieces += ((TpieceObject)t).GetTpieces();
            }

            return numberTpieces;
        }

        public int GetTpieces(TreeViewItem piperun)
        {
            var position = PiperunManager.GetPipePosition(piperun);

            if (position < 6)
            {
                var tpieces = GetTpieces(position);
                return tpieces;
            }

            return 0;
        }

        public int GetEndcaps(int layer)
        {
            var endcaps = 0;

            // Endcaps held directly in the list count one each; those under a Tpiece come from
            // TpieceObject.GetEndcaps. Entries of other types add nothing.
            foreach (var o in _holeDatabase[layer])
            {
                if (o is EndcapObject)
                {
                    ++endcaps;
                }
                else if (o is TpieceObject)
                {
                    endcaps += ((TpieceObject)o).GetEndcaps();
                }
            }

            return endcaps;
        }

        public int GetEndcaps(TreeViewItem piperun)
        {
            var position = PiperunManager.GetPipePosition(piperun);

            if (position < 6)
            {
                var endcaps = GetEndcaps(position);
                return endcaps;
            }
            return 0;
        }

        public int GetCapillaries(int layer)
        {
            var capillaries = 0;

            // Same walk as GetEndcaps: direct capillaries count one each, and nested ones come
            // from TpieceObject.GetCapillaries.
            foreach (var o in _holeDatabase[layer])
            {
                if (o is CapillaryObject)
                {
                    ++capillaries;
                }
                else if (o is TpieceObject)
                {
                    capillaries += ((TpieceObject)o).GetCapillaries();
                }
            }

            return capillaries;
        }

        public int GetCapillaries(TreeViewItem piperun)
        {
            var position = PiperunManager.GetPipePosition(piperun);

            if (position < 6)
            {
                var capillaries = GetCapillaries(position);
                return capillaries;
            }
            return 0;
        }

        public DetectorObject GetDetector()
        {
            return _detector;
        }

        public void SetDetector(DetectorObject detector)
        {
            // Keeps the reference, so the temperature and pressure setters here change the
            // caller's detector object as well.
            _detector = detector;
            // The speed is copied once; later changes to the detector's speed do not reach
            // _aspiratorSpeed.
            _aspiratorSpeed = detector.AspiratorSpeed;
        }

        public void AddProductToBOM(List<BomProduct> productList, string id, int partNumber, int number = 1)
        {
            // A zero quantity adds nothing, so layers without bends, sockets or clips leave no
            // empty BOM line.
            if (number == 0)
            {
                return;
            }

            // Resolves the product from the id and part number through the XmlReader singleton.
            var productObject = XmlReader.Singleton.GetProductObject(id, partNumber);

            // Products are merged by description, so lookups that resolve to the same description
            // share one BOM line and their counts add up. Example: three Tpiece calls with equal
            // descriptions end as one line with count 3.
            var product = productList
                .Where(x => x.xmlProduct.Description == productObject.Description)
                .FirstOrDefault();

            // It's the first step when we need to create all the product.
            if (product == null)
            {
                // The first time a description appears, a new line starts at the requested
                // quantity.
                var bomProduct = new BomProduct() { xmlProduct = productObject, count = number };
                productList.Add(bomProduct);
                return;
            }

            product.count += number;
        }

        public void GetAllComponents(List<BomProduct> productList, List<CadObject> holeDatabase)
        {
            foreach (var o in holeDatabase)
            {
                // Endcaps and sampling points add one line each. Each Tpiece is itself a BOM
                // entry, then both of its branches are walked recursively. Entries of other types
                // are not listed.
                if (o is EndcapObject)
                {
                    AddProductToBOM(productList, XmlReader.Singleton.GetIdFromNode(XmlReader.Node.ENDCAP), o.PartNumber);
                }
                else if (o is CapillaryObject)
                {
                    AddProductToBOM(productList, XmlReader.Singleton.GetIdFromNode(XmlReader.Node.SAMPLING_POINT), o.PartNumber);
                }
                else if (o is TpieceObject)
                {
                    AddProductToBOM(productList, XmlReader.Singleton.GetIdFromNode(XmlReader.Node.TPIECE), o.PartNumber);

                    GetAllComponents(productList, ((TpieceObject)o).HoleDatabase1);
                    GetAllComponents(productList, ((TpieceObject)o).HoleDatabase2);
                }
            }
        }

        public void GetAllComponents(List<BomProduct> productList)
        {
            // Get the detector.
            var node = DetectorObject.GetXMLNode(_detector.GetDetectorType());
            // The detector goes in first with quantity 1; _detector must be set or this throws.
            var id = XmlReader.Singleton.GetIdFromNode(node);
            AddProductToBOM(productList, id, _detector.PartNumber);

            // And now, the pipes (and the endcaps, holes and TPieces which they
            // are made up with).
            for (var i = 0; i < 5; i++)
            {
                // Hole entries are handled as in the list overload above, including the walk into
                // Tpiece branches.
                foreach (var o in _holeDatabase[i])
                {
                    if (o is EndcapObject)
                    {
                        AddProductToBOM(productList, XmlReader.Singleton.GetIdFromNode(XmlReader.Node.ENDCAP), o.PartNumber);
                    }
                    else if (o is CapillaryObject)
                    {
                        AddProductToBOM(productList, XmlReader.Singleton.GetIdFromNode(XmlReader.Node.SAMPLING_POINT), o.PartNumber);
                    }
                    else if (o is TpieceObject)
                    {
                        AddProductToBOM(productList, XmlReader.Singleton.GetIdFromNode(XmlReader.Node.TPIECE), o.PartNumber);

                        GetAllComponents(productList, ((TpieceObject)o).HoleDatabase1);
                        GetAllComponents(productList, ((TpieceObject)o).HoleDatabase2);
                    }
                }

                // Ancillaries are not nested, so one pass over each layer's list is enough.
                foreach (var o in _ancillaryDatabase[i])
                {
                    if (o is HeaterBoxObject)
                    {
                        AddProductToBOM(productList, XmlReader.Singleton.GetIdFromNode(XmlReader.Node.HEATER_BOX), o.PartNumber);
                    }
                    else if (o is CondensationTrapObject)
                    {
                        AddProductToBOM(productList, XmlReader.Singleton.GetIdFromNode(XmlReader.Node.CONDENSATION_TRAP), o.PartNumber);
                    }
                    else if (o is ExternalFilterObject)
                    {
                        AddProductToBOM(productList, XmlReader.Singleton.GetIdFromNode(XmlReader.Node.EXTERNAL_FILTER), o.PartNumber);
                    }
                }

                // Elbows and sockets use part number 0 with quantities from the per-layer
                // counters, and clips use PipeTypeManager's clip type. Pipe objects themselves add
                // no line in this method.
                AddProductToBOM(productList, XmlReader.Singleton.GetIdFromNode(XmlReader.Node.ELBOW45), 0, _bends45[i]);
                AddProductToBOM(productList, XmlReader.Singleton.GetIdFromNode(XmlReader.Node.ELBOW90), 0, _bends90[i]);
                AddProductToBOM(productList, XmlReader.Singleton.GetIdFromNode(XmlReader.Node.SOCKET), 0, _sockets[i]);
                AddProductToBOM(productList, XmlReader.Singleton.GetIdFromNode(XmlReader.Node.PIPECLIP), PipeTypeManager.pipeTypeManager.ClipType, _clips[i]);
            }
        }

        /// <summary>
        /// This method reset all the CadObject lists empty (used by clones).
        /// </summary>
        public void ResetObjectsLists()
        {
            // Lists are cleared before the array is dropped, so any other holder of the same list,
            // such as one returned by GetHoleDatabase, also sees it empty. Objects are not
            // disposed here, unlike ClearAll.
            if (_pipeDatabase != null)
            {
                foreach (var db in _pipeDatabase)
                {
                    if (db != null)
                    {
                        db.Clear();
                    }
                }
                _pipeDatabase = null;
            }

            if (_holeDatabase != null)
            {
                foreach (var db in _holeDatabase)
                {
                    if (db != null)
                    {
                        db.Clear();
                    }
                }
                _holeDatabase = null;
            }

            if (_ancillaryDatabase != null)
            {
                foreach (var db in _ancillaryDatabase)
                {
                    if (db != null)
                    {
                        db.Clear();
                    }
                }
                _ancillaryDatabase = null;
            }

            // Rebuilds the same five-slot layout as the constructor; result arrays, counters and
            // the detector are left untouched.
            _pipeDatabase = new List<CadObject>[5];
            _holeDatabase = new List<CadObject>[5];
            _ancillaryDatabase = new List<CadObject>[5];

            for (var i = 0; i < 5; i++)
            {
                _pipeDatabase[i] = new List<CadObject>();
                _holeDatabase[i] = new List<CadObject>();
                _ancillaryDatabase[i] = new List<CadObject>();
            }
        }

        public void ClearAll()
        {
            // After this call every array is null, so methods that index them throw until new
            // arrays are assigned. ResetObjectsLists rebuilds only the three object arrays;
            // nothing here restores the result arrays.
            _detector = null;

            _flowRate = null;
            _holeBalance = null;
            _transitTime = null;

            _bends45 = null;
            _bends90 = null;
            _sockets = null;
            _clips = null;

            _meanHoleFlow = null;

            if (_pipeDatabase != null)
            {
                foreach (var db in _pipeDatabase)
                {
                    if (db != null)
                    {
                        foreach (var o in db)
                        {
                            // Disposes each object held directly in the list before the list is
                            // emptied and the array released.
                            o.Dispose();
                        }
                        db.Clear();
                    }
                }
                _pipeDatabase = null;
            }

            if (_holeDatabase != null)
            {
                foreach (var db in _holeDatabase)
                {
                    if (db != null)
                    {
                        foreach (var o in db)
                        {
                            o.Dispose();
                        }
                        db.Clear();
                    }
                }
                _holeDatabase = null;
            }

            if (_ancillaryDatabase != null)
            {
                foreach (var db in _ancillaryDatabase)
                {
                    if (db != null)
                    {
                        foreach (var o in db)
                        {
                            o.Dispose();
                        }
                        db.Clear();
                    }
                }
                _ancillaryDatabase = null;
            }
        }
    }
}
