/*
 * Input and output settings held as two lists, with InputsNumber and OutputsNumber giving the
 * counts named in the class comment. Equality compares the entries pairwise in order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ZensaVel
{
    /// <summary>
    /// Device input/output class, specific for command modules - has 2 inputs and 3 outputs
    /// </summary>
    public class DeviceInputOutput
    {
        /// <summary>
        /// Number of inputs for the device instance
        /// </summary>
        public const int InputsNumber = 2;

        /// <summary>
        /// Number of outputs for the device instance
        /// </summary>
        public const int OutputsNumber = 3;

        /// <summary>
        /// List of inputs
        /// </summary>
        public Collection<Input> InputsList { get; set; }

        /// <summary>
        /// List of outputs
        /// </summary>
        public Collection<Output> OutputsList { get; set; }

        /// <summary>
        /// Default object constructor
        /// </summary>
        public DeviceInputOutput()
        {
            // ObservableCollection instances sit behind the Collection-typed properties, so
            // holders that cast them can receive change notifications. Both lists start empty, and
            // nothing here adds InputsNumber or OutputsNumber entries.
            InputsList = new ObservableCollection<Input>();
            OutputsList = new ObservableCollection<Output>();
        }
        public override bool Equals(object obj)
        {
            DeviceInputOutput comparee = obj as DeviceInputOutput;
            if (comparee == null || comparee.InputsList.Count != this.InputsList.Count
                || comparee.OutputsList.Count != this.OutputsList.Count)
            {
                return false;
            }
            // Each input is compared with Input's own Equals in position order, and the first
            // mismatch returns false before the outputs are examined.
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

            // Reached only when every input and output on this side matched, so two empty
            // instances are equal.
            return true;
        }
        public override int GetHashCode()
        {
            return InputsList.Count ^ OutputsList.Count;
        }
    }
}
