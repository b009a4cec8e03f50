/*
 * Telrovex detector that sets four pipes and an HSSD2 chart record at construction.
 */
namespace ZensaVel
{
    public class Hssd2Detector : TelrovexDetector
    {
        public Hssd2Detector()
            : base()
        {
            this.NumOfPipes = 4;
            this.Chart = new HSSD2ChartRecord();
        }

        public Hssd2Detector(byte address)
            : this()
        {
            Address = address;
            Settings.DevInfo = new DeviceInfoTelrovex { DeviceAddress = address };
        }
    }
}
