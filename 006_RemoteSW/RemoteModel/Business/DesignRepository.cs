/*
 * Repository the views get in the designer: a detector of each family, so the grids show rows.
 */
using ZensaVel;

namespace RemoteModel.Business
{
    public class DesignRepository : DeviceRepository
    {
        public DesignRepository()
        {
            TelrovexDetector telrovex = new TelrovexDetector(33);
            telrovex.Settings.DevInfo.DeviceType = DeviceType.StratosMicra25;
            telrovex.Settings.DevInfo.DeviceText = "Design detector";
            AddDevice(telrovex);

            MultisenseDetector multisense = new MultisenseDetector(34);
            multisense.Settings.DevInfo.DeviceType = DeviceType.ModuLaserAdvancedDetector;
            multisense.Settings.DevInfo.DeviceText = "Design detector";
            AddDevice(multisense);
        }
    }
}
