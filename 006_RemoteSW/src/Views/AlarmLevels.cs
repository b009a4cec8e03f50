/*
 * Alarm state of one histogram alarm indicator, from idle up to the first fire level.
 */
namespace RemoteSW.Views
{
    public enum AlarmLevels
    {
        Idle,
        PreAlarmLevel,
        AuxLevel,
        Fire1Level
    }
}
