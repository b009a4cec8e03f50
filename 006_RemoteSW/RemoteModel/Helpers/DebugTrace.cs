/*
 * Writes one line per event to the .NET trace listeners (the debugger's output by default).
 */
using System;
using System.Diagnostics;

namespace RemoteModel.Helpers
{
    public static class DebugTrace
    {
        public enum TraceType
        {
            Information,
            Error,
            Exception
        }

        public static void WriteLine(TraceType type, string source, string method, string message)
        {
            Trace.WriteLine(string.Format("{0:HH:mm:ss.fff} {1} {2}.{3}: {4}", DateTime.Now, type, source, method, message));
        }
    }
}
