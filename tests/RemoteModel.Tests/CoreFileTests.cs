/*
 * Checks that Core reads, filters and erases the event log and chart record of the detectors the
 * StandIn serves, writes and upgrades firmware from a release folder, sends language text, and
 * cancels a transfer part way through. Each test connects first, then starts an operation through
 * the inherited Succeeds or Run, which waits for Core's OperationFinished, and then compares the
 * device objects with the files the StandIn's Bus holds. Some tests subscribe to
 * Core.PropertyChanged to watch progress, substates or the download flag while a transfer runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using RemoteModel.Core;
using RemoteModel.Exceptions;
using RemoteModel.Model;
using Xunit;
using ZensaVel;

namespace RemoteModel.Tests
{
    /// <summary>
    /// Core's file transfers through the display link to the detector stand-in's files.
    /// </summary>
    public class CoreFileTests : StandInLink
    {
        /// <summary>
        /// Compares events in order by turning each one into a string of its date, address, event
        /// type, Aux1, Aux2 and Aux3. Anything that is not a TelrovexEventMsg is cast to
        /// MultisenseEventMsg, so any other EventMsg subtype would throw InvalidCastException here.
        /// </summary>
        private static void SameEvents(IEnumerable<EventMsg> expected, EventLog log)
        {
            Func<EventMsg, string> describe = each => string.Join(" ", each.EventDateTime, each.Address, each is TelrovexEventMsg
                ? ((TelrovexEventMsg)each).EventType.ToString() : ((MultisenseEventMsg)each).EventType.ToString(), each.Aux1, each.Aux2, each.Aux3);
            Assert.Equal(expected.Select(describe), log.EventsCollection.Select(describe));
        }

        [Fact]
        public void EventLogIsReadWholeAndByDateAndErased()
        {
            ConnectDisplay();
            MultisenseDetector detector = new MultisenseDetector(5);
            List<EventMsg> held = StandIn.Bus.Files(5).Events.ToList();
            Succeeds(MainState.ReadingEventLog, () => Core.StartReadEventLog(detector));
            SameEvents(held, detector.DeviceEventLog);
            // After a whole read, the log's StartDateTime equals the date of the last event the
            // bus file holds.
            Assert.Equal(held.Last().EventDateTime, detector.DeviceEventLog.StartDateTime);
            Assert.Equal(FileID.EventLog, Core.FileProgress.CurrentFileID);
            Assert.Equal(3, Core.FileProgress.TotalSegments);
            Assert.Equal(100, Core.ReceptionProgress);

            // Start comes from the later index and end from the earlier one. The expected window
            // is held[3] through held[8] inclusive, six events in file order, which is what
            // Skip(3).Take(6) builds.
            DateTime start = held[8].EventDateTime, end = held[3].EventDateTime;
            Succeeds(MainState.ReadingEventLog, () => Core.StartReadEventLog(detector, start, end));
            SameEvents(held.Skip(3).Take(6), detector.DeviceEventLog);

            Succeeds(MainState.ErasingEventLog, () => Core.StartEraseEventLog(detector));
            // Erasing empties the bus file itself, and the read that follows finds no events.
            Assert.Empty(StandIn.Bus.Files(5).Events);
            Succeeds(MainState.ReadingEventLog, () => Core.StartReadEventLog(detector));
            Assert.False(detector.DeviceEventLog.AreEvents);

            TelrovexDetector legacy = new TelrovexDetector(3);
            Succeeds(MainState.ReadingEventLog, () => Core.StartReadEventLog(legacy));
            SameEvents(StandIn.Bus.Files(3).Events, legacy.DeviceEventLog);
            // Only the Multisense detector is erased here, and the legacy detector is refused with
            // the DeviceKey message.
            Assert.Equal(RemoteModel.Core.Core.DeviceKey, Assert.Throws<InvalidOperationException>(() => Core.StartEraseEventLog(legacy)).Message);
        }

        [Fact]
        public void ChartRecordIsReadInEachMode()
        {
            ConnectDisplay();
            MultisenseDetector detector = new MultisenseDetector(5);
            List<MultisenseChartSample> held = StandIn.Bus.Files(5).Chart.ToList();
            List<bool> handedOn = new List<bool>();
            // Records DynamicFileDownload at every property change, so the test can see that the
            // flag was true at some point during the read and false once it ended.
            Core.PropertyChanged += (sender, e) => handedOn.Add(Core.DynamicFileDownload);
            Succeeds(MainState.ReadingChartRecord, () => Core.StartReadChartRecord(detector));
            DateTimeChartRecord chart = Assert.IsType<DateTimeChartRecord>(detector.Chart);
            // A full record read stores one DateTimeChartRecord as both Chart and OfflineChart.
            Assert.Same(chart, detector.OfflineChart);
            Assert.True(chart.AreSamples && handedOn.Contains(true) && !Core.DynamicFileDownload);
            Assert.Equal(held.Select(sample => sample.Time), chart.Time);
            // The detector level is compared after rounding to one decimal, so small conversion
            // differences on the way through Core do not fail the test.
            Assert.Equal(held.Select(sample => Math.Round(sample.DetectorLevel, 1)), chart.DetectorLevel.Select(point => Math.Round(point.Y, 1)));
            Assert.Equal(held.Select(sample => sample.Temperature), chart.Temperature.Select(point => point.Y));
            Assert.Equal(44.86, chart.Flow[0].Y, 2);
            Assert.Equal(12.0, Core.FileProgress.TotalNumberOfSamples);

            // The window held[2].Time to held[5].Time is inclusive at both ends: samples 2 to 5,
            // four of the twelve, which is what Skip(2).Take(4) expects.
            Succeeds(MainState.ReadingChartRecord, () => Core.StartReadChartRecord(detector, held[2].Time, held[5].Time));
            Assert.Equal(held.Skip(2).Take(4).Select(sample => sample.Time), detector.Chart.Time);

            Succeeds(MainState.ReadingChartRecord, () => Core.StartReadGraphicalChartRecord(detector));
            GraphicalChartRecord graphical = Assert.IsType<GraphicalChartRecord>(detector.Chart);
            Assert.Equal(held.Select(sample => sample.Time), graphical.DetectorLevel.Select(point => point.X));
            Assert.Equal(held.Select(sample => Math.Round(sample.Fire2Level, 1)), graphical.Fire2.Select(point => Math.Round(point.Y, 1)));

            // The two live reads run one after the other, and the assertions expect the chart to
            // hold two detector-level points after both.
            Succeeds(MainState.ReadingChartLive, () => Core.StartReadChartRecordLive(detector, true));
            Succeeds(MainState.ReadingChartLive, () => Core.StartReadChartRecordLive(detector, false));
            Assert.Equal(2, detector.Chart.DetectorLevel.Count);
            Assert.Equal(24 / 2.55, detector.Chart.DetectorLevel[1].Y, 3);

            TelrovexDetector legacy = new TelrovexDetector(3);
            Succeeds(MainState.ReadingChartRecord, () => Core.StartReadChartRecord(legacy));
            TelrovexChartRecord legacyChart = Assert.IsType<TelrovexChartRecord>(legacy.Chart);
            Assert.Equal(StandIn.Bus.Files(3).Chart.Select(sample => sample.Time), legacyChart.Time);
            Assert.Equal(40, legacyChart.Fire1[0].Y, 3);
            Succeeds(MainState.ReadingChartLive, () => Core.StartReadChartRecordLive(legacy, true));
            Assert.Equal(TelrovexChartRecord.SampleType.Live, ((TelrovexChartRecord)legacy.Chart).TracesType);
            Assert.Equal(100, legacy.Chart.Flow.Single().Y);

            // As with the event log, erasing empties the bus file, and a later read finds no
            // samples.
            Succeeds(MainState.ErasingChartRecord, () => Core.StartEraseChartRecord(detector));
            Assert.Empty(StandIn.Bus.Files(5).Chart);
            Succeeds(MainState.ReadingChartRecord, () => Core.StartReadChartRecord(detector));
            Assert.False(detector.Chart.AreSamples);
        }

        [Fact]
        public void FirmwareReleaseIsWrittenAndUpgradedStepByStep()
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            try
            {
                // Each byte is i * 7 cut to eight bits. For example, i = 40 gives 280, stored as
                // 24. The 2500 bytes give the upload more than one trivial pattern to check.
                byte[] firmware = Enumerable.Range(0, 2500).Select(i => (byte)(i * 7)).ToArray();
                File.WriteAllBytes(Path.Combine(folder, "mcu.bin"), firmware);
                // The manifest has two steps for the same binary, a cancellable Copy followed by
                // an Upgrade that cannot be cancelled. XmlSerializer reads it back into the
                // Release that Core is given.
                File.WriteAllText(Path.Combine(folder, "Release.xml"), "<Release><Description>Test</Description><Steps>"
                    + "<Step><Binary>McuFire</Binary><Action>Copy</Action><FileName>mcu.bin</FileName><Cancellable>true</Cancellable></Step>"
                    + "<Step><Binary>McuFire</Binary><Action>Upgrade</Action><FileName>mcu.bin</FileName><Cancellable>false</Cancellable></Step></Steps></Release>");
                Release release;
                using (StreamReader reader = new StreamReader(Path.Combine(folder, "Release.xml")))
                {
                    release = (Release)new XmlSerializer(typeof(Release)).Deserialize(reader);
                }
                ConnectDisplay();
                MultisenseDisplay display = (MultisenseDisplay)Repository.GetDevice(1);
                // With false and UpgradeMode.Display, the operation still finishes without error,
                // yet it stores nothing on the display.
                Succeeds(MainState.UpgradingFirmware, () => Core.StartFirmwareUpgrade(display, folder, release, false, UpgradeMode.Display));
                Assert.Empty(StandIn.Bus.Files(1).Store);

                List<MainState> substates = new List<MainState>();
                Core.PropertyChanged += (sender, e) => substates.Add(Core.CurrentSubstate);
                // With true and UpgradeMode.All, the binary is stored byte for byte and then
                // upgraded.
                Succeeds(MainState.UpgradingFirmware, () => Core.StartFirmwareUpgrade(display, folder, release, true, UpgradeMode.All));
                Assert.Equal(firmware, StandIn.Bus.Files(1).Store[FileID.MCUApplicationBinary]);
                Assert.Equal(new[] { FileID.MCUApplicationBinary }, StandIn.Bus.Files(1).Upgraded);
                // IndexOf returns -1 for a missing substate. If UpgradingFile never appears, the
                // range becomes 0 to -2 and cannot hold. Otherwise the range requires WritingFile
                // to appear, and to appear before the first UpgradingFile.
                Assert.InRange(substates.IndexOf(MainState.WritingFile), 0, substates.IndexOf(MainState.UpgradingFile) - 1);
                Assert.Equal(MainState.Idle, Core.CurrentSubstate);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void LanguageTextReachesTheLegacyDevices()
        {
            string file = Path.GetTempFileName();
            try
            {
                // The text file gives three numbered texts, 10 to 12, after the LANGUAGE line that
                // names the language.
                File.WriteAllText(file, "10\n12\nLANGUAGE Deutsch\n10 Feuer\n11 Störung\n12 Voralarm\n");
                ConnectConverter();
                Succeeds(MainState.SendingPutCommand, () => Core.StartSetLanguageText(file));
                // Polls for up to two seconds until the bus holds all three texts before their
                // values are checked.
                Assert.True(SpinWait.SpinUntil(() => StandIn.Bus.LanguageText.Count == 3, 2000));
                Assert.Equal("Deutsch", StandIn.Bus.LanguageName);
                Assert.Equal("Störung", StandIn.Bus.LanguageText[11]);

                File.WriteAllText(file, "");
                // An empty file does not throw at the call. It ends the operation with a
                // ResponseProcessingRemoteModelException.
                Assert.IsType<ResponseProcessingRemoteModelException>(Run(() => Core.StartSetLanguageText(file)).Error);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void TransfersCancelledHalfWayEndAsCancelled()
        {
            ConnectDisplay();
            MultisenseDetector detector = new MultisenseDetector(5);
            Action cancel = () => Core.CancelChartRecordTransmision(detector);
            // Cancels only while progress is strictly between 0 and 100 and no user request is
            // pending, so the transfer is stopped part way and not before it starts or after it
            // ends.
            PropertyChangedEventHandler halfWay = (sender, e) =>
            {
                // The handler calls the cancel variable, not a fixed method. Since a lambda
                // captures the variable itself, reassigning cancel later makes the same subscribed
                // handler cancel the firmware upgrade instead.
                if (e.PropertyName == "ReceptionProgress" && Core.ReceptionProgress > 0 && Core.ReceptionProgress < 100 && Core.UserRequest == AsyncUserRequest.None)
                {
                    cancel();
                }
            };
            Core.PropertyChanged += halfWay;
            OperationFinishedEventArgs finished = Run(() => Core.StartReadChartRecord(detector));
            Assert.Equal(MainState.ReadingChartRecord, finished.Operation);
            Assert.IsType<CancelOfTransmissionFileException>(finished.Error);
            // The whole record has twelve samples, so between 1 and 11 points shows the read
            // stopped part way and kept what had already arrived.
            Assert.InRange(detector.Chart.DetectorLevel.Count, 1, 11);
            Assert.Equal(MainState.Idle, Core.CurrentState);

            string folder = Directory.CreateTempSubdirectory().FullName;
            try
            {
                File.WriteAllBytes(Path.Combine(folder, "dcu.bin"), new byte[3000]);
                Release release = new Release();
                release.Steps.Add(new Step { Binary = BinaryType.DcuApp, Action = UpgradeAction.Copy, FileName = "dcu.bin", Cancellable = true });
                // The halfWay handler is still subscribed and now cancels the upgrade as the
                // 3000-byte copy reports progress.
                cancel = Core.CancelFirmwareUpgrade;
                finished = Run(() => Core.StartFirmwareUpgrade((MultisenseDisplay)Repository.GetDevice(1), folder, release, false, UpgradeMode.All));
                Assert.Equal(MainState.UpgradingFirmware, finished.Operation);
                Assert.IsType<CancelOfTransmissionFileException>(finished.Error);
                // The cancelled Copy step leaves nothing stored on the display.
                Assert.Empty(StandIn.Bus.Files(1).Store);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
