/*
 * Writes detector chart recordings to disk and reads them back. CSV output goes through a single
 * StreamWriter held in Writer: OpenWriter creates it, the builders append a common header and a
 * body for each detector type, and CloseWriter ends it. .rcw files are handed whole to
 * ChartRecordSerializer under an en-GB culture. For ModuLaser recordings split over several files,
 * CreateModuLaserChartRecordCSVFilePart opens a part and leaves Writer open, so
 * WriteModuLaserCSVFileData and WriteChartRecordCSVEndFile can add rows and an end marker before
 * CloseWriter. Every failure is traced and rethrown as a new Exception carrying only a translated
 * message.
 */
using RemoteModel.Helpers;
using RemoteModel.Model;
using RemoteSW.Languages;
using RemoteSW.Views;
using ZensaVel;
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;

namespace RemoteSW.ViewModels
{
    public class ChartRecordFilesManager
    {
        #region Properties

        /// <summary>
        /// Translator engine for the messages.
        /// </summary>
        private ITranslator _translator { get; set; }

        /// <summary>
        /// Normal writer used to save chart files. .csv or .rcw files.
        /// </summary>
        public StreamWriter Writer { get; private set; }

        public ChartRecordFilesManager(ITranslator translator)
        {
            _translator = translator;
        }

        /// <summary>
        /// Opens the writer on the specified file (UTF8 with BOM, auto flush).
        /// </summary>
        /// <param name="filePath"></param>
        public void OpenWriter(string filePath)
        {
            // The false argument overwrites any existing file instead of appending, and
            // UTF8Encoding(true) writes a byte order mark first. Each call replaces Writer without
            // closing a previous one.
            Writer = new StreamWriter(filePath, false, new UTF8Encoding(true));
            // AutoFlush pushes every WriteLine to disk at once, so a file written row by row holds
            // everything written so far.
            Writer.AutoFlush = true;
        }

        public void CloseWriter()
        {
            // Close leaves Writer set to the closed instance; any later write through it throws
            // until OpenWriter runs again.
            if (Writer != null)
                Writer.Close();
        }
        #endregion

        #region Save Chart Record Files
        /// <summary>
        /// Saves the complete chart record file (all the samples) using the extension specified in the filePath.
        /// Supported Chart Record files: .csv, .rcw.
        /// NOTE. Always add the file extension to the filePath. It is used to determine what writer to use.
        /// If no extension is found in the file name, the method could NOT write the file correctly!!!
        /// </summary>
        /// <param name="filePath"></param>
        public void SaveCompleteChartRecordFile(string filePath, ChartRecord chartRecord, Detector detector)
        {
            // The extension test is case-sensitive, so a path ending in ".CSV" or ".RCW" is
            // rejected. An unsupported extension throws the same translated message used for write
            // failures.
            if (filePath.EndsWith(".rcw"))
                SaveCompleteChartRecordRCWFile(filePath, chartRecord, detector);
            else if (filePath.EndsWith(".csv"))
                SaveCompleteChartRecordCSVFile(filePath, chartRecord, detector);
            else
                throw new Exception(_translator["ERR_IO_XMLWRITEPERMISSIONS"]);
        }

        /// <summary>
        /// Saves the complete chart record file (all the samples) as Remote Chart Record (.rcw).
        /// (Xml, UTF8) to the specified file.
        /// </summary>
        /// <param name="filePath">The file to write to.</param>
        /// <param name="chartRecord">Chart Record object to save.</param>
        /// <param name="detector">Reference of the detector associated with the Chart object passed in the previous parameter.</param>
        public void SaveCompleteChartRecordRCWFile(string filePath, ChartRecord chartRecord, Detector detector)
        {
            SerializableChartRecord serial = new SerializableChartRecord(chartRecord, detector);

            // The thread culture is saved here and restored in finally, so the user's culture
            // returns even when serialization fails.
            CultureInfo tmpCulture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // en-GB is forced while serializing so that any culture-dependent formatting
                // inside the serializer is the same on every machine; OpenChartRecordFile reads
                // under the same culture.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");

                ChartRecordSerializer serializer = new ChartRecordSerializer();
                serializer.Serialize(filePath, serial);

                DebugTrace.WriteLine(DebugTrace.TraceType.Information, this.ToString(), "SaveRCWChartRecordFile", "Writing RCW file...");
            }
            catch (Exception e)
            {
                DebugTrace.WriteLine(DebugTrace.TraceType.Error, this.ToString(), "SaveRCWChartRecordFile", "Error saving Chart record .rcw file. Exception: " + e.Message);
                // The original exception message only reaches the trace; callers get the
                // translated text.
                throw new Exception(_translator["ERR_IO_XMLWRITEPERMISSIONS"]);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = tmpCulture;
            }
        }

