/*
 * ProgramLink joins the services as the application does and gives each test a fresh StandIn,
 * repository, ComManager and Core, plus its own Settings.xml in a temporary folder. The core's
 * OperationFinished events go into a queue. Finished takes them one at a time, so each helper step
 * (Connect, ConnectAndScan, ReadSettings) starts only after the core has reported the previous
 * operation. LinkTests then checks connecting, scanning, pausing, relays and the histogram against
 * the StandIn.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Connection;
using DetectorStandIn;
using RemoteModel.Business;
using RemoteModel.Communications;
using RemoteModel.Core;
using RemoteSW.Helpers;
using RemoteSW.Languages;
using RemoteSW.ViewModels;
using Xunit;
using ZensaVel;

namespace RemoteSW.Tests
{
    /// <summary>
    /// The services joined as ViewModelLocator joins them (its constructor asks WPF for design
    /// mode, so it can't run here), linked through 001's Ethernet connection to the detector
    /// stand-in on 127.0.0.1, and a Settings.xml of its own.
    /// </summary>
    public abstract class ProgramLink : IDisposable
    {
        /// <summary>
        /// The StandIn is started with this PIN; the settings test answers the access-code prompt
        /// through it.
        /// </summary>
        protected const int Pin = 1234;

        protected readonly StandIn StandIn = new StandIn(0, Pin);
        protected readonly IDeviceRepository Repository = new DeviceRepository();
        protected readonly IComManager ComManager;
        protected readonly ICore Core;
        protected readonly ITranslator Translator;
        protected readonly string Folder = Path.Combine(Path.GetTempPath(), "RemoteSW.Tests." + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// OperationFinished can arrive on another thread, and this blocking queue hands the events
        /// to Finished in arrival order. An unexpected extra event would be matched against the
        /// next operation a test waits for.
        /// </summary>
        private readonly BlockingCollection<OperationFinishedEventArgs> _finished = new BlockingCollection<OperationFinishedEventArgs>();

        protected ProgramLink()
        {
            Directory.CreateDirectory(Folder);
            // XmlParser's path is static, so it is repointed to this test's own copy; this is why
            // test parallelization is disabled.
            XmlParser.ConfigFile = Path.Combine(Folder, "Settings.xml");
            XmlParser.CreateConfigFile(Path.Combine(AppContext.BaseDirectory, "Settings.xml"));
            Translator = new Translator();
            // Started before the services are built, so it is already listening when a test
            // connects.
            StandIn.Start();
            ComManager = new ComManager(new ConnectionFactory(), new DispatcherTimer(), new DispatcherTimer(), new DispatcherTimer());
            Core = new RemoteModel.Core.Core(ComManager, new DispatcherTimer(), Repository);
            Core.OperationFinished += (sender, e) => _finished.Add(e);
        }

        public virtual void Dispose()
        {
            // Disconnects only while still connected, so tests that disconnected themselves pass
            // through.
            if (ComManager.IsConnected)
            {
                ComManager.Disconnect();
            }
            StandIn.Stop();
            Directory.Delete(Folder, true);
        }

        /// <summary>
        /// Waits for the next OperationFinished of the core.
        /// </summary>
        protected OperationFinishedEventArgs Finished(MainState operation, int timeout = 10000)
        {
            OperationFinishedEventArgs finished;
            // Takes whatever event comes next, then requires that it is the expected operation and
            // that it carries no error.
            Assert.True(_finished.TryTake(out finished, timeout), operation + " did not finish.");
            Assert.Equal(operation, finished.Operation);
            Assert.Null(finished.Error);
            return finished;
        }

        /// <summary>
        /// Waits until a condition set by a view model's handler of OperationFinished holds.
        /// </summary>
        protected static void WaitFor(Func<bool> condition)
        {
            // SpinUntil returns false on a timeout instead of throwing, so the condition is
            // asserted again.
            SpinWait.SpinUntil(condition, 10000);
            Assert.True(condition());
        }

        /// <summary>
        /// Connects the way the communication window does for an Ethernet converter.
        /// </summary>
        protected CommunicationSettingsViewModel Connect()
        {
            CommunicationSettingsViewModel viewModel = new CommunicationSettingsViewModel(Core, Repository, Translator);
            viewModel.SelectedConnection = ConnectionType.EthernetConverter;
            viewModel.IPAddressValue = IPAddress.Loopback;
            // The port the StandIn listens on.
            viewModel.EthPort = StandIn.Port;
            viewModel.Connect();
            Finished(MainState.Connecting);
            return viewModel;
        }

        /// <summary>
        /// Reads a device's settings as the device settings window does when it opens.
        /// </summary>
        protected DeviceSettingsViewModel ReadSettings(byte address)
        {
            DeviceSettingsViewModel settings = new DeviceSettingsViewModel(Core, ComManager, Repository, 2, Translator);
            settings.Initialize();
            int shown = 0;
            // Counts only changes of Settings.
            settings.PropertyChanged += (sender, e) => shown += e.PropertyName == "Settings" ? 1 : 0;
            settings.CurrentDeviceAddress = address;
            Finished(MainState.SendingGetCommand);
            // The setter shows a copy at once; the view model's handler of the read shows a fresh one.
            WaitFor(() => shown == 2);
            return settings;
        }

        /// <summary>
        /// Connects and scans the stand-in's bus as the scan window does; whileScanning runs as the scan starts.
        /// </summary>
        protected void ConnectAndScan(Action<ScanViewModel> whileScanning = null)
        {
            Connect();
            ScanViewModel scan = new ScanViewModel(Core, Repository, Translator);
            scan.Initialize();
            scan.SelectedType = 1;
            // Scans addresses 3 to 5; the StandIn answers at 3 and 5.
            scan.From = 3;
            scan.To = 5;
            scan.Scan(true);
            // Runs right after Scan returns, while the scan is still going.
            whileScanning?.Invoke(scan);
            // Address 4 stays silent through two retries of 3 s.
            Finished(MainState.BusScanning, 20000);
            scan.OnDispose();
        }
    }

    public class LinkTests : ProgramLink
    {
        [Fact]
        public void ConnectSavesTheLinkAndDisconnectCloses()
        {
            CommunicationSettingsViewModel viewModel = Connect();
            Assert.Equal(MainState.Idle, Core.CurrentState);
            Assert.Equal(StandIn.Port, XmlParser.GetIntData("TCPIPPort"));
            Assert.Equal((int)ConnectionType.EthernetConverter, XmlParser.GetIntData("ConnectionData"));

            viewModel.DisconnectCommand.Execute();
            Finished(MainState.Disconnecting);
            Assert.Equal(MainState.Disconnected, Core.CurrentState);
            Assert.False(viewModel.DisconnectCommand.CanExecute());
        }

        [Fact]
        public void ScanFillsTheRepositoryAndTheMainGrid()
        {
            MainViewModel main = new MainViewModel(Core, ComManager, Repository, Translator, null);
            ConnectAndScan();
            // Only the addresses that answered end up in the repository and the grid, in address
            // order.
            Assert.Equal(new byte[] { 3, 5 }, Repository.DeviceCollection.Select(device => device.Address));
            Assert.Equal(new byte[] { 3, 5 }, main.Devices.Select(row => row.DeviceAddress));

            main.SelectedDevice = main.Devices[0];
            Assert.True(main.RelaysCommand.CanExecute());
            Assert.True(main.HistogramCommand.CanExecute());
            WindowActionEventArgs request = null;
            main.WindowActionRequested += (sender, e) => request = e;
            main.HistogramCommand.Execute();
            // The request asks to show the histogram window for address 3, the selected row.
            Assert.Equal(new WindowActionEventArgs(WindowAction.Show, RemoteWindowType.Histogram, false, 3), request);
        }

        [Fact]
        public void ScanRefusesAnEmptyRange()
        {
            ScanViewModel scan = new ScanViewModel(Core, Repository, Translator);
            string error = null;
            scan.Error += (sender, e) => error = e.Message;
            // To is set below From, which makes the range empty.
            scan.To = 2;
            scan.From = 1;
            scan.Scan(false);
            Assert.StartsWith(Translator["PUT_ERR_INVALID"], error);
        }

        [Fact]
        public void RunningScanIsPausedAndResumed()
        {
            ConnectAndScan(scan =>
            {
                Assert.True(scan.PauseResumeScanCommand.CanExecute());
                scan.PauseResumeScanCommand.Execute();
                // Pausing is a request stored on the core and read through UserRequest; pressing
                // again clears it.
                Assert.Equal(AsyncUserRequest.Paused, Core.UserRequest);
                Assert.True(scan.PauseResumeScanCommand.CanExecute());
                scan.PauseResumeScanCommand.Execute();
                Assert.Equal(AsyncUserRequest.None, Core.UserRequest);
            });
        }

        [Fact]
        public void RelayChangeIsLatched()
        {
            ConnectAndScan();
            RelaysViewModel relays = new RelaysViewModel(Core, Repository, 1, Translator);
            relays.Initialize();
            relays.CurrentDeviceAddress = 3;
            relays.Relays.Fire1Alarm = true;
            Finished(MainState.SendingPutCommand);
            // Setting Fire1Alarm sends a put at once, and the StandIn's device at address 3 then
            // holds relay value 8.
            Assert.Equal(8, StandIn.Bus[3].Relays);
            relays.OnDispose();
        }

        [Fact]
        public void HistogramIsReadOnLoad()
        {
            ConnectAndScan();
            HistogramViewModel histogram = new HistogramViewModel(Core, Repository, 1, Translator);
            histogram.Initialize();
            histogram.CurrentDeviceAddress = 3;
            histogram.HandlerLoadedEvent();
            Finished(MainState.ReadingHistogram);
            // The stand-in's sixteenth slow class holds raw 45, in units of 1/2.55 %.
            Assert.Equal(45 / 2.55, histogram.SlowHistogramList[15], 6);
            histogram.OnDispose();
        }
    }
}
