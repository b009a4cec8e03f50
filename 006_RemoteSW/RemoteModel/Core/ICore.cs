/*
 * What the windows ask of the devices. Every Start*, Connect* and Disconnect call returns at once
 * and the work runs on the core's timer: CurrentState shows the operation while it runs,
 * PropertyChanged reports each change of state, substate, user request and progress, and
 * OperationFinished names the operation when it ends, with the RemoteModel exception that ended
 * it, if any. A call the current state does not allow (another operation running, no link)
 * throws InvalidOperationException whose Message is a translator key. Results are written into
 * the Device objects of the repository.
 */
using System;
using System.ComponentModel;
using System.Net;
using RemoteModel.Model;
using ZensaVel;

namespace RemoteModel.Core
{
    public interface ICore : INotifyPropertyChanged
    {
        event EventHandler<OperationFinishedEventArgs> OperationFinished;

        MainState CurrentState { get; }

        /// <summary>
        /// Step of the running operation (WritingFile or UpgradingFile during UpgradingFirmware),
        /// else Idle.
        /// </summary>
        MainState CurrentSubstate { get; }

        /// <summary>
        /// Pause or abort asked of the running operation, None once it has been served.
        /// </summary>
        AsyncUserRequest UserRequest { get; }

        /// <summary>
        /// Progress of the running operation, 0 to 100 (for a bus scan, of the address range).
        /// </summary>
        double ReceptionProgress { get; }

        /// <summary>
        /// The file being transferred; PropertyChanged reports "FileProgress" when a file header
        /// has been read or the file changes.
        /// </summary>
        FileProgress FileProgress { get; }

        /// <summary>
        /// Set by a window that keeps working with the core between operations (the chart record
        /// window), so others can see that it is in use.
        /// </summary>
        bool OperationInProgress { get; set; }

        /// <summary>
        /// True while the chart record being read is handed on segment by segment, instead of
        /// being kept whole until the end.
        /// </summary>
        bool DynamicFileDownload { get; }

        /// <summary>
        /// The link opened last; describes no link (Serial, Telrovex) before the first connect.
        /// </summary>
        ConnectionInfo ConnectionInfo { get; }

        /// <summary>
        /// Opens a serial port onto the ZensaVel bus. Connecting, then Idle; OperationFinished(Connecting).
        /// </summary>
        void ConnectSerial(string portName);

        /// <summary>
        /// Opens the USB port of a display and its PCI session with the 4-digit password, which
        /// the display checks (refused: ResponseProcessingRemoteModelException). OperationFinished(Connecting).
        /// </summary>
        void ConnectUSB(string portName, int password);

        /// <summary>
        /// Opens a TCP link to a display and its PCI session with the password. OperationFinished(Connecting).
        /// </summary>
        void ConnectEthernet(IPAddress ipAddress, int port, int password);

        /// <summary>
        /// Opens a TCP link to an Ethernet-to-bus converter. OperationFinished(Connecting).
        /// </summary>
        void ConnectEthernetConverter(IPAddress ipAddress, int port);

        /// <summary>
        /// Opens a Bluetooth link to the named adapter on the bus. OperationFinished(Connecting).
        /// </summary>
        void ConnectBluetooth(string deviceName);

        /// <summary>
        /// Ends any running operation and closes the link; Disconnected. OperationFinished(Disconnecting).
        /// </summary>
        void Disconnect();

        /// <summary>
        /// Sends an identity query (V2, or V3 for Multisense) to each address from from to to,
        /// up to retries times with timeout milliseconds each, and adds a device of the class its
        /// answer names to the repository. ReceptionProgress follows the address. OperationFinished(BusScanning).
        /// </summary>
        void StartScanBus(byte from, byte to, int retries, int timeout);
        void PauseScanBus();
        void ResumeScanBus();
        /// <summary>
        /// Ends the scan after the address in hand; the devices found so far stay.
        /// </summary>
        void CancelScanBus();

        /// <summary>
        /// Short poll: fills device.ShortPoll (bargraph, status, faults). OperationFinished(ReadingShortPoll).
        /// </summary>
        void StartShortPoll(Device device);

        /// <summary>
        /// Histogram poll: fills the detector's DevHistogram. OperationFinished(ReadingHistogram).
        /// </summary>
        void StartReadHistogram(Device device);

        /// <summary>
        /// Sends the latch relay poll with the states in the device's Relays. OperationFinished(SendingPutCommand).
        /// </summary>
        void LatchRelays(Device device);

        /// <summary>
        /// Stops polling and reports every frame on the bus through IComManager.ZensaVelMessageReceived.
        /// OperationFinished(Listening) when the listening could not start.
        /// </summary>
        void StartListenZensaVelBus();

        /// <summary>
        /// Ends listening; Idle. OperationFinished(StoppingListen).
        /// </summary>
        void StopListenZensaVelBus();

