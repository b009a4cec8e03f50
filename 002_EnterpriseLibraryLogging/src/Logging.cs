/*
 * Writes records through an Enterprise Library LogWriter resolved from the container during type
 * initialization. DoLog maps a CustomLogEntry onto a LogEntry with one category, a numeric
 * priority, a severity, a local timestamp and at most one extended property. LogException builds
 * an Error entry from an exception and passes it to DoLog. Failures inside either method are
 * swallowed, so nothing is written and the caller continues.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace EnterpriseLibraryLogging
{
    public class Logging
    {
        private static LogWriter defaultWriter = EnterpriseLibraryContainer.Current.GetInstance<LogWriter>();
        /// <summary>
        /// Writes the given entry through the configured log writer when logging is enabled.
        /// </summary>
        /// <param name="logEntry"></param>
        public static void DoLog(CustomLogEntry logEntry)
        {
            try
            {
                if (defaultWriter.IsLoggingEnabled())
                {
                    //Create a dictionary and log the additional detail about the error
                    Dictionary<string, object> extendedProperties = new Dictionary<string, object>();
                    if (!string.IsNullOrEmpty(logEntry.MethodName) || !string.IsNullOrEmpty(logEntry.ClassName))
                    {
                        // The method name is the key and the class name is the value, so one pair
                        // holds both; a null method name becomes an empty key because Dictionary
                        // rejects null keys.
                        extendedProperties.Add(logEntry.MethodName ?? string.Empty, logEntry.ClassName);
                    }
                    LogEntry logE = new LogEntry();
                    {
                        logE.Message = logEntry.ErrorDetails;
                        logE.Categories = new[] { logEntry.LogCategory.ToString() };
                        // The enum values pass through unchanged, so High becomes priority 7.
                        logE.Priority = (int)(logEntry.LogPriority);
                        logE.Severity = logEntry.LogEventType;
                        logE.TimeStamp = DateTime.Now;
                        logE.ExtendedProperties = extendedProperties;
                        defaultWriter.Write(logE);
                    }
                }
            }
            catch
            {
            }
        }   
        public static void LogException(Exception ex, string className, string methodName)
        {
            try
            {
                // Only ex.Message is kept, so the stack trace is not written.
                DoLog(new CustomLogEntry() { ErrorDetails = ex.Message, LogCategory = LoggingCategory.Error, LogPriority = LogPriorityID.High, LogEventType = System.Diagnostics.TraceEventType.Error, ClassName = className, MethodName = methodName });
            }
            catch
            {
            }
        }
    }
}