        /// <summary>
        /// Saves the complete chart record file (all the samples) as a Comma Separated Values (.csv) to the specified file.
        /// OPTIONAL PARAMETERS. They are used for HSSD2 only.
        /// </summary>
        /// <param name="filePath">The file to write to.</param>
        /// <param name="chartRecord">Chart Record object to save.</param>
        /// <param name="detector">Reference of the detector associated with the Chart object passed in the previous parameter.</param>
        /// <param name="hssd2Flow1">Flow Pipe 1 Calibration Status (Enable/Disable)</param>
        /// <param name="hssd2Flow2">Flow Pipe 2 Calibration Status (Enable/Disable)</param>
        /// <param name="hssd2Flow3">Flow Pipe 3 Calibration Status (Enable/Disable)</param>
        /// <param name="hssd2Flow4">Flow Pipe 4 Calibration Status (Enable/Disable)</param>
        public void SaveCompleteChartRecordCSVFile(string filePath, ChartRecord chartRecord, Detector detector,
            string hssd2Flow1 = "(Enable)", string hssd2Flow2 = "(Enable)", string hssd2Flow3 = "(Enable)", string hssd2Flow4 = "(Enable)")
        {
            try
            {
                // The file is opened before any content is built. If WriteCSVFileContent throws
                // midway, the catch still closes the file, and whatever was already flushed stays
                // in it.
                OpenWriter(filePath);
                DebugTrace.WriteLine(DebugTrace.TraceType.Information, this.ToString(), "SaveCSVChartRecordFile", "Opening file...");
                // The four flow strings only reach the file when the detector is an Hssd2Detector
                // with Flow4 traces; every other case ignores them.
                WriteCSVFileContent(detector, hssd2Flow1, hssd2Flow2, hssd2Flow3, hssd2Flow4);
                CloseWriter();
                DebugTrace.WriteLine(DebugTrace.TraceType.Information, this.ToString(), "SaveCSVChartRecordFile", "Closing file...");
            }
            catch (Exception e)
            {
                CloseWriter();
                DebugTrace.WriteLine(DebugTrace.TraceType.Error, this.ToString(), "SaveRCWChartRecordFile", "Error saving Chart record .csv file. Exception: " + e.Message);
                throw new Exception(_translator["ERR_IO_XMLWRITEPERMISSIONS"]);
            }
        }

        public void CreateModuLaserChartRecordCSVFilePart(MultisenseDetector detector, string filePath, int filePart, double totalFiles)
        {
            try
            {
                // Opens a new part file, writes its part number, title line and the ModuLaser
                // column titles, then returns with Writer still open for the rows.
                OpenWriter(filePath);
                DebugTrace.WriteLine(DebugTrace.TraceType.Information, this.ToString(), "CreateModuLaserChartRecordCSVFilePart", "Opening file...");
                // The leading \n gives a blank first line. totalFiles is a double, so it prints in
                // the current culture; for example, 3 prints as "3".
                Writer.WriteLine("\nPart " + filePart + " of " + totalFiles);
                // Unlike the complete-file header, this uses the raw DeviceType name and writes no
                // start, end or rate lines.
                Writer.WriteLine("\n" + _translator["COMMON_CHARTRECORDER"] + " - " + detector.Settings.DevInfo.DeviceType.ToString() + " (" + detector.Address.ToString("000") + ")\n");
                Writer.WriteLine(CreateModuLaserCSVFileHeaders());
                DebugTrace.WriteLine(DebugTrace.TraceType.Information, this.ToString(), "CreateModuLaserChartRecordCSVFilePart", "Writting CSV headers...");
            }
            catch (Exception e)
            {
                DebugTrace.WriteLine(DebugTrace.TraceType.Error, this.ToString(), "CreateModuLaserChartRecordCSVFilePart", "Error saving Chart record .csv file. Exception: " + e.Message);
                throw new Exception(_translator["ERR_IO_XMLWRITEPERMISSIONS"]);
            }
        }

