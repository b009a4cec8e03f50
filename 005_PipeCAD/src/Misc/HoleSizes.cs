/*
 * Holds the default sizes for new holes, endcaps, capillaries and bends, the point radius and two
 * display switches, and raises PropertyChanged from every setter. The constructor first takes the
 * metric or US factory constants, then overwrites each one with its value from the settings file
 * when the matching Check method accepts it, and finally publishes the instance as Singleton. The
 * validators are static and read Translator.Singleton.IsUSLanguage on each call, so the same
 * number can pass in one unit system and fail in the other. Dispose only clears the static
 * reference.
 */
using System.ComponentModel;
using PipeCAD.Core;
using PipeCAD.Languages;

namespace PipeCAD.Misc
{
    /// <summary>
    /// Default sizes of new holes, endcaps, capillaries and bends, the sampling point radius, and whether
    /// point radii and references are drawn. Sizes are in mm (inches in US mode), lengths and radius in
    /// metres (feet). Every change is announced, so the drawn objects repaint their points and references.
    /// </summary>
    public class HoleSizes : INotifyPropertyChanged
    {
        /// <summary>
        /// Assigned as the last step of the constructor, so it refers to the most recently built
        /// instance; Dispose sets it back to null.
        /// </summary>
        public static HoleSizes Singleton;

        public event PropertyChangedEventHandler PropertyChanged;

        private double _holeSize;
        private double _endcapSize;
        private double _capillarySize;
        private double _capillaryLength;
        private double _capillaryBore;
        private double _bendRadius;
        private double _pointRadius;
        private bool _pointDisplayed;
        private bool _referenceDisplayed;

        /// <summary>
        /// The setters do no range checks and raise the event even when the value has not changed;
        /// the Check methods below are separate and must be called on their own.
        /// </summary>
        public double HoleSize { get { return _holeSize; } set { _holeSize = value; OnPropertyChanged("HoleSize"); } }
        public double EndcapSize { get { return _endcapSize; } set { _endcapSize = value; OnPropertyChanged("EndcapSize"); } }
        public double CapillarySize { get { return _capillarySize; } set { _capillarySize = value; OnPropertyChanged("CapillarySize"); } }
        public double CapillaryLength { get { return _capillaryLength; } set { _capillaryLength = value; OnPropertyChanged("CapillaryLength"); } }
        public double CapillaryBore { get { return _capillaryBore; } set { _capillaryBore = value; OnPropertyChanged("CapillaryBore"); } }
        public double BendRadius { get { return _bendRadius; } set { _bendRadius = value; OnPropertyChanged("BendRadius"); } }
        public double PointRadius { get { return _pointRadius; } set { _pointRadius = value; OnPropertyChanged("PointRadius"); } }
        public bool PointDisplayed { get { return _pointDisplayed; } set { _pointDisplayed = value; OnPropertyChanged("PointDisplayed"); } }
        public bool ReferenceDisplayed { get { return _referenceDisplayed; } set { _referenceDisplayed = value; OnPropertyChanged("ReferenceDisplayed"); } }

        /// <summary>
        /// Starts from the factory defaults of the unit system, takes the valid values of the settings
        /// file and becomes the current hole sizes.
        /// </summary>
        public HoleSizes()
        {
            // The unit system is read once, here; values already stored are not converted if the
            // language changes later.
            bool us = Translator.Singleton.IsUSLanguage;
            _holeSize = us ? Common.HOLE_US_DEFAULT_SIZE : Common.HOLE_DEFAULT_SIZE;
            _endcapSize = us ? Common.ENDCAP_US_DEFAULT_SIZE : Common.ENDCAP_DEFAULT_SIZE;
            _capillarySize = us ? Common.CAPILLARY_US_DEFAULT_SIZE : Common.CAPILLARY_DEFAULT_SIZE;
            _capillaryLength = us ? Common.CAPILLARY_US_DEFAULT_LENGTH : Common.CAPILLARY_DEFAULT_LENGTH;
            _capillaryBore = us ? Common.CAPILLARY_US_DEFAULT_BORE : Common.CAPILLARY_DEFAULT_BORE;
            _bendRadius = us ? Common.BENDRADIUS_US_DEFAULT : Common.BENDRADIUS_DEFAULT;
            _pointRadius = us ? Common.POINTRADIUS_US_DEFAULT : Common.POINTRADIUS_DEFAULT;
            // Writes the fields directly, so no PropertyChanged is raised while the object is
            // being built.
            FillDataFromXml();
            Singleton = this;
        }

