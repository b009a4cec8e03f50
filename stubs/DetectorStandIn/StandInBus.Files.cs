/*
 * Stand-in for the devices' files (a device is not rebuilt): each device holds an event log
 * (newest event first), a chart record (oldest sample first) and a store of the files written to
 * it. The legacy detector answers an event log or chart record poll with the whole record. A
 * Multisense device builds the file a prepare poll asks for (the events or samples between its
 * dates; graphical or with each sample's time) and serves it in segments of SegmentLength
 * characters, segment 0 being its header; a device without such a file answers segment 0 with
 * the all-ones segment id. Written files are kept once their last byte is in, a cancel drops a
 * partial one, an upgrade installs a kept file when the wait processed poll comes. The language
 * frames the PC broadcasts are taken by the legacy devices. Every layout is 3.4.1's.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZensaVel;

namespace DetectorStandIn
{
    public partial class StandInBus
    {
        /// <summary>
        /// Characters of file data a read segment carries: no whole number of records, so records
        /// run on into the next segment.
        /// </summary>
        private const int SegmentLength = 100;

        private static readonly DateTime Epoch = new DateTime(1970, 1, 1);

        public class DeviceFiles
        {
            /// <summary>
            /// Newest first.
            /// </summary>
            public List<EventMsg> Events { get; private set; }

            /// <summary>
            /// Oldest first, ChartRate seconds apart; levels in % of raw 255.
            /// </summary>
            public List<MultisenseChartSample> Chart { get; private set; }

            public int ChartRate { get; set; }

            /// <summary>
            /// Files written whole.
            /// </summary>
            public Dictionary<FileID, byte[]> Store { get; private set; }

            /// <summary>
            /// Files installed by an upgrade.
            /// </summary>
            public List<FileID> Upgraded { get; private set; }

            internal readonly Dictionary<FileID, byte[]> Prepared = new Dictionary<FileID, byte[]>();
            internal readonly Dictionary<FileID, List<byte>> Writing = new Dictionary<FileID, List<byte>>();
            internal readonly Dictionary<FileID, int> WriteLength = new Dictionary<FileID, int>();
            internal readonly List<FileID> Upgrading = new List<FileID>();

            public DeviceFiles()
            {
                Events = new List<EventMsg>();
                Chart = new List<MultisenseChartSample>();
                ChartRate = 60;
                Store = new Dictionary<FileID, byte[]>();
                Upgraded = new List<FileID>();
            }
        }

        private readonly Dictionary<byte, DeviceFiles> _files = SampleFiles();

        /// <summary>
        /// Name of the language the legacy devices took last.
        /// </summary>
        public string LanguageName { get; private set; }

        public Dictionary<byte, string> LanguageText { get; private set; } = new Dictionary<byte, string>();

        public DeviceFiles Files(byte address)
        {
            return _files[address];
        }

        /// <summary>
        /// Four events and ten fire samples on the legacy detector (minutes, as it records them),
        /// twelve events and twelve samples on the Multisense detector.
        /// </summary>
        private static Dictionary<byte, DeviceFiles> SampleFiles()
        {
            DeviceFiles legacy = new DeviceFiles();
            TelrovexEventType[] legacyTypes = { TelrovexEventType.E_FIRE1AL, TelrovexEventType.E_RESET, TelrovexEventType.E_ISOLATE, TelrovexEventType.E_NOTISOLATE };
            for (int i = 0; i < legacyTypes.Length; i++)
            {
                legacy.Events.Add(new TelrovexEventMsg(new DateTime(2024, 5, 1, 20, 30, 0).AddHours(-5 * i), 3, legacyTypes[i], (byte)i, 0, 7));
            }
            DeviceFiles multisense = new DeviceFiles();
            MultisenseEventType[] types = { MultisenseEventType.EV_F1_ALR, MultisenseEventType.EV_PRE_ALR, MultisenseEventType.EV_FLOW_LOW_FLT, MultisenseEventType.EV_AUX_ALR };
            for (int i = 0; i < 12; i++)
            {
                multisense.Events.Add(new MultisenseEventMsg(new DateTime(2024, 5, 3, 22, 0, 17).AddHours(-7 * i), 5, types[i % types.Length], (byte)i, (byte)(i * 2), 1));
            }
            for (int i = 0; i < 12; i++)
            {
                DateTime time = new DateTime(2024, 5, 2, 12, 0, 0).AddSeconds(60 * i);
                legacy.Chart.Add(new MultisenseChartSample((20 + 5 * i) / 2.55, 102 / 2.55, 0, 0, 0, 0, 0, time));
                multisense.Chart.Add(new MultisenseChartSample((10 + 3 * i) / 2.55, 204 / 2.55, 2000 * 22.43 / 1000, 230 / 2.55, 102 / 2.55, 51 / 2.55, 20 + i, time));
            }
            legacy.Chart.RemoveRange(10, 2);
            return new Dictionary<byte, DeviceFiles> { { 1, new DeviceFiles() }, { 3, legacy }, { 5, multisense } };
        }

        private partial byte[] AnswerFiles(StandInDevice device, StartChar start, Command command, byte[] poll)
        {
            DeviceFiles files = _files[device.Address];
            byte[] payload = ZensaVelDecodingTools.DecodeExtraData(poll);
            int index = 0;
            FileID file;
            switch (command)
            {
                case Command.EventLog:
                    if (!device.IsMultisense)
                    {
                        DateTime since = payload.Length > 0 ? ZensaVelDecodingTools.DecodeDateTimeASCIIHexa(payload, ref index, true) : DateTime.MinValue;
                        return Frame(start, device.Address, command, LegacyEventLog(files.Events.Where(each => each.EventDateTime >= since).ToList()));
                    }
                    EventLogMode mode = EventLogMode.All;
                    DateTime first = DateTime.MinValue, second = DateTime.MaxValue;
                    ZensaVelMessageDecoding.DecodeEventLogV3Poll(poll, ref mode, ref first, ref second);
                    // The two dates of a date search, whichever comes first on the wire.
                    List<EventMsg> events = files.Events.Where(each => each.EventDateTime >= (first < second ? first : second) && each.EventDateTime <= (first < second ? second : first)).ToList();
                    return Prepare(files, device, start, command, FileID.EventLog, events.Count == 0 ? null : EventLogFile(events));
                case Command.ChartRecord:
                    if (!device.IsMultisense)
                    {
                        return Frame(start, device.Address, command, LegacyChart(files));
                    }
                    ChartMode chartMode = ChartMode.All;
                    DateTime oldest = DateTime.MinValue, newest = DateTime.MaxValue;
                    ushort points = 0;
                    byte mask = 0, order = 0;
                    ZensaVelMessageDecoding.DecodeChartRecordV3Poll(poll, ref chartMode, ref oldest, ref newest, ref points, ref mask, ref order);
                    List<MultisenseChartSample> samples = files.Chart.Where(each => each.Time >= oldest && each.Time <= newest).ToList();
                    file = chartMode == ChartMode.Graphical ? FileID.ChartGraphical : FileID.ChartRecord;
                    return Prepare(files, device, start, command, file, samples.Count == 0 ? null : ChartFile(samples, file == FileID.ChartRecord));
                case Command.GetFile:
                    return GetFile(files, device, start, poll);
                case Command.EraseFile:
                    file = (FileID)ZensaVelDecodingTools.DecodeByteASCIIHexa(payload, ref index, 2);
                    if (file == FileID.EventLog)
                    {
                        files.Events.Clear();
                    }
                    else
                    {
                        files.Chart.Clear();
                    }
                    return Frame(start, device.Address, command, Hex(1, 1));
                case Command.WriteFile:
                    return ZensaVelMessageEncoding.CreateWriteFileResponse(device.Address, WriteFile(files, poll, payload));
                case Command.UpgradeFile:
                    bool begin;
                    ZensaVelMessageDecoding.DecodeUpgradeFilePoll(poll, out file, out begin);
                    files.Upgrading.Remove(file);
                    if (!begin || !files.Store.ContainsKey(file))
                    {
                        return ZensaVelMessageEncoding.CreateUpgradeFileResponse(device.Address, UpgradeStatusCode.Failed, 0, begin ? UpgradeErrorCode.FileNotFound : UpgradeErrorCode.Cancelled);
                    }
                    files.Upgrading.Add(file);
                    return ZensaVelMessageEncoding.CreateUpgradeFileResponse(device.Address, UpgradeStatusCode.InProgress, 0);
                case Command.WaitFileProcessed:
                    file = ZensaVelMessageDecoding.DecodeWaitFileProcessedPoll(poll);
                    if (files.Upgrading.Remove(file))
                    {
                        files.Upgraded.Add(file);
                    }
                    return ZensaVelMessageEncoding.CreateWaitFileProcessedResponse(device.Address, files.Store.ContainsKey(file));
                default:
                    return null;
            }
        }

        /// <summary>
        /// Keeps file (null: no records) for the segment reads and accepts the prepare.
        /// </summary>
        private static byte[] Prepare(DeviceFiles files, StandInDevice device, StartChar start, Command command, FileID id, byte[] file)
        {
            files.Prepared.Remove(id);
            if (file != null)
            {
                files.Prepared[id] = file;
            }
            return Frame(start, device.Address, command, Hex(1, 1));
        }

        /// <summary>
        /// Segment 0: file id, segment 0, segment count, file length in bytes, format; segment n:
        /// file id, n and the nth part of the file; all ones for a file or segment there is not.
        /// </summary>
        private static byte[] GetFile(DeviceFiles files, StandInDevice device, StartChar start, byte[] poll)
        {
            FileID id = FileID.None;
            uint segment = 0;
            ZensaVelMessageDecoding.DecodeGetFilePoll(poll, ref id, ref segment);
            byte[] file;
            files.Prepared.TryGetValue(id, out file);
            int segments = file == null ? 0 : (file.Length + SegmentLength - 1) / SegmentLength;
            IEnumerable<byte> answer = Hex((int)id, 2);
            if (segment == 0 && file != null)
            {
                answer = answer.Concat(Hex8(0)).Concat(Hex8(segments)).Concat(Hex8(file.Length / 2)).Concat(Hex(0, 2));
            }
            else if (segment >= 1 && segment <= segments)
            {
                answer = answer.Concat(Hex8(segment)).Concat(file.Skip((int)(segment - 1) * SegmentLength).Take(SegmentLength));
            }
            else
            {
                answer = answer.Concat(Hex8(uint.MaxValue));
            }
            return Frame(start, device.Address, Command.GetFile, answer.ToArray());
        }

        /// <summary>
        /// Segment 0 opens a file of the length it gives, the all-ones segment cancels it, other
        /// segments add to it; the file is kept once it is whole.
        /// </summary>
        private static bool WriteFile(DeviceFiles files, byte[] poll, byte[] payload)
        {
            int index = 2;
            long segment = ZensaVelDecodingTools.DecodeLongASCIIHexa(payload, ref index, 8);
            FileID id;
            if (segment == 0)
            {
                int segments, length;
                byte format;
                ZensaVelMessageDecoding.DecodeWriteFileSegment0Poll(poll, out id, out segments, out length, out format);
                files.Writing[id] = new List<byte>();
                files.WriteLength[id] = length;
                return true;
            }
            if (segment == uint.MaxValue)
            {
                return files.Writing.Remove(ZensaVelMessageDecoding.DecodeWriteFileCancelTxPoll(poll));
            }
            uint number;
            byte[] data = ZensaVelMessageDecoding.DecodeWriteFileSegmentNPoll(poll, out id, out number);
            List<byte> written;
            if (!files.Writing.TryGetValue(id, out written))
            {
                return false;
            }
            written.AddRange(data);
            if (written.Count >= files.WriteLength[id])
            {
                files.Store[id] = written.ToArray();
                files.Writing.Remove(id);
            }
            return true;
        }

        /// <summary>
        /// The legacy log: its start (the oldest event), then each event's time, address, type and
        /// three auxiliary bytes.
        /// </summary>
        private static byte[] LegacyEventLog(List<EventMsg> events)
        {
            List<byte> payload = new List<byte>(LegacyTime(events.Count > 0 ? events.Last().EventDateTime : new DateTime(2000, 1, 1)));
            foreach (TelrovexEventMsg each in events)
            {
                payload.AddRange(LegacyTime(each.EventDateTime));
                foreach (int value in new[] { each.Address, (int)each.EventType, each.Aux1, each.Aux2, each.Aux3 })
                {
                    payload.AddRange(Hex(value, 2));
                }
            }
            return payload.ToArray();
        }

        /// <summary>
        /// Day, month (one character), year (three), hour and minute.
        /// </summary>
        private static byte[] LegacyTime(DateTime time)
        {
            return Hex(time.Day, 2).Concat(Hex(time.Month, 1)).Concat(Hex(time.Year, 3)).Concat(Hex(time.Hour, 2)).Concat(Hex(time.Minute, 2)).ToArray();
        }

        /// <summary>
        /// A fire chart: type 0, the rate in seconds, the newest sample's time (two-digit year,
        /// seconds), then fire 1 and detector level of each sample.
        /// </summary>
        private static byte[] LegacyChart(DeviceFiles files)
        {
            DateTime newest = files.Chart.Count > 0 ? files.Chart.Last().Time : DateTime.Now;
            List<byte> payload = new List<byte>(Hex(0, 4).Concat(Hex(files.ChartRate, 4)));
            foreach (int value in new[] { newest.Day, newest.Month, newest.Year - 2000, newest.Hour, newest.Minute, newest.Second })
            {
                payload.AddRange(Hex(value, 2));
            }
            foreach (MultisenseChartSample sample in files.Chart)
            {
                payload.AddRange(Hex(Raw(sample.Fire1Level), 2).Concat(Hex(Raw(sample.DetectorLevel), 2)));
            }
            return payload.ToArray();
        }

        /// <summary>
        /// The event log file: the number of events and the index of the first, then each event's
        /// time, type and three auxiliary bytes.
        /// </summary>
        private static byte[] EventLogFile(List<EventMsg> events)
        {
            List<byte> file = new List<byte>(Hex8(events.Count).Concat(Hex8(0)));
            foreach (MultisenseEventMsg each in events)
            {
                file.AddRange(Seconds(each.EventDateTime).Concat(Hex((int)each.EventType, 2)).Concat(Hex(each.Aux1, 2)).Concat(Hex(each.Aux2, 2)).Concat(Hex(each.Aux3, 2)));
            }
            return file.ToArray();
        }

        /// <summary>
        /// The chart file: times of the oldest and newest sample, unit coefficients (one more with
        /// times), then each sample: its time (withTime), detector level, fire 1, fire 2,
        /// pre-alarm, aux, temperature and flow.
        /// </summary>
        private static byte[] ChartFile(List<MultisenseChartSample> samples, bool withTime)
        {
            List<byte> file = new List<byte>(Seconds(samples[0].Time).Concat(Seconds(samples.Last().Time)).Concat(Hex(0, withTime ? 4 : 2)));
            foreach (MultisenseChartSample sample in samples)
            {
                if (withTime)
                {
                    file.AddRange(Seconds(sample.Time));
                }
                foreach (double level in new[] { sample.DetectorLevel, sample.Fire1Level, sample.Fire2Level, sample.PreAlarmLevel, sample.AuxLevel })
                {
                    file.AddRange(Hex(Raw(level), 2));
                }
                file.AddRange(Hex((int)sample.Temperature, 2).Concat(LittleEndian((long)Math.Round(sample.Flow * 1000 / 22.43), 2)));
            }
            return file.ToArray();
        }

        /// <summary>
        /// The legacy devices take the frames of a language upload: blocks of an id and a text
        /// ending in NUL, block 0xFF naming the language.
        /// </summary>
        private void TakeLanguage(byte[] poll)
        {
            byte[] payload = ZensaVelDecodingTools.DecodeExtraData(poll);
            int index = 0;
            while (index + 2 <= payload.Length)
            {
                byte id = ZensaVelDecodingTools.DecodeByteASCIIHexa(payload, ref index, 2);
                List<byte> text = new List<byte>();
                byte character;
                while (index + 2 <= payload.Length && (character = ZensaVelDecodingTools.DecodeByteASCIIHexa(payload, ref index, 2)) != 0)
                {
                    text.Add(character);
                }
                if (id == 0xFF)
                {
                    LanguageName = Encoding.Latin1.GetString(text.ToArray());
                }
                else
                {
                    LanguageText[id] = Encoding.Latin1.GetString(text.ToArray());
                }
            }
        }

        /// <summary>
        /// A level in % as the device's raw byte (255 is 100 %).
        /// </summary>
        private static int Raw(double level)
        {
            return (int)Math.Round(level * 2.55);
        }

        private static byte[] Seconds(DateTime time)
        {
            return LittleEndian((long)(time - Epoch).TotalSeconds, 4);
        }

        /// <summary>
        /// value in bytes bytes, lowest first, two hex characters each.
        /// </summary>
        private static byte[] LittleEndian(long value, int bytes)
        {
            return Enumerable.Range(0, bytes).SelectMany(i => Hex((int)(value >> (8 * i)) & 0xFF, 2)).ToArray();
        }

        private static byte[] Hex8(long value)
        {
            byte[] characters = new byte[8];
            ZensaVelEncodingTools.EncodeLongASCIIHexa(value, characters, 0, 8);
            return characters;
        }
    }
}
