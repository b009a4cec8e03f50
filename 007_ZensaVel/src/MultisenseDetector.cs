/*
 * Multisense detector that creates its settings, chart record and status objects at construction,
 * so none of them starts null.
 */
namespace ZensaVel
{
    ///<summary>Multisense Class</summary>
    public class MultisenseDetector : Detector
    {

        public const int NumberInputs = 2;
        public const int NumberOutputs = 3;


        public DeviceStatus DevStatus { get; set; }

        /// <summary>
        /// Chart record that takes the samples of a download stored to file as it arrives,
        /// instead of Chart.
        /// </summary>
        public ChartRecord OfflineChart { get; set; }

        
        public MultisenseDetector()
        {
            this.Settings = new MultisenseDetectorSettings();
            this.Chart = new MultisenseChartRecord();
            this.OfflineChart = new MultisenseChartRecord();
            this.DevStatus = new DeviceStatus();
        }

        public MultisenseDetector(byte address)
            : this()
        {
            Address = address;
            Settings.DevInfo = new DeviceInfoMultisense { DeviceAddress = address };
        }

       
    }
}
