/*
 * The core's file transfers: event logs, chart records, firmware upgrades and the device language
 * text, run with the same steps as the other operations (Begin, Send, Next, OnAbort, Finish in
 * Core.cs). A legacy device (Telrovex, HSSD2) answers one event log or chart record poll with the
 * whole record. A Multisense device prepares a file (the events or samples asked for), whose
 * segment 0 is its header and whose segments 1..N carry the records, a record cut by a segment's
 * end going on in the next (the rest). A firmware package is written to the display segment by
 * segment, then upgraded; the display answers a wait processed poll when it is done with a file.
 * Between segments the next step waits for the timer, so a cancel takes effect there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RemoteModel.Exceptions;
using RemoteModel.Model;
using ZensaVel;

namespace RemoteModel.Core
{
    public partial class Core
    {
        /// <summary>
        /// Bytes of a firmware file that one write file segment carries.
        /// </summary>
        private const int WriteSegmentLength = 1024;

        #region Event log

        public void StartReadEventLog(Device device)
        {
            ReadEventLog(device, null, null);
        }

        public void StartReadEventLog(Device device, DateTime startDate, DateTime endDate)
        {
            ReadEventLog(device, startDate, endDate);
        }

        /// <summary>
        /// A legacy device answers with its whole log, or the events since the date given; a
        /// Multisense device prepares the file of the events between the dates (all without them).
        /// </summary>
        private void ReadEventLog(Device device, DateTime? startDate, DateTime? endDate)
        {
            Begin(MainState.ReadingEventLog, () =>
            {
                OnAbort(() => Finish(Cancelled(FileID.EventLog)));
                device.DeviceEventLog = new EventLog();
                if (!IsMultisense(device))
                {
                    Send(ZensaVelMessageEncoding.CreateTelrovexEventLogPoll(device.Address, startDate), (int)ResponseTimeout.GetEventLog, response =>
                    {
                        int length;
                        EventLog log = ZensaVelMessageDecoding.DecodeTelrovexEventLogResponse(response, out length);
                        log.EventsCollection.RemoveAll(each => endDate.HasValue && each.EventDateTime > endDate.Value);
                        device.DeviceEventLog = log;
                        ReceptionProgress = 100;
                        Finish();
                    });
                    return;
                }
                byte[] rest = null;
                Prepare(ZensaVelMessageEncoding.CreatePrepareEventLogPoll(device.Address, endDate, startDate), (int)ResponseTimeout.GetEventLog, () => ReadFile(device, FileID.EventLog, (segment, length) =>
                {
                    FileID file;
                    uint number;
                    EventLog log = ZensaVelMessageDecoding.DecodeELogFileSegment1Response(segment, out file, out number, out rest, device.Address);
                    if (log == null)
                    {
                        throw new ResponseProcessingRemoteModelException("Segment 1 of the event log is missing.");
                    }
                    device.DeviceEventLog = log;
                }, segment =>
                {
                    FileID file;
                    uint number;
                    device.DeviceEventLog.EventsCollection.AddRange(ZensaVelMessageDecoding.DecodeELogFileSegmentNResponse(segment, out file, out number, ref rest, device.Address));
                }, () =>
                {
                    // As in a whole event log file, the log starts with its last (oldest) event.
                    if (device.DeviceEventLog.AreEvents)
                    {
                        device.DeviceEventLog.StartDateTime = device.DeviceEventLog.EventsCollection.Last().EventDateTime;
                    }
                }));
            });
        }

        public void StartEraseEventLog(Device device)
        {
            Erase(device, MainState.ErasingEventLog, FileID.EventLog, () => device.DeviceEventLog.ClearList());
        }

        public void CancelEventLogTransmision(Device device)
        {
            Request(MainState.ReadingEventLog, AsyncUserRequest.Aborting);
        }

        #endregion

        #region Chart record

        public void StartReadChartRecord(Device device)
        {
            ReadChartRecord(device, ChartMode.All, null, null);
        }

        public void StartReadChartRecord(Device device, DateTime startDate, DateTime endDate)
        {
            ReadChartRecord(device, ChartMode.Date, startDate, endDate);
        }

        public void StartReadGraphicalChartRecord(Device device)
        {
            ReadChartRecord(device, ChartMode.Graphical, null, null);
        }

        public void StartReadGraphicalChartRecord(Device device, DateTime startDate, DateTime endDate)
        {
            ReadChartRecord(device, ChartMode.Graphical, startDate, endDate);
        }

        /// <summary>
        /// A legacy detector answers with its whole chart record. A Multisense detector prepares
        /// the graphical file (samples spread over the time between the dates) or the date-time
        /// file (each sample with its time); its samples go into the detector's Chart, which is
        /// also its OfflineChart, segment by segment (DynamicFileDownload).
        /// </summary>
        private void ReadChartRecord(Device device, ChartMode mode, DateTime? startDate, DateTime? endDate)
        {
            Detector detector = AsDetector(device);
            MultisenseDetector multisense = device as MultisenseDetector;
            Begin(MainState.ReadingChartRecord, () =>
            {
                DynamicFileDownload = false;
                FileID file = mode == ChartMode.Graphical ? FileID.ChartGraphical : FileID.ChartRecord;
                OnAbort(() =>
                {
                    DynamicFileDownload = false;
                    Finish(Cancelled(file));
                });
                if (multisense == null)
                {
                    Send(ZensaVelMessageEncoding.CreateTelrovexChartRecordPoll(device.Address), (int)ResponseTimeout.GetChartRecord, response =>
                    {
                        int length;
                        TelrovexChartRecord chart = ZensaVelMessageDecoding.DecodeTelrovexChartRecordResponse(response, out length);
                        chart.AreSamples = chart.DetectorLevel.Count > 0;
                        detector.Chart = chart;
                        ReceptionProgress = 100;
                        Finish();
                    });
                    return;
                }
                byte[] rest = null;
                MultisenseChartRecord record = null;
                Prepare(ZensaVelMessageEncoding.CreatePrepareChartRecordPoll(device.Address, mode, endDate, startDate), (int)ResponseTimeout.GetChartRecord, () =>
                {
                    DynamicFileDownload = true;
                    ReadFile(device, file, (segment, length) =>
                    {
                        FileID id;
                        uint number;
                        double samples;
                        record = file == FileID.ChartGraphical
                            ? ZensaVelMessageDecoding.DecodeGraphicalChartRecordFileSegment1Response(segment, length, out id, out number, out rest, out samples)
                            : ZensaVelMessageDecoding.DecodeDateTimeChartRecordFileSegment1Response(segment, out id, out number, out rest, out samples);
                        if (record == null)
                        {
                            throw new ResponseProcessingRemoteModelException("Segment 1 of the chart record is missing.");
                        }
                        record.AreSamples = record.DetectorLevel.Count > 0;
                        detector.Chart = record;
                        multisense.OfflineChart = record;
                    }, segment =>
                    {
                        FileID id;
                        uint number;
                        List<MultisenseChartSample> samples = file == FileID.ChartGraphical
                            ? ZensaVelMessageDecoding.DecodeGraphicalChartFileSegmentNResponse(segment, out id, out number, ref rest)
                            : ZensaVelMessageDecoding.DecodeChartFileSegmentNResponse(segment, out id, out number, ref rest);
                        foreach (MultisenseChartSample sample in samples)
                        {
                            AddSample(record, sample, file == FileID.ChartRecord);
                        }
                        record.AreSamples = record.DetectorLevel.Count > 0;
                    }, () => DynamicFileDownload = false);
                });
            });
        }

        /// <summary>
        /// Adds a sample to each trace of chart; a graphical record holds the times of its samples
        /// from the start, a date-time record takes each sample's time first.
        /// </summary>
        private static void AddSample(MultisenseChartRecord chart, MultisenseChartSample sample, bool withTime)
        {
            if (withTime)
            {
                chart.Time.Add(sample.Time);
                chart.NewestSample = sample.Time;
                chart.NumberOfSamples++;
            }
            chart.DetectorLevel.Add(sample.DetectorLevel);
            chart.Fire1.Add(sample.Fire1Level);
            chart.Fire2.Add(sample.Fire2Level);
            chart.PreAlarm.Add(sample.PreAlarmLevel);
            chart.Aux.Add(sample.AuxLevel);
            chart.Temperature.Add(sample.Temperature);
            chart.Flow.Add(sample.Flow);
        }

        /// <summary>
        /// One live sample, with the time it is read: a Multisense detector's status, or the
        /// levels and flows of a legacy detector's settings table.
        /// </summary>
        public void StartReadChartRecordLive(Device device, bool isFirstSample)
        {
            Detector detector = AsDetector(device);
            MultisenseDetector multisense = device as MultisenseDetector;
            if (isFirstSample)
            {
                // Made at once, so the window sets the rate of the chart the samples go into.
                TelrovexChartRecord legacy = device is Hssd2Detector ? new HSSD2ChartRecord(0, DateTime.Now, 0) : multisense == null ? new TelrovexChartRecord(0, DateTime.Now, 0) : null;
                if (legacy != null)
                {
                    legacy.TracesType = TelrovexChartRecord.SampleType.Live;
                }
                detector.Chart = legacy ?? (ChartRecord)new MultisenseChartRecord();
            }
            Begin(MainState.ReadingChartLive, () =>
            {
                ChartRecord chart = detector.Chart;
                if (multisense != null)
                {
                    Send(ZensaVelMessageEncoding.CreateStatusPoll(device.Address), (int)ResponseTimeout.GetStatus, response =>
                    {
                        multisense.DevStatus = ZensaVelMessageDecoding.DecodeStatusResponse(response);
                        DeviceStatus status = multisense.DevStatus;
                        AddSample((MultisenseChartRecord)chart, new MultisenseChartSample(status.DetectorLevel, status.Fire1Level, status.Flow, status.Fire2Level, status.PreAlarmLevel, status.AuxLevel, status.Temperature, DateTime.Now), true);
                        chart.AreSamples = true;
                        Finish();
                    });
                    return;
                }
                ReadTable(device, settings =>
                {
                    DetectorSettings table = (DetectorSettings)settings;
                    DeviceFlowTelrovex flow = (DeviceFlowTelrovex)table.DevFlow;
                    chart.Time.Add(DateTime.Now);
                    chart.NewestSample = chart.Time.Last();
                    chart.NumberOfSamples = chart.Time.Count;
                    chart.DetectorLevel.Add(flow.DetLevel / 2.55);
                    chart.Fire1.Add(table.DevLevels.Fire1Level / 2.55);
                    chart.Flow.Add(flow.FlowRate[0].FlowRate);
                    HSSD2ChartRecord hssd2 = chart as HSSD2ChartRecord;
                    if (hssd2 != null)
                    {
                        hssd2.Flow2.Add(flow.FlowRate[1].FlowRate);
                        hssd2.Flow3.Add(flow.FlowRate[2].FlowRate);
                        hssd2.Flow4.Add(flow.FlowRate[3].FlowRate);
                    }
                    chart.AreSamples = true;
                    Finish();
                });
            });
        }

        public void StartEraseChartRecord(Device device)
        {
            Detector detector = AsDetector(device);
            Erase(device, MainState.ErasingChartRecord, FileID.ChartRecord, () => detector.Chart = new MultisenseChartRecord());
        }

        public void CancelChartRecordTransmision(Device device)
        {
            Request(MainState.ReadingChartRecord, AsyncUserRequest.Aborting);
        }

        #endregion

        #region Multisense files

        /// <summary>
        /// Sends a prepare event log or chart record poll and goes on with prepared once the
        /// device has the file ready.
        /// </summary>
        private void Prepare(byte[] poll, int timeout, Action prepared)
        {
            Send(poll, timeout, response =>
            {
                OperationResultErrorCode error = OperationResultErrorCode.None;
                if (!ZensaVelMessageDecoding.DecodePrepareChartRecordEventLogResponse(response, ref error))
                {
                    throw new ResponseProcessingRemoteModelException("The device could not prepare the file: " + error + ".");
                }
                Next(prepared);
            });
        }

        /// <summary>
        /// Reads the header of the prepared file (segment 0) into FileProgress, then its segments:
        /// first decodes segment 1 (given the file length), next each later one, and done runs
        /// after the last. A device without the file ends the read with nothing read.
        /// </summary>
        private void ReadFile(Device device, FileID file, Action<byte[], int> first, Action<byte[]> next, Action done)
        {
            Send(ZensaVelMessageEncoding.CreateFileSegmentPoll(device.Address, file, 0), (int)ResponseTimeout.GetFile, header =>
            {
                FileID id;
                uint number;
                int segments;
                int length;
                byte format;
                double entries;
                ZensaVelMessageDecoding.DecodeFileSegment0Response(header, out id, out number, out segments, out length, out format, out entries);
                FileProgress = new FileProgress { CurrentFileID = file, TotalNumberOfSamples = entries, TotalSegments = segments };
                Next(() => ReadSegment(device, file, 1, segments, response => first(response, length), next, done));
            });
        }

        private void ReadSegment(Device device, FileID file, int segment, int segments, Action<byte[]> first, Action<byte[]> next, Action done)
        {
            if (segment > segments)
            {
                done();
                ReceptionProgress = 100;
                Finish();
                return;
            }
            Send(ZensaVelMessageEncoding.CreateFileSegmentPoll(device.Address, file, (uint)segment), (int)ResponseTimeout.GetFile, response =>
            {
                (segment == 1 ? first : next)(response);
                OnPropertyChanged("FileProgress");
                ReceptionProgress = 100.0 * segment / segments;
                Next(() => ReadSegment(device, file, segment + 1, segments, first, next, done));
            });
        }

        /// <summary>
        /// Erases a Multisense device's file; erased then empties what the PC holds of it.
        /// </summary>
        private void Erase(Device device, MainState operation, FileID file, Action erased)
        {
            if (!IsMultisense(device))
            {
                throw new InvalidOperationException(DeviceKey);
            }
            Begin(operation, () => Send(ZensaVelMessageEncoding.CreateEraseFilePoll(device.Address, file), (int)ResponseTimeout.GetFile, response =>
            {
                Accepted(response, "the erase of " + file);
                erased();
                Finish();
            }));
        }

        /// <summary>
        /// A write file, erase or wait processed answer: the result, then the error of a refusal.
        /// </summary>
        private static void Accepted(byte[] response, string what)
        {
            FileErrorCode error;
            if (!ZensaVelMessageDecoding.DecodeWriteFileResponse(response, out error))
            {
                throw new ResponseProcessingRemoteModelException("The device refused " + what + ": " + error + ".");
            }
        }

        private static CancelOfTransmissionFileException Cancelled(FileID file)
        {
            return new CancelOfTransmissionFileException("The transmission of " + file + " was cancelled.");
        }

        #endregion

        #region Firmware upgrade

        /// <summary>
        /// Display binaries (Dcu*, Lang*) belong to the display, the others (Spu*, Mcu*) to its
        /// detectors; mode leaves out the steps of the units it does not name.
        /// </summary>
        public void StartFirmwareUpgrade(MultisenseDisplay display, string folderPath, Release release, bool rebootDisplay, UpgradeMode mode)
        {
            List<Step> steps = release.Steps.Where(step => mode == UpgradeMode.All || IsDisplayBinary(step.Binary) == (mode == UpgradeMode.Display)).ToList();
            Begin(MainState.UpgradingFirmware, () => RunStep(display, folderPath, steps, 0, rebootDisplay));
        }

        public void CancelFirmwareUpgrade()
        {
            Request(MainState.UpgradingFirmware, AsyncUserRequest.Aborting);
        }

        /// <summary>
        /// Copy writes the step's file (segment 0 with its size, then its segments), Upgrade makes
        /// the display install it; either way the display then answers the wait processed poll
        /// once it is done with the file. After the last step the display may reboot.
        /// </summary>
        private void RunStep(MultisenseDisplay display, string folderPath, List<Step> steps, int index, bool rebootDisplay)
        {
            if (index == steps.Count)
            {
                CurrentSubstate = MainState.Idle;
                if (!rebootDisplay)
                {
                    Finish();
                    return;
                }
                Send(ZensaVelMessageEncoding.CreateExecuteOperationPoll(display.Address, ExecuteOperationID.RebootDevice), (int)ResponseTimeout.ExecuteDebugCommand, response => Finish());
                return;
            }
            Step step = steps[index];
            FileID file = BinaryFile(step.Binary);
            Action processed = () => Next(() => Send(ZensaVelMessageEncoding.CreateWaitFileProcessedPoll(display.Address, file), (int)ResponseTimeout.WaitFileProcess, response =>
            {
                Accepted(response, "the processing of " + file);
                ReceptionProgress = 100;
                Next(() => RunStep(display, folderPath, steps, index + 1, rebootDisplay));
            }));
            ReceptionProgress = 0;
            if (step.Action == UpgradeAction.Upgrade)
            {
                FileProgress = new FileProgress { CurrentFileID = file };
                CurrentSubstate = MainState.UpgradingFile;
                OnAbort(() => Send(ZensaVelMessageEncoding.CreateUpgradeFilePoll(display.Address, file, false), (int)ResponseTimeout.UpgradeFile, response => Finish(Cancelled(file)), error => Finish(Cancelled(file))));
                Send(ZensaVelMessageEncoding.CreateUpgradeFilePoll(display.Address, file, true), (int)ResponseTimeout.UpgradeFile, response =>
                {
                    UpgradeStatusCode status;
                    int? progress;
                    UpgradeErrorCode? error;
                    ZensaVelMessageDecoding.DecodeUpgradeFileResponse(response, out status, out progress, out error);
                    if (status == UpgradeStatusCode.Failed)
                    {
                        throw new ResponseProcessingRemoteModelException("The upgrade of " + file + " failed: " + error + ".");
                    }
                    ReceptionProgress = progress ?? 100;
                    processed();
                });
                return;
            }
            byte[] content = File.ReadAllBytes(Path.Combine(folderPath, step.FileName));
            int segments = (content.Length + WriteSegmentLength - 1) / WriteSegmentLength;
            FileProgress = new FileProgress { CurrentFileID = file, TotalSegments = segments };
            CurrentSubstate = MainState.WritingFile;
            OnAbort(() => Send(ZensaVelMessageEncoding.CreateWriteFileCancelTxPoll(display.Address, file), (int)ResponseTimeout.SendFile, response => Finish(Cancelled(file)), error => Finish(Cancelled(file))));
            Send(ZensaVelMessageEncoding.CreateWriteFileSegment0Poll(display.Address, file, segments, content.Length), (int)ResponseTimeout.SendFile, response =>
            {
                Accepted(response, "the file " + file);
                Next(() => WriteSegment(display, file, content, 1, segments, processed));
            });
        }

        private void WriteSegment(MultisenseDisplay display, FileID file, byte[] content, int segment, int segments, Action written)
        {
            if (segment > segments)
            {
                written();
                return;
            }
            byte[] data = content.Skip((segment - 1) * WriteSegmentLength).Take(WriteSegmentLength).ToArray();
            Send(ZensaVelMessageEncoding.CreateWriteFileSegmentNPoll(display.Address, file, (uint)segment, data), (int)ResponseTimeout.SendFile, response =>
            {
                Accepted(response, "segment " + segment + " of " + file);
                ReceptionProgress = 100.0 * segment / segments;
                Next(() => WriteSegment(display, file, content, segment + 1, segments, written));
            });
        }

        private static bool IsDisplayBinary(BinaryType binary)
        {
            return binary.ToString().StartsWith("Dcu") || binary.ToString().StartsWith("Lang");
        }

        /// <summary>
        /// The display's file id of a release binary.
        /// </summary>
        private static FileID BinaryFile(BinaryType binary)
        {
            switch (binary)
            {
                case BinaryType.SpuApp:
                    return FileID.SPUApplicationBinary;
                case BinaryType.DcuApp:
                    return FileID.DCUApplicationBinary;
                case BinaryType.DcuBoot:
                    return FileID.DCUBootloaderBinary;
                case BinaryType.McuFire:
                    return FileID.MCUApplicationBinary;
                case BinaryType.McuRecovery:
                    return FileID.MCURecoveryBinary;
                case BinaryType.McuManufacturing:
                    return FileID.MCUManufacturingTestBinary;
                case BinaryType.McuBoot1:
                    return FileID.MCUBootloader1Binary;
                case BinaryType.McuBoot2:
                    return FileID.MCUBootloader2Binary;
                default:
                    // LangDanish is DanishLanguageFile, LangEnglish2 English2LanguageFile...
                    return (FileID)Enum.Parse(typeof(FileID), binary.ToString().Substring("Lang".Length) + "LanguageFile");
            }
        }

        #endregion

        #region Language

        /// <summary>
        /// Broadcasts the frames of the .ilt file's device language one after the other.
        /// </summary>
        public void StartSetLanguageText(string filePath)
        {
            Begin(MainState.SendingPutCommand, () => SendLanguage(ZensaVelMessageEncoding.CreateSetLanguageTextPoll(filePath), 0));
        }

        private void SendLanguage(List<byte[]> frames, int index)
        {
            ReceptionProgress = 100.0 * index / frames.Count;
            if (index == frames.Count)
            {
                Finish();
                return;
            }
            Broadcast(frames[index], () => SendLanguage(frames, index + 1));
        }

        #endregion
    }
}
