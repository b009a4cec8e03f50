/*
 * Offers two entry points that tag a message as an event or an error and forward it through Log to
 * Logging.DoLog. Both default to High priority and to the placeholder class and method names.
 */
using System;
using System.Diagnostics;

namespace EnterpriseLibraryLogging
{
    public static class LogUtilities
    {
        public static void LogEvent(string eventMessage, LogPriorityID priority = LogPriorityID.High, 
            string className = Constants.NotAvailable,
            string methodName = Constants.NotAvailable)
        {
            Log(eventMessage, LoggingCategory.Event, priority, TraceEventType.Information, className, methodName);
        }
        public static void LogException(Exception exception, LogPriorityID priority = LogPriorityID.High,
            string className = Constants.NotAvailable,
            string methodName = Constants.NotAvailable)
        {
            // The full ToString text is logged, including the stack trace, whereas
            // Logging.LogException keeps only the Message; a null exception throws here, before
            // DoLog's catch is reached.
            Log(exception.ToString(), LoggingCategory.Error, priority, TraceEventType.Error, className, methodName);     
        }

        private static void Log(string message, LoggingCategory loggingCategory, LogPriorityID priority, TraceEventType traceEventType, string className, string methodName)
        {
            Logging.DoLog(new CustomLogEntry() { ErrorDetails = message, LogCategory = loggingCategory, LogPriority = priority, LogEventType = traceEventType, ClassName = className, MethodName = methodName });
        }
    }
}