        #region Auxiliar Methods

        /// <summary>
        /// OPTIONAL PARAMETERS. They are used for HSSD2 only.
        /// </summary>
        /// <param name="detector"></param>
        /// <param name="hssd2Flow1"></param>
        /// <param name="hssd2Flow2"></param>
        /// <param name="hssd2Flow3"></param>
        /// <param name="hssd2Flow4"></param>
        private void WriteCSVFileContent(Detector detector, string hssd2Flow1 = "(Enable)", string hssd2Flow2 = "(Enable)", string hssd2Flow3 = "(Enable)", string hssd2Flow4 = "(Enable)")
        {
            // The detector's exact runtime type picks the body. A type derived from Hssd2Detector
            // or TelrovexDetector is not matched and falls to the ModuLaser branch, which casts to
            // MultisenseDetector.
            Type firstType = detector.GetType();

            // The common header always comes first: two line breaks after the title, then one
            // after each of the three info lines.
            Writer.WriteLine(CreateCommonCSVFileHeader(detector));
            DebugTrace.WriteLine(DebugTrace.TraceType.Information, this.ToString(), "GetCSVFileContent", "Writting CSV headers...");

            string csvFileContent = "";

            // The HSSD2 and Telrovex bodies are built as one string and written with a single
            // WriteLine, while the ModuLaser branch writes row by row.
            if (firstType == typeof(Hssd2Detector))
            {
                csvFileContent += CreateHSSD2CSVFileContent(detector, hssd2Flow1, hssd2Flow2, hssd2Flow3, hssd2Flow4);
                Writer.WriteLine(csvFileContent);

            }
            else if (firstType == typeof(TelrovexDetector))
            {
                csvFileContent += CreateTelrovexCSVFileContent(detector);
                Writer.WriteLine(csvFileContent);
            }  
            else //Multi-Sense ModuLaser
                WriteCompleteModuLaserCSVFileContent(detector);
        }

        /// <summary>
        /// Formats the csv common chart record file header (same for all detectors)
        /// </summary>
        /// <returns>string with the whole file header</returns>
        private string CreateCommonCSVFileHeader(Detector detector)
        {
            EnumValueToXMLDecriptionConverter enumValueToXMLDecriptionConverter = new EnumValueToXMLDecriptionConverter();
            // The device type is converted with the invariant culture, and the address is padded
            // to three digits; for example, 12 becomes "012".
            string chartRecordFileCSVHeader = _translator["COMMON_CHARTRECORDER"]
                            + " - " + enumValueToXMLDecriptionConverter.Convert(detector.Settings.DevInfo.DeviceType, typeof(DeviceType), null, CultureInfo.InvariantCulture)
                            + " (" + detector.Address.ToString("000") + ")\n\n";

            // Start and end times use the current culture's short date ("d") and short time ("t")
            // patterns in separate columns, so they follow whatever culture is active when the
            // file is written.
            chartRecordFileCSVHeader += _translator["CR_TRACE_START"] + "," + detector.Chart.OldestSample.ToString("d") + "," + detector.Chart.OldestSample.ToString("t") + "\n";
            chartRecordFileCSVHeader += _translator["CR_TRACE_END"] + "," + detector.Chart.NewestSample.ToString("d") + "," + detector.Chart.NewestSample.ToString("t") + "\n";
            // The chart rate is rounded to a whole number (2.6 becomes "3") and followed by the
            // translated seconds unit.
            chartRecordFileCSVHeader += _translator["CHART_RECORD_RATE"] + "," + detector.Chart.ChartRate.ToString("0") + " " + _translator["E_AUX_SEC"] + "\n";
            return chartRecordFileCSVHeader;
        }

