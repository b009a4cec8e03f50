/*
 * Detector device that carries a pipe count and a chart record next to the inherited settings.
 */
namespace ZensaVel
{
    /// <summary>
    /// Abstraction of a Detector instance
    /// </summary>
    public class Detector : Device
    {

        /// <summary>
        /// Number of detector pipes
        /// </summary>
        public int NumOfPipes { get; set; }

        /// <summary>
        /// Chart Record
        /// </summary>
        public ChartRecord Chart { get; set; }

        /// <summary>
        /// Last histogram read from the detector
        /// </summary>
        public DeviceHistogram DevHistogram { get; set; }

        /// <summary>
        /// Last short poll answer of the detector
        /// </summary>
        public DeviceShortPoll ShortPoll { get; set; }

        /// <summary>
        /// Default object constructor
        /// </summary>
        public Detector()
        {
            // Defaults to one pipe. The Device constructor has already run, so the next line
            // replaces its DeviceSettings.
            NumOfPipes = 1;
            Settings = new DetectorSettings();
            Chart = new ChartRecord();
            DevHistogram = new DeviceHistogram();
            ShortPoll = new DeviceShortPoll();
        }

    }

}