        public void Dispose()
        {
            Singleton = null;
        }

        private void FillDataFromXml()
        {
            // All reads share one try block: if any read or parse throws, the remaining settings
            // are skipped and keep their defaults, while those already read stay.
            try
            {
                double value = ReadHoles(XmlReader.InternalNode.HOLESIZE);
                // A stored value outside the allowed range is dropped and the factory default
                // stays, for example a hole size above MAX_HOLESIZE.
                if (CheckHoleSize(value) == ErrorMsg.ErrorType.ERR_NOERROR) { _holeSize = value; }
                value = ReadHoles(XmlReader.InternalNode.ENDCAPSIZE);
                // The endcap limit depends on the pipe type that is current at this moment, so the
                // same stored value can be accepted at one start and rejected at another.
                if (CheckEndcapSize(value) == ErrorMsg.ErrorType.ERR_NOERROR) { _endcapSize = value; }
                value = ReadHoles(XmlReader.InternalNode.CAPILLARYSIZE);
                if (CheckCapillarySize(value) == ErrorMsg.ErrorType.ERR_NOERROR) { _capillarySize = value; }
                value = ReadHoles(XmlReader.InternalNode.CAPILLARYLENGTH);
                if (CheckCapillaryLength(value) == ErrorMsg.ErrorType.ERR_NOERROR) { _capillaryLength = value; }
                value = ReadHoles(XmlReader.InternalNode.CAPILLARYBORE);
                if (CheckCapillaryBore(value) == ErrorMsg.ErrorType.ERR_NOERROR) { _capillaryBore = value; }
                value = ReadHoles(XmlReader.InternalNode.BENDRADIUS);
                if (CheckBendRadius(value) == ErrorMsg.ErrorType.ERR_NOERROR) { _bendRadius = value; }
                value = ReadHoles(XmlReader.InternalNode.POINTRADIUS);
                if (CheckPointRadius(value) == ErrorMsg.ErrorType.ERR_NOERROR) { _pointRadius = value; }

                // The display switches are stored by the Options menu in the snap grid section
                _pointDisplayed = XmlReader.Singleton.GetInternalData(XmlReader.InternalTitle.SNAP, XmlReader.InternalNode.POINTRADIUS) == "1";
                // Only the exact text "1" turns a switch on; any other text, or a missing entry,
                // leaves it off.
                _referenceDisplayed = XmlReader.Singleton.GetInternalData(XmlReader.InternalTitle.SNAP, XmlReader.InternalNode.REFERENCES) == "1";
            }
            catch
            {
            }
        }

        /// <summary>
        /// All seven sizes come from the HOLES section and are parsed by Translator's parser rather
        /// than by double.Parse.
        /// </summary>
        private static double ReadHoles(XmlReader.InternalNode node)
        {
            return Translator.Singleton.DoubleParse(XmlReader.Singleton.GetInternalData(XmlReader.InternalTitle.HOLES, node));
        }

