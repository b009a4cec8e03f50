/*
 * Abstract base for flow settings that holds per-pipe flow rates and an aspirator speed, shared by
 * the Telrovex and Multisense variants that define equality.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ZensaVel
{
    /// <summary>
    /// Device flow settings base class
    /// </summary>
    public abstract class DeviceFlow
    {

        /// <summary>
        /// List of sample pipe flow values
        /// </summary>
        public Collection<PipeFlowRate> FlowRate { get; set; }

        /// <summary>
        /// Aspirator speed
        /// </summary>
        public Byte AspiratorSpeed { get; set; }

        /// <summary>
        /// Default object constructor
        /// </summary>
        public DeviceFlow()
        {
            // Starts empty rather than with one entry per pipe, so callers add the rates.
            FlowRate = new Collection<PipeFlowRate>();
        }
    }
}