        /// <summary>
        /// Gets the CSV file contents for a HSSD2 Chart Record data.
        /// OPTIONAL PARAMETERS. They are used for HSSD2 only.
        /// </summary>
        /// <param name="detector"></param>
        /// <param name="hssd2Flow1">Flow Pipe 1 Calibration Status (Enable/Disable)</param>
        /// <param name="hssd2Flow2">Flow Pipe 2 Calibration Status (Enable/Disable)</param>
        /// <param name="hssd2Flow3">Flow Pipe 3 Calibration Status (Enable/Disable)</param>
        /// <param name="hssd2Flow4">Flow Pipe 4 Calibration Status (Enable/Disable)</param>
        /// <returns></returns>
        private string CreateHSSD2CSVFileContent(Detector detector, string hssd2Flow1 = "(Enable)", string hssd2Flow2 = "(Enable)", string hssd2Flow3 = "(Enable)", string hssd2Flow4 = "(Enable)")
        {
            TelrovexChartRecord chart;

            // Both branches store the same Chart object, typed as TelrovexChartRecord; the
            // HSSD2-only flows are reached through casts inside the loops.
            if ((detector as Hssd2Detector).Chart is HSSD2ChartRecord)
                chart = (detector as Hssd2Detector).Chart as HSSD2ChartRecord;
            else
                chart = (detector as Hssd2Detector).Chart as TelrovexChartRecord;
            string csvFileContent = "";

            // The sample count line is followed by a blank line before the column titles.
            csvFileContent += _translator["BV_NUM_SAMPLES"] + "," + chart.NumberOfSamples + "\n\n";

            // TracesType fixes the column set: Fire writes level and fire 1, Flow4 writes level
            // and four pipe flows, and Live writes level, fire 1 and the flows.
            switch (chart.TracesType)
            {
                case TelrovexChartRecord.SampleType.Fire:
                    csvFileContent += _translator["COMMON_DATE"] + ",";
                    csvFileContent += _translator["BV_TIME"] + ",";
                    csvFileContent += _translator["CR_DETECTOR_LEVEL"] + ",";
                    csvFileContent += _translator["DS_LEVELS_FIRE1"] + "\n";

                    // NumberOfSamples bounds every index, so each trace list read in the loop must
                    // hold at least that many points. Date and long time ("T") come from each
                    // DetectorLevel point's X, and Y values use "0.0", so 12.345 becomes "12.3".
                    for (int i = 0; i < chart.NumberOfSamples; i++)
                    {
                        csvFileContent += chart.DetectorLevel[i].X.ToString("d") + ",";
                        csvFileContent += chart.DetectorLevel[i].X.ToString("T") + ",";
                        csvFileContent += chart.DetectorLevel[i].Y.ToString("0.0") + ",";
                        csvFileContent += chart.Fire1[i].Y.ToString("0.0") + "\n";
                    }
                    break;
                case TelrovexChartRecord.SampleType.Flow4:
                    // Each pipe's calibration status is written as passed, defaulting to
                    // "(Enable)", above the column titles.
                    csvFileContent += _translator["DS_FLOW_PIPE"] + " 1," + hssd2Flow1 + "\n";
                    csvFileContent += _translator["DS_FLOW_PIPE"] + " 2," + hssd2Flow2 + "\n";
                    csvFileContent += _translator["DS_FLOW_PIPE"] + " 3," + hssd2Flow3 + "\n";
                    csvFileContent += _translator["DS_FLOW_PIPE"] + " 4," + hssd2Flow4 + "\n\n";
                    csvFileContent += _translator["COMMON_DATE"] + ",";
                    csvFileContent += _translator["BV_TIME"] + ",";
                    csvFileContent += _translator["CR_DETECTOR_LEVEL"] + ",";
                    csvFileContent += _translator["FID_CURRENT_FLOW1"] + ",";
                    csvFileContent += _translator["FID_CURRENT_FLOW2"] + ",";
                    csvFileContent += _translator["FID_CURRENT_FLOW3"] + ",";
                    csvFileContent += _translator["FID_CURRENT_FLOW4"] + "\n";
                    for (int i = 0; i < chart.NumberOfSamples; i++)
                    {
                        csvFileContent += chart.DetectorLevel[i].X.ToString("d") + ",";
                        csvFileContent += chart.DetectorLevel[i].X.ToString("T") + ",";
                        csvFileContent += chart.DetectorLevel[i].Y.ToString("0.0") + ",";
                        csvFileContent += chart.Flow[i].Y.ToString("0.0") + ",";
                        // Flows 2 to 4 exist only on HSSD2ChartRecord, and the last of them ends
                        // the row.
                        if (chart is HSSD2ChartRecord)
                        {
                            csvFileContent += (chart as HSSD2ChartRecord).Flow2[i].Y.ToString("0.0") +",";
                            csvFileContent += (chart as HSSD2ChartRecord).Flow3[i].Y.ToString("0.0") +",";
                            csvFileContent += (chart as HSSD2ChartRecord).Flow4[i].Y.ToString("0.0") + "\n";
                        }
                        else
                            csvFileContent += "\n";
                    }
                    break;
                case TelrovexChartRecord.SampleType.Live:
                    csvFileContent += _translator["COMMON_DATE"] + ",";
                    csvFileContent += _translator["BV_TIME"] + ",";
                    csvFileContent += _translator["CR_DETECTOR_LEVEL"] + ",";
                    csvFileContent += _translator["DS_LEVELS_FIRE1"] + ",";
                    csvFileContent += _translator["FID_CURRENT_FLOW1"] + ",";
                    csvFileContent += _translator["FID_CURRENT_FLOW2"] + ",";
                    csvFileContent += _translator["FID_CURRENT_FLOW3"] + ",";
                    csvFileContent += _translator["FID_CURRENT_FLOW4"] + "\n";
                    for (int i = 0; i < chart.NumberOfSamples; i++)
                    {
                        csvFileContent += chart.DetectorLevel[i].X.ToString("d") + ",";
                        csvFileContent += chart.DetectorLevel[i].X.ToString("T") + ",";
                        csvFileContent += chart.DetectorLevel[i].Y.ToString("0.0") + ",";
                        csvFileContent += chart.Fire1[i].Y.ToString("0.0") + ",";
                        csvFileContent += chart.Flow[i].Y.ToString("0.0") + ",";
                        if (chart is HSSD2ChartRecord)
                        {
                            csvFileContent += (chart as HSSD2ChartRecord).Flow2[i].Y.ToString("0.0") + ",";
                            csvFileContent += (chart as HSSD2ChartRecord).Flow3[i].Y.ToString("0.0") + ",";
                            csvFileContent += (chart as HSSD2ChartRecord).Flow4[i].Y.ToString("0.0") + "\n";
                        }
                        else
                            csvFileContent += "\n";
                    }
                    break;
            }
            return csvFileContent;
        }

