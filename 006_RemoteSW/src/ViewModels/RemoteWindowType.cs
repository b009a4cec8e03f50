/*
 * The windows a WindowActionEventArgs can name.
 */
namespace RemoteSW.ViewModels
{
    /// <summary>
    /// Lists one member per window, eighteen in all, valued 0 to 17 in declared order, so inserting
    /// or reordering members changes their numbers.
    /// </summary>
    public enum RemoteWindowType
    {
        CommunicationSettings,
        DeviceSettings,
        BusViewer,
        ChartRecord,
        SelectedChartMode,
        EventLog,
        SelectedEventLogMode,
        Histogram,
        Scan,
        Language,
        Relays,
        About,
        StressTestLog,
        StressTestChart,
        FirmwareUpgrade,
        Timer,
        MultisenseFilters,
        TelrovexFilters
    }
}
