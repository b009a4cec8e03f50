/*
 * Turns received protocol messages into typed results. Each decoder first takes the payload out
 * with ZensaVelDecodingTools.DecodeExtraData, then walks it with a local index that every read
 * advances by its width, so reads must follow the wire order exactly. Legacy settings replies are
 * expanded into a 181-byte table and read by absolute offset; newer ones are read field by field.
 * File transfers pass through segment 0, 1 and N decoders, and the record decoders hand each
 * incomplete trailing record back in a rest buffer that the caller passes in with the next
 * segment. Many entry points switch on the static ZensaVelProtocol.ZensaVelProtocolVersion, which
 * fixes the segment ID and status flag widths.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZensaVel
{
    public static class ZensaVelMessageDecoding
    {
        /// <summary>
        /// Reads two consecutive two-character fields from the payload and casts them to FuncID:
        /// the start of the requested range first, then its end. There is no range check, so a
        /// payload naming an end before its start is returned as it is. Whatever the ref arguments
        /// held on entry is overwritten.
        /// </summary>
        public static void DecodeTelrovexGetFunctionPoll(byte[] msg, ref FuncID startIndex, ref FuncID endIndex)
        {
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);

            // Both reads share one cursor, and each read advances it, so swapping the two
            // assignments below would swap start and end.
            int index = 0;
            //Decode Start Function ID
            startIndex = (FuncID)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);

            //Decode End Function ID
            endIndex = (FuncID)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
        }

        /// <summary>
        /// Parses a list of changed settings and returns how many pairs it found. Each pair is a
        /// two-character FuncID followed at once by a two-character value. A 12-character payload
        /// gives 12 / 4 = 3 pairs. A trailing group shorter than four characters is dropped by the
        /// integer division and never read.
        /// </summary>
        public static Int32 DecodeTelrovexPutFunctionPoll(byte[] msg, ref Dictionary<FuncID, Byte> settings)
        {
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);

            //Calculate number of settings changed
            Int32 numSETTINGS = extraData.Length / 4;
            // The caller's dictionary is replaced, not merged into. Dictionary.Add throws
            // ArgumentException when the same FuncID appears twice in one message, so a repeated
            // ID stops the whole decode instead of keeping the last value.
            settings = new Dictionary<FuncID, byte>();
            Int32 index = 0;
            //Decode every setting changed
            for (Int32 i = 0; i < numSETTINGS; i++)
            {
                // C# evaluates arguments left to right, so the key read runs before the value read
                // and the cursor moves through each pair in wire order.
                settings.Add((FuncID)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2),
                    ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2));
            }

            // Equals settings.Count whenever the loop completes, because every pass adds exactly
            // one entry.
            return numSETTINGS;
        }

        /// <summary>
        /// Reads one two-character byte and spreads its low five bits over the ref flags: bit 4 to
        /// alarm2, bit 3 to alarm, bit 2 to preAlarm, bit 1 to alert and bit 0 to fault. Bits 5 to
        /// 7 are ignored. For example, 0x0A (binary 01010) sets alarm and alert and clears the
        /// other three.
        /// </summary>
        public static void DecodeLatchingRelayPoll(byte[] msg, ref Boolean alarm2,ref Boolean alarm, ref Boolean preAlarm,ref Boolean alert,ref Boolean fault)
        {
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);
            int index = 0;
            // Only this one byte is read; anything after it in the payload is ignored.
            byte data = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            alarm2 = ((data & 0x10) > 0);
            alarm = ((data & 0x08) > 0);
            preAlarm = ((data & 0x04) > 0);
            alert = ((data & 0x02) > 0);
            fault = ((data & 0x01) > 0);
        }

        /// <summary>
        /// Decodes the response for the request of a chart record.  
        /// </summary>
        /// <param name="msg">
        /// A byte array that contains the message to decode.
        /// </param>
        /// <returns>
        /// An TelrovexChartRecord object that contains all the data.
        /// </returns>
        public static TelrovexChartRecord DecodeTelrovexChartRecordResponse(byte[] msg, out Int32 extraDataLength)
        {
            // The layout read here is a two-character type byte, two skipped characters, a
            // four-character mean flow, the start date-time, then fixed-size samples. The sample
            // count is computed from the payload length by treating the first 20 characters as
            // header, so the header reads and that constant have to change together.
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);
            // Reports the full payload length, header included, so the caller can see how much
            // data the reply carried apart from the decoded sample count.
            extraDataLength = extraData.Length;
            Int32 index = 0;
            int type = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            // The two characters after the type byte are stepped over without being decoded.
            index += 2;
            int samples = 0;
            TelrovexChartRecord.SampleType enchartracestype;
            // Bit 7 of the type byte chooses the sample family. When it is clear, samples are Fire
            // samples of four characters. When it is set, samples are flow samples: low seven bits
            // equal to 1 give Flow1 (four characters), and any other value gives Flow4 (sixteen
            // characters). With an 84-character payload, Fire and Flow1 give (84 - 20) / 4 = 16
            // samples and Flow4 gives (84 - 20) / 16 = 4.
            if ((type & 0x80) == 0)
            {
                enchartracestype = TelrovexChartRecord.SampleType.Fire;
                samples = ((extraData.Length) - 20) / 4;
            }
            else
            {
                // Masking with 0x7F drops bit 7, so type 0x81 counts as Flow1 while 0x80 or 0x82
                // fall through to Flow4.
                if ((type & 0x7F) == 1)
                {
                    enchartracestype = TelrovexChartRecord.SampleType.Flow1;
                    samples = ((extraData.Length) - 20) / 4;
                }
                else
                {
                    enchartracestype = TelrovexChartRecord.SampleType.Flow4;
                    samples = ((extraData.Length) - 20) / 16;
                }
            }
            ushort meanFlow = ZensaVelDecodingTools.DecodeShortASCIIHexa(extraData, ref index, 4);
            DateTime start;
            // A start date-time that DateTime cannot represent shows up as
            // ArgumentOutOfRangeException. It is replaced by the local current time so the samples
            // are still returned instead of the whole record being lost. The reads that follow
            // continue from wherever the failed call left the cursor.
            try
            {
                start = ZensaVelDecodingTools.DecodeDateTimeASCIIHexa(extraData, ref index, true, true);
            }
            catch (ArgumentOutOfRangeException)
            {
                start = DateTime.Now;
            }
            TelrovexChartRecord chartRecord;
            // Flow4 needs the extra Flow2 to Flow4 lists, so only that family is built as
            // HSSD2ChartRecord. The casts in the Flow4 branch below depend on this choice and
            // would throw InvalidCastException on a plain TelrovexChartRecord.
            if (enchartracestype == TelrovexChartRecord.SampleType.Flow4)
            {
                chartRecord = new HSSD2ChartRecord(samples, start, meanFlow);
            }
            else
            {
                chartRecord = new TelrovexChartRecord(samples, start, meanFlow);
            }
            // TracesType is set after construction, and it is what the per-sample switch below
            // tests.
            chartRecord.TracesType = enchartracestype;
            // Each pass consumes exactly one sample of the size used in the count above; a
            // mismatch would shift every sample that follows.
            for (int length = 0; length < chartRecord.NumberOfSamples; length++)
            {
                switch (chartRecord.TracesType)
                {
                    case TelrovexChartRecord.SampleType.Fire:
                        // A Fire sample holds Fire1 and then detector level. Both are divided by
                        // 2.55, which maps the raw range 0 to 255 onto 0 to 100: raw 51 becomes 20
                        // and raw 255 becomes 100.
                        chartRecord.Fire1.Add(ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2) / 2.55);
                        chartRecord.DetectorLevel.Add(ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2) / 2.55);
                        break;
                    case TelrovexChartRecord.SampleType.Flow4:
                        // A Flow4 sample is sixteen characters: flow, detector level, then Flow2,
                        // Flow3 and Flow4, each of the last three followed by two skipped
                        // characters (five fields of 2 plus three gaps of 2). Flow values stay
                        // raw; only detector level is scaled by 2.55.
                        chartRecord.Flow.Add(ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2));
                        chartRecord.DetectorLevel.Add(ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2) / 2.55);
                        ((HSSD2ChartRecord)chartRecord).Flow2.Add(ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2));
                        index += 2;
                        ((HSSD2ChartRecord)chartRecord).Flow3.Add(ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2));
                        index += 2;
                        ((HSSD2ChartRecord)chartRecord).Flow4.Add(ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2));
                        index += 2;
                        break;
                    case TelrovexChartRecord.SampleType.Flow1:
                        // A Flow1 sample is four characters: a raw flow followed by a detector
                        // level scaled like the others.
                        chartRecord.Flow.Add(ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2));
                        chartRecord.DetectorLevel.Add(ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2) / 2.55);
                        break;
                }
            }
            return chartRecord;
        }

        /// <summary>
        /// Decodes the response for the request of an event log. 
        /// </summary>
        /// <param name="msg">
        /// A byte array that contains the message to decode.
        /// </param>
        /// <returns>
        /// An EventLog object that contains all the data.
        /// </returns>
        public static EventLog DecodeTelrovexEventLogResponse(byte[] msg, out Int32 extraDataLength)
        {
            // Strips the framing, reports the payload length to the caller and leaves the parsing
            // to DecodeTelrovexEventLogExtraData, so payloads obtained by other means decode the
            // same way.
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);
            extraDataLength = extraData.Length;
            return DecodeTelrovexEventLogExtraData(extraData);
        }

        /// <summary>
        /// Parses a bare event log payload: a start date-time header, then fixed 20-character
        /// entries, each a date-time followed by five two-character fields. The length arithmetic
        /// treats a date-time read with both flags false as 10 characters. A 210-character payload
        /// gives (210 - 10) / 20 = 10 entries; a partial trailing entry is never read.
        /// </summary>
        public static EventLog DecodeTelrovexEventLogExtraData(byte[] extraData)
        {
            EventLog eventLog = new EventLog();
            Int32 index = 0;

            // A header time that DateTime rejects falls back to a fixed constant date, so a log
            // with a corrupt header still yields its entries.
            try
            {
                eventLog.StartDateTime = ZensaVelDecodingTools.DecodeDateTimeASCIIHexa(extraData, ref index, false, false);
            }
            catch (ArgumentOutOfRangeException)
            {
                eventLog.StartDateTime = new DateTime(2000, 1, 1, 0, 0, 0);
            }
            //Then, 20 bytes by each entry
            Int32 numEvents = (extraData.Length - 10) / 20;
            for (int i = 0; i < numEvents; i++)
            {
                TelrovexEventMsg eventMsg = null;
                // Each entry gets the same fallback date when its own time is rejected. The five
                // fields are then read from wherever the failed date-time call left the cursor,
                // and the entry is still added.
                try
                {
                    // Arguments run left to right, so the wire order is: time, a byte, the event
                    // type, then three more bytes, matching the TelrovexEventMsg parameter order.
                    eventMsg = new TelrovexEventMsg(ZensaVelDecodingTools.DecodeDateTimeASCIIHexa(extraData, ref index, false, false),
                        ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2),
                        (TelrovexEventType)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2),
                        ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2),
                        ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2),
                        ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2));
                }
                catch (ArgumentOutOfRangeException)
                {
                    eventMsg = new TelrovexEventMsg(new DateTime(2000, 1, 1, 0, 0, 0),
                        ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2),
                        (TelrovexEventType)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2),
                        ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2),
                        ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2),
                        ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2));
                }
                // Entries are appended in the order they appear in the payload; nothing here sorts
                // them.
                eventLog.AddEventMsg(eventMsg);
            }
            return eventLog;
        }

        /// <summary>
        /// This method decodes the response for Telrovex Get Function request.
        /// </summary>
        /// <param name="msg">
        /// A pointer to the data buffer to decode.
        /// </param>
        /// <returns>
        /// The extra data decoded in an instance of {@link TelrovexDetectorSettings} or {@link TelrovexCommandModuleSettings}.
        /// </returns>
        /// <remarks>
        /// The caller states whether the buffer received is for a Detector or a Command Module.
        /// </remarks>
        public static DeviceSettings DecodeTelrovexGetFunctionResponse(byte[] msg, bool isDetector = true)
        {
            // Accepts only a 362-character payload, which becomes 181 bytes at two characters
            // each; any other length returns null before any settings object exists. One of two
            // private decoders then reads the table by absolute byte offset. Which one runs is
            // decided by the isDetector argument, not by the device type byte stored in the table.
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);
            DeviceSettings deviceSettings = null;
            // A fixed 181-entry table; the offsets the private decoders read, up to 179, assume
            // this size.
            byte[] extraDataFlattened = new byte[181];
            int index = 0;

            //Compute indexes
            if (extraData.Length == 362)
            {
                // Position i of the table holds the i-th two-character pair, so offset 44 in the
                // decoders means payload characters 88 and 89.
                for (int i = 0; i < 181; i++)
                {
                    extraDataFlattened[i] = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                }
            }
            else
            {
                // Callers must test for null: a short, long or empty payload produces no settings
                // at all.
                return null;
            }
            // The detector and command-module layouts share many offsets but fill different
            // groups, so the wrong flag gives a plausible but wrong settings object rather than an
            // error.
            if (isDetector)
            {
                deviceSettings = DecodeTelrovexDetectorGetFunctionResponse(extraDataFlattened);
            }
            else
            {
                deviceSettings = DecodeTelrovexCommandModuleGetFunctionResponse(extraDataFlattened);
            }

            return deviceSettings;
        }

        /// <summary>
        /// Returns raw settings keyed by FuncID, in one of two shapes. A 362-character payload is
        /// the full list, keyed from 1; any other length is an extension list keyed from 182
        /// upward. The out flag tells the caller which shape arrived so it can combine the two.
        /// </summary>
        public static Dictionary<FuncID, byte> DecodeTelrovexGetFunctionByIdResponse(byte[] msg, out bool isCompleteSettingsList)
        {
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);
            Dictionary<FuncID, byte> deviceSettingsID = new Dictionary<FuncID, byte>();
            int index = 0;

            //Compute indexes
            if (extraData.Length == 362)
            {
                isCompleteSettingsList = true;
                // FuncID n takes the n-th two-character pair, from FuncID 1 at the first pair
                // through FuncID 180 at the 180th.
                for (int i = 1; i < 181; i++)
                {
                    deviceSettingsID.Add((FuncID)i, ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2));
                }
            }
            else
            {
                isCompleteSettingsList = false;
                // Pair i becomes FuncID 182 + i, so a 6-character payload produces IDs 182, 183
                // and 184. An odd trailing character is dropped by the halving. An empty payload
                // returns an empty dictionary with the flag false.
                for (int i = 0; i < (extraData.Length / 2); i++)
                {
                    deviceSettingsID.Add((FuncID)(181 + i + 1), ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2));
                }
            }
            return deviceSettingsID;
        }
        /// <summary>
        /// Decodes the buffer extraData for each parameter of the Detector.
        /// </summary>
        /// <param name="extraData">
        /// A pointer to the data buffer to decode.
        /// </param>
        /// <returns>
        /// The extra data decoded in an instance of {@link TelrovexDetectorSettings}.
        /// </returns>
        private static TelrovexDetectorSettings DecodeTelrovexDetectorGetFunctionResponse(byte[] extraData)
        {
            // Builds every detector settings group from fixed offsets in the 181-byte table. No
            // cursor is involved, so the groups could be filled in any order. Many flags compare a
            // byte with 0x6E: exactly that value gives true and every other value gives false. The
            // device type byte at offset 44 selects the Nano-specific level and miscellaneous
            // classes.
            TelrovexDetectorSettings deviceSettings = new TelrovexDetectorSettings();

            DeviceInfoTelrovex devInfo = new DeviceInfoTelrovex();
            // Runtime hours are three base-100 digits, the most significant at offset 57. Bytes 1,
            // 23 and 45 at offsets 57, 58 and 59 give 1 * 10000 + 23 * 100 + 45 = 12345.
            devInfo.RuntimeHours = extraData[59] + extraData[58] * 100 + extraData[57] * 10000;
            devInfo.WatchdogCount = extraData[42];
            devInfo.DeviceType = (DeviceType)extraData[44];
            // Byte 45 holds the version times ten. The N1 format gives one decimal place, and the
            // comma replacement makes the separator a dot even under cultures that print a comma,
            // so raw 23 becomes "2.3" everywhere.
            devInfo.FwVersion = String.Format("{00:N1}", (extraData[45] / 10.0)).Replace(",", ".");
            String buf = "";

            // The device text is the 16 bytes from offset 63, taken as characters. A NUL is
            // appended so IndexOf always finds one. The text therefore stops at the first NUL, or
            // keeps all 16 characters when the device sent none. Bytes A, B, NUL give "AB".
            for (int i = 0; i < 16; i++)
            {
                buf += (Char)extraData[63 + i];
            }
            buf += '\0';
            Int32 index = buf.IndexOf('\0');
            devInfo.DeviceText = buf.Substring(0, index);
            deviceSettings.DevInfo = devInfo;

            DeviceActionsTelrovex devActions = new DeviceActionsTelrovex();
            // Boolean options use the 0x6E rule described above; offsets 26, 47, 28, 95 and 40
            // each hold one option.
            devActions.LatchingAlarms = (extraData[26] == 0x6E) ? true : false;
            devActions.LatchingFaults = (extraData[47] == 0x6E) ? true : false;
            devActions.CascadingAlarms = (extraData[28] == 0x6E) ? true : false;
            devActions.NetworkingFaults = (extraData[95] == 0x6E) ? true : false;
            devActions.ProgrammedIsolate = (extraData[40] == 0x6E) ? true : false;
            // Each remote option yields (byte - 0x6E) + 1 as its value, and its Is flag is true
            // only when the byte is 0x6E. So 0x6E gives 1, 0x6F gives 2 and 0x6D gives 0. A byte
            // below 0x6D wraps through the byte cast: 0x6C gives 255.
            devActions.RemoteDayNight = (byte)((extraData[53] - 0x6E) + 1);
            devActions.IsRemoteDayNight = (extraData[53] == 0x6E) ? true : false;
            devActions.RemoteIsolate = (byte)((extraData[39] - 0x6E) + 1);
            devActions.IsRemoteIsolate = (extraData[39] == 0x6E) ? true : false;
            devActions.RemoteReset = (byte)((extraData[27] - 0x6E) + 1);
            devActions.IsRemoteReset = (extraData[27] == 0x6E) ? true : false;
            deviceSettings.DevActions = devActions;

            DeviceDayNight devDayNight = new DeviceDayNight();
            // Day and night start values are copied raw from offsets 32 and 33.
            devDayNight.DayStart = extraData[32];
            devDayNight.NightStart = extraData[33];
            deviceSettings.DevDayNight = devDayNight;

            // Four pipes, three consecutive bytes each from offset 79: rate, low limit, high
            // limit. Pipe 2 therefore reads its rate at 85, low limit at 86 and high limit at 87.
            // Its enable flag is bit i of offset 23.
            DeviceFlowTelrovex devFlow = new DeviceFlowTelrovex();
            for (int i = 0; i < 4; i++)
            {
                PipeFlowRate flowRate = new PipeFlowRate();
                flowRate.FlowRate = extraData[79 + (3 * i)];
                flowRate.FlowHighLimit = extraData[81 + (3 * i)];
                flowRate.FlowLowLimit = extraData[80 + (3 * i)];
                flowRate.EnableSensor = ((extraData[23] & (1 << i)) > 0);
                // A byte of 255 in any of the three fields is reported as 0 rather than 255.
                if (flowRate.FlowRate == 255)
                {
                    flowRate.FlowRate = 0;
                }
                if (flowRate.FlowHighLimit == 255)
                {
                    flowRate.FlowHighLimit = 0;
                }
                if (flowRate.FlowLowLimit == 255)
                {
                    flowRate.FlowLowLimit = 0;
                }
                devFlow.FlowRate.Add(flowRate);
            }
            // Only the StratosHSSD2 device type reports aspirator speed from offset 41; for every
            // other type the value is forced to 0, whatever the byte holds.
            if (devInfo.DeviceType == DeviceType.StratosHSSD2)
            {
                devFlow.AspiratorSpeed = extraData[41];
            }
            else
            {
                devFlow.AspiratorSpeed = 0;
            }
            devFlow.FaultDelay = extraData[25];
            devFlow.DetLevel = extraData[62];
            devFlow.FlowSetup = (extraData[43] == 0x6E) ? true : false;
            // The whole byte at offset 23 is kept as a mask alongside the per-pipe EnableSensor
            // bits, so bits 4 to 7 survive here even though no pipe uses them.
            devFlow.EnableSensorMask = extraData[23];
            deviceSettings.DevFlow = devFlow;

            DeviceLevels devLevels;
            // For the Nano type, an alarm factor of 10 or more marks fixed alarms and is reduced
            // by 4. Raw 12 becomes factor 8 with FixedAlarms true; raw 7 stays 7 with FixedAlarms
            // false. DecodeHistogramResponse applies the same rule.
            if (devInfo.DeviceType == DeviceType.StratosNano)
            {
                DeviceLevelsNano devLevelsNano = new DeviceLevelsNano();
                devLevelsNano.AlarmFactor = extraData[37];
                if (devLevelsNano.AlarmFactor >= 10)
                {
                    devLevelsNano.AlarmFactor -= 4;
                    devLevelsNano.FixedAlarms = true;
                }
                else
                {
                    devLevelsNano.FixedAlarms = false;
                }
                devLevels = devLevelsNano;
            }
            else
            {
                // Other detector types get the Telrovex level class, with its extra flags from
                // offsets 29, 24, 8 and 52.
                DeviceLevelsTelrovex devLevelsTelrovex = new DeviceLevelsTelrovex();
                devLevelsTelrovex.AlarmFactor = extraData[37];
                devLevelsTelrovex.Classifire3D = (extraData[29] == 0x6E) ? true : false;
                devLevelsTelrovex.DemoMode = (extraData[24] == 0x6E) ? true : false;
                devLevelsTelrovex.FastLearnEnable = (extraData[8] == 0x6E) ? true : false;
                devLevelsTelrovex.LddEnable = (extraData[52]) == 0x6E ? true : false;
                devLevels = devLevelsTelrovex;
            }
            // Fields common to both level classes are set through the DeviceLevels base after the
            // subclass is chosen, so they apply to Nano and non-Nano detectors alike.
            devLevels.AutoFastLearnEnable = (extraData[51] == 0x6E) ? true : false;
            devLevels.AuxDelay = extraData[13];
            devLevels.AuxLevel = extraData[10];
            devLevels.ClassifireOverride = extraData[38];
            devLevels.Fire1Delay = extraData[11];
            devLevels.Fire1Level = extraData[91];
            devLevels.Fire2Delay = extraData[94];
            devLevels.Fire2Level = extraData[92];
            devLevels.PreAlarmDelay = extraData[12];
            devLevels.PreAlarmLevel = extraData[9];
            deviceSettings.DevLevels = devLevels;

            DevicePower devPower = new DevicePower();
            devPower.AutoPowerSave = (extraData[49] == 0x6E) ? true : false;
            // The battery and mains checks yield the byte minus 0x6D as a value, and their Is
            // flags are true only for exactly 0x6E. So 0x6E gives 1 and 0x6D gives 0.
            devPower.BatteryCheck = (byte)(extraData[21] - 0x6D);
            devPower.IsBatteryCheck = (extraData[21] == 0x6E) ? true : false;
            devPower.MainsCheck = (byte)(extraData[22] - 0x6D);
            devPower.IsMainsCheck = (extraData[22] == 0x6E) ? true : false;
            deviceSettings.DevPower = devPower;

            DeviceReference devReference = new DeviceReference();
            // Referencing uses offset 4 as its enable flag and offsets 60, 7 and 6 for detector,
            // backoff and level.
            devReference.ReferenceEnabled = (extraData[4] == 0x6E) ? true : false;
            devReference.ReferenceDetector = extraData[60];
            devReference.ReferenceBackoff = extraData[7];
            devReference.ReferenceLevel = extraData[6];
            deviceSettings.DevReference = devReference;


            // Both branches read the same offsets. They differ only in the settings class and in
            // whether offset 46 is cast to NanoChartRate or TelrovexChartRate.
            if (devInfo.DeviceType == DeviceType.StratosNano)
            {
                DeviceMiscellaneousTelrovexNano devMiscellaneous = new DeviceMiscellaneousTelrovexNano();
                // The access code is two base-100 digits: bytes 12 and 34 at offsets 30 and 31
                // give 12 * 100 + 34 = 1234.
                devMiscellaneous.AccessCode = (extraData[30] * 100) + extraData[31];
                devMiscellaneous.NanoChartRecordingRate = (NanoChartRate)extraData[46];
                devMiscellaneous.SeparatorCondition = extraData[50];
                devMiscellaneous.FactoryDefault = (extraData[2] == 0x6E) ? true : false;
                // A month byte of 0x6D means no expiry is set. Month and year are then both
                // reported as 0, and offset 56 is ignored.
                if (extraData[55] == 0x6d)
                {
                    devMiscellaneous.SeparatorExpiryMonth = 0;
                    devMiscellaneous.SeparatorExpiryYear = 0;
                }
                else
                {
                    devMiscellaneous.SeparatorExpiryMonth = extraData[55];
                    devMiscellaneous.SeparatorExpiryYear = extraData[56];
                }
                deviceSettings.DevMiscellaneous = devMiscellaneous;
            }
            else
            {
                DeviceMiscellaneousTelrovex devMiscellaneous = new DeviceMiscellaneousTelrovex();
                devMiscellaneous.AccessCode = (extraData[30] * 100) + extraData[31];
                devMiscellaneous.ChartRecordingRate = (TelrovexChartRate)extraData[46];
                devMiscellaneous.SeparatorCondition = extraData[50];
                devMiscellaneous.FactoryDefault = (extraData[2] == 0x6E) ? true : false;
                if (extraData[55] == 0x6d)
                {
                    devMiscellaneous.SeparatorExpiryMonth = 0;
                    devMiscellaneous.SeparatorExpiryYear = 0;
                }
                else
                {
                    devMiscellaneous.SeparatorExpiryMonth = extraData[55];
                    devMiscellaneous.SeparatorExpiryYear = extraData[56];
                }
                deviceSettings.DevMiscellaneous = devMiscellaneous;
            }

            // Date and time fields are copied raw from offsets 16 to 20 with no range check; the
            // year is whatever single byte the device stored.
            DeviceTime devTime = new DeviceTime();
            devTime.Year = extraData[20];
            devTime.Month = extraData[19];
            devTime.Day = extraData[18];
            devTime.Hours = extraData[16];
            devTime.Minutes = extraData[17];
            deviceSettings.DevTime = devTime;

            DeviceFrontPanel devFrontPanel = new DeviceFrontPanel();
            // Front panel flags at offsets 36, 35 and 34 follow the 0x6E rule.
            devFrontPanel.Reset = (extraData[36] == 0x6E) ? true : false;
            devFrontPanel.Test = (extraData[35] == 0x6E) ? true : false;
            devFrontPanel.Isolate = (extraData[34] == 0x6E) ? true : false;
            deviceSettings.DevFrontPanel = devFrontPanel;

            return deviceSettings;
        }
        /// <summary>
        /// Decodes a command module from the same 181-byte table. It shares the info, action,
        /// power, time and front panel offsets with the detector decoder, and puts the access code
        /// into DevPasswords. It also adds matrix scan and bus setup groups from offsets 140 to
        /// 179.
        /// </summary>
        private static TelrovexCommandModuleSettings DecodeTelrovexCommandModuleGetFunctionResponse(byte[] extraData)
        {
            TelrovexCommandModuleSettings deviceSettings = new TelrovexCommandModuleSettings();

            DeviceInfoTelrovex devInfo = new DeviceInfoTelrovex();
            devInfo.RuntimeHours = extraData[59] + extraData[58] * 100 + extraData[57] * 10000;
            devInfo.WatchdogCount = extraData[42];
            devInfo.DeviceType = (DeviceType)extraData[44];
            devInfo.FwVersion = String.Format("{00:N1}", (extraData[45] / 10.0)).Replace(",", ".");
            String buf = "";

            for (int i = 0; i < 16; i++)
            {
                buf += (Char)extraData[63 + i];
            }
            buf += '\0';
            Int32 index = buf.IndexOf('\0');
            devInfo.DeviceText = buf.Substring(0, index);
            deviceSettings.DevInfo = devInfo;

            DeviceTelrovexPasswords devPasswords = new DeviceTelrovexPasswords();
            devPasswords.AccessCode = (extraData[30] * 100) + extraData[31];
            deviceSettings.DevPasswords = devPasswords;

            DeviceActionsTelrovex devActions = new DeviceActionsTelrovex();
            devActions.LatchingAlarms = (extraData[26] == 0x6E) ? true : false;
            devActions.LatchingFaults = (extraData[47] == 0x6E) ? true : false;
            devActions.CascadingAlarms = (extraData[28] == 0x6E) ? true : false;
            devActions.NetworkingFaults = (extraData[95] == 0x6E) ? true : false;
            devActions.ProgrammedIsolate = (extraData[40] == 0x6E) ? true : false;
            // Remote options subtract 0x6D, which gives the same numbers as the detector decoder's
            // (byte - 0x6E) + 1: 0x6E yields 1 and 0x6F yields 2.
            devActions.RemoteDayNight = (byte)(extraData[53] - 0x6d);
            devActions.IsRemoteDayNight = (extraData[53] == 0x6E) ? true : false;
            devActions.RemoteIsolate = (byte)(extraData[39] - 0x6d);
            devActions.IsRemoteIsolate = (extraData[39] == 0x6E) ? true : false;
            devActions.RemoteReset = (byte)(extraData[27] - 0x6d);
            devActions.IsRemoteReset = (extraData[27] == 0x6E) ? true : false;
            deviceSettings.DevActions = devActions;

            DevicePower devPower = new DevicePower();
            devPower.AutoPowerSave = (extraData[49] == 0x6E) ? true : false;
            devPower.BatteryCheck = (byte)(extraData[21] - 0x6D);
            devPower.IsBatteryCheck = (extraData[21] == 0x6E) ? true : false;
            devPower.MainsCheck = (byte)(extraData[22] - 0x6D);
            devPower.IsMainsCheck = (extraData[22] == 0x6E) ? true : false;
            deviceSettings.DevPower = devPower;

            DeviceTime devTime = new DeviceTime();
            devTime.Year = extraData[20];
            devTime.Month = extraData[19];
            devTime.Day = extraData[18];
            devTime.Hours = extraData[16];
            devTime.Minutes = extraData[17];
            deviceSettings.DevTime = devTime;

            DeviceFrontPanel devFrontPanel = new DeviceFrontPanel();
            devFrontPanel.Reset = (extraData[36] == 0x6E) ? true : false;
            devFrontPanel.Test = (extraData[35] == 0x6E) ? true : false;
            devFrontPanel.Isolate = (extraData[34] == 0x6E) ? true : false;
            deviceSettings.DevFrontPanel = devFrontPanel;

            DeviceMatrixScan devMatrixScan = new DeviceMatrixScan();
            // 144 + i - 1 puts LinkMatrix[0] at offset 143 and LinkMatrix[13] at offset 156; the
            // array must hold at least 14 entries.
            for (int i = 0; i < 14; i++)
            {
                devMatrixScan.LinkMatrix[i] = extraData[144 + i - 1];
            }
            devMatrixScan.BaseAddress = extraData[142];
            devMatrixScan.MatrixEnable = (extraData[141] == 0x6E) ? true : false;
            deviceSettings.DevMatrixScan = devMatrixScan;

            DeviceBusSetupTelrovex devBusSetup = new DeviceBusSetupTelrovex();
            // BusDevices[0] comes from offset 163 and BusDevices[15] from offset 178, just below
            // the CMMode byte at 179, the highest offset read.
            for (int i = 0; i < 16; i++)
            {
                devBusSetup.BusDevices[i] = extraData[164 + i - 1];
            }
            devBusSetup.APICAddress = extraData[160];
            devBusSetup.CMMode = (CMMode)extraData[179];
            devBusSetup.Detectors = extraData[3];
            devBusSetup.LoopedBus = (extraData[140] == 0x6E) ? true : false;
            devBusSetup.ScanProgress = extraData[162];
            // The stored poll timeout is scaled by 16, so raw 10 becomes 160.
            devBusSetup.PollTimeout = (extraData[158]) * 16;
            deviceSettings.DevBusSetup = devBusSetup;

            return deviceSettings;
        }

        /// <summary>
        /// Check for command module special messages.
        /// </summary>
        /// <param name="message">
        /// A pointer to the message to check.
        /// </param>
        /// <returns>
        /// If it decode a special message or not
        /// </returns>
        public static Boolean IsCommandModuleSpecialMessage(byte[] message)
        {
            // Returns false when the first byte is one of the twelve listed leading characters,
            // and true for any other value. message[0] is read without a length check, so an empty
            // array throws IndexOutOfRangeException.
            if (message[0] == '?' || message[0] == '@' || message[0] == ':' || message[0] == ';' || message[0] == '#'
                || message[0] == '>' || message[0] == '}' || message[0] == '/' || message[0] == '.' || message[0] == '+'
                || message[0] == '<' || message[0] == '{')
                return false;
            else
                return true;
        }

        /// <summary>
        /// Decodes the response for the request of chart record.
        /// </summary>
        /// <param name="msg">
        /// A byte array that contains the message to decode.
        /// </param>
        public static void DecodeChartRecordV3Poll(byte[] msg, ref ChartMode mode, ref DateTime oldestEntry, ref DateTime newestEntry, ref UInt16 numberPoints, ref Byte sampleMask, ref Byte sampleOrder)
        {
            // A one-character mode decides which fields follow. Graphical carries oldest, newest,
            // a four-character point count and a sample mask. Date carries oldest, newest, the
            // mask and a one-character order. All carries only the mask and order. Fields the mode
            // does not carry keep the caller's values, and an unlisted mode leaves every ref
            // argument except mode untouched.
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);

            Int32 index = 0;
            mode = (ChartMode)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
            switch (mode)
            {
                case ChartMode.Graphical:
                    oldestEntry = ZensaVelDecodingTools.DecodeDateTimeASCIIHexa(extraData, ref index, true, false);
                    newestEntry = ZensaVelDecodingTools.DecodeDateTimeASCIIHexa(extraData, ref index, true, false);
                    numberPoints = ZensaVelDecodingTools.DecodeShortASCIIHexa(extraData, ref index, 4);
                    sampleMask = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    break;
                case ChartMode.Date:
                    oldestEntry = ZensaVelDecodingTools.DecodeDateTimeASCIIHexa(extraData, ref index, true, false);
                    newestEntry = ZensaVelDecodingTools.DecodeDateTimeASCIIHexa(extraData, ref index, true, false);
                    sampleMask = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    sampleOrder = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
                    break;
                case ChartMode.All:
                    sampleMask = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    sampleOrder = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
                    break;
            }
        }

        /// <summary>
        /// Decodes the response for the request or setting of time.
        /// </summary>
        /// <param name="msg">
        /// A byte array that contains the message to decode.
        /// </param>
        public static void DecodeSetDateTimePoll(byte[] msg, ref TimeSyncSourceLogCode cause, ref DateTime time)
        {
            // A one-character cause code is followed by a date-time, read with the same flags as
            // the chart and event log polls.
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);

            Int32 index = 0;
            cause = (TimeSyncSourceLogCode)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
            time = ZensaVelDecodingTools.DecodeDateTimeASCIIHexa(extraData, ref index, true, false);
        }

        /// <summary>
        /// Decodes the response for the request of executing operation.
        /// </summary>
        /// <param name="msg">
        /// A byte array that contains the message to decode.
        /// </param>
        /// <returns></returns>
        public static ExecuteOperationID DecodeExecuteOperationPoll(byte[] msg)
        {
            // The whole payload is one two-character operation ID, cast to ExecuteOperationID
            // without validation.
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);

            Int32 index = 0;
            return (ExecuteOperationID)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
        }

        /// <summary>
        /// Decodes the response for the request of programmable parameter.
        /// </summary>
        /// <param name="msg">
        /// A byte array that contains the message to decode.
        /// </param>
        /// <returns></returns>
        public static ProgrammableParameters DecodeGetProgrammableParameterPoll(byte[] msg)
        {
            // Same single-field shape as the execute poll: one two-character ID cast to
            // ProgrammableParameters.
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);

            Int32 index = 0;
            return (ProgrammableParameters)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
        }

        /// <summary>
        /// Decodes the response for the request of file.
        /// </summary>
        /// <param name="msg">
        /// A byte array that contains the message to decode.
        /// </param>
        /// <returns></returns>
        public static void DecodeGetFilePoll(byte[] msg, ref FileID fileID, ref UInt32 segmentID)
        {
            // Reads a file ID and the requested segment. The segment width follows the protocol
            // version: eight characters for 3.4.1 and Unknown, four characters for every other
            // version. There is no throwing branch here, so a version outside the known list is
            // simply treated as one of the older ones.
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);
            Int32 index = 0;

            fileID = (FileID)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            if (ZensaVelProtocol.ZensaVelProtocolVersion == ZensaVelVersion.Version341 ||
                 ZensaVelProtocol.ZensaVelProtocolVersion == ZensaVelVersion.Unknown)
            {   // 3.4.1 and unknown versions
                segmentID = (UInt32)ZensaVelDecodingTools.DecodeLongASCIIHexa(extraData, ref index, 8, false);
            }
            else
            {   // Older protocol versions.
                // The four-character value is widened into the UInt32 ref argument, so its upper
                // 16 bits are always zero.
                segmentID = (UInt16)ZensaVelDecodingTools.DecodeShortASCIIHexa(extraData, ref index, 4);
            }
        }

        /// <summary>
        /// Decodes the response for the request of configuration session.
        /// </summary>
        /// <param name="msg">
        /// A byte array that contains the message to decode.
        /// </param>
        /// <returns></returns>
        public static ConfigurationSessionOperation DecodeConfigurationSessionPoll(byte[] msg)
        {
            // The operation is one character, unlike most IDs in this class, which take two.
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);

            Int32 index = 0;
            return (ConfigurationSessionOperation)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
        }

        /// <summary>
        /// Decodes the response for the request of event log.
        /// </summary>
        /// <param name="msg">
        /// A byte array that contains the message to decode.
        /// </param>
        public static void DecodeEventLogV3Poll(byte[] msg, ref EventLogMode mode, ref DateTime newestEntry, ref DateTime oldestEntry)
        {
            // Only Date mode carries extra fields. They are read oldest first, even though the
            // parameter list names newestEntry first. Id, All and unlisted modes leave both ref
            // dates untouched.
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);

            Int32 index = 0;
            mode = (EventLogMode)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);

            switch (mode)
            {
                case EventLogMode.Date:
                    oldestEntry = ZensaVelDecodingTools.DecodeDateTimeASCIIHexa(extraData, ref index, true, false);
                    newestEntry = ZensaVelDecodingTools.DecodeDateTimeASCIIHexa(extraData, ref index, true, false);
                    break;
                case EventLogMode.Id:
                case EventLogMode.All:
                default:
                    break;
            }
        }

        /// <summary>
        /// Decodes the response for the request to set programmable parameter. Returns a copy of the DeviceSettings instance sent for set.
        /// </summary>
        /// <param name="msg">
        /// A byte array that contains the message to decode.
        /// </param>
        /// <returns></returns>
        public static DeviceSettings DecodePutV3Poll(byte[] msg, ref ProgrammableParameters param, ref Int32 paramLength, ref DeviceType deviceType)
        {
            // Reads a two-character parameter ID and decodes a value only for DeviceDetails,
            // Input1 and Input2; every other ID returns a bare DeviceSettings. paramLength counts
            // the characters consumed: 2 for the ID, plus 64 for the device text or 5 for an input
            // (1 + 2 + 2), so Input1 gives 7. deviceType starts as the advanced detector and
            // becomes the CMD type only for the input cases.
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);
            Int32 index = 0;
            param = (ProgrammableParameters)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            Int32 length = 2;
            paramLength = length;
            DeviceSettings dev = new DeviceSettings();
            deviceType = DeviceType.ModuLaserAdvancedDetector;
            switch (param)
            {
                case ProgrammableParameters.DeviceDetails:
                    {
                        // Device details come back in a detector settings object, matching the
                        // deviceType default above.
                        dev = new MultisenseDetectorSettings();
                        dev.DevInfo = new DeviceInfoMultisense();
                        dev.DevInfo.DeviceText = ZensaVelDecodingTools.DecodeUnicodeStringASCIIHexa(extraData, ref index, 64);
                        paramLength += 64;
                        break;
                    }
                case ProgrammableParameters.Input1:
                    {
                        deviceType = DeviceType.ModuLaserCMD;
                        dev = new MultisenseDisplaySettings();
                        ((MultisenseDisplaySettings)dev).DevInputOutput = new DeviceInputOutputDisplay();
                        Input input = new Input();
                        // An input is three fields: a one-character influence, a two-character
                        // external address and a two-character function.
                        input.IOInfluence = (InputInfluence)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
                        input.ExternalAddress = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                        input.IOFunction = (InputFunction)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                        ((MultisenseDisplaySettings)dev).DevInputOutput.InputsList.Add(input);
                        paramLength += 5;
                        break;
                    }
                case ProgrammableParameters.Input2:
                    {
                        deviceType = DeviceType.ModuLaserCMD;
                        // Input2 is stored at list position 1: a blank Input is added first so the
                        // decoded one sits at the position its number gives.
                        dev = new MultisenseDisplaySettings();
                        ((MultisenseDisplaySettings)dev).DevInputOutput = new DeviceInputOutputDisplay();
                        Input input = new Input();
                        input.IOInfluence = (InputInfluence)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
                        input.ExternalAddress = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                        input.IOFunction = (InputFunction)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                        ((MultisenseDisplaySettings)dev).DevInputOutput.InputsList.Add(new Input());
                        ((MultisenseDisplaySettings)dev).DevInputOutput.InputsList.Add(input);
                        paramLength += 5;
                        break;
                    }
                case ProgrammableParameters.Localization:
                    break;
                case ProgrammableParameters.Passwords:
                    break;
                case ProgrammableParameters.ScreenProperties:
                    break;
                case ProgrammableParameters.Input3:
                    break;
                case ProgrammableParameters.Input4:
                    break;
                case ProgrammableParameters.Input5:
                    break;
                case ProgrammableParameters.Output1:
                    break;
                case ProgrammableParameters.Output2:
                    break;
                case ProgrammableParameters.Output3:
                    break;
                case ProgrammableParameters.AlarmLevels:
                    break;
                case ProgrammableParameters.AlarmDelays:
                    break;
                case ProgrammableParameters.Classifire:
                    break;
                case ProgrammableParameters.DayNight:
                    break;
                case ProgrammableParameters.Flow:
                    break;
                case ProgrammableParameters.Referencing:
                    break;
                case ProgrammableParameters.Bus:
                    break;
                case ProgrammableParameters.Bms:
                    break;
                case ProgrammableParameters.TcpIp:
                    break;
                case ProgrammableParameters.ChartRecordRate:
                    break;
                case ProgrammableParameters.ProgrammedIsolate:
                    break;
                case ProgrammableParameters.EmailAccount1:
                    break;
                case ProgrammableParameters.EmailAccount2:
                    break;
                case ProgrammableParameters.EmailAccount3:
                    break;
                case ProgrammableParameters.EmailAccount4:
                    break;
                case ProgrammableParameters.EmailServer:
                    break;
            }
            return dev;
        }

        /// <summary>
        /// Decodes the response for the request of programmable parameter by ID.
        /// </summary>
        /// <param name="msg">
        /// A byte array that contains the message to decode.
        /// </param>
        /// <returns></returns>
        public static ProgrammableParameters DecodeGetParammetersIDV3Response(byte[] msg)
        {
            // The whole payload is a single two-character parameter ID.
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);

            Int32 index = 0;

            return (ProgrammableParameters)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
        }

        /// <summary>
        /// Decodes the response for the request of programmed isolate parameter.
        /// </summary>
        /// <param name="msg">
        /// A byte array that contains the message to decode.
        /// </param>
        /// <returns></returns>
        public static bool DecodeProgrammedIsolatePoll(byte[] msg)
        {
            // The payload starts with a single boolean, decoded by DecodeBool, giving the
            // programmed isolate state.
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);

            Int32 index = 0;

            return ZensaVelDecodingTools.DecodeBool(extraData, ref index);
        }

        /// <summary>
        /// Decodes the response for the request of query.
        /// </summary>
        /// <param name="msg">
        /// A byte array that contains the message to decode.
        /// </param>
        /// <returns>
        /// DeviceInfoMultisense parameters.
        /// </returns>
        public static DeviceInfoMultisense DecodeQueryV3Response(byte[] msg)
        {
            // Fields are read strictly in this order: 64-character text, device type, firmware and
            // auxiliary firmware in XXYYZZT form, hardware version in XXYYZZ form, a 12-character
            // serial number, protocol version and a two-character parent address. The same
            // sequence, minus the parent, opens the detector device info group, so both must
            // change together if the layout changes.
            DeviceInfoMultisense value = new DeviceInfoMultisense();
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);
            Int32 index = 0;
            value.DeviceText = ZensaVelDecodingTools.DecodeUnicodeStringASCIIHexa(extraData, ref index, 64);
            value.DeviceType = (DeviceType)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            value.FwVersion = ZensaVelDecodingTools.DecodeMultisenseVersionXXYYZZTFormat(extraData, ref index);
            value.AuxFWVersion = ZensaVelDecodingTools.DecodeMultisenseVersionXXYYZZTFormat(extraData, ref index);
            value.HWVersion = ZensaVelDecodingTools.DecodeMultisenseVersionXXYYZZFormat(extraData, ref index);
            value.SerialNumber = ZensaVelDecodingTools.DecodeString(extraData, ref index, 12);
            value.SNProtocolVersion = ZensaVelDecodingTools.DecodeMultisenseVersionXXYYZZFormat(extraData, ref index);
            value.Parent = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);

            return value;
        }

        /// <summary>
        /// Decodes the response for the request to prepare chart records for a file. 
        /// This instruction is for getting all chart records with none filter. So all
        /// are downloaded at once.
        /// </summary>
        /// <param name="msg">
        /// A byte array that contains the message to decode.
        /// </param>
        /// <returns>
        /// True if accepted else false.
        /// </returns>
        public static bool DecodePrepareChartRecordEventLogResponse(byte[] msg, ref OperationResultErrorCode error)
        {
            // A leading boolean reports acceptance. True sets error to None. False means a
            // two-character OperationResultErrorCode follows, and it is decoded into the ref
            // argument.
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);
            Int32 index = 0;
            if (ZensaVelDecodingTools.DecodeBool(extraData, ref index))
            {
                error = OperationResultErrorCode.None;
                return true;
            }
            else
            {
                error = (OperationResultErrorCode)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                return false;
            }
        }

        /// <summary>
        /// Decodes the response to get information about the file about to be downloaded.
        /// </summary>
        /// <param name="msg">
        /// A byte array that contains the message to decode.
        /// </param>
        /// <param name="fileID">
        /// This response contains information about the type of file.
        /// </param>
        /// <param name="segmentID">
        /// A value that is used to get next segments.
        /// </param>
        /// <param name="numberOfSegments">
        /// The number of segments the file is divided into.
        /// </param>
        /// <param name="fileLength">
        /// The length in bytes of the file.
        /// </param>
        /// <param name="fileFormat">
        /// The type of file.
        /// </param>
        public static void DecodeFileSegment0Response(byte[] msg, out FileID fileID, out UInt32 segmentID, 
            out Int32 numberOfSegments, out Int32 fileLength, out byte fileFormat, out double estimatedEntries)
        {
            // Sends segment 0 replies to the decoder whose field widths match the version. 3.2.x
            // and 3.3.x use a four-character segment ID and segment count. 3.4.0 keeps the
            // four-character ID but widens the count to eight. 3.4.1 and Unknown use eight for
            // both. Narrow results are widened into the shared output types; any other version
            // throws ZensaVelProtocolException before the message is read.
            estimatedEntries = 0;
            switch (ZensaVelProtocol.ZensaVelProtocolVersion)
            {
                case ZensaVelVersion.Version324:
                case ZensaVelVersion.Version325:
                case ZensaVelVersion.Version330:
                case ZensaVelVersion.Version331:
                    UInt16 numSeg, segID;
                    DecodeReadFileSegment0Poll32XAnd33X(msg, out fileID, out segID, out numSeg, out fileLength, out fileFormat, out estimatedEntries);
                    numberOfSegments = numSeg;
                    segmentID = segID;
                    break;
                case ZensaVelVersion.Version340:
                    UInt16 segIDNew;
                    DecodeReadFileSegment0Poll340(msg, out fileID, out segIDNew, out numberOfSegments, out fileLength, out fileFormat, out estimatedEntries);
                    segmentID = segIDNew;
                    break;
                case ZensaVelVersion.Unknown:
                case ZensaVelVersion.Version341:
                    DecodeReadFileSegment0Poll341(msg, out fileID, out segmentID, out numberOfSegments, out fileLength, out fileFormat, out estimatedEntries);
                    break;
                default:
                    throw new ZensaVelProtocolException(ZensaVelProtocol.ProtocolVersionExceptionDescription);
            }
        }

        /// <summary>
        /// After the file ID the header is a four-character segment ID, a four-character segment
        /// count, an eight-character file length and a two-character format. A segment ID of 0xFFFF
        /// means no file: every other output is then zero and nothing more is read.
        /// </summary>
        public static void DecodeReadFileSegment0Poll32XAnd33X(byte[] msg, out FileID fileID, out UInt16 segmentID,
            out UInt16 numberOfSegments, out Int32 fileLength, out byte fileFormat, out double estimatedEntries)
        {
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);
            Int32 index = 0;

            fileID = (FileID)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            segmentID = ZensaVelDecodingTools.DecodeShortASCIIHexa(extraData, ref index, 4);
            if (segmentID != 0xFFFF)
            {
                numberOfSegments = ZensaVelDecodingTools.DecodeShortASCIIHexa(extraData, ref index, 4);
                fileLength = ZensaVelDecodingTools.DecodeIntASCIIHexa(extraData, ref index, 8);
                fileFormat = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                estimatedEntries = 0;
                // Entries are estimated from the length using a per-file record size: 12 for chart
                // records, 8 for graphical charts and event logs, and 0 for any other file ID. The
                // division is done on integers before widening, so a 100-byte chart record file
                // estimates 8, not 8.33.
                switch (fileID)
                {
                    case FileID.ChartRecord:
                        Int32 chartRecordLength = 12;
                        estimatedEntries = fileLength / chartRecordLength;
                        break;
                    case FileID.ChartGraphical:
                        Int32 chartGraphicalRecordLength = 8;
                        estimatedEntries = fileLength / chartGraphicalRecordLength;
                        break;
                    case FileID.EventLog:
                        Int32 eventLogLength = 8;
                        estimatedEntries = fileLength / eventLogLength;
                        break;
                }
            }
            else
            {
                fileLength = 0;
                fileFormat = 0;
                numberOfSegments = 0;
                estimatedEntries = 0;
            }
        }

        /// <summary>
        /// Same as the 3.2.x/3.3.x decoder except that the segment count is eight characters, so a
        /// file can report more than 65535 segments.
        /// </summary>
        private static void DecodeReadFileSegment0Poll340(byte[] msg, out FileID fileID, out UInt16 segmentID, 
            out Int32 numberOfSegments, out Int32 fileLength, out byte fileFormat, out double estimatedEntries)
        {
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);
            Int32 index = 0;

            fileID = (FileID)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            segmentID = ZensaVelDecodingTools.DecodeShortASCIIHexa(extraData, ref index, 4);
            if (segmentID != 0xFFFF)
            {
                numberOfSegments = ZensaVelDecodingTools.DecodeIntASCIIHexa(extraData, ref index, 8);
                fileLength = ZensaVelDecodingTools.DecodeIntASCIIHexa(extraData, ref index, 8);
                fileFormat = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                estimatedEntries = 0;
                switch (fileID)
                {
                    case FileID.ChartRecord:
                        Int32 chartRecordLength = 12;
                        estimatedEntries = fileLength / chartRecordLength;
                        break;
                    case FileID.ChartGraphical:
                        Int32 chartGraphicalRecordLength = 8;
                        estimatedEntries = fileLength / chartGraphicalRecordLength;
                        break;
                    case FileID.EventLog:
                        Int32 eventLogLength = 8;
                        estimatedEntries = fileLength / eventLogLength;
                        break;
                }
            }
            else
            {
                fileLength = 0;
                fileFormat = 0;
                numberOfSegments = 0;
                estimatedEntries = 0;
            }
        }

        /// <summary>
        /// For 3.4.1 and Unknown, both the segment ID and the count are eight characters, and the
        /// no-file marker widens to 0xFFFFFFFF; a 16-bit 0xFFFF here is an ordinary segment number.
        /// </summary>
        private static void DecodeReadFileSegment0Poll341(byte[] msg, out FileID fileID, out UInt32 segmentID,
            out Int32 numberOfSegments, out Int32 fileLength, out byte fileFormat, out double estimatedEntries)
        {
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);
            Int32 index = 0;

            fileID = (FileID)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            segmentID = (UInt32)ZensaVelDecodingTools.DecodeLongASCIIHexa(extraData, ref index, 8, false);
            if (segmentID != 0xFFFFFFFF)
            {
                numberOfSegments = ZensaVelDecodingTools.DecodeIntASCIIHexa(extraData, ref index, 8);
                fileLength = ZensaVelDecodingTools.DecodeIntASCIIHexa(extraData, ref index, 8);
                fileFormat = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                estimatedEntries = 0;
                switch (fileID)
                {
                    case FileID.ChartRecord:
                        Int32 chartRecordLength = 12;
                        estimatedEntries = fileLength / chartRecordLength;
                        break;
                    case FileID.ChartGraphical:
                        Int32 chartGraphicalRecordLength = 8;
                        estimatedEntries = fileLength / chartGraphicalRecordLength;
                        break;
                    case FileID.EventLog:
                        Int32 eventLogLength = 8;
                        estimatedEntries = fileLength / eventLogLength;
                        break;
                }
            }
            else
            {
                fileLength = 0;
                fileFormat = 0;
                numberOfSegments = 0;
                estimatedEntries = 0;
            }
        }

        /// <summary>
        /// Decodes the response to get a segment of a file.
        /// </summary>
        /// <param name="msg">
        /// A byte array that contains the message to decode.
        /// </param>
        /// <param name="fileID">
        /// A reference to a variable where this function writes the file ID decoded.
        /// </param>
        /// <param name="segmentID">
        /// A reference to a variable where this function write the segment ID decoded.
        /// </param>
        /// <returns>
        /// The data carried by the segment.
        /// </returns>
        public static byte[] DecodeFileSegmentNResponse(byte[] msg, out FileID fileID, out UInt32 segmentID)
        {
            // Data segments keep a four-character segment ID up to 3.4.0, so 3.4.0 shares the
            // older decoder here even though it has its own segment 0 decoder. 3.4.1 and Unknown
            // use the eight-character form, and other versions throw.
            switch (ZensaVelProtocol.ZensaVelProtocolVersion)
            {
                case ZensaVelVersion.Version324:
                case ZensaVelVersion.Version325:
                case ZensaVelVersion.Version330:
                case ZensaVelVersion.Version331:
                case ZensaVelVersion.Version340:
                    {
                        UInt16 segID;
                        byte[] buffer = DecodeFileSegmentNResponse32XAnd33X(msg, out fileID, out segID);
                        segmentID = segID;
                        return buffer;
                    }
                case ZensaVelVersion.Unknown:
                case ZensaVelVersion.Version341:
                    return DecodeFileSegmentNResponse341(msg, out fileID, out segmentID);
                default:
                    throw new ZensaVelProtocolException(ZensaVelProtocol.ProtocolVersionExceptionDescription);
            }
        }

        /// <summary>
        /// After a two-character file ID and a four-character segment ID, the remaining characters
        /// are copied into the result unconverted, not paired into bytes. The buffer is sized
        /// Length - 6, which equals the loop bound once the two header reads have consumed six
        /// characters. Segment 0xFFFF returns an empty array rather than null.
        /// </summary>
        private static byte[] DecodeFileSegmentNResponse32XAnd33X(byte[] msg, out FileID fileID, out UInt16 segmentID)
        {
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);
            Int32 index = 0;

            fileID = (FileID)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            segmentID = ZensaVelDecodingTools.DecodeShortASCIIHexa(extraData, ref index, 4);
            byte[] buffer;
            if (segmentID == 0xFFFF)
            {
                buffer = new byte[0];
            }
            else
            {
                buffer = new byte[extraData.Length - 6];
                for (int i = 0; i < extraData.Length - index; i++)
                {
                    buffer[i] = extraData[index + i];
                }
            }
            return buffer;
        }

        /// <summary>
        /// Same as the four-character variant but with a ten-character header, so a 50-character
        /// payload returns 40 raw characters.
        /// </summary>
        private static byte[] DecodeFileSegmentNResponse341(byte[] msg, out FileID fileID, out UInt32 segmentID)
        {
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);
            Int32 index = 0;

            fileID = (FileID)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            segmentID = (UInt32)ZensaVelDecodingTools.DecodeLongASCIIHexa(extraData, ref index, 8, false);
            byte[] buffer;
            if (segmentID == 0xFFFFFFFF)
            {
                buffer = new byte[0];
            }
            else
            {
                buffer = new byte[extraData.Length - 10];
                for (int i = 0; i < extraData.Length - index; i++)
                {
                    buffer[i] = extraData[index + i];
                }
            }
            return buffer;
        }

        /// <summary>
        /// Decodes a graphical chart record file.
        /// </summary>
        /// <param name="file">
        /// A byte array that contains the message to decode.
        /// </param>
        /// <returns></returns>
        public static GraphicalChartRecord DecodeGraphicalChartRecordFile(byte[] file)
        {
            // Decodes a whole graphical chart file held in memory. It holds two eight-character
            // timestamps read by DecodeLEDoubleASCIIHexa (oldest first), a two-character unit
            // field that is skipped, then 16-character samples. The count given to the constructor
            // is (length - 9) / 16, so a 169-character file declares 10 samples.
            Int32 index = 0;
            Int32 total = (file.Length - 9) / 16;

            var start = new DateTime(1970, 1, 1);
            var last = new DateTime(1970, 1, 1);

            //decode the oldest entry
            double oldest = ZensaVelDecodingTools.DecodeLEDoubleASCIIHexa(file, ref index, 8);
            //decode the newest entry
            double newest = ZensaVelDecodingTools.DecodeLEDoubleASCIIHexa(file, ref index, 8);
            //decode the unit coefficients
            ZensaVelDecodingTools.DecodeByteASCIIHexa(file, ref index, 2);

            start.AddSeconds(newest);
            last.AddSeconds(oldest);

            //create an object to contain the data
            var graphicalChartRecord = new GraphicalChartRecord(oldest, newest, total);

            // One pass per 16-character sample after the 18-character header; position only bounds
            // the loop, while the reads advance index.
            for (int position = 18; position < file.Length; position += 16)
            {
                // The sample order is detector level, Fire1, Fire2, pre-alarm and aux, each
                // divided by 2.55, then a raw temperature and a four-character flow. Flow is
                // multiplied by 22.43 / 1000, so raw 1000 gives 22.43 and raw 2000 gives 44.86.
                graphicalChartRecord.DetectorLevel.Add((double)ZensaVelDecodingTools.DecodeByteASCIIHexa(file, ref index, 2) / 2.55);
                graphicalChartRecord.Fire1.Add((double)ZensaVelDecodingTools.DecodeByteASCIIHexa(file, ref index, 2) / 2.55);
                graphicalChartRecord.Fire2.Add((double)ZensaVelDecodingTools.DecodeByteASCIIHexa(file, ref index, 2) / 2.55);
                graphicalChartRecord.PreAlarm.Add((double)ZensaVelDecodingTools.DecodeByteASCIIHexa(file, ref index, 2) / 2.55);
                graphicalChartRecord.Aux.Add((double)ZensaVelDecodingTools.DecodeByteASCIIHexa(file, ref index, 2) / 2.55);
                graphicalChartRecord.Temperature.Add((double)ZensaVelDecodingTools.DecodeByteASCIIHexa(file, ref index, 2));
                graphicalChartRecord.Flow.Add((double)ZensaVelDecodingTools.DecodeLEDoubleASCIIHexa(file, ref index, 4) * 22.43 / 1000);
            }
            return graphicalChartRecord;
        }

        /// <summary>
        /// Decodes a date time chart record file.
        /// </summary>
        /// <param name="file">
        /// A byte array that contains the message to decode.
        /// </param>
        /// <returns></returns>
        public static DateTimeChartRecord DecodeDateTimeChartRecordFile(byte[] file)
        {
            // Files of 18 characters or fewer give an empty record with NumberOfSamples 0. Longer
            // files skip a 20-character header field by field (two eight-character timestamps and
            // two two-character unit fields). They then read 24-character samples: an
            // eight-character time plus the same seven values as the graphical file (8 + 6 * 2 +
            // 4).
            var dateTimeChartRecord = new DateTimeChartRecord();

            if (file.Length > 18)
            {
                Int32 index = 0;
                //decode the oldest sample
                ZensaVelDecodingTools.DecodeLEDoubleASCIIHexa(file, ref index, 8);
                //decode the newest sample
                ZensaVelDecodingTools.DecodeLEDoubleASCIIHexa(file, ref index, 8);
                //decode the flow units coefficient
                ZensaVelDecodingTools.DecodeByteASCIIHexa(file, ref index, 2);
                //decode the temperature units coefficient
                ZensaVelDecodingTools.DecodeByteASCIIHexa(file, ref index, 2);

                for (int position = 20; position < file.Length; position += 24)
                {
                    // Each time is a number of seconds added to midnight at the Unix epoch.
                    // AddSeconds returns a new value, hence the reassignment, and 3600 gives one
                    // o'clock on that day. The resulting DateTime has Unspecified kind.
                    var datetime = new DateTime(1970, 1, 1);
                    double dt = ZensaVelDecodingTools.DecodeLEDoubleASCIIHexa(file, ref index, 8);
                    datetime = datetime.AddSeconds(dt);
                    dateTimeChartRecord.Time.Add(datetime);
                    dateTimeChartRecord.DetectorLevel.Add((Double)ZensaVelDecodingTools.DecodeByteASCIIHexa(file, ref index, 2) / 2.55);
                    dateTimeChartRecord.Fire1.Add((Double)ZensaVelDecodingTools.DecodeByteASCIIHexa(file, ref index, 2) / 2.55);
                    dateTimeChartRecord.Fire2.Add((Double)ZensaVelDecodingTools.DecodeByteASCIIHexa(file, ref index, 2) / 2.55);
                    dateTimeChartRecord.PreAlarm.Add((Double)ZensaVelDecodingTools.DecodeByteASCIIHexa(file, ref index, 2) / 2.55);
                    dateTimeChartRecord.Aux.Add((Double)ZensaVelDecodingTools.DecodeByteASCIIHexa(file, ref index, 2) / 2.55);
                    dateTimeChartRecord.Temperature.Add((Double)ZensaVelDecodingTools.DecodeByteASCIIHexa(file, ref index, 2));
                    dateTimeChartRecord.Flow.Add((Double)ZensaVelDecodingTools.DecodeLEDoubleASCIIHexa(file, ref index, 4) * 22.43 / 1000);
                }
                // The newest sample is taken to be the last one in the file, and the count is
                // whatever the loop produced.
                if (dateTimeChartRecord.Time.Count > 0)
                {
                    dateTimeChartRecord.NewestSample = dateTimeChartRecord.Time[dateTimeChartRecord.Time.Count - 1];
                }
                dateTimeChartRecord.NumberOfSamples = dateTimeChartRecord.Time.Count;
            }
            else
            {
                dateTimeChartRecord.NumberOfSamples = 0;
            }
            return dateTimeChartRecord;
        }

        /// <summary>
        /// Decodes a event log file.
        /// </summary>
        /// <param name="file">
        /// A byte array that contains the message to decode.
        /// </param>
        /// <returns></returns>
        public static EventLog DecodeMultisenseEventLogFile(byte[] file, byte deviceAddress)
        {
            // The two eight-character integers at the start are read only to move the cursor. Each
            // event is 16 characters: an eight-character timestamp and four two-character fields.
            // A 176-character file gives (176 - 16) / 16 = 10 events; a partial tail is ignored.
            Int32 index = 0;
            ZensaVelDecodingTools.DecodeIntASCIIHexa(file, ref index, 8);
            ZensaVelDecodingTools.DecodeIntASCIIHexa(file, ref index, 8);
            //the formula is (length - the first two ints) / (timestamp + attributes)
            Int32 total = (file.Length - (8 + 8)) / (8 + 2 + 2 + 2 + 2);
            Int32 i = 1;
            EventLog eventLog = new EventLog();
            for (; i <= total; i++)
            {
                DateTime time = new DateTime(1970, 1, 1);
                var dt = ZensaVelDecodingTools.DecodeLEDoubleASCIIHexa(file, ref index, 8);
                time = time.AddSeconds(dt);
                // deviceAddress is not in the file; the caller's address is stamped on every
                // event.
                var eventMsg = new MultisenseEventMsg(time, deviceAddress,
                    (MultisenseEventType)ZensaVelDecodingTools.DecodeByteASCIIHexa(file, ref index, 2),
                    ZensaVelDecodingTools.DecodeByteASCIIHexa(file, ref index, 2),
                    ZensaVelDecodingTools.DecodeByteASCIIHexa(file, ref index, 2),
                    ZensaVelDecodingTools.DecodeByteASCIIHexa(file, ref index, 2));
                eventLog.AddEventMsg(eventMsg);
            }
            // StartDateTime is the last event's time; with no events it keeps the value EventLog
            // starts with.
            if (total != 0)
            {
                eventLog.StartDateTime = eventLog.EventsCollection[eventLog.EventsCollection.Count - 1].EventDateTime;
            }
            return eventLog;
        }

        /// <summary>
        /// Decodes the response for the Multisense Get Programmable Functions request.
        /// </summary>
        /// <param name="msg">
        /// A pointer to the data buffer to decode.
        /// </param>
        /// <returns>
        /// THe extra data decoded in an instance of {@link MultisenseDetectorSettings} or {@link MultisenseDisplaySettings}.
        /// </returns>
        /// <remarks>
        /// The device type tells whether the buffer received is for a Detector or a Display.
        /// </remarks>
        public static DeviceSettings DecodeMultisenseGetProgrammableFunctionsResponse(byte[] msg, ProgrammableParameters id, DeviceType type)
        {
            // Chooses a decoder from the caller's device type, not from anything in the payload.
            // Detectors and the three display types each have a full decoder, used for
            // AllParameters, and a single-group decoder, used for any other id. Every other device
            // type returns null.
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);
            DeviceSettings deviceSettings = null;
            if ((type == DeviceType.ModuLaserAdvancedDetector) || (type == DeviceType.ModuLaserStandardDetector))
            {
                if (id == ProgrammableParameters.All)
                {
                    deviceSettings = DecodeMultisenseDetectorGetProgrammableFunctionsV324Response(extraData);
                }
                else
                {
                    deviceSettings = DecodeMultisenseDetectorGetProgrammableFunctionsV324Response(extraData, id);
                }
            }
            else if ((type == DeviceType.ModuLaserCMD) || (type == DeviceType.ModuLaserMIN) || (type == DeviceType.ModuLaserSTD))
            {
                if (id == ProgrammableParameters.All)
                {
                    deviceSettings = DecodeMultisenseDisplayGetProgrammableFunctionsV324Response(extraData, type);
                }
                else
                {
                    deviceSettings = DecodeMultisenseDisplayGetProgrammableFunctionsV324Response(extraData, type, id);
                }
            }
            else
            {
                deviceSettings = null;
            }
            return deviceSettings;
        }

        private static MultisenseDetectorSettings DecodeMultisenseDetectorGetProgrammableFunctionsV322Response(byte[] extraData)
        {
            MultisenseDetectorSettings deviceSettings = new MultisenseDetectorSettings();
            Int32 index = 0;
            /**
			 * Langage.
			 */
            ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            /**
			 * Device info.
			 */
            DeviceInfoMultisense devInfo = new DeviceInfoMultisense();
            devInfo.DeviceText = ZensaVelDecodingTools.DecodeString(extraData, ref index, 16);
            devInfo.DeviceType = (DeviceType)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            devInfo.FwVersion = ZensaVelDecodingTools.DecodeMultisenseVersionXXYYZZTFormat(extraData, ref index);
            devInfo.AuxFWVersion = ZensaVelDecodingTools.DecodeMultisenseVersionXXYYZZTFormat(extraData, ref index);
            devInfo.HWVersion = ZensaVelDecodingTools.DecodeMultisenseVersionXXYYZZFormat(extraData, ref index);
            devInfo.SerialNumber = ZensaVelDecodingTools.DecodeString(extraData, ref index, 12);
            devInfo.SNProtocolVersion = ZensaVelDecodingTools.DecodeMultisenseVersionXXYYZZFormat(extraData, ref index);
            deviceSettings.DevInfo = devInfo;
            /**
			 * Latching.
			 */
            DeviceActionsMultisenseDetector devActions = new DeviceActionsMultisenseDetector();
            devActions.LatchingFaults = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
            devActions.LatchingAlarms = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
            deviceSettings.DevActions = devActions;
            /**
			 * Input output.
			 */
            DeviceInputOutput devInputOutput = new DeviceInputOutput();
            for (Int32 pos = 0; pos < 2; pos++)
            {
                Input input = new Input();
                input.IOInfluence = (InputInfluence)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
                input.ExternalAddress = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                input.IOFunction = (InputFunction)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                devInputOutput.InputsList.Add(input);
            }
            for (Int32 pos = 0; pos < 3; pos++)
            {
                Output output = new Output();
                output.IOInfluence = (Influence)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
                output.ExternalAddress = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                output.IOFunction = (OutputFunction)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                devInputOutput.OutputsList.Add(output);
            }
            deviceSettings.DevInputOutput = devInputOutput;
            index = 85;
            /**
			 * Alarm levels.
			 */
            DeviceLevelsMultisense devLevels = new DeviceLevelsMultisense();
            devLevels.Fire2Level = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            devLevels.Fire1Level = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            devLevels.PreAlarmLevel = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            devLevels.AuxLevel = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            devLevels.AlarmFactor = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
            devLevels.AlarmFactorWorking = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
            devLevels.CascadingAlarms = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
            /**
			 * Alarm delays.
			 */
            devLevels.Fire2Delay = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            devLevels.Fire1Delay = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            devLevels.PreAlarmDelay = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            devLevels.AuxDelay = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            devLevels.DelayOverride = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
            /**
			 * Classifire.
			 */
            devLevels.AutoFastLearnEnable = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
            index = 108;
            devLevels.DemoMode = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
            devLevels.ClassifireOverride = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            devLevels.LddEnable = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
            deviceSettings.DevLevels = devLevels;
            /**
			 * Day/Night levels.
			 */
            DeviceDayNightMultisense devDayNight = new DeviceDayNightMultisense();
            devDayNight.DayStart = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            devDayNight.DayStartWorking = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            devDayNight.NightStart = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            devDayNight.NightStartWorking = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            deviceSettings.DevDayNight = devDayNight;
            /**
			 * Flow.
			 */
            DeviceFlowMultisense devFlow = new DeviceFlowMultisense();

            PipeFlowRate flow = new PipeFlowRate();
            flow.FlowHighLimit = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            flow.FlowLowLimit = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            devFlow.FlowRate.Add(flow);
            devFlow.AspiratorSpeed = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            devFlow.PowerSave = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
            deviceSettings.DevFlow = devFlow;
            /**
			 * Reference.
			 */
            DeviceReference deviceReference = new DeviceReference();
            deviceReference.ReferenceEnabled = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
            deviceReference.ReferenceDetector = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            deviceReference.ReferenceLevel = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            deviceReference.ReferenceBackoff = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            deviceSettings.DevReference = deviceReference;
            /**
			 * Chart Record rate.
			 */
            DeviceMiscellaneousMultisense devMiscellaneous = new DeviceMiscellaneousMultisense();
            devMiscellaneous.ChartRecordingRate = (MultisenseChartRate)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
            return deviceSettings;
        }

        private static MultisenseDisplaySettings DecodeMultisenseDisplayGetProgrammableFunctionsV322Response(byte[] extraData, DeviceType displayType)
        {
            MultisenseDisplaySettings deviceSettings = new MultisenseDisplaySettings();
            Int32 index = 0;
            /**
			 * Language.
			 **/
            ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            /**
			 * Localization.
			 */
            DeviceLocalization devLocalization = new DeviceLocalization();
            devLocalization.Language = (Languages)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            devLocalization.Units = (Units)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
            devLocalization.DateFormat = (DateFormat)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
            devLocalization.TimeFormat = (TimeFormat)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
            devLocalization.DayLightSaving = (SavingDayLight)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
            deviceSettings.DevLocalization = devLocalization;
            /**
			 * Passwords.
			 */
            DeviceMultisensePasswords devPasswords = new DeviceMultisensePasswords();
            devPasswords.AccessCode2 = ZensaVelDecodingTools.DecodeString(extraData, ref index, 4);
            devPasswords.AccessCode3 = ZensaVelDecodingTools.DecodeString(extraData, ref index, 4);
            devPasswords.AccessCode4 = ZensaVelDecodingTools.DecodeString(extraData, ref index, 4);
            deviceSettings.DevPasswords = devPasswords;
            /**
			 * Screen propierties.
			 */
            DeviceScreenProps devScreenProps = new DeviceScreenProps();
            if (displayType != DeviceType.ModuLaserMIN)
            {
                devScreenProps.Brightness = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                devScreenProps.SoftKey = (SoftKey)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
                devScreenProps.Timeout = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                devScreenProps.PowerSave = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
                devScreenProps.Backlight = (BacklightMode)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
            }
            deviceSettings.DevScreenProps = devScreenProps;
            /**
			 * Device info.
			 */
            DeviceInfoMultisense devInfo = new DeviceInfoMultisense();
            devInfo.DeviceText = ZensaVelDecodingTools.DecodeString(extraData, ref index, 16);
            devInfo.DeviceType = (DeviceType)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            devInfo.FwVersion = ZensaVelDecodingTools.DecodeMultisenseVersionXXYYZZTFormat(extraData, ref index);
            devInfo.AuxFWVersion = ZensaVelDecodingTools.DecodeMultisenseVersionXXYYZZTFormat(extraData, ref index);
            devInfo.HWVersion = ZensaVelDecodingTools.DecodeMultisenseVersionXXYYZZFormat(extraData, ref index);
            devInfo.SerialNumber = ZensaVelDecodingTools.DecodeString(extraData, ref index, 12);
            devInfo.SNProtocolVersion = ZensaVelDecodingTools.DecodeMultisenseVersionXXYYZZFormat(extraData, ref index);
            deviceSettings.DevInfo = devInfo;
            /**
			 * Latching. 
			 */
            DeviceActionsMultisenseDisplay devActions = new DeviceActionsMultisenseDisplay();
            devActions.LatchingFaults = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
            deviceSettings.DevActions = devActions;
            /**
			 * Network devices. 
			 */
            DeviceInputOutputDisplay devInputOutput = new DeviceInputOutputDisplay();
            /**
			 * Inputs.
			 */
            for (Int32 pos = 0; pos < 2; pos++)
            {
                Input input = new Input();
                input.IOInfluence = (InputInfluence)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
                input.ExternalAddress = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                input.IOFunction = (InputFunction)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                devInputOutput.InputsList.Add(input);
            }
            /**
			 * Apics.
			 */
            for (Int32 pos = 0; pos < 3; pos++)
            {
                devInputOutput.ApicsList.Add((ApicFunction)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2));
            }
            /**
			 * Outputs.
			 */
            for (Int32 pos = 0; pos < 3; pos++)
            {
                Output output = new Output();
                output.IOInfluence = (Influence)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
                output.ExternalAddress = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                output.IOFunction = (OutputFunction)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                devInputOutput.OutputsList.Add(output);
            }
            deviceSettings.DevInputOutput = devInputOutput;
            /**
			 * Bus setup.
			 */
            DeviceBusSetupMultisenseDisplay devBusSetup = null;
            if (displayType == DeviceType.ModuLaserCMD)
            {
                devBusSetup = new DeviceBusSetupMultisenseCMD();
                ((DeviceBusSetupMultisenseCMD)devBusSetup).LoopedBus = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
                ((DeviceBusSetupMultisenseCMD)devBusSetup).PollTimeout = ZensaVelDecodingTools.DecodeShortASCIIHexa(extraData, ref index, 3);
                ((DeviceBusSetupMultisenseCMD)devBusSetup).LegacyTimeSync = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
                ((DeviceBusSetupMultisenseCMD)devBusSetup).SNPlusLoopedBus = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
            }
            else
                if ((displayType == DeviceType.ModuLaserMIN) || (displayType == DeviceType.ModuLaserSTD))
                {
                    devBusSetup = new DeviceBusSetupMultisenseDisplay();
                    devBusSetup.SNPlusLoopedBus = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
                }
            deviceSettings.DevBusSetup = devBusSetup;
            /**
			 * BMS.
			 */
            DeviceBMS devBMS = new DeviceBMS();
            devBMS.Protocol = (BMSProtocol)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
            devBMS.Channel = (BMSChannel)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
            deviceSettings.DevBMS = devBMS;
            /**
			 * TCP/IP.
			 */
            DeviceTCPIP devTCPIP = new DeviceTCPIP();
            devTCPIP.IpAddress = ZensaVelDecodingTools.DecodeIPAddressASCIIHexa(extraData, ref index);
            devTCPIP.NetMask = ZensaVelDecodingTools.DecodeIPAddressASCIIHexa(extraData, ref index);
            devTCPIP.Gateway = ZensaVelDecodingTools.DecodeIPAddressASCIIHexa(extraData, ref index);
            devTCPIP.TCPPort = ZensaVelDecodingTools.DecodeShortASCIIHexa(extraData, ref index, 4);
            devTCPIP.MACAddress = "";
            for (Int32 pos = 0; pos < 17; pos++)
            {
                devTCPIP.MACAddress += (ZensaVelDecodingTools.DecodeByte(extraData, ref index)).ToString();
            }
            deviceSettings.DevTCPIP = devTCPIP;
            /**
			 * Programmed Isolate.
			 */
            devActions.ProgrammedIsolate = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            deviceSettings.DevActions = devActions;
            /**
			 * Email Accounts.
			 */
            DeviceEmail devEmail = new DeviceEmail();
            for (Int32 img = 0; img < 4; img++)
            {
                for (Int32 pos = 0; pos < 48; pos++)
                {
                    devEmail.Account[img].DestinationAddress += (ZensaVelDecodingTools.DecodeByte(extraData, ref index)).ToString();
                }
                devEmail.Account[img].Alarm = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
                devEmail.Account[img].Fault = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
                devEmail.Account[img].Warning = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
                devEmail.Account[img].Information = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
            }
            /**
			 * Email server.
			 */
            devEmail.Server.IpServer = ZensaVelDecodingTools.DecodeIPAddressASCIIHexa(extraData, ref index);
            devEmail.Server.SourceAddress = "";
            for (Int32 pos = 0; pos < 48; pos++)
            {
                devEmail.Server.SourceAddress += (ZensaVelDecodingTools.DecodeByte(extraData, ref index)).ToString();
            }
            deviceSettings.DevEmail = devEmail;
            return deviceSettings;
        }

        private static MultisenseDetectorSettings DecodeMultisenseDetectorGetProgrammableFunctionsV324Response(byte[] extraData)
        {
            // Reads every detector group in one fixed wire order from the start of the payload.
            // Because the cursor is shared, adding, removing or resizing any read shifts all later
            // fields. The leading two-character language field is decoded and discarded only to
            // advance the cursor.
            MultisenseDetectorSettings deviceSettings = new MultisenseDetectorSettings();
            Int32 index = 0;
            /**
			 * Langage.
			 */
            ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            /**
			 * Device info.
			 */
            DeviceInfoMultisense devInfo = new DeviceInfoMultisense();
            // Device text is 64 characters read through the Unicode string decoder, while the
            // serial number below uses the plain 12-character string decoder.
            devInfo.DeviceText = ZensaVelDecodingTools.DecodeUnicodeStringASCIIHexa(extraData, ref index, 64);
            devInfo.DeviceType = (DeviceType)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            devInfo.FwVersion = ZensaVelDecodingTools.DecodeMultisenseVersionXXYYZZTFormat(extraData, ref index);
            devInfo.AuxFWVersion = ZensaVelDecodingTools.DecodeMultisenseVersionXXYYZZTFormat(extraData, ref index);
            devInfo.HWVersion = ZensaVelDecodingTools.DecodeMultisenseVersionXXYYZZFormat(extraData, ref index);
            devInfo.SerialNumber = ZensaVelDecodingTools.DecodeString(extraData, ref index, 12);
            devInfo.SNProtocolVersion = ZensaVelDecodingTools.DecodeMultisenseVersionXXYYZZFormat(extraData, ref index);
            deviceSettings.DevInfo = devInfo;

            DeviceActionsMultisenseDetector devActions = new DeviceActionsMultisenseDetector();
            // Latching faults come before latching alarms on the wire.
            devActions.LatchingFaults = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
            devActions.LatchingAlarms = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
            deviceSettings.DevActions = devActions;
            /**
			 * Input output.
			 */
            DeviceInputOutput devInputOutput = new DeviceInputOutput();
            // Two inputs, then three outputs, five characters each: a one-character influence, a
            // two-character address and a two-character function.
            for (Int32 pos = 0; pos < 2; pos++)
            {
                Input input = new Input();
                input.IOInfluence = (InputInfluence)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
                input.ExternalAddress = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                input.IOFunction = (InputFunction)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                devInputOutput.InputsList.Add(input);
            }
            for (Int32 pos = 0; pos < 3; pos++)
            {
                Output output = new Output();
                output.IOInfluence = (Influence)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
                output.ExternalAddress = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                output.IOFunction = (OutputFunction)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                devInputOutput.OutputsList.Add(output);
            }
            deviceSettings.DevInputOutput = devInputOutput;
            /**
			 * Alarm levels.
			 */
            DeviceLevelsMultisense devLevels = new DeviceLevelsMultisense();
            // Fire2 level spans two bytes, combined as high * 255 + low and then rounded to the
            // nearest hundred by adding 50 before dividing. High 1 and low 245 give 255 + 245 =
            // 500; plus 50 is 550; divided by 100 is 5.5, which the byte cast truncates to 5.
            Double level = (Double)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2) * 255;
            level = level + ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            level = level + 50;
            devLevels.Fire2Level = (Byte)(level / 100);
            devLevels.Fire1Level = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            devLevels.PreAlarmLevel = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            devLevels.AuxLevel = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            // The alarm factor and its working value are one character each.
            devLevels.AlarmFactor = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
            devLevels.AlarmFactorWorking = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
            // Cascading alarms are stored in the levels group, though they are not a level.
            devLevels.CascadingAlarms = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
            /**
			 * Alarm delays.
			 */
            devLevels.Fire2Delay = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            devLevels.Fire1Delay = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            devLevels.PreAlarmDelay = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            devLevels.AuxDelay = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            // The delays group ends with a boolean override; the classifier group that follows
            // starts with two booleans.
            devLevels.DelayOverride = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
            /**
			 * Classifire.
			 */
            devLevels.AutoFastLearnEnable = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
            devLevels.DemoMode = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
            devLevels.ClassifireOverride = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            devLevels.LddEnable = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
            deviceSettings.DevLevels = devLevels;
            /**
			 * Day/Night levels.
			 */
            DeviceDayNightMultisense devDayNight = new DeviceDayNightMultisense();
            // Configured and working values alternate: day start, working day start, night start,
            // working night start.
            devDayNight.DayStart = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            devDayNight.DayStartWorking = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            devDayNight.NightStart = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            devDayNight.NightStartWorking = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            deviceSettings.DevDayNight = devDayNight;
            /**
			 * Flow.
			 */
            DeviceFlowMultisense devFlow = new DeviceFlowMultisense();
            PipeFlowRate flow = new PipeFlowRate();
            // Only one pipe is described, by its high limit then its low limit. No flow rate value
            // is sent, so FlowRate keeps its default.
            flow.FlowHighLimit = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            flow.FlowLowLimit = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            devFlow.FlowRate.Add(flow);
            devFlow.AspiratorSpeed = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            devFlow.PowerSave = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
            deviceSettings.DevFlow = devFlow;
            /**
			 * Reference.
			 */
            DeviceReference deviceReference = new DeviceReference();
            deviceReference.ReferenceEnabled = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
            deviceReference.ReferenceDetector = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            deviceReference.ReferenceLevel = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            deviceReference.ReferenceBackoff = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            deviceSettings.DevReference = deviceReference;
            /**
			 * Chart Record rate.
			 */
            DeviceMiscellaneousMultisense devMiscellaneous = new DeviceMiscellaneousMultisense();
            // The chart recording rate is a single character and the last field read.
            devMiscellaneous.ChartRecordingRate = (MultisenseChartRate)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
            deviceSettings.DevMiscellaneous = devMiscellaneous;

            return deviceSettings;
        }

        /// <summary>
        /// Decodes the response for the Multisense Get Programmable Functions request ID.
        /// </summary>
        /// <param name="extraData">
        /// A pointer to the data buffer to decode.
        /// </param>
        /// <returns>
        /// THe extra data decoded in an instance of {@link MultisenseDetectorSettings}.
        /// </returns>
        private static MultisenseDetectorSettings DecodeMultisenseDetectorGetProgrammableFunctionsV324Response(byte[] extraData, ProgrammableParameters id)
        {
            // Decodes a reply that carries one group, selected by id. Every group starts null and
            // only the one matching id is built, so the result has at most one non-null group.
            // After the discarded language field, the group starts at position 2. Its layout
            // matches the full decoder except for alarm levels, where Fire2Level is a single
            // two-character field.
            MultisenseDetectorSettings deviceSettings = new MultisenseDetectorSettings();
            Int32 index = 0;
            /**
             * Langage.
             */
            ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);

            DeviceInfoMultisense devInfo = null;
            DeviceActionsMultisenseDetector devActions = null;
            DeviceInputOutput devInputOutput = null;
            DeviceLevelsMultisense devLevels = null;
            DeviceDayNightMultisense devDayNight = null;
            DeviceFlowMultisense devFlow = null;
            DeviceReference deviceReference = null;
            DeviceMiscellaneousMultisense devMiscellaneous = null;

            switch (id)
            {
                case ProgrammableParameters.DeviceDetails:
                    devInfo = new DeviceInfoMultisense();
                    devInfo.DeviceText = ZensaVelDecodingTools.DecodeUnicodeStringASCIIHexa(extraData, ref index, 64);
                    devInfo.DeviceType = (DeviceType)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    devInfo.FwVersion = ZensaVelDecodingTools.DecodeMultisenseVersionXXYYZZTFormat(extraData, ref index);
                    devInfo.AuxFWVersion = ZensaVelDecodingTools.DecodeMultisenseVersionXXYYZZTFormat(extraData, ref index);
                    devInfo.HWVersion = ZensaVelDecodingTools.DecodeMultisenseVersionXXYYZZFormat(extraData, ref index);
                    devInfo.SerialNumber = ZensaVelDecodingTools.DecodeString(extraData, ref index, 12);
                    devInfo.SNProtocolVersion = ZensaVelDecodingTools.DecodeMultisenseVersionXXYYZZFormat(extraData, ref index);
                    break;
                case ProgrammableParameters.LatchingStatus:
                    devActions = new DeviceActionsMultisenseDetector();
                    devActions.LatchingFaults = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
                    devActions.LatchingAlarms = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
                    break;
                // The inputs list always gets two entries: the decoded input at its own position
                // and null at the other, so the position still tells which input was sent.
                case ProgrammableParameters.Input1:
                    devInputOutput = new DeviceInputOutput();
                    Input input1 = new Input();
                    input1.IOInfluence = (InputInfluence)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
                    input1.ExternalAddress = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    input1.IOFunction = (InputFunction)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    devInputOutput.InputsList.Add(input1);
                    devInputOutput.InputsList.Add((Input)null);
                    break;
                case ProgrammableParameters.Input2:
                    devInputOutput = new DeviceInputOutput();
                    Input input2 = new Input();
                    input2.IOInfluence = (InputInfluence)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
                    input2.ExternalAddress = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    input2.IOFunction = (InputFunction)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    devInputOutput.InputsList.Add((Input)null);
                    devInputOutput.InputsList.Add(input2);
                    break;
                // Outputs follow the same rule, but only positions up to the decoded one exist:
                // Output1 gives one entry, Output2 two and Output3 three, with null before the
                // decoded output.
                case ProgrammableParameters.Output1:
                    devInputOutput = new DeviceInputOutput();
                    Output output1 = new Output();
                    output1.IOInfluence = (Influence)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
                    output1.ExternalAddress = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    output1.IOFunction = (OutputFunction)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    devInputOutput.OutputsList.Add(output1);
                    break;
                case ProgrammableParameters.Output2:
                    devInputOutput = new DeviceInputOutput();
                    Output output2 = new Output();
                    output2.IOInfluence = (Influence)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
                    output2.ExternalAddress = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    output2.IOFunction = (OutputFunction)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    devInputOutput.OutputsList.Add((Output)null);
                    devInputOutput.OutputsList.Add(output2);
                    break;
                case ProgrammableParameters.Output3:
                    devInputOutput = new DeviceInputOutput();
                    Output output3 = new Output();
                    output3.IOInfluence = (Influence)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
                    output3.ExternalAddress = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    output3.IOFunction = (OutputFunction)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    devInputOutput.OutputsList.Add((Output)null);
                    devInputOutput.OutputsList.Add((Output)null);
                    devInputOutput.OutputsList.Add(output3);
                    break;
                // Alarm levels, alarm delays and the classifier group each create a fresh
                // DeviceLevelsMultisense that holds only their own fields; the other fields keep
                // whatever the class initialises them to.
                case ProgrammableParameters.AlarmLevels:
                    devLevels = new DeviceLevelsMultisense();
                    devLevels.Fire2Level = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    devLevels.Fire1Level = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    devLevels.PreAlarmLevel = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    devLevels.AuxLevel = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    devLevels.AlarmFactor = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
                    devLevels.AlarmFactorWorking = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
                    devLevels.CascadingAlarms = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
                    break;
                case ProgrammableParameters.AlarmDelays:
                    devLevels = new DeviceLevelsMultisense();
                    devLevels.Fire2Delay = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    devLevels.Fire1Delay = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    devLevels.PreAlarmDelay = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    devLevels.AuxDelay = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    devLevels.DelayOverride = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
                    break;
                case ProgrammableParameters.Classifire:
                    devLevels = new DeviceLevelsMultisense();
                    devLevels.AutoFastLearnEnable = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
                    devLevels.DemoMode = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
                    devLevels.ClassifireOverride = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    devLevels.LddEnable = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
                    break;
                case ProgrammableParameters.DayNight:
                    devDayNight = new DeviceDayNightMultisense();
                    devDayNight.DayStart = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    devDayNight.DayStartWorking = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    devDayNight.NightStart = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    devDayNight.NightStartWorking = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    break;
                case ProgrammableParameters.Flow:
                    devFlow = new DeviceFlowMultisense();
                    PipeFlowRate flow = new PipeFlowRate();
                    flow.FlowHighLimit = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    flow.FlowLowLimit = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    devFlow.FlowRate.Add(flow);
                    devFlow.AspiratorSpeed = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    devFlow.PowerSave = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
                    break;
                case ProgrammableParameters.Referencing:
                    deviceReference = new DeviceReference();
                    deviceReference.ReferenceEnabled = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
                    deviceReference.ReferenceDetector = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    deviceReference.ReferenceLevel = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    deviceReference.ReferenceBackoff = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    break;
                case ProgrammableParameters.ChartRecordRate:
                    devMiscellaneous = new DeviceMiscellaneousMultisense();
                    devMiscellaneous.ChartRecordingRate = (MultisenseChartRate)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
                    break;
            }

            // Every group is assigned, nulls included, so a null group means it was not part of
            // this reply.
            deviceSettings.DevInfo = devInfo;
            deviceSettings.DevActions = devActions;
            deviceSettings.DevInputOutput = devInputOutput;
            deviceSettings.DevLevels = devLevels;
            deviceSettings.DevDayNight = devDayNight;
            deviceSettings.DevFlow = devFlow;
            deviceSettings.DevReference = deviceReference;
            deviceSettings.DevMiscellaneous = devMiscellaneous;

            return deviceSettings;
        }

        /// <summary>
        /// Decodes the response for the Multisense Get Programmable Functions request.
        /// </summary>
        /// <param name="extraData">
        /// A pointer to the data buffer to decode.
        /// </param>
        /// <returns>
        /// THe extra data decoded in an instance of {@link MultisenseDisplaySettings}.
        /// </returns>
        private static MultisenseDisplaySettings DecodeMultisenseDisplayGetProgrammableFunctionsV324Response(byte[] extraData, DeviceType displayType)
        {
            // Wire order: language (discarded), localization, passwords, screen properties, device
            // info, latching, inputs, APIC functions, outputs, bus setup, BMS, TCP/IP, programmed
            // isolate, email accounts, email server, matrix scan. Screen properties are absent for
            // the MIN type, and the bus setup width differs between CMD and MIN/STD. The
            // displayType argument must therefore match the device, or every later field shifts.
            MultisenseDisplaySettings deviceSettings = new MultisenseDisplaySettings();
            Int32 index = 0;
            /**
			 * Language.
			 **/
            ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            /**
			 * Localization.
			 */
            DeviceLocalization devLocalization = new DeviceLocalization();
            // Language is two characters; units, date format, time format and daylight saving are
            // one character each.
            devLocalization.Language = (Languages)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            devLocalization.Units = (Units)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
            devLocalization.DateFormat = (DateFormat)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
            devLocalization.TimeFormat = (TimeFormat)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
            devLocalization.DayLightSaving = (SavingDayLight)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
            deviceSettings.DevLocalization = devLocalization;
            /**
			 * Passwords.
			 */
            DeviceMultisensePasswords devPasswords = new DeviceMultisensePasswords();
            // Three access codes of four characters each, kept as strings.
            devPasswords.AccessCode2 = ZensaVelDecodingTools.DecodeString(extraData, ref index, 4);
            devPasswords.AccessCode3 = ZensaVelDecodingTools.DecodeString(extraData, ref index, 4);
            devPasswords.AccessCode4 = ZensaVelDecodingTools.DecodeString(extraData, ref index, 4);
            deviceSettings.DevPasswords = devPasswords;
            /**
			 * Screen propierties.
			 */
            DeviceScreenProps devScreenProps = new DeviceScreenProps();
            // MIN displays send no screen properties; an empty DeviceScreenProps is still
            // attached, so the group is never null in a full decode.
            if (displayType != DeviceType.ModuLaserMIN)
            {
                devScreenProps.Brightness = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                devScreenProps.SoftKey = (SoftKey)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
                devScreenProps.Timeout = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                devScreenProps.PowerSave = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
                devScreenProps.Backlight = (BacklightMode)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
            }
            deviceSettings.DevScreenProps = devScreenProps;
            /**
			 * Device info.
			 */
            DeviceInfoMultisense devInfo = new DeviceInfoMultisense();
            devInfo.DeviceText = ZensaVelDecodingTools.DecodeUnicodeStringASCIIHexa(extraData, ref index, 64);
            devInfo.DeviceType = (DeviceType)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            devInfo.FwVersion = ZensaVelDecodingTools.DecodeMultisenseVersionXXYYZZTFormat(extraData, ref index);
            devInfo.AuxFWVersion = ZensaVelDecodingTools.DecodeMultisenseVersionXXYYZZTFormat(extraData, ref index);
            devInfo.HWVersion = ZensaVelDecodingTools.DecodeMultisenseVersionXXYYZZFormat(extraData, ref index);
            devInfo.SerialNumber = ZensaVelDecodingTools.DecodeString(extraData, ref index, 12);
            devInfo.SNProtocolVersion = ZensaVelDecodingTools.DecodeMultisenseVersionXXYYZZFormat(extraData, ref index);
            deviceSettings.DevInfo = devInfo;
            /**
			 * Latching. 
			 */
            DeviceActionsMultisenseDisplay devActions = new DeviceActionsMultisenseDisplay();
            devActions.LatchingFaults = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
            deviceSettings.DevActions = devActions;
            /**
			 * Network devices. 
			 */
            DeviceInputOutputDisplay devInputOutput = new DeviceInputOutputDisplay();
            /**
			 * Inputs.
			 */
            for (Int32 pos = 0; pos < 2; pos++)
            {
                Input input = new Input();
                input.IOInfluence = (InputInfluence)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
                input.ExternalAddress = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                input.IOFunction = (InputFunction)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                devInputOutput.InputsList.Add(input);
            }
            /**
			 * Apics.
			 */
            for (Int32 pos = 0; pos < 3; pos++)
            {
                // Three APIC functions, two characters each, sit between the inputs and the
                // outputs.
                devInputOutput.ApicsList.Add((ApicFunction)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2));
            }
            /**
			 * Outputs.
			 */
            for (Int32 pos = 0; pos < 3; pos++)
            {
                Output output = new Output();
                output.IOInfluence = (Influence)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
                output.ExternalAddress = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                output.IOFunction = (OutputFunction)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                devInputOutput.OutputsList.Add(output);
            }
            deviceSettings.DevInputOutput = devInputOutput;
            /**
			 * Bus setup.
			 */
            DeviceBusSetupMultisenseDisplay devBusSetup = null;
            // CMD displays send five bus fields: looped bus, a three-character poll timeout,
            // legacy time sync, secondary CM and the SNPlusLoopedBus flag. MIN and STD send only
            // SNPlusLoopedBus. Any other type reads nothing and leaves bus setup null.
            if (displayType == DeviceType.ModuLaserCMD)
            {
                devBusSetup = new DeviceBusSetupMultisenseCMD();
                ((DeviceBusSetupMultisenseCMD)devBusSetup).LoopedBus = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
                ((DeviceBusSetupMultisenseCMD)devBusSetup).PollTimeout = ZensaVelDecodingTools.DecodeShortASCIIHexa(extraData, ref index, 3);
                ((DeviceBusSetupMultisenseCMD)devBusSetup).LegacyTimeSync = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
                ((DeviceBusSetupMultisenseCMD)devBusSetup).SecondaryCM = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
                ((DeviceBusSetupMultisenseCMD)devBusSetup).SNPlusLoopedBus = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
            }
            else
                if ((displayType == DeviceType.ModuLaserMIN) || (displayType == DeviceType.ModuLaserSTD))
                {
                    devBusSetup = new DeviceBusSetupMultisenseDisplay();
                    devBusSetup.SNPlusLoopedBus = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
                }
            deviceSettings.DevBusSetup = devBusSetup;
            /**
			 * BMS.
			 */
            DeviceBMS devBMS = new DeviceBMS();
            devBMS.Protocol = (BMSProtocol)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
            devBMS.Channel = (BMSChannel)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
            deviceSettings.DevBMS = devBMS;
            /**
			 * TCP/IP.
			 */
            DeviceTCPIP devTCPIP = new DeviceTCPIP();
            // Three IP addresses decoded by DecodeIPAddressASCIIHexa, then a four-character port.
            devTCPIP.IpAddress = ZensaVelDecodingTools.DecodeIPAddressASCIIHexa(extraData, ref index);
            devTCPIP.NetMask = ZensaVelDecodingTools.DecodeIPAddressASCIIHexa(extraData, ref index);
            devTCPIP.Gateway = ZensaVelDecodingTools.DecodeIPAddressASCIIHexa(extraData, ref index);
            devTCPIP.TCPPort = ZensaVelDecodingTools.DecodeShortASCIIHexa(extraData, ref index, 4);

            devTCPIP.MACAddress = "";
            // The MAC address is 17 single raw positions, read one at a time with DecodeByte and
            // turned into characters, so the field is kept as text of exactly 17 characters.
            for (Int32 pos = 0; pos < 17; pos++)
            {
                devTCPIP.MACAddress += ((Char)ZensaVelDecodingTools.DecodeByte(extraData, ref index)).ToString();
            }
            deviceSettings.DevTCPIP = devTCPIP;
            /**
			 * Programmed Isolate.
			 */
            devActions.ProgrammedIsolate = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            // The programmed isolate byte arrives after TCP/IP but is stored on the latching
            // object created earlier; DevActions is reassigned with the same instance.
            deviceSettings.DevActions = devActions;
            /**
			 * Email Accounts.
			 */
            DeviceEmail devEmail = new DeviceEmail();
            // Four accounts. Each is a 48-character destination, appended with += to whatever
            // DestinationAddress already holds, followed by alarm, fault, warning and information
            // booleans. The Account collection must hold at least four entries.
            for (Int32 img = 0; img < 4; img++)
            {
                for (Int32 pos = 0; pos < 48; pos++)
                {
                    devEmail.Account[img].DestinationAddress += ((Char)ZensaVelDecodingTools.DecodeByte(extraData, ref index)).ToString();
                }
                devEmail.Account[img].Alarm = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
                devEmail.Account[img].Fault = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
                devEmail.Account[img].Warning = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
                devEmail.Account[img].Information = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
            }
            /**
			 * Email server.
			 */
            devEmail.Server.IpServer = ZensaVelDecodingTools.DecodeIPAddressASCIIHexa(extraData, ref index);
            // The server block is an IP address followed by a 48-character source address, built
            // the same way as the MAC.
            devEmail.Server.SourceAddress = "";
            for (Int32 pos = 0; pos < 48; pos++)
            {
                devEmail.Server.SourceAddress += ((Char)ZensaVelDecodingTools.DecodeByte(extraData, ref index)).ToString();
            }
            deviceSettings.DevEmail = devEmail;
            /**
			 * Match scan.
			 */
            DeviceMatrixScan devMatrixScan = new DeviceMatrixScan();
            // Matrix scan closes the record: an enable flag, a base address, then 14 link entries
            // written into the existing LinkMatrix array.
            devMatrixScan.MatrixEnable = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
            devMatrixScan.BaseAddress = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            for (Int32 pos = 0; pos < 14; pos++)
            {
                devMatrixScan.LinkMatrix[pos] = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            }
            deviceSettings.DevMatrixScan = devMatrixScan;
            return deviceSettings;
        }

        /// <summary>
        /// Decodes the response for the Multisense Get Programmable Functions request ID.
        /// </summary>
        /// <param name="extraData">
        /// A pointer to the data buffer to decode.
        /// </param>
        /// <returns>
        /// THe extra data decoded in an instance of {@link MultisenseDisplaySettings}.
        /// </returns>
        private static MultisenseDisplaySettings DecodeMultisenseDisplayGetProgrammableFunctionsV324Response(byte[] extraData, DeviceType displayType, ProgrammableParameters id)
        {
            // Single-group display decoder, following the same rules as its detector counterpart:
            // one group is built for id and all others stay null. The bus and screen property
            // layouts still depend on displayType, exactly as in the full display decoder.
            MultisenseDisplaySettings deviceSettings = new MultisenseDisplaySettings();
            Int32 index = 0;
            /**
			 * Language.
			 **/
            ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);

            DeviceLocalization devLocalization = null;
            DeviceMultisensePasswords devPasswords = null;
            DeviceScreenProps devScreenProps = null;
            DeviceInfoMultisense devInfo = null;
            DeviceActionsMultisenseDisplay devActions = null;
            DeviceInputOutputDisplay devInputOutput = null;
            DeviceBusSetupMultisenseDisplay devBusSetup = null;
            DeviceBMS devBMS = null;
            DeviceTCPIP devTCPIP = null;
            DeviceEmail devEmail = null;
            DeviceMatrixScan devMatrixScan = null;

            switch (id)
            {
                case ProgrammableParameters.Localization:
                    devLocalization = new DeviceLocalization();
                    devLocalization.Language = (Languages)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    devLocalization.Units = (Units)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
                    devLocalization.DateFormat = (DateFormat)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
                    devLocalization.TimeFormat = (TimeFormat)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
                    devLocalization.DayLightSaving = (SavingDayLight)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
                    break;
                case ProgrammableParameters.Passwords:
                    devPasswords = new DeviceMultisensePasswords();
                    devPasswords.AccessCode2 = ZensaVelDecodingTools.DecodeString(extraData, ref index, 4);
                    devPasswords.AccessCode3 = ZensaVelDecodingTools.DecodeString(extraData, ref index, 4);
                    devPasswords.AccessCode4 = ZensaVelDecodingTools.DecodeString(extraData, ref index, 4);
                    break;
                case ProgrammableParameters.ScreenProperties:
                    devScreenProps = new DeviceScreenProps();
                    if (displayType != DeviceType.ModuLaserMIN)
                    {
                        devScreenProps.Brightness = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                        devScreenProps.SoftKey = (SoftKey)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
                        devScreenProps.Timeout = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                        devScreenProps.PowerSave = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
                        devScreenProps.Backlight = (BacklightMode)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
                    }
                    break;
                case ProgrammableParameters.DeviceDetails:
                    devInfo = new DeviceInfoMultisense();
                    devInfo.DeviceText = ZensaVelDecodingTools.DecodeUnicodeStringASCIIHexa(extraData, ref index, 64);
                    devInfo.DeviceType = (DeviceType)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    devInfo.FwVersion = ZensaVelDecodingTools.DecodeMultisenseVersionXXYYZZTFormat(extraData, ref index);
                    devInfo.AuxFWVersion = ZensaVelDecodingTools.DecodeMultisenseVersionXXYYZZTFormat(extraData, ref index);
                    devInfo.HWVersion = ZensaVelDecodingTools.DecodeMultisenseVersionXXYYZZFormat(extraData, ref index);
                    devInfo.SerialNumber = ZensaVelDecodingTools.DecodeString(extraData, ref index, 12);
                    devInfo.SNProtocolVersion = ZensaVelDecodingTools.DecodeMultisenseVersionXXYYZZFormat(extraData, ref index);
                    break;
                case ProgrammableParameters.LatchingStatus:
                    devActions = new DeviceActionsMultisenseDisplay();
                    devActions.LatchingFaults = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
                    break;
                // Unlike the detector decoder, Input1 adds no null placeholder here, so the list
                // has a single entry.
                case ProgrammableParameters.Input1:
                    devInputOutput = new DeviceInputOutputDisplay();
                    Input input1 = new Input();
                    input1.IOInfluence = (InputInfluence)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
                    input1.ExternalAddress = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    input1.IOFunction = (InputFunction)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    devInputOutput.InputsList.Add(input1);
                    break;
                case ProgrammableParameters.Input2:
                    devInputOutput = new DeviceInputOutputDisplay();
                    Input input2 = new Input();
                    input2.IOInfluence = (InputInfluence)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
                    input2.ExternalAddress = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    input2.IOFunction = (InputFunction)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    devInputOutput.InputsList.Add((Input)null);
                    devInputOutput.InputsList.Add(input2);
                    break;
                // Input3 to Input5 map to APIC functions, not to inputs. Input3 fills
                // ApicsList[0], Input4 fills [1] after one Unused filler, and Input5 fills [2]
                // after two. The fillers are ApicFunction.Unused because the list holds enum
                // values, which cannot be null.
                case ProgrammableParameters.Input3:
                    devInputOutput = new DeviceInputOutputDisplay();
                    devInputOutput.ApicsList.Add((ApicFunction)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2));
                    break;
                case ProgrammableParameters.Input4:
                    devInputOutput = new DeviceInputOutputDisplay();
                    devInputOutput.ApicsList.Add(ApicFunction.Unused);
                    devInputOutput.ApicsList.Add((ApicFunction)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2));
                    break;
                case ProgrammableParameters.Input5:
                    devInputOutput = new DeviceInputOutputDisplay();
                    devInputOutput.ApicsList.Add(ApicFunction.Unused);
                    devInputOutput.ApicsList.Add(ApicFunction.Unused);
                    devInputOutput.ApicsList.Add((ApicFunction)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2));
                    break;
                // Outputs pad with nulls before the decoded entry, as in the detector decoder.
                case ProgrammableParameters.Output1:
                    devInputOutput = new DeviceInputOutputDisplay();
                    Output output1 = new Output();
                    output1.IOInfluence = (Influence)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
                    output1.ExternalAddress = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    output1.IOFunction = (OutputFunction)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    devInputOutput.OutputsList.Add(output1);
                    break;
                case ProgrammableParameters.Output2:
                    devInputOutput = new DeviceInputOutputDisplay();
                    Output output2 = new Output();
                    output2.IOInfluence = (Influence)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
                    output2.ExternalAddress = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    output2.IOFunction = (OutputFunction)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    devInputOutput.OutputsList.Add((Output)null);
                    devInputOutput.OutputsList.Add(output2);
                    break;
                case ProgrammableParameters.Output3:
                    devInputOutput = new DeviceInputOutputDisplay();
                    Output output3 = new Output();
                    output3.IOInfluence = (Influence)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
                    output3.ExternalAddress = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    output3.IOFunction = (OutputFunction)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    devInputOutput.OutputsList.Add((Output)null);
                    devInputOutput.OutputsList.Add((Output)null);
                    devInputOutput.OutputsList.Add(output3);
                    break;
                // The bus layout depends on displayType; a type other than CMD, MIN or STD leaves
                // devBusSetup null.
                case ProgrammableParameters.Bus:
                    if (displayType == DeviceType.ModuLaserCMD)
                    {
                        devBusSetup = new DeviceBusSetupMultisenseCMD();
                        ((DeviceBusSetupMultisenseCMD)devBusSetup).LoopedBus = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
                        ((DeviceBusSetupMultisenseCMD)devBusSetup).PollTimeout = ZensaVelDecodingTools.DecodeShortASCIIHexa(extraData, ref index, 3);
                        ((DeviceBusSetupMultisenseCMD)devBusSetup).LegacyTimeSync = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
                        ((DeviceBusSetupMultisenseCMD)devBusSetup).SecondaryCM = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
                        ((DeviceBusSetupMultisenseCMD)devBusSetup).SNPlusLoopedBus = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
                    }
                    else
                        if ((displayType == DeviceType.ModuLaserMIN) || (displayType == DeviceType.ModuLaserSTD))
                        {
                            devBusSetup = new DeviceBusSetupMultisenseDisplay();
                            devBusSetup.SNPlusLoopedBus = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
                        }
                    break;
                case ProgrammableParameters.Bms:
                    devBMS = new DeviceBMS();
                    devBMS.Protocol = (BMSProtocol)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
                    devBMS.Channel = (BMSChannel)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
                    break;
                case ProgrammableParameters.TcpIp:
                    devTCPIP = new DeviceTCPIP();
                    devTCPIP.IpAddress = ZensaVelDecodingTools.DecodeIPAddressASCIIHexa(extraData, ref index);
                    devTCPIP.NetMask = ZensaVelDecodingTools.DecodeIPAddressASCIIHexa(extraData, ref index);
                    devTCPIP.Gateway = ZensaVelDecodingTools.DecodeIPAddressASCIIHexa(extraData, ref index);
                    devTCPIP.TCPPort = ZensaVelDecodingTools.DecodeShortASCIIHexa(extraData, ref index, 4);
                    devTCPIP.MACAddress = "";
                    for (Int32 pos = 0; pos < 17; pos++)
                    {
                        devTCPIP.MACAddress += ((Char)ZensaVelDecodingTools.DecodeByte(extraData, ref index)).ToString();
                    }
                    break;
                // Programmed isolate builds its own DeviceActionsMultisenseDisplay, so the
                // DevActions slot carries either the latching flag or the isolate value, whichever
                // id was asked for.
                case ProgrammableParameters.ProgrammedIsolate:
                    devActions = new DeviceActionsMultisenseDisplay();
                    devActions.ProgrammedIsolate = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    break;
                // Email account n fills only Account[n - 1]; the other three keep their defaults.
                case ProgrammableParameters.EmailAccount1:
                    devEmail = new DeviceEmail();
                    for (Int32 pos = 0; pos < 48; pos++)
                    {
                        devEmail.Account[0].DestinationAddress += ((Char)ZensaVelDecodingTools.DecodeByte(extraData, ref index)).ToString();
                    }
                    devEmail.Account[0].Alarm = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
                    devEmail.Account[0].Fault = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
                    devEmail.Account[0].Warning = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
                    devEmail.Account[0].Information = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
                    break;
                case ProgrammableParameters.EmailAccount2:
                    devEmail = new DeviceEmail();
                    for (Int32 pos = 0; pos < 48; pos++)
                    {
                        devEmail.Account[1].DestinationAddress += ((Char)ZensaVelDecodingTools.DecodeByte(extraData, ref index)).ToString();
                    }
                    devEmail.Account[1].Alarm = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
                    devEmail.Account[1].Fault = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
                    devEmail.Account[1].Warning = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
                    devEmail.Account[1].Information = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
                    break;
                case ProgrammableParameters.EmailAccount3:
                    devEmail = new DeviceEmail();
                    for (Int32 pos = 0; pos < 48; pos++)
                    {
                        devEmail.Account[2].DestinationAddress += ((Char)ZensaVelDecodingTools.DecodeByte(extraData, ref index)).ToString();
                    }
                    devEmail.Account[2].Alarm = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
                    devEmail.Account[2].Fault = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
                    devEmail.Account[2].Warning = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
                    devEmail.Account[2].Information = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
                    break;
                case ProgrammableParameters.EmailAccount4:
                    devEmail = new DeviceEmail();
                    for (Int32 pos = 0; pos < 48; pos++)
                    {
                        devEmail.Account[3].DestinationAddress += ((Char)ZensaVelDecodingTools.DecodeByte(extraData, ref index)).ToString();
                    }
                    devEmail.Account[3].Alarm = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
                    devEmail.Account[3].Fault = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
                    devEmail.Account[3].Warning = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
                    devEmail.Account[3].Information = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
                    break;
                case ProgrammableParameters.EmailServer:
                    devEmail = new DeviceEmail();
                    devEmail.Server.IpServer = ZensaVelDecodingTools.DecodeIPAddressASCIIHexa(extraData, ref index);
                    devEmail.Server.SourceAddress = "";
                    for (Int32 pos = 0; pos < 48; pos++)
                    {
                        devEmail.Server.SourceAddress += ((Char)ZensaVelDecodingTools.DecodeByte(extraData, ref index)).ToString();
                    }
                    break;
                // Same layout as in the full decoder: an enable flag, a base address and 14 link
                // entries.
                case ProgrammableParameters.MatrixScan:
                    devMatrixScan = new DeviceMatrixScan();
                    devMatrixScan.MatrixEnable = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
                    devMatrixScan.BaseAddress = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    for (Int32 pos = 0; pos < 14; pos++)
                    {
                        devMatrixScan.LinkMatrix[pos] = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    }
                    break;
            }

            // Every group is assigned, nulls included, so the caller can tell which single group
            // this reply carried.
            deviceSettings.DevLocalization = devLocalization;
            deviceSettings.DevPasswords = devPasswords;
            deviceSettings.DevScreenProps = devScreenProps;
            deviceSettings.DevInfo = devInfo;
            deviceSettings.DevActions = devActions;
            deviceSettings.DevInputOutput = devInputOutput;
            deviceSettings.DevBusSetup = devBusSetup;
            deviceSettings.DevBMS = devBMS;
            deviceSettings.DevTCPIP = devTCPIP;
            deviceSettings.DevActions = devActions;
            deviceSettings.DevEmail = devEmail;
            deviceSettings.DevMatrixScan = devMatrixScan;
            return deviceSettings;
        }

        /// <summary>
        /// Decodes the response for the request of confirmation of put operation.
        /// </summary>
        /// <param name="msg">
        /// A byte array that contains the message to decode.
        /// </param>
        /// <returns></returns>
        public static Boolean DecodePutOperationResultResponse(byte[] msg, out ProgrammableParameters id, ref PutErrorCode error)
        {
            // A two-character parameter ID, then a one-character result. A result of 1 means
            // success and sets error to None; any other value is followed by a two-character
            // PutErrorCode. id is always set, even on failure.
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);
            Int32 index = 0;
            id = (ProgrammableParameters)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            if (ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1) == 1)
            {
                error = PutErrorCode.None;
                return true;
            }
            else
            {
                error = (PutErrorCode)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                return false;
            }
        }

        /// <summary>
        /// Decodes the response for the request of confirmation of execute operation.
        /// </summary>
        /// <param name="msg">
        /// A byte array that contains the message to decode.
        /// </param>
        /// <returns></returns>
        public static Boolean DecodeExecutOperationResultResponse(byte[] msg)
        {
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);
            Int32 index = 0;
            // True only when the single result character decodes to 1; 0 and every other value
            // give false.
            return (ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1) == 1);
        }

        /// <summary>
        /// This method decodes the Status or Readings Response.
        /// </summary>
        /// <param name="msg">
        /// This contains the buffer of the message to decode.
        /// </param>
        /// <returns>
        /// Message decoded.
        /// </returns>
        public static DeviceStatus DecodeStatusResponse(byte[] msg)
        {
            // Versions 3.2.4 and 3.2.5 send two-character status flags; 3.3.0 onward and Unknown
            // send eight characters. The rest of the layout is the same, and any other version
            // throws.
            switch (ZensaVelProtocol.ZensaVelProtocolVersion)
            {
                case ZensaVelVersion.Version324:
                case ZensaVelVersion.Version325:
                    return DecodeStatusResponseV324(msg);

                case ZensaVelVersion.Unknown:
                case ZensaVelVersion.Version330:
                case ZensaVelVersion.Version331:
                case ZensaVelVersion.Version340:
                case ZensaVelVersion.Version341:
                    return DecodeStatusResponseV330(msg);
                default:
                    throw new ZensaVelProtocolException(ZensaVelProtocol.ProtocolVersionExceptionDescription);
            }
        }

        /// <summary>
        /// Fields are read in wire order with these conversions: levels are divided by 2.55 (raw 51
        /// gives 20); flows are multiplied by 22.43 / 1000 (raw 2000 gives 44.86); temperature is
        /// divided by 100 (raw 2345 gives 23.45); drift is reduced by 0x10 (raw 0x10 gives 0, raw
        /// 0x0C gives -4). Bargraph, fast learn time, filter status, blower speeds and calibration
        /// time stay raw.
        /// </summary>
        static DeviceStatus DecodeStatusResponseV324(byte[] msg)
        {
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);
            DeviceStatus status = new DeviceStatus();

            int index = 0;

            byte data = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            // Only eight flag bits exist in this version, so any StatusFlagsCode member above bit
            // 7 is always clear.
            status.StatusFlags = (StatusFlagsCode)data;
            status.LearningPeriod = (StatusLearning)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
            status.DetectorLevel = (double)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2) / 2.55;
            status.Bargraph = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            status.Fire1Level = (double)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2) / 2.55;
            status.Fire2Level = (double)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2) / 2.55;
            status.AuxLevel = (double)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2) / 2.55;
            status.PreAlarmLevel = (double)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2) / 2.55;
            status.FastLearnTime = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            // Day/night is true only when the character decodes to 1.
            status.DayNight = (ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1) == 1);
            status.FilterStatus = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            status.Flow = ZensaVelDecodingTools.DecodeShortASCIIHexa(extraData, ref index, 4) * 22.43 / 1000.0;
            status.Temperature = (double)ZensaVelDecodingTools.DecodeShortASCIIHexa(extraData, ref index, 4) / 100.0;
            status.Drift = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2) - 0x10;
            status.BlowerSpeed = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            status.FlowLowLimit = ZensaVelDecodingTools.DecodeShortASCIIHexa(extraData, ref index, 4) * 22.43 / 1000.0;
            status.FlowHighLimit = ZensaVelDecodingTools.DecodeShortASCIIHexa(extraData, ref index, 4) * 22.43 / 1000.0;
            status.FlowLowLimitLT = ZensaVelDecodingTools.DecodeShortASCIIHexa(extraData, ref index, 4) * 22.43 / 1000.0;
            status.FlowHighLimitLT = ZensaVelDecodingTools.DecodeShortASCIIHexa(extraData, ref index, 4) * 22.43 / 1000.0;
            status.FlowLowRange = ZensaVelDecodingTools.DecodeShortASCIIHexa(extraData, ref index, 4) * 22.43 / 1000.0;
            status.FlowHighRange = ZensaVelDecodingTools.DecodeShortASCIIHexa(extraData, ref index, 4) * 22.43 / 1000.0;
            status.BlowerSpeedRPM = ZensaVelDecodingTools.DecodeShortASCIIHexa(extraData, ref index, 4);
            status.PipeCalibrationTime = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            // Marks the object as filled from a reply.
            status.StatusReceived = true;

            return status;
        }

        /// <summary>
        /// Identical to the 3.2.4 decoder apart from the first field, which is eight characters
        /// decoded to Int32, so flags above bit 7 survive. A change to any later field must be made
        /// in both methods.
        /// </summary>
        static DeviceStatus DecodeStatusResponseV330(byte[] msg)
        {
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);
            DeviceStatus status = new DeviceStatus();

            int index = 0;

            int data = ZensaVelDecodingTools.DecodeIntASCIIHexa(extraData, ref index, 8);
            
            status.StatusFlags = (StatusFlagsCode)data;
            status.LearningPeriod = (StatusLearning)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
            status.DetectorLevel = (double)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2) / 2.55;
            status.Bargraph = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            status.Fire1Level = (double)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2) / 2.55;
            status.Fire2Level = (double)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2) / 2.55;
            status.AuxLevel = (double)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2) / 2.55;
            status.PreAlarmLevel = (double)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2) / 2.55;
            status.FastLearnTime = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            status.DayNight = (ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1) == 1);
            status.FilterStatus = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            status.Flow = ZensaVelDecodingTools.DecodeShortASCIIHexa(extraData, ref index, 4) * 22.43 / 1000.0;
            status.Temperature = (double)ZensaVelDecodingTools.DecodeShortASCIIHexa(extraData, ref index, 4) / 100.0;
            status.Drift = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2) - 0x10;
            status.BlowerSpeed = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            status.FlowLowLimit = ZensaVelDecodingTools.DecodeShortASCIIHexa(extraData, ref index, 4) * 22.43 / 1000.0;
            status.FlowHighLimit = ZensaVelDecodingTools.DecodeShortASCIIHexa(extraData, ref index, 4) * 22.43 / 1000.0;
            status.FlowLowLimitLT = ZensaVelDecodingTools.DecodeShortASCIIHexa(extraData, ref index, 4) * 22.43 / 1000.0;
            status.FlowHighLimitLT = ZensaVelDecodingTools.DecodeShortASCIIHexa(extraData, ref index, 4) * 22.43 / 1000.0;
            status.FlowLowRange = ZensaVelDecodingTools.DecodeShortASCIIHexa(extraData, ref index, 4) * 22.43 / 1000.0;
            status.FlowHighRange = ZensaVelDecodingTools.DecodeShortASCIIHexa(extraData, ref index, 4) * 22.43 / 1000.0;
            status.BlowerSpeedRPM = ZensaVelDecodingTools.DecodeShortASCIIHexa(extraData, ref index, 4);
            status.PipeCalibrationTime = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            status.StatusReceived = true;

            return status;
        }

        /// <summary>
        /// This method decodes the response for the request to enter or exit a configuration session.
        /// </summary>
        /// <param name="msg">
        /// A pointer to the data buffer to decode.
        /// </param>
        /// <returns>
        /// True if accepted else false.
        /// </returns>
        public static Boolean DecodeConfigurationSessionResponse(byte[] msg)
        {
            // A zero result character means the request was refused; any non-zero value counts as
            // accepted.
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);
            int index = 0;
            if (ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1) == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// That method decodes the response for the request of time.
        /// </summary>
        /// <param name="msg">
        /// This contains the buffer of the message to decode.
        /// </param>
        /// <returns>
        /// Message decoded.
        /// </returns>
        public static DeviceTime DecodeGetDateTimeResponse(byte[] msg)
        {
            // Fields in wire order: a two-character day, a one-character month, a three-character
            // year, then two characters each for hours, minutes and seconds, 12 characters in all.
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);
            DeviceTime time = new DeviceTime();
            int index = 0;
            time.Day = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            time.Month = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
            time.Year = ZensaVelDecodingTools.DecodeShortASCIIHexa(extraData, ref index, 3);
            time.Hours = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            time.Minutes = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            time.Seconds = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            return time;
        }

        /// <summary>
        /// This method decodes the response for the Read Network Maps request.
        /// </summary>
        /// <param name="msg">
        /// A pointer to the data buffer to decode.
        /// </param>
        /// <returns>
        /// THe extra data decoded in an instance of {@link DeviceBusSetupMultisenseDisplay}.
        /// </returns>
        public static DeviceBusSetupMultisenseDisplay DecodeReadNetworkMapsResponse(byte[] msg, ref Boolean scanFinished)
        {
            // A one-character scan status comes first. In progress carries no maps: both arrays
            // stay all zero and scanFinished becomes false. Finished and no-scan both carry 16 bus
            // bytes, then 16 cluster bytes. Only finished sets scanFinished to true; no-scan or an
            // unlisted status leaves the caller's value unchanged.
            DeviceBusSetupMultisenseDisplay devBusSetup = new DeviceBusSetupMultisenseDisplay();
            int index = 0;
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);

            BusScanStatus scanStatus = (BusScanStatus)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
            Byte[] busDevices = new Byte[16];
            Byte[] clusterDevices = new Byte[16];

            switch (scanStatus)
            {
                case BusScanStatus.BusScanInProgress:
                    scanFinished = false;
                    break;
                case BusScanStatus.BusScanFinished:
                    scanFinished = true;
                    for (int dev = 0; dev < 16; dev++)
                    {
                        busDevices[dev] = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    }
                    for (int dev = 0; dev < 16; dev++)
                    {
                        clusterDevices[dev] = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    }
                    break;
                case BusScanStatus.NoBusScan:
                default:
                    for (int dev = 0; dev < 16; dev++)
                    {
                        busDevices[dev] = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    }
                    for (int dev = 0; dev < 16; dev++)
                    {
                        clusterDevices[dev] = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    }
                    break;
            }
            devBusSetup.BusDevices = busDevices;
            devBusSetup.ClusterDevices = clusterDevices;

            return devBusSetup;
        }

        /// <summary>
        /// Segment 1 of an event log carries the file header plus the first events. 3.4.0 and older
        /// use the four-character segment ID, 3.4.1 and Unknown use the eight-character one, and
        /// other versions throw.
        /// </summary>
        public static EventLog DecodeELogFileSegment1Response(byte[] msg, out FileID fileID, out UInt32 segmentID, out byte[] rest, Byte deviceAddress)
        {
            switch (ZensaVelProtocol.ZensaVelProtocolVersion)
            {
                case ZensaVelVersion.Version324:
                case ZensaVelVersion.Version325:
                case ZensaVelVersion.Version330:
                case ZensaVelVersion.Version331:
                case ZensaVelVersion.Version340:
                    {
                        UInt16 segID;
                        EventLog value = DecodeELogFileSegment1Response32XAnd33X(msg, out fileID, out segID, out rest, deviceAddress);
                        segmentID = segID;
                        return value;
                    }
                case ZensaVelVersion.Unknown:
                case ZensaVelVersion.Version341:
                    return DecodeELogFileSegment1Response341(msg, out fileID, out segmentID, out rest, deviceAddress);
                default:
                    throw new ZensaVelProtocolException(ZensaVelProtocol.ProtocolVersionExceptionDescription);
            }
        }

        /// <summary>
        /// Returns null in two cases: a file ID other than the event log (segmentID 0, rest null),
        /// and the 0xFFFF end marker (rest null). Otherwise the characters after the six-character
        /// header are copied unconverted into segment1 and decoded as the first file part, which
        /// also produces rest.
        /// </summary>
        private static EventLog DecodeELogFileSegment1Response32XAnd33X(byte[] msg, out FileID fileID, out UInt16 segmentID, out byte[] rest, Byte deviceAddress)
        {
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);
            Int32 index = 0;
            fileID = (FileID)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            if (fileID != FileID.EventLog)
            {
                rest = null;
                segmentID = 0;
                return null;
            }
            segmentID = ZensaVelDecodingTools.DecodeShortASCIIHexa(extraData, ref index, 4);
            if (segmentID == 0xFFFF)
            {
                rest = null;
                return null;
            }
            else
            {
                // The size is written as field widths, 1 + 1 for the file ID and 2 + 2 for the
                // segment ID, so it equals the loop bound after the header reads.
                byte[] segment1 = new byte[extraData.Length - (1 + 1 + 2 + 2)];
                for (Int32 i = 0; i < (extraData.Length - index); i++)
                {
                    segment1[i] = extraData[index + i];
                }
                return DecodeMultisenseEventLogFirstFilePart(segment1, out rest, deviceAddress);
            }
        }

        /// <summary>
        /// Same as the four-character variant, with an eight-character segment ID, a 0xFFFFFFFF end
        /// marker and a ten-character header.
        /// </summary>
        public static EventLog DecodeELogFileSegment1Response341(byte[] msg, out FileID fileID, out UInt32 segmentID, out byte[] rest, Byte deviceAddress)
        {
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);
            Int32 index = 0;
            fileID = (FileID)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            if (fileID != FileID.EventLog)
            {
                rest = null;
                segmentID = 0;
                return null;
            }
            segmentID = (UInt32)ZensaVelDecodingTools.DecodeLongASCIIHexa(extraData, ref index, 8, false);
            if (segmentID == 0xFFFFFFFF)
            {
                rest = null;
                return null;
            }
            else
            {
                byte[] segment1 = new byte[extraData.Length - (1 + 1 + 4 + 4)];
                for (Int32 i = 0; i < (extraData.Length - index); i++)
                {
                    segment1[i] = extraData[index + i];
                }
                return DecodeMultisenseEventLogFirstFilePart(segment1, out rest, deviceAddress);
            }
        }

        /// <summary>
        /// Skips two eight-character integers, decodes as many whole 16-character events as fit,
        /// and returns the unused tail in rest for the next segment. A 60-character segment gives
        /// (60 - 16) / 16 = 2 events using 16 + 32 = 48 characters, leaving 12 in rest.
        /// </summary>
        private static EventLog DecodeMultisenseEventLogFirstFilePart(byte[] segment1, out byte[] rest, Byte deviceAddress)
        {
            Int32 index = 0;
            ZensaVelDecodingTools.DecodeIntASCIIHexa(segment1, ref index, 8);
            ZensaVelDecodingTools.DecodeIntASCIIHexa(segment1, ref index, 8);
            //the formula is (segment1.length - the first two ints) / ( (8)(timestamp) + (2 + 2 + 2 + 2)(attributes) )
            Int32 total = (segment1.Length - (8 + 8)) / (8 + 2 + 2 + 2 + 2);
            int i = 1;
            EventLog eventLog = new EventLog();
            for (; i <= total; i++)
            {
                DateTime time = new DateTime(1970, 1, 1);
                var dt = ZensaVelDecodingTools.DecodeLEDoubleASCIIHexa(segment1, ref index, 8);
                time = time.AddSeconds(dt);
                var eventMsg = new MultisenseEventMsg(time, deviceAddress,
                    (MultisenseEventType)ZensaVelDecodingTools.DecodeByteASCIIHexa(segment1, ref index, 2),
                    ZensaVelDecodingTools.DecodeByteASCIIHexa(segment1, ref index, 2),
                    ZensaVelDecodingTools.DecodeByteASCIIHexa(segment1, ref index, 2),
                    ZensaVelDecodingTools.DecodeByteASCIIHexa(segment1, ref index, 2));
                eventLog.AddEventMsg(eventMsg);
            }
            // rest is sized from where the cursor stopped, so it holds exactly the unread tail,
            // and it is an empty array when the events fill the segment.
            rest = new byte[segment1.Length - index];

            Array.Copy(segment1, index, rest, 0, rest.Length);
            if (total != 0)
            {
                // StartDateTime is the last event's time in this first segment; later segments
                // return bare lists and do not update it.
                eventLog.StartDateTime = eventLog.EventsCollection[eventLog.EventsCollection.Count - 1].EventDateTime;
            }
            return eventLog;
        }

        /// <summary>
        /// rest carries the previous segment's leftover in and the new leftover out. Every
        /// early-return path in the version decoders sets it to null, and passing null into a data
        /// segment throws NullReferenceException when rest.Length is read.
        /// </summary>
        public static List<EventMsg> DecodeELogFileSegmentNResponse(byte[] msg, out FileID fileID, out UInt32 segmentID, ref byte[] rest, Byte deviceAddress)
        {

            switch (ZensaVelProtocol.ZensaVelProtocolVersion)
            {
                case ZensaVelVersion.Version324:
                case ZensaVelVersion.Version325:
                case ZensaVelVersion.Version330:
                case ZensaVelVersion.Version331:
                case ZensaVelVersion.Version340:
                    {
                        UInt16 segID;
                        List<EventMsg> value = DecodeELogFileSegmentNResponse32XAnd33X(msg, out fileID, out segID, ref rest, deviceAddress);
                        segmentID = segID;
                        return value;
                    }
                case ZensaVelVersion.Unknown:
                case ZensaVelVersion.Version341:
                    return DecodeELogFileSegmentNResponse341(msg, out fileID, out segmentID, ref rest, deviceAddress);
                default:
                    throw new ZensaVelProtocolException(ZensaVelProtocol.ProtocolVersionExceptionDescription);
            }
        }

        /// <summary>
        /// Same checks as the segment 1 decoder: a wrong file ID or the 0xFFFF marker returns null.
        /// Anything else copies the tail after the six-character header and decodes it together
        /// with rest.
        /// </summary>
        private static List<EventMsg> DecodeELogFileSegmentNResponse32XAnd33X(byte[] msg, out FileID fileID, out UInt16 segmentID, ref byte[] rest, Byte deviceAddress)
        {
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);
            Int32 index = 0;
            fileID = (FileID)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            if (fileID != FileID.EventLog)
            {
                rest = null;
                segmentID = 0;
                return null;
            }
            segmentID = ZensaVelDecodingTools.DecodeShortASCIIHexa(extraData, ref index, 4);
            if (segmentID == 0xFFFF)
            {
                rest = null;
                return null;
            }
            else
            {
                byte[] segment1 = new byte[extraData.Length - (1 + 1 + 2 + 2)];
                for (Int32 i = 0; i < (extraData.Length - index); i++)
                {
                    segment1[i] = extraData[index + i];
                }
                return DecodeMultisenseEventLogNFilePart(segment1, ref rest, deviceAddress);
            }
        }

        /// <summary>
        /// Ten-character header and 0xFFFFFFFF marker; otherwise identical to the four-character
        /// variant.
        /// </summary>
        private static List<EventMsg> DecodeELogFileSegmentNResponse341(byte[] msg, out FileID fileID, out UInt32 segmentID, ref byte[] rest, Byte deviceAddress)
        {
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);
            Int32 index = 0;
            fileID = (FileID)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            if (fileID != FileID.EventLog)
            {
                rest = null;
                segmentID = 0;
                return null;
            }
            segmentID = (UInt32)ZensaVelDecodingTools.DecodeLongASCIIHexa(extraData, ref index, 8, false);
            if (segmentID == 0xFFFFFFFF)
            {
                rest = null;
                return null;
            }
            else
            {
                byte[] segment1 = new byte[extraData.Length - (1 + 1 + 4 + 4)];
                for (Int32 i = 0; i < (extraData.Length - index); i++)
                {
                    segment1[i] = extraData[index + i];
                }
                return DecodeMultisenseEventLogNFilePart(segment1, ref rest, deviceAddress);
            }
        }

        /// <summary>
        /// Prepends the previous leftover, so an event split across two segments decodes whole. No
        /// header is skipped here, unlike in the first part. A 12-character rest plus a
        /// 40-character segment gives 52 characters: 3 events use 48 and 4 go back into rest. rest
        /// must be non-null on entry, since its Length is read first.
        /// </summary>
        private static List<EventMsg> DecodeMultisenseEventLogNFilePart(byte[] file, ref byte[] rest, Byte deviceAddress)
        {
            Int32 index = 0;
            //integrate the rest that was left over and concat the new file to decode
            byte[] segment = new byte[file.Length + rest.Length];
            Array.Copy(rest, 0, segment, 0, rest.Length);
            Array.Copy(file, 0, segment, rest.Length, file.Length);
            Int32 total = segment.Length / (8 + 2 + 2 + 2 + 2);
            List<EventMsg> eventLog = new List<EventMsg>();
            for (int i = 1; i <= total; i++)
            {
                DateTime time = new DateTime(1970, 1, 1);
                var dt = ZensaVelDecodingTools.DecodeLEDoubleASCIIHexa(segment, ref index, 8);
                time = time.AddSeconds(dt);
                var eventMsg = new MultisenseEventMsg(time, deviceAddress,
                    (MultisenseEventType)ZensaVelDecodingTools.DecodeByteASCIIHexa(segment, ref index, 2),
                    ZensaVelDecodingTools.DecodeByteASCIIHexa(segment, ref index, 2),
                    ZensaVelDecodingTools.DecodeByteASCIIHexa(segment, ref index, 2),
                    ZensaVelDecodingTools.DecodeByteASCIIHexa(segment, ref index, 2));
                eventLog.Add(eventMsg);
            }
            rest = new byte[segment.Length - index];
            Array.Copy(segment, index, rest, 0, rest.Length);
            return eventLog;
        }

        /// <summary>
        /// totalFileLength, taken from the segment 0 reply, is passed through to size the graphical
        /// record. The version dispatch follows the same split as the other segment 1 decoders.
        /// </summary>
        public static MultisenseChartRecord DecodeGraphicalChartRecordFileSegment1Response(byte[] msg, Int32 totalFileLength, out FileID fileID, out UInt32 segmentID, out byte[] rest, out double totalNumSamples)
        {
            switch (ZensaVelProtocol.ZensaVelProtocolVersion)
            {
                case ZensaVelVersion.Version324:
                case ZensaVelVersion.Version325:
                case ZensaVelVersion.Version330:
                case ZensaVelVersion.Version331:
                case ZensaVelVersion.Version340:
                    {
                        UInt16 segID;
                        MultisenseChartRecord value = DecodeGraphicalChartRecordFileSegment1Response32XAnd33X(msg, totalFileLength, out fileID,
                            out segID, out rest, out totalNumSamples);
                        segmentID = segID;
                        return value;
                    }
                case ZensaVelVersion.Unknown:
                case ZensaVelVersion.Version341:
                    return DecodeGraphicalChartRecordFileSegment1Response341(msg, totalFileLength, out fileID,
                            out segmentID, out rest, out totalNumSamples);
                default:
                    throw new ZensaVelProtocolException(ZensaVelProtocol.ProtocolVersionExceptionDescription);
            }
        }

        /// <summary>
        /// Only ChartGraphical files are accepted; a different ID or the 0xFFFF marker returns
        /// null, with rest null and totalNumSamples 0.
        /// </summary>
        public static MultisenseChartRecord DecodeGraphicalChartRecordFileSegment1Response32XAnd33X(byte[] msg, Int32 totalFileLength, out FileID fileID, out UInt16 segmentID, out byte[] rest, out double totalNumSamples)
        {
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);
            Int32 index = 0;
            fileID = (FileID)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            if (fileID != FileID.ChartGraphical)
            {
                rest = null;
                segmentID = 0;
                totalNumSamples = 0;
                return null;
            }
            segmentID = ZensaVelDecodingTools.DecodeShortASCIIHexa(extraData, ref index, 4);
            if (segmentID == 0xFFFF)
            {
                rest = null;
                totalNumSamples = 0;
                return null;
            }
            else
            {
                byte[] segment1 = new byte[extraData.Length - (1 + 1 + 2 + 2)];
                for (Int32 i = 0; i < (extraData.Length - index); i++)
                {
                    segment1[i] = extraData[index + i];
                }
                return DecodeMultisenseGraphicalChartFirstFilePart(segment1, totalFileLength, out rest, out totalNumSamples);
            }
        }

        /// <summary>
        /// Ten-character header variant with the 0xFFFFFFFF marker.
        /// </summary>
        private static MultisenseChartRecord DecodeGraphicalChartRecordFileSegment1Response341(byte[] msg, Int32 totalFileLength, out FileID fileID, out UInt32 segmentID, out byte[] rest, out double totalNumSamples)
        {
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);
            Int32 index = 0;
            fileID = (FileID)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            if (fileID != FileID.ChartGraphical)
            {
                rest = null;
                segmentID = 0;
                totalNumSamples = 0;
                return null;
            }
            segmentID = (UInt32)ZensaVelDecodingTools.DecodeLongASCIIHexa(extraData, ref index, 8, false);
            if (segmentID == 0xFFFFFFFF)
            {
                rest = null;
                totalNumSamples = 0;
                return null;
            }
            else
            {
                byte[] segment1 = new byte[extraData.Length - (1 + 1 + 4 + 4)];
                for (Int32 i = 0; i < (extraData.Length - index); i++)
                {
                    segment1[i] = extraData[index + i];
                }
                return DecodeMultisenseGraphicalChartFirstFilePart(segment1, totalFileLength, out rest, out totalNumSamples);
            }
        }

        /// <summary>
        /// totalNumSamples is (totalFileLength - 9) / 8 in integer arithmetic, widened afterwards,
        /// so a 169-byte file gives 20. This segment's samples follow an 18-character header at 16
        /// characters each, and the tail after the last whole sample goes into rest.
        /// </summary>
        private static MultisenseChartRecord DecodeMultisenseGraphicalChartFirstFilePart(byte[] segment1, Int32 totalFileLength, out byte[] rest, out double totalNumSamples)
        {
            Int32 index = 0;
            //the formula is ( totalFileLength - 9 ) / 8
            totalNumSamples = (totalFileLength - 9) / 8;
            var start = new DateTime(1970, 1, 1);
            var last = new DateTime(1970, 1, 1);
            double oldest = ZensaVelDecodingTools.DecodeLEDoubleASCIIHexa(segment1, ref index, 8);
            double newest = ZensaVelDecodingTools.DecodeLEDoubleASCIIHexa(segment1, ref index, 8);
            ZensaVelDecodingTools.DecodeByteASCIIHexa(segment1, ref index, 2);
            start.AddSeconds(newest);
            last.AddSeconds(oldest);
            //create an object to contain the data
            var graphicalChartRecord = new GraphicalChartRecord(oldest, newest, (int)totalNumSamples);
            // A 100-character segment holds (100 - 18) / 16 = 5 samples; the cursor ends at 18 +
            // 80 = 98, leaving 2 characters in rest.
            Int32 total = (segment1.Length - 18) / (2 + 2 + 2 + 2 + 2 + 2 + 4);
            Int32 i = 1;
            for (; i <= total; i++)
            {
                graphicalChartRecord.DetectorLevel.Add((double)ZensaVelDecodingTools.DecodeByteASCIIHexa(segment1, ref index, 2) / 2.55);
                graphicalChartRecord.Fire1.Add((double)ZensaVelDecodingTools.DecodeByteASCIIHexa(segment1, ref index, 2) / 2.55);
                graphicalChartRecord.Fire2.Add((double)ZensaVelDecodingTools.DecodeByteASCIIHexa(segment1, ref index, 2) / 2.55);
                graphicalChartRecord.PreAlarm.Add((double)ZensaVelDecodingTools.DecodeByteASCIIHexa(segment1, ref index, 2) / 2.55);
                graphicalChartRecord.Aux.Add((double)ZensaVelDecodingTools.DecodeByteASCIIHexa(segment1, ref index, 2) / 2.55);
                graphicalChartRecord.Temperature.Add((double)ZensaVelDecodingTools.DecodeByteASCIIHexa(segment1, ref index, 2));
                graphicalChartRecord.Flow.Add((double)ZensaVelDecodingTools.DecodeLEDoubleASCIIHexa(segment1, ref index, 4) * 22.43 / 1000);
            }
            rest = new byte[segment1.Length - index];
            Array.Copy(segment1, index, rest, 0, rest.Length);
            return graphicalChartRecord;
        }

        /// <summary>
        /// Segment 1 of a date-time chart record, with the same version split as the other segment
        /// 1 decoders.
        /// </summary>
        public static MultisenseChartRecord DecodeDateTimeChartRecordFileSegment1Response(byte[] msg, out FileID fileID, out UInt32 segmentID, out byte[] rest, out double estimatedNumSamples)
        {
            switch (ZensaVelProtocol.ZensaVelProtocolVersion)
            {
                case ZensaVelVersion.Version324:
                case ZensaVelVersion.Version325:
                case ZensaVelVersion.Version330:
                case ZensaVelVersion.Version331:
                case ZensaVelVersion.Version340:
                    {
                        UInt16 segID;
                        MultisenseChartRecord value = DecodeDateTimeChartRecordFileSegment1Response32XAnd33X(msg,
                            out fileID, out segID, out rest, out estimatedNumSamples);
                        segmentID = segID;
                        return value;
                    }
                case ZensaVelVersion.Unknown:
                case ZensaVelVersion.Version341:
                    return DecodeDateTimeChartRecordFileSegment1Response341(msg, out fileID, out segmentID, out rest,
                        out estimatedNumSamples);
                default:
                    throw new ZensaVelProtocolException(ZensaVelProtocol.ProtocolVersionExceptionDescription);
            }

        }

        /// <summary>
        /// Accepts only ChartRecord files; a wrong ID or the 0xFFFF marker returns null, with rest
        /// null and the estimate 0.
        /// </summary>
        private static MultisenseChartRecord DecodeDateTimeChartRecordFileSegment1Response32XAnd33X(byte[] msg, out FileID fileID, out UInt16 segmentID, out byte[] rest, out double estimatedNumSamples)
        {
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);
            Int32 index = 0;
            fileID = (FileID)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            if (fileID != FileID.ChartRecord)
            {
                rest = null;
                segmentID = 0;
                estimatedNumSamples = 0;
                return null;
            }
            segmentID = ZensaVelDecodingTools.DecodeShortASCIIHexa(extraData, ref index, 4);
            if (segmentID == 0xFFFF)
            {
                rest = null;
                estimatedNumSamples = 0;
                return null;
            }
            else
            {
                byte[] segment1 = new byte[extraData.Length - (1 + 1 + 2 + 2)];
                for (Int32 i = 0; i < (extraData.Length - index); i++)
                {
                    segment1[i] = extraData[index + i];
                }
                return DecodeMultisenseChartRecordFirstFilePart(segment1, out rest, out estimatedNumSamples);
            }
        }

        /// <summary>
        /// Ten-character header variant with the 0xFFFFFFFF marker.
        /// </summary>
        private static MultisenseChartRecord DecodeDateTimeChartRecordFileSegment1Response341(byte[] msg, out FileID fileID, out UInt32 segmentID, out byte[] rest, out double estimatedNumSamples)
        {
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);
            Int32 index = 0;
            fileID = (FileID)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            if (fileID != FileID.ChartRecord)
            {
                rest = null;
                segmentID = 0;
                estimatedNumSamples = 0;
                return null;
            }
            segmentID = (UInt32)ZensaVelDecodingTools.DecodeLongASCIIHexa(extraData, ref index, 8, false);
            if (segmentID == 0xFFFFFFFF)
            {
                rest = null;
                estimatedNumSamples = 0;
                return null;
            }
            else
            {
                byte[] segment1 = new byte[extraData.Length - (1 + 1 + 4 + 4)];
                for (Int32 i = 0; i < (extraData.Length - index); i++)
                {
                    segment1[i] = extraData[index + i];
                }
                return DecodeMultisenseChartRecordFirstFilePart(segment1, out rest, out estimatedNumSamples);
            }
        }

        /// <summary>
        /// Segments of 18 characters or fewer give an empty record, and because the cursor never
        /// moves, the whole segment becomes rest. Otherwise two timestamps and two unit fields are
        /// read, then 24-character samples are decoded. The estimate is the second timestamp value
        /// minus the first, as decoded.
        /// </summary>
        private static MultisenseChartRecord DecodeMultisenseChartRecordFirstFilePart(byte[] segment1, out byte[] rest, out double estimationSamplesToDownload)
        {
            Int32 index = 0;
            DateTimeChartRecord dateTimeChartRecord = new DateTimeChartRecord();
            estimationSamplesToDownload = 0;
            if (segment1.Length > 18)
            {
                double oldest = ZensaVelDecodingTools.DecodeLEDoubleASCIIHexa(segment1, ref index, 8);
                double newest = ZensaVelDecodingTools.DecodeLEDoubleASCIIHexa(segment1, ref index, 8);
                estimationSamplesToDownload = newest - oldest;
                ZensaVelDecodingTools.DecodeByteASCIIHexa(segment1, ref index, 2);
                ZensaVelDecodingTools.DecodeByteASCIIHexa(segment1, ref index, 2);

                // Each sample is 8 + 6 * 2 + 4 = 24 characters: time, detector level, Fire1,
                // Fire2, pre-alarm, aux, temperature and flow.
                int total = ((segment1.Length - 20) / (8 + 2 + 2 + 2 + 2 + 2 + 2 + 4));
                int i = 1;
                for (; i <= total; i++)
                {
                    var datetime = new DateTime(1970, 1, 1);
                    var dt = ZensaVelDecodingTools.DecodeLEDoubleASCIIHexa(segment1, ref index, 8);
                    datetime = datetime.AddSeconds(dt);
                    dateTimeChartRecord.Time.Add(datetime);
                    dateTimeChartRecord.DetectorLevel.Add((Double)ZensaVelDecodingTools.DecodeByteASCIIHexa(segment1, ref index, 2) / 2.55);
                    dateTimeChartRecord.Fire1.Add((Double)ZensaVelDecodingTools.DecodeByteASCIIHexa(segment1, ref index, 2) / 2.55);
                    dateTimeChartRecord.Fire2.Add((Double)ZensaVelDecodingTools.DecodeByteASCIIHexa(segment1, ref index, 2) / 2.55);
                    dateTimeChartRecord.PreAlarm.Add((Double)ZensaVelDecodingTools.DecodeByteASCIIHexa(segment1, ref index, 2) / 2.55);
                    dateTimeChartRecord.Aux.Add((Double)ZensaVelDecodingTools.DecodeByteASCIIHexa(segment1, ref index, 2) / 2.55);
                    dateTimeChartRecord.Temperature.Add((Double)ZensaVelDecodingTools.DecodeByteASCIIHexa(segment1, ref index, 2));
                    dateTimeChartRecord.Flow.Add((Double)ZensaVelDecodingTools.DecodeLEDoubleASCIIHexa(segment1, ref index, 4) * 22.43 / 1000);
                }
                // The newest sample is the last one decoded.
                if (dateTimeChartRecord.Time.Count > 0)
                {
                    dateTimeChartRecord.NewestSample = dateTimeChartRecord.Time[dateTimeChartRecord.Time.Count - 1];
                }
                dateTimeChartRecord.NumberOfSamples = dateTimeChartRecord.Time.Count;
            }
            else
            {
                dateTimeChartRecord.NumberOfSamples = 0;
            }

            // Whatever follows the last whole sample is handed back in rest for the next segment.
            rest = new byte[segment1.Length - index];
            Array.Copy(segment1, index, rest, 0, rest.Length);
            return dateTimeChartRecord;
        }

        /// <summary>
        /// Date-time chart data segments, with the same version split as the event log segment N
        /// decoder.
        /// </summary>
        public static List<MultisenseChartSample> DecodeChartFileSegmentNResponse(byte[] msg, out FileID fileID, out UInt32 segmentID, ref byte[] rest)
        {
            switch (ZensaVelProtocol.ZensaVelProtocolVersion)
            {
                case ZensaVelVersion.Version324:
                case ZensaVelVersion.Version325:
                case ZensaVelVersion.Version330:
                case ZensaVelVersion.Version331:
                case ZensaVelVersion.Version340:
                    {
                        UInt16 segID;
                        List<MultisenseChartSample> value = DecodeChartFileSegmentNResponse32XAnd33X(msg, out fileID, out segID, ref rest);
                        segmentID = segID;
                        return value;
                    }
                case ZensaVelVersion.Unknown:
                case ZensaVelVersion.Version341:
                    return DecodeChartFileSegmentNResponse341(msg, out fileID, out segmentID, ref rest);
                default:
                    throw new ZensaVelProtocolException(ZensaVelProtocol.ProtocolVersionExceptionDescription);
            }
        }

        /// <summary>
        /// Accepts only ChartRecord files; otherwise it has the same shape as the event log segment
        /// N decoder.
        /// </summary>
        private static List<MultisenseChartSample> DecodeChartFileSegmentNResponse32XAnd33X(byte[] msg, out FileID fileID, out UInt16 segmentID, ref byte[] rest)
        {
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);
            Int32 index = 0;
            fileID = (FileID)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            if (fileID != FileID.ChartRecord)
            {
                rest = null;
                segmentID = 0;
                return null;
            }
            segmentID = ZensaVelDecodingTools.DecodeShortASCIIHexa(extraData, ref index, 4);
            if (segmentID == 0xFFFF)
            {
                rest = null;
                return null;
            }
            else
            {
                byte[] segment1 = new byte[extraData.Length - (1 + 1 + 2 + 2)];
                for (Int32 i = 0; i < (extraData.Length - index); i++)
                {
                    segment1[i] = extraData[index + i];
                }
                return DecodeMultisenseChartRecordNFilePart(segment1, ref rest);
            }
        }

        /// <summary>
        /// Ten-character header variant with the 0xFFFFFFFF marker.
        /// </summary>
        private static List<MultisenseChartSample> DecodeChartFileSegmentNResponse341(byte[] msg, out FileID fileID, out UInt32 segmentID, ref byte[] rest)
        {
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);
            Int32 index = 0;
            fileID = (FileID)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            if (fileID != FileID.ChartRecord)
            {
                rest = null;
                segmentID = 0;
                return null;
            }
            segmentID = (UInt32)ZensaVelDecodingTools.DecodeLongASCIIHexa(extraData, ref index, 8, false);
            if (segmentID == 0xFFFFFFFF)
            {
                rest = null;
                return null;
            }
            else
            {
                byte[] segment1 = new byte[extraData.Length - (1 + 1 + 4 + 4)];
                for (Int32 i = 0; i < (extraData.Length - index); i++)
                {
                    segment1[i] = extraData[index + i];
                }
                return DecodeMultisenseChartRecordNFilePart(segment1, ref rest);
            }
        }

        /// <summary>
        /// Joins the previous leftover and this segment, decodes whole 24-character samples and
        /// returns the tail in rest. A 10-character rest plus a 50-character segment gives 60
        /// characters: 2 samples use 48 and 12 are left.
        /// </summary>
        private static List<MultisenseChartSample> DecodeMultisenseChartRecordNFilePart(byte[] segmentN, ref byte[] rest)
        {
            Int32 index = 0;

            //if there is something left over in the previous file we concat it
            byte[] segment = new byte[segmentN.Length + rest.Length];
            Array.Copy(rest, 0, segment, 0, rest.Length);
            Array.Copy(segmentN, 0, segment, rest.Length, segmentN.Length);
            // the total is the number of complete samples in the segment, this variable is used for the loop
            Int32 total = segment.Length / (8 + 2 + 2 + 2 + 2 + 2 + 2 + 4);
            int i = 1;
            List<MultisenseChartSample> list = new List<MultisenseChartSample>();
            for (; i <= total; i++)
            {
                var datetime = new DateTime(1970, 1, 1);
                var dt = ZensaVelDecodingTools.DecodeLEDoubleASCIIHexa(segment, ref index, 8);
                datetime = datetime.AddSeconds(dt);
                double detectorLevel = (double)ZensaVelDecodingTools.DecodeByteASCIIHexa(segment, ref index, 2) / 2.55;
                double fire1 = (double)ZensaVelDecodingTools.DecodeByteASCIIHexa(segment, ref index, 2) / 2.55;
                double fire2 = (double)ZensaVelDecodingTools.DecodeByteASCIIHexa(segment, ref index, 2) / 2.55;
                double preAlert = (double)ZensaVelDecodingTools.DecodeByteASCIIHexa(segment, ref index, 2) / 2.55;
                double aux = (double)ZensaVelDecodingTools.DecodeByteASCIIHexa(segment, ref index, 2) / 2.55;
                double temperature = (double)ZensaVelDecodingTools.DecodeByteASCIIHexa(segment, ref index, 2);
                double flow = (double)ZensaVelDecodingTools.DecodeLEDoubleASCIIHexa(segment, ref index, 4) * 22.43 / 1000;
                // The constructor takes flow third, after Fire1, although flow is the last field
                // on the wire.
                list.Add(new MultisenseChartSample(detectorLevel, fire1, flow, fire2, preAlert, aux, temperature, datetime));
            }
            rest = new byte[segment.Length - index];
            Array.Copy(segment, index, rest, 0, rest.Length);
            return list;
        }

        /// <summary>
        /// Graphical chart data segments, with the same version split as the other segment N
        /// decoders.
        /// </summary>
        public static List<MultisenseChartSample> DecodeGraphicalChartFileSegmentNResponse(byte[] msg, out FileID fileID, out UInt32 segmentID, ref byte[] rest)
        {
            switch (ZensaVelProtocol.ZensaVelProtocolVersion)
            {
                case ZensaVelVersion.Version324:
                case ZensaVelVersion.Version325:
                case ZensaVelVersion.Version330:
                case ZensaVelVersion.Version331:
                case ZensaVelVersion.Version340:
                    {
                        UInt16 segID;
                        List<MultisenseChartSample> value = DecodeGraphicalChartFileSegmentNResponse32XAnd33X(msg, out fileID, out segID, ref rest);
                        segmentID = segID;
                        return value;
                    }
                case ZensaVelVersion.Unknown:
                case ZensaVelVersion.Version341:
                    return DecodeGraphicalChartFileSegmentNResponse341(msg, out fileID, out segmentID, ref rest);
                default:
                    throw new ZensaVelProtocolException(ZensaVelProtocol.ProtocolVersionExceptionDescription);
            }
        }

        /// <summary>
        /// Accepts only ChartGraphical files; otherwise it has the same shape as the other
        /// four-character segment N decoders.
        /// </summary>
        public static List<MultisenseChartSample> DecodeGraphicalChartFileSegmentNResponse32XAnd33X(byte[] msg, out FileID fileID, out UInt16 segmentID, ref byte[] rest)
        {
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);
            Int32 index = 0;
            fileID = (FileID)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            if (fileID != FileID.ChartGraphical)
            {
                rest = null;
                segmentID = 0;
                return null;
            }
            segmentID = (UInt16)ZensaVelDecodingTools.DecodeShortASCIIHexa(extraData, ref index, 4);
            if (segmentID == 0xFFFF)
            {
                rest = null;
                return null;
            }
            else
            {
                byte[] segment1 = new byte[extraData.Length - (1 + 1 + 2 + 2)];
                for (Int32 i = 0; i < (extraData.Length - index); i++)
                {
                    segment1[i] = extraData[index + i];
                }
                return DecodeMultisenseGraphicalChartRecordNFilePart(segment1, ref rest);
            }
        }

        /// <summary>
        /// Ten-character header variant with the 0xFFFFFFFF marker.
        /// </summary>
        private static List<MultisenseChartSample> DecodeGraphicalChartFileSegmentNResponse341(byte[] msg, out FileID fileID, out UInt32 segmentID, ref byte[] rest)
        {
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);
            Int32 index = 0;
            fileID = (FileID)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            if (fileID != FileID.ChartGraphical)
            {
                rest = null;
                segmentID = 0;
                return null;
            }
            segmentID = (UInt32)ZensaVelDecodingTools.DecodeLongASCIIHexa(extraData, ref index, 8, false);
            if (segmentID == 0xFFFFFFFF)
            {
                rest = null;
                return null;
            }
            else
            {
                byte[] segment1 = new byte[extraData.Length - (1 + 1 + 4 + 4)];
                for (Int32 i = 0; i < (extraData.Length - index); i++)
                {
                    segment1[i] = extraData[index + i];
                }
                return DecodeMultisenseGraphicalChartRecordNFilePart(segment1, ref rest);
            }
        }

        /// <summary>
        /// Graphical samples have no timestamp: 16 characters made of six two-character values and
        /// a four-character flow. A 2-character rest plus a 46-character segment gives 48
        /// characters, exactly 3 samples, and an empty rest.
        /// </summary>
        private static List<MultisenseChartSample> DecodeMultisenseGraphicalChartRecordNFilePart(byte[] segmentN, ref byte[] rest)
        {
            Int32 index = 0;
            byte[] segment = new byte[segmentN.Length + rest.Length];
            Array.Copy(rest, 0, segment, 0, rest.Length);
            Array.Copy(segmentN, 0, segment, rest.Length, segmentN.Length);
            Int32 total = segment.Length / (2 + 2 + 2 + 2 + 2 + 2 + 4);
            int i = 1;
            List<MultisenseChartSample> list = new List<MultisenseChartSample>();
            for (; i <= total; i++)
            {
                double detectorLevel = (double)ZensaVelDecodingTools.DecodeByteASCIIHexa(segment, ref index, 2) / 2.55;
                double fire1 = (double)ZensaVelDecodingTools.DecodeByteASCIIHexa(segment, ref index, 2) / 2.55;
                double fire2 = (double)ZensaVelDecodingTools.DecodeByteASCIIHexa(segment, ref index, 2) / 2.55;
                double preAlert = (double)ZensaVelDecodingTools.DecodeByteASCIIHexa(segment, ref index, 2) / 2.55;
                double aux = (double)ZensaVelDecodingTools.DecodeByteASCIIHexa(segment, ref index, 2) / 2.55;
                double temperature = (double)ZensaVelDecodingTools.DecodeByteASCIIHexa(segment, ref index, 2);
                double flow = (double)ZensaVelDecodingTools.DecodeLEDoubleASCIIHexa(segment, ref index, 4) * 22.43 / 1000;
                // default(DateTime) fills the time slot, since the wire carries no time.
                list.Add(new MultisenseChartSample(detectorLevel, fire1, flow, fire2, preAlert, aux, temperature, default(DateTime)));
            }
            rest = new byte[segment.Length - index];
            Array.Copy(segment, index, rest, 0, rest.Length);
            return list;
        }

        /// <summary>
        /// A two-character file ID followed by a boolean start flag.
        /// </summary>
        public static void DecodeUpgradeFilePoll(byte[] msg, out FileID fileID, out Boolean start)
        {
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);
            Int32 index = 0;

            fileID = (FileID)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            start = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
        }

        /// <summary>
        /// A one-character status decides what follows. InProgress carries an eight-character
        /// progress value, Failed carries an eight-character error code, and Success or any other
        /// status carries nothing.
        /// </summary>
        public static void DecodeUpgradeFileResponse(byte[] msg, out UpgradeStatusCode upgradeStatus, out Nullable<Int32> progress, out Nullable<UpgradeErrorCode> upgradeError)
        {
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);
            Int32 index = 0;

            upgradeStatus = (UpgradeStatusCode)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);

            // Both nullables are cleared before the switch, so at most one of them is set, and a
            // Success reply returns both as null.
            progress = null;
            upgradeError = null;

            switch (upgradeStatus)
            {
                case UpgradeStatusCode.InProgress:
                    progress = ZensaVelDecodingTools.DecodeIntASCIIHexa(extraData, ref index, 8);
                    break;
                case UpgradeStatusCode.Failed:
                    upgradeError = (UpgradeErrorCode)ZensaVelDecodingTools.DecodeIntASCIIHexa(extraData, ref index, 8);
                    break;
                case UpgradeStatusCode.Success:
                    break;
            }
        }

        /// <summary>
        /// The payload is only the file ID.
        /// </summary>
        public static FileID DecodeWaitFileProcessedPoll(byte[] msg)
        {
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);
            Int32 index = 0;

            return (FileID)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
        }

        /// <summary>
        /// A leading boolean gives the result; a two-character FileErrorCode follows only when it
        /// is false, otherwise the error stays None.
        /// </summary>
        public static Boolean DecodeWaitFileProcessedResponse(byte[] msg, out FileErrorCode fileError)
        {
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);
            Int32 index = 0;

            bool decoded_TRUE = true;
            Boolean output = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
            fileError = FileErrorCode.None;
            if (output != decoded_TRUE)
            {
                fileError = (FileErrorCode)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            }
            return output;
        }

        /// <summary>
        /// 3.4.0 has its own decoder with an eight-character segment count. 3.4.1 and Unknown widen
        /// the segment ID as well. 3.2.x and 3.3.x use four characters for both, and other versions
        /// throw.
        /// </summary>
        public static void DecodeWriteFileSegment0Poll(byte[] msg, out FileID fileID, out Int32 numSegments, out Int32 fileLength, out Byte fileFormat)
        {
            switch (ZensaVelProtocol.ZensaVelProtocolVersion)
            {
                case ZensaVelVersion.Version340:
                    DecodeWriteFileSegment0Poll340(msg, out fileID, out numSegments, out fileLength, out fileFormat);
                    break;
                case ZensaVelVersion.Unknown:
                case ZensaVelVersion.Version341:
                    DecodeWriteFileSegment0Poll341(msg, out fileID, out numSegments, out fileLength, out fileFormat);
                    break;
                case ZensaVelVersion.Version324:
                case ZensaVelVersion.Version325:
                case ZensaVelVersion.Version330:
                case ZensaVelVersion.Version331:
                    UInt16 numSeg; 
                    DecodeWriteFileSegment0Poll32XAnd33X(msg, out fileID, out numSeg, out fileLength, out fileFormat);
                    numSegments = numSeg;
                    break;
                default:
                    throw new ZensaVelProtocolException(ZensaVelProtocol.ProtocolVersionExceptionDescription);
            }
        }

        /// <summary>
        /// Segment 0 must carry segment ID 0; any other value throws ZensaVelProtocolException and
        /// the rest of the header is not decoded.
        /// </summary>
        private static void DecodeWriteFileSegment0Poll32XAnd33X(byte[] msg, out FileID fileID, out UInt16 numSegments, out Int32 fileLength, out Byte fileFormat)
        {
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);
            Int32 index = 0;

            fileID = (FileID)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            if (ZensaVelDecodingTools.DecodeShortASCIIHexa(extraData, ref index, 4) != 0)
            {
                throw new ZensaVelProtocolException("Wrong decoding in command Write File Segment 0.");
            }
            numSegments = ZensaVelDecodingTools.DecodeShortASCIIHexa(extraData, ref index, 4);
            fileLength = ZensaVelDecodingTools.DecodeIntASCIIHexa(extraData, ref index, 8);
            fileFormat = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
        }

        /// <summary>
        /// As above, but with an eight-character segment count.
        /// </summary>
        private static void DecodeWriteFileSegment0Poll340(byte[] msg, out FileID fileID, out Int32 numSegments, out Int32 fileLength, out Byte fileFormat)
        {
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);
            Int32 index = 0;

            fileID = (FileID)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            if (ZensaVelDecodingTools.DecodeShortASCIIHexa(extraData, ref index, 4) != 0)
            {
                throw new ZensaVelProtocolException("Wrong decoding in command Write File Segment 0.");
            }
            numSegments = ZensaVelDecodingTools.DecodeIntASCIIHexa(extraData, ref index, 8);
            fileLength = ZensaVelDecodingTools.DecodeIntASCIIHexa(extraData, ref index, 8);
            fileFormat = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
        }

        /// <summary>
        /// The eight-character segment ID must also be 0; it is cast to UInt32 before the
        /// comparison.
        /// </summary>
        private static void DecodeWriteFileSegment0Poll341(byte[] msg, out FileID fileID, out Int32 numSegments, out Int32 fileLength, out Byte fileFormat)
        {
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);
            Int32 index = 0;

            fileID = (FileID)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            if ((UInt32)ZensaVelDecodingTools.DecodeLongASCIIHexa(extraData, ref index, 8, false) != 0)
            {
                throw new ZensaVelProtocolException("Wrong decoding in command Write File Segment 0.");
            }
            numSegments = ZensaVelDecodingTools.DecodeIntASCIIHexa(extraData, ref index, 8);
            fileLength = ZensaVelDecodingTools.DecodeIntASCIIHexa(extraData, ref index, 8);
            fileFormat = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
        }

        /// <summary>
        /// 3.4.0 shares the four-character decoder for data segments, as on the read side.
        /// </summary>
        public static byte[] DecodeWriteFileSegmentNPoll(byte[] msg, out FileID fileID, out UInt32 segmentID)
        {
            switch (ZensaVelProtocol.ZensaVelProtocolVersion)
            {
                case ZensaVelVersion.Unknown:
                case ZensaVelVersion.Version341:
                    return DecodeWriteFileSegmentNPoll341(msg, out fileID, out segmentID);
                case ZensaVelVersion.Version324:
                case ZensaVelVersion.Version325:
                case ZensaVelVersion.Version330:
                case ZensaVelVersion.Version331:
                case ZensaVelVersion.Version340:
                    UInt16 segID;
                    byte[] value = DecodeWriteFileSegmentNPoll32XAnd33X(msg, out fileID, out segID);
                    segmentID = segID;
                    return value;
                default:
                    throw new ZensaVelProtocolException(ZensaVelProtocol.ProtocolVersionExceptionDescription);
            }
        }

        /// <summary>
        /// Unlike the read-side segment decoder, these data bytes are rebuilt from two-character
        /// pairs. The length is computed from the whole payload before the header reads: a
        /// 26-character payload gives (26 - 6) / 2 = 10 bytes, and an odd leftover character is
        /// never read.
        /// </summary>
        private static byte[] DecodeWriteFileSegmentNPoll32XAnd33X(byte[] msg, out FileID fileID, out UInt16 segmentID)
        {
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);
            Int32 index = 0;

            int length = (extraData.Length - (1 + 1 + 2 + 2)) / 2;
            byte[] fileSegment = new byte[length];

            fileID = (FileID)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            segmentID = ZensaVelDecodingTools.DecodeShortASCIIHexa(extraData, ref index, 4);

            for (int i = 0; i < length; i++)
            {
                fileSegment[i] = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            }

            return fileSegment;
        }

        /// <summary>
        /// Ten-character header: a 30-character payload gives (30 - 10) / 2 = 10 bytes.
        /// </summary>
        private static byte[] DecodeWriteFileSegmentNPoll341(byte[] msg, out FileID fileID, out UInt32 segmentID)
        {
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);
            Int32 index = 0;

            int length = (extraData.Length - (1 + 1 + 4 + 4)) / 2;
            byte[] fileSegment = new byte[length];

            fileID = (FileID)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            segmentID = (UInt32)ZensaVelDecodingTools.DecodeLongASCIIHexa(extraData, ref index, 8, false);

            for (int i = 0; i < length; i++)
            {
                fileSegment[i] = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            }

            return fileSegment;
        }

        /// <summary>
        /// Cancel requests follow the usual version split; other versions throw.
        /// </summary>
        public static FileID DecodeWriteFileCancelTxPoll(byte[] msg)
        {
            switch (ZensaVelProtocol.ZensaVelProtocolVersion)
            {
                case ZensaVelVersion.Unknown:
                case ZensaVelVersion.Version341:
                    return DecodeWriteFileCancelTxPoll341(msg);
                case ZensaVelVersion.Version324:
                case ZensaVelVersion.Version325:
                case ZensaVelVersion.Version330:
                case ZensaVelVersion.Version331:
                case ZensaVelVersion.Version340:
                    return DecodeWriteFileCancelTxPoll32XAnd33X(msg);
                default:
                    throw new ZensaVelProtocolException(ZensaVelProtocol.ProtocolVersionExceptionDescription);
            }
        }

        /// <summary>
        /// A cancel must carry segment ID 65535, the same value the read decoders treat as the end
        /// marker; anything else throws.
        /// </summary>
        private static FileID DecodeWriteFileCancelTxPoll32XAnd33X(byte[] msg)
        {
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);
            Int32 index = 0;

            FileID fileID = (FileID)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            if (ZensaVelDecodingTools.DecodeShortASCIIHexa(extraData, ref index, 4) != 65535)
            {
                throw new ZensaVelProtocolException("Wrong decoding in Write File Cancel Transmission command.");
            }

            return fileID;
        }

        /// <summary>
        /// The eight-character form must carry 4294967295, that is 0xFFFFFFFF.
        /// </summary>
        private static FileID DecodeWriteFileCancelTxPoll341(byte[] msg)
        {
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);
            Int32 index = 0;

            FileID fileID = (FileID)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            if ((UInt32)ZensaVelDecodingTools.DecodeLongASCIIHexa(extraData, ref index, 8, false) != 4294967295)
            {
                throw new ZensaVelProtocolException("Wrong decoding in Write File Cancel Transmission command.");
            }

            return fileID;
        }

        /// <summary>
        /// Same shape as the wait-file response: a boolean, then a two-character FileErrorCode only
        /// when it is false.
        /// </summary>
        public static Boolean DecodeWriteFileResponse(byte[] msg, out FileErrorCode error)
        {
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);
            Int32 index = 0;
            bool decoded_TRUE = true;
            Boolean output = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
            error = FileErrorCode.None;
            if (output != decoded_TRUE)
            {
                error = (FileErrorCode)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            }
            return output;
        }

        /// <summary>
        /// Allowed only for 3.3.1, 3.4.0, 3.4.1 and Unknown; other versions throw before the
        /// message is touched. The payload is one two-character byte.
        /// </summary>
        public static Byte DecodeGetNetworkStatusFlagsPoll(byte[] msg)
        {
            if (ZensaVelProtocol.ZensaVelProtocolVersion != ZensaVelVersion.Version331 &&
                ZensaVelProtocol.ZensaVelProtocolVersion != ZensaVelVersion.Version340 &&
                ZensaVelProtocol.ZensaVelProtocolVersion != ZensaVelVersion.Version341 &&
                ZensaVelProtocol.ZensaVelProtocolVersion != ZensaVelVersion.Unknown)
            {
                throw new ZensaVelProtocolException(ZensaVelProtocol.ProtocolVersionExceptionDescription);
            }

            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);
            Int32 index = 0;

            return ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
        }

        /// <summary>
        /// Same version gate, then the shared flag decoder.
        /// </summary>
        public static void DecodeGetNetworkStatusFlagsResponse(byte[] msg, out AlarmFlags alarmFlags, out FaultFlags faultFlags, out WarningFlags warningFlags, out SetupFlags setupFlags)
        {
            if (ZensaVelProtocol.ZensaVelProtocolVersion != ZensaVelVersion.Version331 &&
                ZensaVelProtocol.ZensaVelProtocolVersion != ZensaVelVersion.Version340 &&
                ZensaVelProtocol.ZensaVelProtocolVersion != ZensaVelVersion.Version341 &&
                ZensaVelProtocol.ZensaVelProtocolVersion != ZensaVelVersion.Unknown)
            {
                throw new ZensaVelProtocolException(ZensaVelProtocol.ProtocolVersionExceptionDescription);
            }
            DecodeStatusFlagsResponse(msg, out alarmFlags, out faultFlags, out warningFlags, out setupFlags);
        }

        /// <summary>
        /// Same gate; the four flag sets are wrapped in a DeviceStatusFlags. The None initialisers
        /// are always overwritten by the out call.
        /// </summary>
        public static DeviceStatusFlags DecodeGetNetworkStatusFlagsResponse(byte[] msg)
        {
            if (ZensaVelProtocol.ZensaVelProtocolVersion != ZensaVelVersion.Version331 &&
                ZensaVelProtocol.ZensaVelProtocolVersion != ZensaVelVersion.Version340 &&
                ZensaVelProtocol.ZensaVelProtocolVersion != ZensaVelVersion.Version341 &&
                ZensaVelProtocol.ZensaVelProtocolVersion != ZensaVelVersion.Unknown)
            {
                throw new ZensaVelProtocolException(ZensaVelProtocol.ProtocolVersionExceptionDescription);
            }

            AlarmFlags alarmFlags = AlarmFlags.None;
            FaultFlags faultFlags = FaultFlags.None;
            WarningFlags warningFlags = WarningFlags.None;
            SetupFlags setupFlags = SetupFlags.None;
            DecodeStatusFlagsResponse(msg, out alarmFlags, out faultFlags, out warningFlags, out setupFlags);
            return new DeviceStatusFlags(alarmFlags, faultFlags, warningFlags, setupFlags);
        }

        /// <summary>
        /// Reads 22 characters: alarm flags (2), fault flags (10), warning flags (8) and setup
        /// flags (2). Fault and warning flags are read most significant byte first, as the
        /// Create*StatusFlagsResponse builders write them; the one-byte alarm and setup fields read
        /// the same in either byte order. Alarm and setup flags are cut to a byte and warning flags
        /// to Int32 before the enum cast; fault flags are cast from the full 64-bit value.
        /// </summary>
        private static void DecodeStatusFlagsResponse(byte[] msg, out AlarmFlags alarmFlags, out FaultFlags faultFlags, out WarningFlags warningFlags, out SetupFlags setupFlags)
        {
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);
            Int32 index = 0;

            alarmFlags = (AlarmFlags)(Byte)ZensaVelDecodingTools.DecodeLongASCIIHexa(extraData, ref index, 2, true);
            faultFlags = (FaultFlags)ZensaVelDecodingTools.DecodeLongASCIIHexa(extraData, ref index, 10);
            warningFlags = (WarningFlags)(Int32)ZensaVelDecodingTools.DecodeLongASCIIHexa(extraData, ref index, 8);
            setupFlags = (SetupFlags)(Byte)ZensaVelDecodingTools.DecodeLongASCIIHexa(extraData, ref index, 2, true);
        }

        /// <summary>
        /// A status flags poll is valid only with an empty payload; any extra data returns false.
        /// </summary>
        public static Boolean DecodeGetStatusFlagsPoll(byte[] msg)
        {
            return (ZensaVelDecodingTools.DecodeExtraData(msg).Length == 0);
        }

        /// <summary>
        /// No version gate here, unlike the network variant; the layout is the same.
        /// </summary>
        public static void DecodeGetStatusFlagsResponse(byte[] msg, out AlarmFlags alarmFlags, out FaultFlags faultFlags, out WarningFlags warningFlags, out SetupFlags setupFlags)
        {
            DecodeStatusFlagsResponse(msg, out alarmFlags, out faultFlags, out warningFlags, out setupFlags);
        }

        /// <summary>
        /// Wraps the same four flag sets in a DeviceStatusFlags.
        /// </summary>
        public static DeviceStatusFlags DecodeGetStatusFlagsResponse(byte[] msg)
        {
            AlarmFlags alarmFlags = AlarmFlags.None;
            FaultFlags faultFlags = FaultFlags.None;
            WarningFlags warningFlags = WarningFlags.None;
            SetupFlags setupFlags = SetupFlags.None;
            DecodeStatusFlagsResponse(msg, out alarmFlags, out faultFlags, out warningFlags, out setupFlags);
            return new DeviceStatusFlags(alarmFlags, faultFlags, warningFlags, setupFlags);
        }

        /// <summary>
        /// The first two characters give the device type, which decides the next field. ModuLaser
        /// types carry a two-character parent address. Every other type, listed or not, carries a
        /// firmware version read by DecodeTelrovexFirmwareVersion and gets parent 0. Two characters
        /// are then skipped before the 16-character text.
        /// </summary>
        public static DeviceInfo DecodeQueryResponse(byte[] msg)
        {
            DeviceInfo deviceInfo;
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);
            int index = 0;
            DeviceType type = (DeviceType)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            switch (type)
            {
                case DeviceType.ModuLaserAdvancedDetector:
                case DeviceType.ModuLaserCMD:
                case DeviceType.ModuLaserSTD:
                case DeviceType.ModuLaserMIN:
                case DeviceType.ModuLaserStandardDetector:
                    deviceInfo = new DeviceInfoMultisense();
                    deviceInfo.Parent = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
                    break;
                case DeviceType.PCCMDModule:
                case DeviceType.HSSD2PowerSupply:
                case DeviceType.HSSD2CMDModule:
                case DeviceType.VesdaE70D:
                case DeviceType.VesdaLaserplus:
                case DeviceType.StratosMicra25:
                case DeviceType.StratosMicra100:
                case DeviceType.Stamp25:
                case DeviceType.Stamp100:
                case DeviceType.StratosEx:
                case DeviceType.VesdaLaserCompact:
                case DeviceType.VesdaLaserFocus:
                case DeviceType.VesdaOpenHLI:
                case DeviceType.StratosNano:
                case DeviceType.DefaultDetector:
                case DeviceType.StratosMicra10:                
                default:
                    deviceInfo = new DeviceInfoTelrovex();
                    deviceInfo.FwVersion = ZensaVelDecodingTools.DecodeTelrovexFirmwareVersion(extraData, ref index);
                    deviceInfo.Parent = 0x00;
                    break;
            }
            // The two characters after the type-specific field are stepped over without being
            // decoded.
            index += 2;
            // Any exception from the text read gives the text "Unknown" instead of failing the
            // whole query.
            try
            {
                deviceInfo.DeviceText = ZensaVelDecodingTools.DecodeString(extraData, ref index, 16);
            }
            catch (Exception)
            {
                deviceInfo.DeviceText = "Unknown";
            }
            // DeviceType is set from the first field after the object is built, so both info
            // classes carry it.
            deviceInfo.DeviceType = (DeviceType)type;
            return deviceInfo;
        }

        /// <summary>
        /// Fields in wire order: class count, class width, obscuration, period flag, mean,
        /// variance, the four alarm levels, detector level, fast learn and alarm factor, then
        /// NumClasses fast values and NumClasses slow values. Mean and variance are divided by 100
        /// and then by 2.55, so raw 5100 gives 51 and then 20.
        /// </summary>
        public static DeviceHistogram DecodeHistogramResponse(byte[] msg, Boolean isNanoDetector = false)
        {
            byte[] extraData = ZensaVelDecodingTools.DecodeExtraData(msg);
            DeviceHistogram histogram = new DeviceHistogram();
            Int32 index = 0;
            histogram.NumClasses = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2);
            histogram.WidthClasses = ((Double)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2) / 2.55);
            histogram.Obscuration = ZensaVelDecodingTools.DecodeShortASCIIHexa(extraData, ref index, 4);
            histogram.Period = ZensaVelDecodingTools.DecodeBool(extraData, ref index);
            histogram.Mean = ((Double)ZensaVelDecodingTools.DecodeShortASCIIHexa(extraData, ref index, 4) / 100) / 2.55;
            histogram.Variance = ((Double)ZensaVelDecodingTools.DecodeShortASCIIHexa(extraData, ref index, 4) / 100) / 2.55;
            histogram.Fire2 = ((Double)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2) / 2.55);
            histogram.Fire1 = ((Double)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2) / 2.55);
            histogram.PreAlarm = ((Double)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2) / 2.55);
            histogram.AuxAlarm = ((Double)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2) / 2.55);
            histogram.DetectorOutput = ((Double)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2) / 2.55);
            histogram.FastLearn = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
            histogram.AlarmFactor = ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 1);
            histogram.FixedAlarms = false;
            // When isNanoDetector is set, the alarm factor follows the same fixed-alarm rule as
            // the legacy Nano settings: a factor of 10 or more loses 4 and sets FixedAlarms.
            if (isNanoDetector)
            {
                if (histogram.AlarmFactor >= 10)
                {
                    histogram.AlarmFactor -= 4;
                    histogram.FixedAlarms = true;
                }
            }
            // Every one of the NumClasses values is read so the cursor stays aligned for the slow
            // list, but values past the array's length are discarded. With NumClasses 20 and a
            // 16-slot array, the last 4 are read and dropped.
            Int32 fastClasses = histogram.FastHistogramClass.Count();
            for (int obj = 0; obj < histogram.NumClasses; obj++)
            {
                Double value = ((Double)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2) / 2.55);
                if (obj < fastClasses)
                {
                    histogram.FastHistogramClass[obj] = value;
                }
            }
            Int32 slowClasses = histogram.SlowHistogramClass.Count();
            for (int obj = 0; obj < histogram.NumClasses; obj++)
            {
                Double value = ((Double)ZensaVelDecodingTools.DecodeByteASCIIHexa(extraData, ref index, 2) / 2.55);
                if (obj < slowClasses)
                {
                    histogram.SlowHistogramClass[obj] = value;
                }
            }
            return histogram;
        }

        /// <summary>
        /// Reads byte 1 of the raw message, without DecodeExtraData and without any character
        /// decoding.
        /// </summary>
        public static Byte DecodeQueriedAddress(byte[] msg)
        {
            return (msg[1]);
        }

        /// <summary>
        /// The address is raw byte 1, and the result is true only when raw byte 6 equals 0x31; the
        /// message must be at least seven bytes long.
        /// </summary>
        public static Boolean DecodeIsolateOrDeisolate(byte[] msg, out Byte address)
        {
            address = (msg[1]);
            return (msg[6] == 0x31);
        }

        /// <summary>
        /// An empty message gives false; otherwise the result is true only when the first byte is
        /// 0x3F or 0x40.
        /// </summary>
        public static Boolean IsShortPollOrShortResponse(byte[] message)
        {
            if (message.Count() == 0)
            {
                return false;
            }
            if ((message[0] == 0x3F) || (message[0] == 0x40))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Works on the raw message, not on a payload: byte 0 is skipped, byte 1 is the address
        /// read as a single raw position, and status, faults and bargraph follow as two-character
        /// fields.
        /// </summary>
        public static Byte DecodeShortResponse(byte[] message, out BasicStatusFlags status, out Byte faults, out Byte bargraph)
        {
            int index = 0;

            ZensaVelDecodingTools.DecodeByte(message, ref index);
            Byte address = ZensaVelDecodingTools.DecodeByte(message, ref index);
            status = (BasicStatusFlags)ZensaVelDecodingTools.DecodeByteASCIIHexa(message, ref index, 2);
            faults = ZensaVelDecodingTools.DecodeByteASCIIHexa(message, ref index, 2);
            bargraph = ZensaVelDecodingTools.DecodeByteASCIIHexa(message, ref index, 2);
            return address;
        }

    }
}
