/*
 * Action settings for a Multisense detector: latching faults from the base plus latching alarms,
 * equal only when both flags match.
 */
namespace ZensaVel
{
    /// <summary>
    /// Device actions class specific for multisense detector
    /// </summary>
    public class DeviceActionsMultisenseDetector : DeviceActions
    {

        /// <summary>
        /// Gets or sets a value indicating whether device should show latching alarms
        /// </summary>
        public bool LatchingAlarms
        {
            get;
            set;
        }

        /// <summary>
        /// Over
        /// </summary>
        /// <param name="obj">anonymous thing</param>
        /// <returns>compare result</returns>
        public override bool Equals(object obj)
        {
            DeviceActionsMultisenseDetector comparee = obj as DeviceActionsMultisenseDetector;
            // Both flags must agree, so faults true and alarms false against faults true and
            // alarms true gives false.
            return comparee != null && this.LatchingFaults == comparee.LatchingFaults && this.LatchingAlarms == comparee.LatchingAlarms;
        }

        /// <summary>
        /// OVERRIDE
        /// </summary>
        /// <returns>The overriden integer</returns>
        public override int GetHashCode()
        {
            return (this.LatchingFaults ? 1 : 0) | (this.LatchingAlarms ? 2 : 0);
        }
    }
}
