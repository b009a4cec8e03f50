/*
 * Carries one record's text, category, priority, severity and source names into Logging.DoLog,
 * which copies them onto a library LogEntry.
 */
using System.Diagnostics;

namespace EnterpriseLibraryLogging
{
    public class CustomLogEntry
    {
        public string ErrorDetails { get; set; }
        public LoggingCategory LogCategory { get; set; }
        public LogPriorityID LogPriority { get; set; }
        public TraceEventType LogEventType { get; set; }
        public string MethodName { get; set; }
        public string ClassName { get; set; }
    }
}
