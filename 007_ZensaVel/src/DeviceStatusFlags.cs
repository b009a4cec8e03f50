/*
 * Groups the alarm, fault, warning and setup flag sets of a device.
 */
namespace ZensaVel
{
    public class DeviceStatusFlags
    {
        public AlarmFlags AlarmsFlags { get; set; }

        public FaultFlags FaultsFlags { get; set; }

        public WarningFlags WarningsFlags { get; set; }

        public SetupFlags SetupFlags { get; set; }

        /// <summary>
        /// Sets every group to its None value. The second constructor takes all four groups at
        /// once.
        /// </summary>
        public DeviceStatusFlags()
        {
            this.AlarmsFlags = AlarmFlags.None;
            this.FaultsFlags = FaultFlags.None;
            this.WarningsFlags = WarningFlags.None;
            this.SetupFlags = SetupFlags.None;
        }

        public DeviceStatusFlags(AlarmFlags alarms, FaultFlags faults, WarningFlags warnings, SetupFlags setups)
        {
            this.AlarmsFlags = alarms;
            this.FaultsFlags = faults;
            this.WarningsFlags = warnings;
            this.SetupFlags = setups;
        }


       
    }
   
}
