/*
 * Action settings for a Multisense display: the inherited latching-faults flag plus a byte-valued
 * programmed isolate, equal when both match.
 */
namespace ZensaVel
{
    using System;

    /// <summary>
    /// Device actions class specific for multisense display
    /// </summary>
    public class DeviceActionsMultisenseDisplay : DeviceActions
    {

        /// <summary>
        /// Gets or sets the programmed isolate
        /// </summary>
        public Byte ProgrammedIsolate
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
            DeviceActionsMultisenseDisplay comparee = obj as DeviceActionsMultisenseDisplay;
            // ProgrammedIsolate is compared as a byte, so two different values such as 1 and 2 are
            // unequal even though both are nonzero.
            return comparee != null && this.LatchingFaults == comparee.LatchingFaults && this.ProgrammedIsolate == comparee.ProgrammedIsolate;
        }

        /// <summary>
        /// OVERRIDE
        /// </summary>
        /// <returns>The overriden integer</returns>
        public override int GetHashCode()
        {
            return (this.LatchingFaults ? 1 : 0) | (this.ProgrammedIsolate << 1);
        }
    }
}