        /// <summary>
        /// Reads the whole event log into device.DeviceEventLog (legacy event log polls, or the
        /// Multisense event log file). OperationFinished(ReadingEventLog); a cancel ends it with
        /// CancelOfTransmissionFileException.
        /// </summary>
        void StartReadEventLog(Device device);

        /// <summary>
        /// Reads the events between two dates.
        /// </summary>
        void StartReadEventLog(Device device, DateTime startDate, DateTime endDate);

        /// <summary>
        /// Erases the device's event log file. OperationFinished(ErasingEventLog).
        /// </summary>
        void StartEraseEventLog(Device device);

        void CancelEventLogTransmision(Device device);

        /// <summary>
        /// Reads the whole (date-time) chart record into the detector's Chart. OperationFinished(ReadingChartRecord).
        /// </summary>
        void StartReadChartRecord(Device device);

        /// <summary>
        /// Reads the samples between two dates.
        /// </summary>
        void StartReadChartRecord(Device device, DateTime startDate, DateTime endDate);

        /// <summary>
        /// Reads the graphical (reduced) chart record of a Multisense detector.
        /// OperationFinished(ReadingChartRecord).
        /// </summary>
        void StartReadGraphicalChartRecord(Device device);

        void StartReadGraphicalChartRecord(Device device, DateTime startDate, DateTime endDate);

        /// <summary>
        /// Reads the current status and adds it to the Chart as one live sample; isFirstSample
        /// starts a new chart. OperationFinished(ReadingChartLive) after each sample.
        /// </summary>
        void StartReadChartRecordLive(Device device, bool isFirstSample);

        /// <summary>
        /// Erases the chart record file. OperationFinished(ErasingChartRecord).
        /// </summary>
        void StartEraseChartRecord(Device device);

        void CancelChartRecordTransmision(Device device);

        /// <summary>
        /// Runs the steps of release in order with the files of folderPath: Copy writes a file
        /// (substate WritingFile), Upgrade makes the display install it (UpgradingFile) and waits
        /// until it is processed; mode chooses the display, its detectors or both, and
        /// rebootDisplay whether the display restarts at the end. FileProgress.CurrentFileID and
        /// ReceptionProgress follow the step. OperationFinished(UpgradingFirmware).
        /// </summary>
        void StartFirmwareUpgrade(MultisenseDisplay display, string folderPath, Release release, bool rebootDisplay, UpgradeMode mode);

        /// <summary>
        /// Cancels the file being written; OperationFinished(UpgradingFirmware) with
        /// CancelOfTransmissionFileException.
        /// </summary>
        void CancelFirmwareUpgrade();

        /// <summary>
        /// Reads all settings into device.Settings: the legacy FuncID table (get function,
        /// through TelrovexSettingsDictionary) or every Multisense programmable parameter.
        /// OperationFinished(SendingGetCommand).
        /// </summary>
        void StartReadSettings(Device device);

        /// <summary>
        /// Writes what differs between device.Settings and newSettings: put function polls of the
        /// changed FuncIDs, or the changed Multisense parameters inside a configuration session
        /// (open, put, close). device.Settings then holds newSettings. OperationFinished(SendingPutCommand).
        /// </summary>
        void StartWriteSettings(Device device, DeviceSettings newSettings);

        /// <summary>
        /// Sends the reset poll (the command module reset for a command module).
        /// OperationFinished(MasterReset).
        /// </summary>
        void StartReset(Device device);

        /// <summary>
        /// Isolates or de-isolates the device and records it in its DevInfo.Isolated.
        /// OperationFinished(SendingPutCommand).
        /// </summary>
        void StartIsolate(Device device, bool isolate);

        /// <summary>
        /// Reads the device clock into device.Settings.DevTime (Multisense get date time, legacy
        /// time FuncIDs). OperationFinished(SendingGetCommand).
        /// </summary>
        void StartReadDateTime(Device device);

        /// <summary>
        /// Sets the clock (Multisense set date time, legacy time FuncIDs). OperationFinished(SendingPutCommand).
        /// </summary>
        void StartSetDateTime(Device device, DateTime dateTime);

        /// <summary>
        /// Reads the device identity (query V2 or V3) into device.Settings.DevInfo.
        /// OperationFinished(SendingGetCommand).
        /// </summary>
        void StartQueryDevice(Device device);

        /// <summary>
        /// Sends the execute operation poll (save or load parameters, reboot...). OperationFinished(Start).
        /// </summary>
        void StartExecuteOperation(Device device, ExecuteOperationID operation);

        /// <summary>
        /// Uploads the device language of an .ilt file to the legacy devices (the set language
        /// text frames of CreateSetLanguageTextPoll). OperationFinished(SendingPutCommand).
        /// </summary>
        void StartSetLanguageText(string filePath);
    }
}
