/*
 * Display input/output settings that add a list of APIC functions, three by ApicsNumber, to the
 * inherited inputs and outputs, with equality across all three lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ZensaVel
{
    /// <summary>
    /// Device input/output class, specific for command modules - has 2 inputs and 3 outputs
    /// </summary>
    public class DeviceInputOutputDisplay : DeviceInputOutput
    {
        /// <summary>
        /// Number of APICS for the device instance
        /// </summary>
        public const int ApicsNumber = 3;

        /// <summary>
        /// List of APICs
        /// </summary>
        public Collection<ApicFunction> ApicsList { get; set; }
        /// <summary>
        /// Default object constructor
        /// </summary>
        public DeviceInputOutputDisplay()
            : base()
        {
            // Runs after the base constructor has created the input and output lists; the APIC
            // list also starts empty as an ObservableCollection.
            ApicsList = new ObservableCollection<ApicFunction>();
        }
        public override bool Equals(object obj)
        {
            DeviceInputOutputDisplay comparee = obj as DeviceInputOutputDisplay;
            // Inputs and outputs are compared here directly rather than through base.Equals, in
            // the same positional order.
            if (comparee == null || this.InputsList.Count != comparee.InputsList.Count || this.OutputsList.Count != comparee.OutputsList.Count || this.ApicsList.Count != comparee.ApicsList.Count)
            {
                return false;
            }
            for (int i = 0; i < this.InputsList.Count; i++)
            {
                if (!this.InputsList[i].Equals(comparee.InputsList[i]))
                {
                    return false;
                }
            }

            for (int i = 0; i < this.OutputsList.Count; i++)
            {
                if (!this.OutputsList[i].Equals(comparee.OutputsList[i]))
                {
                    return false;
                }
            }

            // APIC entries are compared last, also by position, using ApicFunction's Equals. A
            // mismatch at any index, for example index 2, returns false.
            for (int i = 0; i < this.ApicsList.Count; i++)
            {
                if (!this.ApicsList[i].Equals(comparee.ApicsList[i]))
                {
                    return false;
                }
            }

            return true;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