        /// <summary>
        /// Gets the CSV file contents for an Telrovex Chart Record data.
        /// </summary>
        /// <param name="detector"></param>
        /// <returns></returns>
        private string CreateTelrovexCSVFileContent(Detector detector)
        {
            TelrovexChartRecord chart = (detector as TelrovexDetector).Chart as TelrovexChartRecord;

            string csvFileContent = "";

            // The Telrovex body always starts with the sample count and then the date, time and
            // level titles; each TracesType case appends its remaining titles and ends the line.
            csvFileContent += _translator["BV_NUM_SAMPLES"] + "," + chart.NumberOfSamples + "\n\n";

            csvFileContent += _translator["COMMON_DATE"] + ",";
            csvFileContent += _translator["BV_TIME"] + ",";
            csvFileContent += _translator["CR_DETECTOR_LEVEL"] + ",";

            switch (chart.TracesType)
            {
                case TelrovexChartRecord.SampleType.Fire:
                    csvFileContent += _translator["DS_LEVELS_FIRE1"] + "\n";
                    for (int i = 0; i < chart.NumberOfSamples; i++)
                    {
                        csvFileContent += chart.DetectorLevel[i].X.ToString("d") + ",";
                        csvFileContent += chart.DetectorLevel[i].X.ToString("T") + ",";
                        csvFileContent += chart.DetectorLevel[i].Y.ToString("0.0") + ",";
                        csvFileContent += chart.Fire1[i].Y.ToString("0.0") + "\n";
                    }
                    break;
                // Flow1 adds a single flow column, taken from Flow.
                case TelrovexChartRecord.SampleType.Flow1:
                    csvFileContent += _translator["FID_CURRENT_FLOW1"] + "\n";
                    for (int i = 0; i < chart.NumberOfSamples; i++)
                    {
                        csvFileContent += chart.DetectorLevel[i].X.ToString("d") + ",";
                        csvFileContent += chart.DetectorLevel[i].X.ToString("T") + ",";
                        csvFileContent += chart.DetectorLevel[i].Y.ToString("0.0") + ",";
                        csvFileContent += chart.Flow[i].Y.ToString("0.0") + "\n";
                    }
                    break;
                // Live combines both traces: fire 1, then flow.
                case TelrovexChartRecord.SampleType.Live:
                    csvFileContent += _translator["DS_LEVELS_FIRE1"] + ",";
                    csvFileContent += _translator["FID_CURRENT_FLOW1"] + "\n";
                    for (int i = 0; i < chart.NumberOfSamples; i++)
                    {
                        csvFileContent += chart.DetectorLevel[i].X.ToString("d") + ",";
                        csvFileContent += chart.DetectorLevel[i].X.ToString("T") + ",";
                        csvFileContent += chart.DetectorLevel[i].Y.ToString("0.0") + ",";
                        csvFileContent += chart.Fire1[i].Y.ToString("0.0") + ",";
                        csvFileContent += chart.Flow[i].Y.ToString("0.0") + "\n";
                    }
                    break;
            }
            return csvFileContent;
        }

