// Stand-in for Enterprise Library's LogWriter (not served): with no logging configuration, every
// entry goes to each listener in System.Diagnostics.Trace.Listeners, its categories as the source.
using System.Diagnostics;
using System.Linq;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    public class LogWriter
    {
        public bool IsLoggingEnabled()
        {
            return true;
        }

        public void Write(LogEntry log)
        {
            string text = log.TimeStamp.ToString("o") + " Priority " + log.Priority + ": " + log.Message
                + string.Concat(log.ExtendedProperties.Select(p => " [" + p.Key + " " + p.Value + "]"));
            foreach (TraceListener listener in Trace.Listeners)
            {
                listener.TraceEvent(new TraceEventCache(), string.Join(", ", log.Categories), log.Severity, 0, text);
                if (Trace.AutoFlush)
                    listener.Flush();
            }
        }
    }
}
