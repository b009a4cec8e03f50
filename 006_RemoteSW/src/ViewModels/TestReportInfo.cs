/*
 * Collects one outcome and one duration for each stress-test run and turns them into a printable
 * WPF FlowDocument. Runs are added through SetTimePerTest into two parallel lists, TestResults and
 * TimeResults, where the entries at the same index describe the same run. Every count,
 * per-category time list, total and mean is worked out on demand by scanning those lists again.
 * Nothing is cached, so each read reflects all runs added so far. CreateReport asks three private
 * builders for DataTables (per-run details, overall summary, failure breakdown) and renders each
 * one as a bordered table with a grey header row.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace RemoteSW.ViewModels
{
    public class TestReportInfo
    {
        /// <summary>
        /// Outcome of one run. Passed is the only success value; every other member counts as a
        /// failure in FailedTests and TimePerFailedTest.
        /// </summary>
        public enum  TestResult
        {
            Passed, 
            FailedTxCanceled,
            FailedTimeout,
            FailedConnectionLost,
            FailedOther,
        };
        /// <summary>
        /// Outcome of each run, index-aligned with TimeResults. The getters loop up to
        /// TimeResults.Count and read this list with the same index, so it must hold at least as
        /// many entries.
        /// </summary>
        public List<TestResult> TestResults { get; set; }
        /// <summary>
        /// Duration of each run, in the order the runs were added.
        /// </summary>
        public List<System.TimeSpan> TimeResults { get; set; }
        /// <summary>
        /// Each count is the length of the matching time list, so every read rebuilds that list
        /// from the raw results.
        /// </summary>
        public int PassedTests
        {
            get { return TimePerPassedTest.Count; }
        }
        /// <summary>
        /// Counts every run that is not Passed. Because the enum has exactly four failure members,
        /// this equals the sum of the four specific failure counts below.
        /// </summary>
        public int FailedTests
        {
            get { return TimePerFailedTest.Count; }
        }
        public int FailedTxCanceledTests
        {
            get { return TimePerFailedTxCanceledTest.Count; }
        }
        public int FailedTimeoutTests
        {
            get { return TimePerFailedTimeoutTest.Count; }
        }
        public int FailedConnectionLostTests
        {
            get { return TimePerFailedConnectionLostTest.Count; }
        }
        public int FailedOtherTests
        {
            get { return TimePerFailedOtherTest.Count; }
        }

        /// <summary>
        /// Total duration of all recorded runs, summed in seconds as doubles. Failed plus passed
        /// covers every run, so this equals the sum of TimeResults. Example: passed runs of 2 s and
        /// 4 s plus a failed run of 3 s give 00:00:09.
        /// </summary>
        public System.TimeSpan TestPeriod
        {
            get
            {
                double timeAux = 0;

                foreach (var item in TimePerFailedTest)
                {
                    timeAux += item.TotalSeconds;
                }
                foreach (var item in TimePerPassedTest)
                {
                    timeAux += item.TotalSeconds;
                }
                return System.TimeSpan.FromSeconds(timeAux);
            }
        }

        /// <summary>
        /// Durations of every run whose result is not Passed, in the order recorded. A new list is
        /// built on each access.
        /// </summary>
        public List<System.TimeSpan> TimePerFailedTest
        {
            get
            {
                List<System.TimeSpan> timerFail = new List<System.TimeSpan>();

                for (int i = 0; i < TimeResults.Count; i++)
                {
                    if(TestResults[i] != TestResult.Passed)
                        timerFail.Add(TimeResults[i]);
                }

                return timerFail;
            }
        }
        /// <summary>
        /// Uses the same index-matching filter as the other per-category lists, keeping only runs
        /// marked FailedConnectionLost.
        /// </summary>
        public List<System.TimeSpan> TimePerFailedConnectionLostTest
        {
            get
            {
                List<System.TimeSpan> timerFail = new List<System.TimeSpan>();

                for (int i = 0; i < TimeResults.Count; i++)
                {
                    if (TestResults[i] == TestResult.FailedConnectionLost)
                        timerFail.Add(TimeResults[i]);
                }

                return timerFail;
            }
        }
        public List<System.TimeSpan> TimePerFailedTimeoutTest
        {
            get
            {
                List<System.TimeSpan> timerFail = new List<System.TimeSpan>();

                for (int i = 0; i < TimeResults.Count; i++)
                {
                    if (TestResults[i] == TestResult.FailedTimeout)
                        timerFail.Add(TimeResults[i]);
                }

                return timerFail;
            }
        }
        public List<System.TimeSpan> TimePerFailedOtherTest
        {
            get
            {
                List<System.TimeSpan> timerFail = new List<System.TimeSpan>();

                for (int i = 0; i < TimeResults.Count; i++)
                {
                    if (TestResults[i] == TestResult.FailedOther)
                        timerFail.Add(TimeResults[i]);
                }

                return timerFail;
            }
        }
        public List<System.TimeSpan> TimePerFailedTxCanceledTest
        {
            get
            {
                List<System.TimeSpan> timerFail = new List<System.TimeSpan>();

                for (int i = 0; i < TimeResults.Count; i++)
                {
                    if (TestResults[i] == TestResult.FailedTxCanceled)
                        timerFail.Add(TimeResults[i]);
                }

                return timerFail;
            }
        }
        /// <summary>
        /// Durations of Passed runs only. PassedTests and MeanTimeOfPassedTests both read this
        /// list.
        /// </summary>
        public List<System.TimeSpan> TimePerPassedTest
        {
            get
            {
                List<System.TimeSpan> timerPassed = new List<System.TimeSpan>();

                for (int i = 0; i < TimeResults.Count; i++)
                {
                    if (TestResults[i] == TestResult.Passed)
                        timerPassed.Add(TimeResults[i]);
                }

                return timerPassed;
            }
        }

        /// <summary>
        /// Average duration of failed runs. The getter is not cached, so TimePerFailedTest is
        /// rebuilt at each reference here. Example: failures of 3 s and 5 s give 00:00:04.
        /// </summary>
        public System.TimeSpan MeanTimeOfFailedTests
        {
            get 
            {
                double timeAux = 0;

                foreach (var item in TimePerFailedTest)
                {
                    timeAux += item.TotalSeconds;
                }
                // With no failures the mean is reported as zero instead of dividing by zero.
                if (TimePerFailedTest.Count > 0)
                {
                    return System.TimeSpan.FromSeconds(timeAux / TimePerFailedTest.Count);
                }
                else
                {
                    return System.TimeSpan.FromSeconds(0);
                }
            }
        }
        /// <summary>
        /// Same calculation as MeanTimeOfFailedTests, but over passed runs; with no passes it also
        /// returns zero.
        /// </summary>
        public System.TimeSpan MeanTimeOfPassedTests
        {
            get 
            {
                double timeAux = 0;

                foreach (var item in TimePerPassedTest)
                {
                    timeAux += item.TotalSeconds;
                }
                if (TimePerPassedTest.Count > 0)
                {
                    return System.TimeSpan.FromSeconds(timeAux / TimePerPassedTest.Count);
                }
                else
                {
                    return System.TimeSpan.FromSeconds(0);
                }
            }
        }

        /// <summary>
        /// Starts with two empty lists, so every count is 0 and both means are zero until runs are
        /// added.
        /// </summary>
        public TestReportInfo()
        {
            TimeResults = new List<System.TimeSpan>();
            TestResults = new List<TestResult>();
        }

        /// <summary>
        /// Adds to both lists together, which keeps each outcome paired with its duration. Adding
        /// to only one list directly would break that pairing.
        /// </summary>
        public void SetTimePerTest(TestResult testResult, System.TimeSpan time)
        {
            TestResults.Add(testResult);
            TimeResults.Add(time);
        }
        /// <summary>
        /// Builds the report in this order: title, then the "Details" heading and per-run table,
        /// then the "Summary" heading and summary table, then the failure breakdown table.
        /// deviceText is appended unchanged to the title line.
        /// </summary>
        public FlowDocument CreateReport(double pageWidth, string deviceText = "")
        {
            var flowDoc = new FlowDocument();

            flowDoc.PageWidth = pageWidth;
            // Setting the column width to the full page width stops FlowDocument from splitting
            // the content into several side-by-side columns.
            flowDoc.ColumnWidth = pageWidth;
            // Thickness order is left, top, right, bottom: 10 on the sides and 30 above and below.
            flowDoc.PagePadding = new Thickness(10, 30, 10, 30);

            var par = new Paragraph();
            par.Inlines.Add("STRESS TEST REPORT: " + deviceText);
            par.FontWeight = FontWeights.ExtraBold;
            par.TextAlignment = TextAlignment.Center;            
            flowDoc.Blocks.Add(par);

             par = new Paragraph();
            par.Inlines.Add("Details");
            par.FontWeight = FontWeights.Bold;
            par.TextAlignment = TextAlignment.Center;
            flowDoc.Blocks.Add(par);


            // All three tables are rendered the same way. Each DataColumn gets one TableColumn and
            // one grey header cell, then each DataRow becomes one row with every value shown
            // through ToString.
            var dataTable = CreateIndividualDataTableReport();

            var tableDoc = new Table();
            tableDoc.Padding = new Thickness(40, 20, 45, 20);
            tableDoc.FontFamily = new FontFamily("Arial");
            tableDoc.FontSize = 12;
            tableDoc.CellSpacing = 0;

            // All rows, header included, go into this single row group, which is later reached as
            // RowGroups[0].
            tableDoc.RowGroups.Add(new TableRowGroup());
            var tableRow = new TableRow();
            var count = 0;

            foreach (DataColumn item in dataTable.Columns)
            {
                var tableCol = new TableColumn();
                tableDoc.Columns.Add(tableCol);

                var paragraph = new TableCell(new Paragraph(new Run(item.ColumnName)));
                paragraph.TextAlignment = TextAlignment.Center;
                paragraph.BorderBrush = Brushes.Black;
                paragraph.BorderThickness = new Thickness(1);
                paragraph.Padding = new Thickness(5);
                paragraph.Background = Brushes.LightGray;

                tableRow.Cells.Add(paragraph);
                count++;
            }
            // The header row is added before any data row, so it stays at the top.
            tableDoc.RowGroups[0].Rows.Add(tableRow);
            var gridLengthConverter = new GridLengthConverter();
            // Star widths share the table width by ratio: 1*, 2* and 3* give ID, result and
            // running time one sixth, one third and one half. These indexes assume the three
            // columns built by CreateIndividualDataTableReport. An index past the last column
            // throws, so changing the columns there means updating these lines.
            tableDoc.Columns[0].Width = (GridLength)gridLengthConverter.ConvertFromString("1*");
            tableDoc.Columns[1].Width = (GridLength)gridLengthConverter.ConvertFromString("2*");
            tableDoc.Columns[2].Width = (GridLength)gridLengthConverter.ConvertFromString("3*");


            // One table row per run, with cells in the DataTable's column order.
            foreach (DataRow rowDoc in dataTable.Rows)
            {
                var tableRowData = new TableRow();
                foreach (var rowData in rowDoc.ItemArray)
                {
                    var paragraphData = new TableCell(new Paragraph(new Run(rowData.ToString())));
                    paragraphData.TextAlignment = TextAlignment.Center;
                    paragraphData.BorderBrush = Brushes.Black;
                    paragraphData.BorderThickness = new Thickness(1);
                    paragraphData.Padding = new Thickness(5);

                    tableRowData.Cells.Add(paragraphData);
                }
                tableDoc.RowGroups[0].Rows.Add(tableRowData);
            }

            flowDoc.Blocks.Add(tableDoc);


            par = new Paragraph();
            par.Inlines.Add("Summary");
            par.FontWeight = FontWeights.Bold;
            par.TextAlignment = TextAlignment.Center;
            flowDoc.Blocks.Add(par);

            // The summary table reuses the same variables. Its six columns must match the six
            // widths set below.
            dataTable = CreateSummaryDataTableReport();

            tableDoc = new Table();
            tableDoc.Padding = new Thickness(40, 20, 45, 20);
            tableDoc.FontFamily = new FontFamily("Arial");
            tableDoc.FontSize = 12;
            tableDoc.CellSpacing = 0;

            tableDoc.RowGroups.Add(new TableRowGroup());
            tableRow = new TableRow();
            count = 0;

            foreach (DataColumn item in dataTable.Columns)
            {
                var tableCol = new TableColumn();
                tableDoc.Columns.Add(tableCol);

                var paragraph = new TableCell(new Paragraph(new Run(item.ColumnName)));
                paragraph.TextAlignment = TextAlignment.Center;
                paragraph.BorderBrush = Brushes.Black;
                paragraph.BorderThickness = new Thickness(1);
                paragraph.Padding = new Thickness(5);
                paragraph.Background = Brushes.LightGray;

                tableRow.Cells.Add(paragraph);
                count++;
            }
            tableDoc.RowGroups[0].Rows.Add(tableRow);
            gridLengthConverter = new GridLengthConverter();
            // Widths of 1:2:1:2:2:1 make nine shares in all. The failed count, passed count and
            // error rate each get one ninth; the two mean-time columns and the total runtime each
            // get two ninths.
            tableDoc.Columns[0].Width = (GridLength)gridLengthConverter.ConvertFromString("1*");
            tableDoc.Columns[1].Width = (GridLength)gridLengthConverter.ConvertFromString("2*");
            tableDoc.Columns[2].Width = (GridLength)gridLengthConverter.ConvertFromString("1*");
            tableDoc.Columns[3].Width = (GridLength)gridLengthConverter.ConvertFromString("2*");
            tableDoc.Columns[4].Width = (GridLength)gridLengthConverter.ConvertFromString("2*");
            tableDoc.Columns[5].Width = (GridLength)gridLengthConverter.ConvertFromString("1*");


            foreach (DataRow rowDoc in dataTable.Rows)
            {
                var tableRowData = new TableRow();
                foreach (var rowData in rowDoc.ItemArray)
                {
                    var paragraphData = new TableCell(new Paragraph(new Run(rowData.ToString())));
                    paragraphData.TextAlignment = TextAlignment.Center;
                    paragraphData.BorderBrush = Brushes.Black;
                    paragraphData.BorderThickness = new Thickness(1);
                    paragraphData.Padding = new Thickness(5);

                    tableRowData.Cells.Add(paragraphData);
                }
                tableDoc.RowGroups[0].Rows.Add(tableRowData);
            }

            flowDoc.Blocks.Add(tableDoc);



            // The failure breakdown table comes straight after the summary table and reuses the
            // same variables.
            dataTable = CreateFailureSummaryDataTableReport();

            tableDoc = new Table();
            tableDoc.Padding = new Thickness(40, 20, 45, 20);
            tableDoc.FontFamily = new FontFamily("Arial");
            tableDoc.FontSize = 12;
            tableDoc.CellSpacing = 0;

            tableDoc.RowGroups.Add(new TableRowGroup());
            tableRow = new TableRow();
            count = 0;

            foreach (DataColumn item in dataTable.Columns)
            {
                var tableCol = new TableColumn();
                tableDoc.Columns.Add(tableCol);

                var paragraph = new TableCell(new Paragraph(new Run(item.ColumnName)));
                paragraph.TextAlignment = TextAlignment.Center;
                paragraph.BorderBrush = Brushes.Black;
                paragraph.BorderThickness = new Thickness(1);
                paragraph.Padding = new Thickness(5);
                paragraph.Background = Brushes.LightGray;

                tableRow.Cells.Add(paragraph);
                count++;
            }
            tableDoc.RowGroups[0].Rows.Add(tableRow);
            gridLengthConverter = new GridLengthConverter();
            // Four equal 1* widths give each failure category a quarter of the table.
            tableDoc.Columns[0].Width = (GridLength)gridLengthConverter.ConvertFromString("1*");
            tableDoc.Columns[1].Width = (GridLength)gridLengthConverter.ConvertFromString("1*");
            tableDoc.Columns[2].Width = (GridLength)gridLengthConverter.ConvertFromString("1*");
            tableDoc.Columns[3].Width = (GridLength)gridLengthConverter.ConvertFromString("1*");



            // A single data row follows, holding the four category counts.
            foreach (DataRow rowDoc in dataTable.Rows)
            {
                var tableRowData = new TableRow();
                foreach (var rowData in rowDoc.ItemArray)
                {
                    var paragraphData = new TableCell(new Paragraph(new Run(rowData.ToString())));
                    paragraphData.TextAlignment = TextAlignment.Center;
                    paragraphData.BorderBrush = Brushes.Black;
                    paragraphData.BorderThickness = new Thickness(1);
                    paragraphData.Padding = new Thickness(5);

                    tableRowData.Cells.Add(paragraphData);
                }
                tableDoc.RowGroups[0].Rows.Add(tableRowData);
            }

            flowDoc.Blocks.Add(tableDoc);


            return flowDoc;
        }
        /// <summary>
        /// Builds one row per recorded run: its zero-based position, a readable outcome text and
        /// its duration.
        /// </summary>
        DataTable CreateIndividualDataTableReport()
        {
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add("ID");
            dataTable.Columns.Add("Test result");
            dataTable.Columns.Add("Running Time");

            for (int i = 0; i < TimeResults.Count; i++)
            {

                DataRow tmpRow = dataTable.NewRow();

                // The ID is the run's position in the lists, so the first run shows as 0.
                tmpRow[0] = i;
                switch (TestResults[i])
                {
                    case TestResult.Passed:
                        tmpRow[1] = "Passed";
                        break;
                    case TestResult.FailedConnectionLost:
                        tmpRow[1] = "Failed - Connection Lost";
                        break;
                    case TestResult.FailedTimeout:
                        tmpRow[1] = "Failed - Timeout expired";
                        break;
                    case TestResult.FailedTxCanceled:
                        tmpRow[1] = "Failed - Transmission Canceled";
                        break;
                    // FailedOther, and any value not listed above, shows as plain "Failed".
                    default:
                        tmpRow[1] = "Failed";
                        break;
                }
                // "c" is the invariant constant TimeSpan format, [-][d.]hh:mm:ss[.fffffff]; 1.5
                // seconds prints as 00:00:01.5000000.
                tmpRow[2] = TimeResults[i].ToString("c");
                dataTable.Rows.Add(tmpRow);
            }
                
            return dataTable;
        }
        /// <summary>
        /// One-row table of totals. Cells are filled by position, so row[0] to row[5] must stay in
        /// the same order as the names in the initializer.
        /// </summary>
        DataTable CreateSummaryDataTableReport()
        {
            DataTable dataTable = new DataTable{Columns ={"TOTAL Failed Files", "Mean failed files transmission time", "Passed Files", "Mean passed files transmission time",
                                                      "Total Runtime","Error rate"}};
             

            
            DataRow row = dataTable.NewRow();

            row[0] = FailedTests.ToString();
            row[1] = MeanTimeOfFailedTests.ToString("c");
            row[2] = PassedTests.ToString();
            row[3] = MeanTimeOfPassedTests.ToString("c");
            row[4] = TestPeriod.ToString("c");
            // The error rate is failed runs over all runs, as a fraction rather than a percentage:
            // 1 failure and 3 passes give 0.25. With no runs the double division is 0/0, which
            // yields NaN instead of throwing.
            row[5] = ((double)((double)FailedTests / ((double)FailedTests + (double)PassedTests))).ToString("0.00");
            dataTable.Rows.Add(row);
                
            return dataTable;
        }

        /// <summary>
        /// One-row table with the count for each specific failure category. Cells are filled by
        /// position, in the same order as the column names.
        /// </summary>
        DataTable CreateFailureSummaryDataTableReport()
        {
            DataTable dataTable = new DataTable { Columns = { "Failed: Cancel transmission", "Failed: Timeout", "Failed: Communication lost", "Failed: Other issues (message format or processing..)" } };



            DataRow row = dataTable.NewRow();

            row[0] = FailedTxCanceledTests.ToString();
            row[1] = FailedTimeoutTests.ToString();
            row[2] = FailedConnectionLostTests.ToString();
            row[3] = FailedOtherTests.ToString();
            dataTable.Rows.Add(row);

            return dataTable;
        }

    }
}
