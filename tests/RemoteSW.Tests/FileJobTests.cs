/*
 * End-to-end tests of the settings, event log and chart record view models, run through
 * ProgramLink against the StandIn's bus. Each test takes the steps a window would take:
 * initialize, set CurrentDeviceAddress, start a read or an apply, then block on Finished for the
 * core's operation. Where a view model's handler fills data after the operation, the test also
 * waits with WaitFor. Files are written to the per-test Folder and checked by reopening them in an
 * offline view model or by reading them with the model's serializers. Where the window would show
 * a dialog, the test answers the view model's request event itself.
 */
using System.IO;
using System.Linq;
using RemoteModel.Core;
using RemoteSW.ViewModels;
using Xunit;
using ZensaVel;

namespace RemoteSW.Tests
{
    public class FileJobTests : ProgramLink
    {
        [Fact]
        public void SettingsAreReadChangedAndAppliedAfterTheAccessCode()
        {
            ConnectAndScan();
            DeviceSettingsViewModel settings = ReadSettings(3);
            // Picks a value that differs from the current one: 5, or 6 if the level already is 5.
            // The apply is then a real change, and the re-read at the end proves it reached the
            // device.
            byte auxLevel = (byte)(settings.DeviceLevels.AuxLevel == 5 ? 6 : 5);
            settings.DeviceLevels.AuxLevel = auxLevel;
            settings.UserRequest += (sender, e) =>
            {
                // The window's password dialog: the code typed matches the one the device sent.
                Assert.Equal(SettingsUserRequest.QueryPassword, e.UserRequest);
                // Answering true lets the apply go on to the put command that Finished waits for
                // next.
                settings.UserRequestResponse(true, e.UserRequest, e.ExtraData);
            };
            // The argument is true here; InvalidTabAppliesNothing shows that false stops the apply
            // with an error.
            settings.DoApply(true);
            Finished(MainState.SendingPutCommand);
            // Disposing first means the re-read below comes from a fresh view model and a fresh
            // read of the device.
            settings.OnDispose();

            // A new read of address 3 shows that the device now holds the new aux level.
            Assert.Equal(auxLevel, ReadSettings(3).DeviceLevels.AuxLevel);
        }

        [Fact]
        public void InvalidTabAppliesNothing()
        {
            // There is no connect or scan here, so the apply has to fail on validity alone.
            DeviceSettingsViewModel settings = new DeviceSettingsViewModel(Core, ComManager, Repository, 2, Translator);
            string error = null;
            settings.Error += (sender, e) => error = e.Message;
            settings.DoApply(false);
            // The expected text is looked up through the same Translator, so the assert does not
            // depend on the current language.
            Assert.Equal(Translator["PUT_ERR_INVALID"], error);
        }

        [Fact]
        public void OfflineSettingsFileIsOpenedChangedAndSaved()
        {
            ConnectAndScan();
            DeviceSettingsViewModel online = ReadSettings(5);
            string file = Path.Combine(Folder, "detector.dfs");
            // Saves detector 5's settings as read online; the call returns true when the file was
            // written.
            Assert.True(online.WriteSettingsFile(file));

            DeviceSettingsViewModel offline = new DeviceSettingsViewModel(Core, ComManager, Repository, 2, Translator);
            // In offline mode, opening a file sets the device kind and address from the file
            // instead of from a read.
            offline.InitializeOffline();
            offline.OpenDeviceSettingsFile(file);
            // Address 5 comes back from the file as a Multisense detector.
            Assert.True(offline.IsMultisenseDetector);
            Assert.Equal(5, offline.CurrentDeviceAddress);
            offline.DeviceLevels.Fire1Delay = 42;
            // In offline mode the apply writes back to the opened file, as the reopened view model
            // below shows.
            offline.DoApply(true);

            DeviceSettingsViewModel reopened = new DeviceSettingsViewModel(Core, ComManager, Repository, 2, Translator);
            reopened.InitializeOffline();
            reopened.OpenDeviceSettingsFile(file);
            Assert.Equal(42, reopened.DeviceLevels.Fire1Delay);
        }

        [Fact]
        public void EventLogIsReadAndSavedAsEvt()
        {
            ConnectAndScan();
            EventLogViewModel eventLog = new EventLogViewModel(Core, Repository, 1, Translator);
            eventLog.InitializeMode();
            eventLog.CurrentDeviceAddress = 3;
            eventLog.IsAllModeChecked = true;
            // DoOK stores the mode and asks for the event log window (WPF: the window's steps follow).
            eventLog.DoOK();
            eventLog.Initialize();
            // The address is set again after Initialize, for the stage that reads the log.
            eventLog.CurrentDeviceAddress = 3;
            eventLog.HandlerLoadedEvent();
            eventLog.ComboSelectionChangedCommand.Execute();
            // An event log read can span many exchanges, so this wait allows up to 30 s.
            Finished(MainState.ReadingEventLog, 30000);
            // AreEvents is set by the view model's handler after the operation, so it is awaited
            // on its own.
            WaitFor(() => eventLog.AreEvents);
            // The rows (EventMsgConverter) use the WPF description converter, so the model is read.
            int count = Repository.GetDevice(3).DeviceEventLog.EventsCollection.Count;
            Assert.True(count > 0);

            string file = Path.Combine(Folder, "log.evt");
            // The event count is compared through the model serializer, so no WPF converter is
            // needed to check the saved file.
            eventLog.SaveEvtEventLogFile(file);
            eventLog.OnDispose();
            Assert.Equal(count, new RemoteModel.Model.EventLogSerializer().Deserialize(file).EventLog.EventsCollection.Count);
            // Opening the file again lists its rows through the WPF converter: followed in the code.
        }