        private void OnPropertyChanged(string name)
        {
            // Copies the delegate into a local so that a subscriber removed between the null test
            // and the call cannot leave a null to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        #region Validators

        /// <summary>
        /// Both ends are inclusive, and the metric or US pair is chosen inside InRange.
        /// </summary>
        public static ErrorMsg.ErrorType CheckHoleSize(double holeSize)
        {
            return InRange(holeSize, Common.MIN_HOLESIZE, Common.MAX_HOLESIZE, Common.MIN_US_HOLESIZE, Common.MAX_US_HOLESIZE)
                ? ErrorMsg.ErrorType.ERR_NOERROR : ErrorMsg.ErrorType.ERR_CADOBJECT_HOLESIZE;
        }

        /// <summary>
        /// From 0 (a closed endcap) to the inner diameter of the current pipe type
        /// </summary>
        public static ErrorMsg.ErrorType CheckEndcapSize(double endcapSize)
        {
            // This becomes the upper bound, so the limit follows the current pipe type when a pipe
            // type manager exists.
            double innerDiameter;
            if (PipeTypeManager.pipeTypeManager != null)
            {
                innerDiameter = PipeTypeManager.pipeTypeManager.InsideDiameter;
            }
            else
            {
                // Without a pipe type manager, the default inner diameter of the unit system is
                // used instead.
                innerDiameter = Translator.Singleton.IsUSLanguage ? Common.DEFAULT_US_INTERNALDIAMETER : Common.DEFAULT_INTERNALDIAMETER;
            }

            // Both 0 and a value equal to the inner diameter are accepted; only negative values or
            // values above it fail.
            if (endcapSize < 0 || endcapSize > innerDiameter)
            {
                return ErrorMsg.ErrorType.ERR_HOLESIZE_ENDCAPSIZE;
            }
            return ErrorMsg.ErrorType.ERR_NOERROR;
        }

        /// <summary>
        /// The hole drilled in the pipe for a capillary has the limits of a sampling hole
        /// </summary>
        public static ErrorMsg.ErrorType CheckCapillarySize(double capillarySize)
        {
            return InRange(capillarySize, Common.MIN_HOLESIZE, Common.MAX_HOLESIZE, Common.MIN_US_HOLESIZE, Common.MAX_US_HOLESIZE)
                ? ErrorMsg.ErrorType.ERR_NOERROR : ErrorMsg.ErrorType.ERR_CADOBJECT_CAPILLARYDIAMETER;
        }

        public static ErrorMsg.ErrorType CheckCapillaryLength(double capillaryLength)
        {
            // Only the upper limit depends on the unit system; the lower bound is 0 in both.
            double max = Translator.Singleton.IsUSLanguage ? Common.MAX_US_CAPILLARY_LENGTH : Common.MAX_CAPILLARY_LENGTH;
            // Unlike InRange, the lower bound here is exclusive: a length of 0 fails while a
            // length equal to max passes.
            if (capillaryLength <= 0 || capillaryLength > max)
            {
                return ErrorMsg.ErrorType.ERR_CADOBJECT_CAPILLARYLENGTH;
            }
            return ErrorMsg.ErrorType.ERR_NOERROR;
        }

        public static ErrorMsg.ErrorType CheckCapillaryBore(double capillaryBore)
        {
            return InRange(capillaryBore, Common.MIN_CAPILLARY_BORE, Common.MAX_CAPILLARY_BORE, Common.MIN_US_CAPILLARY_BORE, Common.MAX_US_CAPILLARY_BORE)
                ? ErrorMsg.ErrorType.ERR_NOERROR : ErrorMsg.ErrorType.ERR_HOLESIZE_CAPILLARYBORE;
        }

        public static ErrorMsg.ErrorType CheckBendRadius(double bendRadius)
        {
            return InRange(bendRadius, Common.MIN_BEND_RADIUS, Common.MAX_BEND_RADIUS, Common.MIN_US_BEND_RADIUS, Common.MAX_US_BEND_RADIUS)
                ? ErrorMsg.ErrorType.ERR_NOERROR : ErrorMsg.ErrorType.ERR_HOLESIZE_BENDRADIUS;
        }

        public static ErrorMsg.ErrorType CheckPointRadius(double pointRadius)
        {
            return InRange(pointRadius, Common.MIN_POINT_RADIUS, Common.MAX_POINT_RADIUS, Common.MIN_US_POINT_RADIUS, Common.MAX_US_POINT_RADIUS)
                ? ErrorMsg.ErrorType.ERR_NOERROR : ErrorMsg.ErrorType.ERR_HOLESIZE_POINTRADIUS;
        }

        /// <summary>
        /// Only one of the two pairs is tested, depending on the current language. A NaN value
        /// fails both comparisons and is therefore rejected.
        /// </summary>
        private static bool InRange(double value, double min, double max, double usMin, double usMax)
        {
            if (Translator.Singleton.IsUSLanguage)
            {
                return value >= usMin && value <= usMax;
            }
            return value >= min && value <= max;
        }

        #endregion
    }
}
