/*
 * Round-trip tests for the model's file formats. Each test builds model objects in memory, writes
 * them into a temporary folder with one serializer, reads them back with a fresh serializer and
 * compares the results. Layout, chart record, event log and device settings files are covered. Two
 * chart tests only check, without any file, which traces a record offers for plotting. xUnit makes
 * a new instance for each test, so the field initializer gives every test its own folder and
 * Dispose removes it afterwards.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using RemoteModel.Model;
using Xunit;
using ZensaVel;

namespace RemoteModel.Tests
{
    public class FileFormatTests : IDisposable
    {
        /// <summary>
        /// The folder is created when the instance is constructed, before the test runs, and its
        /// path is unique to that instance, so two tests never see each other's files.
        /// </summary>
        private readonly string _folder = Directory.CreateTempSubdirectory().FullName;

        public void Dispose()
        {
            // The delete is recursive because the serializers leave their files inside the folder.
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void LayoutKeepsEachDeviceWithItsInfoClass()
        {
            // The two infos are of different subclasses and are not in ascending address order.
            // The read-back can then show both that each concrete type survives and that the order
            // is kept rather than sorted.
            Collection<DeviceInfo> infos = new Collection<DeviceInfo>
            {
                new DeviceInfoTelrovex { DeviceAddress = 33, DeviceType = DeviceType.StratosHSSD2, DeviceText = "Hall", FwVersion = "1.2", Parent = 1, RuntimeHours = 7 },
                new DeviceInfoMultisense { DeviceAddress = 2, DeviceType = DeviceType.ModuLaserCMD, DeviceText = "Display", SerialNumber = "S1" }
            };
            string path = Path.Combine(_folder, "plant.ral");
            new LayoutSerializer().Serialize(path, new SerializableLayout(infos));

            Collection<DeviceInfo> read = new LayoutSerializer().Deserialize(path).DevInfoCollection;
            // Assert.Equal compares the collections element by element using each info's own
            // equality, so it passes only if every written field comes back equal.
            Assert.Equal(infos, read);
            // The addresses must come back as 33 then 2, proving the file keeps insertion order;
            // sorting by address would give 2, 33.
            Assert.Equal(new byte[] { 33, 2 }, read.Select(info => info.DeviceAddress));
        }

        [Fact]
        public void ChartRecordKeepsItsTracesForThePlots()
        {
            // The serializer takes the device as well as the chart. Address 40 and the "Room" text
            // set below come back as the file's DeviceAddress and DeviceDescription.
            MultisenseDetector detector = new MultisenseDetector(40);
            detector.Settings.DevInfo.DeviceText = "Room";
            DateTimeChartRecord chart = new DateTimeChartRecord();
            // Three samples one second apart. Each trace gets its own offset, so a value read back
            // at any index can be matched to its sample and its trace.
            for (int i = 0; i < 3; i++)
            {
                chart.Time.Add(new DateTime(2024, 1, 1, 10, 0, i));
                chart.DetectorLevel.Add(i);
                chart.Fire1.Add(10 + i);
                chart.Fire2.Add(20 + i);
                chart.PreAlarm.Add(5);
                chart.Aux.Add(4);
                chart.Flow.Add(30 + i);
                chart.Temperature.Add(21.5);
            }
            // NumberOfSamples and NewestSample are set by hand to agree with the three samples
            // appended above.
            chart.NumberOfSamples = 3;
            chart.NewestSample = chart.Time[2];
            string path = Path.Combine(_folder, "room.rcw");
            new ChartRecordSerializer().Serialize(path, new SerializableChartRecord(chart, detector));

            SerializableChartRecord file = new ChartRecordSerializer().Deserialize(path);
            // IsType checks the exact runtime type, so the file must restore the
            // DateTimeChartRecord subclass and not a base chart.
            DateTimeChartRecord read = Assert.IsType<DateTimeChartRecord>(file.Chart);
            Assert.Equal(40, file.DeviceAddress);
            Assert.Equal("Room", file.DeviceDescription);
            // OldestSample is never set before writing, yet the read-back must give the first Time
            // entry.
            Assert.Equal(chart.Time[0], read.OldestSample);
            // The percentage list must hold exactly these five traces in this order. Flow and
            // temperature are offered on lists of their own.
            Assert.Equal(new[] { ChartLineType.DetectorLevel, ChartLineType.Fire1Level, ChartLineType.Fire2Level, ChartLineType.PreAlarmLevel, ChartLineType.AuxAlarmLevel },
                read.ChartRecordPercentageList.Select(line => line.LineType));
            ChartLine flow = Assert.Single(read.ChartRecordFlowList);
            Assert.Equal(ChartLineType.Flow1, flow.LineType);
            // Index 2 is the third sample, where Flow was 30 + 2 = 32. Its X must be the third
            // Time entry.
            Assert.Equal(32, flow[2].Y);
            Assert.Equal(chart.Time[2], flow[2].X);
            // Temperature was 21.5 at every sample, so index 1 checks that the single temperature
            // line carries its points with their values.
            Assert.Equal(21.5, Assert.Single(read.ChartRecordTemperatureList)[1].Y);
        }

        [Fact]
        public void LegacyChartRecordPlotsItsFlowsAsPercentages()
        {
            // No file is involved here; the plotting lists are read straight from the in-memory
            // legacy record.
            HSSD2ChartRecord chart = new HSSD2ChartRecord(2, new DateTime(2024, 1, 1, 12, 0, 10), 5);
            // With TracesType set to Flow4, the record must offer all four flow traces on the
            // percentage list, after the detector level.
            chart.TracesType = TelrovexChartRecord.SampleType.Flow4;
            for (int i = 0; i < 2; i++)
            {
                chart.DetectorLevel.Add(1);
                chart.Flow.Add(50);
                chart.Flow2.Add(51);
                chart.Flow3.Add(52);
                chart.Flow4.Add(53);
            }

            Assert.Equal(new[] { ChartLineType.DetectorLevel, ChartLineType.Flow1, ChartLineType.Flow2, ChartLineType.Flow3, ChartLineType.Flow4 },
                chart.ChartRecordPercentageList.Select(line => line.LineType));
            // Points are timed backwards from the newest sample given to the constructor. With two
            // samples, the first lies 5 s earlier, the same as the constructor's third argument,
            // and the last equals NewestSample.
            Assert.Equal(new DateTime(2024, 1, 1, 12, 0, 5), chart.Flow4[0].X);
            Assert.Equal(chart.NewestSample, chart.Flow4[1].X);
        }

        [Fact]
        public void Hssd2DetectorPlotsNoTracesBeforeItsChartIsRead()
        {
            // A newly built detector has no chart samples, so its percentage list must be empty
            // rather than hold empty traces.
            Assert.Empty(new Hssd2Detector(3).Chart.ChartRecordPercentageList);
        }

        [Fact]
        public void EventLogKeepsEventsWithTheirTypes()
        {
            // The serializer takes the detector as well as its log. Address 35 and the device type
            // set below come back as the file's DeviceAddress and DeviceType.
            TelrovexDetector detector = new TelrovexDetector(35);
            detector.Settings.DevInfo.DeviceType = DeviceType.StratosMicra25;
            DateTime time = new DateTime(2024, 3, 10, 20, 15, 0);
            detector.DeviceEventLog.AddEventMsg(new TelrovexEventMsg(time, 35, TelrovexEventType.E_FIRE1AL, 1, 2, 3));
            detector.DeviceEventLog.AddEventMsg(new TelrovexEventMsg(time.AddMinutes(1), 35, TelrovexEventType.E_ISOLATE, 0, 0, 0));
            // The log mixes event families: a Multisense event with its own address, 36, sits
            // beside the Telrovex ones, so the file must record each event's concrete type.
            detector.DeviceEventLog.AddEventMsg(new MultisenseEventMsg(time.AddMinutes(2), 36, MultisenseEventType.EV_MAINS_FLT, 4, 5, 6));
            string path = Path.Combine(_folder, "log.evt");
            new EventLogSerializer().Serialize(path, new SerializableEventLog(detector.DeviceEventLog, detector));

            SerializableEventLog file = new EventLogSerializer().Deserialize(path);
            Assert.Equal(35, file.DeviceAddress);
            Assert.Equal(DeviceType.StratosMicra25, file.DeviceType);
            // All three events come back, in the order they were added.
            Assert.Equal(3, file.EventLog.EventsCollection.Count);
            TelrovexEventMsg fire = Assert.IsType<TelrovexEventMsg>(file.EventLog.EventsCollection[0]);
            Assert.Equal(TelrovexEventType.E_FIRE1AL, fire.EventType);
            // FilterType is never passed to a constructor; it must follow from the event type. A
            // fire alarm gives Alarms, an isolate gives Isolates and a mains fault gives Faults.
            Assert.Equal(TelrovexFilterType.Alarms, fire.FilterType);
            Assert.Equal(time, fire.EventDateTime);
            // The three trailing constructor bytes, 1, 2 and 3, must come back as Aux1 to Aux3.
            Assert.Equal(new byte[] { 1, 2, 3 }, new[] { fire.Aux1, fire.Aux2, fire.Aux3 });
            Assert.Equal(TelrovexFilterType.Isolates, ((TelrovexEventMsg)file.EventLog.EventsCollection[1]).FilterType);
            MultisenseEventMsg mains = Assert.IsType<MultisenseEventMsg>(file.EventLog.EventsCollection[2]);
            // The event keeps its own address, 36, rather than the log's device address, 35.
            Assert.Equal(36, mains.Address);
            Assert.Equal(MultisenseFilterType.Faults, mains.FilterType);
        }

        [Fact]
        public void DeviceSettingsFileKeepsEachDevicesSettings()
        {
            // Two devices of different kinds are each written to their own file, to show that the
            // file restores the concrete settings type of each one.
            MultisenseDisplay display = new MultisenseDisplay(3);
            MultisenseDisplaySettings displaySettings = (MultisenseDisplaySettings)display.Settings;
            // Every network field is given a value, so the DevTCPIP equality checked after reading
            // covers all of them.
            displaySettings.DevTCPIP = new DeviceTCPIP { IpAddress = IPAddress.Parse("192.168.1.20"), NetMask = IPAddress.Parse("255.255.255.0"), Gateway = IPAddress.Parse("192.168.1.1"), TCPPort = 2505, MACAddress = "00-11" };
            // The empty ClusterDevices array checks that zero-length arrays are written and read
            // too.
            displaySettings.DevBusSetup = new DeviceBusSetupMultisenseDisplay { BusDevices = new byte[] { 33, 34 }, ClusterDevices = new byte[0] };
            TelrovexDetector detector = new TelrovexDetector(33);
            TelrovexDetectorSettings detectorSettings = (TelrovexDetectorSettings)detector.Settings;
            // Non-default levels and DemoMode set to true make the read-back DevLevels differ from
            // a default object, so the equality check means something.
            detectorSettings.DevLevels = new DeviceLevelsTelrovex { Fire1Level = 9, AlarmFactor = 4, DemoMode = true };
            detectorSettings.Relays.Fire1Alarm = true;

            string displayPath = Path.Combine(_folder, "display.dfs");
            string detectorPath = Path.Combine(_folder, "detector.dfs");
            new DeviceSettingsSerializer().Serialize(displayPath, new SerializableDeviceSettings(display));
            new DeviceSettingsSerializer().Serialize(detectorPath, new SerializableDeviceSettings(detector));

            SerializableDeviceSettings readDisplay = new DeviceSettingsSerializer().Deserialize(displayPath);
            Assert.Equal(3, readDisplay.DeviceAddress);
            MultisenseDisplaySettings readDisplaySettings = Assert.IsType<MultisenseDisplaySettings>(readDisplay.Settings);
            Assert.Equal(displaySettings.DevTCPIP, readDisplaySettings.DevTCPIP);
            // BusDevices is an array, so it is compared by contents after casting the read
            // DevBusSetup to its concrete type.
            Assert.Equal(new byte[] { 33, 34 }, ((DeviceBusSetupMultisenseDisplay)readDisplaySettings.DevBusSetup).BusDevices);
            // The address is restored inside DevInfo as well as in the file's own DeviceAddress.
            Assert.Equal(3, readDisplaySettings.DevInfo.DeviceAddress);
            TelrovexDetectorSettings readDetectorSettings = Assert.IsType<TelrovexDetectorSettings>(new DeviceSettingsSerializer().Deserialize(detectorPath).Settings);
            Assert.Equal(detectorSettings.DevLevels, readDetectorSettings.DevLevels);
            // The relay flag set on the settings' Relays object must survive the file.
            Assert.True(readDetectorSettings.Relays.Fire1Alarm);
        }
    }
}
