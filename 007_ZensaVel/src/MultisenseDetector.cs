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

        
        public MultisenseDetector()
        {
            this.Settings = new MultisenseDetectorSettings();
            this.ChartRecord = new MultisenseChartRecord();
            this.DevStatus = new DeviceStatus();
        }

       
    }
}