        [Fact]
        public void ChartRecordIsReadAndSavedAsRcwAndCsv()
        {
            ConnectAndScan();
            ChartRecordViewModel chart = new ChartRecordViewModel(Core, Repository, 1, Translator);
            // The chart window opened with the default (graphical) mode; DoOK asks WPF's file
            // dialog for Multisense detectors, so the selection form's step is not taken here.
            chart.Initialize();
            chart.CurrentDeviceAddress = 3;
            chart.HandlerLoadedEvent();
            Finished(MainState.ReadingChartRecord, 30000);
            WaitFor(() => chart.AreSamples);
            // The point count of the first plotted trace is used to check both saved files.
            int samples = chart.LineGraphs1[0].Count;

            string rcw = Path.Combine(Folder, "chart.rcw");
            string csv = Path.Combine(Folder, "chart.csv");
            chart.SaveChartRecordFile(rcw);
            // The same call writes either format, chosen by the file extension.
            chart.SaveChartRecordFile(csv);
            chart.OnDispose();
            // The CSV must hold more lines than there are samples.
            Assert.True(File.ReadAllLines(csv).Length > samples);

            ChartRecordViewModel offline = new ChartRecordViewModel(Core, Repository, 1, Translator);
            offline.InitializeOffline();
            offline.OpenChartRecordFile(rcw);
            // The reopened .rcw file must plot the same number of points as the live read.
            Assert.Equal(samples, offline.LineGraphs1[0].Count);
        }

        [Fact]
        public void CancelledChartModeLeavesTheNextReadWorking()
        {
            ConnectAndScan();
            ChartRecordViewModel chart = new ChartRecordViewModel(Core, Repository, 1, Translator);
            chart.InitializeMode();
            chart.CurrentDeviceAddress = 5;
            // Cancelling the mode form must not leave state that breaks the reads that follow.
            chart.CancelButtonCommand.Execute();
            // Detector 5's event log comes in segments, as a Multisense chart record does.
            Core.StartReadEventLog(Repository.GetDevice(5));
            Finished(MainState.ReadingEventLog, 30000);

            // The Multisense chart record itself is read without saving it on the fly.
            chart.Initialize();
            chart.CurrentDeviceAddress = 5;
            chart.HandlerLoadedEvent();
            Finished(MainState.ReadingChartRecord, 30000);
            WaitFor(() => chart.AreSamples);
            chart.OnDispose();
        }

        [Fact]
        public void EventLogDateReadKeepsTheChosenEndDay()
        {
            ConnectAndScan();
            EventLogViewModel eventLog = new EventLogViewModel(Core, Repository, 1, Translator);
            eventLog.InitializeMode();
            eventLog.CurrentDeviceAddress = 5;
            eventLog.IsAllModeChecked = false;
            // Date mode instead of all events, with a range whose end day is checked after two
            // reads.
            eventLog.IsDateModeChecked = true;
            eventLog.StartEventLogDate = new System.DateTime(2020, 1, 1);
            eventLog.EndEventLogDate = new System.DateTime(2020, 6, 1);
            eventLog.DoOK();
            eventLog.Initialize();
            eventLog.CurrentDeviceAddress = 5;
            eventLog.HandlerLoadedEvent();
            eventLog.ComboSelectionChangedCommand.Execute();
            Finished(MainState.ReadingEventLog, 30000);
            eventLog.ReloadEventsCommand.Execute();
            Finished(MainState.ReadingEventLog, 30000);
            // The end is stretched to the last second of the chosen day, and it stays on that day
            // through the reload.
            Assert.Equal(new System.DateTime(2020, 6, 1, 23, 59, 59), eventLog.EndEventLogDate);
            eventLog.OnDispose();
        }

        [Fact]
        public void FailedSettingsFileShowsItsErrorAndLeavesTheWindowOpen()
        {
            string file = Path.Combine(Folder, "broken.dfs");
            // Plain text that is no settings file makes the open fail.
            File.WriteAllText(file, "not a settings file");
            DeviceSettingsViewModel offline = new DeviceSettingsViewModel(Core, ComManager, Repository, 2, Translator);
            string error = null;
            WindowActionEventArgs action = null;
            offline.Error += (sender, e) => error = e.Message;
            offline.WindowActionRequested += (sender, e) => action = e;
            offline.InitializeOffline();
            offline.OpenDeviceSettingsFile(file);
            Assert.Equal(Translator["ERR_SAVE_OPENFILE"], error);
            // No window action was requested, so the window stays open.
            Assert.Null(action);
        }

        [Fact]
        public void LegacyClockYearIsShownAndStoredInTwoDigits()
        {
            ConnectAndScan();
            DeviceSettingsViewModel settings = ReadSettings(3);
            // The device's clock is shown with a four-digit year.
            Assert.Equal(new System.DateTime(2020, 6, 1), settings.DeviceDate);
            settings.DeviceDate = new System.DateTime(2031, 2, 3);
            // Setting a later date stores only the year's last two digits, 31.
            Assert.Equal(31, settings.Settings.DevTime.Year);
            settings.OnDispose();
        }

        [Fact]
        public void ResetSuccessIsShownAsANotice()
        {
            ConnectAndScan();
            DeviceSettingsViewModel settings = ReadSettings(3);
            ErrorMessageEventArgs notice = null;
            settings.Error += (sender, e) => notice = e;
            settings.ResetCommand.Execute();
            Finished(MainState.MasterReset);
            WaitFor(() => notice != null);
            // Success is reported through the Error event, with IsError false to mark it as a
            // notice.
            Assert.Equal(Translator["DIAG_SUCCESS"], notice.Message);
            Assert.False(notice.IsError);
            settings.OnDispose();
        }
    }
}
