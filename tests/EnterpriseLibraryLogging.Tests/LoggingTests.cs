/*
 * Checks that LogUtilities and Logging write their events to the System.Diagnostics trace
 * listeners, by capturing what reaches Trace while one logging call runs. Logged adds a capturing
 * listener, runs the call, removes the listener and returns the joined text. The facts then look
 * for the event header, the priority number, the message and the bracketed method and class names.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Xunit;

namespace EnterpriseLibraryLogging.Tests
{
    public class LoggingTests
    {
        /// <summary>
        /// Keeps every Write and WriteLine string in order, so the pieces of one event can be
        /// joined back into a single string.
        /// </summary>
        private class Listener : TraceListener
        {
            public readonly List<string> Lines = new List<string>();
            public override void Write(string message) { Lines.Add(message); }
            public override void WriteLine(string message) { Lines.Add(message); }
        }

        private static string Logged(Action log)
        {
            Listener listener = new Listener();
            Trace.Listeners.Add(listener);
            // Trace.Listeners is shared by the whole process, so the finally removes the listener
            // even when the call throws; otherwise it would go on capturing in later tests.
            try { log(); } finally { Trace.Listeners.Remove(listener); }
            return string.Join("", listener.Lines);
        }

        [Fact]
        public void EventAndExceptionReachTheTraceListeners()
        {
            string text = Logged(() => LogUtilities.LogEvent("pump started", LogPriorityID.Low, "Pump", "Start"));
            Assert.StartsWith("Event Information: 0 :", text);
            Assert.Contains("Priority 3: pump started [Start Pump]", text);

            text = Logged(() => LogUtilities.LogException(new InvalidOperationException("no flow"), className: "Pump", methodName: "Run"));
            Assert.StartsWith("Error Error: 0 :", text);
            Assert.Contains("Priority 7: System.InvalidOperationException: no flow [Run Pump]", text);
        }

        [Fact]
        public void LoggingLogExceptionKeepsOnlyTheMessage()
        {
            Assert.Contains("Priority 7: no flow [Run Pump]", Logged(() => Logging.LogException(new Exception("no flow"), "Pump", "Run")));
            // A class name without a method name is still logged.
            Assert.EndsWith("Priority 7: no flow [ Pump]", Logged(() => Logging.LogException(new Exception("no flow"), "Pump", null)));
            // Without class or method names no extended property is written.
            Assert.EndsWith("Priority 7: tick", Logged(() => LogUtilities.LogEvent("tick", className: "", methodName: "")));
        }
    }
}
