/*
 * Round-trips each ZensaVel message kind through the library's encoder and decoder, or decodes
 * device replies framed by the encoder's private CreateMessage, and checks values traced from
 * hand-written hex payloads. Helpers turn byte tables and numbers into the hex text the frames
 * carry, and a fixed time with its seconds since 1970 gives the expected timestamps. Because the
 * protocol version is static, the constructor resets it to 3.4.1 and parallel test runs are
 * switched off for the assembly. The payloads cover legacy Telrovex function tables, event logs
 * and charts, and the newer segmented file transfers, where a record split across segments is
 * carried over in a leftover buffer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Xunit;

// ZensaVelProtocol.ZensaVelProtocolVersion is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZensaVel.Tests
{
    public class MessageJobTests
    {
        public MessageJobTests()
        {
            // Tests that change the version leave it changed, so each new instance sets 3.4.1
            // again before its test runs.
            ZensaVelProtocol.ZensaVelProtocolVersion = ZensaVelVersion.Version341;
        }

        // A device reply framed by the encoder's own CreateMessage.
        internal static byte[] Frame(StartChar start, Command command, string payload, byte address = 5)
        {
            // Reflection reaches the private CreateMessage so replies follow the same start
            // character, address, length and checksum rules as real frames; if its name or
            // parameter list changes, GetMethod returns null or Invoke throws, and every test that
            // uses Frame fails.
            MethodInfo create = typeof(ZensaVelMessageEncoding).GetMethod("CreateMessage", BindingFlags.NonPublic | BindingFlags.Static);
            return (byte[])create.Invoke(null, new object[] { start, address, command, Encoding.ASCII.GetBytes(payload) });
        }

        /// <summary>
        /// Gives the frame's payload as text, so a poll's payload can be reused as the payload of a
        /// reply.
        /// </summary>
        internal static string Payload(byte[] msg) => Encoding.ASCII.GetString(ZensaVelDecodingTools.DecodeExtraData(msg));

        // Little-endian hex, as the file records carry times and flows.
        private static string LE(long value, int chars) =>
            string.Concat(Enumerable.Range(0, chars / 2).Select(i => ((value >> (8 * i)) & 0xFF).ToString("x2")));

        /// <summary>
        /// Each byte becomes two lower-case hex characters, so the 181-byte function table becomes
        /// 362 characters.
        /// </summary>
        private static string Table(byte[] table) => string.Concat(table.Select(b => b.ToString("x2")));

        /// <summary>
        /// When has non-zero seconds, so a decoder that drops the seconds shows up in the
        /// comparisons.
        /// </summary>
        private static readonly DateTime When = new DateTime(2024, 6, 15, 10, 20, 30);
        /// <summary>
        /// Seconds from 1970 to When with no time-zone shift; the file-segment tests write this as
        /// a little-endian time and expect it to decode back to When.
        /// </summary>
        private static readonly long Epoch = (long)(When - new DateTime(1970, 1, 1)).TotalSeconds;

        [Fact]
        public void Reset()
        {
            byte[] poll = ZensaVelMessageEncoding.CreateResetPoll(5);
            // Address 5 is sent as 0x85, with bit 7 set, and the three zero characters are an
            // empty data length.
            Assert.Equal(new byte[] { 0x3E, 0x85, (byte)Command.Reset, (byte)'0', (byte)'0', (byte)'0' }, poll.Take(6));
            Assert.Equal(Command.Reset, ZensaVelDecodingTools.DecodeMessageType(poll));
            Assert.Equal(5, ZensaVelDecodingTools.GetDeviceAddress(poll));
            byte[] module = ZensaVelMessageEncoding.CreateCommandModuleResetPoll();
            // The command-module reset takes no address and goes out as a PC V2 poll to address 0.
            Assert.Equal((StartChar.StandardPollPCV2, 0), (ZensaVelDecodingTools.DecodeStartChar(module), ZensaVelDecodingTools.GetDeviceAddress(module)));
        }

        [Fact]
        public void QueryV2()
        {
            Assert.Equal(Command.Query, ZensaVelDecodingTools.DecodeMessageType(ZensaVelMessageEncoding.CreateQueryV2Poll(7)));
            // A poll to the Temporary address is sent as a PC V2 poll to the address reserved for
            // the command module.
            byte[] temporary = ZensaVelMessageEncoding.CreateQueryV2Poll((byte)DeviceAddress.Temporary);
            Assert.Equal((StartChar.StandardPollPCV2, (byte)DeviceAddress.ReservedForCommandModule),
                (ZensaVelDecodingTools.DecodeStartChar(temporary), ZensaVelDecodingTools.GetDeviceAddress(temporary)));

            byte[] legacy = ZensaVelMessageEncoding.CreateQueryV2Response(7, DeviceType.StratosNano, 0, "2.5", 0, "Nano in room 12A");
            Assert.True(ZensaVelDecodingTools.IsQueryV2(legacy));
            // A legacy reply with firmware "2.5" and a device text holds 22 data characters and no
            // zero byte, and decodes as DeviceInfoTelrovex.
            Assert.Equal(22, ZensaVelProtocol.DataLength(legacy));
            Assert.DoesNotContain((byte)0, legacy);
            DeviceInfo info = ZensaVelMessageDecoding.DecodeQueryResponse(legacy);
            Assert.IsType<DeviceInfoTelrovex>(info);
            Assert.Equal((DeviceType.StratosNano, "2.5", "Nano in room 12A"), (info.DeviceType, info.FwVersion, info.DeviceText));

            // With parent 3 the same encoder switches to a V3 response start character, and the
            // parent is decoded back.
            byte[] display = ZensaVelMessageEncoding.CreateQueryV2Response(7, DeviceType.ModuLaserCMD, 3, "0.0", 0, "Display");
            Assert.Equal(StartChar.StandardResponseV3, ZensaVelDecodingTools.DecodeStartChar(display));
            info = ZensaVelMessageDecoding.DecodeQueryResponse(display);
            Assert.Equal((DeviceType.ModuLaserCMD, (byte)3, "Display"), (info.DeviceType, info.Parent, info.DeviceText.TrimEnd()));
        }

        [Fact]
        public void QueryV3()
        {
            byte[] poll = ZensaVelMessageEncoding.CreateQueryV3Poll(9);
            Assert.Equal((StartChar.StandardPollV3, Command.Query), (ZensaVelDecodingTools.DecodeStartChar(poll), ZensaVelDecodingTools.DecodeMessageType(poll)));
            byte[] text = new byte[64];
            ZensaVelEncodingTools.EncodeUnicodeString("Detector ÅB", text, 0, 16);
            // The payload is 64 characters of encoded device text followed by fixed hex fields;
            // the last ones give serial SN0000012345, protocol "030401" shown as "03.04.01", and
            // parent 2.
            string payload = Encoding.ASCII.GetString(text) + "01" + "010203a" + "040506b" + "070809" + "SN0000012345" + "030401" + "02";
            DeviceInfoMultisense info = ZensaVelMessageDecoding.DecodeQueryV3Response(Frame(StartChar.StandardResponseV3, Command.Query, payload, 9));
            Assert.Equal("Detector ÅB", info.DeviceText.TrimEnd());
            Assert.Equal((DeviceType.ModuLaserAdvancedDetector, "SN0000012345", "03.04.01", (byte)2), (info.DeviceType, info.SerialNumber, info.SNProtocolVersion, info.Parent));
        }

        [Fact]
        public void IsolateAndProgrammedIsolate()
        {
            Assert.True(ZensaVelMessageDecoding.DecodeIsolateOrDeisolate(ZensaVelMessageEncoding.CreateIsolatePoll(5, true), out _));
            Assert.False(ZensaVelMessageDecoding.DecodeIsolateOrDeisolate(ZensaVelMessageEncoding.CreateIsolatePoll(5, false), out _));
            // The programmed-isolate poll uses its own command, and its flag decodes back
            // unchanged for both true and false.
            byte[] programmed = ZensaVelMessageEncoding.CreateProgrammedIsolatePoll(5, true);
            Assert.Equal(Command.ProgrammedIsolate, ZensaVelDecodingTools.DecodeMessageType(programmed));
            Assert.True(ZensaVelMessageDecoding.DecodeProgrammedIsolatePoll(programmed));
            Assert.False(ZensaVelMessageDecoding.DecodeProgrammedIsolatePoll(ZensaVelMessageEncoding.CreateProgrammedIsolatePoll(5, false)));
        }

        [Fact]
        public void ShortPoll()
        {
            byte[] poll = ZensaVelMessageEncoding.CreateShortPoll(9);
            // A short poll is only the start character, address 0x89 and a carriage return, with
            // no length or checksum, and still counts as valid.
            Assert.Equal(new byte[] { 0x3F, 0x89, 0x0D }, poll);
            Assert.True(ZensaVelMessageDecoding.IsShortPollOrShortResponse(poll));
            Assert.True(ZensaVelProtocol.IsValidMsg(poll));

            // The reply has no length field: '@', address 9 without bit 7, status 0x11, faults 2,
            // bargraph 0x64 = 100, then two placeholder characters that the next line overwrites
            // with the XOR of the first eight bytes.
            byte[] reply = Encoding.ASCII.GetBytes("@\u0009110264xx\r");
            ZensaVelEncodingTools.EncodeByteASCIIHexa(ZensaVelEncodingTools.CalculateXORSum(reply.Take(8).ToArray()), reply, 8);
            Assert.True(ZensaVelProtocol.IsValidMsg(reply));
            // DecodeShortResponse returns the address, 9 here.
            Assert.Equal(9, ZensaVelMessageDecoding.DecodeShortResponse(reply, out BasicStatusFlags status, out byte faults, out byte bargraph));
            Assert.Equal(((BasicStatusFlags)0x11, 2, 100), (status, faults, bargraph));
        }

        [Fact]
        public void Histogram()
        {
            // The histogram poll is V3 by default and V2 when false is passed.
            Assert.Equal(StartChar.StandardPollV3, ZensaVelDecodingTools.DecodeStartChar(ZensaVelMessageEncoding.CreateHistogramPoll(5)));
            Assert.Equal(StartChar.StandardPollV2, ZensaVelDecodingTools.DecodeStartChar(ZensaVelMessageEncoding.CreateHistogramPoll(5, false)));
            // One-byte levels are read as a percentage of 255: 0x33 (51) gives 20.0, 0x66 40.0,
            // 0x99 60.0, 0xcc 80.0 and 0xff 100.0; "0010" gives obscuration 16, and the last two
            // groups hold the fast and slow class values.
            string payload = "02" + "33" + "0010" + "1" + "13ec" + "0000" + "ff" + "cc" + "99" + "66" + "33" + "1" + "c" + "3366" + "99cc";
            DeviceHistogram histogram = ZensaVelMessageDecoding.DecodeHistogramResponse(Frame(StartChar.StandardResponseV3, Command.Histogram, payload));
            Assert.Equal((2, 20.0, 16, true, 20.0, 100.0, 12), (histogram.NumClasses, histogram.WidthClasses, histogram.Obscuration, histogram.Period, histogram.Mean, histogram.Fire2, histogram.AlarmFactor));
            // Rounding to six places keeps the floating-point scaling from failing exact equality.
            Assert.Equal(new[] { 20.0, 40.0, 60.0, 80.0 }, histogram.FastHistogramClass.Take(2).Concat(histogram.SlowHistogramClass.Take(2)).Select(v => Math.Round(v, 6)));
            // A Nano detector reads an alarm factor of 10 or more as fixed alarms, less 4.
            histogram = ZensaVelMessageDecoding.DecodeHistogramResponse(Frame(StartChar.StandardResponseV2, Command.Histogram, payload), true);
            // With the true argument the factor 12 meets the Nano rule, giving 12 - 4 = 8 and
            // fixed alarms.
            Assert.Equal((8, true), (histogram.AlarmFactor, histogram.FixedAlarms));
        }

        [Theory]
        [InlineData(ZensaVelVersion.Version324, "21", StatusFlagsCode.SystemDisabled | StatusFlagsCode.ClassiFire)]
        [InlineData(ZensaVelVersion.Version341, "00000121", StatusFlagsCode.SystemDisabled | StatusFlagsCode.ClassiFire | StatusFlagsCode.FineFlowOptimmization)]
        public void Status(ZensaVelVersion version, string flags, StatusFlagsCode expected)
        {
            ZensaVelProtocol.ZensaVelProtocolVersion = version;
            Assert.Equal(Command.Status, ZensaVelDecodingTools.DecodeMessageType(ZensaVelMessageEncoding.CreateStatusPoll(5)));
            // The flags field is 2 hex characters under 3.2.4 and 8 under 3.4.1, and the rest is
            // the same; "0929" (2345) is read as temperature 23.45, "0bb8" (3000) as blower RPM,
            // and the level fields use the 255 scale, 0x33 giving 20.0 and 0xff 100.0.
            string payload = flags + "1" + "33" + "0a" + "ff" + "cc" + "66" + "99" + "05" + "1" + "50" + "07d0" + "0929" + "0c" + "03"
                + string.Concat(Enumerable.Repeat("07d0", 6)) + "0bb8" + "02";
            DeviceStatus status = ZensaVelMessageDecoding.DecodeStatusResponse(Frame(StartChar.StandardResponseV3, Command.Status, payload));
            Assert.Equal((expected, StatusLearning.Fast, 20.0, 100.0, 44.86, 23.45, -4, 3000, true),
                (status.StatusFlags, status.LearningPeriod, status.DetectorLevel, status.Fire1Level, Math.Round(status.Flow, 2), status.Temperature, status.Drift, (int)status.BlowerSpeedRPM, status.StatusReceived));
        }

        [Fact]
        public void StatusFlagsAndNetworkStatusFlags()
        {
            WarningFlags warnings = WarningFlags.Isolated | WarningFlags.PowerSave | WarningFlags.HighTemperature;
            // A 40-bit fault value checks that all five of its bytes survive encoding and
            // decoding.
            FaultFlags faults = (FaultFlags)0x0102030405L;
            Assert.True(ZensaVelMessageDecoding.DecodeGetStatusFlagsPoll(ZensaVelMessageEncoding.CreateGetStatusFlagsPoll(5)));
            DeviceStatusFlags flags = ZensaVelMessageDecoding.DecodeGetStatusFlagsResponse(
                ZensaVelMessageEncoding.CreateGetStatusFlagsResponse(5, (AlarmFlags)0x12, faults, warnings, SetupFlags.ProgrammedIsolate));
            Assert.Equal(((AlarmFlags)0x12, faults, warnings, SetupFlags.ProgrammedIsolate), (flags.AlarmsFlags, flags.FaultsFlags, flags.WarningsFlags, flags.SetupFlags));

            Assert.Equal(0, ZensaVelMessageDecoding.DecodeGetNetworkStatusFlagsPoll(ZensaVelMessageEncoding.CreateGetNetworkStatusFlagsPoll(5)));
            byte[] network = ZensaVelMessageEncoding.CreateGetNetworkStatusFlagsResponse(5, AlarmFlags.None, faults, warnings, SetupFlags.None);
            Assert.Equal((faults, warnings), (ZensaVelMessageDecoding.DecodeGetNetworkStatusFlagsResponse(network).FaultsFlags, ZensaVelMessageDecoding.DecodeGetNetworkStatusFlagsResponse(network).WarningsFlags));
            // Network status flags exist from 3.3.1 on.
            ZensaVelProtocol.ZensaVelProtocolVersion = ZensaVelVersion.Version330;
            // The frame was built under 3.4.1; switching the static version to 3.3.0 makes the
            // same bytes refused when decoded.
            Assert.Throws<ZensaVelProtocolException>(() => ZensaVelMessageDecoding.DecodeGetNetworkStatusFlagsResponse(network));
        }

        // The 181-byte table a command module answers GetFunction with (FuncID n at offset n - 1).
        private static byte[] CommandModuleTable()
        {
            // FuncID n sits at index n - 1; access code bytes 12 and 34 read back as access code
            // 1234, FWNumber 25 as version "2.5", and LoopTimeout 10 as poll timeout 160.
            byte[] table = new byte[181];
            void Set(FuncID id, byte value) => table[(int)id - 1] = value;
            Set(FuncID.NumDetectors, 4); Set(FuncID.Hour, 10); Set(FuncID.Minute, 20); Set(FuncID.Day, 15); Set(FuncID.Month, 6); Set(FuncID.Year, 24);
            Set(FuncID.BatteryCheck, 110); Set(FuncID.MainsCheck, 109); Set(FuncID.AlarmLatch, 110); Set(FuncID.RemoteReset, 110); Set(FuncID.Cascading, 109);
            Set(FuncID.UserAccesCodeB1, 12); Set(FuncID.UserAccesCodeB2, 34); Set(FuncID.Isolate, 110); Set(FuncID.Test, 109); Set(FuncID.Reset, 110);
            Set(FuncID.RemoteIsolate, 109); Set(FuncID.ProgIsolate, 110); Set(FuncID.WatchdogCount, 3); Set(FuncID.DeviceType, (byte)DeviceType.PCCMDModule);
            Set(FuncID.FWNumber, 25); Set(FuncID.FaultLatch, 110); Set(FuncID.PowerSave, 109); Set(FuncID.RemoteDayNight, 109); Set(FuncID.Runtime1, 45);
            Set(FuncID.NetworkingFaults, 110); Set(FuncID.LoopBus, 110); Set(FuncID.MatrixEnable, 110); Set(FuncID.MatrixAddress, 7);
            Set(FuncID.LoopTimeout, 10); Set(FuncID.APICAddress, 9); Set(FuncID.CMMode, (byte)CMMode.Secundary);
            Encoding.ASCII.GetBytes("Command module 1").CopyTo(table, (int)FuncID.DevText - 1);
            // MatrixMask bytes run 1 to 14 and BusMask bytes 21 to 36, so LinkMatrix[13] is 14 and
            // BusDevices[0] is 21.
            for (int i = 0; i < 14; i++) table[(int)FuncID.MatrixMask1 - 1 + i] = (byte)(i + 1);
            for (int i = 0; i < 16; i++) table[(int)FuncID.BusMask - 1 + i] = (byte)(i + 21);
            return table;
        }

        [Fact]
        public void LegacyGetFunctionReadsTheTable()
        {
            // The legacy GetFunction poll names a range of FuncIDs, here AccessCode to EndOfFuncs,
            // and both ends decode back.
            byte[] poll = ZensaVelMessageEncoding.CreateTelrovexGetFunctionPoll(5, FuncID.AccessCode, FuncID.EndOfFuncs);
            FuncID start = 0, end = 0;
            ZensaVelMessageDecoding.DecodeTelrovexGetFunctionPoll(poll, ref start, ref end);
            Assert.Equal((FuncID.AccessCode, FuncID.EndOfFuncs), (start, end));

            byte[] reply = Frame(StartChar.StandardResponsePCV2, Command.GetFunction, Table(CommandModuleTable()));
            // The full-table decoder builds command-module settings from this PC V2 reply; the
            // casts throw if another settings type comes back.
            var module = (TelrovexCommandModuleSettings)ZensaVelMessageDecoding.DecodeTelrovexGetFunctionResponse(reply, false);
            var bus = (DeviceBusSetupTelrovex)module.DevBusSetup;
            Assert.Equal((DeviceType.PCCMDModule, "2.5", "Command module 1", 1234), (module.DevInfo.DeviceType, module.DevInfo.FwVersion, module.DevInfo.DeviceText, ((DeviceTelrovexPasswords)module.DevPasswords).AccessCode));
            Assert.Equal((CMMode.Secundary, 160, (byte)9, true, (byte)21, (byte)14), (bus.CMMode, bus.PollTimeout, bus.APICAddress, bus.LoopedBus, bus.BusDevices[0], module.DevMatrixScan.LinkMatrix[13]));

            // The by-ID decoder maps the 181-byte table to 180 entries and reports it complete.
            Dictionary<FuncID, byte> byId = ZensaVelMessageDecoding.DecodeTelrovexGetFunctionByIdResponse(reply, out bool complete);
            Assert.True(complete);
            Assert.Equal((180, (byte)12, (byte)(CMMode.Secundary)), (byId.Count, byId[FuncID.UserAccesCodeB1], byId[FuncID.CMMode]));
            // A short two-byte V2 reply is keyed from FuncID 182 upward and reported incomplete.
            byId = ZensaVelMessageDecoding.DecodeTelrovexGetFunctionByIdResponse(Frame(StartChar.StandardResponseV2, Command.GetFunction, "0a0b"), out complete);
            Assert.False(complete);
            Assert.Equal(new Dictionary<FuncID, byte> { { (FuncID)182, 10 }, { (FuncID)183, 11 } }, byId);
        }

        [Fact]
        public void TelrovexSettingsDictionaryRoundTripsChangesAndWriteLists()
        {
            byte[] reply = Frame(StartChar.StandardResponsePCV2, Command.GetFunction, Table(CommandModuleTable()));
            Dictionary<FuncID, byte> read = ZensaVelMessageDecoding.DecodeTelrovexGetFunctionByIdResponse(reply, out _);
            // The dictionary read from the table rebuilds equivalent settings, and encoding those
            // settings again gives back the table's AlarmLatch byte.
            var back = (TelrovexCommandModuleSettings)TelrovexSettingsDictionary.GetSettingsFromDictionary(read);
            Assert.Equal((1234, 160), (((DeviceTelrovexPasswords)back.DevPasswords).AccessCode, ((DeviceBusSetupTelrovex)back.DevBusSetup).PollTimeout));
            Assert.Equal(read[FuncID.AlarmLatch], new TelrovexSettingsDictionary(back).FunctionSettings[FuncID.AlarmLatch]);
            var module = (TelrovexCommandModuleSettings)ZensaVelMessageDecoding.DecodeTelrovexGetFunctionResponse(reply, false);

            var written = new TelrovexSettingsDictionary(module);
            // Every FuncID the dictionary lists must carry the byte that was read, so for this
            // table encoding undoes decoding.
            foreach (FuncID id in written.FuncIDList)
            {
                Assert.Equal(read[id], written.FunctionSettings[id]);
            }
            ((DeviceActionsTelrovex)module.DevActions).LatchingAlarms = false;
            // Turning latching alarms off changes AlarmLatch alone, from 110 to 109, and Equals
            // reports that through its change list.
            var changed = new TelrovexSettingsDictionary(module);
            List<FuncID> changes = new List<FuncID>();
            Assert.False(written.Equals(changed, ref changes));
            Assert.Equal(new[] { FuncID.AlarmLatch }, changes);

            // A command module is written at its reserved address whatever address is given.
            byte[] put = ZensaVelMessageEncoding.CreateTelrovexPutFunctionPoll(5, module, changes);
            Assert.Equal((StartChar.StandardPollPCV2, (byte)DeviceAddress.ReservedForCommandModule), (ZensaVelDecodingTools.DecodeStartChar(put), ZensaVelDecodingTools.GetDeviceAddress(put)));
            Dictionary<FuncID, byte> sent = null;
            // DecodeTelrovexPutFunctionPoll returns the number of functions carried, one here.
            Assert.Equal(1, ZensaVelMessageDecoding.DecodeTelrovexPutFunctionPoll(put, ref sent));
            Assert.Equal(new Dictionary<FuncID, byte> { { FuncID.AlarmLatch, 109 } }, sent);

            List<FuncID> all = TelrovexSettingsDictionary.GetAllFuncID(module, true);
            // Passing every FuncID writes the whole set, each value matching the changed settings.
            ZensaVelMessageDecoding.DecodeTelrovexPutFunctionPoll(ZensaVelMessageEncoding.CreateTelrovexPutFunctionPoll(5, module, all), ref sent);
            Assert.Equal(all, sent.Keys);
            Assert.All(all, id => Assert.Equal(changed.FunctionSettings[id], sent[id]));
        }

        [Fact]
        public void LegacyDetectorSettingsBroadcastWrite()
        {
            byte[] table = new byte[181];
            table[(int)FuncID.DeviceType - 1] = (byte)DeviceType.StratosHSSD;
            table[(int)FuncID.PrealarmLevel - 1] = 5;
            table[(int)FuncID.UserAccesCodeB1 - 1] = 43;
            table[(int)FuncID.UserAccesCodeB2 - 1] = 21;
            table[(int)FuncID.ChartRate - 1] = (byte)TelrovexChartRate.Flow10Min;
            // The detector table is mostly zeros; access code bytes 43 and 21 decode as 4321, so
            // the first byte gives the two high digits.
            var detector = (TelrovexDetectorSettings)ZensaVelMessageDecoding.DecodeTelrovexGetFunctionResponse(Frame(StartChar.StandardResponseV2, Command.GetFunction, Table(table)));
            var misc = (DeviceMiscellaneousTelrovex)detector.DevMiscellaneous;
            Assert.Equal((4321, TelrovexChartRate.Flow10Min, (byte)5), (misc.AccessCode, misc.ChartRecordingRate, detector.DevLevels.PreAlarmLevel));

            // Without a change list the Temporary address gets the broadcast-writable codes.
            byte[] put = ZensaVelMessageEncoding.CreateTelrovexPutFunctionPoll((byte)DeviceAddress.Temporary, detector);
            Dictionary<FuncID, byte> sent = null;
            ZensaVelMessageDecoding.DecodeTelrovexPutFunctionPoll(put, ref sent);
            Assert.Equal(TelrovexSettingsDictionary.GetBroadcastWritableFuncID(detector, true), sent.Keys);
            // Each broadcast value must equal what the settings dictionary encodes, and the raw
            // access code byte 43 goes out unchanged.
            Dictionary<FuncID, byte> encoded = new TelrovexSettingsDictionary(detector).FunctionSettings;
            Assert.All(sent, pair => Assert.Equal(encoded[pair.Key], pair.Value));
            Assert.Equal((byte)43, sent[FuncID.UserAccesCodeB1]);
        }

        [Fact]
        public void LegacyEventLog()
        {
            byte[] poll = ZensaVelMessageEncoding.CreateTelrovexEventLogPoll(5, When);
            Assert.True(ZensaVelProtocol.IsValidMsg(poll));
            int index = 0;
            // The poll's payload carries When to the second and decodes back with the true flag;
            // without a time the poll has no payload.
            Assert.Equal(When, ZensaVelDecodingTools.DecodeDateTimeASCIIHexa(ZensaVelDecodingTools.DecodeExtraData(poll), ref index, true));
            Assert.Equal(0, ZensaVelProtocol.DataLength(ZensaVelMessageEncoding.CreateTelrovexEventLogPoll(5)));

            string date = "0f" + "6" + "7e8" + "0a" + "14";
            // Each date is day (2 hex), month (1), year (3), hour (2) and minute (2), ten
            // characters with no seconds; the log's start date comes first, then each event is a
            // date, address, type and three aux bytes, so 10 + 20 + 20 = 50 characters.
            string payload = date + date + "05" + "04" + "2a0102" + date + "05" + "1e" + "000000";
            EventLog log = ZensaVelMessageDecoding.DecodeTelrovexEventLogResponse(Frame(StartChar.StandardResponseV2, Command.EventLog, payload), out int length);
            // Minutes are the finest field, so the start time has zero seconds, unlike When.
            Assert.Equal((50, new DateTime(2024, 6, 15, 10, 20, 0), 2), (length, log.StartDateTime, log.EventsCollection.Count));
            var first = (TelrovexEventMsg)log.EventsCollection[0];
            Assert.Equal(((byte)5, TelrovexEventType.E_FIRE1AL, (byte)42, (byte)2), (first.Address, first.EventType, first.Aux1, first.Aux3));
            Assert.Equal(TelrovexEventType.E_FAST, ((TelrovexEventMsg)log.EventsCollection[1]).EventType);
        }

        [Fact]
        public void LegacyChartRecord()
        {
            Assert.Equal(Command.ChartRecord, ZensaVelDecodingTools.DecodeMessageType(ZensaVelMessageEncoding.CreateTelrovexChartRecordPoll(5)));
            // After the type byte "00" and "0100", six one-byte fields give a newest-sample time
            // equal to When; each sample then takes two bytes, "ff33" giving Fire1 100.0, and
            // "6633" Fire1 40.0 with detector level 20.0.
            string header = "0000" + "0100" + "0f06180a141e";
            TelrovexChartRecord fire = ZensaVelMessageDecoding.DecodeTelrovexChartRecordResponse(Frame(StartChar.StandardResponseV2, Command.ChartRecord, header + "ff33" + "6633"), out _);
            Assert.Equal((TelrovexChartRecord.SampleType.Fire, 2, When, 100.0, 40.0, 20.0), (fire.TracesType, fire.NumberOfSamples, fire.NewestSample, fire.Fire1[0].Y, fire.Fire1[1].Y, fire.DetectorLevel[1].Y));
            // Bit 7 of the type selects flow samples; any low bits but 1 give four pipes.
            var hssd2 = (HSSD2ChartRecord)ZensaVelMessageDecoding.DecodeTelrovexChartRecordResponse(Frame(StartChar.StandardResponseV2, Command.ChartRecord, "84" + header.Substring(2) + "1033110012001300"), out _);
            // Type 0x84 has bit 7 set and low bits 4, so one sample of four flows follows, with
            // 0x10, 0x11 and 0x13 reading as 16, 17 and 19.
            Assert.Equal((TelrovexChartRecord.SampleType.Flow4, 1, 16.0, 17.0, 19.0), (hssd2.TracesType, hssd2.NumberOfSamples, hssd2.Flow[0].Y, hssd2.Flow2[0].Y, hssd2.Flow4[0].Y));
        }

        [Fact]
        public void LatchRelays()
        {
            var relays = new DeviceRelays { PreAlarm = true, Fire2Alarm = true, GeneralFault = true };
            // Each output starts opposite to its expected value, so the assert proves every one
            // was written.
            bool fire2 = false, fire1 = true, pre = false, aux = true, fault = false;
            ZensaVelMessageDecoding.DecodeLatchingRelayPoll(ZensaVelMessageEncoding.CreateLatchRelayPoll(5, relays), ref fire2, ref fire1, ref pre, ref aux, ref fault);
            Assert.Equal((true, false, true, false, true), (fire2, fire1, pre, aux, fault));
        }

        [Fact]
        public void LanguageTextUpload()
        {
            string file = Path.GetTempFileName();
            try
            {
                // The first line is the start ID and the second the end ID, then ID and text lines
                // follow; the line for entry 9 gives the language name.
                File.WriteAllLines(file, new[] { "10", "12", "9 Deutsch", "10 Alarm", "11 Fehler", "12 Prüfung" });
                DeviceLanguage language = ZensaVelMessageEncoding.ConvertLanguageTextFileToDeviceLanguage(file);
                Assert.Equal(("Deutsch", (byte)10, (byte)12, "Fehler"), (language.LanguageName, language.StartID, language.EndID, language.LanguageText[11]));

                List<byte[]> frames = ZensaVelMessageEncoding.CreateSetLanguageTextPoll(file);
                // The last two frames use a V2 and a PC V2 poll start character.
                Assert.Equal(6, frames.Count);
                Assert.All(frames, f => Assert.True(ZensaVelProtocol.IsValidMsg(f) && ZensaVelDecodingTools.DecodeMessageType(f) == Command.Language));
                Assert.Equal(new[] { StartChar.StandardPollV2, StartChar.StandardPollPCV2 }, frames.Skip(4).Select(ZensaVelDecodingTools.DecodeStartChar));
                // Payloads are hex text: the name frame starts "ff", then the name's bytes and a
                // zero terminator; the last frame packs IDs 0x0a to 0x0c, each with
                // zero-terminated text, and ü is the single byte 0xfc.
                Assert.Equal("ff" + "44657574736368" + "00", Payload(frames[0]));
                Assert.Equal("0a" + "416c61726d00" + "0b" + "4665686c657200" + "0c" + "5072fc66756e6700", Payload(frames[5]));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void MultisenseSettingsReadAndWrite()
        {
            // A read poll names a single programmable parameter group, which decodes back
            // unchanged.
            byte[] get = ZensaVelMessageEncoding.CreateMultisenseProgrammableFunctionPoll(5, ProgrammableParameters.AlarmDelays);
            Assert.Equal(ProgrammableParameters.AlarmDelays, ZensaVelMessageDecoding.DecodeGetProgrammableParameterPoll(get));

            var display = new MultisenseDisplaySettings { DevInputOutput = new DeviceInputOutputDisplay() };
            display.DevInputOutput.InputsList.Add(new Input { IOInfluence = InputInfluence.Cluster, ExternalAddress = 12, IOFunction = InputFunction.RemoteIsolate });
            // Writing Input1 of a display sends seven data characters, and decoding the poll
            // rebuilds the input with its influence, external address 12 and function.
            byte[] put = ZensaVelMessageEncoding.CreateMultisensePutFunctionPoll(5, (byte)ProgrammableParameters.Input1, display, DeviceType.ModuLaserCMD);
            ProgrammableParameters param = 0;
            int length = 0;
            DeviceType type = DeviceType.Unknown;
            // DecodePutV3Poll reports the parameter, data length and device type through its ref
            // arguments and returns the settings.
            var written = (MultisenseDisplaySettings)ZensaVelMessageDecoding.DecodePutV3Poll(put, ref param, ref length, ref type);
            Input input = written.DevInputOutput.InputsList[(int)Inputs.Input1];
            Assert.Equal((ProgrammableParameters.Input1, 7, DeviceType.ModuLaserCMD, InputInfluence.Cluster, 12, InputFunction.RemoteIsolate),
                (param, length, type, input.IOInfluence, input.ExternalAddress, input.IOFunction));

            // The device answers a one-group read with the group laid out as it is written.
            var detector = new MultisenseDetectorSettings { DevLevels = new DeviceLevelsMultisense { Fire2Delay = 30, Fire1Delay = 20, PreAlarmDelay = 10, AuxDelay = 5, DelayOverride = true } };
            byte[] delays = ZensaVelMessageEncoding.CreateMultisensePutFunctionPoll(5, (byte)ProgrammableParameters.AlarmDelays, detector, DeviceType.ModuLaserAdvancedDetector);
            // The reply reuses the put poll's payload, so decoding delays 30, 20, 10 and 5 and the
            // override flag shows that reads and writes agree.
            byte[] reply = Frame(StartChar.StandardResponseV3, Command.GetFunction, Payload(delays));
            var read = (DeviceLevelsMultisense)((MultisenseDetectorSettings)ZensaVelMessageDecoding.DecodeMultisenseGetProgrammableFunctionsResponse(reply, ProgrammableParameters.AlarmDelays, DeviceType.ModuLaserAdvancedDetector)).DevLevels;
            Assert.Equal((30, 20, 10, 5, true), ((int)read.Fire2Delay, (int)read.Fire1Delay, (int)read.PreAlarmDelay, (int)read.AuxDelay, read.DelayOverride));

            PutErrorCode error = PutErrorCode.None;
            // "0f" names AlarmDelays, then "1" is success; "0" is failure followed by a
            // two-character error code, 02 here, decoded as InvalidConfigurationValue.
            Assert.True(ZensaVelMessageDecoding.DecodePutOperationResultResponse(Frame(StartChar.StandardResponseV3, Command.PutFunction, "0f1"), out param, ref error));
            Assert.False(ZensaVelMessageDecoding.DecodePutOperationResultResponse(Frame(StartChar.StandardResponseV3, Command.PutFunction, "0f002"), out param, ref error));
            Assert.Equal((ProgrammableParameters.AlarmDelays, PutErrorCode.InvalidConfigurationValue), (param, error));
        }

        [Fact]
        public void ConfigurationSessionAndExecuteOperation()
        {
            byte[] session = ZensaVelMessageEncoding.CreateConfigurationSessionPoll(5, (ConfigurationSessionOperation)2);
            Assert.Equal((ConfigurationSessionOperation)2, ZensaVelMessageDecoding.DecodeConfigurationSessionPoll(session));
            // The one-character answer is "1" for accepted and "0" for refused, and the
            // ExecuteOperation replies below follow the same rule.
            Assert.True(ZensaVelMessageDecoding.DecodeConfigurationSessionResponse(Frame(StartChar.StandardResponseV3, Command.ConfigurationSession, "1")));
            Assert.False(ZensaVelMessageDecoding.DecodeConfigurationSessionResponse(Frame(StartChar.StandardResponseV3, Command.ConfigurationSession, "0")));

            byte[] execute = ZensaVelMessageEncoding.CreateExecuteOperationPoll(5, (ExecuteOperationID)0x1c);
            Assert.Equal((ExecuteOperationID)0x1c, ZensaVelMessageDecoding.DecodeExecuteOperationPoll(execute));
            Assert.True(ZensaVelMessageDecoding.DecodeExecutOperationResultResponse(Frame(StartChar.StandardResponseV3, Command.ExecuteOperation, "1")));
            Assert.False(ZensaVelMessageDecoding.DecodeExecutOperationResultResponse(Frame(StartChar.StandardResponseV3, Command.ExecuteOperation, "0")));
        }

        [Fact]
        public void GetAndSetDateTime()
        {
            var time = new DeviceTime { Day = 15, Month = 6, Year = 2024, Hours = 10, Minutes = 20, Seconds = 30 };
            byte[] set = ZensaVelMessageEncoding.CreateSetDateTimePoll(time);
            TimeSyncSourceLogCode cause = TimeSyncSourceLogCode.Auto;
            DateTime decoded = DateTime.MinValue;
            // Decoding the set poll reports a manual time source and gives back When.
            ZensaVelMessageDecoding.DecodeSetDateTimePoll(set, ref cause, ref decoded);
            Assert.Equal((TimeSyncSourceLogCode.Manual, When), (cause, decoded));

            Assert.Equal(Command.GetDateTime, ZensaVelDecodingTools.DecodeMessageType(ZensaVelMessageEncoding.CreateGetMultisenseDateTimePoll(5)));
            // Dropping the first payload character of the set poll leaves exactly the layout that
            // GetDateTime replies use.
            DeviceTime read = ZensaVelMessageDecoding.DecodeGetDateTimeResponse(Frame(StartChar.StandardResponseV3, Command.GetDateTime, Payload(set).Substring(1)));
            Assert.Equal(time, read);
        }

        [Fact]
        public void NetworkMaps()
        {
            Assert.Equal(Command.ReadNetworkMaps, ZensaVelDecodingTools.DecodeMessageType(ZensaVelMessageEncoding.CreateReadNetworkMapsPoll(5)));
            string maps = string.Concat(Enumerable.Range(1, 32).Select(i => i.ToString("x2")));
            bool finished = false;
            // After "1" for finished come 32 bytes: the first 16 are bus devices and the next 16
            // cluster devices, so values 1 to 16 and 17 to 32.
            DeviceBusSetupMultisenseDisplay bus = ZensaVelMessageDecoding.DecodeReadNetworkMapsResponse(Frame(StartChar.StandardResponseV3, Command.ReadNetworkMaps, "1" + maps), ref finished);
            Assert.Equal((true, (byte)1, (byte)16, (byte)17, (byte)32), (finished, bus.BusDevices[0], bus.BusDevices[15], bus.ClusterDevices[0], bus.ClusterDevices[15]));
            // A bare "0" means not finished and leaves all bus entries zero.
            bus = ZensaVelMessageDecoding.DecodeReadNetworkMapsResponse(Frame(StartChar.StandardResponseV3, Command.ReadNetworkMaps, "0"), ref finished);
            Assert.False(finished);
            Assert.All(bus.BusDevices, b => Assert.Equal(0, b));
        }

        [Fact]
        public void PrepareEventLogAndChart()
        {
            DateTime oldest = When.AddDays(-7);
            // mode starts at All, so the Date result proves the decoder wrote it.
            EventLogMode mode = EventLogMode.All;
            DateTime first = DateTime.MinValue, second = DateTime.MinValue;
            ZensaVelMessageDecoding.DecodeEventLogV3Poll(ZensaVelMessageEncoding.CreatePrepareEventLogPoll(5, When, oldest), ref mode, ref first, ref second);
            Assert.Equal(EventLogMode.Date, mode);
            // The two dates may come back in either order, so they are sorted before comparing.
            Assert.Equal(new[] { oldest, When }, new[] { first, second }.OrderBy(d => d));
            ZensaVelMessageDecoding.DecodeEventLogV3Poll(ZensaVelMessageEncoding.CreatePrepareEventLogPoll(5), ref mode, ref first, ref second);
            Assert.Equal(EventLogMode.All, mode);
            // Index 6 is the first payload character after start, address, command and three
            // length characters; with a count of 50 it names Id mode.
            Assert.Equal((int)EventLogMode.Id, ZensaVelDecodingTools.GetByteFromHexa(ZensaVelMessageEncoding.CreatePrepareEventLogPoll(5, 50)[6]));

            ChartMode chart = ChartMode.All;
            // order starts at 9, so the 0 expected from a date-mode poll proves it was written.
            DateTime from = DateTime.MinValue, to = DateTime.MinValue;
            ushort points = 0;
            byte mask = 0, order = 9;
            ZensaVelMessageDecoding.DecodeChartRecordV3Poll(ZensaVelMessageEncoding.CreatePrepareChartRecordPoll(5, ChartMode.Date, When, oldest), ref chart, ref from, ref to, ref points, ref mask, ref order);
            // A date-mode prepare fills in the Full display window and order 0; graphical mode
            // defaults to 8000 points, and ID mode with 100 samples uses 20 data characters.
            Assert.Equal((ChartMode.Date, oldest, When, (byte)DisplayWindow.Full, (byte)0), (chart, from, to, mask, order));
            ZensaVelMessageDecoding.DecodeChartRecordV3Poll(ZensaVelMessageEncoding.CreatePrepareChartRecordPoll(5, ChartMode.Graphical, When, oldest), ref chart, ref from, ref to, ref points, ref mask, ref order);
            Assert.Equal((ChartMode.Graphical, oldest, When, (ushort)8000), (chart, from, to, points));
            Assert.Equal(20, ZensaVelProtocol.DataLength(ZensaVelMessageEncoding.CreatePrepareChartRecordPoll(5, ChartMode.ID, numberSamples: 100)));

            OperationResultErrorCode error = OperationResultErrorCode.Transmitting;
            // "1" means accepted with error None; "0" is followed by an error code, "02" giving
            // InvalidMode. Both ChartRecord and EventLog replies use this decoder.
            Assert.True(ZensaVelMessageDecoding.DecodePrepareChartRecordEventLogResponse(Frame(StartChar.StandardResponseV3, Command.ChartRecord, "1"), ref error));
            Assert.Equal(OperationResultErrorCode.None, error);
            Assert.False(ZensaVelMessageDecoding.DecodePrepareChartRecordEventLogResponse(Frame(StartChar.StandardResponseV3, Command.EventLog, "002"), ref error));
            Assert.Equal(OperationResultErrorCode.InvalidMode, error);
        }

        [Fact]
        public void EventLogFileSegments()
        {
            FileID file = FileID.None;
            uint segment = 0;
            ZensaVelMessageDecoding.DecodeGetFilePoll(ZensaVelMessageEncoding.CreateFileSegmentPoll(5, FileID.EventLog, 1), ref file, ref segment);
            Assert.Equal((FileID.EventLog, 1u), (file, segment));

            // Segment 0 gives file "03", segment 0, 2 segments and 24 bytes; at 8 bytes per event
            // (4 time, 1 type, 3 aux) that is 3.0 entries.
            ZensaVelMessageDecoding.DecodeFileSegment0Response(Frame(StartChar.StandardResponseV3, Command.GetFile, "03" + "00000000" + "00000002" + "00000018" + "01"),
                out file, out segment, out int segments, out int length, out byte format, out double entries);
            Assert.Equal((FileID.EventLog, 0u, 2, 24, (byte)1, 3.0), (file, segment, segments, length, format, entries));

            // Each event is a little-endian time in seconds since 1970, a type byte and three aux
            // bytes; the second and third are 60 and 120 seconds later.
            string[] events = { LE(Epoch, 8) + "03" + "010203", LE(Epoch + 60, 8) + "05" + "000000", LE(Epoch + 120, 8) + "2e" + "0a0b0c" };
            // The first segment ends six characters into the second event, so one event is decoded
            // and those six characters come back in rest.
            EventLog log = ZensaVelMessageDecoding.DecodeELogFileSegment1Response(
                Frame(StartChar.StandardResponseV3, Command.GetFile, "03" + "00000001" + "0000000300000000" + events[0] + events[1].Substring(0, 6)), out file, out segment, out byte[] rest, 5);
            Assert.Equal((1, When, 6), (log.EventsCollection.Count, log.StartDateTime, rest.Length));
            var alarm = (MultisenseEventMsg)log.EventsCollection[0];
            Assert.Equal((MultisenseEventType.EV_F1_ALR, (byte)5, (byte)1, (byte)3), (alarm.EventType, alarm.Address, alarm.Aux1, alarm.Aux3));

            // Segment N starts from rest, completing event two before event three, and leaves rest
            // empty.
            List<EventMsg> more = ZensaVelMessageDecoding.DecodeELogFileSegmentNResponse(
                Frame(StartChar.StandardResponseV3, Command.GetFile, "03" + "00000002" + events[1].Substring(6) + events[2]), out file, out segment, ref rest, 5);
            Assert.Equal((2u, 0), (segment, rest.Length));
            Assert.Equal(new[] { MultisenseEventType.EV_FLOW_LOW_FLT, MultisenseEventType.EV_FAST_LEARN }, more.Cast<MultisenseEventMsg>().Select(e => e.EventType));
            Assert.Equal(When.AddMinutes(1), more[0].EventDateTime);
        }

        /// <summary>
        /// Eight bytes in hex: the level, four more one-byte fields, temperature 0x19 = 25 and a
        /// two-byte flow; LE(2000, 4) gives "d007", which reads as flow 44.86.
        /// </summary>
        private static string Sample(int level) => level.ToString("x2") + "66" + "99" + "cc" + "ff" + "19" + LE(2000, 4);

        [Fact]
        public void GraphicalChartFileSegments()
        {
            string header = LE(Epoch - 3600, 8) + LE(Epoch, 8) + "00";
            // The first graphical segment holds both header times, one full sample at level 0x33 =
            // 20.0, and the first 10 characters of the next, which are kept in rest.
            MultisenseChartRecord record = ZensaVelMessageDecoding.DecodeGraphicalChartRecordFileSegment1Response(
                Frame(StartChar.StandardResponseV3, Command.GetFile, "02" + "00000001" + header + Sample(0x33) + Sample(0x66).Substring(0, 10)), 9 + 3 * 8, out FileID file, out uint segment, out byte[] rest, out double total);
            var graphical = (GraphicalChartRecord)record;
            Assert.Equal((FileID.ChartGraphical, 3.0, 1, 20.0, 25.0, 10), (file, total, graphical.DetectorLevel.Count, graphical.DetectorLevel[0].Y, graphical.Temperature[0].Y, rest.Length));

            // rest completes the 0x66 sample, giving levels 40 and 60, with the flow of 2000 read
            // as 44.86.
            List<MultisenseChartSample> samples = ZensaVelMessageDecoding.DecodeGraphicalChartFileSegmentNResponse(
                Frame(StartChar.StandardResponseV3, Command.GetFile, "02" + "00000002" + Sample(0x66).Substring(10) + Sample(0x99)), out file, out segment, ref rest);
            Assert.Equal(new[] { 40.0, 60.0 }, samples.Select(s => Math.Round(s.DetectorLevel, 6)));
            Assert.Equal((44.86, 0), (Math.Round(samples[1].Flow, 2), rest.Length));
        }

        [Fact]
        public void SettingsCompareUnequalToNullOtherKindsAndOtherPipeCounts()
        {
            // Null, another kind of setting or another number of pipe rates compare unequal
            // instead of throwing, in either order.
            var onePipe = new DeviceFlowMultisense();
            // One pipe against none makes Equals compare lists of different lengths.
            onePipe.FlowRate.Add(new PipeFlowRate());
            Assert.False(onePipe.Equals(null));
            Assert.False(onePipe.Equals(new DeviceFlowMultisense()));
            Assert.False(new DeviceFlowMultisense().Equals(onePipe));
            Assert.False(new DeviceDayNight().Equals(new DeviceDayNightMultisense()));
            Assert.False(new DeviceDayNightMultisense().Equals(new DeviceDayNight()));
            Assert.False(new DeviceBusSetupMultisenseCMD().Equals(new DeviceBusSetupMultisenseDisplay()));
            // Equal settings hash alike, so a set holds them once.
            Assert.Single(new HashSet<object> { new DeviceActionsTelrovex { RemoteReset = 2 }, new DeviceActionsTelrovex { RemoteReset = 2 } });
            Assert.Single(new HashSet<object> { new DeviceFrontPanel { Test = true }, new DeviceFrontPanel { Test = true } });
        }

        /// <summary>
        /// Each timed sample is an 8-character time followed by the 16-character Sample, 24
        /// characters in all.
        /// </summary>
        private static string TimedSample(long seconds, int level) => LE(seconds, 8) + Sample(level);

        [Fact]
        public void DateTimeChartFileSegments()
        {
            string header = LE(Epoch - 3600, 8) + LE(Epoch, 8) + "00" + "00";
            // The first segment ends two characters short of a second sample.
            MultisenseChartRecord record = ZensaVelMessageDecoding.DecodeDateTimeChartRecordFileSegment1Response(
                Frame(StartChar.StandardResponseV3, Command.GetFile, "01" + "00000001" + header + TimedSample(Epoch, 0x33) + TimedSample(Epoch + 60, 0x66).Substring(0, 22)), out FileID file, out uint segment, out byte[] rest, out double estimate);
            var timed = (DateTimeChartRecord)record;
            // The estimate matches the 3600 seconds between the header's two times, and the split
            // sample's 22 characters wait in rest.
            Assert.Equal((FileID.ChartRecord, 3600.0, 1, When, 22), (file, estimate, timed.NumberOfSamples, timed.NewestSample, rest.Length));

            List<MultisenseChartSample> samples = ZensaVelMessageDecoding.DecodeChartFileSegmentNResponse(
                Frame(StartChar.StandardResponseV3, Command.GetFile, "01" + "00000002" + TimedSample(Epoch + 60, 0x66).Substring(22) + TimedSample(Epoch + 120, 0x99)), out file, out segment, ref rest);
            // The carried-over characters give the sample at Epoch + 60 first, so the times come
            // out one and two minutes after When.
            Assert.Equal(new[] { When.AddMinutes(1), When.AddMinutes(2) }, samples.Select(s => s.Time));
            Assert.Equal((40.0, 0), (samples[0].DetectorLevel, rest.Length));

            // A first segment that holds only the header has no sample yet.
            record = ZensaVelMessageDecoding.DecodeDateTimeChartRecordFileSegment1Response(
                Frame(StartChar.StandardResponseV3, Command.GetFile, "01" + "00000001" + header), out file, out segment, out rest, out estimate);
            Assert.Equal((0, 0), (record.NumberOfSamples, rest.Length));
        }

        [Fact]
        public void WriteFileUpgradeWaitProcessedAndErase()
        {
            ZensaVelMessageDecoding.DecodeWriteFileSegment0Poll(ZensaVelMessageEncoding.CreateWriteFileSegment0Poll(5, FileID.MCUApplicationBinary, 3, 1000, 2),
                out FileID file, out int segments, out int length, out byte format);
            // Segment 0 of a write carries the file, segment count 3, length 1000 and format 2.
            Assert.Equal((FileID.MCUApplicationBinary, 3, 1000, (byte)2), (file, segments, length, format));
            byte[] data = { 0x00, 0x7f, 0xff };
            // Data bytes 0x00, 0x7f and 0xff cover the bottom, middle and top of the byte range.
            Assert.Equal(data, ZensaVelMessageDecoding.DecodeWriteFileSegmentNPoll(ZensaVelMessageEncoding.CreateWriteFileSegmentNPoll(5, file, 2, data), out file, out uint segment));
            Assert.Equal(2u, segment);
            Assert.Equal(FileID.MCUApplicationBinary, ZensaVelMessageDecoding.DecodeWriteFileCancelTxPoll(ZensaVelMessageEncoding.CreateWriteFileCancelTxPoll(5, file)));
            // Both outcomes round-trip; on failure the error code given, 4 here, comes back.
            Assert.True(ZensaVelMessageDecoding.DecodeWriteFileResponse(ZensaVelMessageEncoding.CreateWriteFileResponse(5, true), out FileErrorCode error));
            Assert.False(ZensaVelMessageDecoding.DecodeWriteFileResponse(ZensaVelMessageEncoding.CreateWriteFileResponse(5, false, (FileErrorCode)4), out error));
            Assert.Equal((FileErrorCode)4, error);

            ZensaVelMessageDecoding.DecodeUpgradeFilePoll(ZensaVelMessageEncoding.CreateUpgradeFilePoll(5, FileID.SPUApplicationBinary, true), out file, out bool start);
            Assert.Equal((FileID.SPUApplicationBinary, true), (file, start));
            ZensaVelMessageDecoding.DecodeUpgradeFileResponse(ZensaVelMessageEncoding.CreateUpgradeFileResponse(5, UpgradeStatusCode.InProgress, 40), out UpgradeStatusCode status, out int? progress, out UpgradeErrorCode? failure);
            // An InProgress reply gives progress and no error; a Failed one gives an error and
            // null progress even though 0 is passed.
            Assert.Equal((UpgradeStatusCode.InProgress, (int?)40, (UpgradeErrorCode?)null), (status, progress, failure));
            ZensaVelMessageDecoding.DecodeUpgradeFileResponse(ZensaVelMessageEncoding.CreateUpgradeFileResponse(5, UpgradeStatusCode.Failed, 0, UpgradeErrorCode.FileNotFound), out status, out progress, out failure);
            Assert.Equal((UpgradeStatusCode.Failed, (int?)null, (UpgradeErrorCode?)UpgradeErrorCode.FileNotFound), (status, progress, failure));

            // The wait-processed poll's file ID decodes back, and its response follows the same
            // success-or-error-code rule as the write response.
            Assert.Equal(FileID.DefaultLogoFile, ZensaVelMessageDecoding.DecodeWaitFileProcessedPoll(ZensaVelMessageEncoding.CreateWaitFileProcessedPoll(5, FileID.DefaultLogoFile)));
            Assert.True(ZensaVelMessageDecoding.DecodeWaitFileProcessedResponse(ZensaVelMessageEncoding.CreateWaitFileProcessedResponse(5, true), out error));
            Assert.False(ZensaVelMessageDecoding.DecodeWaitFileProcessedResponse(ZensaVelMessageEncoding.CreateWaitFileProcessedResponse(5, false, (FileErrorCode)2), out error));
            Assert.Equal((FileErrorCode)2, error);

            byte[] erase = ZensaVelMessageEncoding.CreateEraseFilePoll(5, FileID.EventLog);
            // An erase poll carries its file the same way as a wait-processed poll, so the same
            // decoder reads it.
            Assert.Equal((Command.EraseFile, FileID.EventLog), (ZensaVelDecodingTools.DecodeMessageType(erase), ZensaVelMessageDecoding.DecodeWaitFileProcessedPoll(erase)));
        }
    }
}
