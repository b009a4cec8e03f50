// Logs an event and an exception; a console trace listener shows what the log writer receives.
// Usage: dotnet run --project examples/EnterpriseLibraryLogging.Example
using System;
using System.Diagnostics;
using EnterpriseLibraryLogging;

Trace.Listeners.Add(new ConsoleTraceListener());
LogUtilities.LogEvent("Example started", LogPriorityID.Low, "Program", "Main");
try
{
    throw new InvalidOperationException("Something went wrong");
}
catch (Exception ex)
{
    LogUtilities.LogException(ex, className: "Program", methodName: "Main");
}
