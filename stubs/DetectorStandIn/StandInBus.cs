/*
 * Stand-in for the devices on a detector bus (a device is not rebuilt): a Multisense display at
 * address 1, a legacy (Telrovex) detector at 3 and a Multisense detector at 5. Each keeps its state
 * as the device would send it: the legacy detector its 181-byte FuncID table, a Multisense device
 * the payload of its all-parameters answer, whose device-details part also answers the V3 query.
 * Answer builds the response to a poll from that state with ZensaVel's encoder and encoding tools;
 * a put changes what the next get returns. A Multisense put takes effect when the configuration
 * session it is part of is applied. The display answers queries, status polls and its clock, not
 * a settings read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using ZensaVel;

namespace DetectorStandIn
{
    public partial class StandInBus
    {
        public class StandInDevice
        {
            public byte Address { get; set; }

            public DeviceType Type { get; set; }

            /// <summary>
            /// Legacy device: FuncID n is byte n - 1.
            /// </summary>
            public byte[] Table { get; set; }

            /// <summary>
            /// Multisense device: payload of the all-parameters answer (ASCII hex).
            /// </summary>
            public byte[] Parameters { get; set; }

            /// <summary>
            /// The parameters as the open configuration session changes them; null without one.
            /// </summary>
            public byte[] Session { get; set; }

            public TimeSpan ClockOffset { get; set; }

            /// <summary>
            /// Relay bits of the last latch relay poll (1 fault, 2 aux, 4 pre-alarm, 8 fire 1, 16 fire 2).
            /// </summary>
            public byte Relays { get; set; }

            public bool Isolated { get; set; }

            public byte Status { get; set; }

            public byte Faults { get; set; }

            public byte Bargraph { get; set; }

            public bool IsMultisense
            {
                get { return Parameters != null; }
            }

            public string Text
            {
                get
                {
                    if (IsMultisense)
                    {
                        int index = DetailsOffset;
                        return ZensaVelDecodingTools.DecodeUnicodeStringASCIIHexa(Parameters, ref index, 64).TrimEnd();
                    }
                    return Encoding.ASCII.GetString(Table, (int)FuncID.DeviceText1 - 1, 16).TrimEnd(' ', '\0');
                }
            }
        }

        private const int DetailsOffset = 2;
        private const int DetailsLength = 104;

        /// <summary>
        /// Where each parameter group starts in a Multisense detector's parameters.
        /// </summary>
        private readonly Dictionary<ProgrammableParameters, int> _groupOffsets = new Dictionary<ProgrammableParameters, int>();

        private readonly Dictionary<byte, StandInDevice> _devices = new Dictionary<byte, StandInDevice>();

        public byte DisplayAddress
        {
            get { return 1; }
        }

        public IEnumerable<byte> Addresses
        {
            get { return _devices.Keys.OrderBy(address => address); }
        }

        public StandInDevice this[byte address]
        {
            get { return _devices[address]; }
        }

        public StandInBus()
        {
            Add(new StandInDevice { Address = DisplayAddress, Type = DeviceType.ModuLaserCMD, Parameters = DisplayParameters("Stand-in display"), Bargraph = 0 });
            Add(new StandInDevice { Address = 3, Type = DeviceType.StratosMicra25, Table = LegacyTable(DeviceType.StratosMicra25, "Stand-in Micra", 25), Status = 4, Faults = 1, Bargraph = 6 });
            Add(new StandInDevice { Address = 5, Type = DeviceType.ModuLaserAdvancedDetector, Parameters = DetectorParameters("Stand-in ModuLaser"), Bargraph = 3 });
        }

        private void Add(StandInDevice device)
        {
            _devices[device.Address] = device;
        }

        #region State

        /// <summary>
        /// A legacy detector's table: 007 decodes a blank table into settings, a few are set and
        /// TelrovexSettingsDictionary encodes them back.
        /// </summary>
        private static byte[] LegacyTable(DeviceType type, string text, byte firmware)
        {
            byte[] blank = Frame(StartChar.StandardResponseV2, 0, Command.GetFunction, Enumerable.Repeat((byte)'0', 362).ToArray());
            TelrovexDetectorSettings settings = (TelrovexDetectorSettings)ZensaVelMessageDecoding.DecodeTelrovexGetFunctionResponse(blank);
            settings.DevInfo.DeviceType = type;
            settings.DevInfo.DeviceText = text;
            settings.DevLevels.Fire1Level = 8;
            settings.DevLevels.PreAlarmLevel = 4;
            settings.DevLevels.AuxLevel = 2;
            settings.DevLevels.AlarmFactor = 5;
            settings.DevFlow.FlowRate[0].FlowRate = 100;
            settings.DevFlow.FlowRate[0].FlowHighLimit = 130;
            settings.DevFlow.FlowRate[0].FlowLowLimit = 70;
            settings.DevTime = new DeviceTime { Day = 1, Month = 6, Year = 20, Hours = 12 };
            byte[] table = new byte[181];
            foreach (KeyValuePair<FuncID, byte> function in new TelrovexSettingsDictionary(settings).FunctionSettings)
            {
                table[(int)function.Key - 1] = function.Value;
            }
            table[(int)FuncID.DeviceType - 1] = (byte)type;
            table[(int)FuncID.FWNumber - 1] = firmware;
            return table;
        }

        /// <summary>
        /// Language, then the device details (text, type, firmware, auxiliary firmware, hardware,
        /// serial number, ZensaVel protocol 3.4.1), as the V3 query and the parameters carry them.
        /// </summary>
        private static int Details(byte[] buffer, string text, DeviceType type, string serialNumber)
        {
            int index = ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)Languages.English, buffer, 0);
            index += ZensaVelEncodingTools.EncodeUnicodeString(text, buffer, index, 16);
            index += ZensaVelEncodingTools.EncodeByteASCIIHexa((byte)type, buffer, index);
            index += ZensaVelEncodingTools.EncodeByteArray(Encoding.ASCII.GetBytes("010108\0010001\0010000" + serialNumber + "030401"), buffer, index);
            return index;
        }

        private static byte[] DisplayParameters(string text)
        {
            byte[] parameters = new byte[DetailsOffset + DetailsLength];
            Details(parameters, text, DeviceType.ModuLaserCMD, "DSP000000001");
            return parameters;
        }

        /// <summary>
        /// A Multisense detector's parameters in the order of 007's all-parameters decoder.
        /// </summary>
        private byte[] DetectorParameters(string text)
        {
            byte[] buffer = new byte[200];
            int index = Details(buffer, text, DeviceType.ModuLaserAdvancedDetector, "DET000000005");
            Action<ProgrammableParameters> group = id => _groupOffsets[id] = index;
            Action<int, int> hex = (value, width) => index += ZensaVelEncodingTools.EncodeShortASCIIHexa((ushort)value, buffer, index, width);
            Action<bool> flag = value => index += ZensaVelEncodingTools.EncodeBool(value, buffer, index);
            _groupOffsets[ProgrammableParameters.DeviceDetails] = DetailsOffset;
            group(ProgrammableParameters.LatchingStatus);
            flag(true);
            flag(false);
            for (int input = 0; input < 2; input++)
            {
                group(ProgrammableParameters.Input1 + input);
                hex((int)InputInfluence.Local, 1);
                hex(0, 2);
                hex((int)InputFunction.Unused, 2);
            }
            OutputFunction[] outputs = { OutputFunction.Fire1Alarm, OutputFunction.PreAlarm, OutputFunction.GeneralFault };
            for (int output = 0; output < outputs.Length; output++)
            {
                group(ProgrammableParameters.Output1 + output);
                hex((int)Influence.Local, 1);
                hex(0, 2);
                hex((int)outputs[output], 2);
            }
            group(ProgrammableParameters.AlarmLevels);
            hex(10 * 100, 4);
            hex(8, 2);
            hex(4, 2);
            hex(2, 2);
            hex(5, 1);
            hex(5, 1);
            flag(false);
            group(ProgrammableParameters.AlarmDelays);
            hex(5, 2);
            hex(5, 2);
            hex(5, 2);
            hex(5, 2);
            flag(false);
            group(ProgrammableParameters.Classifire);
            flag(true);
            flag(false);
            hex(0, 2);
            flag(false);
            group(ProgrammableParameters.DayNight);
            hex(7, 2);
            hex(7, 2);
            hex(19, 2);
            hex(19, 2);
            group(ProgrammableParameters.Flow);
            hex(130, 2);
            hex(70, 2);
            hex(3, 2);
            flag(false);
            group(ProgrammableParameters.Referencing);
            flag(false);
            hex(0, 2);
            hex(0, 2);
            hex(0, 2);
            group(ProgrammableParameters.ChartRecordRate);
            hex((int)MultisenseChartRate.sec5, 1);
            return buffer.Take(index).ToArray();
        }

        /// <summary>
        /// Writes the value of a Multisense put into parameters. A put of the alarm levels carries
        /// no working alarm factor and one of day and night no working starts: they take the new
        /// values.
        /// </summary>
        private void Put(byte[] parameters, ProgrammableParameters id, byte[] value)
        {
            int offset = _groupOffsets[id];
            switch (id)
            {
                case ProgrammableParameters.AlarmLevels:
                    Array.Copy(value, 0, parameters, offset, 11);
                    parameters[offset + 11] = value[10];
                    parameters[offset + 12] = value[11];
                    break;
                case ProgrammableParameters.DayNight:
                    Array.Copy(value, 0, parameters, offset, 2);
                    Array.Copy(value, 0, parameters, offset + 2, 2);
                    Array.Copy(value, 2, parameters, offset + 4, 2);
                    Array.Copy(value, 2, parameters, offset + 6, 2);
                    break;
                default:
                    Array.Copy(value, 0, parameters, offset, value.Length);
                    break;
            }
        }

        #endregion

        #region Answers

        /// <summary>
        /// Whether a poll goes to every device (address 0) and so gets no answer.
        /// </summary>
        public static bool IsBroadcast(byte[] poll)
        {
            return poll[0] != (byte)StartChar.ShortPoll && ZensaVelDecodingTools.GetDeviceAddress(poll) == (byte)DeviceAddress.Temporary;
        }

        /// <summary>
        /// The answer to poll, or null when no device answers it.
        /// </summary>
        public byte[] Answer(byte[] poll)
        {
            lock (this)
            {
                StandInDevice device;
                if (poll[0] == (byte)StartChar.ShortPoll)
                {
                    return _devices.TryGetValue(ZensaVelDecodingTools.GetDeviceAddress(poll), out device) ? ShortResponse(device) : null;
                }
                Command command = ZensaVelDecodingTools.DecodeMessageType(poll);
                if (command == Command.SetDateTime && IsBroadcast(poll))
                {
                    TimeSyncSourceLogCode cause = TimeSyncSourceLogCode.Manual;
                    DateTime time = DateTime.MinValue;
                    ZensaVelMessageDecoding.DecodeSetDateTimePoll(poll, ref cause, ref time);
                    foreach (StandInDevice multisense in _devices.Values.Where(each => each.IsMultisense))
                    {
                        multisense.ClockOffset = time - DateTime.Now;
                    }
                    return null;
                }
                if (command == Command.Language && IsBroadcast(poll))
                {
                    TakeLanguage(poll);
                    return null;
                }
                if (!_devices.TryGetValue(ZensaVelDecodingTools.GetDeviceAddress(poll), out device))
                {
                    return null;
                }
                StartChar start = ResponseStart((StartChar)poll[0]);
                byte[] payload = ZensaVelDecodingTools.DecodeExtraData(poll);
                switch (command)
                {
                    case Command.Query:
                        if (start == StartChar.StandardResponseV3 && device.IsMultisense)
                        {
                            return Frame(start, device.Address, command, device.Parameters.Skip(DetailsOffset).Take(DetailsLength).Concat(Hex(device.Address == DisplayAddress ? 0 : DisplayAddress, 2)).ToArray());
                        }
                        string firmware = device.IsMultisense ? "0" : (device.Table[(int)FuncID.FWNumber - 1] / 10.0).ToString("0.0", CultureInfo.InvariantCulture);
                        return ZensaVelMessageEncoding.CreateQueryV2Response(device.Address, device.Type, device.IsMultisense ? DisplayAddress : (byte)0, firmware, 0, device.Text);
                    case Command.Histogram:
                        return Frame(start, device.Address, command, Histogram(device));
                    case Command.Status:
                        return Frame(start, device.Address, command, Status(device));
                    case Command.GetFunction:
                        if (!device.IsMultisense)
                        {
                            return Frame(start, device.Address, command, device.Table.SelectMany(value => Hex(value, 2)).ToArray());
                        }
                        return device.Address == DisplayAddress ? null : Frame(start, device.Address, command, device.Parameters);
                    case Command.PutFunction:
                        return PutFunction(device, start, poll, payload);
                    case Command.ConfigurationSession:
                        return Frame(start, device.Address, command, Hex(ConfigurationSession(device, (ConfigurationSessionOperation)ZensaVelMessageDecoding.DecodeConfigurationSessionPoll(poll)) ? 1 : 0, 1));
                    case Command.LatchRelay:
                        bool fire2 = false, fire1 = false, preAlarm = false, aux = false, fault = false;
                        ZensaVelMessageDecoding.DecodeLatchingRelayPoll(poll, ref fire2, ref fire1, ref preAlarm, ref aux, ref fault);
                        device.Relays = (byte)((fault ? 1 : 0) | (aux ? 2 : 0) | (preAlarm ? 4 : 0) | (fire1 ? 8 : 0) | (fire2 ? 16 : 0));
                        return Frame(start, device.Address, command, new byte[0]);
                    case Command.Isolate:
                        byte address;
                        device.Isolated = ZensaVelMessageDecoding.DecodeIsolateOrDeisolate(poll, out address);
                        return Frame(start, device.Address, command, new byte[0]);
                    case Command.Reset:
                        return Frame(start, device.Address, command, new byte[0]);
                    case Command.ExecuteOperation:
                        return Frame(start, device.Address, command, Hex(1, 1));
                    case Command.GetDateTime:
                        return Frame(start, device.Address, command, DateTimeAnswer(DateTime.Now + device.ClockOffset));
                    default:
                        return AnswerFiles(device, start, command, poll);
                }
            }
        }

        /// <summary>
        /// The answer to a file poll (StandInBus.Files.cs).
        /// </summary>
        private partial byte[] AnswerFiles(StandInDevice device, StartChar start, Command command, byte[] poll);

        private static StartChar ResponseStart(StartChar pollStart)
        {
            switch (pollStart)
            {
                case StartChar.StandardPollV3:
                    return StartChar.StandardResponseV3;
                case StartChar.StandardPollPCV2:
                    return StartChar.StandardResponsePCV2;
                case StartChar.StandardPollPCV3:
                    return StartChar.StandardResponsePCV3;
                case StartChar.StandardPollPSU:
                    return StartChar.StandardResponsePSU;
                default:
                    return StartChar.StandardResponseV2;
            }
        }

        private static byte[] ShortResponse(StandInDevice device)
        {
            byte[] response = new byte[11];
            int index = ZensaVelEncodingTools.EncodeByte((byte)StartChar.ShortResponse, response, 0);
            index += ZensaVelEncodingTools.EncodeByte((byte)(0x80 + device.Address), response, index);
            index += ZensaVelEncodingTools.EncodeByteASCIIHexa(device.Status, response, index);
            index += ZensaVelEncodingTools.EncodeByteASCIIHexa(device.Faults, response, index);
            index += ZensaVelEncodingTools.EncodeByteASCIIHexa(device.Bargraph, response, index);
            index += ZensaVelEncodingTools.EncodeByteASCIIHexa(ZensaVelEncodingTools.CalculateXORSum(response.Take(index).ToArray()), response, index);
            ZensaVelEncodingTools.EncodeByte((byte)HexTable.Cr, response, index);
            return response;
        }

        /// <summary>
        /// 16 classes of width 2 % (raw 5) over an obscuration of 20 %, the alarm positions and
        /// the detector level in raw units of 1/2.55 %, then the fast and slow classes.
        /// </summary>
        private static byte[] Histogram(StandInDevice device)
        {
            List<byte> payload = new List<byte>();
            payload.AddRange(Hex(16, 2));
            payload.AddRange(Hex(5, 2));
            payload.AddRange(Hex(2000, 4));
            payload.Add((byte)'0');
            payload.AddRange(Hex(5100, 4));
            payload.AddRange(Hex(255, 4));
            foreach (int level in new[] { 204, 102, 51, 25, device.Bargraph * 8 })
            {
                payload.AddRange(Hex(level, 2));
            }
            payload.AddRange(Hex(0, 1));
            payload.AddRange(Hex(5, 1));
            for (int i = 0; i < 32; i++)
            {
                payload.AddRange(Hex(i % 16 * 3, 2));
            }
            return payload.ToArray();
        }

        /// <summary>
        /// A Multisense status (3.3.0 and later: eight-character flags): levels, flow 44.86 l/min
        /// (raw 2000), 23.45 °C, limits and speeds.
        /// </summary>
        private static byte[] Status(StandInDevice device)
        {
            List<byte> payload = new List<byte>();
            Action<int, int> hex = (value, width) => payload.AddRange(Hex(value, width));
            hex(0, 8);
            hex((int)StatusLearning.None, 1);
            hex(device.Bargraph * 8, 2);
            hex(device.Bargraph, 2);
            foreach (int level in new[] { 102, 204, 25, 51, 0 })
            {
                hex(level, 2);
            }
            hex(0, 1);
            hex(95, 2);
            hex(2000, 4);
            hex(2345, 4);
            hex(0x10, 2);
            hex(3, 2);
            foreach (int flow in new[] { 1500, 2600, 1400, 2700, 500, 4000 })
            {
                hex(flow, 4);
            }
            hex(2400, 4);
            hex(0, 2);
            return payload.ToArray();
        }

        private byte[] PutFunction(StandInDevice device, StartChar start, byte[] poll, byte[] payload)
        {
            if (!device.IsMultisense)
            {
                Dictionary<FuncID, byte> functions = null;
                ZensaVelMessageDecoding.DecodeTelrovexPutFunctionPoll(poll, ref functions);
                foreach (KeyValuePair<FuncID, byte> function in functions.Where(each => each.Key >= FuncID.AccessCode && each.Key <= FuncID.EndOfFuncs))
                {
                    device.Table[(int)function.Key - 1] = function.Value;
                }
                return Frame(start, device.Address, Command.PutFunction, new byte[0]);
            }
            int index = 0;
            ProgrammableParameters id = (ProgrammableParameters)ZensaVelDecodingTools.DecodeByteASCIIHexa(payload, ref index, 2);
            bool accepted = device.Session != null && _groupOffsets.ContainsKey(id) && (device.Address != DisplayAddress || id == ProgrammableParameters.DeviceDetails);
            if (accepted)
            {
                Put(device.Session, id, payload.Skip(2).ToArray());
            }
            return Frame(start, device.Address, Command.PutFunction, Hex((int)id, 2).Concat(accepted ? Hex(1, 1) : Hex(0, 1).Concat(Hex((int)PutErrorCode.UnexpectedError, 2))).ToArray());
        }

        /// <summary>
        /// Start copies the parameters into the session, Apply makes the session's parameters the
        /// device's, Discard drops them.
        /// </summary>
        private static bool ConfigurationSession(StandInDevice device, ConfigurationSessionOperation operation)
        {
            if (!device.IsMultisense || (operation != ConfigurationSessionOperation.Start && device.Session == null))
            {
                return false;
            }
            if (operation == ConfigurationSessionOperation.Apply)
            {
                device.Parameters = device.Session;
            }
            device.Session = operation == ConfigurationSessionOperation.Start ? (byte[])device.Parameters.Clone() : null;
            return true;
        }

        private static byte[] DateTimeAnswer(DateTime time)
        {
            return Hex(time.Day, 2).Concat(Hex(time.Month, 1)).Concat(Hex(time.Year, 3)).Concat(Hex(time.Hour, 2)).Concat(Hex(time.Minute, 2)).Concat(Hex(time.Second, 2)).ToArray();
        }

        /// <summary>
        /// value as width lowercase hex characters.
        /// </summary>
        private static byte[] Hex(int value, int width)
        {
            byte[] characters = new byte[width];
            ZensaVelEncodingTools.EncodeShortASCIIHexa((ushort)value, characters, 0, width);
            return characters;
        }

        /// <summary>
        /// A standard frame: start, 0x80 + address, command, payload length in three hex
        /// characters, payload, XOR in two, CR.
        /// </summary>
        public static byte[] Frame(StartChar start, byte address, Command command, byte[] payload)
        {
            byte[] frame = new byte[payload.Length + 9];
            int index = ZensaVelEncodingTools.EncodeByte((byte)start, frame, 0);
            index += ZensaVelEncodingTools.EncodeByte((byte)(0x80 + address), frame, index);
            index += ZensaVelEncodingTools.EncodeByte((byte)command, frame, index);
            index += ZensaVelEncodingTools.EncodeShortASCIIHexa((ushort)payload.Length, frame, index, 3);
            index += ZensaVelEncodingTools.EncodeByteArray(payload, frame, index);
            index += ZensaVelEncodingTools.EncodeByteASCIIHexa(ZensaVelEncodingTools.CalculateXORSum(frame), frame, index);
            ZensaVelEncodingTools.EncodeByte((byte)HexTable.Cr, frame, index);
            return frame;
        }

        #endregion
    }
}
