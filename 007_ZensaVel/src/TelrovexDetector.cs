/*
 * Detector variant whose settings and chart record are the Telrovex types.
 */
namespace ZensaVel
{
    /// <summary>
    /// Detector instance (Telrovex class)
    /// </summary>
    public class TelrovexDetector : Detector
    {

        /// <summary>
        /// Default object constructor
        /// </summary>
        public TelrovexDetector()
        {
            // Both assignments replace objects that the Detector constructor created first.
            Settings = new TelrovexDetectorSettings();
            Chart = new TelrovexChartRecord();
        }

        public TelrovexDetector(byte address)
            : this()
        {
            Address = address;
            Settings.DevInfo = new DeviceInfoTelrovex { DeviceAddress = address };
        }

    }

}
