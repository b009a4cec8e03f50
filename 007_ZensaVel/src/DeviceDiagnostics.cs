/*
 * Holds a diagnostics state, which starts as Untested when created.
 */
namespace ZensaVel
{
    /// <summary>
    /// Device diagnostics class
    /// </summary>
    public class DeviceDiagnostics
    {
        /// <summary>
        /// Contains Untested or Tested enum
        /// </summary>
        public DiagnosticsType Diagnostics { get; set; }

        public DeviceDiagnostics()
        {
            this.Diagnostics = DiagnosticsType.Untested;
        }
    }
}