        /// <summary>
        /// Writes the CSV file contents (header and data) for a ModuLaser Chart Record data.
        /// </summary>
        /// <param name="detector"></param>
        private void WriteCompleteModuLaserCSVFileContent(Detector detector)
        {
            // The sample count and column titles go out in one WriteLine; then every sample from 0
            // up to NumberOfSamples is written by WriteModuLaserCSVFileData.
            MultisenseChartRecord chart = (detector as MultisenseDetector).Chart as MultisenseChartRecord;

            string csvFileContent = "";

            csvFileContent += _translator["BV_NUM_SAMPLES"] + "," + chart.NumberOfSamples + "\n\n";

            csvFileContent += CreateModuLaserCSVFileHeaders();

            Writer.WriteLine(csvFileContent);
            DebugTrace.WriteLine(DebugTrace.TraceType.Information, this.ToString(), "CreateModuLaserCSVFileContent", "Writting CSV ModuLaser headers...");

            WriteModuLaserCSVFileData(0, chart.NumberOfSamples, chart);
        }

        /// <summary>
        /// Shared by complete files and part files, so both carry the same nine columns. Level
        /// columns name the percentage unit, flow names LPM and temperature names degrees; the
        /// trailing \n makes WriteLine leave a blank line after the titles.
        /// </summary>
        private string CreateModuLaserCSVFileHeaders()
        {
            string csvFileContent = "";

            csvFileContent += _translator["COMMON_DATE"] + ",";
            csvFileContent += _translator["BV_TIME"] + ",";
            csvFileContent += _translator["CR_DETECTOR_LEVEL"] + " (" + _translator["COMMON_LEVEL_UNITS_PERCENTAGE"] + "),";
            csvFileContent += _translator["DS_LEVELS_FIRE2"] + " (" + _translator["COMMON_LEVEL_UNITS_PERCENTAGE"] + "),";
            csvFileContent += _translator["DS_LEVELS_FIRE1"] + " (" + _translator["COMMON_LEVEL_UNITS_PERCENTAGE"] + "),";
            csvFileContent += _translator["DS_LEVELS_PREALARM"] + " (" + _translator["COMMON_LEVEL_UNITS_PERCENTAGE"] + "),";
            csvFileContent += _translator["DS_LEVELS_AUX"] + " (" + _translator["COMMON_LEVEL_UNITS_PERCENTAGE"] + "),";
            csvFileContent += _translator["BV_FLOW"] + " (" + _translator["COMMON_FLOW_UNIT_LPM"] + "),";
            csvFileContent += _translator["BV_TEMPERATURE"] + " (" + _translator["COMMON_TEMPERATURE_UNITS_DEGREE"] + ")\n";
            return csvFileContent;
        }

