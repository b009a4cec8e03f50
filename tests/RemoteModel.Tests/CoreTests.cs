/*
 * Runs Core and ComManager over Ethernet on the loopback address against a StandIn server that
 * simulates detectors, displays and command modules at several bus addresses. StandInLink builds a
 * fresh StandIn, DeviceRepository, ComManager and Core for each test class instance and funnels
 * every OperationFinished event into a blocking queue. Run starts an operation and takes one
 * finished event from that queue, and Succeeds also checks the result. The tests cover connecting
 * and disconnecting, bus scans with pause, resume and cancel, short polls, histograms, relays,
 * settings reads and writes, device commands, clock setting, bus listening and timeouts, and each
 * checks device objects or the StandIn's bus state afterwards.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Threading;
using Connection;
using DetectorStandIn;
using RemoteModel.Business;
using RemoteModel.Communications;
using RemoteModel.Core;
using RemoteModel.Exceptions;
using Xunit;
using ZensaVel;

namespace RemoteModel.Tests
{
    /// <summary>
    /// Core and ComManager over 001's EthernetConnection to the detector stand-in on 127.0.0.1:
    /// a display link (PCI session with the PIN) or a converter link (plain ZensaVel).
    /// </summary>
    public abstract class StandInLink : IDisposable
    {
        protected const int Pin = 1234;

        /// <summary>
        /// The StandIn is created with the same Pin that ConnectDisplay sends, and
        /// WrongPinAndClosedPortAreRefused sends Pin + 1 to be refused.
        /// </summary>
        protected readonly StandIn StandIn = new StandIn(0, Pin);
        protected readonly DeviceRepository Repository = new DeviceRepository();
        /// <summary>
        /// ComManager gets three separate DispatcherTimer instances, and Core gets a fourth one of
        /// its own.
        /// </summary>
        protected readonly ComManager ComManager = new ComManager(new ConnectionFactory(), new DispatcherTimer(), new DispatcherTimer(), new DispatcherTimer());
        protected readonly RemoteModel.Core.Core Core;
        /// <summary>
        /// OperationFinished may be raised on a thread other than the test's, so finished events
        /// are queued here and taken with a timeout. Each finished operation must be taken exactly
        /// once, or the next Run receives the wrong event.
        /// </summary>
        private readonly BlockingCollection<OperationFinishedEventArgs> _finished = new BlockingCollection<OperationFinishedEventArgs>();

        protected StandInLink()
        {
            // The StandIn is started before Core is built, so every test can connect at once using
            // StandIn.Port.
            StandIn.Start();
            Core = new RemoteModel.Core.Core(ComManager, new DispatcherTimer(), Repository);
            Core.OperationFinished += (sender, e) => _finished.Add(e);
        }

        /// <summary>
        /// xUnit disposes each test class instance after its test, so every test disconnects and
        /// stops its own StandIn.
        /// </summary>
        public void Dispose()
        {
            ComManager.Disconnect();
            StandIn.Stop();
        }

        /// <summary>
        /// Starts an operation and waits for its OperationFinished.
        /// </summary>
        protected OperationFinishedEventArgs Run(Action start, int timeout = 5000)
        {
            start();
            OperationFinishedEventArgs finished;
            // Waits up to the timeout, five seconds by default, and fails with a message instead
            // of hanging when no OperationFinished arrives.
            Assert.True(_finished.TryTake(out finished, timeout), "The operation did not finish.");
            return finished;
        }

        /// <summary>
        /// A successful operation has no error, reports the expected MainState, and leaves Core
        /// back in Idle.
        /// </summary>
        protected void Succeeds(MainState operation, Action start)
        {
            OperationFinishedEventArgs finished = Run(start);
            Assert.Null(finished.Error);
            Assert.Equal(operation, finished.Operation);
            Assert.Equal(MainState.Idle, Core.CurrentState);
        }

        protected void ConnectDisplay()
        {
            Succeeds(MainState.Connecting, () => Core.ConnectEthernet(IPAddress.Loopback, StandIn.Port, Pin));
        }

        protected void ConnectConverter()
        {
            Succeeds(MainState.Connecting, () => Core.ConnectEthernetConverter(IPAddress.Loopback, StandIn.Port));
        }
    }

    public class CoreTests : StandInLink
    {
        [Fact]
        public void DisplayLinkOpensWithThePinAndCloses()
        {
            ConnectDisplay();
            Assert.True(ComManager.IsConnected);
            Assert.Equal(DeviceConnection.Multisense, ComManager.DeviceConnectionType);
            MultisenseDisplay display = Assert.IsType<MultisenseDisplay>(Repository.GetDevice(1));
            Assert.Equal("Stand-in display", display.Settings.DevInfo.DeviceText.TrimEnd());
            Assert.Equal("01.01.08", display.Settings.DevInfo.FwVersion);
            Assert.Equal(ZensaVelVersion.Version341, ZensaVelProtocol.ZensaVelProtocolVersion);
            // While a link is open, starting a second connection throws at once instead of
            // finishing with an error.
            Assert.Throws<InvalidOperationException>(() => Core.ConnectSerial("COM1"));

            OperationFinishedEventArgs finished = Run(Core.Disconnect);
            Assert.Equal(MainState.Disconnecting, finished.Operation);
            Assert.Null(finished.Error);
            // After Disconnect, Core reports Disconnected rather than Idle, and further operations
            // throw with the NotConnectedKey message.
            Assert.Equal(MainState.Disconnected, Core.CurrentState);
            Assert.False(ComManager.IsConnected);
            Assert.Equal(RemoteModel.Core.Core.NotConnectedKey, Assert.Throws<InvalidOperationException>(() => Core.StartShortPoll(new TelrovexDetector(3))).Message);
        }

        [Fact]
        public void WrongPinAndClosedPortAreRefused()
        {
            OperationFinishedEventArgs finished = Run(() => Core.ConnectEthernet(IPAddress.Loopback, StandIn.Port, Pin + 1));
            Assert.Equal(MainState.Connecting, finished.Operation);
            Assert.IsType<ResponseProcessingRemoteModelException>(finished.Error);
            Assert.Equal(MainState.Disconnected, Core.CurrentState);

            // The port is saved before Stop so that the connection attempt targets the port that
            // has just been closed.
            int closedPort = StandIn.Port;
            StandIn.Stop();
            finished = Run(() => Core.ConnectEthernetConverter(IPAddress.Loopback, closedPort));
            // A port with no listener fails as a ConnectingRemoteModelException of type
            // OtherPhysicalException, and Core stays Disconnected.
            Assert.Equal(ConnectingRemoteModelException.ErrorType.OtherPhysicalException, Assert.IsType<ConnectingRemoteModelException>(finished.Error).Type);
            Assert.Equal(MainState.Disconnected, Core.CurrentState);
        }

        [Fact]
        public void BusScanFindsEachDeviceAsItsClassAndPausesUntilResumed()
        {
            ConnectDisplay();
            // The repository is emptied first, so the scan alone decides which devices it holds
            // afterwards.
            Repository.ClearCollection();
            Core.StartScanBus(1, 6, 2, 500);
            // The scan is paused right after it starts, and after 200 ms it is still running but
            // paused. Resuming lets it finish, and Succeeds then takes the scan's own
            // OperationFinished event.
            Core.PauseScanBus();
            Thread.Sleep(200);
            Assert.Equal(MainState.BusScanning, Core.CurrentState);
            Assert.Equal(AsyncUserRequest.Paused, Core.UserRequest);
            Succeeds(MainState.BusScanning, Core.ResumeScanBus);

            // The scan from 1 to 6 finds the devices at 1, 3 and 5 and creates each one as the
            // class that matches what it answered.
            Assert.Equal(new byte[] { 1, 3, 5 }, Repository.DeviceCollection.Select(device => device.Address));
            Assert.IsType<MultisenseDisplay>(Repository.GetDevice(1));
            TelrovexDetector legacy = Assert.IsType<TelrovexDetector>(Repository.GetDevice(3));
            Assert.Equal("Stand-in Micra", legacy.Settings.DevInfo.DeviceText.TrimEnd());
            Assert.Equal("2.5", legacy.Settings.DevInfo.FwVersion);
            MultisenseDetector multisense = Assert.IsType<MultisenseDetector>(Repository.GetDevice(5));
            Assert.Equal("DET000000005", ((DeviceInfoMultisense)multisense.Settings.DevInfo).SerialNumber);
            Assert.Equal(100, Core.ReceptionProgress);
        }

        [Fact]
        public void CancelledScanKeepsTheDevicesFoundSoFar()
        {
            ConnectDisplay();
            Repository.ClearCollection();
            OperationFinishedEventArgs finished = Run(() =>
            {
                // The cancel follows the start at once, so the scan of 3 to 127 ends long before
                // 127. It still ends without error, with progress below 100.
                Core.StartScanBus(3, 127, 1, 500);
                Core.CancelScanBus();
            });
            Assert.Equal(MainState.BusScanning, finished.Operation);
            Assert.Null(finished.Error);
            Assert.True(Core.ReceptionProgress < 100);
            // Only the device at address 3 can have been found before the cancel, and whatever was
            // found is kept.
            Assert.True(Repository.DeviceCollection.All(device => device.Address == 3));
            // Once the scan has ended, resuming throws with the NotRunningKey message.
            Assert.Equal(RemoteModel.Core.Core.NotRunningKey, Assert.Throws<InvalidOperationException>(Core.ResumeScanBus).Message);
        }

        [Fact]
        public void ShortPollReadsStatusFaultsAndBargraph()
        {
            ConnectConverter();
            TelrovexDetector detector = new TelrovexDetector(3);
            Succeeds(MainState.ReadingShortPoll, () => Core.StartShortPoll(detector));
            Assert.Equal(4, detector.ShortPoll.Status);
            Assert.Equal(1, detector.ShortPoll.Faults);
            Assert.Equal(6, detector.ShortPoll.Bargraph);
            // A short poll of a display is refused at the call with the DeviceKey message.
            Assert.Equal(RemoteModel.Core.Core.DeviceKey, Assert.Throws<InvalidOperationException>(() => Core.StartShortPoll(new MultisenseDisplay(1))).Message);
        }

        [Fact]
        public void HistogramCarriesTheReadingsOfTheSettingsOrTheStatus()
        {
            ConnectDisplay();
            TelrovexDetector legacy = new TelrovexDetector(3);
            Succeeds(MainState.ReadingHistogram, () => Core.StartReadHistogram(legacy));
            // The expected values are those the StandIn's data yields for the legacy detector.
            Assert.Equal(16, legacy.DevHistogram.NumClasses);
            Assert.Equal(20, legacy.DevHistogram.Mean, 6);
            Assert.Equal(40, legacy.DevHistogram.Fire1, 6);
            Assert.Equal(100, legacy.DevHistogram.Flow[0]);
            Assert.Equal(8, legacy.DevHistogram.Fire1Level);

            MultisenseDetector multisense = new MultisenseDetector(5);
            Succeeds(MainState.ReadingHistogram, () => Core.StartReadHistogram(multisense));
            // For the Multisense detector, a single read fills both the histogram and the device
            // status.
            Assert.Equal(15 * 3 / 2.55, multisense.DevHistogram.FastHistogramClass[15], 6);
            Assert.Equal(44.86, multisense.DevHistogram.Flow[0], 6);
            Assert.Equal(95, multisense.DevHistogram.FilterStatus);
            Assert.Equal(23.45, multisense.DevStatus.Temperature, 6);
        }

        [Fact]
        public void LatchedRelaysReachTheDevice()
        {
            ConnectConverter();
            TelrovexDetector detector = new TelrovexDetector(3);
            TelrovexDetectorSettings settings = (TelrovexDetectorSettings)detector.Settings;
            settings.Relays.Fire1Alarm = true;
            settings.Relays.GeneralFault = true;
            // The expected relay value on the bus is the one the StandIn records for Fire1Alarm
            // and GeneralFault set together.
            Succeeds(MainState.SendingPutCommand, () => Core.LatchRelays(detector));
            Assert.Equal(9, StandIn.Bus[3].Relays);
        }

        [Fact]
        public void LegacyCommandModuleRelaysAreLatched()
        {
            ConnectConverter();
            // The stand-in latches the relays of whichever of its devices a poll addresses.
            TelrovexCommandModule module = new TelrovexCommandModule(3);
            ((TelrovexCommandModuleSettings)module.Settings).Relays.Fire2Alarm = true;
            Succeeds(MainState.SendingPutCommand, () => Core.LatchRelays(module));
            // Fire2Alarm alone gives a different latched value at the same address as the detector
            // test.
            Assert.Equal(16, StandIn.Bus[3].Relays);
        }

        [Fact]
        public void LegacySettingsAreReadChangedAndReadBack()
        {
            ConnectConverter();
            TelrovexDetector detector = new TelrovexDetector(3);
            DeviceRelays relays = ((TelrovexDetectorSettings)detector.Settings).Relays;
            Succeeds(MainState.SendingGetCommand, () => Core.StartReadSettings(detector));
            Assert.Equal(DeviceType.StratosMicra25, detector.Settings.DevInfo.DeviceType);
            Assert.Equal(8, ((DetectorSettings)detector.Settings).DevLevels.Fire1Level);
            // Reading settings updates the existing settings and keeps the same Relays object, so
            // references held by callers stay valid.
            Assert.Same(relays, ((TelrovexDetectorSettings)detector.Settings).Relays);

            // The edited settings come from a separate read into a second object. Only the two
            // changed fields differ from what the device holds when they are written to the first
            // detector.
            TelrovexDetector edited = new TelrovexDetector(3);
            Succeeds(MainState.SendingGetCommand, () => Core.StartReadSettings(edited));
            ((DetectorSettings)edited.Settings).DevLevels.Fire1Level = 12;
            edited.Settings.DevInfo.DeviceText = "Hall 2";
            Succeeds(MainState.SendingPutCommand, () => Core.StartWriteSettings(detector, edited.Settings));

            Succeeds(MainState.SendingGetCommand, () => Core.StartReadSettings(detector));
            Assert.Equal(12, ((DetectorSettings)detector.Settings).DevLevels.Fire1Level);
            Assert.Equal("Hall 2", detector.Settings.DevInfo.DeviceText.TrimEnd());
            // The write keeps the device address 3, while its level and text change.
            Assert.Equal(3, detector.Settings.DevInfo.DeviceAddress);
        }

        [Fact]
        public void MultisenseParametersChangeInsideAConfigurationSession()
        {
            ConnectDisplay();
            MultisenseDetector detector = new MultisenseDetector(5);
            // The device type is set before every read in this test: on the original, on the
            // edited copy and on the read-back object.
            detector.Settings.DevInfo.DeviceType = DeviceType.ModuLaserAdvancedDetector;
            Succeeds(MainState.SendingGetCommand, () => Core.StartReadSettings(detector));
            DeviceLevelsMultisense levels = (DeviceLevelsMultisense)((DetectorSettings)detector.Settings).DevLevels;
            Assert.Equal(10, levels.Fire2Level);
            Assert.Equal(5, levels.Fire1Delay);

            MultisenseDetector edited = new MultisenseDetector(5);
            edited.Settings.DevInfo.DeviceType = DeviceType.ModuLaserAdvancedDetector;
            Succeeds(MainState.SendingGetCommand, () => Core.StartReadSettings(edited));
            MultisenseDetectorSettings settings = (MultisenseDetectorSettings)edited.Settings;
            ((DeviceLevelsMultisense)settings.DevLevels).Fire1Delay = 9;
            ((DeviceLevelsMultisense)settings.DevLevels).Fire1Level = 7;
            ((DeviceDayNightMultisense)settings.DevDayNight).DayStart = 6;
            settings.DevInfo.DeviceText = "Server room";
            // The write ends with the detector's configuration session closed on the bus.
            Succeeds(MainState.SendingPutCommand, () => Core.StartWriteSettings(detector, settings));
            Assert.Null(StandIn.Bus[5].Session);

            MultisenseDetector readBack = new MultisenseDetector(5);
            readBack.Settings.DevInfo.DeviceType = DeviceType.ModuLaserAdvancedDetector;
            Succeeds(MainState.SendingGetCommand, () => Core.StartReadSettings(readBack));
            levels = (DeviceLevelsMultisense)((DetectorSettings)readBack.Settings).DevLevels;
            Assert.Equal(9, levels.Fire1Delay);
            Assert.Equal(7, levels.Fire1Level);
            // Fire2Level was not edited and reads back as 10, so the write changes only the edited
            // values.
            Assert.Equal(10, levels.Fire2Level);
            Assert.Equal(6, ((DeviceDayNightMultisense)((DetectorSettings)readBack.Settings).DevDayNight).DayStart);
            Assert.Equal("Server room", readBack.Settings.DevInfo.DeviceText.TrimEnd());
        }

        [Fact]
        public void RefusedParameterEndsTheWriteAndDiscardsTheSession()
        {
            ConnectDisplay();
            MultisenseDisplay display = (MultisenseDisplay)Repository.GetDevice(1);
            // The settings pair the display's real DevInfo with a new, empty DeviceLocalization,
            // which the StandIn refuses.
            MultisenseDisplaySettings settings = new MultisenseDisplaySettings { DevInfo = display.Settings.DevInfo, DevLocalization = new DeviceLocalization() };
            OperationFinishedEventArgs finished = Run(() => Core.StartWriteSettings(display, settings));
            Assert.Equal(MainState.SendingPutCommand, finished.Operation);
            Assert.IsType<ResponseProcessingRemoteModelException>(finished.Error);
            // A refused parameter ends the write with a ResponseProcessingRemoteModelException,
            // discards the session on the bus, and does not put the new settings on the display.
            Assert.Null(StandIn.Bus[1].Session);
            Assert.NotSame(settings, display.Settings);
        }

        [Fact]
        public void DeviceCommandsReachTheDevice()
        {
            ConnectDisplay();
            TelrovexDetector detector = new TelrovexDetector(3);
            Succeeds(MainState.SendingPutCommand, () => Core.StartIsolate(detector, true));
            Assert.True(StandIn.Bus[3].Isolated);
            // Isolating updates both the bus device and the local DevInfo, and a later query keeps
            // Isolated true.
            Assert.True(detector.Settings.DevInfo.Isolated);
            Succeeds(MainState.SendingGetCommand, () => Core.StartQueryDevice(detector));
            Assert.Equal(DeviceType.StratosMicra25, detector.Settings.DevInfo.DeviceType);
            Assert.True(detector.Settings.DevInfo.Isolated);
            Succeeds(MainState.MasterReset, () => Core.StartReset(detector));
            // SaveParameters is reported as the Start operation, not as a put command.
            Succeeds(MainState.Start, () => Core.StartExecuteOperation(new MultisenseDetector(5), ExecuteOperationID.SaveParameters));
        }

        [Fact]
        public void DateAndTimeAreSetAndReadBack()
        {
            ConnectDisplay();
            DateTime time = new DateTime(2021, 3, 4, 5, 6, 7);
            MultisenseDetector multisense = new MultisenseDetector(5);
            Succeeds(MainState.SendingPutCommand, () => Core.StartSetDateTime(multisense, time));
            // DevTime is cleared before each read, so the value checked can only have come from
            // the read.
            multisense.Settings.DevTime = null;
            Succeeds(MainState.SendingGetCommand, () => Core.StartReadDateTime(multisense));
            DeviceTime read = multisense.Settings.DevTime;
            // The Multisense clock keeps running after it is set, so the read-back time only has
            // to be within five seconds of the time written.
            Assert.True(Math.Abs((new DateTime(read.Year, read.Month, read.Day, read.Hours, read.Minutes, read.Seconds) - time).TotalSeconds) < 5);

            TelrovexDetector legacy = new TelrovexDetector(3);
            Succeeds(MainState.SendingPutCommand, () => Core.StartSetDateTime(legacy, time));
            legacy.Settings.DevTime = null;
            Succeeds(MainState.SendingGetCommand, () => Core.StartReadDateTime(legacy));
            // The legacy device returns a two-digit year and no seconds, so Seconds keeps its
            // default in the expected value.
            Assert.Equal(new DeviceTime { Year = 21, Month = 3, Day = 4, Hours = 5, Minutes = 6 }, legacy.Settings.DevTime);
        }

        [Fact]
        public void ListeningHandsOnTheBusFramesUntilStopped()
        {
            ConnectDisplay();
            BlockingCollection<byte[]> frames = new BlockingCollection<byte[]>();
            // The handler collects the raw bytes of every frame ComManager hands on while
            // listening.
            ComManager.ZensaVelMessageReceived += (sender, e) => frames.Add(e.Message);
            Core.StartListenZensaVelBus();
            byte[] frame;
            // Two frames must arrive, each within two seconds, to show that listening keeps
            // delivering traffic and not just a single frame.
            Assert.True(frames.TryTake(out frame, 2000));
            Assert.True(frames.TryTake(out frame, 2000));
            Assert.Equal(MainState.Listening, Core.CurrentState);
            // While listening, Core counts as busy and refuses other operations with the BusyKey
            // message.
            Assert.Equal(RemoteModel.Core.Core.BusyKey, Assert.Throws<InvalidOperationException>(() => Core.StartShortPoll(new TelrovexDetector(3))).Message);

            Succeeds(MainState.StoppingListen, Core.StopListenZensaVelBus);
            // Frames already in flight are allowed 200 ms to arrive and are then drained. After
            // that, no new frame may arrive within 300 ms.
            Thread.Sleep(200);
            while (frames.TryTake(out frame))
            {
            }
            Assert.False(frames.TryTake(out frame, 300));
        }
    }

    /// <summary>
    /// The waits that end in a timeout, apart from the other tests so they run beside them.
    /// </summary>
    public class CoreTimeoutTests : StandInLink
    {
        [Fact]
        public void SilentDeviceEndsThePollWithATimeout()
        {
            ConnectConverter();
            // Once the StandIn stops answering, the short poll ends with a
            // TimeoutRemoteModelException and Core goes back to Idle rather than staying busy.
            StandIn.Silent = true;
            OperationFinishedEventArgs finished = Run(() => Core.StartShortPoll(new TelrovexDetector(3)));
            Assert.Equal(MainState.ReadingShortPoll, finished.Operation);
            Assert.IsType<TimeoutRemoteModelException>(finished.Error);
            Assert.Equal(MainState.Idle, Core.CurrentState);
        }
    }
}
