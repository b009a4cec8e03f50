/*
 * States of the core. CurrentState holds the main operation, CurrentSubstate the step of a
 * longer one (the file transfers of a firmware upgrade), and OperationFinished names the
 * operation that ended. The order counts: the chart record window closes when an operation
 * numbered 2 or less (Start, Disconnected, Disconnecting) ends.
 */
namespace RemoteModel.Core
{
    public enum MainState
    {
        /// <summary>
        /// A device operation started with StartExecuteOperation.
        /// </summary>
        Start,
        Disconnected,
        Disconnecting,
        Connecting,
        Connected,
        Idle,
        Error,
        BusScanning,
        ReadingShortPoll,
        ReadingHistogram,
        ReadingEventLog,
        ErasingEventLog,
        ReadingChartRecord,
        ReadingChartLive,
        ErasingChartRecord,
        UpgradingFirmware,
        /// <summary>
        /// Substate of UpgradingFirmware while a file is written to the device.
        /// </summary>
        WritingFile,
        /// <summary>
        /// Substate of UpgradingFirmware while the device installs a written file.
        /// </summary>
        UpgradingFile,
        MasterReset,
        SendingPutCommand,
        Listening,
        StoppingListen,
        /// <summary>
        /// Reading settings, date and time or identity from a device.
        /// </summary>
        SendingGetCommand
    }
}
