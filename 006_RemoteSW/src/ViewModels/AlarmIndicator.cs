/*
 * Pairs an alarm number with its AlarmLevels state; both are set by the constructor and can be
 * changed afterwards.
 */
using RemoteSW.Views;

namespace RemoteSW.ViewModels
{
    public class AlarmIndicator
    {
        public int AlarmNumber { get; set; }
        public AlarmLevels AlarmState { get; set; }

        public AlarmIndicator(int alarmNumber, AlarmLevels alarmState)
        {
            AlarmNumber = alarmNumber;
            AlarmState = alarmState;
        }
    }
}