        /// <summary>
        /// from is inclusive and to is exclusive: from 100 and to 200 write rows 100 to 199. Each
        /// row is written as soon as it is built and the buffer is then cleared, so only one row is
        /// held at a time however many samples there are.
        /// </summary>
        public void WriteModuLaserCSVFileData(int from, int to, MultisenseChartRecord msChart)
        {
            string csvFileContent = "";

            for (int i = from; i < to; i++)
            {

                csvFileContent += msChart.DetectorLevel[i].X.ToString("d") + ",";
                csvFileContent += msChart.DetectorLevel[i].X.ToString("T") + ",";
                csvFileContent += msChart.DetectorLevel[i].Y.ToString("0.0") + ",";
                csvFileContent += msChart.Fire2[i].Y.ToString("0.0") + ",";
                csvFileContent += msChart.Fire1[i].Y.ToString("0.0") + ",";
                csvFileContent += msChart.PreAlarm[i].Y.ToString("0.0") + ",";
                csvFileContent += msChart.Aux[i].Y.ToString("0.0") + ",";
                csvFileContent += msChart.Flow[i].Y.ToString("0.0") + ",";
                // Temperature closes the row with no trailing comma; WriteLine supplies the line
                // end.
                csvFileContent += msChart.Temperature[i].Y.ToString("0.0");
                Writer.WriteLine(csvFileContent);
                csvFileContent = "";
                // Traces each sample as i/to; for the example above, the last row traces "Writing
                // sample 199/200".
                DebugTrace.WriteLine(DebugTrace.TraceType.Information, this.ToString(), "CreateModuLaserCSVFileData", "Writing sample " + i + "/" + to);
            }

        }

        /// <summary>
        /// Marks the end of a complete file; the overload below marks the end of one part.
        /// </summary>
        public void WriteChartRecordCSVEndFile()
        {
            Writer.WriteLine("Chart Record [END]");
        }

        public void WriteChartRecordCSVEndFile(int partFile)
        {
            Writer.WriteLine("Chart Record Part " + partFile + " [END]");
        }

        #endregion
        #endregion

        #region Open Chart Record Files

        public void OpenChartRecordFile(string filePath, out Detector detector)
        {
            CultureInfo tmpCulture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // Deserialization runs under en-GB, the same culture
                // SaveCompleteChartRecordRCWFile writes with.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");

                ChartRecordSerializer chartRecordSerializer = new ChartRecordSerializer();
                SerializableChartRecord cr = chartRecordSerializer.Deserialize(filePath);
                DebugTrace.WriteLine(DebugTrace.TraceType.Information, this.ToString(), "OpenChartRecordFile", "Opening RCW file...");

                // The culture is restored right after reading, so the detector is built under the
                // user's culture; finally restores it again on the failing path.
                Thread.CurrentThread.CurrentCulture = tmpCulture;

                // A MultisenseDetector at address 0 is the fallback when the chart matches none of
                // the three types.
                detector = new MultisenseDetector(0);

                if (cr.Chart is MultisenseChartRecord)
                    detector = new MultisenseDetector(cr.DeviceAddress);
                else if (cr.Chart is HSSD2ChartRecord)
                    detector = new Hssd2Detector(cr.DeviceAddress);
                else if (cr.Chart is TelrovexChartRecord)
                    detector = new TelrovexDetector(cr.DeviceAddress);
                // Only the description and the chart are restored from the file; all other
                // detector settings keep their defaults.
                detector.Settings.DevInfo.DeviceText = cr.DeviceDescription;
                detector.Chart = cr.Chart;
                // The flag is set on the loaded chart so that the recording is marked as holding
                // samples.
                detector.Chart.AreSamples = true;

            }
            catch (Exception e)
            {
                // On failure, detector is still given a blank MultisenseDetector at address 0, and
                // the translated ERR_SAVE_OPENFILE message is thrown; the cause only reaches the
                // trace.
                detector = new MultisenseDetector(0);
                DebugTrace.WriteLine(DebugTrace.TraceType.Error, this.ToString(), "OpenChartRecordFile", "Error opening Chart record file. Exception: " + e.Message);
                throw new Exception(_translator["ERR_SAVE_OPENFILE"]);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = tmpCulture;
            }
        }
        #endregion
    }
}
