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
        public ChartRecord ChartRecord { get; set; }

        /// <summary>
        /// Default object constructor
        /// </summary>
        public Detector()
        {
            // Defaults to one pipe. The Device constructor has already run, so the next line
            // replaces its DeviceSettings.
            NumOfPipes = 1;
            Settings = new DetectorSettings();
            ChartRecord = new ChartRecord();
        }

    }

}
